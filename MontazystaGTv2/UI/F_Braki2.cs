using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;

namespace MontazystaGTv2.UI
{
    /// <summary>
    /// A kit's component shortages in a warehouse: for each component, the need for the given number of kits, the
    /// stock (of sub-kits by delivery code, when wgKoduDostawy) and the shortage. With the question, Tak means assemble
    /// despite the shortages and Nie means stop; without the question the window only informs.
    /// </summary>
    public class F_Braki2 : Form
    {
        private readonly DataGridView f_lista = new DataGridView();

        private F_Braki2(ITowarERP komplet, int magazynId, decimal ilosc, string kodDostawy, bool wgKoduDostawy, bool wszystkieSkladniki, bool pytaj)
        {
            Text = "Braki magazynowe - " + komplet.Symbol + " - " + komplet.Nazwa;
            Size = new Size(720, 420);
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;

            f_lista.Dock = DockStyle.Fill;
            f_lista.ReadOnly = true;
            f_lista.AllowUserToAddRows = false;
            f_lista.RowHeadersVisible = false;
            f_lista.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            f_lista.Columns.Add("Symbol", "Symbol");
            f_lista.Columns.Add("Nazwa", "Nazwa");
            f_lista.Columns.Add("Potrzeba", "Potrzeba");
            f_lista.Columns.Add("Stan", "Stan");
            f_lista.Columns.Add("Brak", "Brak");
            f_lista.Columns.Add("Jm", "Jm");

            foreach (ISkladnikERP s in komplet.Skladniki.Where(x => x.Ilosc > 0m && x.SkladnikKompletu.Rodzaj != RodzajTowaruERP.Usluga))
            {
                ITowarERP t = s.SkladnikKompletu;
                // Clearing these makes the stock levels be read from the database again.
                t.StanyMagazynowe = null;
                t.StanyMagazynoweKodowDostaw = null;
                decimal potrzeba = s.Ilosc / komplet.PrzelicznikJm * ilosc;
                // By delivery code only sub-kits (received with that code) count; raw materials count by their
                // whole stock.
                decimal stan = wgKoduDostawy && t.Rodzaj == RodzajTowaruERP.Komplet
                    ? t.StanyMagazynoweKodowDostaw.Where(x => x.Magazyn_Id == magazynId && x.KodDostawy == kodDostawy).Sum(x => x.Stan)
                    : t.StanyMagazynowe.Where(x => x.Magazyn_Id == magazynId).Sum(x => x.Stan);
                decimal brak = Math.Max(potrzeba - stan, 0m);
                if (!wszystkieSkladniki && brak == 0m)
                    continue;
                int i = f_lista.Rows.Add(t.Symbol, t.Nazwa, potrzeba.ToString("0.####"), stan.ToString("0.####"), brak.ToString("0.####"), t.Jm);
                if (brak > 0m)
                    f_lista.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
            }

            var opis = new Label
            {
                Dock = DockStyle.Top,
                Height = 40,
                Padding = new Padding(6),
                Text = "Składniki na " + ilosc.ToString("0.####") + " " + komplet.Jm + " kompletu" + (wgKoduDostawy ? ", dostawa " + kodDostawy : "") +
                    (pytaj ? ". Montować mimo braków?" : ".")
            };
            var przyciski = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            if (pytaj)
            {
                var nie = new Button { Text = "Nie", DialogResult = DialogResult.No };
                przyciski.Controls.Add(nie);
                przyciski.Controls.Add(new Button { Text = "Tak", DialogResult = DialogResult.Yes });
                CancelButton = nie;
            }
            else
            {
                var ok = new Button { Text = "Zamknij", DialogResult = DialogResult.OK };
                przyciski.Controls.Add(ok);
                CancelButton = ok;
            }
            Controls.Add(f_lista);
            Controls.Add(opis);
            Controls.Add(przyciski);
        }

        /// <summary>Shows the shortages. With the question it returns Yes (assemble despite shortages) or No.</summary>
        public static DialogResult PopUp(ITowarERP komplet, int magazynId, decimal ilosc, string kodDostawy, bool wgKoduDostawy, bool wszystkieSkladniki, bool pytaj)
        {
            using (var f = new F_Braki2(komplet, magazynId, ilosc, kodDostawy, wgKoduDostawy, wszystkieSkladniki, pytaj))
            {
                DialogResult dr = f.ShowDialog();
                return pytaj && dr != DialogResult.Yes ? DialogResult.No : dr;
            }
        }
    }
}
