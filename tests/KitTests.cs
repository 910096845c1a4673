/*
 * End-to-end tests that seed a small furniture catalogue, open the kit windows through
 * KitOkna.Wykonaj and drive them by pressing their buttons. Each shown window is handed to a
 * callback that fills fields, clicks, or closes it with a chosen DialogResult. The test then
 * checks the window titles seen, the run log, and stock, document, flag and settings rows read
 * back with SQL. Start seeds a fresh database per test, and the only varied value is the screw
 * stock. Kaskada wraps the cascade window so that each test only supplies its field setup and its
 * answer to any follow-up dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using KompletacjaPLUS;
using KompletacjaPLUS.Interfejs;
using Xunit;

/// <summary>
/// The kit jobs (cascade and direct assembly, ordering raw materials, where-used, kit tree, production
/// card, goods into kits) through their windows' own buttons, on GT stand-in databases.
/// </summary>
[Collection("Program")]
public class KitTests
{
    // warehouse 1 MAG; contractor 1 DOSTAWCA; user 1 Jan Kowalski (MAG); goods: 1 SRUBA, 2 BLAT,
    // 3 NOGA (kit: 2 SRUBA), 4 STOL (kit: 4 NOGA, 6 SRUBA, 1 BLAT), 5 KOLEK; stock SRUBA {0},
    // BLAT 10; categories 1, 2; document 1 ZK with a position of 2 STOL, document 2 ZK with a position of 3 NOGA
    const string Dane = @"
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('MAG', 'Magazyn główny');
        INSERT INTO kh__Kontrahent (kh_Symbol) VALUES ('DOSTAWCA');
        INSERT INTO pd_Uzytkownik (uz_Imie, uz_Nazwisko, uz_Haslo, uz_Status, uz_Guid) VALUES ('Jan', 'Kowalski', 'demo', 1, '5d0f6a3e-1b7c-4a55-9a39-0c2f3f9e7d11');
        INSERT INTO pd_UzytkownikMagazyn (um_IdUzytkownika, um_IdMagazynu) VALUES (1, 1);
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdPodstDostawca, tw_Uwagi) VALUES (1, 'SRUBA', 'Śruba M8', 1, 'ocynk');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_IdPodstDostawca) VALUES (1, 'BLAT', 'Blat dębowy', 1);
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (8, 'NOGA', 'Noga stołu');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (8, 'STOL', 'Stół');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (1, 'KOLEK', 'Kołek');
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (3, 1, 2);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (4, 3, 4);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (4, 1, 6);
        INSERT INTO tw_Komplet (kpl_IdKomplet, kpl_IdSkladnik, kpl_Liczba) VALUES (4, 2, 1);
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (1, 1, {0});
        INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (2, 1, 10);
        INSERT INTO sl_Kategoria (kat_Nazwa) VALUES ('Zużycie');
        INSERT INTO sl_Kategoria (kat_Nazwa) VALUES ('Produkcja');
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_MagId, dok_OdbiorcaId) VALUES (3, 6, 'ZK 1/2026', '2026-12-01', 1, 1);
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag) VALUES (1, 4, 2, 2);
        INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_MagId, dok_OdbiorcaId) VALUES (3, 6, 'ZK 2/2026', '2026-12-01', 1, 1);
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag) VALUES (2, 3, 3, 3);";

    /// <summary>
    /// Puts the screw stock into the {0} slot of the seed script; every other stock and kit
    /// quantity is fixed. Each test's arithmetic starts from this one number.
    /// </summary>
    static string Start(int srub, string rodzaj = "gt") => KitOkna.Start(string.Format(Dane, srub), rodzaj);

    /// <summary>
    /// Counts flag rows of one kind on one document position. Kind 1 is checked after assembly and
    /// kind 2 after ordering, so a result of 1 means the job marked the position exactly once.
    /// </summary>
    static int Flagi(string cs, int rodzaj, int pozycjaId) =>
        Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT COUNT(*) FROM _montazystaGT_Flaga WHERE Rodzaj = " + rodzaj + " AND IdObiektu = " + pozycjaId));

    /// <summary>Symbols of the kits assembled, in the order of the log.</summary>
    static string[] Zmontowane(string[] log) => log.Where(l => l.StartsWith("Zmontowano ")).Select(l => l.Split(' ', '-')[1]).ToArray();

    /// <summary>
    /// Reads the run log from the window's listBox1 as plain strings. Zmontowane and the rollback
    /// assertions work on these lines.
    /// </summary>
    static string[] Log(Form f) => KitOkna.Pole<ListBox>(f, "listBox1").Items.Cast<object>().Select(x => x.ToString()).ToArray();

    /// <summary>Cascade with the documents not shown; the form is closed after the run.</summary>
    static List<string> Kaskada(string cs, IPozycjaDokumentuERP poz, Action<Form> ustaw, Func<Form, DialogResult> odpowiedz, out string[] log, int kompletId = 4)
    {
        // Stays null unless the cascade window itself reaches the callback, so a caller's log is
        // null if that window never opened.
        string[] zapis = null;
        // The returned titles list every window shown during the run, including message boxes.
        // Tests use it to check which prompts appeared.
        var tytuly = KitOkna.Wykonaj(
            () => F_Kaskadowy.PopUp(cs, kompletId, 1, 1, 1, 1, false, poz),
            f =>
            {
                // Any other window is a follow-up prompt such as a print preview, an error or a
                // rollback question. It is closed with whatever answer the caller's odpowiedz
                // picks for it.
                if (!(f is F_Kaskadowy))
                {
                    KitOkna.Zamknij(f, odpowiedz(f));
                    return;
                }
                ustaw(f);
                // The log must be read after the run and before Close, while the list box still
                // holds the lines.
                KitOkna.Pole<SimpleButton>(f, "f_wykonaj").PerformClick();
                zapis = Log(f);
                f.Close();
            });
        log = zapis;
        return tytuly;
    }

    [Theory]
    [InlineData("gt")]
    [InlineData("navireo")]
    public void Kaskada_montuje_najpierw_podkomplet_potem_komplet_i_oznacza_pozycje_zamowienia(string rodzaj)
    {
        string cs = Start(100, rodzaj);
        IPozycjaDokumentuERP poz = KitOkna.Pozycja(1);

        // Only the show-documents box is ticked, so the quantity comes from order position 1: 2
        // STOL.
        var tytuly = Kaskada(cs, poz, f => KitOkna.Pole<adKontrolki.Layout.adPoleCheckBox>(f, "f_pokazDokumenty").ValueControl.Checked = true,
            f => DialogResult.No, out string[] log);

        Assert.Contains("Wydruk dokumentów PW/RW montażów", tytuly);
        // "Pokaż dokumenty" ticked: the RW and PW of the sub-kit and of the kit are shown
        Assert.Equal(new[] { "Dokument RW", "Dokument PW", "Dokument RW", "Dokument PW" }, tytuly.Where(t => t.StartsWith("Dokument ")));
        Assert.Equal(new[] { "NOGA", "STOL" }, Zmontowane(log));
        // 8 legs assembled from 16 screws and used up on 2 tables together with 12 screws and 2 tabletops
        Assert.Equal(2m, KitOkna.Stan(cs, 4));
        Assert.Equal(0m, KitOkna.Stan(cs, 3));
        Assert.Equal(72m, KitOkna.Stan(cs, 1));
        Assert.Equal(8m, KitOkna.Stan(cs, 2));
        // Kind 1 flag on the order position marks it as assembled.
        Assert.Equal(1, Flagi(cs, 1, poz.Id));
        // the run saved the user's choices for the next cascade
        Assert.Equal("1", KitOkna.Wartosc(cs, "SELECT Wartosc FROM _montazystaGT_Ustawienia WHERE Nazwa = 'PoziomCen' AND Uzytkownik_Id = 1"));
        // Both saved values belong to user 1, who is the only user seeded, and they hold the price
        // level and warehouse used in this run.
        Assert.Equal("1", KitOkna.Wartosc(cs, "SELECT Wartosc FROM _montazystaGT_Ustawienia WHERE Nazwa = 'Parametry_Magazyn22Id' AND Uzytkownik_Id = 1"));
    }

    [Fact]
    public void Kaskada_w_Nexo_montuje_przez_Sfere()
    {
        // Seeds the same kits and 100 screws in the other schema, without tabletops or orders. The
        // extra argument is passed through to KitOkna.Start unchanged.
        string cs = KitOkna.Start(@"
            INSERT INTO ModelDanychContainer.Magazyny (Id, Nazwa, Symbol) VALUES (1, 'Magazyn główny', 'MAG');
            INSERT INTO ModelDanychContainer.Asortymenty (Id, Rodzaj, Symbol, Nazwa, Jm, PrzelicznikJm) VALUES
                (1, 1, 'SRUBA', 'Śruba', 'szt.', 1), (3, 8, 'NOGA', 'Noga', 'szt.', 1), (4, 8, 'STOL', 'Stół', 'szt.', 1);
            INSERT INTO ModelDanychContainer.SkladnikiKompletu (Komplet_Id, Skladnik_Id, Ilosc) VALUES (3, 1, 2), (4, 3, 4), (4, 1, 6);
            INSERT INTO ModelDanychContainer.StanyMagazynowe (Asortyment_Id, Magazyn_Id, Stan, Rezerwacja) VALUES (1, 1, 100, 0);
            INSERT INTO ModelDanychContainer.PoziomyCen (Id, Nazwa) VALUES (1, 'Detaliczna');
            INSERT INTO ModelDanychContainer.Uzytkownicy (Id, Guid, Imie, Nazwisko, Haslo, Aktywny) VALUES (1, '6f1c2d3e-0000-4000-8000-000000000002', 'Jan', 'Monter', 'tajne', 1);
            INSERT INTO ModelDanychContainer.UzytkownikMagazyn (Uzytkownicy_Id, Magazyny_Id) VALUES (1, 1);", "nexo", "tajne");

        // No document position, so the quantity is typed in: 2 tables, which gives the same 72/0/2
        // result as the cascade test above.
        Kaskada(cs, null, f => KitOkna.Pole<adKontrolki.Layout.adPoleNumeric>(f, "f_ilosc").Value = 2, f => DialogResult.No, out string[] log);

        // Sums stock over all warehouses of one item, and returns 0 when it has no stock rows.
        Func<int, decimal> stan = t => Convert.ToDecimal(KitOkna.Wartosc(cs, "SELECT COALESCE(SUM(Stan), 0) FROM ModelDanychContainer.StanyMagazynowe WHERE Asortyment_Id = " + t));
        Assert.Equal(new[] { "NOGA", "STOL" }, Zmontowane(log));
        Assert.Equal(2m, stan(4));
        Assert.Equal(0m, stan(3));
        Assert.Equal(72m, stan(1));
    }

    [Fact]
    public void Kaskada_przerwana_po_montazu_podkompletu_wycofuje_go()
    {
        // 10 screws: 8 go into 4 legs, the table is 6 short
        string cs = Start(10);

        // Only the rollback question is answered Yes; every other prompt gets No.
        var tytuly = Kaskada(cs, null, f => KitOkna.Pole<adKontrolki.Layout.adPoleNumeric>(f, "f_ilosc").Value = 1,
            f => f.Text == "Wycofywanie montaży" ? DialogResult.Yes : DialogResult.No, out string[] log);

        Assert.Contains("Wycofywanie montaży", tytuly);
        Assert.Contains(log, l => l.StartsWith("Zmontowano NOGA"));
        Assert.Contains(log, l => l.StartsWith("Wycofano montaż NOGA-Noga stołu - RW "));
        // 1 table needs 4 legs, which take 8 of the 10 screws. The 6 screws for the table itself
        // are then missing because only 2 remain. Undoing the leg assembly returns all 10 screws
        // and removes the legs, and no assembly record is left.
        Assert.Equal(10m, KitOkna.Stan(cs, 1));
        Assert.Equal(0m, KitOkna.Stan(cs, 3));
        Assert.Equal(0m, KitOkna.Stan(cs, 4));
        Assert.Equal(0, Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT COUNT(*) FROM _montazystaGT_Montaz")));
    }

    [Fact]
    public void Kaskada_w_partiach_robi_pare_RW_PW_na_partie()
    {
        string cs = Start(100);
        bool iloscWPartiiDostepna = false;

        Kaskada(cs, null, f =>
        {
            // Kit 3 (NOGA) is assembled directly, 5 at a time, with no sub-kits.
            KitOkna.Pole<adKontrolki.Layout.adPoleNumeric>(f, "f_ilosc").Value = 5;
            KitOkna.Pole<adKontrolki.Layout.adPoleCheckBox>(f, "f_rozbij").ValueControl.CheckState = CheckState.Checked;
            var partia = KitOkna.Pole<adKontrolki.Layout.adPoleNumeric>(f, "f_rozbijIlosc");
            // Read after ticking the split box, because that is what makes the batch quantity
            // field editable.
            iloscWPartiiDostepna = partia.Enabled;
            partia.Value = 2;
        }, f => DialogResult.No, out string[] log, 3);

        // 5 legs in batches of 2, 2, 1
        Assert.True(iloscWPartiiDostepna);
        // 5 legs in batches of 2 give batches of 2, 2 and 1, so three PW documents. The legs use
        // 10 screws, leaving 90.
        Assert.Equal(3, Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT COUNT(*) FROM dok__Dokument WHERE dok_NrPelny LIKE 'PW%'")));
        Assert.Equal(5m, KitOkna.Stan(cs, 3));
        Assert.Equal(90m, KitOkna.Stan(cs, 1));
    }

    [Fact]
    public void Kaskada_z_kodem_dostawy_przyjmuje_podkomplety_w_dostawie_i_z_niej_je_wydaje()
    {
        string cs = Start(100);
        bool kodDostepny = false;

        Kaskada(cs, null, f =>
        {
            KitOkna.Pole<adKontrolki.Layout.adPoleNumeric>(f, "f_ilosc").Value = 1;
            // The delivery code field is checked for being enabled after this box is ticked.
            KitOkna.Pole<adKontrolki.Layout.adPoleCheckBox>(f, "f_zKodemDostaw").ValueControl.Checked = true;
            var kod = KitOkna.Pole<adKontrolki.Layout.adPoleText2>(f, "f_kodDostawy");
            kodDostepny = kod.Enabled;
            kod.Value = "D/1";
            // Picks categories by Id from the lists' own items: 1 for RW documents and 2 for PW
            // documents.
            foreach (var (pole, id) in new[] { ("f_kategoriaRW", 1), ("f_kategoriaPW", 2) })
            {
                var lista = KitOkna.Pole<adKontrolki.Layout.adPoleList>(f, pole).ValueControl;
                lista.SelectedItem = lista.Items.OfType<IKategoriaERP>().Single(k => k.Id == id);
            }
        }, f => DialogResult.No, out string[] log);

        // 4 legs received in delivery D/1 and issued from it for the table, itself received in that delivery
        Assert.True(kodDostepny);
        // The 4 legs are received into D/1 and all issued again for the table, so D/1 holds 0 legs
        // and 1 table. Two RW and two PW documents carry the chosen categories: one pair for the
        // legs and one for the table.
        Assert.Equal(0m, Convert.ToDecimal(KitOkna.Wartosc(cs, "SELECT std_Stan FROM tw_StanDostawy WHERE std_TowId = 3 AND std_KodDostawy = 'D/1'")));
        Assert.Equal(1m, Convert.ToDecimal(KitOkna.Wartosc(cs, "SELECT std_Stan FROM tw_StanDostawy WHERE std_TowId = 4 AND std_KodDostawy = 'D/1'")));
        Assert.Equal(2, Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT COUNT(*) FROM dok__Dokument WHERE dok_NrPelny LIKE 'RW%' AND dok_KatId = 1")));
        Assert.Equal(2, Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT COUNT(*) FROM dok__Dokument WHERE dok_NrPelny LIKE 'PW%' AND dok_KatId = 2")));
    }

    [Fact]
    public void Kaskada_z_zerowa_iloscia_odmawia()
    {
        string cs = Start(100);

        var tytuly = Kaskada(cs, null, f =>
        {
            var ilosc = KitOkna.Pole<adKontrolki.Layout.adPoleNumeric>(f, "f_ilosc");
            // Going through 1 makes the final 0 a change of value rather than a repeat of whatever
            // the field held.
            ilosc.Value = 1;
            ilosc.Value = 0;
        }, f => DialogResult.OK, out string[] log);
        // the run did not start: its log stays empty
        Assert.Contains("Brak ilości", tytuly);
        // The log was still read, so it is an empty array rather than null.
        Assert.Empty(log);
        Assert.Equal(0, Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT COUNT(*) FROM _montazystaGT_Montaz")));
    }

    [Fact]
    public void Kaskada_bez_kompletu_lub_uzytkownika_zglasza_blad()
    {
        string cs = Start(100);

        // goods 9 and user 9 are not in the database
        foreach (var (komplet, uzytkownik) in new[] { (9, 1), (4, 9) })
        {
            DialogResult wynik = DialogResult.None;
            // The window returns Abort, and the error box is the only window shown, so the cascade
            // window never opens.
            var tytuly = KitOkna.Wykonaj(() => wynik = F_Kaskadowy.PopUp(cs, komplet, uzytkownik), f => KitOkna.Zamknij(f, DialogResult.OK));
            Assert.Equal(DialogResult.Abort, wynik);
            Assert.Equal(new[] { "Błąd montażu" }, tytuly);
        }
    }

    [Fact]
    public void Montaz_bezposredni_z_pozycji_dokumentu_bierze_jej_ilosc_i_oznacza_pozycje()
    {
        string cs = Start(100);
        // This shared static setting is switched off before the window opens, and the test then
        // presses f_montuj itself.
        Ustawienia.Handler.Parametry.Automatyczny = false;
        // Position of document 2: 3 NOGA.
        IPozycjaDokumentuERP poz = KitOkna.Pozycja(2);
        DialogResult wynik = DialogResult.None;

        KitOkna.Wykonaj(() => wynik = F_Montaz.PopUp(poz.Towar_Id, poz.Handlowy.Magazyn_Id, poz), f =>
        {
            if (f is F_Montaz)
                KitOkna.Pole<SimpleButton>(f, "f_montuj").PerformClick();
            else
                KitOkna.Zamknij(f, DialogResult.Cancel);
        });

        Assert.Equal(DialogResult.OK, wynik);
        Assert.Equal(3m, KitOkna.Stan(cs, 3));
        // 3 legs at 2 screws each use 6 of the 100 screws, leaving 94.
        Assert.Equal(94m, KitOkna.Stan(cs, 1));
        Assert.Equal(1, Flagi(cs, 1, poz.Id));
    }

    [Fact]
    public void Zamawianie_zamawia_brakujace_surowce_u_dostawcy_i_oznacza_pozycje()
    {
        // 2 tables: 8 legs with 2 screws each and 12 screws, 28 in all; 1 in stock; enough tabletops
        string cs = Start(1);
        IPozycjaDokumentuERP poz = KitOkna.Pozycja(1);
        DialogResult wynik = DialogResult.None;
        object magazyn = null;

        KitOkna.Wykonaj(() => wynik = F_Zamawianie.PopUp(new[] { poz }), f =>
        {
            if (f is F_Zamawianie)
            {
                // Warehouse column of the first row of the order list, read before ordering; it
                // must show the warehouse symbol.
                magazyn = ((System.Data.DataTable)KitOkna.Pole<DataGridView>(f, "f_lista").DataSource).Rows[0]["Magazyn"];
                KitOkna.Pole<SimpleButton>(f, "f_zamow").PerformClick();
            }
            else
                KitOkna.Zamknij(f, DialogResult.Cancel);
        });

        Assert.Equal(DialogResult.OK, wynik);
        Assert.Equal(1, Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT COUNT(*) FROM dok__Dokument WHERE dok_NrPelny LIKE 'ZD%' AND dok_PlatnikId = 1")));
        // 28 screws are needed and 1 is in stock, so 27 are ordered. Tabletops need 2 and 10 are
        // in stock, so the ZD document has only the single screw position, billed to the goods'
        // main supplier, contractor 1.
        Assert.Equal(27m, Convert.ToDecimal(KitOkna.Wartosc(cs, "SELECT SUM(p.ob_IloscMag) FROM dok_Pozycja p JOIN dok__Dokument d ON d.dok_Id = p.ob_DokHanId " +
            "WHERE d.dok_NrPelny LIKE 'ZD%' AND p.ob_TowId = 1")));
        Assert.Equal(1, Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT COUNT(*) FROM dok_Pozycja p JOIN dok__Dokument d ON d.dok_Id = p.ob_DokHanId WHERE d.dok_NrPelny LIKE 'ZD%'")));
        Assert.Equal(1, Flagi(cs, 2, poz.Id));
        Assert.Equal("MAG", magazyn);
        // The kind 2 flag comment starts with the order's full number followed by ": ".
        Assert.StartsWith(KitOkna.Wartosc(cs, "SELECT dok_NrPelny FROM dok__Dokument WHERE dok_NrPelny LIKE 'ZD%'") + ": ",
            KitOkna.Wartosc(cs, "SELECT Komentarz FROM _montazystaGT_Flaga WHERE Rodzaj = 2 AND IdObiektu = " + poz.Id).ToString());
    }

    [Fact]
    public void Gdzie_jest_skladnikiem_i_drzewo_kompletu_pokazuja_komplety_z_bazy()
    {
        Start(100);
        string[] gdzie = null, drzewo = null;

        // Both windows are opened in one run, and the callback tells them apart by type to store
        // each one's tree.
        KitOkna.Wykonaj(() => { F_JestSkladnikiem.PopUp(1); F_DrzewoKompletu.PopUp(4); }, f =>
        {
            string[] wezly = Wezly(KitOkna.Pole<TreeList>(f, "f_tree").Nodes, "").ToArray();
            if (f is F_JestSkladnikiem) gdzie = wezly; else drzewo = wezly;
            f.Close();
        });

        // Where SRUBA is used: 2 per NOGA, NOGA in turn 4 per STOL, and 6 directly per STOL.
        Assert.Equal(new[] { "NOGA 2.000 szt.", "-STOL 4.000 szt.", "STOL 6.000 szt." }, gdzie);
        // STOL's own tree with quantities per parent: 4 NOGA each holding 2 SRUBA, plus 6 SRUBA
        // and 1 BLAT.
        Assert.Equal(new[] { "STOL 1.000 szt.", "-NOGA 4.000 szt.", "--SRUBA 2.000 szt.", "-SRUBA 6.000 szt.", "-BLAT 1.000 szt." }, drzewo);
    }

    /// <summary>
    /// Walks the tree depth-first, parents first. Each node becomes "column0 column2 column3" with
    /// one '-' per level of depth.
    /// </summary>
    static IEnumerable<string> Wezly(TreeNodeCollection wezly, string wciecie)
    {
        foreach (TreeListNode w in wezly)
        {
            yield return wciecie + w.GetValue(0) + " " + w.GetValue(2) + " " + w.GetValue(3);
            foreach (string d in Wezly(w.Nodes, wciecie + "-"))
                yield return d;
        }
    }

    [Fact]
    public void Karta_produkcyjna_drukuje_komplet_i_skladniki_przeliczone_na_ilosc()
    {
        Start(100);
        Assert.True(Program.BazaGT.Towary.PobierzTowar(out ITowarERP stol, out string err, 4), err);
        // A fresh printer name per run, so the page directory read afterwards holds only this
        // print.
        string drukarka = "KitTest" + Guid.NewGuid().ToString("N");
        string katalog = DevExpress.Printing.KolejkaWydruku.Katalog(drukarka);
        // The card prints the current time to the minute. Taking it before and after the print
        // gives at most two candidate stamps if the minute rolls over.
        string przed = DateTime.Now.ToString("yyyy-MM-dd HH:mm");

        Assert.True(new Z_Asortyment().DrukujKarteProdukcyjna(out err, KompletacjaPLUS.Properties.Resources.KartaSmart, drukarka, stol, 3m,
            new DateTime(2026, 12, 20), "Jan Kowalski"), err);

        string po = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        string[] strony = Directory.GetFiles(katalog, "*.png");
        // The card of 3 STOL must fit on exactly one page.
        Assert.Single(strony);
        // The layout's bracketed field names, taken once each and sorted ordinally, must match
        // this list, so the layout binds only these fields.
        Assert.Equal(new[] { "DataWydruku", "Ilosc", "Jm", "LP", "nazwa", "Nazwa", "PracownikWydruku", "ProduktIlość", "ProduktNazwa", "ProduktSymbol", "Symbol", "Termin", "Uwagi" }.Where(p => p != "nazwa"),
            System.Text.RegularExpressions.Regex.Matches(KompletacjaPLUS.Properties.Resources.KartaSmart, @"\[(\w+)\]").Cast<System.Text.RegularExpressions.Match>()
                .Select(m => m.Groups[1].Value).Distinct().OrderBy(x => x, StringComparer.Ordinal));
        // Passes if the printed page matches, byte for byte, the reference page rendered for
        // either time stamp.
        Assert.Contains(new[] { przed, po }.Distinct(), data => Wzor(data).SequenceEqual(File.ReadAllBytes(strony[0])));
        Directory.Delete(katalog, true);
    }

    /// <summary>The page the card layout prints for the data the card of 3 STOL must carry, printed on data.</summary>
    static byte[] Wzor(string data)
    {
        // The values the card must carry for 3 STOL: quantities are per kit times 3 (4×3 legs, 6×3
        // screws, 1×3 tabletops), in kit order with the screws' remark.
        var oczekiwane = new KartaProdukcyjnaDOK
        {
            DataWydruku = data, PracownikWydruku = "Jan Kowalski", Wspolrzedne = "", Termin = "Termin: 2026-12-20",
            NumerZKcaly = "", ProduktIlość = "3.000 szt.", ProduktSymbol = "STOL", ProduktNazwa = "Stół", Klient1 = "", Klient2 = "", Klient3 = "", Klient4 = "",
            Pozycje = new List<PozycjaKartaProdukcyjnaDOK>
            {
                new PozycjaKartaProdukcyjnaDOK { LP = "1.", Symbol = "NOGA", Nazwa = "Noga stołu", Uwagi = "", Ilosc = "12.000", Jm = "szt.", Lokalizacja = "" },
                new PozycjaKartaProdukcyjnaDOK { LP = "2.", Symbol = "SRUBA", Nazwa = "Śruba M8", Uwagi = "ocynk", Ilosc = "18.000", Jm = "szt.", Lokalizacja = "" },
                new PozycjaKartaProdukcyjnaDOK { LP = "3.", Symbol = "BLAT", Nazwa = "Blat dębowy", Uwagi = "", Ilosc = "3.000", Jm = "szt.", Lokalizacja = "" }
            }
        };
        string wzor = "KitWzor" + Guid.NewGuid().ToString("N");
        using (var s = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(KompletacjaPLUS.Properties.Resources.KartaSmart)))
        {
            // Loads the same layout from resources and binds it to the expected data, so the
            // printed page is compared only with what that layout renders.
            var raport = XtraReport.FromStream(s, true);
            raport.DataSource = new BindingSource { DataSource = oczekiwane };
            new ReportPrintTool(raport).Print(wzor);
        }
        string katalog = DevExpress.Printing.KolejkaWydruku.Katalog(wzor);
        // Single expects exactly one page in the reference print too; its directory is deleted
        // before the bytes are returned.
        byte[] strona = File.ReadAllBytes(Directory.GetFiles(katalog, "*.png").Single());
        Directory.Delete(katalog, true);
        return strona;
    }

    [Fact]
    public void Zamiana_towaru_na_komplet_z_menu_asortymentu()
    {
        string cs = Start(100);

        var tytuly = KitOkna.Wykonaj(() =>
        {
            // Hosts the assortment control in a plain form titled Asortyment, so the callback can
            // tell it apart from the prompts it opens.
            using (var okno = new Form { Text = "Asortyment", ClientSize = new System.Drawing.Size(900, 500) })
            {
                okno.Controls.Add(new Z_Asortyment { Dock = DockStyle.Fill });
                okno.ShowDialog();
            }
        }, f =>
        {
            if (f.Text != "Asortyment")
            {
                // Only the conversion confirmation is answered Yes; any other window is cancelled.
                KitOkna.Zamknij(f, f.Text == "Zamień towar na komplet" ? DialogResult.Yes : DialogResult.Cancel);
                return;
            }
            var lista = KitOkna.Pole<adKontrolkiADVv2.adGridSchemeAdv>(f, "adGridScheme1");
            // Filters the grid to plain goods, then focuses the single row whose goods object has
            // symbol KOLEK.
            lista.Filtr1.UstawWartoscEquals(RodzajTowaruERP.Towar, false);
            lista.GridView.FocusedRowHandle = Enumerable.Range(0, lista.GridView.RowCount)
                .Single(w => (((System.Data.DataRowView)lista.GridView.GetRow(w)).Row[0] as ITowarERP).Symbol == "KOLEK");
            var menu = KitOkna.Pole<SimpleButton>(f, "f_dodajEdytuj").DropDownControl;
            // The caption includes the '&' of its keyboard shortcut.
            KitOkna.Kliknij(menu.Items.Single(i => i.Caption == "&Zamień towar na komplet"));
            f.Close();
        });

        Assert.Contains("Zamień towar na komplet", tytuly);
        // KOLEK now has kind 8, the kind the seed gives to NOGA and STOL. SRUBA keeps kind 1, so
        // only the focused row changed.
        Assert.Equal(8, Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT tw_Rodzaj FROM tw__Towar WHERE tw_Symbol = 'KOLEK'")));
        Assert.Equal(1, Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT tw_Rodzaj FROM tw__Towar WHERE tw_Symbol = 'SRUBA'")));
    }
}
