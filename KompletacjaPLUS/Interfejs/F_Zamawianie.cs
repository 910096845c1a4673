using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;
using adWspolne;
using InsERT;
using KompletacjaPLUS.Encje;

namespace KompletacjaPLUS.Interfejs
{
    /// <summary>
    /// Ordering raw materials for the selected document positions. The kit of a position is broken down
    /// into its components (the position's warehouse quantity × the component's quantity in the kit);
    /// sub-kits and raw materials are taken first from the stock of the document's warehouse, and a
    /// sub-kit that is short is broken down further into its components. Missing raw materials are
    /// ordered from their main supplier: one ZD document per supplier and warehouse. The positions
    /// raw materials were ordered for get the ZD flag.
    /// </summary>
    public partial class F_Zamawianie : Form
    {
        /// <summary>A raw material to order in one warehouse (quantities in the warehouse unit).</summary>
        class Surowiec
        {
            public ITowarERP Towar;
            public int MagazynId;
            public decimal Potrzeba;
            public decimal Stan;
            public decimal DoZamowienia => Math.Max(Potrzeba - Stan, 0m);
        }

        List<Surowiec> surowce = new List<Surowiec>();
        IPozycjaDokumentuERP[] pozycje;

        private System.Windows.Forms.DataGridView f_lista;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton f_zamow;
        private DevExpress.XtraEditors.SimpleButton f_anuluj;

        public F_Zamawianie()
        {
            InitializeComponent();
        }

