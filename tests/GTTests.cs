using System;
using System.Data.SqlClient;
using System.Linq;
using adBazaERP;
using adBazaERP.Encje;
using adBazaGTv2;
using adWspolne;
using KompletacjaPLUS.Encje;
using Xunit;

/// <summary>
/// The data layer of Subiekt GT (adBazaGTv2) on SQL Server stand-in databases filled by the test.
/// </summary>
public class GTTests
{
    /// <summary>A new GT database connected through BazaSubiektaGT.</summary>
    static BazaSubiektaGT Baza(out string cs)
    {
        cs = StandIn.NowaBaza("gt");
        var baza = new BazaSubiektaGT();
        Assert.True(baza.PolaczZBazaSubiekta(cs, out string err, true, false), err);
        return baza;
    }

    /// <summary>
    /// Runs the whole string as one batch on its own connection, so several INSERT statements can
    /// be sent in one call.
    /// </summary>
    static void Sql(string cs, string sql)
    {
        using (var con = new SqlConnection(cs))
        using (var cmd = new SqlCommand(sql, con))
        {
            con.Open();
            cmd.ExecuteNonQuery();
        }
    }

    // warehouses 1 MAG, 2 PROD; group 1; attribute 1; supplier (contractor 1); goods: 1 screw, 2 tabletop,
    // 3 table (kit: 4 screws, 1 tabletop), 4 set (kit: 2 tables, 1 screw), 5 service
    const string Asortyment = @"
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('MAG', 'Magazyn główny');
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('PROD', 'Produkcja');
        INSERT INTO sl_GrupaTw (grt_Nazwa) VALUES ('Meble');
        INSERT INTO sl_CechaTw (ctw_Nazwa) VALUES ('Drewno');
        INSERT INTO kh__Kontrahent (kh_Symbol) VALUES ('DOSTAWCA');
        INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_Miejscowosc) VALUES (1, 1, 'Tartak Sp. z o.o.', 'Kielce');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdPodstDostawca, tw_CzasDostawy, tw_StanMin, tw_Pole3) VALUES (1, 'SRUBA', 'Śruba', 1, 7, 10, 'M8');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_JednMiaryPrzel, tw_Przelicznik) VALUES (1, 'BLAT', 'Blat', 'm2', 2);
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa) VALUES (8, 'STOL', 'Stół', 1);
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa) VALUES (8, 'ZESTAW', 'Zestaw', 1);
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (2, 'MONTAZ', 'Montaż');
        INSERT INTO tw_CechaTw (cht_IdTowar, cht_IdCecha) VALUES (3, 1);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (3, 1, 4);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (3, 2, 1);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (4, 3, 2);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (4, 1, 1);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan, st_StanRez) VALUES (1, 1, 50, 5);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan, st_StanRez) VALUES (1, 2, 8, 0);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan, st_StanRez) VALUES (2, 1, 3, 0);
        INSERT INTO tw_StanDostawy (std_TowId, std_MagId, std_KodDostawy, std_Stan) VALUES (1, 1, 'D/1', 30);
        INSERT INTO tw_StanDostawy (std_TowId, std_MagId, std_KodDostawy, std_Stan) VALUES (1, 1, 'D/2', 20);";

    [Fact]
    public void PobierzTowaryZeStanami_daje_komplety_ze_skladnikami_i_stany_w_magazynach()
    {
        var baza = Baza(out string cs);
        Sql(cs, Asortyment);

        Assert.True(baza.Towary.PobierzTowaryZeStanami(out ITowarERP[] komplety, out string err, null, RodzajTowaruERP.Komplet, null, null, null, null), err);
        // Only STOL and ZESTAW have tw_Rodzaj 8; the plain goods and the service drop out.
        Assert.Equal(new[] { "STOL", "ZESTAW" }, komplety.Select(t => t.Symbol).OrderBy(s => s));
        ITowarERP stol = komplety.Single(t => t.Symbol == "STOL");
        Assert.Equal("Meble", stol.GrupaTowaru.Nazwa);
        Assert.Equal(new[] { "Drewno" }, stol.Cechy.Select(c => c.CechaTowaru.Nazwa));
        // Components come back in tw_Komplet insert order: 4 screws, then 1 tabletop.
        Assert.Equal(new[] { Tuple.Create("SRUBA", 4m), Tuple.Create("BLAT", 1m) },
            stol.Skladniki.Select(s => Tuple.Create(s.SkladnikKompletu.Symbol, s.Ilosc)));
        // The component points back to the same kit object, not to a second copy.
        Assert.Same(stol, stol.Skladniki.First().Komplet);
        // BLAT was inserted with tw_Przelicznik 2.
        Assert.Equal(2m, stol.Skladniki.Last().SkladnikKompletu.PrzelicznikJm);

        ITowarERP sruba = stol.Skladniki.First().SkladnikKompletu;
        Assert.Equal(50m, sruba.StanyMagazynowe.Single(s => s.Magazyn_Id == 1).Stan);
        Assert.Equal(8m, sruba.StanyMagazynowe.Single(s => s.Magazyn_Id == 2).Stan);
        // Only warehouse 1 has a reservation: 5 + 0 = 5.
        Assert.Equal(5m, sruba.StanyMagazynowe.Sum(s => s.StanRezerwacji));
        // The two delivery rows in warehouse 1, D/1 with 30 and D/2 with 20, together make up the
        // 50 in tw_Stan.
        Assert.Equal(new[] { "D/1", "D/2" }, sruba.StanyMagazynoweKodowDostaw.Where(s => s.Magazyn_Id == 1).Select(s => s.KodDostawy).OrderBy(k => k));
        Assert.Equal("Tartak Sp. z o.o.", sruba.PodstDostawca.AdresSiedziby.Nazwa);
        Assert.Equal(7, sruba.CzasDostawy);
        Assert.Equal(10m, sruba.StanMin);
        Assert.Equal("M8", sruba.Pole3);
    }

    [Fact]
    public void Rodzaje_pozorne_wybieraja_surowce_i_poziomy_kompletow_a_filtr_magazynu_jego_stany()
    {
        var baza = Baza(out string cs);
        Sql(cs, Asortyment);
        string Symbole(RodzajTowaruERP rodzaj, int? magazyn = null)
        {
            Assert.True(baza.Towary.PobierzTowaryZeStanami(out ITowarERP[] t, out string err, null, rodzaj, null, null, null, magazyn), err);
            return string.Join(",", t.Select(x => x.Symbol).OrderBy(s => s));
        }

        // STOL and ZESTAW are kits and MONTAZ is kind 2, so only the two plain goods, both of them
        // components, remain.
        Assert.Equal("BLAT,SRUBA", Symbole(RodzajTowaruERP.Surowiec));
        // ZESTAW contains a kit and is no kit's component. STOL, next line, is a component of
        // ZESTAW, and its own components are plain goods.
        Assert.Equal("ZESTAW", Symbole(RodzajTowaruERP.KompletNajwyzszegoPoziomu));
        Assert.Equal("STOL", Symbole(RodzajTowaruERP.KompletNajnizszegoPoziomu));
        Assert.Equal("BLAT,SRUBA,STOL,ZESTAW", Symbole(RodzajTowaruERP.TowarLubKomplet));
        // Only Nieznany also brings back the service MONTAZ.
        Assert.Equal("BLAT,MONTAZ,SRUBA,STOL,ZESTAW", Symbole(RodzajTowaruERP.Nieznany));

        Assert.True(baza.Towary.PobierzTowaryZeStanami(out ITowarERP[] wMagazynie, out string e, null, RodzajTowaruERP.Towar,
            null, null, null, 2), e);
        // With warehouse 2 as the filter, only its row counts: 8, not 50 + 8.
        Assert.Equal(8m, wMagazynie.Single(t => t.Symbol == "SRUBA").StanyMagazynowe.Sum(s => s.Stan));
        // BLAT is still returned, with an empty stock list, because it has no stock row in
        // warehouse 2.
        Assert.Empty(wMagazynie.Single(t => t.Symbol == "BLAT").StanyMagazynowe);
    }

    [Fact]
    public void StanyMagazynowe_to_te_same_obiekty_az_do_ustawienia_null_potem_wczytane_od_nowa()
    {
        var baza = Baza(out string cs);
        Sql(cs, Asortyment);
        Assert.True(baza.Towary.PobierzTowar(out ITowarERP stol, out string err, 3), err);
        ITowarERP sruba = stol.Skladniki.First().SkladnikKompletu;

        sruba.StanyMagazynowe.Single(s => s.Magazyn_Id == 1).Stan -= 20;
        sruba.StanyMagazynoweKodowDostaw.Single(s => s.KodDostawy == "D/1").Stan = 0;
        // Edits to the returned objects stick (50 − 20 = 30), so each access gives the same
        // objects and not a new read.
        Assert.Equal(30m, sruba.StanyMagazynowe.Single(s => s.Magazyn_Id == 1).Stan);
        Assert.Equal(0m, sruba.StanyMagazynoweKodowDostaw.Single(s => s.KodDostawy == "D/1").Stan);

        Sql(cs, "UPDATE tw_Stan SET st_Stan = 40 WHERE st_TowId = 1 AND st_MagId = 1");
        sruba.StanyMagazynowe = null;
        sruba.StanyMagazynoweKodowDostaw = null;
        // Setting null drops the cached lists; the next access reads the database again. That
        // gives the updated 40, and D/1 is back at its stored 30, so the in-memory 0 is lost.
        Assert.Equal(40m, sruba.StanyMagazynowe.Single(s => s.Magazyn_Id == 1).Stan);
        Assert.Equal(30m, sruba.StanyMagazynoweKodowDostaw.Single(s => s.KodDostawy == "D/1").Stan);
    }

    const string Dokumenty = @"
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('MAG', 'Magazyn główny');
        INSERT INTO pd_Uzytkownik (uz_Imie, uz_Nazwisko, uz_Haslo, uz_Status, uz_Guid) VALUES ('Jan', 'Kowalski', 'tajne', 1, '6f1c4b53-7c55-4c38-9d1e-2b0d3c7a1a01');
        INSERT INTO kh__Kontrahent (kh_Symbol) VALUES ('KLIENT');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (8, 'STOL', 'Stół');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (1, 'SRUBA', 'Śruba');
        INSERT INTO dok__Dokument (dok_Typ, dok_Podtyp, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Uwagi)
            VALUES (3, 1, 7, 'ZK 1/2026', '2026-12-01', 1, 1, 1, 1, 'pilne');
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_DoDokId)
            VALUES (2, 4, 'WZ 1/2026', '2026-12-02', 1, 1, 1, 1);
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId)
            VALUES (3, 9, 'ZK 2/2026', '2026-12-03', 1, 1, 1);
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_IloscMag, ob_Opis) VALUES (1, 1, 2, 'na wymiar');
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_IloscMag) VALUES (1, 2, 10);
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_IloscMag) VALUES (2, 1, 2);
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_IloscMag) VALUES (3, 1, 5);";

    [Fact]
    public void PobierzDokumenty_daje_dokumenty_typu_i_statusu_z_pozycjami()
    {
        var baza = Baza(out string cs);
        Sql(cs, Dokumenty);

        // ZK 2 has status 9 and WZ 1 is another type, so only ZK 1 remains within the date range
        // and the Niezrealizowane status.
        Assert.True(baza.Dokumenty.PobierzDokumenty(out IDokumentERP[] zk, out string err, TypDokumentuGT.ZamowienieOdKlienta, 1, null,
            new DateTime(2026, 11, 1), new DateTime(2026, 12, 31), null, null, new[] { StatusDokumentuGT.Niezrealizowane }), err);
        IDokumentERP dok = Assert.Single(zk);
        Assert.Equal("ZK 1/2026", dok.NrPelny);
        // No original number was inserted, and it reads back as an empty string rather than null.
        Assert.Equal("", dok.NrPelnyOryg);
        Assert.Equal(new DateTime(2026, 12, 1), dok.DataWyst);
        Assert.Null(dok.TerminRealizacji);
        Assert.Equal("pilne", dok.Uwagi);
        // dok_Podtyp 1 on ZK 1 must read back as ZamowienieOdbiorcy.
        Assert.Equal(PodTypDokumentuGT.ZamowienieOdbiorcy, dok.PodTypDokumentuGT);
        Assert.Equal(new[] { "STOL", "SRUBA" }, dok.PozycjeDokumentu.Select(p => p.Towar.Symbol));
        IPozycjaDokumentuERP stol = dok.PozycjeDokumentu.First();
        Assert.Equal(2m, stol.IloscMagazynowa);
        Assert.Equal("na wymiar", stol.Opis);
        Assert.Equal(RodzajTowaruERP.Komplet, stol.RodzajTowaru);
        // The position refers back to the same document object the list holds.
        Assert.Same(dok, stol.Handlowy);

        Assert.True(baza.Dokumenty.PobierzDokumenty(out IDokumentERP[] wz, out err, TypDokumentuGT.WydanieMagazynowe, null, null,
            null, null, null, null, new[] { StatusDokumentuGT.Odlozony }), err);
        // The held WZ has dok_DoDokId 1, which links it to ZK 1.
        Assert.Equal("ZK 1/2026", Assert.Single(wz).DoDokument.NrPelny);
        // Only ZK 1 has dok_PersonelId 1, and it is the single result.
        Assert.True(baza.Dokumenty.PobierzDokumenty(out IDokumentERP[] jana, out err, null, null, 1, null, null, null, null, null), err);
        Assert.Equal(1, Assert.Single(jana).Id);
    }

    [Fact]
    public void Uzytkownik_ma_swoje_magazyny_i_haslo_a_lista_aktywnych_pomija_nieaktywnych()
    {
        var baza = Baza(out string cs);
        Sql(cs, Dokumenty + @"
            INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('PROD', 'Produkcja');
            INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('SKLEP', 'Sklep');
            INSERT INTO pd_UzytkownikMagazyn (um_IdUzytkownika, um_IdMagazynu) VALUES (1, 1);
            INSERT INTO pd_UzytkownikMagazyn (um_IdUzytkownika, um_IdMagazynu) VALUES (1, 3);
            INSERT INTO pd_Uzytkownik (uz_Imie, uz_Nazwisko, uz_Status, uz_Guid) VALUES ('Ewa', 'Nowak', 0, '00000000-0000-0000-0000-000000000002');");

        Assert.True(baza.Uzytkownicy.PobierzUzytkownika(out IUzytkownikERP jan, out string err, 1), err);
        // User 1 is assigned warehouses 1 and 3, so PROD is left out.
        Assert.Equal(new[] { "MAG", "SKLEP" }, jan.Dostepne_Magazyny.Select(m => m.Symbol));
        Assert.Equal(Guid.Parse("6f1c4b53-7c55-4c38-9d1e-2b0d3c7a1a01"), Guid.Parse(jan.GUID));
        Assert.True(jan.SprawdzHaslo("tajne"));
        // The password check is case-sensitive.
        Assert.False(jan.SprawdzHaslo("Tajne"));

        Assert.True(baza.Uzytkownicy.PobierzUzytkownikow(out IUzytkownikERP[] aktywni, out err, StatusUzytkownikaERP.AKTYWNY), err);
        // The second user has uz_Status 0 and is left out. ToString gives the first and last name.
        Assert.Equal("Jan Kowalski", Assert.Single(aktywni).ToString());
        // No user 9 exists, and the lookup returns false rather than throwing.
        Assert.False(baza.Uzytkownicy.PobierzUzytkownika(out IUzytkownikERP brak, out err, 9));
    }

    [Fact]
    public void Bufor_doklada_kontrahentow_i_podaje_adres_historyczny()
    {
        var baza = Baza(out string cs);
        Sql(cs, Dokumenty + @"
            INSERT INTO kh__Kontrahent (kh_Symbol) VALUES ('ODBIORCA');
            INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_Miejscowosc) VALUES (2, 1, 'Odbiorca SA', 'Radom');
            INSERT INTO adr_Historia (adrh_Nazwa, adrh_Miejscowosc) VALUES ('Odbiorca dawniej', 'Opole');");
        IBufforERP bufor = new _BufforGT(baza);

        // Repeated ids are accepted, and a later load adds to the buffer. Contractor 1 is still
        // there after contractor 2 is loaded.
        bufor.ZaladujKontrahent(new[] { 1, 1 });
        bufor.ZaladujKontrahent(new[] { 2 });
        bufor.ZaladujTowaryGTplus(new[] { 2, 2 });
        Assert.Equal("KLIENT", bufor.GetKontrahent(1).Symbol);
        // Contractor 1 has no adr__Ewid row of its own, so its address is null.
        Assert.Null(bufor.GetKontrahent(1).AdresSiedziby);
        Assert.Equal("Radom", bufor.GetKontrahent(2).AdresSiedziby.Miejscowosc);
        // Contractor 3 exists neither in the buffer nor in the data, and the result is null.
        Assert.Null(bufor.GetKontrahent(3));
        Assert.Equal("SRUBA", bufor.GetTowar(2).Symbol);
        // Goods 1 was never loaded into the buffer, so the result is null even though the row
        // exists.
        Assert.Null(bufor.GetTowar(1));
        Assert.Equal("Opole", bufor.GetAdresHistoria(1).Miejscowosc);
        // adr_Historia holds only row 1, so row 2 gives null.
        Assert.Null(bufor.GetAdresHistoria(2));

        bufor.WyczyscBufory();
        // After clearing, the buffer returns null instead of reading again.
        Assert.Null(bufor.GetKontrahent(1));
    }

    [Fact]
    public void Polaczenie_przyjmuje_tylko_baze_GT_i_daje_adres_podmiotu_wlasnego()
    {
        // A database without the "gt" kind is refused.
        Assert.False(new BazaSubiektaGT().PolaczZBazaSubiekta(StandIn.NowaBaza(), out string err, true, false));

        var baza = Baza(out string cs);
        Sql(cs, "INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NIP) VALUES (0, 8, 'Firma', '123-456-32-18');" +
                "INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa) VALUES (1, 1, 'Klient');");
        Assert.True(baza.Adresy.PobierzAdresy_WgTyp(out IAdresERP[] adresy, out err, TypAdresuERP.PodmiotWlasny), err);
        // Only the type 8 address is returned; the type 1 client address is left out.
        Assert.Equal("123-456-32-18", Assert.Single(adresy).NIP);
    }

    [Fact]
    public void SprawdzConnectionString_rozpoznaje_bazy_GT_Navireo_i_Nexo()
    {
        string gt = StandIn.NowaBaza("gt"), navireo = StandIn.NowaBaza("navireo"), nexo = StandIn.NowaBaza("nexo"), zwykla = StandIn.NowaBaza();

        Assert.True(gt.SprawdzConnectionString(out bool b) && b);
        Assert.True(navireo.SprawdzConnectionString(out b) && b);
        // With one out argument, only GT and Navireo report true. With two out arguments, nexo
        // sets both flags. A wrong password makes the call itself return false.
        Assert.True(nexo.SprawdzConnectionString(out b) && !b);
        Assert.True(zwykla.SprawdzConnectionString(out b) && !b);

        Assert.True(gt.SprawdzConnectionString(out bool b1, out bool b2) && b1 && !b2);
        Assert.True(navireo.SprawdzConnectionString(out b1, out b2) && b1 && !b2);
        Assert.True(nexo.SprawdzConnectionString(out b1, out b2) && b1 && b2);
        Assert.True(zwykla.SprawdzConnectionString(out b1, out b2) && !b1 && !b2);
        Assert.False((gt + ";Password=zle").SprawdzConnectionString(out b));
    }

    [Fact]
    public void Flaga_zapisana_wczytana_i_wczytana_wg_obiektow_dla_dwoch_rodzajow_od_najnowszej()
    {
        var baza = Baza(out string cs);
        // Kreacja creates the flag table on the new database. A second call at the end returns
        // false because the table then exists.
        Assert.True(Flaga.Kreacja(baza.BazaSQL));
        Flaga Zapisz(RodzajFlagi rodzaj, int obiekt, string komentarz)
        {
            var f = new Flaga(baza) { Rodzaj = rodzaj, IdObiektu = obiekt, Komentarz = komentarz };
            Assert.True(f.Zapisz());
            return f;
        }
        Flaga montaz = Zapisz(RodzajFlagi.PozycjaDokumentuGT_Montaz, 10, "Montaż: Jan - 01.12.2026");
        Zapisz(RodzajFlagi.PozycjaDokumentuGT_ZD, 11, "ZD");
        Zapisz(RodzajFlagi.NONE, 10, "inna");
        Zapisz(RodzajFlagi.PozycjaDokumentuGT_ZD, 12, "poza listą");
        Flaga nowsza = Zapisz(RodzajFlagi.PozycjaDokumentuGT_Montaz, 10, "ponownie");

        Assert.True(Flaga.Wczytaj(out Flaga wczytana, baza, montaz.Id, false));
        Assert.Equal(RodzajFlagi.PozycjaDokumentuGT_Montaz, wczytana.Rodzaj);
        Assert.Equal("Montaż: Jan - 01.12.2026", wczytana.Komentarz);
        montaz.Komentarz = "zmieniony";
        // Saving a flag that already has an Id updates its row. The read below finds the changed
        // comment under the same Id, and the list further down still holds three flags.
        Assert.True(montaz.Zapisz());
        Assert.True(Flaga.Wczytaj(out wczytana, baza, montaz.Id, false));
        Assert.Equal("zmieniony", wczytana.Komentarz);

        Assert.True(Flaga.Wczytaj_WgIdsObiektow(out Flaga[] flagi, baza, new[] { 10, 11 }, RodzajFlagi.PozycjaDokumentuGT_Montaz, RodzajFlagi.PozycjaDokumentuGT_ZD));
        // The NONE flag on object 10 and the ZD flag on object 12 are left out. The rest come
        // newest first: the last Montaz save, then ZD on 11, then the first Montaz flag.
        Assert.Equal(new[] { "ponownie", "ZD", "zmieniony" }, flagi.Select(f => f.Komentarz));
        // The first flag found for object 10 is the newest one saved.
        Assert.Equal(nowsza.Id, flagi.First(f => f.IdObiektu == 10).Id);
        Assert.False(Flaga.Kreacja(baza.BazaSQL));
    }
}
