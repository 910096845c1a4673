using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using adBaza;
using adBazaERP;
using adBazaERP.Encje;
using adWspolne;
using DevExpress.XtraGrid;

namespace adKontrolkiADVv2
{
    /// <summary>
    /// A window with a header (application name, subtitle), fields in two columns (caption, editor),
    /// an error message row and OK/Anuluj buttons. OK (Enter) calls Zatwierdz: true closes the window
    /// with the OK result, false leaves it open with the message.
    /// </summary>
    public abstract class adOkno : Form
    {
        readonly Label naglowek = new Label { AutoSize = true, Font = new Font("Tahoma", 14F, FontStyle.Bold), ForeColor = Color.SteelBlue, Margin = new Padding(3, 3, 3, 0) };
        readonly Label podtytul = new Label { AutoSize = true, ForeColor = Color.DimGray, Margin = new Padding(3, 0, 3, 8) };
        readonly Label blad = new Label { AutoSize = true, ForeColor = Color.Firebrick, Margin = new Padding(3, 6, 3, 3) };
        protected readonly PictureBox Logo = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom, Dock = DockStyle.Left, Width = 0 };
        protected readonly TableLayoutPanel Pola = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };

        protected adOkno()
        {
            var ok = new Button { Text = "OK", Size = new Size(85, 28), Name = "f_ok" };
            var anuluj = new Button { Text = "Anuluj", Size = new Size(85, 28), DialogResult = DialogResult.Cancel, Name = "f_anuluj" };
            ok.Click += (s, e) =>
            {
                blad.Text = "";
                if (Zatwierdz(out string komunikat))
                    DialogResult = DialogResult.OK;
                else
                    blad.Text = komunikat;
            };
            var przyciski = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 40 };
            przyciski.Controls.AddRange(new Control[] { anuluj, ok });
            Pola.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            Pola.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Pola.Controls.Add(naglowek, 0, 0);
            Pola.SetColumnSpan(naglowek, 2);
            Pola.Controls.Add(podtytul, 0, 1);
            Pola.SetColumnSpan(podtytul, 2);
            Pola.RowCount = 2;
            Controls.Add(Pola);
            Controls.Add(Logo);
            Controls.Add(przyciski);
            AcceptButton = ok;
            CancelButton = anuluj;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(440, 260);
        }

        /// <summary>Adds a row with a caption and an editor (the editor's name lets Controls.Find find it).</summary>
        protected T Pole<T>(string napis, T edytor, string nazwa) where T : Control
        {
            int wiersz = Pola.RowCount++;
            edytor.Name = nazwa;
            edytor.Dock = DockStyle.Fill;
            Pola.Controls.Add(new Label { Text = napis, AutoSize = true, Anchor = AnchorStyles.Left }, 0, wiersz);
            Pola.Controls.Add(edytor, 1, wiersz);
            return edytor;
        }

        /// <summary>Sets the title and header, adds the message row and shows the window modally.</summary>
        protected DialogResult Pokaz(string tytul, string nazwaAplikacji, string podtytulOkna)
        {
            Text = tytul;
            naglowek.Text = nazwaAplikacji;
            podtytul.Text = podtytulOkna ?? "";
            Pola.Controls.Add(blad, 0, Pola.RowCount++);
            Pola.SetColumnSpan(blad, 2);
            return ShowDialog();
        }

        /// <summary>Checks the fields and stores the result. False keeps the window open with the message.</summary>
        protected abstract bool Zatwierdz(out string komunikat);
    }

    /// <summary>
    /// A database connection: the server, Windows or SQL login (user and password), and the database.
    /// ConnectionString is built from the fields.
    /// </summary>
    public class adPolaczenie2 : adOkno
    {
        readonly TextBox serwer, uzytkownik, haslo, baza;
        readonly CheckBox windows;
        bool sprawdzBaze;

        public adPolaczenie2()
        {
            serwer = Pole("Serwer:", new TextBox(), "f_serwer");
            windows = Pole("", new CheckBox { Text = "logowanie Windows" }, "f_windows");
            uzytkownik = Pole("Użytkownik:", new TextBox { Text = "sa" }, "f_uzytkownik");
            haslo = Pole("Hasło:", new TextBox { UseSystemPasswordChar = true }, "f_haslo");
            baza = Pole("Baza:", new TextBox(), "f_baza");
            windows.CheckedChanged += (s, e) => uzytkownik.Enabled = haslo.Enabled = !windows.Checked;
        }

        /// <summary>When the database is checked, only a Subiekt GT or Navireo database is accepted.</summary>
        public bool TylkoGT_Navireo { get; set; }

        /// <summary>When the database is checked, a Subiekt Nexo database is accepted as well.</summary>
        public bool Nexo_tez { get; set; }

        public string ConnectionString
        {
            get
            {
                var csb = new SqlConnectionStringBuilder { DataSource = serwer.Text.Trim(), InitialCatalog = baza.Text.Trim(), IntegratedSecurity = windows.Checked };
                if (!windows.Checked)
                {
                    csb.UserID = uzytkownik.Text.Trim();
                    csb.Password = haslo.Text;
                }
                return csb.ConnectionString;
            }
        }

        /// <param name="sprawdzBaze">
        /// OK connects to the database and accepts only a database that matches TylkoGT_Navireo / Nexo_tez.
        /// </param>
        public DialogResult PopUp(bool sprawdzBaze, string tytul, string nazwaAplikacji)
        {
            this.sprawdzBaze = sprawdzBaze;
            return Pokaz(tytul, nazwaAplikacji, "Połączenie z serwerem SQL");
        }

        protected override bool Zatwierdz(out string komunikat)
        {
            komunikat = "";
            if (serwer.Text.Trim() == "" || baza.Text.Trim() == "")
            {
                komunikat = "Podaj serwer i bazę.";
                return false;
            }
            if (!sprawdzBaze)
                return true;
            if (!ConnectionString.SprawdzConnectionString(out bool obslugiwana, out bool nexo))
            {
                komunikat = "Nie można połączyć się z bazą.";
                return false;
            }
            if (TylkoGT_Navireo && !(obslugiwana && (!nexo || Nexo_tez)))
            {
                komunikat = Nexo_tez ? "To nie jest baza Subiekta GT, Navireo ani Subiekta Nexo." : "To nie jest baza Subiekta GT ani Navireo.";
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Login: the choice of an ERP user and their password, checked against the password stored in the ERP database.
    /// </summary>
    public class adLogowanie : adOkno
    {
        readonly ComboBox uzytkownicy;
        readonly TextBox haslo;

        public adLogowanie()
        {
            uzytkownicy = Pole("Użytkownik:", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true }, "f_uzytkownik");
            haslo = Pole("Hasło:", new TextBox { UseSystemPasswordChar = true }, "f_haslo");
            uzytkownicy.Format += (s, e) => { if (e.ListItem is IUzytkownikERP u) e.Value = (u.Imie + " " + u.Nazwisko).Trim(); };
        }

        public IUzytkownikERP ResultUzytkownik { get; private set; }
        public string ResultHaslo { get; private set; }

        public DialogResult PopUp(IUzytkownikERP[] uzytkownicy, string tytul, Image logo, string nazwaAplikacji, string podtytul)
        {
            this.uzytkownicy.Items.Clear();
            this.uzytkownicy.Items.AddRange(uzytkownicy ?? new IUzytkownikERP[0]);
            if (this.uzytkownicy.Items.Count > 0)
                this.uzytkownicy.SelectedIndex = 0;
            if (logo != null)
            {
                Logo.Image = logo;
                Logo.Width = 110;
            }
            ResultUzytkownik = null;
            ResultHaslo = null;
            return Pokaz(tytul, nazwaAplikacji, podtytul);
        }

        protected override bool Zatwierdz(out string komunikat)
        {
            komunikat = "";
            var u = uzytkownicy.SelectedItem as IUzytkownikERP;
            if (u == null)
                komunikat = "Wybierz użytkownika.";
            else if (!u.SprawdzHaslo(haslo.Text))
            {
                komunikat = "Nieprawidłowe hasło.";
                haslo.Clear();
                haslo.Focus();
            }
            else
            {
                ResultUzytkownik = u;
                ResultHaslo = haslo.Text;
            }
            return ResultUzytkownik != null;
        }
    }

    /// <summary>
    /// A preview of an ERP document: its header and items, read through the document manager of the ERP
    /// database (the given one or KontrolkiADVv2.BazaSubiekt).
    /// </summary>
    public class adPodgladDokumentu : Form
    {
        /// <param name="id">The document's id.</param>
        /// <param name="bazaSQL">The document's database (its name is shown in the window footer).</param>
        /// <param name="baza">The ERP database. Null means KontrolkiADVv2.BazaSubiekt.</param>
        /// <param name="wlasciciel">The window over which the preview is shown.</param>
        /// <param name="ikona">The window icon.</param>
        /// <param name="opis">A description above the document header.</param>
        public static DialogResult PopUp(int id, string tytul, MSSQL bazaSQL, IBazaERP baza, Form wlasciciel = null, Icon ikona = null, string opis = null)
        {
            baza = baza ?? KontrolkiADVv2.BazaSubiekt;
            string err = "Brak bazy ERP.";
            IDokumentERP dok = null;
            if (baza == null || !baza.Dokumenty.PobierzDokument(out dok, out err, id) || dok == null)
            {
                MessageBox.Show("Nie udało się wczytać dokumentu. " + err, tytul, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DialogResult.Abort;
            }
            baza.Magazyny.PobierzMagazyny(out IMagazynERP[] magazyny, out err);
            IMagazynERP magazyn = magazyny?.FirstOrDefault(m => m.Id == dok.Magazyn_Id);

            using (var f = new adPodgladDokumentu { Text = tytul, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(820, 520), MinimizeBox = false })
            {
                if (ikona != null)
                    f.Icon = ikona;
                var naglowek = new TableLayoutPanel { ColumnCount = 4, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(6) };
                void Pole(string napis, string wartosc)
                {
                    naglowek.Controls.Add(new Label { Text = napis, AutoSize = true, ForeColor = Color.DimGray });
                    naglowek.Controls.Add(new Label { Text = wartosc ?? "", AutoSize = true, Font = new Font(f.Font, FontStyle.Bold), MaximumSize = new Size(320, 0) });
                }
                if (!string.IsNullOrEmpty(opis))
                    Pole("", opis);
                Pole("Numer:", dok.NrPelny + (dok.NrPelnyOryg.Trim().Length > 0 ? " - " + dok.NrPelnyOryg.Trim() : ""));
                Pole("Status:", dok.StatusDokumentuGT.GetNapis());
                Pole("Data wystawienia:", dok.DataWyst?.ToString("yyyy-MM-dd"));
                Pole("Termin realizacji:", dok.TerminRealizacji?.ToString("yyyy-MM-dd"));
                Pole("Wystawił:", dok.Wystawil);
                Pole("Magazyn:", magazyn == null ? "" : magazyn.Symbol + " - " + magazyn.Nazwa);
                Pole("Uwagi:", dok.Uwagi);

                var pozycje = new DataTable();
                pozycje.Columns.Add("Lp.", typeof(int));
                pozycje.Columns.Add("Symbol");
                pozycje.Columns.Add("Nazwa");
                pozycje.Columns.Add("Ilość", typeof(decimal));
                pozycje.Columns.Add("Jm");
                pozycje.Columns.Add("Opis");
                foreach (IPozycjaDokumentuERP p in dok.PozycjeDokumentu)
                    pozycje.Rows.Add(pozycje.Rows.Count + 1, p.Towar?.Symbol, p.Towar?.Nazwa, p.IloscMagazynowa, p.Towar?.Jm, p.Opis);
                var siatka = new GridControl { Dock = DockStyle.Fill, Name = "f_pozycje" };
                siatka.MainView.OptionsBehavior.Editable = false;
                siatka.DataSource = pozycje;
                siatka.MainView.Columns[3].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                siatka.MainView.Columns[3].DisplayFormat.FormatString = "#,##0.###";

                var stopka = new Label { Dock = DockStyle.Bottom, Height = 20, ForeColor = Color.DimGray, Text = bazaSQL == null ? "" : "Baza: " + bazaSQL.baza };
                f.Controls.Add(siatka);
                f.Controls.Add(naglowek);
                f.Controls.Add(stopka);
                return f.ShowDialog(wlasciciel);
            }
        }
    }
}
