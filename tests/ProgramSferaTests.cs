/*
 * Drives the ERP's goods card and warehouse-document printing through Sfera against a freshly
 * seeded database, and checks the results in its tables and in printed page files. Each goods card
 * test seeds data with KitOkna.Start, which returns the connection string. It then runs a Sfera
 * call through KitOkna.Wykonaj, passing a callback that handles the card form that call opens, and
 * reads the outcome back with KitOkna.Wartosc. Another test opens and closes a SferaNX session on
 * a nexo database. The printing test points DRUKARKA_KATALOG at a temporary folder and restores
 * the variable afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;
using KompletacjaPLUS;
using KompletacjaPLUS.SferaSubiekt;
using Xunit;

/// <summary>
/// The ERP's own windows and printouts reached through SferaSubiekt.Sfera on a stand-in GT database: the goods
/// card (Informator, add, edit) of the assortment screen and the printing of warehouse documents.
/// </summary>
[Collection("Program")]
public class ProgramSferaTests
{
    /// <summary>
    /// Seeds one warehouse, one user linked to it, and two goods of kind 1. The tests take the
    /// fresh identities as 1 and 2: BLAT is goods 1, and the printing positions refer to goods 1
    /// and 2 and warehouse 1.
    /// </summary>
    const string Dane = @"
        INSERT INTO sl_Magazyn (mag_Symbol, mag_Nazwa) VALUES ('MAG', 'Magazyn główny');
        INSERT INTO pd_Uzytkownik (uz_Imie, uz_Nazwisko, uz_Haslo, uz_Status, uz_Guid) VALUES ('Jan', 'Kowalski', 'demo', 1, '5d0f6a3e-1b7c-4a55-9a39-0c2f3f9e7d11');
        INSERT INTO pd_UzytkownikMagazyn (um_IdUzytkownika, um_IdMagazynu) VALUES (1, 1);
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (1, 'BLAT', 'Blat');
        INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa) VALUES (1, 'NOGA', 'Noga');";

    /// <summary>
    /// Takes the first two text boxes in the order Wszystkie yields them as symbol and name, then
    /// saves. Single throws unless exactly one button is labelled Zapisz, so a read-only card fails
    /// here.
    /// </summary>
    static void Wypelnij(Form karta, string symbol, string nazwa)
    {
        TextBox[] pola = StartAplikacji.Wszystkie(karta).OfType<TextBox>().ToArray();
        pola[0].Text = symbol;
        pola[1].Text = nazwa;
        StartAplikacji.Wszystkie(karta).OfType<Button>().Single(b => b.Text == "Zapisz").PerformClick();
    }

    [Fact]
    public void Kartoteka_towaru_pokazana_dodana_i_poprawiona_w_ERP()
    {
        string cs = KitOkna.Start(Dane);
        string err = null;

        bool zapis = true;
        // Informator on goods 1 opens a card titled after its symbol. The callback notes whether
        // any Zapisz button exists and closes the card, and the next assertion requires there to
        // be none, so the card is view-only.
        Assert.Equal(new[] { "Towar BLAT" }, KitOkna.Wykonaj(() => Assert.True(Sfera.InformatorNaTowarze(out err, 1, null), err),
            karta => { zapis = StartAplikacji.Wszystkie(karta).OfType<Button>().Any(b => b.Text == "Zapisz"); karta.Close(); }));
        Assert.False(zapis);

        // The new row is looked up by symbol and tw_Rodzaj 1, so the test ties
        // RodzajTowaruERP.Towar to kind 1.
        Assert.Equal(new[] { "Nowy towar" }, KitOkna.Wykonaj(() => Assert.True(Sfera.DodajTowar(out err, RodzajTowaruERP.Towar, null), err),
            karta => Wypelnij(karta, "SRUBA", "Śruba")));
        int id = Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT tw_Id FROM tw__Towar WHERE tw_Symbol = 'SRUBA' AND tw_Rodzaj = 1"));

        // Both fields are overwritten on the row found above, and the concatenated read-back shows
        // that symbol and name were saved to that same row.
        KitOkna.Wykonaj(() => Assert.True(Sfera.EdytujTowar(out err, id, null), err), karta => Wypelnij(karta, "SRUBA8", "Śruba M8"));
        Assert.Equal("SRUBA8 Śruba M8", KitOkna.Wartosc(cs, "SELECT tw_Symbol + ' ' + tw_Nazwa FROM tw__Towar WHERE tw_Id = " + id));
    }

    [Fact]
    public void Sesja_Nexo_otwarta_dla_operatora_z_haslem_i_zamknieta()
    {
        // The builder splits the nexo database's connection into server, catalog, user and
        // password, as UchwytNX takes them separately. The inserted user shares the Guid passed as
        // the operator.
        var polaczenie = new System.Data.SqlClient.SqlConnectionStringBuilder(StandIn.NowaBaza("nexo"));
        StartAplikacji.Sql(polaczenie.ConnectionString, "INSERT INTO ModelDanychContainer.Uzytkownicy (Id, Guid, Imie, Nazwisko, Haslo, Aktywny) VALUES (1, '5d0f6a3e-1b7c-4a55-9a39-0c2f3f9e7d11', 'Jan', 'Kowalski', 'demo', 1)");
        Guid operatorGuid = Guid.Parse("5d0f6a3e-1b7c-4a55-9a39-0c2f3f9e7d11");
        try
        {
            // A wrong password must fail with an error text and leave no proxy behind.
            Assert.False(SferaNX.UchwytNX(out string err, polaczenie.DataSource, polaczenie.InitialCatalog, false, polaczenie.UserID, polaczenie.Password, operatorGuid, "zle", false, false));
            Assert.False(string.IsNullOrEmpty(err));
            Assert.Null(SferaNX.proxy);

            Assert.True(SferaNX.UchwytNX(out err, polaczenie.DataSource, polaczenie.InitialCatalog, false, polaczenie.UserID, polaczenie.Password, operatorGuid, "demo", false, false), err);
            Assert.True(SferaNX.proxy.Zainicjowana);
        }
        finally
        {
            // Closing in finally releases the session even when an assertion fails, and the check
            // after it requires the proxy to be cleared.
            SferaNX.ZamknijSfere();
        }
        Assert.Null(SferaNX.proxy);
    }

    [Fact]
    public void Dokumenty_drukowane_kazdy_osobno_na_drukarke()
    {
        // Two documents of types 12 and 11 on warehouse 1 get identities 1 and 2. The first has
        // two positions and the second has one, which the id list below relies on.
        string cs = KitOkna.Start(Dane + @"
            INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_MagId) VALUES (12, 2, 'RW 1/MAG', '2026-01-05', 1);
            INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_NrPelny, dok_DataWyst, dok_MagId) VALUES (11, 2, 'PW 1/MAG', '2026-01-05', 1);
            INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (1, 1, 1, 1, 'szt.');
            INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (1, 2, 4, 4, 'szt.');
            INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm) VALUES (2, 1, 1, 1, 'szt.');");
        // A Guid in the folder name keeps runs from seeing each other's page files.
        string katalog = Path.Combine(Path.GetTempPath(), "drukarka_" + Guid.NewGuid().ToString("N"));
        string poprzedni = Environment.GetEnvironmentVariable("DRUKARKA_KATALOG");
        Environment.SetEnvironmentVariable("DRUKARKA_KATALOG", katalog);
        try
        {
            // Loads each document through Program.BazaGT. Any id that fails to load stops the test
            // with its error text.
            IDokumentERP[] dokumenty = new[] { 1, 2 }.Select(id =>
            {
                Assert.True(Program.BazaGT.Dokumenty.PobierzDokument(out IDokumentERP d, out string err, id), err);
                return d;
            }).ToArray();

            Assert.True(Sfera.DrukujDokumenty(dokumenty, true));
            // one page each, as two print jobs
            string[] strony = Directory.GetFiles(katalog, "*.png");
            Assert.Equal(2, strony.Length);
            Assert.All(strony, s => Assert.EndsWith("_s1.png", s));
        }
        finally
        {
            // Restoring the earlier value, null included, keeps later tests unaffected. The Exists
            // check covers a run in which nothing was printed.
            Environment.SetEnvironmentVariable("DRUKARKA_KATALOG", poprzedni);
            if (Directory.Exists(katalog))
                Directory.Delete(katalog, true);
        }
    }
}
