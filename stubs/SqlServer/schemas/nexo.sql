-- Stand-in schema of the Nexo ERP database (schema ModelDanychContainer): the tables and columns that
-- adBazaNXv2 (AdresyNXMgr, KontrahenciNXMgr and the managers of BazaSubiektaNX) reads and the Nexo
-- automation stand-in (stubs/NexoSfera) writes. T-SQL, run through the SQL Server stand-in, which
-- rewrites it for PostgreSQL (string columns compare case-insensitively, bit columns compare with 0/1).
-- Numbers stored in the kind, type, subtype and status columns are the values of the adBazaERP.Encje
-- enums (RodzajTowaruERP, TypDokumentuGT, PodTypDokumentuGT, StatusDokumentuGT).
CREATE SCHEMA ModelDanychContainer
GO

-- podmioty (kontrahenci i firma własna): Typ 1 = osoba, 2 = firma; Podtyp 11 = podmiot własny.
-- Firmy: Id = Firma_Podmiot_Id = Podmioty.Id (adresy łączą po Firma_Podmiot_Id, kontrahenci po Id)
CREATE TABLE ModelDanychContainer.Podmioty (
    Id int NOT NULL PRIMARY KEY,
    Typ int NOT NULL,
    Podtyp int NULL,
    NazwaSkrocona nvarchar(100) NULL,
    Telefon nvarchar(50) NULL,
    NIP nvarchar(50) NULL,
    Sygnatura_PelnaSygnatura nvarchar(50) NULL,
    Domena nvarchar(200) NULL,
    Uwagi nvarchar(max) NULL,
    Aktywny bit NULL,
    Jednorazowy bit NULL
)
GO
CREATE TABLE ModelDanychContainer.Firmy (
    Id int NOT NULL PRIMARY KEY,
    Firma_Podmiot_Id int NULL,
    Nazwa nvarchar(500) NULL,
    REGON nvarchar(20) NULL
)
GO
CREATE TABLE ModelDanychContainer.Osoby (
    Id int NOT NULL PRIMARY KEY,
    Podmiot_Id int NOT NULL,
    PESEL nvarchar(11) NULL,
    SeriaINumerDokumentuTozsamosci nvarchar(50) NULL,
    Imie nvarchar(50) NULL,
    Nazwisko nvarchar(100) NULL
)
GO
-- kontakty: Rodzaj_Id 3 = e-mail
CREATE TABLE ModelDanychContainer.Kontakty (
    Id int NOT NULL PRIMARY KEY,
    Podmiot_Id int NOT NULL,
    Rodzaj_Id int NOT NULL,
    Podstawowy bit NOT NULL,
    Wartosc nvarchar(200) NULL
)
GO
CREATE TABLE ModelDanychContainer.Grupy (
    Id int NOT NULL PRIMARY KEY,
    Nazwa nvarchar(100) NULL
)
GO
CREATE TABLE ModelDanychContainer.PodmiotGrupa (
    Podmioty_Id int NOT NULL,
    Grupy_Id int NOT NULL,
    PRIMARY KEY (Podmioty_Id, Grupy_Id)
)
GO
-- cechy: jeden słownik dla podmiotów (CechaPodmiot) i asortymentu (CechaAsortyment)
CREATE TABLE ModelDanychContainer.Cechy (
    Id int NOT NULL PRIMARY KEY,
    Nazwa nvarchar(100) NULL
)
GO
CREATE TABLE ModelDanychContainer.CechaPodmiot (
    Podmioty_Id int NOT NULL,
    Cechy_Id int NOT NULL,
    PRIMARY KEY (Podmioty_Id, Cechy_Id)
)
GO

