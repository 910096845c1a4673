using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using adKontrolki.Okna;
using DevExpress.XtraGrid;

namespace adKontrolki.GridScheme
{
    /// <summary>A filter option: the text shown in the menu and the value the filter passes to the screen.</summary>
    public class FiltrOpcja
    {
        public FiltrOpcja(string napis, object wartosc)
            : this(napis, wartosc, false)
        {
        }

        /// <param name="zaznaczona">In a multiple-choice filter, the option is ticked from the start.</param>
        public FiltrOpcja(string napis, object wartosc, bool zaznaczona)
        {
            Napis = napis;
            Wartosc = wartosc;
            Zaznaczona = zaznaczona;
        }

        public string Napis { get; internal set; }
        public object Wartosc { get; internal set; }
        internal bool Zaznaczona { get; set; }

        public override string ToString() => Napis;
    }

    /// <summary>
    /// A filter in the bar above a list, shown as "caption: value". A click on the value opens a menu with the
    /// default option (NapisDefault, WartoscDefault) and the added options; a choice reports a change (the list
    /// reloads). A right click restores OpcjaDomyslna. With MultiWybor several options can be ticked in the menu,
    /// and WybranaOpcja is the first ticked one (the default option when none is ticked).
    /// </summary>
    public class adFiltr : FlowLayoutPanel
    {
        readonly Label napis = new Label { AutoSize = true, Margin = Padding.Empty };
        readonly Label napisWartosci = new Label { AutoSize = true, Margin = Padding.Empty, ForeColor = Color.RoyalBlue, Cursor = Cursors.Hand };
        readonly List<FiltrOpcja> opcje = new List<FiltrOpcja>();
        readonly FiltrOpcja domyslna = new FiltrOpcja("(dowolna)", null);
        FiltrOpcja wybrana;

        public adFiltr()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            WrapContents = false;
            Margin = new Padding(0, 3, 0, 3);
            napisWartosci.MouseUp += NapisWartosci_MouseUp;
            Controls.Add(napis);
            Controls.Add(napisWartosci);
            OnFontChanged(EventArgs.Empty);
            wybrana = domyslna;
            PokazWybrana();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            napisWartosci.Font = new Font(Font, FontStyle.Underline);
        }

        /// <summary>Raised after the user chooses an option.</summary>
        internal event EventHandler Zmieniono;

        /// <summary>The list this filter narrows. It shows the wait cursor while it reloads.</summary>
        public GridControl adGridView { get; set; }

        public string Napis { get => napis.Text; set => napis.Text = value; }

        /// <summary>The text of the chosen value.</summary>
        public string NapisWartości { get => napisWartosci.Text; set => napisWartosci.Text = value; }

        public string NapisDefault
        {
            get => domyslna.Napis;
            set { domyslna.Napis = value; PokazWybrana(); }
        }

        public object WartoscDefault
        {
            get => domyslna.Wartosc;
            set => domyslna.Wartosc = value;
        }

        public bool MultiWybor { get; set; }

        /// <summary>With multiple choice, the ticked options are excluded ("oprócz: ...").</summary>
        public bool MultiWyborOdwroc { get; set; }

        /// <summary>The chosen option. At first it is the default option.</summary>
        public FiltrOpcja WybranaOpcja => MultiWybor ? opcje.FirstOrDefault(o => o.Zaznaczona) ?? domyslna : wybrana;

        /// <summary>The option restored by a right click.</summary>
        public FiltrOpcja OpcjaDomyslna { get; set; }

        /// <param name="wybierz">Chooses the added option at once.</param>
        /// <param name="zaladuj">The choice reports a change (the list reloads).</param>
        public void DodajOpcje(FiltrOpcja opcja, bool wybierz = false, bool zaladuj = false)
        {
            opcje.Add(opcja);
            if (wybierz)
                Wybierz(opcja, zaladuj);
            else
                PokazWybrana();
        }

        /// <summary>Chooses the option whose value Equals the given one. bezZmiany means no list reload.</summary>
        public void UstawWartoscEquals(object wartosc, bool bezZmiany)
        {
            FiltrOpcja o = Opcje.FirstOrDefault(x => Equals(x.Wartosc, wartosc));
            if (o != null)
                Wybierz(o, !bezZmiany);
        }

        /// <summary>Chooses the option with the given text, if there is one, without reporting a change.</summary>
        internal void UstawWgNapisu(string napisOpcji)
        {
            FiltrOpcja o = Opcje.FirstOrDefault(x => x.Napis == napisOpcji);
            if (o != null)
                Wybierz(o, false);
        }

