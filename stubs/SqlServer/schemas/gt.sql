-- Stand-in schema of the ERP database (Subiekt GT / Navireo): the ERP's own tables with the columns
-- that adBazaGTv2 reads and the automation stand-in (stubs/InsERT) writes. T-SQL, run through the
-- SQL Server stand-in, which rewrites it for PostgreSQL. Numbers stored in the kind, type, subtype
-- and status columns are the values of the adBazaERP.Encje enums (RodzajTowaruERP, TypDokumentuGT,
-- PodTypDokumentuGT, StatusDokumentuGT, StatusUzytkownikaERP, TypAdresuERP).

-- Dictionaries.
CREATE TABLE sl_Magazyn (
    mag_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    mag_Symbol nvarchar(20) NOT NULL,
    mag_Nazwa nvarchar(50) NOT NULL
)
GO
CREATE TABLE sl_GrupaTw (
    grt_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    grt_Nazwa nvarchar(50) NOT NULL
)
GO
CREATE TABLE sl_CechaTw (
    ctw_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ctw_Nazwa nvarchar(50) NOT NULL
)
GO
CREATE TABLE sl_Kategoria (
    kat_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    kat_Nazwa nvarchar(50) NOT NULL
)
GO
-- Goods parameters: the names of the eight custom fields and of the ten price levels (one row, twp_Id = 1).
CREATE TABLE tw_Parametr (
    twp_Id int NOT NULL PRIMARY KEY,
    twp_NazwaPole1 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaPole2 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaPole3 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaPole4 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaPole5 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaPole6 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaPole7 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaPole8 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny1 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny2 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny3 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny4 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny5 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny6 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny7 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny8 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny9 nvarchar(50) NOT NULL DEFAULT '',
    twp_NazwaCeny10 nvarchar(50) NOT NULL DEFAULT ''
)
GO
-- The parameter row every new database has: three named price levels.
INSERT INTO tw_Parametr (twp_Id, twp_NazwaCeny1, twp_NazwaCeny2, twp_NazwaCeny3) VALUES (1, 'Detaliczna', 'Hurtowa', 'Specjalna')
GO

-- Partners and addresses: adr_TypAdresu 1 = a partner's registered office (adr_IdObiektu = kh_Id),
-- 8 = the own entity (TypAdresuERP.PodmiotWlasny, adr_IdObiektu = 0).
CREATE TABLE kh__Kontrahent (
    kh_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    kh_Symbol nvarchar(20) NOT NULL
)
GO
CREATE TABLE adr__Ewid (
    adr_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    adr_IdObiektu int NOT NULL,
    adr_TypAdresu int NOT NULL,
    adr_Nazwa nvarchar(50) NOT NULL DEFAULT '',
    adr_Adres nvarchar(100) NOT NULL DEFAULT '',
    adr_Kod nvarchar(10) NOT NULL DEFAULT '',
    adr_Miejscowosc nvarchar(40) NOT NULL DEFAULT '',
    adr_NIP nvarchar(20) NOT NULL DEFAULT ''
)
GO
-- Historical addresses: an address as it was when a document was issued (dok_OdbiorcaAdreshId).
CREATE TABLE adr_Historia (
    adrh_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    adrh_Nazwa nvarchar(50) NOT NULL DEFAULT '',
    adrh_Adres nvarchar(100) NOT NULL DEFAULT '',
    adrh_Kod nvarchar(10) NOT NULL DEFAULT '',
    adrh_Miejscowosc nvarchar(40) NOT NULL DEFAULT '',
    adrh_NIP nvarchar(20) NOT NULL DEFAULT ''
)
GO

