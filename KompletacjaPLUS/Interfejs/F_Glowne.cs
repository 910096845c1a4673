using System;
using System.Windows.Forms;

namespace KompletacjaPLUS.Interfejs
{
    /// <summary>
    /// Main window: one tab per screen (assortment, document positions, held WZ documents). Each screen's
    /// list raises its ZaladujListe, handled by adGridScheme1_ZaladujListe, when the screen is first shown,
    /// that is when its tab is first selected. Closing the window closes the program.
    /// </summary>
    public class F_Glowne : Form
    {
        private TabControl zakladki;
        private Z_Asortyment z_Asortyment;
        private Z_Dokumenty z_Dokumenty;
        private Z_DokumentyWZ z_DokumentyWZ;

        public F_Glowne()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.zakladki = new TabControl();
            this.z_Asortyment = new Z_Asortyment();
            this.z_Dokumenty = new Z_Dokumenty();
            this.z_DokumentyWZ = new Z_DokumentyWZ();
            this.SuspendLayout();

            this.zakladki.Dock = DockStyle.Fill;
            this.zakladki.Name = "zakladki";
            this.zakladki.Controls.Add(Zakladka("Asortyment", this.z_Asortyment));
            this.zakladki.Controls.Add(Zakladka("Pozycje dokumentów", this.z_Dokumenty));
            this.zakladki.Controls.Add(Zakladka("Dokumenty WZ", this.z_DokumentyWZ));

            this.Controls.Add(this.zakladki);
            this.Name = "F_Glowne";
            this.Text = "Produkcja Smart - " + Ustawienia.Handler.WybranyUzytkownik?.Imie + " " + Ustawienia.Handler.WybranyUzytkownik?.Nazwisko;
            this.Size = new System.Drawing.Size(1100, 700);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.WindowState = FormWindowState.Maximized;
            this.FormClosed += new FormClosedEventHandler(this.F_Glowne_FormClosed);
            this.ResumeLayout(false);
        }

        private static TabPage Zakladka(string tytul, UserControl ekran)
        {
            TabPage strona = new TabPage(tytul) { Name = ekran.GetType().Name };
            ekran.Dock = DockStyle.Fill;
            strona.Controls.Add(ekran);
            return strona;
        }

        private void F_Glowne_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.Zamknij();
        }
    }
}
