-- Stand-in data of the demo ERP database DEMO_GT (kind gt): the least the program needs to reach
-- its screens: the own company with its NIP, one active user (password "demo") with access to the
-- one warehouse, a kit with its components and stock, a customer order (ZK) to assemble for and
-- a held WZ. Ids follow the insertion order of a fresh database.
INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('MAG', 'Magazyn główny')
GO
INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_Adres, adr_Kod, adr_Miejscowosc, adr_NIP)
    VALUES (0, 8, 'Meble Demo Sp. z o.o.', 'ul. Stolarska 1', '25-001', 'Kielce', '657-000-00-00')
GO
INSERT INTO pd_Uzytkownik (uz_Imie, uz_Nazwisko, uz_Haslo, uz_Status, uz_Guid)
    VALUES ('Jan', 'Kowalski', 'demo', 1, '5d0f6a3e-1b7c-4a55-9a39-0c2f3f9e7d11')
GO
INSERT INTO pd_UzytkownikMagazyn (um_IdUzytkownika, um_IdMagazynu) VALUES (1, 1)
GO
INSERT INTO sl_GrupaTw (grt_Nazwa) VALUES ('Meble')
GO
INSERT INTO sl_CechaTw (ctw_Nazwa) VALUES ('Drewno')
GO
INSERT INTO sl_Kategoria (kat_Nazwa) VALUES ('Produkcja')
GO
INSERT INTO kh__Kontrahent (kh_Symbol) VALUES ('KLIENT')
GO
INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_Adres, adr_Kod, adr_Miejscowosc)
    VALUES (1, 1, 'Sklep Meblowy Klient', 'ul. Handlowa 5', '26-600', 'Radom')
GO
-- Goods 1 table top, 2 leg, 3 screw, 4 table (a kit: 1 table top, 4 legs, 8 screws).
INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa) VALUES (1, 'BLAT', 'Blat dębowy 120x80', 1)
GO
INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa) VALUES (1, 'NOGA', 'Noga stołowa 72 cm', 1)
GO
INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa) VALUES (1, 'WKRET', 'Wkręt 4x40', 1)
GO
INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa, tw_StanMin) VALUES (8, 'STOL', 'Stół dębowy', 1, 5)
GO
INSERT INTO tw_CechaTw (cht_IdTowar, cht_IdCecha) VALUES (4, 1)
GO
INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (4, 1, 1)
GO
INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (4, 2, 4)
GO
INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (4, 3, 8)
GO
INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (1, 1, 10)
GO
INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (2, 1, 40)
GO
INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (3, 1, 200)
GO
INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan, st_StanRez) VALUES (4, 1, 2, 1)
GO
-- ZK 1 (a customer order, not fulfilled, without reservation) and the held WZ 1 for it.
INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_Nr, dok_NrPelny, dok_DataWyst, dok_TerminRealizacji, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Wystawil)
    VALUES (3, 7, 1, 'ZK 1/MAG', GETDATE(), GETDATE(), 1, 1, 1, 1, 'Jan Kowalski')
GO
INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (1, 4, 3, 3, 'szt.')
GO
INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_Nr, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Wystawil, dok_DoDokId)
    VALUES (2, 4, 1, 'WZ 1/MAG', GETDATE(), 1, 1, 1, 1, 'Jan Kowalski', 1)
GO
INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (2, 4, 1, 1, 'szt.')
GO