-- Goods.
CREATE TABLE tw__Towar (
    tw_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    tw_Rodzaj int NOT NULL,
    tw_Symbol nvarchar(20) NOT NULL,
    tw_Nazwa nvarchar(50) NOT NULL,
    tw_Opis nvarchar(255) NOT NULL DEFAULT '',
    tw_JednMiary nvarchar(10) NOT NULL DEFAULT 'szt.',
    tw_JednMiaryPrzel nvarchar(10) NOT NULL DEFAULT '',
    tw_Przelicznik decimal(18,4) NOT NULL DEFAULT 1,
    tw_IdGrupa int NULL,
    tw_StanMin decimal(18,4) NOT NULL DEFAULT 0,
    tw_IdPodstDostawca int NULL,
    tw_CzasDostawy int NOT NULL DEFAULT 0,
    tw_Uwagi nvarchar(255) NOT NULL DEFAULT '',
    tw_Pole1 nvarchar(50) NOT NULL DEFAULT '',
    tw_Pole2 nvarchar(50) NOT NULL DEFAULT '',
    tw_Pole3 nvarchar(50) NOT NULL DEFAULT '',
    tw_Pole4 nvarchar(50) NOT NULL DEFAULT '',
    tw_Pole5 nvarchar(50) NOT NULL DEFAULT '',
    tw_Pole6 nvarchar(50) NOT NULL DEFAULT '',
    tw_Pole7 nvarchar(50) NOT NULL DEFAULT '',
    tw_Pole8 nvarchar(50) NOT NULL DEFAULT ''
)
GO
-- The prices of the goods on ten levels.
CREATE TABLE tw_Cena (
    tc_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    tc_IdTowar int NOT NULL,
    tc_CenaNetto1 decimal(18,2) NOT NULL DEFAULT 0,
    tc_CenaNetto2 decimal(18,2) NOT NULL DEFAULT 0,
    tc_CenaNetto3 decimal(18,2) NOT NULL DEFAULT 0,
    tc_CenaNetto4 decimal(18,2) NOT NULL DEFAULT 0,
    tc_CenaNetto5 decimal(18,2) NOT NULL DEFAULT 0,
    tc_CenaNetto6 decimal(18,2) NOT NULL DEFAULT 0,
    tc_CenaNetto7 decimal(18,2) NOT NULL DEFAULT 0,
    tc_CenaNetto8 decimal(18,2) NOT NULL DEFAULT 0,
    tc_CenaNetto9 decimal(18,2) NOT NULL DEFAULT 0,
    tc_CenaNetto10 decimal(18,2) NOT NULL DEFAULT 0
)
GO
CREATE TABLE tw_CechaTw (
    cht_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    cht_IdTowar int NOT NULL,
    cht_IdCecha int NOT NULL
)
GO
-- Kit components: kpl_Liczba is the number of pieces of the component in one kit.
CREATE TABLE tw_Komplet (
    kpl_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    kpl_IdKomplet int NOT NULL,
    kpl_IdSkladnik int NOT NULL,
    kpl_Liczba decimal(18,4) NOT NULL
)
GO
-- The stock of goods in a warehouse (in the warehouse unit) and its reservation.
CREATE TABLE tw_Stan (
    st_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    st_TowId int NOT NULL,
    st_MagId int NOT NULL,
    st_Stan decimal(18,4) NOT NULL DEFAULT 0,
    st_StanRez decimal(18,4) NOT NULL DEFAULT 0
)
GO
-- The stock of goods in a warehouse by delivery code (the part of st_Stan received with that delivery).
CREATE TABLE tw_StanDostawy (
    std_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    std_TowId int NOT NULL,
    std_MagId int NOT NULL,
    std_KodDostawy nvarchar(50) NOT NULL,
    std_Stan decimal(18,4) NOT NULL DEFAULT 0
)
GO

-- The program's users (plain-text password: stand-in) and the warehouses they have access to.
CREATE TABLE pd_Uzytkownik (
    uz_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    uz_Imie nvarchar(30) NOT NULL DEFAULT '',
    uz_Nazwisko nvarchar(30) NOT NULL DEFAULT '',
    uz_Haslo nvarchar(50) NOT NULL DEFAULT '',
    uz_Status int NOT NULL,
    uz_Guid nvarchar(36) NOT NULL
)
GO
CREATE TABLE pd_UzytkownikMagazyn (
    um_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    um_IdUzytkownika int NOT NULL,
    um_IdMagazynu int NOT NULL
)
GO

-- Documents and their positions (ob_DokHanId = dok_Id; ob_IloscMag in the warehouse unit). dok_Typ: the values
-- of TypDokumentuGT (1 FS, 2 WZ, 3 ZK, 4 reservation); documents the program does not enumerate (RW, PW, MM...)
-- get type numbers of their own from their author. dok_PersonelId = the issuing pd_Uzytkownik, dok_DoDokId =
-- the linked document (e.g. the order the WZ was issued for).
CREATE TABLE dok__Dokument (
    dok_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    dok_Typ int NOT NULL,
    dok_Podtyp int NOT NULL DEFAULT 0,
    dok_Status int NOT NULL,
    dok_Nr int NOT NULL DEFAULT 0,
    dok_NrPelny nvarchar(30) NOT NULL,
    dok_NrPelnyOryg nvarchar(30) NOT NULL DEFAULT '',
    dok_DataWyst datetime NOT NULL,
    dok_TerminRealizacji datetime NULL,
    dok_PlatnikId int NULL,
    dok_OdbiorcaId int NULL,
    dok_OdbiorcaAdreshId int NULL,
    dok_MagId int NOT NULL,
    dok_KatId int NULL,
    dok_PersonelId int NULL,
    dok_Wystawil nvarchar(40) NOT NULL DEFAULT '',
    dok_Uwagi nvarchar(500) NOT NULL DEFAULT '',
    dok_DoDokId int NULL
)
GO
CREATE TABLE dok_Pozycja (
    ob_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ob_DokHanId int NOT NULL,
    ob_TowId int NULL,
    ob_Ilosc decimal(18,4) NOT NULL DEFAULT 0,
    ob_IloscMag decimal(18,4) NOT NULL DEFAULT 0,
    ob_Jm nvarchar(10) NOT NULL DEFAULT '',
    ob_CenaNetto decimal(18,2) NOT NULL DEFAULT 0,
    ob_Opis nvarchar(255) NOT NULL DEFAULT ''
)
GO
