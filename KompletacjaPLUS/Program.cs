/*
 * Starts a desktop program that connects to an ERP database, checks a licence key and logs a user
 * in before it shows the main window. Main loads the saved settings, and when they are missing or
 * the connection fails it shows a connection dialog, saves the chosen connection string and
 * restarts the executable through Reset. After connecting it sets static fields on KontrolkiADVv2,
 * starts the BazaMGT module, reads the company record and checks the licence's NIP, kind and
 * expiry. For RodzajERP.Nexo a SferaProxy is initialised behind a splash whose captions the Proxy_
 * handlers update. Ustawienia is a lazily created singleton that all of this shares.
 */
using adBazaERP.Encje;
using adKontrolki;
using adKontrolki.Okna;
using adKontrolkiADVv2;
using adLicencja;
using adUstawienia;
using adWspolne;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraWaitForm;
using KompletacjaPLUS.Encje;
using KompletacjaPLUS.Interfejs;
using KompletacjaPLUS.SferaSubiekt;
using KompletacjaPLUS.UstawieniaKP;
using MontazystaGTv2;
using MontazystaGTv2.Baza;
using MontazystaGTv2.Baza.Encje;
using NexoSfera;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using static KompletacjaPLUS.Ustawienia;



namespace KompletacjaPLUS
{


    static class Program
    {
        /// <summary>
        /// Assigned just before Application.Run, so it stays null until a login succeeds and is
        /// then the running main form.
        /// </summary>
        public static F_Glowne Glowne;


        /// <summary>
        /// The implementation is chosen once, on first read, and reused afterwards even if the
        /// settings change, so the connection string must already be loaded when this is first
        /// touched. A changed connection is only picked up by restarting the process.
        /// </summary>
        public static adBazaERP.IBazaERP BazaGT
        {
            get
            {
                if (bazaGT == null)
                {
                    // Only when the check succeeds and reports gtNavireo as true is the GT implementation
                    // used; every other result, including a failed check, falls back to the NX
                    // implementation.
                    if (Ustawienia.Handler.UstawieniaBazyGT.ConnectionString.SprawdzConnectionString(out bool gtNavireo) && gtNavireo)

                        bazaGT = new adBazaGTv2.BazaSubiektaGT();
                    else

                        bazaGT = new adBazaNXv2.BazaSubiektaNX();



                    // Because this is set inside the getter, the controls get the program database
                    // whenever any code first reads BazaGT, before Main sets the remaining
                    // KontrolkiADVv2 fields.
                    KontrolkiADVv2.BazaProgramu = bazaGT.BazaSQL;
                }

                return bazaGT;
            }
        }
        private static adBazaERP.IBazaERP bazaGT;