-- adresy: Adresy_AdresPodmiotu.Id = Adresy.Id, a jedna z trzech kolumn wskazuje podmiot, którego jest
-- to adres podstawowy, korespondencyjny albo dostaw; AdresySzczegoly 1:1 z Adresy
CREATE TABLE ModelDanychContainer.Adresy (
    Id int NOT NULL PRIMARY KEY,
    Panstwo_Id int NULL,
    LiniaCalosc nvarchar(500) NULL
)
GO
CREATE TABLE ModelDanychContainer.AdresySzczegoly (
    Id int NOT NULL PRIMARY KEY,
    Adres_Id int NOT NULL,
    Wojewodztwo_Id int NULL,
    Gmina_Id int NULL,
    Ulica nvarchar(100) NULL,
    NrDomu nvarchar(20) NULL,
    NrLokalu nvarchar(20) NULL,
    KodPocztowy nvarchar(10) NULL,
    Miejscowosc nvarchar(100) NULL,
    Poczta nvarchar(100) NULL
)
GO
CREATE TABLE ModelDanychContainer.Adresy_AdresPodmiotu (
    Id int NOT NULL PRIMARY KEY,
    PodmiotAdresuPodstawowego_Id int NULL,
    PodmiotAdresuKorespondencyjnego_Id int NULL,
    PodmiotAdresuDostaw_Id int NULL
)
GO
CREATE TABLE ModelDanychContainer.Powiaty (
    Id int NOT NULL PRIMARY KEY,
    Nazwa nvarchar(100) NULL
)
GO
CREATE TABLE ModelDanychContainer.Gminy (
    Id int NOT NULL PRIMARY KEY,
    Powiat_Id int NULL
)
GO

CREATE TABLE ModelDanychContainer.Magazyny (
    Id int NOT NULL PRIMARY KEY,
    Nazwa nvarchar(100) NULL,
    Symbol nvarchar(20) NULL,
    Adres_Id int NULL
)
GO

-- asortyment: Rodzaj = RodzajTowaruERP (1 towar, 2 usługa, 4 opakowanie, 8 komplet); Jm jednostka
-- podstawowa, JmPrzelicznika jednostka dodatkowa (PrzelicznikJm jednostek podstawowych)
CREATE TABLE ModelDanychContainer.GrupyAsortymentu (
    Id int NOT NULL PRIMARY KEY,
    Nazwa nvarchar(100) NULL
)
GO
CREATE TABLE ModelDanychContainer.Asortymenty (
    Id int NOT NULL PRIMARY KEY,
    Rodzaj int NOT NULL,
    Symbol nvarchar(50) NOT NULL,
    Nazwa nvarchar(250) NULL,
    Opis nvarchar(max) NULL,
    Uwagi nvarchar(max) NULL,
    Jm nvarchar(10) NULL,
    JmPrzelicznika nvarchar(10) NULL,
    PrzelicznikJm decimal(18,4) NULL,
    Grupa_Id int NULL,
    StanMinimalny decimal(18,4) NULL,
    Pole1 nvarchar(100) NULL,
    Pole2 nvarchar(100) NULL,
    Pole3 nvarchar(100) NULL,
    Pole4 nvarchar(100) NULL,
    Pole5 nvarchar(100) NULL,
    Pole6 nvarchar(100) NULL,
    Pole7 nvarchar(100) NULL,
    Pole8 nvarchar(100) NULL
)
GO
-- dostawcy asortymentu: kontrahent z wierszem tu jest dostawcą; podstawowy dostawca towaru = wiersz
-- o najmniejszym Id, z jego czasem dostawy w dniach
CREATE TABLE ModelDanychContainer.DaneAsortymentuDlaPodmiotow (
    Id int NOT NULL PRIMARY KEY,
    Podmiot_Id int NOT NULL,
    Asortyment_Id int NULL,
    CzasDostawy int NULL
)
GO
CREATE TABLE ModelDanychContainer.CechaAsortyment (
    Asortymenty_Id int NOT NULL,
    Cechy_Id int NOT NULL,
    PRIMARY KEY (Asortymenty_Id, Cechy_Id)
)
GO
-- składniki kompletu: Ilosc składnika (w jego jednostce podstawowej) w jednym komplecie
CREATE TABLE ModelDanychContainer.SkladnikiKompletu (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Komplet_Id int NOT NULL,
    Skladnik_Id int NOT NULL,
    Ilosc decimal(18,4) NOT NULL
)
GO
-- stan asortymentu w magazynie i jego rezerwacja; StanyDostaw: część stanu wg kodu dostawy
CREATE TABLE ModelDanychContainer.StanyMagazynowe (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Asortyment_Id int NOT NULL,
    Magazyn_Id int NOT NULL,
    Stan decimal(18,4) NOT NULL,
    Rezerwacja decimal(18,4) NOT NULL
)
GO
CREATE TABLE ModelDanychContainer.StanyDostaw (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Asortyment_Id int NOT NULL,
    Magazyn_Id int NOT NULL,
    KodDostawy nvarchar(50) NOT NULL,
    Stan decimal(18,4) NOT NULL
)
GO
-- nazwy ośmiu pól własnych asortymentu (jeden wiersz, Id = 1)
CREATE TABLE ModelDanychContainer.PolaWlasneAsortymentu (
    Id int NOT NULL PRIMARY KEY,
    NazwaPole1 nvarchar(50) NULL,
    NazwaPole2 nvarchar(50) NULL,
    NazwaPole3 nvarchar(50) NULL,
    NazwaPole4 nvarchar(50) NULL,
    NazwaPole5 nvarchar(50) NULL,
    NazwaPole6 nvarchar(50) NULL,
    NazwaPole7 nvarchar(50) NULL,
    NazwaPole8 nvarchar(50) NULL
)
GO
CREATE TABLE ModelDanychContainer.PoziomyCen (
    Id int NOT NULL PRIMARY KEY,
    Nazwa nvarchar(50) NULL
)
GO
-- kategorie dokumentów
CREATE TABLE ModelDanychContainer.Kategorie (
    Id int NOT NULL PRIMARY KEY,
    Nazwa nvarchar(100) NULL
)
GO