        /// <summary>
        /// Chooses, and reports as a change, the option matching a list cell's value: the option with the same
        /// value, or the one whose text equals the cell's text (ignoring case).
        /// </summary>
        internal virtual void UstawWgKomorki(object wartoscKomorki)
        {
            string tekst = Convert.ToString(wartoscKomorki).Trim();
            FiltrOpcja o = Opcje.FirstOrDefault(x => Equals(x.Wartosc, wartoscKomorki))
                ?? Opcje.FirstOrDefault(x => string.Equals(x.Napis, tekst, StringComparison.CurrentCultureIgnoreCase));
            if (o != null && o != WybranaOpcja)
                Wybierz(o, true);
        }

        /// <summary>The options in menu order: the default one, then the added ones.</summary>
        protected virtual IEnumerable<FiltrOpcja> Opcje => new[] { domyslna }.Concat(opcje);

        protected virtual string NapisOpcji(FiltrOpcja o) => o.Napis;

        /// <summary>Called before an option is chosen from the menu. Returning false cancels the choice.</summary>
        protected virtual bool PrzedWyborem(FiltrOpcja o) => true;

        protected void Wybierz(FiltrOpcja o, bool zglos)
        {
            if (MultiWybor)
            {
                if (o == domyslna)
                    opcje.ForEach(x => x.Zaznaczona = false);
                else
                    o.Zaznaczona = !o.Zaznaczona;
            }
            wybrana = o;
            PokazWybrana();
            if (!zglos)
                return;
            Cursor kursor = adGridView?.Cursor;
            if (adGridView != null) adGridView.Cursor = Cursors.WaitCursor;
            try { Zmieniono?.Invoke(this, EventArgs.Empty); }
            finally { if (adGridView != null) adGridView.Cursor = kursor; }
        }

        void PokazWybrana()
        {
            var zaznaczone = opcje.Where(o => o.Zaznaczona).ToList();
            if (MultiWybor && zaznaczone.Count > 0)
                napisWartosci.Text = (MultiWyborOdwroc ? "oprócz: " : "") + string.Join(", ", zaznaczone.Select(NapisOpcji));
            else
                napisWartosci.Text = NapisOpcji(WybranaOpcja);
        }

