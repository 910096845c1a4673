// Stand-in for the commercial DevExpress WinForms suite (not served by any registry): the grid
// (DevExpress.XtraGrid). GridControl shows its DataSource (a DataTable) in a plain WinForms
// DataGridView; GridView holds the columns generated from the table, the options and appearances
// the designers set, the row access (GetRow, FocusedRowHandle, GetSelectedRows) and the events
// RowCellClick and CustomDrawCell. A row handle is the row's index in the DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl
    {
        public const int InvalidRowHandle = int.MinValue;

        internal readonly DataGridView Siatka;
        GridView widok;
        object zrodlo;
        int aktualizacje;

        public GridControl()
        {
            Siatka = new SiatkaDanych
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BorderStyle = BorderStyle.None,
                BindingContext = new BindingContext(),
            };
            Controls.Add(Siatka);
            new GridView { GridControl = this };
        }

        /// <summary>The view showing the data; setting GridView.GridControl makes that view the main one.</summary>
        public GridView MainView => widok;

        internal void Podlacz(GridView w)
        {
            if (widok == w)
                return;
            widok?.Odlacz();
            widok = w;
        }

        /// <summary>
        /// The view gets only a DataTable. Any other source, such as a list, reaches ZmienZrodlo as
        /// null, so the grid is left with no rows and no columns are made from it. XtraGrid's
        /// GridControl also binds lists and other data sources.
        /// </summary>
        public object DataSource
        {
            get => zrodlo;
            set
            {
                zrodlo = value;
                widok.ZmienZrodlo(value as DataTable);
            }
        }

        public void BeginUpdate()
        {
            if (aktualizacje++ == 0)
                Siatka.SuspendLayout();
        }

        public void EndUpdate()
        {
            if (aktualizacje == 0 || --aktualizacje > 0)
                return;
            Siatka.ResumeLayout(true);
            Siatka.Invalidate();
        }
    }

    /// <summary>
    /// The DataGridView under the grid, with two things of the grid that Mono's leaves out: Ctrl+click adds a row
    /// to the selection or takes it out (Mono's first moves the current row, which clears the selection), and a
    /// column header dragged onto another header moves its column there.
    /// </summary>
    internal class SiatkaDanych : DataGridView
    {
        static readonly bool NaMono = Type.GetType("Mono.Runtime") != null;
        /// <summary>The header pressed away from its borders, kept until the next press.</summary>
        DataGridViewColumn przeciagana;

        /// <summary>
        /// Moves the column to the given display position, the others keeping their order. Mono's DisplayIndex setter
        /// does not shift the other columns but sorts them again, a tie in no fixed order; so each column of the new
        /// order in turn goes past the last one.
        /// </summary>
        internal static void Przesun(DataGridViewColumn kolumna, int pozycja)
        {
            DataGridView siatka = kolumna.DataGridView;
            var kolejnosc = siatka.Columns.Cast<DataGridViewColumn>().Where(c => c != kolumna).OrderBy(c => c.DisplayIndex).ToList();
            kolejnosc.Insert(Math.Min(pozycja, kolejnosc.Count), kolumna);
            foreach (DataGridViewColumn c in kolejnosc)
                c.DisplayIndex = siatka.Columns.Count - (NaMono ? 0 : 1);
            siatka.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo trafienie = HitTest(e.X, e.Y);
            przeciagana = null;
            // a press on a header away from its borders (those resize the column)
            if (e.Button == MouseButtons.Left && trafienie.Type == DataGridViewHitTestType.ColumnHeader)
            {
                Rectangle r = GetColumnDisplayRectangle(trafienie.ColumnIndex, false);
                if (e.X > r.Left + 4 && e.X < r.Right - 4)
                    przeciagana = Columns[trafienie.ColumnIndex];
            }
            bool ctrl = e.Button == MouseButtons.Left && MultiSelect && (ModifierKeys & Keys.Control) != 0 && trafienie.Type == DataGridViewHitTestType.Cell;
            int[] wybrane = ctrl ? SelectedRows.Cast<DataGridViewRow>().Select(w => w.Index).ToArray() : null;
            base.OnMouseDown(e);
            if (ctrl)
                foreach (DataGridViewRow w in Rows)
                    w.Selected = w.Index == trafienie.RowIndex ? !wybrane.Contains(w.Index) : wybrane.Contains(w.Index);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            HitTestInfo trafienie = HitTest(e.X, e.Y);
            if (przeciagana != null && trafienie.Type == DataGridViewHitTestType.ColumnHeader && trafienie.ColumnIndex != przeciagana.Index)
                Przesun(przeciagana, Columns[trafienie.ColumnIndex].DisplayIndex);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// A header released after a drag does not sort: the click, which Mono's raises before the mouse up and .NET's
        /// after it, falls on the header under the release point, so a press on another header is a drag.
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (przeciagana == null || przeciagana.Index == e.ColumnIndex)
                base.OnColumnHeaderMouseClick(e);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>One grid column, bound by FieldName to a DataTable column; it drives a DataGridView column.</summary>
    public class GridColumn
    {
        internal readonly DataGridViewColumn Kolumna;
        int maks;

        /// <summary>
        /// Columns are made only from DataTable columns, through this internal constructor, and
        /// GridColumnCollection has no public Add. XtraGrid's GridColumn has a public constructor,
        /// and its column collection accepts columns added in code.
        /// </summary>
        internal GridColumn(DataColumn dc)
        {
            Type t = dc.DataType;
            Kolumna = t == typeof(bool) ? new DataGridViewCheckBoxColumn()
                : typeof(Image).IsAssignableFrom(t) ? new DataGridViewImageColumn()
                : (DataGridViewColumn)new DataGridViewTextBoxColumn();
            Kolumna.Name = dc.ColumnName;
            Kolumna.DataPropertyName = dc.ColumnName;
            Kolumna.HeaderText = dc.Caption;
            Kolumna.SortMode = DataGridViewColumnSortMode.Automatic;
            Kolumna.MinimumWidth = 20;
            Kolumna.Tag = this;
            DisplayFormat.Zmieniono = () => Kolumna.DefaultCellStyle.Format = DisplayFormat.FormatType == FormatType.None ? "" : DisplayFormat.FormatString;
            AppearanceCell.Zmieniono = () =>
            {
                var s = Kolumna.DefaultCellStyle;
                if (AppearanceCell.Font != null) s.Font = AppearanceCell.Font;
                if (!AppearanceCell.ForeColor.IsEmpty) s.ForeColor = AppearanceCell.ForeColor;
                if (!AppearanceCell.BackColor.IsEmpty) s.BackColor = AppearanceCell.BackColor;
            };
        }

        public string FieldName => Kolumna.DataPropertyName;
        public bool Visible { get => Kolumna.Visible; set => Kolumna.Visible = value; }

        /// <summary>Position among the columns (display order); -1 when the column is hidden.</summary>
        public int VisibleIndex
        {
            get => Kolumna.Visible ? Kolumna.DisplayIndex : -1;
            set
            {
                Kolumna.Visible = value >= 0;
                if (value < 0 || Kolumna.DataGridView == null)
                    return;
                SiatkaDanych.Przesun(Kolumna, value);
            }
        }

        public int Width { get => Kolumna.Width; set => Kolumna.Width = Ogranicz(value); }
        public int MinWidth { get => Kolumna.MinimumWidth; set { Kolumna.MinimumWidth = Math.Max(2, value); Stala(); } }
        public int MaxWidth { get => maks; set { maks = value; Kolumna.Width = Ogranicz(Kolumna.Width); Stala(); } }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        internal int Ogranicz(int w) => maks > 0 && w > maks ? maks : w;

        /// <summary>A column whose minimum reaches its maximum keeps that width: it cannot be resized.</summary>
        void Stala()
        {
            if (maks > 0 && Kolumna.MinimumWidth >= maks)
            {
                Kolumna.Resizable = DataGridViewTriState.False;
                Kolumna.Width = maks;
            }
        }
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        readonly List<GridColumn> kolumny = new List<GridColumn>();
        readonly GridView widok;
        internal GridColumnCollection(GridView widok) => this.widok = widok;

        public int Count => kolumny.Count;
        public GridColumn this[int index] => kolumny[index];
        public GridColumn this[string fieldName] => kolumny.FirstOrDefault(k => k.FieldName == fieldName);

        public void Clear()
        {
            kolumny.Clear();
            widok.Siatka?.Columns.Clear();
        }

        internal void Dodaj(GridColumn k)
        {
            kolumny.Add(k);
            widok.Siatka?.Columns.Add(k.Kolumna);
        }

        public IEnumerator<GridColumn> GetEnumerator() => kolumny.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// Only Never is declared, and the view never shows a filter panel whatever this option holds.
    /// XtraGrid's enum also has Default and ShowAlways.
    /// </summary>
    public enum ShowFilterPanelMode { Never }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    /// <summary>Painting of one data cell; Handled = true means the handler painted it and the grid paints nothing more.</summary>
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        internal RowCellCustomDrawEventArgs(Graphics g, Rectangle bounds, GridColumn column, int rowHandle, string displayText)
        {
            Graphics = g;
            Bounds = bounds;
            Column = column;
            RowHandle = rowHandle;
            DisplayText = displayText;
        }

        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public GridColumn Column { get; }
        public int RowHandle { get; }
        public string DisplayText { get; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);

    public class RowCellClickEventArgs : MouseEventArgs
    {
        internal RowCellClickEventArgs(MouseEventArgs e, int clicks, GridColumn column, int rowHandle, object cellValue)
            : base(e.Button, clicks, e.X, e.Y, e.Delta)
        {
            Column = column;
            RowHandle = rowHandle;
            CellValue = cellValue;
        }

        public GridColumn Column { get; }
        public int RowHandle { get; }
        public object CellValue { get; }
    }

    public class GridOptionsBehavior
    {
        internal Action Zmieniono;
        DefaultBoolean dodawanie = DefaultBoolean.Default, usuwanie = DefaultBoolean.Default;
        bool edycja = true, tylkoOdczyt;
        public DefaultBoolean AllowAddRows { get => dodawanie; set { dodawanie = value; Zmieniono?.Invoke(); } }
        public DefaultBoolean AllowDeleteRows { get => usuwanie; set { usuwanie = value; Zmieniono?.Invoke(); } }
        public bool Editable { get => edycja; set { edycja = value; Zmieniono?.Invoke(); } }
        public bool ReadOnly { get => tylkoOdczyt; set { tylkoOdczyt = value; Zmieniono?.Invoke(); } }
    }

    /// <summary>
    /// AllowQuickHideColumns is stored but never read, so dragging a header off the grid never
    /// hides its column here. In XtraGrid this option enables that gesture.
    /// </summary>
    public class GridOptionsCustomization
    {
        public bool AllowQuickHideColumns { get; set; } = true;
    }

    /// <summary>
    /// FindMode is stored but never read, and this grid has no find panel or search. In XtraGrid
    /// these options drive the find panel.
    /// </summary>
    public class GridOptionsFind
    {
        public FindMode FindMode { get; set; }
    }

    public class GridOptionsSelection
    {
        internal Action Zmieniono;
        bool wiele;
        public bool MultiSelect { get => wiele; set { wiele = value; Zmieniono?.Invoke(); } }
    }

    public class GridOptionsView
    {
        internal Action Zmieniono;
        bool parzyste, nieparzyste;
        public bool EnableAppearanceEvenRow { get => parzyste; set { parzyste = value; Zmieniono?.Invoke(); } }
        public bool EnableAppearanceOddRow { get => nieparzyste; set { nieparzyste = value; Zmieniono?.Invoke(); } }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        /// <summary>
        /// ShowFooter and ShowGroupPanel are stored but never read, so this grid shows neither a
        /// footer nor a group panel. In XtraGrid ShowGroupPanel defaults to true and shows the
        /// panel above the headers.
        /// </summary>
        public bool ShowFooter { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
    }

    /// <summary>The appearance of each painted element of the grid.</summary>
    public class GridViewAppearances
    {
        /// <summary>
        /// Zastosuj reads only Empty, Row, SelectedRow, FocusedRow, OddRow, EvenRow, HorzLine,
        /// VertLine and HeaderPanel. Setting any other appearance only triggers Zastosuj again and
        /// has no visible effect, whereas XtraGrid paints each of these elements with its own
        /// appearance.
        /// </summary>
        public AppearanceObject ColumnFilterButton { get; } = new AppearanceObject();
        public AppearanceObject ColumnFilterButtonActive { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject FilterCloseButton { get; } = new AppearanceObject();
        public AppearanceObject FilterPanel { get; } = new AppearanceObject();
        public AppearanceObject FixedLine { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupButton { get; } = new AppearanceObject();
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject RowSeparator { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();

        internal void Obserwuj(Action zmiana)
        {
            foreach (var p in typeof(GridViewAppearances).GetProperties())
                ((AppearanceObject)p.GetValue(this)).Zmieniono = zmiana;
        }
    }

    /// <summary>
    /// The view of a GridControl: columns, options, appearances, rows and events. It works on the
    /// DataGridView of the GridControl it is attached to.
    /// </summary>
    public class GridView : Component, ISupportInitialize
    {
        GridControl kontrolka;
        int wysokoscNaglowka = -1;
        bool inicjalizacja;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            Appearance.Obserwuj(Zastosuj);
            OptionsBehavior.Zmieniono = OptionsSelection.Zmieniono = OptionsView.Zmieniono = Zastosuj;
        }

        internal DataGridView Siatka => kontrolka?.Siatka;

        public string Name { get; set; }
        /// <summary>
        /// PaintStyleName is stored but never read, so it does not change how this grid is painted.
        /// In XtraGrid it selects the view's paint style.
        /// </summary>
        public string PaintStyleName { get; set; }
        public GridColumnCollection Columns { get; }
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event RowCellClickEventHandler RowCellClick;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        /// <summary>Raised after the grid's DataSource changed and the columns were made.</summary>
        public event EventHandler DataSourceChanged;

        public GridControl GridControl
        {
            get => kontrolka;
            set
            {
                if (kontrolka == value)
                    return;
                Odlacz();
                kontrolka = value;
                if (kontrolka == null)
                    return;
                kontrolka.Podlacz(this);
                var s = kontrolka.Siatka;
                s.Columns.Clear();
                foreach (var k in Columns)
                    s.Columns.Add(k.Kolumna);
                s.CellMouseClick += Siatka_CellMouseClick;
                s.CellMouseDoubleClick += Siatka_CellMouseDoubleClick;
                s.CellPainting += Siatka_CellPainting;
                s.ColumnWidthChanged += Siatka_ColumnWidthChanged;
                Zastosuj();
            }
        }

        internal void Odlacz()
        {
            var s = Siatka;
            if (s == null)
                return;
            s.CellMouseClick -= Siatka_CellMouseClick;
            s.CellMouseDoubleClick -= Siatka_CellMouseDoubleClick;
            s.CellPainting -= Siatka_CellPainting;
            s.ColumnWidthChanged -= Siatka_ColumnWidthChanged;
            kontrolka = null;
        }

        /// <summary>Height of the column header row in pixels; -1 sizes it to the captions.</summary>
        public int ColumnPanelRowHeight
        {
            get => wysokoscNaglowka;
            set { wysokoscNaglowka = value; Zastosuj(); }
        }

        public int RowCount => Siatka?.Rows.Count ?? 0;

        public int FocusedRowHandle
        {
            get => Siatka?.CurrentCell?.RowIndex ?? GridControl.InvalidRowHandle;
            set
            {
                var s = Siatka;
                if (s == null || value < 0 || value >= s.Rows.Count)
                    return;
                var k = s.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
                if (k == null)
                    return;
                s.CurrentCell = s.Rows[value].Cells[k.Index];
                s.ClearSelection();
                s.Rows[value].Selected = true;
                s.Invalidate();
            }
        }

        /// <summary>The row's data object: the DataRowView of a DataTable source; null for an invalid handle.</summary>
        public object GetRow(int rowHandle)
        {
            var s = Siatka;
            if (s == null || rowHandle < 0 || rowHandle >= s.Rows.Count)
                return null;
            return s.Rows[rowHandle].DataBoundItem;
        }

        /// <summary>Handles of the selected rows in row order (the focused row when nothing is selected).</summary>
        public int[] GetSelectedRows()
        {
            var s = Siatka;
            if (s == null)
                return new int[0];
            int[] wybrane = s.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
            if (wybrane.Length == 0 && s.CurrentCell != null)
                wybrane = new[] { s.CurrentCell.RowIndex };
            return wybrane;
        }

        internal void ZmienZrodlo(DataTable tabela)
        {
            var s = Siatka;
            s.DataSource = null;
            if (tabela != null)
            {
                if (Columns.Count == 0)
                    foreach (DataColumn dc in tabela.Columns)
                        Columns.Dodaj(new GridColumn(dc));
                s.DataSource = tabela;
            }
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Copies the options and the appearances onto the DataGridView.</summary>
        void Zastosuj()
        {
            var s = Siatka;
            if (s == null || inicjalizacja)
                return;
            bool edycja = OptionsBehavior.Editable && !OptionsBehavior.ReadOnly;
            s.ReadOnly = !edycja;
            s.AllowUserToAddRows = edycja && OptionsBehavior.AllowAddRows == DefaultBoolean.True;
            s.AllowUserToDeleteRows = edycja && OptionsBehavior.AllowDeleteRows != DefaultBoolean.False;
            s.MultiSelect = OptionsSelection.MultiSelect;

            var a = Appearance;
            if (!a.Empty.BackColor.IsEmpty) s.BackgroundColor = a.Empty.BackColor;
            Styl(s.DefaultCellStyle, a.Row);
            var zaznaczenie = a.SelectedRow.BackColor.IsEmpty ? a.FocusedRow : a.SelectedRow;
            if (!zaznaczenie.BackColor.IsEmpty) s.DefaultCellStyle.SelectionBackColor = zaznaczenie.BackColor;
            if (!zaznaczenie.ForeColor.IsEmpty) s.DefaultCellStyle.SelectionForeColor = zaznaczenie.ForeColor;
            // The first row (handle 0) is odd, the second even; DataGridView's alternating rows are the even ones.
            s.RowsDefaultCellStyle = new DataGridViewCellStyle();
            s.AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle();
            if (OptionsView.EnableAppearanceOddRow) Styl(s.RowsDefaultCellStyle, a.OddRow);
            if (OptionsView.EnableAppearanceEvenRow) Styl(s.AlternatingRowsDefaultCellStyle, a.EvenRow);
            Color linia = a.HorzLine.BackColor.IsEmpty ? a.VertLine.BackColor : a.HorzLine.BackColor;
            if (!linia.IsEmpty) s.GridColor = linia;

            var h = a.HeaderPanel;
            s.EnableHeadersVisualStyles = h.BackColor.IsEmpty && h.ForeColor.IsEmpty;
            Styl(s.ColumnHeadersDefaultCellStyle, h);
            s.ColumnHeadersDefaultCellStyle.WrapMode = h.TextOptions.WordWrap == WordWrap.Wrap ? DataGridViewTriState.True : DataGridViewTriState.False;
            if (wysokoscNaglowka > 0)
            {
                s.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                s.ColumnHeadersHeight = wysokoscNaglowka;
            }
            else
                s.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        static void Styl(DataGridViewCellStyle styl, AppearanceObject a)
        {
            if (!a.BackColor.IsEmpty) styl.BackColor = a.BackColor;
            if (!a.ForeColor.IsEmpty) styl.ForeColor = a.ForeColor;
            if (a.Font != null) styl.Font = a.Font;
        }

        GridColumn Kolumna(int indeks) => indeks >= 0 ? Siatka.Columns[indeks].Tag as GridColumn : null;

        void Siatka_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e) => Klik(e, 1);
        void Siatka_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) => Klik(e, 2);

        void Klik(DataGridViewCellMouseEventArgs e, int klikniecia)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            RowCellClick?.Invoke(this, new RowCellClickEventArgs(e, klikniecia, Kolumna(e.ColumnIndex), e.RowIndex, Siatka.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
        }

        void Siatka_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            // Mono's cells paint the selection only for a selected cell, not for a cell of a selected row.
            if ((e.State & DataGridViewElementStates.Selected) != 0)
            {
                e.CellStyle.BackColor = e.CellStyle.SelectionBackColor;
                e.CellStyle.ForeColor = e.CellStyle.SelectionForeColor;
            }
            if (CustomDrawCell == null)
                return;
            e.PaintBackground(e.ClipBounds, false);
            var arg = new RowCellCustomDrawEventArgs(e.Graphics, e.CellBounds, Kolumna(e.ColumnIndex), e.RowIndex, Convert.ToString(e.FormattedValue));
            CustomDrawCell(this, arg);
            if (!arg.Handled)
                e.PaintContent(e.ClipBounds);
            e.Handled = true;
        }

        void Siatka_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column.Tag is GridColumn k && k.Ogranicz(e.Column.Width) != e.Column.Width)
                e.Column.Width = k.Ogranicz(e.Column.Width);
        }

        public void BeginInit() => inicjalizacja = true;

        public void EndInit()
        {
            inicjalizacja = false;
            Zastosuj();
        }
    }
}