-- operatorzy (Guid otwiera sesję Sfery; hasło jawne: stand-in) i magazyny, do których mają dostęp
CREATE TABLE ModelDanychContainer.Uzytkownicy (
    Id int NOT NULL PRIMARY KEY,
    Guid nvarchar(36) NOT NULL,
    Imie nvarchar(50) NULL,
    Nazwisko nvarchar(50) NULL,
    Haslo nvarchar(50) NULL,
    Aktywny bit NOT NULL
)
GO
CREATE TABLE ModelDanychContainer.UzytkownikMagazyn (
    Uzytkownicy_Id int NOT NULL,
    Magazyny_Id int NOT NULL,
    PRIMARY KEY (Uzytkownicy_Id, Magazyny_Id)
)
GO

-- dokumenty i pozycje. Typ: TypDokumentuGT (1 FS, 2 WZ, 3 ZK, 4 rezerwacja); dokumenty, których program
-- nie wylicza (RW, PW, MM), dostają własne numery od ich autora (NexoSfera). Status: StatusDokumentuGT.
-- Uzytkownik_Id = wystawiający operator, DoDokument_Id = dokument powiązany (np. zamówienie),
-- OdbiorcaAdres_Id = Adresy.Id adresu odbiorcy. Ilosc pozycji w jednostce podstawowej (magazynowej).
CREATE TABLE ModelDanychContainer.Dokumenty (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Typ int NOT NULL,
    Podtyp int NULL,
    Status int NOT NULL,
    NumerPelny nvarchar(50) NOT NULL,
    NumerOryginalny nvarchar(50) NULL,
    DataWystawienia datetime NOT NULL,
    TerminRealizacji datetime NULL,
    Magazyn_Id int NOT NULL,
    Kategoria_Id int NULL,
    Platnik_Id int NULL,
    Odbiorca_Id int NULL,
    OdbiorcaAdres_Id int NULL,
    Uzytkownik_Id int NULL,
    Wystawil nvarchar(100) NULL,
    Uwagi nvarchar(max) NULL,
    DoDokument_Id int NULL
)
GO
CREATE TABLE ModelDanychContainer.PozycjeDokumentu (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Dokument_Id int NOT NULL,
    Lp int NOT NULL,
    Asortyment_Id int NULL,
    Ilosc decimal(18,4) NOT NULL,
    Opis nvarchar(max) NULL
)
GO