        public static DialogResult PopUp(IPozycjaDokumentuERP[] pozycje)
        {
            using (F_Zamawianie f = new F_Zamawianie())
            {
                f.pozycje = pozycje.Where(p => p.Towar != null && p.Towar.Rodzaj == RodzajTowaruERP.Komplet).ToArray();
                // The stock of each goods in a warehouse is used up in turn, so the same raw material
                // needed by several positions or sub-kits is counted against the stock only once.
                Dictionary<Tuple<int, int>, decimal> zostalo = new Dictionary<Tuple<int, int>, decimal>();
                foreach (IPozycjaDokumentuERP p in f.pozycje)
                    foreach (ISkladnikERP s in p.Towar.Skladniki)
                        f.Rozpisz(s.SkladnikKompletu, s.Ilosc / p.Towar.PrzelicznikJm * p.IloscMagazynowa, p.Handlowy.Magazyn_Id, zostalo);
                if (f.surowce.All(s => s.DoZamowienia == 0))
                {
                    MessageBox.Show("Stany magazynowe pokrywają zapotrzebowanie na surowce wybranych pozycji.", "Zamawianie surowców", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return DialogResult.Cancel;
                }

                DataTable tabela = new DataTable();
                tabela.Columns.Add("Symbol");
                tabela.Columns.Add("Nazwa");
                tabela.Columns.Add("Magazyn");
                tabela.Columns.Add("Potrzeba", typeof(decimal));
                tabela.Columns.Add("Stan", typeof(decimal));
                tabela.Columns.Add("Do zamówienia", typeof(decimal));
                tabela.Columns.Add("Jm");
                tabela.Columns.Add("Dostawca");
                Program.BazaGT.Magazyny.PobierzMagazyny(out IMagazynERP[] magazyny, out string blad);
                foreach (Surowiec s in f.surowce.Where(x => x.DoZamowienia > 0))
                    tabela.Rows.Add(s.Towar.Symbol, s.Towar.Nazwa, magazyny?.FirstOrDefault(m => m.Id == s.MagazynId)?.Symbol, s.Potrzeba, s.Stan, s.DoZamowienia, s.Towar.Jm,
                        s.Towar.PodstDostawca == null ? "(brak dostawcy)" : s.Towar.PodstDostawca.Symbol);
                f.f_lista.DataSource = tabela;
                return f.ShowDialog();
            }
        }

        /// <summary>
        /// Adds the quantity of the goods needed in the warehouse. Services are skipped; a kit that is
        /// not in stock is broken down into its components.
        /// </summary>
        private void Rozpisz(ITowarERP towar, decimal ilosc, int magazynId, Dictionary<Tuple<int, int>, decimal> zostalo)
        {
            if (towar.Rodzaj == RodzajTowaruERP.Usluga)
                return;
            Tuple<int, int> klucz = Tuple.Create(magazynId, towar.Id);
            decimal stan;
            if (!zostalo.TryGetValue(klucz, out stan))
                stan = towar.StanyMagazynowe.Where(s => s.Magazyn_Id == magazynId).Sum(s => s.Stan);
            decimal zeStanu = Math.Max(Math.Min(stan, ilosc), 0m);
            zostalo[klucz] = stan - zeStanu;
            if (towar.Rodzaj == RodzajTowaruERP.Komplet)
            {
                foreach (ISkladnikERP s in towar.Skladniki)
                    Rozpisz(s.SkladnikKompletu, s.Ilosc / towar.PrzelicznikJm * (ilosc - zeStanu), magazynId, zostalo);
                return;
            }
            Surowiec surowiec = surowce.FirstOrDefault(x => x.Towar.Id == towar.Id && x.MagazynId == magazynId);
            if (surowiec == null)
            {
                surowiec = new Surowiec { Towar = towar, MagazynId = magazynId, Stan = stan };
                surowce.Add(surowiec);
            }
            surowiec.Potrzeba += ilosc;
        }

        private void f_zamow_Click(object sender, EventArgs e)
        {
            Surowiec[] doZamowienia = surowce.Where(x => x.DoZamowienia > 0).ToArray();
            Surowiec bezDostawcy = doZamowienia.FirstOrDefault(x => x.Towar.PodstDostawca == null);
            if (bezDostawcy != null)
            {
                MessageBox.Show("Towar " + bezDostawcy.Towar.Symbol + " nie ma podstawowego dostawcy.", "Zamawianie surowców", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string blad;
            GT gt;
            Subiekt subiekt;
            Navireo navireo;
            if (!F_Montaz.UruchomSesje(out blad, out gt, out subiekt, out navireo))
            {
                MessageBox.Show("Błąd zamawiania surowców. " + blad, "Zamawianie surowców", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            List<string> numery = new List<string>();
            try
            {
                SuDokumentyManager dokumenty = subiekt != null ? subiekt.SuDokumentyManager : navireo.SuDokumentyManager;
                string uwagi = "Surowce do: " + string.Join(", ", pozycje.Select(p => p.Handlowy.NrPelny).Distinct());
                foreach (var grupa in doZamowienia.GroupBy(x => new { x.MagazynId, DostawcaId = x.Towar.PodstDostawca.Id }))
                {
                    SuDokument zd = dokumenty.DodajZD();
                    zd.KontrahentId = grupa.Key.DostawcaId;
                    zd.MagazynNadawczyId = grupa.Key.MagazynId;
                    zd.Uwagi = uwagi;
                    foreach (Surowiec s in grupa)
                        ((SuPozycja)zd.Pozycje.Dodaj(s.Towar.Id)).IloscJm = s.DoZamowienia;
                    zd.Zapisz();
                    numery.Add(zd.NumerPelny);
                    zd.Zamknij();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd zamawiania surowców. " + ex.Message + (numery.Count > 0 ? " Zapisane zamówienia: " + string.Join(", ", numery) : ""),
                    "Zamawianie surowców", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                F_Montaz.ZamknijSesje(gt, subiekt, navireo);
            }

            foreach (IPozycjaDokumentuERP p in pozycje)
            {
                new Flaga(Program.BazaGT)
                {
                    Id = 0,
                    IdObiektu = p.Id,
                    Komentarz = string.Join(", ", numery) + ": " + Ustawienia.Handler.WybranyUzytkownik.ToString() + " - " + DateTime.Now.DataTimePL(),
                    Rodzaj = RodzajFlagi.PozycjaDokumentuGT_ZD
                }.Zapisz(null, false);
            }
            DialogResult = DialogResult.OK;
        }

        private void f_anuluj_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.f_lista = new System.Windows.Forms.DataGridView();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.f_zamow = new DevExpress.XtraEditors.SimpleButton();
            this.f_anuluj = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.f_lista)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // f_lista
            // 
            this.f_lista.AllowUserToAddRows = false;
            this.f_lista.AllowUserToDeleteRows = false;
            this.f_lista.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.f_lista.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_lista.Name = "f_lista";
            this.f_lista.ReadOnly = true;
            this.f_lista.RowHeadersVisible = false;
            this.f_lista.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.f_anuluj);
            this.flowLayoutPanel1.Controls.Add(this.f_zamow);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(720, 38);
            // 
            // f_zamow
            // 
            this.f_zamow.Name = "f_zamow";
            this.f_zamow.Size = new System.Drawing.Size(120, 28);
            this.f_zamow.TabIndex = 1;
            this.f_zamow.Text = "Zamów";
            this.f_zamow.Click += new System.EventHandler(this.f_zamow_Click);
            // 
            // f_anuluj
            // 
            this.f_anuluj.Name = "f_anuluj";
            this.f_anuluj.Size = new System.Drawing.Size(120, 28);
            this.f_anuluj.TabIndex = 2;
            this.f_anuluj.Text = "Anuluj";
            this.f_anuluj.Click += new System.EventHandler(this.f_anuluj_Click);
            // 
            // F_Zamawianie
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(720, 360);
            this.Controls.Add(this.f_lista);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "F_Zamawianie";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Zamawianie surowców";
            ((System.ComponentModel.ISupportInitialize)(this.f_lista)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
