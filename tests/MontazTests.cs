/*
 * Runs the assembly module against a new SQL Server database for each test. BazaGT loads the seed
 * rows, calls BazaMGT.Uruchom, connects BazaSubiektaGT and loads operator 1. Each assembly test
 * then opens a session with SferaCore.UruchomSfere and closes it with ZamknijSfere in a finally
 * block. Results are read back through the Sql, Wartosc and StanGT helpers, so the tests check the
 * rows actually written, not only the returned objects. Rollback checks assemble first and then
 * undo, expecting the seeded stock again, so the order of steps inside a test matters.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using adBazaERP;
using adBazaERP.Encje;
using adBazaGTv2;
using adBazaNXv2;
using adWspolne;
using MontazystaGTv2;
using MontazystaGTv2.Baza;
using MontazystaGTv2.Baza.Encje;
using MontazystaGTv2.UI;
using Xunit;

/// <summary>
/// The assembler (MontazystaGTv2) on SQL Server stand-in databases filled by the test: assembly through the
/// Subiekt GT automation (InsERT) and Nexo's Sfera, rollback, shortages, the program's settings.
/// </summary>
// these tests' windows (F_Braki2, the automation's windows) must not mix with the windows of the program's tests
[Collection("Program")]
public class MontazTests
{
    // warehouses 1 MAG, 2 PROD; goods 1 screw, 2 tabletop, 3 table (kit: 4 screws, 1 tabletop, assembly service),
    // 4 service, 5 set (kit: table, 2 screws);
    // stock in MAG: screws 50 (from delivery D/1: 30), tabletops 10; user 1
    const string DaneGT = @"
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('MAG', 'Magazyn główny');
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('PROD', 'Produkcja');
        INSERT INTO sl_Kategoria (kat_Nazwa) VALUES ('Rozchód');
        INSERT INTO sl_Kategoria (kat_Nazwa) VALUES ('Przychód');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (1, 'SRUBA', 'Śruba');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (1, 'BLAT', 'Blat');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (8, 'STOL', 'Stół');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (2, 'MONTAZ', 'Montaż');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (8, 'ZESTAW', 'Zestaw');
        INSERT INTO tw_Cena (tc_IdTowar, tc_CenaNetto2) VALUES (3, 250);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (3, 1, 4);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (3, 2, 1);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (3, 4, 1);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (5, 3, 1);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (5, 1, 2);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (1, 1, 50);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (2, 1, 10);
        INSERT INTO tw_StanDostawy (std_TowId, std_MagId, std_KodDostawy, std_Stan) VALUES (1, 1, 'D/1', 30);
        INSERT INTO pd_Uzytkownik (uz_Imie, uz_Nazwisko, uz_Haslo, uz_Status, uz_Guid) VALUES ('Jan', 'Monter', 'x', 1, '6f1c2d3e-0000-4000-8000-000000000001');";

    /// <summary>
    /// Opens its own connection for each call and runs the whole string as one batch through
    /// ExecuteNonQuery, so a seed made of many INSERT statements is sent in a single round trip.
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

    /// <summary>
    /// Returns the first column of the first row from ExecuteScalar. The callers' queries use COUNT
    /// or COALESCE(SUM) when a value must exist, so they always get one row to convert.
    /// </summary>
    static object Wartosc(string cs, string sql)
    {
        using (var con = new SqlConnection(cs))
        using (var cmd = new SqlCommand(sql, con))
        {
            con.Open();
            return cmd.ExecuteScalar();
        }
    }

    /// <summary>
    /// COALESCE turns a goods and warehouse pair with no tw_Stan row into 0. That lets tests expect
    /// 0 both for stock issued to nothing and for goods never stocked, as after a rollback.
    /// </summary>
    static decimal StanGT(string cs, int towar, int magazyn) =>
        Convert.ToDecimal(Wartosc(cs, "SELECT COALESCE(SUM(st_Stan), 0) FROM tw_Stan WHERE st_TowId = " + towar + " AND st_MagId = " + magazyn));

    /// <summary>A GT database with the data, the assembler module started as at the program's start.</summary>
    static BazaSubiektaGT BazaGT(out string cs, out IUzytkownikERP uzytkownik, string dane = DaneGT)
    {
        // NowaBaza gives every call an empty database, so no test sees another test's stock.
        // Document numbering also starts over, which is why every test expects its first documents
        // to be numbered 1.
        cs = StandIn.NowaBaza("gt");
        Sql(cs, dane);
        // The module's start must come before the connection and the assembly, because assembly
        // and rollback read and write the _montazystaGT_ tables that the later checks query.
        Assert.True(BazaMGT.Uruchom(out BazaMGT _, out string err, cs), err);
        var baza = new BazaSubiektaGT();
        Assert.True(baza.PolaczZBazaSubiekta(cs, out err, true, false), err);
        // DaneGT seeds only one pd_Uzytkownik row, so id 1 is that operator. The returned user is
        // what UruchomSfere logs in with and what the assembly is booked under.
        Assert.True(baza.Uzytkownicy.PobierzUzytkownika(out uzytkownik, out err, 1), err);
        return baza;
    }

    static ITowarERP Towar(IBazaERP baza, int id)
    {
        Assert.True(baza.Towary.PobierzTowar(out ITowarERP t, out string err, id), err);
        return t;
    }

    /// <summary>
    /// Wraps GT_MontujProporcjonalnie and exposes only what the tests vary: quantity, ignoring
    /// stock, kit id (default 3, the table), PW warehouse (default 2), RW and PW delivery codes,
    /// date and services. Every other argument is fixed, including origin Kaskada and remarks
    /// "Test".
    /// </summary>
    static bool MontujGT(out string blad, out MontazGT montaz, InsERT.Subiekt subiekt, IBazaERP baza, IUzytkownikERP uzytkownik, decimal ilosc,
        bool ignorujStany = false, int komplet = 3, int magazynPW = 2, string kodRW = null, string kodPW = null, DateTime? data = null, bool uslugi = false)
    {
        // With a date, the two flag arguments become 1 and 2 and the same date is passed for both
        // documents. Without one, both flags are 0 and the date stays null, so numbering follows
        // the current year, as the batch test shows.
        return Montazysta.GT_MontujProporcjonalnie(out blad, out montaz, subiekt, baza, uzytkownik, PochodzenieMontazu.Kaskada, "Test", Towar(baza, komplet), ilosc,
            uslugi, 2, 1u, 1, "", kodRW, "", magazynPW, "", kodPW, true, true, ignorujStany, false, false, data == null ? 0 : 1, data == null ? 0 : 2, 0, 0, null, data, data);
    }

    [Fact]
    public void Montaz_GT_wydaje_skladniki_RW_przyjmuje_komplet_PW_i_zapisuje_montaz_a_wycofanie_go_cofa()
    {
        var baza = BazaGT(out string cs, out IUzytkownikERP uzytkownik);
        // The session is started with the operator loaded by BazaGT. Every later call in the try
        // block takes the returned subiekt, and both gt and subiekt must be handed back to
        // ZamknijSfere.
        Assert.True(SferaCore.UruchomSfere(out string err, out InsERT.GT gt, out InsERT.Subiekt subiekt, -1, cs, uzytkownik), err);
        try
        {
            // Three tables from kit 3 need 4 × 3 = 12 screws and 1 × 3 = 3 tabletops. Services are
            // left out because uslugi is false by default.
            Assert.True(MontujGT(out err, out MontazGT montaz, subiekt, baza, uzytkownik, 3m, data: new DateTime(2026, 11, 30)), err);

            // 3 tables: 12 screws and 3 tabletops from MAG (the service has no stock and no position), 3 tables into PROD
            // at the price of level 2
            Assert.Equal(38m, StanGT(cs, 1, 1));
            // 10 tabletops − 3 = 7 are left in warehouse 1, and 50 − 12 = 38 screws, as the line
            // above checks.
            Assert.Equal(7m, StanGT(cs, 2, 1));
            Assert.Equal(3m, StanGT(cs, 3, 2));
            // Counting positions by this RW's id keeps the check apart from any other document in
            // the database.
            Assert.Equal(2, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM dok_Pozycja WHERE ob_DokHanId = " + montaz.DokumentRW.Id)));
            // The PW price is 250, the tc_CenaNetto2 seeded for goods 3. This ties the fixed price
            // argument in MontujGT to that price column.
            Assert.Equal(250m, Convert.ToDecimal(Wartosc(cs, "SELECT ob_CenaNetto FROM dok_Pozycja WHERE ob_DokHanId = " + montaz.DokumentPW.Id)));
            // The year suffix comes from the assembly date passed in, not from today, because an
            // explicit date was given.
            string rok = "/2026";
            Assert.Equal("RW 1" + rok, montaz.DokumentRW.NrPelny);
            Assert.Equal("PW 1" + rok, montaz.DokumentPW.NrPelny);
            // The PW goes to warehouse 2, the default magazynPW, while the components were issued
            // from warehouse 1.
            Assert.Equal(2, montaz.DokumentPW.Magazyn_Id);
            // the assembly's date, category and remarks on both documents
            Assert.Equal(new DateTime(2026, 11, 30), montaz.DokumentRW.DataWyst);
            // Category 1 is the first seeded sl_Kategoria row (Rozchód) and 2 the second
            // (Przychód). The RW gets 1 and the PW gets 2, and both carry the remarks text passed
            // in.
            Assert.Equal("1|Test", (string)Wartosc(cs, "SELECT CAST(dok_KatId AS nvarchar(10)) + '|' + dok_Uwagi FROM dok__Dokument WHERE dok_Id = " + montaz.DokumentRW.Id));
            Assert.Equal("2|Test", (string)Wartosc(cs, "SELECT CAST(dok_KatId AS nvarchar(10)) + '|' + dok_Uwagi FROM dok__Dokument WHERE dok_Id = " + montaz.DokumentPW.Id));
            // The module's own record keeps both full document numbers and kit id 3. Origin
            // Kaskada is stored as 0.
            Assert.Equal("RW 1" + rok + "|PW 1" + rok + "|3|0",
                (string)Wartosc(cs, "SELECT DokumentRW_NrPelny + '|' + DokumentPW_NrPelny + '|' + CAST(Komplet_Id AS nvarchar(10)) + '|' + CAST(Pochodzenie AS nvarchar(10)) FROM _montazystaGT_Montaz WHERE Id = " + montaz.Id));

            // Rolls back by record id using the open session. Stock goes back to the seeded 50
            // screws and 10 tabletops, and both documents and the record row are gone.
            Assert.True(Montazysta.UsunWrazZDokumentami(montaz.Id, baza, null, subiekt, true));
            Assert.Equal(50m, StanGT(cs, 1, 1));
            Assert.Equal(10m, StanGT(cs, 2, 1));
            Assert.Equal(0m, StanGT(cs, 3, 2));
            Assert.Equal(0, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM dok__Dokument")));
            Assert.Equal(0, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM _montazystaGT_Montaz")));

            // with services: the assembly service on the RW (3 times), without stock
            Assert.True(MontujGT(out err, out montaz, subiekt, baza, uzytkownik, 3m, uslugi: true), err);
            // With services, goods 4 (kind 2) gets an RW position of 1 per kit × 3 = 3. It still
            // gets no tw_Stan row, so a service never carries stock.
            Assert.Equal(3m, Convert.ToDecimal(Wartosc(cs, "SELECT ob_IloscMag FROM dok_Pozycja WHERE ob_TowId = 4 AND ob_DokHanId = " + montaz.DokumentRW.Id)));
            Assert.Equal(0, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM tw_Stan WHERE st_TowId = 4")));
        }
        finally
        {
            // Closing in finally means a failed assertion never leaves the session open for the
            // next test.
            SferaCore.ZamknijSfere(gt, subiekt);
        }
    }

    [Fact]
    public void Montaz_przy_braku_skladnikow_jest_odrzucony_z_opisem_a_z_ignorowaniem_stanow_wydaje_co_jest()
    {
        var baza = BazaGT(out string cs, out IUzytkownikERP uzytkownik);
        Assert.True(SferaCore.UruchomSfere(out string err, out InsERT.GT gt, out InsERT.Subiekt subiekt, -1, cs, uzytkownik), err);
        try
        {
            // Twelve tables need 48 screws (50 on stock) and 12 tabletops (10 on stock). Only the
            // tabletop is short, so the message names BLAT with need and stock and leaves SRUBA
            // out.
            Assert.False(MontujGT(out err, out MontazGT montaz, subiekt, baza, uzytkownik, 12m));
            // A refused assembly returns no record, and the count below shows it wrote no document
            // at all.
            Assert.Null(montaz);
            Assert.Contains("BLAT - potrzeba 12, na stanie 10", err);
            Assert.DoesNotContain("SRUBA", err);
            Assert.Equal(0, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM dok__Dokument")));

            // answer Tak in the shortage window: issued the 10 tabletops there are and 48 screws; received 12 tables
            Assert.True(MontujGT(out err, out montaz, subiekt, baza, uzytkownik, 12m, ignorujStany: true), err);
            Assert.Equal(0m, StanGT(cs, 2, 1));
            Assert.Equal(2m, StanGT(cs, 1, 1));
            Assert.Equal(12m, StanGT(cs, 3, 2));
        }
        finally
        {
            SferaCore.ZamknijSfere(gt, subiekt);
        }
    }

    [Fact]
    public void Kod_dostawy_RW_wydaje_podkomplety_z_tej_dostawy_a_surowce_z_calego_stanu()
    {
        var baza = BazaGT(out string cs, out IUzytkownikERP uzytkownik);
        Assert.True(SferaCore.UruchomSfere(out string err, out InsERT.GT gt, out InsERT.Subiekt subiekt, -1, cs, uzytkownik), err);
        try
        {
            // sub-kit: 2 tables received into MAG with delivery K/1, then 2 sets from that delivery
            Assert.True(MontujGT(out err, out MontazGT _, subiekt, baza, uzytkownik, 2m, magazynPW: 1, kodPW: "K/1"), err);
            // Kit 5 needs 1 table and 2 screws each. For 2 sets, kodRW K/1 takes both tables from
            // that delivery and 4 screws.
            Assert.True(MontujGT(out err, out MontazGT _, subiekt, baza, uzytkownik, 2m, komplet: 5, kodRW: "K/1"), err);
            // Sums delivery stock in warehouse 1 for one goods id and one delivery code.
            Func<int, string, decimal> dostawa = (t, k) => Convert.ToDecimal(Wartosc(cs,
                "SELECT COALESCE(SUM(std_Stan), 0) FROM tw_StanDostawy WHERE std_TowId = " + t + " AND std_MagId = 1 AND std_KodDostawy = '" + k + "'"));
            Assert.Equal(0m, dostawa(3, "K/1"));
            Assert.Equal(0m, StanGT(cs, 3, 1));
            // Screws fall by 8 for the tables and 4 for the sets: 50 − 8 − 4 = 38.
            Assert.Equal(50m - 8m - 4m, StanGT(cs, 1, 1));
            // Delivery D/1 still holds 30, so the screws were not drawn from a named delivery even
            // though kodRW was set.
            Assert.Equal(30m, dostawa(1, "D/1"));
            // The two sets go into warehouse 2, the default PW warehouse.
            Assert.Equal(2m, StanGT(cs, 5, 2));

            // With the K/1 table stock at 0, a further set is refused and the shortage is reported
            // for STOL. The table is not assembled again from the screws and tabletops still in
            // stock.
            Assert.False(MontujGT(out err, out MontazGT _, subiekt, baza, uzytkownik, 1m, komplet: 5, kodRW: "K/1"));
            Assert.Contains("STOL - potrzeba 1, na stanie 0", err);
        }
        finally
        {
            SferaCore.ZamknijSfere(gt, subiekt);
        }
    }

    [Fact]
    public void Montaz_calosciowy_w_partiach_robi_pare_RW_PW_na_partie_i_jest_wycofywany_bez_sesji()
    {
        var baza = BazaGT(out string cs, out IUzytkownikERP uzytkownik);
        Assert.True(SferaCore.UruchomSfere(out string err, out InsERT.GT gt, out InsERT.Subiekt subiekt, -1, cs, uzytkownik), err);
        // Declared outside the try block because the checks and the rollback after the session is
        // closed still use the record.
        MontazGT montaz;
        try
        {
            ITowarERP stol = Towar(baza, 3);
            // 10 tables in batches of 4, 4, 2; screws from delivery D/1
            var skladniki = stol.Skladniki.Where(s => s.Ilosc > 0m).Select(s => new Tuple2<ITowarERP, decimal>(s.SkladnikKompletu, s.Ilosc * 10m)).ToArray();
            // Each batch tuple holds the kit, its quantity, delivery code P/1 and a fixed 1m. The
            // batches 4 + 4 + 2 add up to the total of 10.
            var partie = new[] { 4m, 4m, 2m }.Select(q => new Tuple2<ITowarERP, decimal, string, decimal>(stol, q, "P/1", 1m)).ToArray();
            Assert.True(Montazysta.GT_MontujProporcjonalnieCalosciowo(out err, out montaz, subiekt, baza, uzytkownik, PochodzenieMontazu.Kaskada, "", stol,
                skladniki, 10m, false, 2, 1u, 1, "", null, "", 2, "", "P/1", true, true, false, false, 0, 0, 0, 0, null, partie, false, null, null), err);
        }
        finally
        {
            SferaCore.ZamknijSfere(gt, subiekt);
        }

        // No date is passed, so the year suffix follows today's year.
        string rok = "/" + DateTime.Today.Year;
        // Each batch gets its own RW and PW pair. The record keeps all three numbers of each kind,
        // joined with ", ".
        Assert.Equal("RW 1" + rok + ", RW 2" + rok + ", RW 3" + rok, montaz.DokumentRW_NrPelny);
        Assert.Equal("PW 1" + rok + ", PW 2" + rok + ", PW 3" + rok, montaz.DokumentPW_NrPelny);
        // Reads each PW's quantity by its full number and formats it with four decimals in the
        // invariant culture, so the expected 4, 4, 2 does not depend on the machine's locale.
        Assert.Equal("4.0000,4.0000,2.0000", string.Join(",", Enumerable.Range(0, 3).Select(i => Convert.ToDecimal(Wartosc(cs,
            "SELECT ob_IloscMag FROM dok_Pozycja WHERE ob_DokHanId = (SELECT dok_Id FROM dok__Dokument WHERE dok_NrPelny = 'PW " + (i + 1) + rok + "')")).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture))));
        // 50 − 40 = 10 screws are left, 10 tables are in warehouse 2, and the next line shows all
        // 10 under delivery P/1.
        Assert.Equal(10m, StanGT(cs, 1, 1));
        Assert.Equal(10m, StanGT(cs, 3, 2));
        Assert.Equal(10m, Convert.ToDecimal(Wartosc(cs, "SELECT std_Stan FROM tw_StanDostawy WHERE std_TowId = 3 AND std_KodDostawy = 'P/1'")));
        // Three document pairs still make a single module record.
        Assert.Equal(1, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM _montazystaGT_Montaz")));

        // as when a WZ completion is rolled back: without an automation session
        Assert.True(Montazysta.UsunWrazZDokumentami(montaz, baza, null, true));
        Assert.Equal(50m, StanGT(cs, 1, 1));
        Assert.Equal(0m, StanGT(cs, 3, 2));
        Assert.Equal(0, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM dok__Dokument")));
    }

    [Fact]
    public void Sesja_Subiekta_GT_nie_startuje_na_bazie_Navireo_ani_bez_aktywnego_operatora()
    {
        // A database built as "navireo" is refused with a message and no session object.
        // ZamknijSfere is still called, so it must accept a null subiekt.
        Assert.False(SferaCore.UruchomSfere(out string err, out InsERT.GT gt, out InsERT.Subiekt subiekt, -1, StandIn.NowaBaza("navireo"), null));
        Assert.Equal("Nie udało się uruchomić Subiekta GT. Wskazana baza nie jest bazą programu.", err);
        Assert.Null(subiekt);
        SferaCore.ZamknijSfere(gt, subiekt);
        // A GT database with no seed has no operator, and a null user gives the operator message
        // instead of a session.
        Assert.False(SferaCore.UruchomSfere(out err, out gt, out subiekt, -1, StandIn.NowaBaza("gt"), null));
        Assert.Equal("Nie udało się uruchomić Subiekta GT. Nieznany lub nieaktywny operator.", err);
        SferaCore.ZamknijSfere(gt, subiekt);
    }

    [Fact]
    public void Montaz_NX_przez_Sfere_zmienia_stany_w_bazie_Nexo_i_jest_wycofywany()
    {
        string cs = StandIn.NowaBaza("nexo");
        // The Nexo seed matches the GT one: 50 screws and 10 tabletops in warehouse 1, and kit 3
        // made of 4 screws and 1 tabletop with no service.
        Sql(cs, @"
            INSERT INTO ModelDanychContainer.Magazyny (Id, Nazwa, Symbol) VALUES (1, 'Magazyn główny', 'MAG'), (2, 'Produkcja', 'PROD');
            INSERT INTO ModelDanychContainer.Asortymenty (Id, Rodzaj, Symbol, Nazwa, Jm, PrzelicznikJm) VALUES
                (1, 1, 'SRUBA', 'Śruba', 'szt.', 1), (2, 1, 'BLAT', 'Blat', 'szt.', 1), (3, 8, 'STOL', 'Stół', 'szt.', 1);
            INSERT INTO ModelDanychContainer.SkladnikiKompletu (Komplet_Id, Skladnik_Id, Ilosc) VALUES (3, 1, 4), (3, 2, 1);
            INSERT INTO ModelDanychContainer.StanyMagazynowe (Asortyment_Id, Magazyn_Id, Stan, Rezerwacja) VALUES (1, 1, 50, 0), (2, 1, 10, 0);
            INSERT INTO ModelDanychContainer.Uzytkownicy (Id, Guid, Imie, Nazwisko, Haslo, Aktywny) VALUES (1, '6f1c2d3e-0000-4000-8000-000000000002', 'Jan', 'Monter', 'tajne', 1);");
        Assert.True(BazaMGT.Uruchom(out BazaMGT _, out string err, cs), err);
        var baza = new BazaSubiektaNX();
        Assert.True(baza.PolaczZBazaSubiekta(cs, out err, true, false), err);
        Assert.True(baza.Uzytkownicy.PobierzUzytkownika(out IUzytkownikERP uzytkownik, out err, 1), err);

        // The proxy is built from the same connection string. Initialize and then Zaloguj must run
        // before NX_MontujProporcjonalnie, and the using block disposes the proxy after the
        // rollback.
        using (var sfera = new NexoSfera.SferaProxy(new SqlConnectionStringBuilder(cs)))
        {
            sfera.Initialize(false, false, 1, false);
            // Logs in with the operator's GUID, as loaded through BazaSubiektaNX, and the password
            // seeded for that operator.
            sfera.Zaloguj(Guid.Parse(uzytkownik.GUID), "tajne");
            // Two tables: 8 screws and 2 tabletops are issued from warehouse 1, and 2 tables are
            // received into warehouse 2.
            Assert.True(Montazysta.NX_MontujProporcjonalnie(out err, out MontazGT montaz, sfera, baza, uzytkownik, PochodzenieMontazu.Kaskada, "Test", Towar(baza, 3), 2m,
                false, 0, 1u, 1, "", null, "", 2, "", null, true, true, false, false, false, 0, 0, 0, 0, null, null, null), err);

            Func<int, int, decimal> stan = (t, m) => Convert.ToDecimal(Wartosc(cs,
                "SELECT COALESCE(SUM(Stan), 0) FROM ModelDanychContainer.StanyMagazynowe WHERE Asortyment_Id = " + t + " AND Magazyn_Id = " + m));
            // 50 − 8 = 42 screws and 10 − 2 = 8 tabletops are left.
            Assert.Equal(42m, stan(1, 1));
            Assert.Equal(8m, stan(2, 1));
            Assert.Equal(2m, stan(3, 2));
            Assert.Equal("RW 1/" + DateTime.Today.Year, montaz.DokumentRW.NrPelny);
            Assert.Equal("PW 1/" + DateTime.Today.Year, montaz.DokumentPW_NrPelny);
            // The PW is booked under operator 1, the one logged in to the proxy.
            Assert.Equal(1, Convert.ToInt32(Wartosc(cs, "SELECT Uzytkownik_Id FROM ModelDanychContainer.Dokumenty WHERE Id = " + montaz.DokumentPW.Id)));

            // Rolling back through the open proxy restores the stock and removes every Dokumenty
            // row.
            Assert.True(Montazysta.UsunWrazZDokumentami(montaz, baza, sfera, true));
            Assert.Equal(50m, stan(1, 1));
            Assert.Equal(0m, stan(3, 2));
            Assert.Equal(0, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM ModelDanychContainer.Dokumenty")));
        }
    }

    [Fact]
    public void Okno_brakow_pokazuje_potrzebe_stan_i_brak_skladnikow_a_Tak_pozwala_montowac()
    {
        var baza = BazaGT(out string cs, out IUzytkownikERP _);
        // PopUp only returns after the window closes. A 100 ms WinForms timer ticks on the UI
        // thread while it is open, finds F_Braki2, stops itself, copies the grid and clicks Tak.
        string[][] wiersze = null;
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            var okno = Application.OpenForms.OfType<F_Braki2>().FirstOrDefault();
            if (okno == null)
                return;
            timer.Stop();
            // Takes the first five cells of each row as strings: symbol, name, need, stock and
            // shortage, in the order the expected arrays use.
            wiersze = okno.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Take(5).Select(c => (string)c.Value).ToArray()).ToArray();
            okno.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Tak").PerformClick();
        };
        timer.Start();

        // Fifteen tables need 60 screws against 50 (10 short) and 15 tabletops against 10 (5
        // short). The service gets no row, so the grid has exactly two rows.
        Assert.Equal(DialogResult.Yes, F_Braki2.PopUp(Towar(baza, 3), 1, 15m, null, false, true, true));
        Assert.Equal(new[] { "SRUBA", "Śruba", "60", "50", "10" }, wiersze[0]);
        Assert.Equal(new[] { "BLAT", "Blat", "15", "10", "5" }, wiersze[1]);
        Assert.Equal(2, wiersze.Length);
    }

    [Fact]
    public void Zamiana_towaru_na_komplet_zmienia_rodzaj_tylko_zwyklego_towaru()
    {
        var baza = BazaGT(out string cs, out IUzytkownikERP _);
        // Goods 2 is an ordinary goods item (kind 1), so it becomes a kit.
        Assert.True(Montazysta.ZamienTowarNaKomplet(out string err, 2, baza), err);
        Assert.Equal(RodzajTowaruERP.Komplet, Towar(baza, 2).Rodzaj);
        // Goods 4 is a service. It is refused and keeps its kind, so only ordinary goods are
        // converted.
        Assert.False(Montazysta.ZamienTowarNaKomplet(out err, 4, baza));
        Assert.Equal(RodzajTowaruERP.Usluga, Towar(baza, 4).Rodzaj);
    }

    [Fact]
    public void Ustawienia_wspolne_i_uzytkownika_sa_zapisywane_i_czytane_osobno()
    {
        // A new GT database with no seed is enough here: the settings live only in the module's
        // own table.
        string cs = StandIn.NowaBaza("gt");
        Assert.True(BazaMGT.Uruchom(out BazaMGT mgt, out string err, cs), err);
        var baza = new BazaSubiektaGT();
        Assert.True(baza.PolaczZBazaSubiekta(cs, out err, true, false), err);

        // Before anything is saved, a lookup by name finds nothing.
        Assert.False(PoleUstawienia.WczytajWgNazwa(out PoleUstawienia pole, baza, "Parametry_MagazynAId"));
        // A shared setting is stored with Uzytkownik_Id 0 through the overload taking the database
        // and true.
        new PoleUstawienia(baza) { Id = 0, Nazwa = "Parametry_MagazynAId", Wartosc = "3", Uzytkownik_Id = 0 }.Zapisz(baza, true);
        new PoleUstawienia(baza) { Id = 0, Nazwa = "WliczUslugi", Wartosc = "1", Uzytkownik_Id = 1 }.Zapisz();
        // The same setting name for two users makes two separate rows. Saving gives the new row a
        // non-zero Id.
        var drugi = new PoleUstawienia(baza) { Id = 0, Nazwa = "WliczUslugi", Wartosc = "0", Uzytkownik_Id = 2 };
        drugi.Zapisz();
        Assert.NotEqual(0, drugi.Id);
        // Saving again with that Id updates the row in place, so the table still ends with 3 rows.
        drugi.Wartosc = "1";
        drugi.Zapisz();

        Assert.True(PoleUstawienia.WczytajWgNazwa(out pole, baza, "Parametry_MagazynAId"));
        Assert.Equal(3, pole.Wartosc.NaInt());
        Assert.True(PoleUstawienia.WczytajWgNazwaUzytkownik(out pole, baza, "WliczUslugi", 1));
        Assert.Equal("1", pole.Wartosc);
        Assert.True(PoleUstawienia.WczytajWgNazwaUzytkownik(out pole, baza, "WliczUslugi", 2));
        // User 2 reads back the same row, now holding the updated "1".
        Assert.Equal(drugi.Id, pole.Id);
        Assert.Equal("1", pole.Wartosc);
        // User −1 has no row, so the lookup fails instead of falling back to another user's value.
        Assert.False(PoleUstawienia.WczytajWgNazwaUzytkownik(out pole, baza, "WliczUslugi", -1));
        Assert.Equal(3, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM _montazystaGT_Ustawienia")));
        // a second start does not create the tables anew and keeps the data
        Assert.True(BazaMGT.Uruchom(out mgt, out err, cs), err);
        Assert.Equal(cs, mgt.OryginalnyCS);
        Assert.Equal(3, Convert.ToInt32(Wartosc(cs, "SELECT COUNT(*) FROM _montazystaGT_Ustawienia")));
    }
}
