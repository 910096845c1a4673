// Stands in for the ERP's automation API (InsERT): the goods card window of the host program (Towar.Wyswietl):
// symbol, name and unit of a goods record; when not read-only, Zapisz stores it (a new record is added).
using System;
using System.Windows.Forms;

namespace InsERT
{
    internal class OknoTowaru : OknoSfery
    {
        public OknoTowaru(TowarSfery towar, string nazwa, string jm, bool tylkoDoOdczytu)
        {
            Text = towar.Identyfikator == 0 ? "Nowy towar" : "Towar " + towar.Symbol;
            Width = 420;
            Height = 190;
            StartPosition = FormStartPosition.CenterScreen;
            var pola = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            pola.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
            pola.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            TextBox Pole(string opis, string wartosc, int dlugosc)
            {
                var t = new TextBox { Text = wartosc, ReadOnly = tylkoDoOdczytu, MaxLength = dlugosc, Dock = DockStyle.Fill };
                pola.Controls.Add(new Label { Text = opis, AutoSize = true, Anchor = AnchorStyles.Left });
                pola.Controls.Add(t);
                return t;
            }
            TextBox symbolPole = Pole("Symbol", towar.Symbol, 20), nazwaPole = Pole("Nazwa", nazwa, 50), jmPole = Pole("Jm", jm, 10);

            Controls.Add(pola);
            Przyciski(tylkoDoOdczytu, () =>
            {
                if (symbolPole.Text.Trim().Length == 0 || nazwaPole.Text.Trim().Length == 0)
                    throw new ArgumentException("Symbol i nazwa towaru są wymagane.");
                towar.ZapiszKartoteke(symbolPole.Text.Trim(), nazwaPole.Text.Trim(), jmPole.Text.Trim());
            });
        }
    }
}