        void NapisWartosci_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (OpcjaDomyslna != null && OpcjaDomyslna != WybranaOpcja)
                    Wybierz(OpcjaDomyslna, true);
                return;
            }
            var menu = new ContextMenuStrip();
            foreach (FiltrOpcja o in Opcje)
            {
                var poz = new ToolStripMenuItem(o.Napis) { Checked = MultiWybor ? o.Zaznaczona : o == wybrana };
                poz.Click += (s, a) => { if (PrzedWyborem(o)) Wybierz(o, true); };
                menu.Items.Add(poz);
            }
            menu.Closed += (s, a) => BeginInvoke((Action)menu.Dispose);
            menu.Show(napisWartosci, new Point(0, napisWartosci.Height));
        }
    }

    /// <summary>
    /// A period filter: the options are kinds of periods counted from today. DataOd/DataDo give the range
    /// (null means no limit; both dates are inclusive). "zakres dat..." asks for the dates.
    /// </summary>
    public class adFiltrDaty : adFiltr
    {
        public enum adRodzajDaty { Any, Dzisiaj, Wczoraj, LastWeek, TydzienBiezacy, MiesiacBiezacy, MiesiacPoprzedni, RokBiezacy, Jutro, NextWeek, Zakres }

        static readonly adRodzajDaty[] Przyszle = { adRodzajDaty.Jutro, adRodzajDaty.NextWeek };
        readonly List<FiltrOpcja> okresy = new List<FiltrOpcja>
        {
            new FiltrOpcja("dzisiaj", adRodzajDaty.Dzisiaj),
            new FiltrOpcja("wczoraj", adRodzajDaty.Wczoraj),
            new FiltrOpcja("ostatnie 7 dni", adRodzajDaty.LastWeek),
            new FiltrOpcja("bieżący tydzień", adRodzajDaty.TydzienBiezacy),
            new FiltrOpcja("bieżący miesiąc", adRodzajDaty.MiesiacBiezacy),
            new FiltrOpcja("poprzedni miesiąc", adRodzajDaty.MiesiacPoprzedni),
            new FiltrOpcja("bieżący rok", adRodzajDaty.RokBiezacy),
            new FiltrOpcja("jutro", adRodzajDaty.Jutro),
            new FiltrOpcja("następne 7 dni", adRodzajDaty.NextWeek),
            new FiltrOpcja("zakres dat...", adRodzajDaty.Zakres),
        };
        DateTime? zakresOd, zakresDo;

        public adFiltrDaty()
        {
            NapisDefault = "(dowolnie)";
            WartoscDefault = adRodzajDaty.Any;
        }

        /// <summary>Leaves the default option out of the menu.</summary>
        public bool BezDowolna { get; set; }

        /// <summary>The menu also offers future periods ("jutro", "następne 7 dni").</summary>
        public bool PrzyszleDaty { get; set; }

        /// <summary>Chooses a period. For Zakres it also takes the dates od and do.</summary>
        public void UstawWartosc(adRodzajDaty rodzaj, bool bezZmiany, DateTime? od, DateTime? @do)
        {
            if (rodzaj == adRodzajDaty.Zakres)
            {
                zakresOd = od?.Date;
                zakresDo = @do?.Date;
            }
            UstawWartoscEquals(rodzaj, bezZmiany);
        }

        public DateTime? DataOd => Zakres().Item1;
        public DateTime? DataDo => Zakres().Item2;

        Tuple<DateTime?, DateTime?> Zakres()
        {
            DateTime d = DateTime.Today;
            DateTime poczMiesiaca = new DateTime(d.Year, d.Month, 1);
            DateTime poczTygodnia = d.AddDays(-(((int)d.DayOfWeek + 6) % 7));
            switch (WybranaOpcja?.Wartosc as adRodzajDaty? ?? adRodzajDaty.Any)
            {
                case adRodzajDaty.Dzisiaj: return Tuple.Create<DateTime?, DateTime?>(d, d);
                case adRodzajDaty.Wczoraj: return Tuple.Create<DateTime?, DateTime?>(d.AddDays(-1), d.AddDays(-1));
                case adRodzajDaty.LastWeek: return Tuple.Create<DateTime?, DateTime?>(d.AddDays(-6), d);
                case adRodzajDaty.TydzienBiezacy: return Tuple.Create<DateTime?, DateTime?>(poczTygodnia, poczTygodnia.AddDays(6));
                case adRodzajDaty.MiesiacBiezacy: return Tuple.Create<DateTime?, DateTime?>(poczMiesiaca, poczMiesiaca.AddMonths(1).AddDays(-1));
                case adRodzajDaty.MiesiacPoprzedni: return Tuple.Create<DateTime?, DateTime?>(poczMiesiaca.AddMonths(-1), poczMiesiaca.AddDays(-1));
                case adRodzajDaty.RokBiezacy: return Tuple.Create<DateTime?, DateTime?>(new DateTime(d.Year, 1, 1), new DateTime(d.Year, 12, 31));
                case adRodzajDaty.Jutro: return Tuple.Create<DateTime?, DateTime?>(d.AddDays(1), d.AddDays(1));
                case adRodzajDaty.NextWeek: return Tuple.Create<DateTime?, DateTime?>(d.AddDays(1), d.AddDays(7));
                case adRodzajDaty.Zakres: return Tuple.Create(zakresOd, zakresDo);
                default: return Tuple.Create<DateTime?, DateTime?>(null, null);
            }
        }

        /// <summary>A date from a cell gives the range from that date to the same date.</summary>
        internal override void UstawWgKomorki(object wartoscKomorki)
        {
            if (wartoscKomorki is DateTime data)
            {
                UstawWartosc(adRodzajDaty.Zakres, true, data, data);
                Wybierz(WybranaOpcja, true);
            }
        }

        protected override IEnumerable<FiltrOpcja> Opcje =>
            base.Opcje.Where(o => !BezDowolna || !Equals(o.Wartosc, WartoscDefault))
                .Concat(okresy.Where(o => PrzyszleDaty || !Przyszle.Contains((adRodzajDaty)o.Wartosc)));

        protected override string NapisOpcji(FiltrOpcja o) =>
            Equals(o.Wartosc, adRodzajDaty.Zakres) ? $"od {zakresOd:yyyy-MM-dd} do {zakresDo:yyyy-MM-dd}" : o.Napis;

        protected override bool PrzedWyborem(FiltrOpcja o)
        {
            if (!Equals(o.Wartosc, adRodzajDaty.Zakres))
                return true;
            using (var od = new adInputDateBox())
            using (var @do = new adInputDateBox())
            {
                if (od.ShowDialog("Zakres dat", "Od:", zakresOd ?? DateTime.Today, null, null) != DialogResult.OK
                    || @do.ShowDialog("Zakres dat", "Do:", zakresDo ?? od.ResultValue.Value, od.ResultValue, null) != DialogResult.OK)
                    return false;
                zakresOd = od.ResultValue;
                zakresDo = @do.ResultValue;
                return true;
            }
        }
    }

    /// <summary>A text label.</summary>
    public class adLabel : Label
    {
    }
}
