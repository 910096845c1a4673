/*
 * A dialog for entering a licence key. The save button passes the text box content to ZapiszKlucz.
 * ZapiszKlucz trims the key and lets adLicencja.Licencja.Wczytaj accept or refuse it, and only an
 * accepted key is written to the settings. A refusal shows Wczytaj's message and leaves the dialog
 * open. A success shows a notice and closes the dialog with OK.
 */
using System;
using System.Windows.Forms;
using adWspolne;

namespace KompletacjaPLUS.Interfejs
{
    /// <summary>
    /// Licence key dialog. The key is checked by the licence service; only an accepted key is stored,
    /// encoded, in Parametry.ObecnaLicencja, and it takes effect on the next start.
    /// </summary>
    public class F_DodajLicencje : Form
    {
        private Label label1;
        private TextBox f_klucz;
        private Button f_zapisz;
        private Button f_anuluj;

        public F_DodajLicencje()
        {
            InitializeComponent();
        }

        public static DialogResult PopUp()
        {
            // ShowDialog does not dispose a modal form when it closes, so the using block releases
            // it after the result is read.
            using (F_DodajLicencje f = new F_DodajLicencje())
                return f.ShowDialog();
        }

        /// <summary>
        /// Checks the key and stores it encoded when it is accepted; a refused key leaves the stored one as it was.
        /// </summary>
        internal static bool ZapiszKlucz(out string blad, string klucz)
        {
            // A null key becomes an empty string, and trimming drops line breaks pasted around the
            // key in the multiline box.
            klucz = (klucz ?? "").Trim();
            adLicencja.Licencja lice = new adLicencja.Licencja { Id = 0, Klucz = klucz };

            if (!lice.Wczytaj(out blad, klucz))
                return false;

            Ustawienia.Handler.Parametry.ObecnaLicencja = klucz.Encode();
            return true;
        }

        private void f_zapisz_Click(object sender, EventArgs e)
        {
            if (!ZapiszKlucz(out string blad, f_klucz.Text))
            {
                MessageBox.Show(blad, "Błąd klucza", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning without setting DialogResult keeps the modal dialog open, so the key
                // can be corrected.
                return;
            }

            MessageBox.Show("Klucz licencyjny został zapisany. Zostanie użyty przy następnym uruchomieniu programu.", "Licencja", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Setting DialogResult on a modal form closes it, and PopUp returns OK.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.f_klucz = new TextBox();
            this.f_zapisz = new Button();
            this.f_anuluj = new Button();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Klucz licencyjny:";

            this.f_klucz.Location = new System.Drawing.Point(12, 32);
            this.f_klucz.Multiline = true;
            this.f_klucz.Name = "f_klucz";
            this.f_klucz.ScrollBars = ScrollBars.Vertical;
            this.f_klucz.Size = new System.Drawing.Size(460, 100);

            this.f_zapisz.Location = new System.Drawing.Point(286, 142);
            this.f_zapisz.Name = "f_zapisz";
            this.f_zapisz.Size = new System.Drawing.Size(90, 28);
            this.f_zapisz.Text = "Zapisz";
            this.f_zapisz.Click += new EventHandler(this.f_zapisz_Click);

            this.f_anuluj.DialogResult = DialogResult.Cancel;
            this.f_anuluj.Location = new System.Drawing.Point(382, 142);
            this.f_anuluj.Name = "f_anuluj";
            this.f_anuluj.Size = new System.Drawing.Size(90, 28);
            this.f_anuluj.Text = "Anuluj";

            this.AcceptButton = this.f_zapisz;
            this.CancelButton = this.f_anuluj;
            this.ClientSize = new System.Drawing.Size(484, 182);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.f_klucz);
            this.Controls.Add(this.f_zapisz);
            this.Controls.Add(this.f_anuluj);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "F_DodajLicencje";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Produkcja Smart - klucz licencyjny";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
