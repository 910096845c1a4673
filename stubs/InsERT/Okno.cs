// Stands in for the ERP's automation API (InsERT): the document window of the host program (Wyswietl), a plain
// list of the document's positions; when not read-only it can save the document again. OknoSfery: the button row
// (Zamknij, Zapisz) shared with the goods card window.
using System;
using System.Linq;
using System.Windows.Forms;

namespace InsERT
{
    internal class OknoDokumentu : OknoSfery
    {
        public OknoDokumentu(Dokument dokument, string nazwa, bool tylkoDoOdczytu)
        {
            Text = "Dokument " + nazwa;
            Width = 600;
            Height = 400;
            StartPosition = FormStartPosition.CenterScreen;
            var lista = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            lista.Columns.Add("Symbol", 160);
            lista.Columns.Add("Ilość", 80);
            lista.Columns.Add("Jm", 50);
            lista.Columns.Add("Cena netto", 90);
            lista.Columns.Add("Kod dostawy", 120);
            foreach (var p in dokument.ListaPozycji)
                lista.Items.Add(new ListViewItem(new[] { p.Symbol, p.IloscJm.ToString("0.####"), p.Jm, p.CenaNetto.ToString("0.00"), p.KodDostawy ?? "" }));
            var naglowek = new Label { Dock = DockStyle.Top, Height = 30, Text = dokument.Naglowek };
            Controls.Add(lista);
            Controls.Add(naglowek);
            Przyciski(tylkoDoOdczytu, dokument.Zapisz);
        }
    }

    /// <summary>a window of the host program: Zamknij, and Zapisz when not read-only</summary>
    internal class OknoSfery : Form
    {
        /// <summary>the button row at the bottom; Zapisz runs zapisz and closes with OK, or shows why it failed</summary>
        protected void Przyciski(bool tylkoDoOdczytu, Action zapisz)
        {
            var przyciski = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var zamknij = new Button { Text = "Zamknij", DialogResult = DialogResult.Cancel };
            przyciski.Controls.Add(zamknij);
            if (!tylkoDoOdczytu)
            {
                var zapiszPrzycisk = new Button { Text = "Zapisz" };
                zapiszPrzycisk.Click += (s, e) =>
                {
                    try
                    {
                        zapisz();
                        DialogResult = DialogResult.OK;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                };
                przyciski.Controls.Add(zapiszPrzycisk);
            }
            Controls.Add(przyciski);
            CancelButton = zamknij;
        }
    }
}
