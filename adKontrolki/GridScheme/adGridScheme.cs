using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace adKontrolki.GridScheme
{
    /// <summary>
    /// A list with a filter bar. The bar reads like a sentence: NapisFiltrów, then the filters
    /// Filtr1..Filtr5, and on separate rows the date filters FiltrDaty1..5 (hidden until the screen shows
    /// them) and Filtr6..Filtr10 (when DodatkoweFiltry is set). A filter change, the refresh button and the
    /// first showing (when the filters are not loaded yet) raise ZaladujListe. Column 0 of the table holds
    /// the row object, which WybranyWiersz / WybraneWiersze return.
    /// </summary>
    public class adGridScheme : UserControl
    {
        readonly adFiltr[] filtry = Enumerable.Range(1, 10).Select(i => new adFiltr { Name = "adFiltr" + i }).ToArray();
        readonly adFiltrDaty[] filtryDaty = Enumerable.Range(1, 5).Select(i => new adFiltrDaty { Name = "adFiltrDaty" + i, Visible = false }).ToArray();
        readonly TableLayoutPanel pasek = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 4, RowCount = 1, BackColor = Color.White };
        readonly FlowLayoutPanel wiersze = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Dock = DockStyle.Fill, Margin = Padding.Empty };
        readonly FlowLayoutPanel wiersz1 = Wiersz(), wierszDaty = Wiersz(), wiersz2 = Wiersz();
        readonly Label napisFiltrow = new Label { AutoSize = true, Margin = new Padding(0, 3, 4, 3) };
        readonly Label licznik = new Label { AutoSize = true, Anchor = AnchorStyles.Right, ForeColor = Color.DimGray };
        readonly HashSet<string> ukryte = new HashSet<string>();
        readonly Dictionary<string, adFiltr> filtryKolumn = new Dictionary<string, adFiltr>();
        readonly Dictionary<string, FontStyle> styleKolumn = new Dictionary<string, FontStyle>();
        bool dodatkowe, zamien, ukryjBelke, licznikWidoczny = true, wczytane, zapisanyWczytany;
        string zapisany;
        List<UkladKolumny> uklad;

        public adGridScheme()
        {
            GridControl = new GridControl { Dock = DockStyle.Fill, Name = "gridControl1" };
            GridButton = new adGridButton { GridControl = GridControl, Size = new Size(42, 33), Name = "adGridButton1" };
            Save = new adSave { Size = new Size(24, 25), Name = "adSave1" };
            GridButton.Click += (s, e) => WywolajZaladujListe();
            foreach (adFiltr f in filtry.Concat(filtryDaty))
            {
                f.adGridView = GridControl;
                f.Zmieniono += (s, e) => WywolajZaladujListe();
            }
            wiersz1.Controls.AddRange(filtry.Take(5).ToArray());
            wierszDaty.Controls.AddRange(filtryDaty);
            wiersz2.Controls.AddRange(filtry.Skip(5).ToArray());
            wiersz2.Visible = false;
            pasek.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pasek.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pasek.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pasek.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pasek.Controls.Add(GridButton, 0, 0);
            pasek.Controls.Add(wiersze, 1, 0);
            pasek.Controls.Add(licznik, 2, 0);
            pasek.Controls.Add(Save, 3, 0);
            UlozWiersze();
            // The filter rows wrap to the width of the bar.
            wiersze.Resize += (s, e) =>
            {
                foreach (Control w in new[] { wiersz1, wierszDaty, wiersz2 })
                    w.MaximumSize = new Size(Math.Max(100, wiersze.ClientSize.Width), 0);
            };
            Controls.Add(GridControl);
            Controls.Add(pasek);
            GridView.RowCellClick += (s, e) =>
            {
                if (e.Clicks == 2 && ModifierKeys == Keys.None && e.Column != null && filtryKolumn.TryGetValue(e.Column.FieldName, out adFiltr f))
                    f.UstawWgKomorki(e.CellValue);
            };
            GridView.CustomDrawCell += RysujStyl;
            GridView.DataSourceChanged += (s, e) => licznik.Text = "Pozycji: " + ((GridControl.DataSource as DataTable)?.Rows.Count ?? 0);
        }

        static FlowLayoutPanel Wiersz() => new FlowLayoutPanel { AutoSize = true, Margin = Padding.Empty };

        public event EventHandler ZaladujListe;
        public event EventHandler ZaladujDane;

        public GridControl GridControl { get; }
        public GridView GridView => GridControl.MainView;
        public adGridButton GridButton { get; }
        public adSave Save { get; }

        public adFiltr Filtr1 => filtry[0];
        public adFiltr Filtr2 => filtry[1];
        public adFiltr Filtr3 => filtry[2];
        public adFiltr Filtr4 => filtry[3];
        public adFiltr Filtr5 => filtry[4];
        public adFiltr Filtr6 => filtry[5];
        public adFiltr Filtr7 => filtry[6];
        public adFiltr Filtr8 => filtry[7];
        public adFiltr Filtr9 => filtry[8];
        public adFiltr Filtr10 => filtry[9];
        public adFiltrDaty FiltrDaty1 => filtryDaty[0];
        public adFiltrDaty FiltrDaty2 => filtryDaty[1];
        public adFiltrDaty FiltrDaty3 => filtryDaty[2];
        public adFiltrDaty FiltrDaty4 => filtryDaty[3];
        public adFiltrDaty FiltrDaty5 => filtryDaty[4];

        /// <summary>Shows the second row of filters (Filtr6..Filtr10).</summary>
        public bool DodatkoweFiltry { get => dodatkowe; set { dodatkowe = value; wiersz2.Visible = value; } }

        /// <summary>Puts the date filter row before the Filtr1..Filtr5 row.</summary>
        public bool ZamienFiltry { get => zamien; set { zamien = value; UlozWiersze(); } }

        public bool UkryjBelke { get => ukryjBelke; set { ukryjBelke = value; pasek.Visible = !value; } }

        /// <summary>Shows the number of list items on the bar.</summary>
        public bool Licznik { get => licznikWidoczny; set { licznikWidoczny = value; licznik.Visible = value; } }

        public string NapisFiltrów { get => napisFiltrow.Text; set => napisFiltrow.Text = value; }

        /// <summary>The help page keyword (F1).</summary>
        public string HasloWiki { get; set; } = "";

        /// <summary>Appended to the saved layout's name when the same list has several layouts.</summary>
        public string SufixUkladu { get; set; } = "";

        /// <summary>
        /// The save button also saves the chosen filter options. They are restored when the screen loads the filters.
        /// </summary>
        public bool ZapisFiltrow { get; set; }

        /// <summary>
        /// The screen sets this after adding the filter options (the control never clears it). With ZapisFiltrow,
        /// setting it to true restores the saved filter choices.
        /// </summary>
        public bool FiltryWczytane
        {
            get => wczytane;
            set
            {
                bool zmiana = value && !wczytane;
                wczytane = value;
                if (zmiana && ZapisFiltrow)
                    PrzywrocFiltry();
            }
        }

        /// <summary>True when the last ZaladujDane finished without an exception.</summary>
        public bool WorkerReady { get; private set; }

        /// <summary>The table set by the ZaladujDane handler.</summary>
        public DataTable Tabela { get; set; }

        /// <summary>
        /// Raises ZaladujDane and waits for it to end. An exception in the handler leaves WorkerReady false and
        /// Tabela null.
        /// </summary>
        public void WywolajZaladujDane()
        {
            WorkerReady = false;
            try
            {
                ZaladujDane?.Invoke(this, EventArgs.Empty);
                WorkerReady = true;
            }
            catch (Exception)
            {
                Tabela = null;
            }
        }

        void WywolajZaladujListe()
        {
            Cursor kursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try { ZaladujListe?.Invoke(this, EventArgs.Empty); }
            finally { Cursor.Current = kursor; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode && !FiltryWczytane)
                WywolajZaladujListe();
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
            Kontrolki.OtworzWiki(HasloWiki);
            hevent.Handled = true;
        }

        void UlozWiersze()
        {
            wiersze.Controls.Clear();
            if (zamien)
                wiersze.Controls.AddRange(new Control[] { wierszDaty, wiersz1, wiersz2 });
            else
                wiersze.Controls.AddRange(new Control[] { wiersz1, wierszDaty, wiersz2 });
            // The filter caption starts the first row.
            FlowLayoutPanel pierwszy = (FlowLayoutPanel)wiersze.Controls[0];
            pierwszy.Controls.Add(napisFiltrow);
            pierwszy.Controls.SetChildIndex(napisFiltrow, 0);
        }

        // ---- columns ----

        /// <summary>Hides columns so that restoring the layout does not show them.</summary>
        public void UkryjCalkowicieKolumny(params int[] kolumny)
        {
            foreach (GridColumn k in Kolumny(kolumny))
            {
                k.Visible = false;
                ukryte.Add(k.FieldName);
            }
        }

        /// <summary>
        /// Links columns to bar filters (paired by position). Such a column is filtered with the bar filter, not
        /// in the list, and a double click on a value in the column sets the bar filter to that value.
        /// </summary>
        public void WylaczFiltry(int[] kolumny, params adFiltr[] filtry)
        {
            for (int i = 0; i < kolumny.Length && i < filtry.Length; i++)
                filtryKolumn[GridView.Columns[kolumny[i]].FieldName] = filtry[i];
        }

        public void UstawTypDecimal(params int[] kolumny) => Format(kolumny, FormatType.Numeric, "#,##0.###");

        public void UstawTypDaty(params int[] kolumny) => Format(kolumny, FormatType.DateTime, "yyyy-MM-dd");

        /// <summary>Columns drawn as links (blue, underlined).</summary>
        public void PodlinkujKolumny(params int[] kolumny) => Styl(kolumny, FontStyle.Underline);

        /// <summary>Columns with a document number (bold; Ctrl + double click opens the document in the screen).</summary>
        public void UstawTypDokumentu(params int[] kolumny) => Styl(kolumny, FontStyle.Bold);

        void Styl(int[] kolumny, FontStyle styl)
        {
            foreach (GridColumn k in Kolumny(kolumny))
                styleKolumn[k.FieldName] = (styleKolumn.TryGetValue(k.FieldName, out FontStyle s) ? s : FontStyle.Regular) | styl;
        }

        /// <summary>Draws the cell text of the styled columns (link, document).</summary>
        void RysujStyl(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Handled || e.Column == null || !styleKolumn.TryGetValue(e.Column.FieldName, out FontStyle styl))
                return;
            using (var f = new Font(GridView.Appearance.Row.Font ?? DefaultFont, styl))
                TextRenderer.DrawText(e.Graphics, e.DisplayText, f, e.Bounds, (styl & FontStyle.Underline) != 0 ? Color.RoyalBlue : GridControl.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }

        IEnumerable<GridColumn> Kolumny(int[] kolumny) => kolumny.Where(i => i >= 0 && i < GridView.Columns.Count).Select(i => GridView.Columns[i]);

        void Format(int[] kolumny, FormatType typ, string wzor)
        {
            foreach (GridColumn k in Kolumny(kolumny))
            {
                k.DisplayFormat.FormatType = typ;
                k.DisplayFormat.FormatString = wzor;
            }
        }

        // ---- rows ----

        /// <summary>The column 0 object of the focused row, or null when there is none.</summary>
        public T WybranyWiersz<T>() where T : class => ObiektWiersza<T>(GridView.FocusedRowHandle);

        /// <summary>The column 0 objects of the selected rows (an empty array when there are none).</summary>
        public T[] WybraneWiersze<T>() where T : class =>
            GridView.GetSelectedRows().Select(ObiektWiersza<T>).Where(o => o != null).ToArray();

        T ObiektWiersza<T>(int wiersz) where T : class => (GridView.GetRow(wiersz) as DataRowView)?.Row[0] as T;

        // ---- column layout ----

        class UkladKolumny
        {
            public string Pole;
            public int Pozycja, Szerokosc;
            public bool Widoczna;
        }

        /// <summary>Remembers the columns' width, order and visibility (by name) when the list has columns.</summary>
        public void ZalpamietajUklad()
        {
            if (GridView.Columns.Count > 0)
                uklad = GridView.Columns.Select(k => new UkladKolumny { Pole = k.FieldName, Pozycja = k.VisibleIndex, Szerokosc = k.Width, Widoczna = k.Visible }).ToList();
        }

        /// <summary>
        /// Restores the remembered layout on the columns with the same names. Without a remembered one it takes
        /// the layout saved with the save button.
        /// </summary>
        public void PrzywrocUklad()
        {
            if (uklad == null)
                uklad = ZapisaneLinie.Where(w => w[0] == "K" && w.Length == 5)
                    .Select(w => new UkladKolumny { Pozycja = int.Parse(w[1]), Szerokosc = int.Parse(w[2]), Widoczna = w[3] == "1", Pole = w[4] }).ToList();
            foreach (UkladKolumny u in uklad.OrderBy(u => u.Pozycja))
            {
                GridColumn k = GridView.Columns[u.Pole];
                if (k == null)
                    continue;
                k.Visible = u.Widoczna && !ukryte.Contains(u.Pole);
                if (!k.Visible)
                    continue;
                k.Width = u.Szerokosc;
                k.VisibleIndex = u.Pozycja;
            }
        }

        /// <summary>Saves the column layout (and, with ZapisFiltrow, the filter choices) permanently.</summary>
        internal void ZapiszUstawienia()
        {
            ZalpamietajUklad();
            var linie = (uklad ?? new List<UkladKolumny>()).Select(u => $"K\t{u.Pozycja}\t{u.Szerokosc}\t{(u.Widoczna ? 1 : 0)}\t{u.Pole}");
            if (ZapisFiltrow)
                linie = linie.Concat(NazwaneFiltry()
                    .Where(f => !Equals(f.Value.WybranaOpcja.Wartosc, adFiltrDaty.adRodzajDaty.Zakres))
                    .Select(f => $"F\t{f.Key}\t{f.Value.WybranaOpcja.Napis}"));
            zapisany = string.Join("\n", linie);
            zapisanyWczytany = true;
            ZapiszUklad(zapisany);
        }

        void PrzywrocFiltry()
        {
            var filtryWgNazwy = NazwaneFiltry().ToDictionary(f => f.Key, f => f.Value);
            foreach (string[] w in ZapisaneLinie.Where(w => w[0] == "F" && w.Length == 3))
                if (filtryWgNazwy.TryGetValue(w[1], out adFiltr f))
                    f.UstawWgNapisu(w[2]);
        }

        IEnumerable<KeyValuePair<string, adFiltr>> NazwaneFiltry() =>
            filtry.Select((f, i) => new KeyValuePair<string, adFiltr>("Filtr" + (i + 1), f))
                .Concat(filtryDaty.Select((f, i) => new KeyValuePair<string, adFiltr>("FiltrDaty" + (i + 1), f)));

        /// <summary>The lines of the saved settings split into fields (read once, when first needed).</summary>
        IEnumerable<string[]> ZapisaneLinie
        {
            get
            {
                if (!zapisanyWczytany)
                {
                    zapisanyWczytany = true;
                    zapisany = WczytajUklad();
                }
                return (zapisany ?? "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(w => w.Split('\t'));
            }
        }

        /// <summary>The saved layout's name: the screen (nearest user control or form), the list and SufixUkladu.</summary>
        protected string KluczUkladu
        {
            get
            {
                Control ekran = Parent;
                while (ekran != null && !(ekran is UserControl) && !(ekran is Form))
                    ekran = ekran.Parent;
                return (ekran?.Name ?? "") + "." + Name + SufixUkladu;
            }
        }

        /// <summary>Reads the saved settings (null when there are none). This list does not store them.</summary>
        protected virtual string WczytajUklad() => null;

        /// <summary>Saves the settings permanently. This list does not store them.</summary>
        protected virtual void ZapiszUklad(string ustawienia)
        {
        }
    }

    /// <summary>The list refresh button. After the reload the focus goes back to the GridControl list.</summary>
    public class adGridButton : Button
    {
        public GridControl GridControl { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            GridControl?.Focus();
        }
    }

    /// <summary>
    /// The button that saves the column layout (and filters) of the Grid list. With Grid null it is the list the button
    /// lies in.
    /// </summary>
    public class adSave : Button
    {
        public adSave()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            new ToolTip().SetToolTip(this, "Zapisz układ listy");
        }

        public adGridScheme Grid { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            adGridScheme lista = Grid;
            for (Control c = Parent; lista == null && c != null; c = c.Parent)
                lista = c as adGridScheme;
            lista?.ZapiszUstawienia();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // Draws a floppy disk.
            var r = new Rectangle(Width / 2 - 7, Height / 2 - 7, 14, 14);
            pevent.Graphics.FillRectangle(Brushes.SteelBlue, r);
            pevent.Graphics.FillRectangle(Brushes.White, r.X + 3, r.Y + 1, 8, 5);
            pevent.Graphics.FillRectangle(Brushes.LightGray, r.X + 3, r.Y + 9, 8, 5);
        }
    }
}
