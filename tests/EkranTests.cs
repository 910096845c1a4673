using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;
using adKontrolkiADVv2;
using KompletacjaPLUS;
using KompletacjaPLUS.Interfejs;
using Xunit;

/// <summary>
/// The main window behind the licence check, on a stand-in GT database: the three screens filled.
/// </summary>
[Collection("Program")]
public class EkranTests
{
    // warehouse 1; group 1; customer 1; goods 1 tabletop, 2 table, 3 chair, 4 wardrobe (2-4 kits, min 5/2/0);
    // ZK 1 not completed (positions 1 table, 2 chair; the table with an assembly flag), ZK 2 completed, FS 3;
    // WZ 4 held, WZ 5 executed; ZK 6 (a chair) and held WZ 7 without a payer
    const string Dane = @"
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('MAG', 'Magazyn główny');
        INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NIP) VALUES (0, 8, 'Meble Test', '657-000-00-00');
        INSERT INTO pd_Uzytkownik (uz_Imie, uz_Nazwisko, uz_Haslo, uz_Status, uz_Guid) VALUES ('Jan', 'Kowalski', 'demo', 1, '5d0f6a3e-1b7c-4a55-9a39-0c2f3f9e7d11');
        INSERT INTO pd_UzytkownikMagazyn (um_IdUzytkownika, um_IdMagazynu) VALUES (1, 1);
        INSERT INTO sl_GrupaTw (grt_Nazwa) VALUES ('Meble');
        INSERT INTO kh__Kontrahent (kh_Symbol) VALUES ('KLIENT');
        INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_Miejscowosc) VALUES (1, 1, 'Sklep Klient', 'Radom');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa) VALUES (1, 'BLAT', 'Blat', 1);
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa, tw_StanMin) VALUES (8, 'STOL', 'Stół', 1, 5);
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa, tw_StanMin) VALUES (8, 'KRZESLO', 'Krzesło', 1, 2);
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdGrupa) VALUES (8, 'SZAFA', 'Szafa', 1);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (1, 1, 10);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (2, 1, 2);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (3, 1, 6);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (4, 1, 1);
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Wystawil) VALUES (3, 7, 'ZK 1/MAG', '{0}', 1, 1, 1, 1, 'Jan Kowalski');
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Wystawil) VALUES (3, 9, 'ZK 2/MAG', '{0}', 1, 1, 1, 1, 'Jan Kowalski');
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Wystawil) VALUES (1, 7, 'FS 1/MAG', '{0}', 1, 1, 1, 1, 'Jan Kowalski');
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Wystawil) VALUES (2, 4, 'WZ 1/MAG', '{0}', 1, 1, 1, 1, 'Jan Kowalski');
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Wystawil) VALUES (2, 2, 'WZ 2/MAG', '{0}', 1, 1, 1, 1, 'Jan Kowalski');
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (1, 2, 3, 3, 'szt.');
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (1, 3, 4, 4, 'szt.');
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (2, 2, 1, 1, 'szt.');
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (3, 2, 1, 1, 'szt.');
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (4, 2, 1, 1, 'szt.');
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (5, 3, 1, 1, 'szt.');
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_MagId, dok_PersonelId, dok_Wystawil) VALUES (3, 7, 'ZK 3/MAG', '{0}', 1, 1, 'Jan Kowalski');
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_MagId, dok_PersonelId, dok_Wystawil) VALUES (2, 4, 'WZ 3/MAG', '{0}', 1, 1, 'Jan Kowalski');
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (6, 3, 1, 1, 'szt.');
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (7, 3, 1, 1, 'szt.');";

    /// <summary>
    /// Single throws unless the control holds exactly one adGridSchemeAdv, and the cast throws if
    /// the grid is bound to anything but a DataTable, so a screen that gains a second grid or
    /// changes its binding fails here first.
    /// </summary>
    static DataTable Lista(Control ekran) => (DataTable)StartAplikacji.Wszystkie(ekran).OfType<adGridSchemeAdv>().Single().GridControl.DataSource;

    [Fact]
    public void Okno_glowne_za_licencja_pokazuje_trzy_ekrany_z_danymi()
    {
        // Every test gets its own database, so rows and identity values in one test never leak
        // into another.
        string cs = StandIn.NowaBaza("gt");
        // issue dates as the ERP stores them: the day, without the time
        StartAplikacji.Sql(cs, string.Format(Dane, DateTime.Today.ToString("yyyy-MM-dd")));
        // The flag row is inserted only after Polacz. A new database has no _montazystaGT_Flaga
        // table (FundamentTests checks this), so the insert relies on the table existing once the
        // program is connected.
        StartAplikacji.Polacz(cs);
        StartAplikacji.Sql(cs, "INSERT INTO _montazystaGT_Flaga (Rodzaj, IdObiektu, Komentarz) VALUES (1, 1, 'Montaż: Jan Kowalski')");

        // what Main does behind the licence check
        Assert.True(Program.BazaGT.Adresy.PobierzAdresy_WgTyp(out IAdresERP[] adresy, out string err, TypAdresuERP.PodmiotWlasny), err);
        // Dane has exactly one address of type 8, so adresy[0] is that company. With no such row
        // the call would still succeed and the indexer would throw.
        Ustawienia.Handler.Licencja_Firma = adresy[0];
        Assert.True(Program.BazaGT.Uzytkownicy.PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out err, StatusUzytkownikaERP.AKTYWNY), err);
        // Single throws unless exactly one user is active. The password given must match the
        // uz_Haslo inserted by Dane.
        Ustawienia.Handler.UstawUzytkownika(uzytkownicy.Single(), "demo");

        using (F_Glowne glowne = new F_Glowne())
        {
            glowne.Show();
            // Lets the form handle its pending load and layout messages, so the screens have
            // filled their grids before they are searched.
            Application.DoEvents();
            TabControl zakladki = StartAplikacji.Wszystkie(glowne).OfType<TabControl>().Single();

            // assortment: kits of the first group in the first warehouse, with their stock
            Z_Asortyment asortyment = StartAplikacji.Wszystkie(glowne).OfType<Z_Asortyment>().Single();
            DataTable towary = Lista(asortyment);
            // Only the three rows with tw_Rodzaj 8 appear; the tabletop, kind 1, is missing. The
            // stock values come from tw_Stan for warehouse 1: chair 6, table 2, wardrobe 1.
            Assert.Equal(new[] { "KRZESLO:6", "STOL:2", "SZAFA:1" }, towary.Rows.Cast<DataRow>().Select(r => r["Symbol"] + ":" + ((decimal)r["Stan"]).ToString("0")));

            // stock below minimum keeps only the kit under its minimum (a kit without one is never counted)
            adGridSchemeAdv siatka = StartAplikacji.Wszystkie(asortyment).OfType<adGridSchemeAdv>().Single();
            siatka.Filtr5.UstawWartoscEquals(1, true);
            // The filter change alone is not asserted on. The list is reloaded by calling the load
            // handler directly, with a null sender and null arguments.
            asortyment.adGridScheme1_ZaladujListe(null, null);
            // The table has 2 against a minimum of 5, so it stays. The chair has 6 against 2, so
            // it goes. The wardrobe has 1 but no tw_StanMin.
            Assert.Equal(new[] { "STOL" }, Lista(asortyment).Rows.Cast<DataRow>().Select(r => (string)r["Symbol"]));

            // document positions: open customer orders, the flagged position with its flag
            zakladki.SelectedIndex = 1;
            Application.DoEvents();
            DataTable pozycje = Lista(StartAplikacji.Wszystkie(glowne).OfType<Z_Dokumenty>().Single());
            // ZK 2 has status 9 and drops out, while ZK 1 and ZK 3 have status 7. Only the first
            // position of ZK 1, the table, matches the flag's IdObiektu 1, so only its F column
            // holds the flag comment; the others show an empty string.
            Assert.Equal(new[] { "ZK 1/MAG STOL Montaż: Jan Kowalski", "ZK 1/MAG KRZESLO ", "ZK 3/MAG KRZESLO " },
                pozycje.Rows.Cast<DataRow>().Select(r => r["Nr pełny - Nr oryginału"] + " " + r["Symbol"] + " " + r["F"]));
            // a document without a payer has no contractor
            Assert.Equal(new[] { "Sklep Klient", "Sklep Klient", "" }, pozycje.Rows.Cast<DataRow>().Select(r => r["Kontrahent"].ToString()));
            // The first cell of each row holds the position object itself. The flag loaded for it
            // hangs on its Tag, and the Rodzaj value 1 inserted above must read back as the
            // assembly kind.
            Assert.Equal(KompletacjaPLUS.Encje.RodzajFlagi.PozycjaDokumentuGT_Montaz, ((KompletacjaPLUS.Encje.Flaga)((IPozycjaDokumentuERP)pozycje.Rows[0][0]).Tag).Rodzaj);

            // held WZ documents
            zakladki.SelectedIndex = 2;
            Application.DoEvents();
            DataTable wz = Lista(StartAplikacji.Wszystkie(glowne).OfType<Z_DokumentyWZ>().Single());
            // WZ 1 and WZ 3 have status 4 and WZ 2 has status 2, so only the first two are listed.
            // WZ 3 has no payer, so nothing follows its colon.
            Assert.Equal(new[] { "WZ 1/MAG:Sklep Klient", "WZ 3/MAG:" }, wz.Rows.Cast<DataRow>().Select(r => r["Nr pełny - Nr oryginału"] + ":" + r["Kontrahent"]));
        }
    }

    [Fact]
    public void Uklad_kolumn_asortymentu_zapisany_wraca_w_nowym_ekranie_i_po_przeladowaniu()
    {
        // Each '{0}' in Dane becomes today's date. Dane must hold no other braces, or
        // string.Format throws.
        KitOkna.Start(string.Format(Dane, DateTime.Today.ToString("yyyy-MM-dd")));
        // Takes the visible columns in display order as "FieldName:Width", so one comparison
        // checks both order and widths.
        string[] uklad(adGridSchemeAdv s) => s.GridView.Columns.Where(k => k.Visible).OrderBy(k => k.VisibleIndex).Select(k => k.FieldName + ":" + k.Width).ToArray();
        string[] zapisany;

        // the user moves Stan before Symbol, widens Nazwa and saves the layout with the floppy button
        using (Form okno = new Form { ClientSize = new System.Drawing.Size(900, 500) })
        {
            okno.Controls.Add(new Z_Asortyment { Dock = DockStyle.Fill });
            okno.Show();
            Application.DoEvents();
            adGridSchemeAdv siatka = StartAplikacji.Wszystkie(okno).OfType<adGridSchemeAdv>().Single();
            // Giving Stan the VisibleIndex that Symbol holds puts Stan in that place and pushes
            // Symbol one step right, as the next assertion checks.
            siatka.GridView.Columns["Stan"].VisibleIndex = siatka.GridView.Columns["Symbol"].VisibleIndex;
            siatka.GridView.Columns["Nazwa"].Width = 230;
            zapisany = uklad(siatka);
            Assert.Equal(new[] { "Rodzaj", "Stan", "Symbol", "Nazwa" }, zapisany.Take(4).Select(k => k.Split(':')[0]));
            // The layout is saved while the form is still open. The using block then disposes this
            // screen, so nothing of it stays in memory.
            siatka.Save.PerformClick();
        }

        // the next start makes the screen anew: the saved layout comes back, and stays through a reload
        using (Form okno = new Form { ClientSize = new System.Drawing.Size(900, 500) })
        {
            // A fresh instance, like the next start of the program. The earlier layout can only
            // come back from what Save stored.
            Z_Asortyment asortyment = new Z_Asortyment { Dock = DockStyle.Fill };
            okno.Controls.Add(asortyment);
            okno.Show();
            Application.DoEvents();
            adGridSchemeAdv siatka = StartAplikacji.Wszystkie(okno).OfType<adGridSchemeAdv>().Single();
            Assert.Equal(zapisany, uklad(siatka));
            asortyment.adGridScheme1_ZaladujListe(null, null);
            // A second reload in a row checks that repeated loading leaves the layout alone, not
            // just the first load.
            asortyment.adGridScheme1_ZaladujListe(null, null);
            Assert.Equal(zapisany, uklad(siatka));
        }
    }
}
