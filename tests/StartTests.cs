/*
 * Exercises Program.Main's start-up before the main window. Covered here: how a connection string
 * is checked, saved and read back; how the ERP kind is detected from the database and stored; the
 * connection dialog loop; licence key handling; and the one-time email after installation. The
 * tests share the program's static state through StartAplikacji (NowyStart, Polacz, Main) and
 * Ustawienia.Handler. The Program collection keeps them from running in parallel with the other
 * classes that use it. Main gets a callback for each window it shows and returns the titles of
 * those windows in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using adBazaERP.Encje;
using adWspolne;
using KompletacjaPLUS;
using KompletacjaPLUS.Interfejs;
using MontazystaGTv2.Baza.Encje;
using Xunit;

/// <summary>
/// Program.Main before the main window: the saved connection, the ERP kind, the licence check.
/// </summary>
[Collection("Program")]
public class StartTests
{
    [Theory]
    [InlineData("gt", typeof(adBazaGTv2.BazaSubiektaGT))]
    [InlineData("nexo", typeof(adBazaNXv2.BazaSubiektaNX))]
    public void Polaczenie_zapisane_z_okna_polaczenia_czyta_nastepny_start(string rodzaj, Type implementacja)
    {
        StartAplikacji.NowyStart();
        string cs = StandIn.NowaBaza(rodzaj);

        // what Main does with the connection dialog's result: only an ERP database is taken
        Assert.True(cs.SprawdzConnectionString(out bool obslugiwana, out bool nexo));
        Assert.True(obslugiwana);
        Ustawienia.Handler.UstawieniaBazyGT.UstawDane(cs);
        Assert.True(Ustawienia.Handler.ZapiszUstawienia());

        // the restarted program
        StartAplikacji.NowyStart();
        Assert.True(Ustawienia.Handler.WczytajUstawienia());
        Assert.Equal(cs, Ustawienia.Handler.UstawieniaBazyGT.ConnectionString);
        // After the restart the kind saved with the connection picks the implementation: gt gives
        // BazaSubiektaGT and nexo gives BazaSubiektaNX.
        Assert.IsType(implementacja, Program.BazaGT);
        Assert.True(Program.BazaGT.PolaczZBazaSubiekta(Ustawienia.Handler.UstawieniaBazyGT.ConnectionString, out string err, true, false), err);
    }

    [Fact]
    public void Bez_ustawien_okno_polaczenia_odrzuca_baze_spoza_ERP_i_powtarza_sie_az_do_anulowania()
    {
        var polaczenie = new System.Data.SqlClient.SqlConnectionStringBuilder(StandIn.NowaBaza());
        // Removing the saved file makes Main start as if it were never configured.
        System.IO.File.Delete(System.IO.Path.Combine(StartAplikacji.Katalog, "Produkcja Smart", "startup.xml"));
        int okien = 0;
        List<string> tytuly = StartAplikacji.Main(okno =>
        {
            // Only the first connection dialog is filled, with the empty non-ERP database, and
            // confirmed. Later dialogs are cancelled and any other window is closed with OK.
            if (okno is adKontrolkiADVv2.adPolaczenie2 && okien++ == 0)
            {
                KitOkna.Pole<TextBox>(okno, "f_serwer").Text = polaczenie.DataSource;
                KitOkna.Pole<TextBox>(okno, "f_uzytkownik").Text = polaczenie.UserID;
                KitOkna.Pole<TextBox>(okno, "f_haslo").Text = polaczenie.Password;
                KitOkna.Pole<TextBox>(okno, "f_baza").Text = polaczenie.InitialCatalog;
                KitOkna.Pole<Button>(okno, "f_ok").PerformClick();
            }
            else
                KitOkna.Zamknij(okno, okno is adKontrolkiADVv2.adPolaczenie2 ? DialogResult.Cancel : DialogResult.OK);
        });

        string dialog = "Łączenie z bazą Subiekta GT/Navireo ERP/ Subiekta NEXO";
        // Expected sequence: the dialog, the error box rejecting the non-ERP database, then the
        // dialog again, which is cancelled. Since nothing got saved, loading the settings fails.
        Assert.Equal(new[] { dialog, "Błąd bazy Insert", dialog }, tytuly);
        Assert.False(Ustawienia.Handler.WczytajUstawienia());
    }

    [Fact]
    public void Nieudane_polaczenie_z_zapisana_baza_pyta_o_nowa_konfiguracje_i_otwiera_okno_polaczenia()
    {
        StartAplikacji.NowyStart();
        // no retries of the refused login, which would only slow the test down
        Ustawienia.Handler.UstawieniaBazyGT.UstawDane(new System.Data.SqlClient.SqlConnectionStringBuilder(StandIn.Polaczenie("BRAK_" + Guid.NewGuid().ToString("N"))) { ConnectRetryCount = 0 }.ConnectionString);
        Assert.True(Ustawienia.Handler.ZapiszUstawienia());

        // The error box is answered Yes, which leads to the connection dialog, and that dialog is
        // cancelled.
        Assert.Equal(new[] { "Błąd bazy Subiekt GT", "Łączenie z bazą Subiekta GT/Navireo ERP/ Subiekta NEXO" },
            StartAplikacji.Main(okno => KitOkna.Zamknij(okno, okno is adKontrolkiADVv2.adPolaczenie2 ? DialogResult.Cancel : DialogResult.Yes)));
    }

    [Theory]
    [InlineData("gt", RodzajERP.SubiektGT)]
    [InlineData("navireo", RodzajERP.Navireo)]
    [InlineData("nexo", RodzajERP.Nexo)]
    public void Rodzaj_ERP_jest_rozpoznany_z_bazy_i_zapisany(string rodzaj, RodzajERP oczekiwany)
    {
        // The kind comes from the schema and marker property of the new database, and it is also
        // stored as an integer under Parametry_RodzajERP.
        StartAplikacji.Polacz(StandIn.NowaBaza(rodzaj));

        Assert.Equal(oczekiwany, Ustawienia.Handler.RodzajERP);
        Assert.True(PoleUstawienia.WczytajWgNazwa(out PoleUstawienia pole, Program.BazaGT, "Parametry_RodzajERP"));
        Assert.Equal((int)oczekiwany, pole.Wartosc.NaInt());
    }

    [Fact]
    public void Baza_bez_znacznika_ERP_daje_NONE_i_nic_nie_zapisuje()
    {
        StartAplikacji.Polacz(StandIn.NowaBaza(), false);

        Assert.Equal(RodzajERP.NONE, Ustawienia.Handler.RodzajERP);
        Assert.False(PoleUstawienia.WczytajWgNazwa(out PoleUstawienia pole, Program.BazaGT, "Parametry_RodzajERP"));
    }

    [Fact]
    public void Klucz_z_okna_licencji_nie_jest_zapisany_a_klucz_zapisany_nie_przechodzi_sprawdzenia()
    {
        StartAplikacji.Polacz(StandIn.NowaBaza("gt"));

        // The key from the licence window is refused with an error text, and the current licence
        // stays an empty string.
        Assert.False(F_DodajLicencje.ZapiszKlucz(out string blad, "ABCD-EFGH-IJKL-MNOP"));
        Assert.False(string.IsNullOrEmpty(blad));
        Assert.Equal("", Ustawienia.Handler.Parametry.ObecnaLicencja);

        // a key stored encoded, checked as Main checks it (Main itself ends with Application.Exit, so it is
        // not run inside the test process)
        Ustawienia.Handler.Parametry.ObecnaLicencja = "ABCD-EFGH-IJKL-MNOP".Encode();
        // The key stored encoded is decoded back both for the Licencja object and for Wczytaj, and
        // the check must still fail with a message.
        adLicencja.Licencja lice = new adLicencja.Licencja { Id = 0, Klucz = Ustawienia.Handler.Parametry.ObecnaLicencja.Decode() };
        Assert.False(lice.Wczytaj(out string err, Ustawienia.Handler.Parametry.ObecnaLicencja.Decode()));
        Assert.False(string.IsNullOrEmpty(err));
    }

    [Fact]
    public void Email_po_instalacji_idzie_raz_z_firma_i_NIP_a_zbyt_krotkiego_odbiorcy_nie_wysyla()
    {
        string cs = StandIn.NowaBaza("gt");
        // Nine random digits plus "7" give a ten-digit NIP, for example 123456789 → "1234567897".
        // Its randomness keeps messages from earlier runs in a shared mail folder from matching.
        string nip = new Random().Next(100000000, 999999999) + "7";
        StartAplikacji.Sql(cs, "INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NIP, adr_Miejscowosc) VALUES (0, 8, 'Meble Test', '" + nip + "', 'Radom')");
        StartAplikacji.Polacz(cs);
        Assert.True(Program.BazaGT.Adresy.PobierzAdresy_WgTyp(out IAdresERP[] adresy, out string err, TypAdresuERP.PodmiotWlasny), err);
        // The test expects the own-company address inserted above, type 8, to come back first.
        Ustawienia.Handler.Licencja_Firma = adresy[0];
        // the mail server stand-in writes each message it receives to this folder
        string poczta = Environment.GetEnvironmentVariable("POCZTA_KATALOG") ?? Path.Combine(Path.GetTempPath(), "poczta");
        Func<string[]> wiadomosci = () => Directory.Exists(poczta) ? Directory.GetFiles(poczta, "*.eml").Select(File.ReadAllText).Where(m => m.Contains(nip)).ToArray() : new string[0];
        // Sending counts as done once exactly one row holds Parametry_FlagaInstalacji with the
        // value 1.
        Func<bool> wyslano = () => Convert.ToInt32(KitOkna.Wartosc(cs, "SELECT COUNT(*) FROM _montazystaGT_Ustawienia WHERE Nazwa = 'Parametry_FlagaInstalacji' AND Wartosc = '1'")) == 1;

        // as Main calls it, on its own thread
        KompletacjaPLUS.UstawieniaKP.eMail.WyslijEmailPoInstalacji();
        // Polls for up to 300 × 100 ms = 30 s, because the sending runs on another thread.
        for (int i = 0; i < 300 && !wyslano(); i++)
            Thread.Sleep(100);
        Assert.True(wyslano());
        string wiadomosc = Assert.Single(wiadomosci());
        Assert.Contains("Firma: Meble Test, " + nip + ", ", wiadomosc);

        // the flag is set: a later start sends nothing
        KompletacjaPLUS.UstawieniaKP.eMail.WyslijEmailPoInstalacji();
        // A fixed two-second wait gives a wrongly repeated send time to arrive before counting
        // again.
        Thread.Sleep(2000);
        Assert.Single(wiadomosci());

        int plikow = Directory.GetFiles(poczta).Length;
        // A too-short recipient must make WyslijEmail return false without any file being added to
        // the mail folder.
        Assert.False(KompletacjaPLUS.UstawieniaKP.eMail.WyslijEmail(" ab ", "Temat", "Firma: " + nip, false, new string[0]));
        Assert.Equal(plikow, Directory.GetFiles(poczta).Length);
    }
}