        [STAThread]
        static void Main()
        {

            // Reading Ustawienia.Handler here creates the settings singleton, and its constructor
            // sets KontrolkiADVv2 fields. The handlers are registered before anything else, so
            // failures in settings loading are logged too.
            Application.ThreadException += new ThreadExceptionEventHandler(Ustawienia.Handler.ZrzutBledu);
            // CatchException sends exceptions on the UI thread to the ThreadException handler.
            // WinForms requires this call before any control is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Ustawienia.Handler.ZrzutBledu);



            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Once true, every later pass of the loop goes straight to the connection dialog
                // and no longer reloads the settings file.
                bool probowano = false;

                while (true)
                {
                    // The dialog is shown when a retry was requested, when loading the settings
                    // fails, or when the saved connection string is blank. For example, on a first
                    // run with no settings file, WczytajUstawienia returns false and the dialog
                    // opens.
                    if (probowano || (!probowano && !Ustawienia.Handler.WczytajUstawienia()) || Ustawienia.Handler.UstawieniaBazyGT.ConnectionString.Trim() == "")
                    {
                        probowano = true;

                        bool wskazanoBaze = false;
                        // This loop repeats until the dialog gives an accepted connection string;
                        // cancelling at any point returns from Main without saving anything.
                        do
                        {
                            adPolaczenie2 polaczenie = new adPolaczenie2 { TylkoGT_Navireo = true, Nexo_tez = true };
                            var dr = polaczenie.PopUp(false, "Łączenie z bazą Subiekta GT/Navireo ERP/ Subiekta NEXO", "Produkcja Smart");
                            // Any result other than OK ends the program.
                            if (dr != DialogResult.OK) { polaczenie.Dispose(); return; }

                            // The string is read before either branch disposes the dialog.
                            var conString = polaczenie.ConnectionString;
                            // obslugiwana must be true for the connection string to be accepted; nexo is not
                            // checked here, so the dialog repeats only while obslugiwana is false.
                            polaczenie.ConnectionString.SprawdzConnectionString(out bool obslugiwana, out bool nexo);

                            if (!obslugiwana)
                            {
                                polaczenie.Dispose();
                                MessageBox.Show("Należy wskazać bazę Subiekta GT/Navireo ERP/Subiekta NEXO", "Błąd bazy Insert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                polaczenie.Dispose();
                                // UstawDane puts the accepted string into the settings object that
                                // ZapiszUstawienia writes next.
                                Ustawienia.Handler.UstawieniaBazyGT.UstawDane(conString);
                                wskazanoBaze = true;
                            }
                        }
                        while (!wskazanoBaze);

                        Ustawienia.Handler.ZapiszUstawienia();
                        // The program restarts instead of continuing, so a fresh process reads the
                        // saved settings and BazaGT picks its implementation from the new string.
                        // A BazaGT created by an earlier failed attempt in this process would
                        // otherwise be reused.
                        Reset();



                        return;
                    }


                    // A successful connection ends the loop; a failure falls through to the
                    // question below.
                    if (BazaGT.PolaczZBazaSubiekta(Ustawienia.Handler.UstawieniaBazyGT.ConnectionString, out string errPolaczenia, true, false))
                        break;

                    // Yes sets probowano, so the next pass opens the connection dialog; No returns
                    // from Main.
                    if (MessageBox.Show("Błąd łączenia z bazą Subiekta GT. Czy chcesz wprowadzić nową konfigurację połączenia?", "Błąd bazy Subiekt GT", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                        probowano = true;
                    else
                        return;
                }


                // The shared control library gets the database, the display name and the table
                // prefix. BazaSubiekt receives the same instance that BazaGT returns.
                KontrolkiADVv2.BazaProgramu = BazaGT.BazaSQL;
                KontrolkiADVv2.NazwaAplikacji = "Produkcja Smart";
                KontrolkiADVv2.PrefixTabelBazy = "_montazystaGT";
                KontrolkiADVv2.BazaSubiekt = bazaGT;


                Kontrolki.AdresStronyWiki = "https://faq.example/index.php/";

                Montazysta.JestesmyWNavireo = false;



                // The module is started on the same connection string. The flag table is created
                // only when the existence check succeeds and reports it missing, so a failed check
                // creates nothing. If the start fails, a message is shown and startup continues.
                if (BazaMGT.Uruchom(out BazaMGT baza, out string err, Ustawienia.Handler.UstawieniaBazyGT.ConnectionString))
                {
                    if (baza.Baza.TabelaIstnieje(out bool czyIstnieje, out string errTabeli, "_montazystaGT_Flaga") && !czyIstnieje)
                        Encje.Flaga.Kreacja(baza.Baza);
                }
                else
                    MessageBox.Show("Błąd uruchamiania moduły montażysty. " + err, "Błąd MontażystyGT", MessageBoxButtons.OK, MessageBoxIcon.Error);




                // With no stored key, the licence form opens and the program exits, so a newly
                // entered key takes effect on the next start.
                if (Ustawienia.Handler.Parametry.ObecnaLicencja == "")
                {
                    KompletacjaPLUS.Interfejs.F_DodajLicencje.PopUp();
                    Application.Exit();
                    return;
                }




                IAdresERP adresERP = null;
                // Both a failed query and an empty result exit without a message. Otherwise the
                // first address returned is treated as the licence holder.
                if (!(BazaGT.Adresy.PobierzAdresy_WgTyp(out IAdresERP[] adresy, out err, adBazaERP.Encje.TypAdresuERP.PodmiotWlasny)
                      && adresy.Count() != 0))
                {
                    err = "Błąd wczytywania danych o podmiocie";
                    Application.Exit();
                    return;
                }

                adresERP = adresy[0];

                // OBECNY_NIP reads this later, so it must be set before that property is used.
                Ustawienia.Handler.Licencja_Firma = adresERP;


                // Wczytaj fills lice from the decoded key; on failure its error text is shown and
                // the program exits.
                adLicencja.Licencja lice = new adLicencja.Licencja { Id = 0, Klucz = Ustawienia.Handler.Parametry.ObecnaLicencja.Decode() };

                if (!lice.Wczytaj(out err, Ustawienia.Handler.Parametry.ObecnaLicencja.Decode()))
                {
                    MessageBox.Show("Error: " + err, "Błąd klucza", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }

                // Only dashes and outer whitespace are removed from the company NIP, not inner
                // spaces as OBECNY_NIP does. For example, "123-456-78-90" becomes "1234567890" and
                // must equal lice.NIP exactly.
                if (adresERP.NIP.Replace("-", "").Trim() != lice.NIP)
                {
                    MessageBox.Show("Licencja nie pasuje do podmiotu", "Błąd klucza", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }

                // Only the AsystentKP and Demo kinds reach the checks below; any other kind shows
                // an error and exits.
                if (lice.Rodzaj == RodzajPosiadanejLicencji.AsystentKP)
                {
                    // An expiry earlier than WersjaZdnia stops the program whatever the answer;
                    // Yes only opens the licence form first.
                    if (lice.DataWygasniecia < Ustawienia.Handler.WersjaZdnia)
                    {
                        if (MessageBox.Show("Zainstalowana wersja Produkcji Smart jest nowsza niż aktualnie posiadana licencja. Czy chcesz wprowadzić nowy klucz licencyjny?", "Przekroczona wersja licencji", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            F_DodajLicencje.PopUp();
                            Application.Exit();
                        }

                        Application.Exit();
                        return;
                    }


                    // A key that is still valid warns only inside the last 30 days: an expiry 20
                    // days ahead shows the warning, one 40 days ahead does not. For an expired
                    // key, Yes opens the licence form and exits, while No lets startup continue.
                    if (lice.DataWygasniecia >= DateTime.Now)
                    {
                        if (lice.DataWygasniecia < DateTime.Now.AddDays(30))
                            MessageBox.Show("Posiadasz licencję Produkcji Smart, która wygaśnie w dniu: " + lice.DataWygasniecia.DataPL() + ".", "Wygasanie licencji", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        if (MessageBox.Show("Minął termin posiadanej wersji Produkcji Smart. Czy chcesz wprowadzić nowy klucz licencyjny?", "Wygaśnięcie licencji", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            F_DodajLicencje.PopUp();
                            Application.Exit();
                            return;
                        }
                    }
                }
                else if (lice.Rodzaj == RodzajPosiadanejLicencji.Demo)
                {
                    // A valid demo key shows its expiry on every start. An expired demo key exits
                    // whether or not a new key is entered.
                    if (lice.DataWygasniecia >= DateTime.Now)
                    {
                        MessageBox.Show("Posiadasz licencję Produkcji Smart demo, która wygaśnie w dniu: " + lice.DataWygasniecia.DataPL() + ".", "Licencja DEMO", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        if (MessageBox.Show("Minął termin posiadanej wersji Produkcji Smart demo. Czy chcesz wprowadzić nowy klucz licencyjny?", "Wygaśnięcie licencji", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            F_DodajLicencje.PopUp();
                            Application.Exit();
                        }

                        Application.Exit();
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Posiadany klucz jest błędny", "Błąd klucza", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }



                // Reading RodzajERP may query the database. The value the user picks is written to
                // the Parametry_RodzajERP field but not to the cached value. If the cache was
                // NONE, the next read loads the saved field; if it was BLAD, it stays BLAD for
                // this run.
                if (Ustawienia.Handler.RodzajERP == RodzajERP.NONE || Ustawienia.Handler.RodzajERP == RodzajERP.BLAD)
                {
                    using (adInputListBox<string> wybierzGt = new adInputListBox<string>())
                    {
                        if (wybierzGt.ShowDialog("Rodzaj systemu", "Rodzaj systemu ERP:", new string[] { "Subiekt GT", "Navireo", "Subiekt Nexo" }, "(wybierz)", null) == DialogResult.OK)
                            if (wybierzGt.ResultValue != null)
                            {
                                // Wartosc starts at the SubiektGT number, and each matching list
                                // text overrides it, so text that matches nothing still saves that
                                // default.
                                PoleUstawienia poleGT = new PoleUstawienia(BazaGT) { Id = 0, Nazwa = "Parametry_RodzajERP", Wartosc = ((int)RodzajERP.SubiektGT).ToString(), Uzytkownik_Id = 0 };

                                if (wybierzGt.ResultValue == "Subiekt GT")
                                    poleGT.Wartosc = ((int)RodzajERP.SubiektGT).ToString();

                                if (wybierzGt.ResultValue == "Navireo")
                                    poleGT.Wartosc = ((int)RodzajERP.Navireo).ToString();

                                if (wybierzGt.ResultValue == "Subiekt Nexo")
                                    poleGT.Wartosc = ((int)RodzajERP.Nexo).ToString();

                                poleGT.Zapisz(BazaGT, true);
                            }
                    }
                }

                // Every splash call is wrapped in an empty catch, so a splash failure never stops
                // startup.
                if (Ustawienia.Handler.RodzajERP == RodzajERP.Nexo)
                {
                    try
                    {
                        SplashScreenManager.ShowForm(typeof(DemoWaitForm), false, false);
                        SplashScreenManager.Default.SetWaitFormDescription("Przygotowywanie Sfery Nexo...");
                        SplashScreenManager.Default.SetWaitFormCaption("Przygotowywanie instancji");
                    }
                    catch (Exception)
                    {
                    }

                    SqlConnectionStringBuilder stringBuilder = null;

                    // The builder copies server and database from BazaSQL. Integrated security is
                    // used when autentykcja is true; otherwise the stored user and password are
                    // added.
                    if (BazaGT.BazaSQL.autentykcja)
                    {
                        stringBuilder = new SqlConnectionStringBuilder
                        {
                            DataSource = BazaGT.BazaSQL.serwer,
                            InitialCatalog = BazaGT.BazaSQL.baza,
                            IntegratedSecurity = BazaGT.BazaSQL.autentykcja,
                        };
                    }
                    else
                    {
                        stringBuilder = new SqlConnectionStringBuilder
                        {
                            DataSource = BazaGT.BazaSQL.serwer,
                            InitialCatalog = BazaGT.BazaSQL.baza,
                            IntegratedSecurity = BazaGT.BazaSQL.autentykcja,
                            UserID = BazaGT.BazaSQL.user,
                            Password = BazaGT.BazaSQL.haslo
                        };
                    }

                    // The handlers are attached before Initialize, so they receive its progress,
                    // completion and errors.
                    using (var sfera = new SferaProxy(stringBuilder))
                    {
                        sfera.InitializeChanged += Proxy_InitializeChanged;
                        sfera.InitializeCompleted += Proxy_InitializeCompleted;
                        sfera.InitializeException += Proxy_InitializeException;

                        try
                        {
                            sfera.Initialize(false, false, 1, false);
                        }
                        catch (Exception e)
                        {
                            try
                            {
                                SplashScreenManager.Default.SetWaitFormDescription("Przygotowywanie Sfery Nexo...");
                                SplashScreenManager.Default.SetWaitFormCaption("Błąd szykowania Sfery Nexo");
                            }
                            catch (Exception)
                            {

                            }
                            BladSferyNexo = true;
                            BladSferyNexoErr = e.Message;

                            Ustawienia.Handler.ZrzucLog(DateTime.Now, "Błąd szykowania Sfery Nexo: " + e.Message);
                        }

                        // An error can arrive as a thrown exception or through InitializeException
                        // while Initialize runs; both paths set BladSferyNexo. If it is set, the
                        // splash is closed, the message is shown and Main returns without logging
                        // anyone in.
                        if (BladSferyNexo)
                        {
                            try
                            {

                                try
                                {
                                    if (SplashScreenManager.Default != null)
                                        if (SplashScreenManager.Default.IsSplashFormVisible)
                                            SplashScreenManager.CloseForm();
                                }
                                catch (Exception)
                                {
                                }

                            }
                            catch (Exception)
                            {

                            }

                            MessageBox.Show(BladSferyNexoErr, "Błąd szykowania Sfery Nexo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        // The warm-up succeeded: the splash is closed as on the error path.
                        try
                        {
                            if (SplashScreenManager.Default != null)
                                if (SplashScreenManager.Default.IsSplashFormVisible)
                                    SplashScreenManager.CloseForm();
                        }
                        catch (Exception)
                        {
                        }



                    }
                }




                UstawieniaKP.eMail.WyslijEmailPoInstalacji();

                IUzytkownikERP[] uzytkownicy = null;
                // On failure, the error is shown and uzytkownicy stays null, yet the login form
                // still opens with it.
                if (!BazaGT.Uzytkownicy.PobierzUzytkownikow(out uzytkownicy, out err, StatusUzytkownikaERP.AKTYWNY))
                    MessageBox.Show(err, "Produkcja Smart - Logowanie", MessageBoxButtons.OK, MessageBoxIcon.Error);

                adLogowanie zLoguj = new adLogowanie();
                zLoguj.PopUp(uzytkownicy, "Produkcja Smart - Logowanie", Properties.Resources.montaz, "Produkcja Smart", "Asystent zaawansowanej kompletacji, wersja: " + Ustawienia.Handler.Wersja);

                // Only OK with a chosen user records that user and runs the main form. Any other
                // outcome lets Main return and the process end.
                if (zLoguj.DialogResult == DialogResult.OK && zLoguj.ResultUzytkownik != null)
                {
                    // The user and the password string from the login form are kept on the
                    // singleton for later code to read.
                    Ustawienia.Handler.UstawUzytkownika(zLoguj.ResultUzytkownik, zLoguj.ResultHaslo);

                    Glowne = new F_Glowne();
                    Application.Run(Glowne);
                }
            }
            catch (Exception e)
            {
                // Only the message is logged here. After the rethrow, the UnhandledException
                // handler may log the same exception again with its full text.
                Ustawienia.Handler.ZrzucLog(DateTime.Now, e.Message);
                throw;
            }
        }

        /// <summary>
        /// The sphere is closed before Application.Exit, so a Nexo session ends before the message
        /// loop stops.
        /// </summary>
        public static void Zamknij()
        {
            ZamknijSfereNexo();

            Application.Exit();
        }

        /// <summary>
        /// SferaNX is closed only when the ERP kind is Nexo. Reading RodzajERP may query the
        /// database, and any exception is swallowed so exiting still goes ahead.
        /// </summary>
        private static void ZamknijSfereNexo()
        {
            try
            {
                if (BazaGT != null)
                    if (Ustawienia.Handler.RodzajERP == RodzajERP.Nexo)
                        SferaNX.ZamknijSfere();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Starts a new process from ProdukcjaSmart.exe in the executable's folder, through mono
        /// when the Mono runtime type is present, waits 500 ms and then closes this instance
        /// through Zamknij.
        /// </summary>
        public static void Reset()
        {
            string ProgramPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ProdukcjaSmart.exe");
            if (Type.GetType("Mono.Runtime") != null) Process.Start("mono", "\"" + ProgramPath + "\"");
            else Process.Start(ProgramPath);
            Thread.Sleep(500);
            Zamknij();
        }


        /// <summary>
        /// Shared by the catch in Main and InitializeException. Nothing in the shown code resets
        /// it, so one failure stays recorded for the rest of the process.
        /// </summary>
        static bool BladSferyNexo = false;
        static string BladSferyNexoErr = "";

        /// <summary>
        /// When an error is already recorded, the splash update is skipped, but the stored message
        /// is replaced by the latest one and logged.
        /// </summary>
        private static void Proxy_InitializeException(object sender, InitializeExceptionEventArgs e)
        {
            if (!BladSferyNexo)
                try
                {
                    SplashScreenManager.Default.SetWaitFormDescription("Przygotowywanie Sfery Nexo...");
                    SplashScreenManager.Default.SetWaitFormCaption("Błąd szykowania Sfery Nexo");
                }
                catch (Exception)
                {

                }

            BladSferyNexo = true;
            BladSferyNexoErr = e.Exception.Message;

            Ustawienia.Handler.ZrzucLog(DateTime.Now, "Błąd szykowania Sfery Nexo: " + e.Exception.Message);
        }

        private static void Proxy_InitializeCompleted(object sender, InitializeCompletedEventArgs e)
        {
            try
            {
                SplashScreenManager.Default.SetWaitFormDescription("Przygotowywanie Sfery Nexo...");
                SplashScreenManager.Default.SetWaitFormCaption("Sfera Nexo gotowa");
            }
            catch (Exception)
            {

            }
        }

        private static void Proxy_InitializeChanged(object sender, InitializeChangedEventArgs e)
        {
            // Progress is shown only when both counts are known; Current 3 and Total 10 give the
            // caption "Postęp: 3/10".
            if (e.Current.HasValue && e.Total.HasValue)
            {
                try
                {
                    SplashScreenManager.Default.SetWaitFormDescription("Przygotowywanie Sfery Nexo...");
                    SplashScreenManager.Default.SetWaitFormCaption($"Postęp: {e.Current.Value}/{e.Total.Value}");
                }
                catch (Exception)
                {

                }
            }
        }
    }
    /// <summary>
    /// Settings singleton built on AbsUstawienia. The constructor passes the name and settings file
    /// to the base and adds UstawieniaBazyGT to Konfiguracje so it joins the base class's
    /// configuration list. It also caches the ERP kind and the logged-in user.
    /// </summary>
    class Ustawienia : adUstawienia.AbsUstawienia
    {
        /// <summary>
        /// Dashes and all spaces are removed from the company NIP. It needs Licencja_Firma, which
        /// Main sets after the company lookup; reading it before then throws a
        /// NullReferenceException.
        /// </summary>
        public static string OBECNY_NIP => Ustawienia.Handler.Licencja_Firma.NIP.Replace("-", "").Replace(" ", "").Trim();

        public static string NIP_PB = "0000000000";

        private string guidSesji;
        public string GuidSesji
        {
            get
            {
                // Created on first read when null or empty, then the same value is returned for
                // the rest of the process.
                if (guidSesji == null || guidSesji.Length == 0) guidSesji = Guid.NewGuid().ToString();
                return guidSesji;
            }
        }


        public UstawieniaBazyGT UstawieniaBazyGT { get; private set; }
        public UstawieniaKP.Parametry Parametry { get; private set; }

        public Dictionary<string, DateTime> OstatniaSynchronizacjaParametrow { get; }


        static Ustawienia handler;
        /// <summary>
        /// The first access constructs the instance, and every later access returns that same
        /// object.
        /// </summary>
        public static Ustawienia Handler { get { if (handler == null) handler = new Ustawienia(); return handler; } }

        /// <summary>
        /// Cached ERP kind; the getter treats NONE as not yet known and resolves it again.
        /// </summary>
        RodzajERP rodzajERP;

        /// <summary>
        /// Main compares this with the AsystentKP licence expiry to decide whether the licence is
        /// too old for this build.
        /// </summary>
        public DateTime WersjaZdnia = new DateTime(2023, 12, 5);

        public Ustawienia()
            : base(
                  "Produkcja Smart",
                  "startup.xml",
                  true,
                  "2.03.13",
                  null
                  )
        {
            KontrolkiADVv2.NazwaAplikacji = this.NazwaAplikacji;
            KontrolkiADVv2.PrefixTabelBazy = "_montazystaGT";


            UstawieniaBazyGT = new UstawieniaBazyGT();
            Parametry = new UstawieniaKP.Parametry();



            base.Konfiguracje.Add(UstawieniaBazyGT);
        }

        /// <summary>
        /// Wlasciciel licencji dla KP
        /// </summary>
        public adBazaERP.Encje.IAdresERP Licencja_Firma { get; set; }

        public IUzytkownikERP WybranyUzytkownik { get; private set; }
        public string WybranyUzytkownik_HasloJawne { get; private set; }

        /// <summary>
        /// Resolution order: the stored Parametry_RodzajERP field is used first. Without it,
        /// database extended properties decide between SubiektGT and Navireo, and a database name
        /// starting with "Nexo_" gives Nexo. A kind found this way is saved, so later reads and
        /// runs use the stored field.
        /// </summary>
        public RodzajERP RodzajERP
        {
            get
            {
                if (rodzajERP == RodzajERP.NONE)
                {
                    PoleUstawienia poleGT = null;

                    if (!PoleUstawienia.WczytajWgNazwa(out poleGT, Program.BazaGT, "Parametry_RodzajERP"))
                    {
                        try
                        {
                            using (SqlConnection connection = new SqlConnection(Program.BazaGT.BazaSQL.MsSQL_con.ConnectionString))
                            {
                                SqlCommand command = connection.CreateCommand();
                                command.CommandType = CommandType.Text;
                                // Sorting by name descending puts "inspdmQuattro" before "inspdm",
                                // so when both exist only the Quattro row is inspected. If its
                                // value is not "true", the result is NONE even if "inspdm" is
                                // true.
                                command.CommandText = @"SELECT name,  value
                                                FROM fn_listextendedproperty(default, default, default, default, default, default, default)
                                                WHERE name = 'inspdm' OR name = 'inspdmQuattro'
                                                ORDER BY name DESC";

                                try
                                {
                                    connection.Open();

                                    DataTable dt = new DataTable();
                                    // CloseConnection closes the connection when the reader is
                                    // done; the finally block closes it as well on the error path.
                                    dt.Load(command.ExecuteReader(CommandBehavior.CloseConnection));

                                    if (dt != null)
                                        if (dt.Rows.Count > 0)
                                            if (dt.Rows[0]["value"].ToString() == "true")
                                            {
                                                rodzajERP = RodzajERP.NONE;

                                                if (dt.Rows[0]["name"].ToString() == "inspdm")
                                                    rodzajERP = RodzajERP.SubiektGT;

                                                if (dt.Rows[0]["name"].ToString() == "inspdmQuattro")
                                                    rodzajERP = RodzajERP.Navireo;
                                            }


                                    if (dt != null)
                                        if (rodzajERP == RodzajERP.NONE)
                                        {
                                            // This check is case-sensitive: a database named
                                            // "Nexo_Firma" gives Nexo, but "nexo_Firma" stays
                                            // NONE.
                                            if (connection.Database.StartsWith("Nexo_"))
                                                rodzajERP = RodzajERP.Nexo;
                                        }


                                    // NONE is never saved, so a database matching no rule is
                                    // probed again on every read of this property.
                                    if (rodzajERP != RodzajERP.NONE)
                                    {
                                        poleGT = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_RodzajERP", Wartosc = ((int)rodzajERP).ToString(), Uzytkownik_Id = 0 };

                                        poleGT.Zapisz(Program.BazaGT, true);
                                    }


                                }
                                catch (Exception)
                                {
                                }
                                finally
                                {
                                    connection.Close();
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Only failures outside the inner try, such as creating the
                            // connection, give BLAD. A failing query is caught inside and leaves
                            // the value NONE.
                            rodzajERP = RodzajERP.BLAD;
                        }
                    }
                    else
                    {
                        // The stored field holds the enum's integer, written as text by the code
                        // that saves it.
                        rodzajERP = (RodzajERP)poleGT.Wartosc.NaInt();
                    }
                }

                return rodzajERP;
            }
            set
            {
                // Setting NONE makes the next read resolve the kind again from the database.
                this.rodzajERP = value;
            }
        }

        public void UstawUzytkownika(IUzytkownikERP user, string haslo)
        {
            this.WybranyUzytkownik = user;
            this.WybranyUzytkownik_HasloJawne = haslo;
        }


        /// <summary>
        /// The two overloads match the ThreadException and UnhandledException delegate types, and
        /// each logs the full exception text with a timestamp.
        /// </summary>
        public void ZrzutBledu(object sender, ThreadExceptionEventArgs t)
        {
            Ustawienia.Handler.ZrzucLog(DateTime.Now, t.Exception.ToString());
        }

        public void ZrzutBledu(object sender, UnhandledExceptionEventArgs t)
        {
            Ustawienia.Handler.ZrzucLog(DateTime.Now, t.ExceptionObject.ToString());
        }
    }
}
