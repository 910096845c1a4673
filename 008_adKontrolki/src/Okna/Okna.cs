using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace adKontrolki.Okna
{
    /// <summary>
    /// Okno pytające o jedną wartość: napis, edytor (ValueControl), OK i Anuluj. OK (Enter)
    /// zapisuje wynik przez Zatwierdz; Anuluj (Esc) zamyka bez wyniku.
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

        /// <summary>pokazuje okno z tytułem i napisem; wynik w ResultValue po OK</summary>
        protected DialogResult Pokaz(string tytul, string etykieta)
        {
            Text = tytul;
            napis.Text = etykieta;
            return ShowDialog();
        }

        /// <summary>przepisuje wartość edytora do wyniku</summary>
        protected abstract void Zatwierdz();
    }

    /// <summary>okno z liczbą</summary>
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

    /// <summary>okno z datą; po OK ResultValue ma wartość</summary>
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

    /// <summary>okno wyboru z listy; pierwsza pozycja (napis pusty) oznacza brak wyboru: ResultValue = default</summary>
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
