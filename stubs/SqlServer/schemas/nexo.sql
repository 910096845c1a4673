-- Stand-in schema of the Nexo ERP database (schema ModelDanychContainer): the tables and columns that
-- adBazaNXv2 (AdresyNXMgr, KontrahenciNXMgr and the managers of BazaSubiektaNX) reads and the Nexo
-- automation stand-in (stubs/NexoSfera) writes. T-SQL, run through the SQL Server stand-in, which
-- rewrites it for PostgreSQL (string columns compare case-insensitively, bit columns compare with 0/1).
-- Numbers stored in the kind, type, subtype and status columns are the values of the adBazaERP.Encje
-- enums (RodzajTowaruERP, TypDokumentuGT, PodTypDokumentuGT, StatusDokumentuGT).
CREATE SCHEMA ModelDanychContainer
GO

-- Entities (partners and the own company): Typ 1 = person, 2 = company; Podtyp 11 = the own entity.
-- Firmy: Id = Firma_Podmiot_Id = Podmioty.Id (addresses join on Firma_Podmiot_Id, partners on Id).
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
-- Contacts: Rodzaj_Id 3 = e-mail.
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
-- Features: one dictionary for entities (CechaPodmiot) and for the assortment (CechaAsortyment).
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

-- Addresses: Adresy_AdresPodmiotu.Id = Adresy.Id, and one of its three columns points to the entity whose
-- main, correspondence or delivery address it is; AdresySzczegoly is 1:1 with Adresy.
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

-- Assortment: Rodzaj = RodzajTowaruERP (1 goods, 2 service, 4 packaging, 8 kit); Jm is the basic unit,
-- JmPrzelicznika the additional unit (of PrzelicznikJm basic units).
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
-- Assortment suppliers: a partner with a row here is a supplier; the main supplier of goods = the row
-- with the lowest Id, with its delivery time in days.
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
-- Kit components: Ilosc is the quantity of the component (in its basic unit) in one kit.
CREATE TABLE ModelDanychContainer.SkladnikiKompletu (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Komplet_Id int NOT NULL,
    Skladnik_Id int NOT NULL,
    Ilosc decimal(18,4) NOT NULL
)
GO
-- The stock of the assortment in a warehouse and its reservation; StanyDostaw: the part of the stock by delivery code.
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
-- The names of the assortment's eight custom fields (one row, Id = 1).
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
-- Document categories.
CREATE TABLE ModelDanychContainer.Kategorie (
    Id int NOT NULL PRIMARY KEY,
    Nazwa nvarchar(100) NULL
)
GO

-- Operators (Guid opens a Sfera session; plain-text password: stand-in) and the warehouses they have access to.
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

-- Documents and positions. Typ: TypDokumentuGT (1 FS, 2 WZ, 3 ZK, 4 reservation); documents the program does
-- not enumerate (RW, PW, MM) get type numbers of their own from their author (NexoSfera). Status: StatusDokumentuGT.
-- Uzytkownik_Id = the issuing operator, DoDokument_Id = the linked document (e.g. an order),
-- OdbiorcaAdres_Id = Adresy.Id of the recipient's address. A position's Ilosc is in the basic (warehouse) unit.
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
