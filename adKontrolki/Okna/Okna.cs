using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace adKontrolki.Okna
{
    /// <summary>
    /// A window asking for one value: a caption, an editor (ValueControl), OK and Anuluj. OK (Enter) stores
    /// the result through Zatwierdz; Anuluj (Esc) closes without a result.
    /// </summary>
    public abstract class adInputBox<T> : Form where T : Control, new()
    {
        readonly Label napis = new Label { AutoSize = true, Location = new Point(12, 15) };

        protected adInputBox()
        {
            ValueControl = new T { Location = new Point(12, 36), Width = 296 };
            var ok = new Button { Text = "OK", Location = new Point(152, 72), Size = new Size(75, 26) };
            var anuluj = new Button { Text = "Anuluj", Location = new Point(233, 72), Size = new Size(75, 26), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => { Zatwierdz(); DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[] { napis, ValueControl, ok, anuluj });
            AcceptButton = ok;
            CancelButton = anuluj;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(320, 110);
        }

        public T ValueControl { get; }

        /// <summary>Shows the window with a title and a caption. After OK the result is in ResultValue.</summary>
        protected DialogResult Pokaz(string tytul, string etykieta)
        {
            Text = tytul;
            napis.Text = etykieta;
            return ShowDialog();
        }

        /// <summary>Copies the editor's value to the result.</summary>
        protected abstract void Zatwierdz();
    }

    /// <summary>A window for a number.</summary>
    public class adInputNumericBox : adInputBox<NumericUpDown>
    {
        public decimal ResultValue { get; private set; }

        public DialogResult ShowDialog(string tytul, string etykieta, decimal wartosc, decimal min, decimal max, int miejscDziesietnych, decimal krok)
        {
            ValueControl.Minimum = min;
            ValueControl.Maximum = max;
            ValueControl.DecimalPlaces = miejscDziesietnych;
            ValueControl.Increment = krok;
            ValueControl.Value = Math.Max(min, Math.Min(max, wartosc));
            ValueControl.TextAlign = HorizontalAlignment.Right;
            return Pokaz(tytul, etykieta);
        }

        protected override void Zatwierdz() => ResultValue = ValueControl.Value;
    }

    /// <summary>A window for a date. After OK, ResultValue has a value.</summary>
    public class adInputDateBox : adInputBox<DateTimePicker>
    {
        public DateTime? ResultValue { get; private set; }

        public DialogResult ShowDialog(string tytul, string etykieta, DateTime wartosc, DateTime? min, DateTime? max)
        {
            ValueControl.Format = DateTimePickerFormat.Short;
            ValueControl.MinDate = min ?? DateTimePicker.MinimumDateTime;
            ValueControl.MaxDate = max ?? DateTimePicker.MaximumDateTime;
            ValueControl.Value = wartosc;
            ResultValue = null;
            return Pokaz(tytul, etykieta);
        }

        protected override void Zatwierdz() => ResultValue = ValueControl.Value.Date;
    }

    /// <summary>
    /// A window for choosing from a list. The first item (the empty text) means no choice, which gives
    /// ResultValue = default.
    /// </summary>
    public class adInputListBox<T> : adInputBox<ComboBox>
    {
        T[] elementy = new T[0];

        public T ResultValue { get; private set; }

        public DialogResult ShowDialog(string tytul, string etykieta, T[] elementy, string napisPusty, T wybrany)
        {
            this.elementy = elementy ?? new T[0];
            ValueControl.DropDownStyle = ComboBoxStyle.DropDownList;
            ValueControl.Items.Clear();
            ValueControl.Items.Add(napisPusty ?? "");
            foreach (T e in this.elementy)
                ValueControl.Items.Add(e);
            ValueControl.SelectedIndex = wybrany == null ? 0 : Array.IndexOf(this.elementy, wybrany) + 1;
            ResultValue = default(T);
            return Pokaz(tytul, etykieta);
        }

        protected override void Zatwierdz() =>
            ResultValue = ValueControl.SelectedIndex > 0 ? elementy[ValueControl.SelectedIndex - 1] : default(T);
    }
}
