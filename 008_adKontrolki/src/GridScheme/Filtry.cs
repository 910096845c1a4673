using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using adKontrolki.Okna;
using DevExpress.XtraGrid;

namespace adKontrolki.GridScheme
{
    /// <summary>opcja filtra: napis w menu i wartość, którą filtr podaje ekranowi</summary>
    public class FiltrOpcja
    {
        public FiltrOpcja(string napis, object wartosc)
            : this(napis, wartosc, false)
        {
        }

        /// <param name="zaznaczona">w filtrze wielokrotnego wyboru: opcja zaznaczona od początku</param>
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
    /// Filtr paska nad listą: "napis: wartość". Klik na wartości otwiera menu z opcją domyślną
    /// (NapisDefault, WartoscDefault) i opcjami dodanymi; wybór zgłasza zmianę (lista ładuje się
    /// od nowa). Prawy klik przywraca OpcjaDomyslna. MultiWybor: w menu zaznacza się kilka opcji,
    /// WybranaOpcja to pierwsza zaznaczona (bez zaznaczonych: opcja domyślna).
    /// </summary>
    public class adFiltr : FlowLayoutPanel
    {
        readonly Label napis = new Label { AutoSize = true, Margin = Padding.Empty };
        readonly Label wartosc = new Label { AutoSize = true, Margin = Padding.Empty, ForeColor = Color.RoyalBlue, Cursor = Cursors.Hand };
        readonly List<FiltrOpcja> opcje = new List<FiltrOpcja>();
        readonly FiltrOpcja domyslna = new FiltrOpcja("(dowolna)", null);
        FiltrOpcja wybrana;

        public adFiltr()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            WrapContents = false;
            Margin = new Padding(0, 3, 0, 3);
            wartosc.MouseUp += Wartosc_MouseUp;
            Controls.Add(napis);
            Controls.Add(wartosc);
            OnFontChanged(EventArgs.Empty);
            wybrana = domyslna;
            PokazWybrana();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            wartosc.Font = new Font(Font, FontStyle.Underline);
        }

        /// <summary>zgłaszane po wyborze opcji przez użytkownika</summary>
        internal event EventHandler Zmieniono;

        /// <summary>lista, którą filtr zawęża; na czas przeładowania dostaje kursor oczekiwania</summary>
        public GridControl adGridView { get; set; }

        public string Napis { get => napis.Text; set => napis.Text = value; }

        /// <summary>napis wybranej wartości</summary>
        public string NapisWartości { get => wartosc.Text; set => wartosc.Text = value; }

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

        /// <summary>przy wielokrotnym wyborze: zaznaczone opcje są wykluczane ("oprócz: ...")</summary>
        public bool MultiWyborOdwroc { get; set; }

        /// <summary>wybrana opcja; na początku opcja domyślna</summary>
        public FiltrOpcja WybranaOpcja => MultiWybor ? opcje.FirstOrDefault(o => o.Zaznaczona) ?? domyslna : wybrana;

        /// <summary>opcja przywracana prawym klikiem</summary>
        public FiltrOpcja OpcjaDomyslna { get; set; }

        /// <param name="wybierz">od razu wybiera dodaną opcję</param>
        /// <param name="zaladuj">wybór zgłasza zmianę (przeładowanie listy)</param>
        public void DodajOpcje(FiltrOpcja opcja, bool wybierz = false, bool zaladuj = false)
        {
            opcje.Add(opcja);
            if (wybierz)
                Wybierz(opcja, zaladuj);
            else
                PokazWybrana();
        }

        /// <summary>wybiera opcję o wartości równej (Equals) podanej; bezZmiany = bez przeładowania listy</summary>
        public void UstawWartoscEquals(object wartosc, bool bezZmiany)
        {
            FiltrOpcja o = Opcje.FirstOrDefault(x => Equals(x.Wartosc, wartosc));
            if (o != null)
                Wybierz(o, !bezZmiany);
        }

        /// <summary>wybiera opcję o podanym napisie (jeśli jest) bez zgłaszania zmiany</summary>
        internal void UstawWgNapisu(string napisOpcji)
        {
            FiltrOpcja o = Opcje.FirstOrDefault(x => x.Napis == napisOpcji);
            if (o != null)
                Wybierz(o, false);
        }

        /// <summary>
        /// Wybiera (ze zgłoszeniem zmiany) opcję odpowiadającą wartości komórki listy: o tej samej
        /// wartości albo o napisie równym tekstowi komórki (bez względu na wielkość liter).
        /// </summary>
        internal virtual void UstawWgKomorki(object wartoscKomorki)
        {
            string tekst = Convert.ToString(wartoscKomorki).Trim();
            FiltrOpcja o = Opcje.FirstOrDefault(x => Equals(x.Wartosc, wartoscKomorki))
                ?? Opcje.FirstOrDefault(x => string.Equals(x.Napis, tekst, StringComparison.CurrentCultureIgnoreCase));
            if (o != null && o != WybranaOpcja)
                Wybierz(o, true);
        }

        /// <summary>opcje w kolejności menu: domyślna, potem dodane</summary>
        protected virtual IEnumerable<FiltrOpcja> Opcje => new[] { domyslna }.Concat(opcje);

        protected virtual string NapisOpcji(FiltrOpcja o) => o.Napis;

        /// <summary>wywoływane przed wyborem opcji z menu; false anuluje wybór</summary>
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
                wartosc.Text = (MultiWyborOdwroc ? "oprócz: " : "") + string.Join(", ", zaznaczone.Select(NapisOpcji));
            else
                wartosc.Text = NapisOpcji(WybranaOpcja);
        }

        void Wartosc_MouseUp(object sender, MouseEventArgs e)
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
                FiltrOpcja opcja = o;
                var poz = new ToolStripMenuItem(o.Napis) { Checked = MultiWybor ? o.Zaznaczona : o == wybrana };
                poz.Click += (s, a) => { if (PrzedWyborem(opcja)) Wybierz(opcja, true); };
                menu.Items.Add(poz);
            }
            menu.Closed += (s, a) => BeginInvoke((Action)menu.Dispose);
            menu.Show(wartosc, new Point(0, wartosc.Height));
        }
    }

    /// <summary>
    /// Filtr okresu: opcje to rodzaje okresów liczone od dzisiaj; DataOd/DataDo podają zakres
    /// (null = bez ograniczenia, obie daty włącznie). "zakres dat..." pyta o daty.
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

        /// <summary>bez opcji domyślnej w menu</summary>
        public bool BezDowolna { get; set; }

        /// <summary>w menu także okresy przyszłe (jutro, następne 7 dni)</summary>
        public bool PrzyszleDaty { get; set; }

        /// <summary>wybiera okres; dla Zakres daty od i do</summary>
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

        /// <summary>data z komórki: zakres od tej daty do tej daty</summary>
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

    /// <summary>etykieta tekstowa</summary>
    public class adLabel : Label
    {
    }
}
