using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using adBazaERP.Encje;
using adKontrolkiADVv2;
using DevExpress.XtraEditors;
using KompletacjaPLUS;
using KompletacjaPLUS.Interfejs;
using Xunit;

/// <summary>
/// Completing held WZ documents with the screen's own button, behind the licence check, for Subiekt GT on
/// a stand-in database: the WZ is saved as executed, its shortages covered first by an MM from the main
/// warehouse (plain goods) and by assemblies (kits), all of it rolled back when a step fails.
/// </summary>
[Collection("Program")]
public class WZTests
{
    // warehouses 1 MAG (main, Parametry.MagazynAId), 2 SKL (the WZ's warehouse); user 1 Jan Kowalski (both);
    // goods 1 DESKA, 2 SRUBA, 3 POLKA (kit: 1 DESKA, 4 SRUBA), 4 REGAL (kit: 1 PLYTA), 5 PLYTA, 6 PALETA (packaging);
    // stock in MAG: DESKA 10, SRUBA 40
    const string Dane = @"
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('MAG', 'Magazyn główny');
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('SKL', 'Sklep');
        INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NIP) VALUES (0, 8, 'Meble Test', '657-000-00-00');
        INSERT INTO pd_Uzytkownik (uz_Imie, uz_Nazwisko, uz_Haslo, uz_Status, uz_Guid) VALUES ('Jan', 'Kowalski', 'demo', 1, '5d0f6a3e-1b7c-4a55-9a39-0c2f3f9e7d11');
        INSERT INTO pd_UzytkownikMagazyn (um_IdUzytkownika, um_IdMagazynu) VALUES (1, 1);
        INSERT INTO pd_UzytkownikMagazyn (um_IdUzytkownika, um_IdMagazynu) VALUES (1, 2);
        INSERT INTO kh__Kontrahent (kh_Symbol) VALUES ('KLIENT');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (1, 'DESKA', 'Deska');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (1, 'SRUBA', 'Śruba');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (8, 'POLKA', 'Półka');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (8, 'REGAL', 'Regał');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (1, 'PLYTA', 'Płyta');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (4, 'PALETA', 'Paleta');
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (3, 1, 1);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (3, 2, 4);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (4, 5, 1);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (1, 1, 10);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (2, 1, 40);";

    const int MAG = 1, SKL = 2, DESKA = 1, SRUBA = 2, POLKA = 3, REGAL = 4, PALETA = 6;

    /// <summary>
    /// A stand-in GT database with the data, the SKL stock of DESKA and a held WZ 1/SKL in SKL with the
    /// positions (goods, quantity); zZamowieniem: the WZ is made to customer order 1 (a reservation of
    /// subtype 1, not completed) and is document 2; rodzaj: the ERP of the database (GT unless told).
    /// </summary>
    static string Baza(decimal deskaWSklepie, bool zZamowieniem, params (int towar, decimal ilosc)[] pozycje) => Baza("gt", deskaWSklepie, zZamowieniem, pozycje);

    static string Baza(string rodzaj, decimal deskaWSklepie, bool zZamowieniem, params (int towar, decimal ilosc)[] pozycje)
    {
        string cs = StandIn.NowaBaza(rodzaj);
        string sql = Dane + "INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (1, 2, " + deskaWSklepie + ");";
        if (zZamowieniem)
            sql += @"INSERT INTO dok__Dokument (dok_Typ, dok_Podtyp, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Wystawil)
                VALUES (4, 1, 6, 'ZK 1/SKL', GETDATE(), 1, 1, 2, 1, 'Jan Kowalski');";
        sql += @"INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_PlatnikId, dok_OdbiorcaId, dok_MagId, dok_PersonelId, dok_Wystawil, dok_DoDokId)
                VALUES (2, 4, 'WZ 1/SKL', '" + DateTime.Today.ToString("yyyy-MM-dd") + "', 1, 1, 2, 1, 'Jan Kowalski', " + (zZamowieniem ? "1" : "NULL") + ");";
        foreach (var p in pozycje)
            sql += "INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (" + (zZamowieniem ? 2 : 1) + ", " + p.towar + ", " + p.ilosc + ", " + p.ilosc + ", 'szt.');";
        StartAplikacji.Sql(cs, sql);
        return cs;
    }

    static IEnumerable<Control> Wszystkie(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Wszystkie(x)));

    /// <summary>
    /// The main window behind the licence check on the WZ screen; dzialanie gets the screen and a click of
    /// its "complete" button on the first listed document, which returns the titles of the windows shown
    /// (each answered OK).
    /// </summary>
    static void Ekran(string cs, Action<Z_DokumentyWZ, Func<List<string>>> dzialanie)
    {
        StartAplikacji.Polacz(cs);
        Assert.True(Program.BazaGT.Adresy.PobierzAdresy_WgTyp(out IAdresERP[] adresy, out string err, TypAdresuERP.PodmiotWlasny), err);
        Ustawienia.Handler.Licencja_Firma = adresy[0];
        Assert.True(Program.BazaGT.Uzytkownicy.PobierzUzytkownika(out IUzytkownikERP user, out err, 1), err);
        Ustawienia.Handler.UstawUzytkownika(user, "demo");

        using (F_Glowne glowne = new F_Glowne())
        {
            glowne.Show();
            Application.DoEvents();
            Wszystkie(glowne).OfType<TabControl>().Single().SelectedIndex = 2;
            Application.DoEvents();
            Z_DokumentyWZ ekran = Wszystkie(glowne).OfType<Z_DokumentyWZ>().Single();
            adGridSchemeAdv siatka = Wszystkie(ekran).OfType<adGridSchemeAdv>().Single();
            SimpleButton realizuj = Wszystkie(ekran).OfType<SimpleButton>().Single(b => b.Name == "simpleButton2");
            dzialanie(ekran, () =>
            {
                Assert.Equal(1, siatka.GridView.RowCount);
                siatka.GridView.FocusedRowHandle = 0;
                return KitOkna.Wykonaj(() => realizuj.PerformClick(), f => { if (f.Modal) KitOkna.Zamknij(f, DialogResult.OK); });
            });
        }
    }

    static decimal Stan(string cs, int magazyn, int towar) =>
        Convert.ToDecimal(KitOkna.Wartosc(cs, "SELECT COALESCE(SUM(st_Stan), 0) FROM tw_Stan WHERE st_MagId = " + magazyn + " AND st_TowId = " + towar));

    static int Status(string cs, int dokId) => Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT dok_Status FROM dok__Dokument WHERE dok_Id = " + dokId));

    static int Ile(string cs, string sql) => Convert.ToInt32(KitOkna.Wartosc(cs, sql));

    // dok_Typ of the automation's documents: 10 MM, 11 PW, 12 RW
    static int Dokumenty(string cs, int typ) => Ile(cs, "SELECT COUNT(*) FROM dok__Dokument WHERE dok_Typ = " + typ);

    [Fact]
    public void Odlozona_WZ_z_towarem_na_stanie_zapisana_jako_wykonana_a_wykonana_tylko_z_komunikatem()
    {
        string cs = Baza(5, true, (DESKA, 3));

        Ekran(cs, (ekran, kliknij) =>
        {
            // Ctrl+double-click on the number opens the document's preview
            DataGridView siatka = Wszystkie(ekran).OfType<DataGridView>().Single();
            var podglad = KitOkna.Wykonaj(() =>
            {
                Ctrl(true);
                try
                {
                    typeof(DataGridView).GetMethod("OnCellMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(siatka,
                        new object[] { new DataGridViewCellMouseEventArgs(siatka.Columns["Nr pełny - Nr oryginału"].Index, 0, 5, 5, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0)) });
                }
                finally { Ctrl(false); }
            }, f => { if (f.Modal) KitOkna.Zamknij(f, DialogResult.OK); });
            Assert.Contains("Dokument: WZ 1/SKL", podglad);

            var tytuly = kliknij();

            Assert.DoesNotContain(tytuly, t => t.StartsWith("Błąd"));
            // the WZ executed, and with it the customer order it was made to
            Assert.Equal((int)StatusDokumentuGT.Wykonany, Status(cs, 2));
            Assert.Equal((int)StatusDokumentuGT.Wykonany, Status(cs, 1));
            Assert.Equal(2m, Stan(cs, SKL, DESKA));
            Assert.Equal(0, Dokumenty(cs, 10));

            // the executed WZ listed again: completing it only says so
            Wszystkie(ekran).OfType<adGridSchemeAdv>().Single().Filtr2.UstawWartoscEquals(StatusDokumentuGT.Wykonany, true);
            ekran.adGridScheme1_ZaladujListe(null, null);
            tytuly = kliknij();

            Assert.Contains("Realizacja WZ 1/SKL", tytuly);
            Assert.Equal(2m, Stan(cs, SKL, DESKA));
        });
    }

    [Fact]
    public void Brak_towaru_pokrywa_MM_z_magazynu_glownego_a_WZ_i_jej_zamowienie_wykonane()
    {
        string cs = Baza(1, true, (DESKA, 3));

        Ekran(cs, (ekran, kliknij) => kliknij());

        Assert.Equal((int)StatusDokumentuGT.Wykonany, Status(cs, 2));
        Assert.Equal((int)StatusDokumentuGT.Wykonany, Status(cs, 1));
        // MM of the 2 missing from MAG to SKL, the WZ issued all 3 in SKL
        Assert.Equal(1, Ile(cs, @"SELECT COUNT(*) FROM dok__Dokument d JOIN ins_Dokument i ON i.idk_DokId = d.dok_Id JOIN dok_Pozycja p ON p.ob_DokHanId = d.dok_Id
            WHERE d.dok_Typ = 10 AND d.dok_MagId = 1 AND i.idk_MagOdbId = 2 AND p.ob_TowId = 1 AND p.ob_IloscMag = 2 AND d.dok_Uwagi = 'Do realizacji: WZ 1/SKL'"));
        Assert.Equal(8m, Stan(cs, MAG, DESKA));
        Assert.Equal(0m, Stan(cs, SKL, DESKA));
        Assert.Equal(0, Ile(cs, "SELECT COUNT(*) FROM _montazystaGT_Montaz"));
    }

    [Fact]
    public void Brak_kompletu_pokrywa_montaz_ze_skladnikow_magazynu_glownego()
    {
        string cs = Baza(0, false, (POLKA, 2));

        Ekran(cs, (ekran, kliknij) => kliknij());

        Assert.Equal((int)StatusDokumentuGT.Wykonany, Status(cs, 1));
        Assert.Equal(1, Ile(cs, "SELECT COUNT(*) FROM _montazystaGT_Montaz"));
        Assert.Equal(0, Dokumenty(cs, 10));
        // RW of 2 DESKA and 8 SRUBA from MAG, PW of 2 POLKA into SKL, issued by the WZ
        Assert.Equal(8m, Stan(cs, MAG, DESKA));
        Assert.Equal(32m, Stan(cs, MAG, SRUBA));
        Assert.Equal(1, Ile(cs, "SELECT COUNT(*) FROM dok__Dokument d JOIN dok_Pozycja p ON p.ob_DokHanId = d.dok_Id WHERE d.dok_Typ = 11 AND d.dok_MagId = 2 AND p.ob_TowId = 3 AND p.ob_IloscMag = 2"));
        Assert.Equal(0m, Stan(cs, SKL, POLKA));
    }

    [Theory]
    [InlineData("gt")]
    [InlineData("navireo")]
    public void Brak_towaru_i_kompletu_pokrywa_MM_i_montaz(string rodzaj)
    {
        string cs = Baza(rodzaj, 1, false, (DESKA, 3), (POLKA, 2));

        Ekran(cs, (ekran, kliknij) => kliknij());

        Assert.Equal((int)StatusDokumentuGT.Wykonany, Status(cs, 1));
        Assert.Equal(1, Dokumenty(cs, 10));
        Assert.Equal(1, Ile(cs, "SELECT COUNT(*) FROM _montazystaGT_Montaz"));
        // 2 DESKA by the MM, 2 into the assembled POLKA
        Assert.Equal(6m, Stan(cs, MAG, DESKA));
        Assert.Equal(32m, Stan(cs, MAG, SRUBA));
        Assert.Equal(0m, Stan(cs, SKL, DESKA));
        Assert.Equal(0m, Stan(cs, SKL, POLKA));
    }

    [Fact]
    public void Nieudany_montaz_wycofuje_MM_i_zrobione_montaze_a_WZ_zostaje_odlozona()
    {
        // REGAL cannot be assembled: no PLYTA anywhere
        string cs = Baza(1, false, (DESKA, 3), (POLKA, 1), (REGAL, 1));

        List<string> tytuly = null;
        Ekran(cs, (ekran, kliknij) => tytuly = kliknij());

        Assert.Contains("Błąd Montażu", tytuly);
        Assert.Equal((int)StatusDokumentuGT.Odlozony, Status(cs, 1));
        Assert.Equal(0, Dokumenty(cs, 10));
        Assert.Equal(0, Dokumenty(cs, 11));
        Assert.Equal(0, Dokumenty(cs, 12));
        Assert.Equal(0, Ile(cs, "SELECT COUNT(*) FROM _montazystaGT_Montaz"));
        Assert.Equal(10m, Stan(cs, MAG, DESKA));
        Assert.Equal(40m, Stan(cs, MAG, SRUBA));
        Assert.Equal(1m, Stan(cs, SKL, DESKA));
        Assert.Equal(0m, Stan(cs, SKL, POLKA));
    }

    [Fact]
    public void Nieudany_drugi_zapis_WZ_wycofuje_MM_a_WZ_zostaje_odlozona()
    {
        // the MM covers DESKA, but nothing covers the missing packaging: the second save fails too
        string cs = Baza(1, false, (DESKA, 3), (PALETA, 1));

        List<string> tytuly = null;
        Ekran(cs, (ekran, kliknij) => tytuly = kliknij());

        // the WZ shown after the failed save, and closed without saving it
        Assert.Contains("Dokument WZ", tytuly);
        Assert.Equal((int)StatusDokumentuGT.Odlozony, Status(cs, 1));
        Assert.Equal(0, Dokumenty(cs, 10));
        Assert.Equal(10m, Stan(cs, MAG, DESKA));
        Assert.Equal(1m, Stan(cs, SKL, DESKA));
    }

    /// <summary>Holds the Ctrl key down, or lets it go, as Mono's X11 keyboard state has it (Control.ModifierKeys).</summary>
    static void Ctrl(bool wcisniety)
    {
        Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
        object sterownik = xplat.GetField("driver", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        object klawiatura = sterownik.GetType().GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        var stany = (byte[])klawiatura.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(klawiatura);
        stany[(int)Keys.ControlKey] = (byte)(wcisniety ? 0x80 : 0);
        Assert.Equal(wcisniety, (Control.ModifierKeys & Keys.Control) == Keys.Control);
    }
}
