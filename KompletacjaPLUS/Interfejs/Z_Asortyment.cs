/*
 * Shows goods from the ERP database in a filterable grid and runs assembly, editing and printing
 * actions on the selected entries. The grid's list handler, adGridScheme1_ZaladujListe, fills the
 * filter choices on its first call only and then asks the grid to load data.
 * adGridScheme1_ZaladujDane fetches goods with stock for the current filter values, builds a
 * DataTable and stores it in adGridScheme1.Tabela, which the list handler then binds and formats.
 * Each row carries the ITowarERP object in a hidden first column, and the button and menu handlers
 * read the selection back as ITowarERP, most of them reloading the list once their dialog closes.
 */
using adBazaERP;
using adBazaERP.Encje;
using adBazaGTv2;
using adKontrolki.GridScheme;
using adKontrolki.Okna;
using DevExpress.Printing;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraReports.UI;
using MontazystaGTv2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace KompletacjaPLUS.Interfejs
{
    public partial class Z_Asortyment : UserControl
    {
        /// <summary>
        /// Buffer built over Program.BazaGT; its caches are emptied at the start of every list
        /// reload.
        /// </summary>
        private IBufforERP buffor;
        /// <summary>
        /// Names of the eight custom goods fields, fetched inside the first-time filter setup;
        /// while it is null, no custom-field columns are added and the header height is left
        /// unchanged.
        /// </summary>
        private ITowarParametrERP tp;

        /// <summary>
        /// The drop-down menus are built after InitializeComponent because the buttons they attach
        /// to are created there.
        /// </summary>
        public Z_Asortyment()
        {
            InitializeComponent();
            buffor = new _BufforGT(Program.BazaGT);
            DevExpress.Utils.Menu.DXPopupMenu m1 = new DevExpress.Utils.Menu.DXPopupMenu();            
            m1.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("&Dodaj", this.f_dodaj_Click, Properties.Resources.add));
            // The convert entry is offered only when the configured ERP is not Nexo; the add entry
            // is always present.
            if (Ustawienia.Handler.RodzajERP != RodzajERP.Nexo)
                m1.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("&Zamień towar na komplet", this.f_zamien_Click, Properties.Resources.Business_Package_icon1));            
            // A plain click on this button edits the selected good through f_dodajEdytuj_Click;
            // the drop-down holds the add and convert actions.
            this.f_dodajEdytuj.DropDownControl = m1;
            DevExpress.Utils.Menu.DXPopupMenu m2 = new DevExpress.Utils.Menu.DXPopupMenu();            
            m2.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("&Gdzie jest składnikiem", this.f_gdzieJestSkladnikiem_Click, Properties.Resources.zaleznosci32));
            m2.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("&Drzewo kompletu", this.f_drzewoKompletu_Click, Properties.Resources.zaleznosci32));
            m2.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("&Drukuj kartę produkcyjną", this.f_drukujKarte_Click, Properties.Resources.Very_Basic_Print32));
            // A plain click opens the information view; the drop-down holds the component lookup,
            // set tree and print actions.
            this.f_informator2.DropDownControl = m2;
        }

        private void adGridScheme1_GridView_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {

        }

        /// <summary>
        /// Public, and called with null arguments by the action handlers after their dialogs close.
        /// It clears the buffers, sets up the filters on first use, triggers the data load, and
        /// then rebinds and formats the grid between ZalpamietajUklad and PrzywrocUklad.
        /// </summary>
        public void adGridScheme1_ZaladujListe(object sender, EventArgs e)
        {
            buffor.WyczyscBufory();

            string err = "";
            // FiltryWczytane guards this block so that options are added to the filters only once
            // for this control.
            if (!adGridScheme1.FiltryWczytane)
            {
                // The "(dowolny)" choice carries RodzajTowaruERP.Nieznany, while Komplet is
                // selected and made the default option, so the list opens filtered to sets.
                adGridScheme1.Filtr1.NapisDefault = "(dowolny)";
                adGridScheme1.Filtr1.WartoscDefault = RodzajTowaruERP.Nieznany;
                adGridScheme1.Filtr1.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("towar lub komplet", RodzajTowaruERP.TowarLubKomplet));
                adGridScheme1.Filtr1.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("towar", RodzajTowaruERP.Towar));
                adGridScheme1.Filtr1.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("usługa", RodzajTowaruERP.Usługa));
                adGridScheme1.Filtr1.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("opakowanie", RodzajTowaruERP.Opakowanie));
                adGridScheme1.Filtr1.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("komplet", RodzajTowaruERP.Komplet));
                adGridScheme1.Filtr1.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("surowiec", RodzajTowaruERP.Surowiec));
                adGridScheme1.Filtr1.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("komplet najwyższego poziomu", RodzajTowaruERP.KompletNajwyzszegoPoziomu));
                adGridScheme1.Filtr1.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("komplet najniższego poziomu", RodzajTowaruERP.KompletNajnizszegoPoziomu));
                adGridScheme1.Filtr1.UstawWartoscEquals(RodzajTowaruERP.Komplet, true);
                adGridScheme1.Filtr1.OpcjaDomyslna = adGridScheme1.Filtr1.WybranaOpcja;

                IGrupaTowaruERP[] grupy;
                // If the fetch fails, the group filter gets no options, err is not shown, and
                // setup continues with the next filter.
                if (Program.BazaGT.GrupyTowarow.PobierzGrupyTowarow(out grupy, out err))
                {
                    adGridScheme1.Filtr2.NapisDefault = "(dowolnej)";
                    adGridScheme1.Filtr2.WartoscDefault = null;
                    foreach (IGrupaTowaruERP g in grupy.OrderBy(g => g.Nazwa))
                    {
                        FiltrOpcja fo = new FiltrOpcja(g.ToString(), g);
                        adGridScheme1.Filtr2.DodajOpcje(fo);
                    }
                    if (grupy.Any())
                    {
                        // The default group is the one with the lowest Id, not the first by name:
                        // with groups B (Id 1) and A (Id 2), A is listed first but B is selected.
                        adGridScheme1.Filtr2.UstawWartoscEquals(grupy.OrderBy(x => x.Id).First(), true);
                        adGridScheme1.Filtr2.OpcjaDomyslna = adGridScheme1.Filtr2.WybranaOpcja;
                    }
                }

                ICechaTowaruERP[] cechy;
                // Features get options but no preselected value, so this filter starts at
                // "(dowolną)".
                if (Program.BazaGT.CechyTowaru.PobierzCechyTowarow(out cechy, out err))
                {
                    adGridScheme1.Filtr3.NapisDefault = "(dowolną)";
                    adGridScheme1.Filtr3.WartoscDefault = null;
                    foreach (ICechaTowaruERP c in cechy.OrderBy(c => c.Nazwa))
                    {
                        FiltrOpcja fo = new FiltrOpcja(c.ToString(), c);
                        adGridScheme1.Filtr3.DodajOpcje(fo);
                    }
                }

                IMagazynERP[] magazyny;
                if (Program.BazaGT.Magazyny.PobierzMagazyny(out magazyny, out err))
                {
                    adGridScheme1.Filtr4.NapisDefault = "(suma)";
                    adGridScheme1.Filtr4.WartoscDefault = null;
                    foreach (IMagazynERP c in magazyny.OrderBy(c => c.Nazwa))
                    {
                        // Options are labelled "Symbol - Nazwa" and sorted by name; as with
                        // groups, the warehouse with the lowest Id becomes the default.
                        FiltrOpcja fo = new FiltrOpcja(c.Symbol + " - " + c.Nazwa, c);
                        adGridScheme1.Filtr4.DodajOpcje(fo);
                    }
                    if (magazyny.Any())
                    {
                        adGridScheme1.Filtr4.UstawWartoscEquals(magazyny.OrderBy(x => x.Id).First(), true);
                        adGridScheme1.Filtr4.OpcjaDomyslna = adGridScheme1.Filtr4.WybranaOpcja;
                    }
                }

                adGridScheme1.Filtr5.NapisDefault = "(dowolny)";
                adGridScheme1.Filtr5.WartoscDefault = null;
                // The values 1, 2 and 3 are matched in adGridScheme1_ZaladujDane as stock below,
                // equal to, and above the minimum.
                adGridScheme1.Filtr5.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("poniżej minimalnego", 1));
                adGridScheme1.Filtr5.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("równy minimalnemu", 2));
                adGridScheme1.Filtr5.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("powyżej minimalnego", 3));
                // No Filtr5 value is set in this block, so the default option takes whatever is
                // selected at this point.
                adGridScheme1.Filtr5.OpcjaDomyslna = adGridScheme1.Filtr5.WybranaOpcja;

                // Fetched only inside this first-time block; if the fetch fails, tp stays null and
                // the grid gets no custom-field columns.
                if (tp == null)
                    Program.BazaGT.TowarParametry.PobierzParametr(out tp, out err, 1);

                adGridScheme1.FiltryWczytane = true;
            }
            adGridScheme1.ZalpamietajUklad();
            // The ZaladujDane handler of this control fills Tabela; the binding below uses it only
            // when WorkerReady is true.
            adGridScheme1.WywolajZaladujDane();
            // Column headers get a height of 40 when any custom field has a name, because those
            // columns carry long "Pole własne N: name" titles and the header text is set to wrap.
            if (tp != null && (tp.NazwaPole1.Length > 0 || tp.NazwaPole2.Length > 0 || tp.NazwaPole3.Length > 0 || tp.NazwaPole4.Length > 0 ||
                tp.NazwaPole5.Length > 0 || tp.NazwaPole6.Length > 0 || tp.NazwaPole7.Length > 0 || tp.NazwaPole8.Length > 0))
                adGridScheme1.GridView.ColumnPanelRowHeight = 40;
            // Clearing the columns and the source first lets the grid build its columns again from
            // the new table, whose set of custom-field columns may differ from the previous one.
            adGridScheme1.GridControl.BeginUpdate();
            adGridScheme1.GridView.Columns.Clear();
            adGridScheme1.GridControl.DataSource = null;
            // When the load failed (Tabela is null) or the worker is not ready, the grid is left
            // empty.
            if (adGridScheme1.WorkerReady == true && adGridScheme1.Tabela != null)
            {
                adGridScheme1.GridControl.DataSource = adGridScheme1.Tabela;
                // Column 0 is TowarGT, which holds the ITowarERP object itself.
                adGridScheme1.UkryjCalkowicieKolumny(0);
                // Indices 1, 5 and 6 are Rodzaj, Grupa and Cechy, the same properties the first
                // three filters select on.
                adGridScheme1.WylaczFiltry(new int[] { 1, 5, 6 }, adGridScheme1.Filtr1, adGridScheme1.Filtr2, adGridScheme1.Filtr3);
                // Indices 7, 9 and 10 are Stan, Rezerwacja and Stan minimalny; all of these
                // indices follow the column order built in adGridScheme1_ZaladujDane and must
                // change with it.
                adGridScheme1.UstawTypDecimal(7, 9, 10);
            }
            adGridScheme1.GridControl.EndUpdate();
            adGridScheme1.PrzywrocUklad();
        }

        /// <summary>
        /// Builds the table for the current filter values; if the fetch fails, it sets Tabela to
        /// null so the list handler binds nothing.
        /// </summary>
        private void adGridScheme1_ZaladujDane(object sender, EventArgs e)
        {
            // Stays null when the warehouse filter has no value, which is its "(suma)" choice.
            int? magID = null;
            if (adGridScheme1.Filtr4.WybranaOpcja != null && adGridScheme1.Filtr4.WybranaOpcja.Wartosc != null)
                magID = ((IMagazynERP)adGridScheme1.Filtr4.WybranaOpcja.Wartosc).Id;
            ITowarERP[] towary;
            string err;
            // Filtr1's option is read and cast without a null check, unlike Filtr2 and Filtr3,
            // which pass null when nothing is selected.
            if (Program.BazaGT.Towary.PobierzTowaryZeStanami(out towary, out err,
                null, (RodzajTowaruERP)adGridScheme1.Filtr1.WybranaOpcja.Wartosc,
                adGridScheme1.Filtr2.WybranaOpcja == null ? null : (IGrupaTowaruERP)adGridScheme1.Filtr2.WybranaOpcja.Wartosc,
                adGridScheme1.Filtr3.WybranaOpcja == null ? null : (ICechaTowaruERP)adGridScheme1.Filtr3.WybranaOpcja.Wartosc,
                null,
                magID))
            {
                DataTable tabela = new DataTable();
                tabela.Columns.Add("TowarGT", typeof(ITowarERP));
                tabela.Columns.Add("Rodzaj", typeof(string));
                tabela.Columns.Add("Symbol");
                tabela.Columns.Add("Nazwa");
                tabela.Columns.Add("Opis");
                tabela.Columns.Add("Grupa");
                tabela.Columns.Add("Cechy");
                tabela.Columns.Add("Stan", typeof(decimal));
                tabela.Columns.Add("Jm");
                tabela.Columns.Add("Rezerwacja", typeof(decimal));
                tabela.Columns.Add("Stan minimalny", typeof(decimal));
                tabela.Columns.Add("Dostawca");
                tabela.Columns.Add("Dni dostawy", typeof(int));
                tabela.Columns.Add("Uwagi");
                // Custom-field columns are added only for named fields and titled "Pole własne N:
                // " plus the name; the rows below look them up by the same title.
                if (tp != null && tp.NazwaPole1.Length > 0)
                    tabela.Columns.Add("Pole własne 1: " + tp.NazwaPole1);
                if (tp != null && tp.NazwaPole2.Length > 0)
                    tabela.Columns.Add("Pole własne 2: " + tp.NazwaPole2);
                if (tp != null && tp.NazwaPole3.Length > 0)
                    tabela.Columns.Add("Pole własne 3: " + tp.NazwaPole3);
                if (tp != null && tp.NazwaPole4.Length > 0)
                    tabela.Columns.Add("Pole własne 4: " + tp.NazwaPole4);
                if (tp != null && tp.NazwaPole5.Length > 0)
                    tabela.Columns.Add("Pole własne 5: " + tp.NazwaPole5);
                if (tp != null && tp.NazwaPole6.Length > 0)
                    tabela.Columns.Add("Pole własne 6: " + tp.NazwaPole6);
                if (tp != null && tp.NazwaPole7.Length > 0)
                    tabela.Columns.Add("Pole własne 7: " + tp.NazwaPole7);
                if (tp != null && tp.NazwaPole8.Length > 0)
                    tabela.Columns.Add("Pole własne 8: " + tp.NazwaPole8);

                // Goods are added in order of name.
                foreach (ITowarERP tow in towary.OrderBy(o => o.Nazwa))
                {
                    // When any stock-level option is chosen, goods whose minimum stock is 0 are
                    // dropped first, so options 1 to 3 compare only goods that have a minimum set.
                    if (adGridScheme1.Filtr5.WybranaOpcja != null && adGridScheme1.Filtr5.WybranaOpcja.Wartosc != null)
                        if (tow.StanMin == 0)
                            continue;
                    // The stock compared is the sum over all StanyMagazynowe when no warehouse is
                    // chosen, otherwise only the entries of the chosen warehouse. Example: stocks
                    // of 3 and 4 in two warehouses with StanMin 5 sum to 7, so option 1 skips the
                    // good and option 3 keeps it; choosing the warehouse holding 3 makes option 1
                    // keep it.
                    if (adGridScheme1.Filtr5.WybranaOpcja != null && adGridScheme1.Filtr5.WybranaOpcja.Wartosc != null && (int?)adGridScheme1.Filtr5.WybranaOpcja.Wartosc == 1)
                        if ((adGridScheme1.Filtr4.WybranaOpcja == null || adGridScheme1.Filtr4.WybranaOpcja.Wartosc == null ?
                            tow.StanyMagazynowe.Sum(s => s.Stan) :
                            tow.StanyMagazynowe.Where(s => s.Magazyn_Id == ((IMagazynERP)adGridScheme1.Filtr4.WybranaOpcja.Wartosc).Id).Sum(s => s.Stan)) >= tow.StanMin)
                            continue;
                    // Option 2 keeps only goods whose stock equals the minimum exactly.
                    if (adGridScheme1.Filtr5.WybranaOpcja != null && adGridScheme1.Filtr5.WybranaOpcja.Wartosc != null && (int?)adGridScheme1.Filtr5.WybranaOpcja.Wartosc == 2)
                        if ((adGridScheme1.Filtr4.WybranaOpcja == null || adGridScheme1.Filtr4.WybranaOpcja.Wartosc == null ?
                             tow.StanyMagazynowe.Sum(s => s.Stan) :
                             tow.StanyMagazynowe.Where(s => s.Magazyn_Id == ((IMagazynERP)adGridScheme1.Filtr4.WybranaOpcja.Wartosc).Id).Sum(s => s.Stan)) != tow.StanMin)
                            continue;
                    // Option 3 keeps only goods whose stock is strictly above the minimum.
                    if (adGridScheme1.Filtr5.WybranaOpcja != null && adGridScheme1.Filtr5.WybranaOpcja.Wartosc != null && (int?)adGridScheme1.Filtr5.WybranaOpcja.Wartosc == 3)
                        if ((adGridScheme1.Filtr4.WybranaOpcja == null || adGridScheme1.Filtr4.WybranaOpcja.Wartosc == null ?
                             tow.StanyMagazynowe.Sum(s => s.Stan) :
                             tow.StanyMagazynowe.Where(s => s.Magazyn_Id == ((IMagazynERP)adGridScheme1.Filtr4.WybranaOpcja.Wartosc).Id).Sum(s => s.Stan)) <= tow.StanMin)
                            continue;
                    // Values are positional and must follow the column order above. Stan and
                    // Rezerwacja use the same warehouse rule as the stock filter, and a missing
                    // group or supplier address is shown as "---".
                    tabela.Rows.Add(new object[]{
                        tow,
                        tow.Rodzaj.ToString(),
                        tow.Symbol,
                        tow.Nazwa,
                        tow.Opis,
                        tow.GrupaTowaru == null ? "---" : tow.GrupaTowaru.ToString(),
                        string.Join("; ", tow.Cechy.OrderBy(c => c.CechaTowaru.Nazwa).Select(c => c.CechaTowaru.Nazwa)),
                        adGridScheme1.Filtr4.WybranaOpcja == null || adGridScheme1.Filtr4.WybranaOpcja.Wartosc == null ?
                            tow.StanyMagazynowe.Sum(s => s.Stan) :
                            tow.StanyMagazynowe.Where(s => s.Magazyn_Id == ((IMagazynERP)adGridScheme1.Filtr4.WybranaOpcja.Wartosc).Id).Sum(s => s.Stan),
                        tow.Jm,
                        adGridScheme1.Filtr4.WybranaOpcja == null || adGridScheme1.Filtr4.WybranaOpcja.Wartosc == null ?
                            tow.StanyMagazynowe.Sum(s => s.StanRezerwacji) :
                            tow.StanyMagazynowe.Where(s => s.Magazyn_Id == ((IMagazynERP)adGridScheme1.Filtr4.WybranaOpcja.Wartosc).Id).Sum(s => s.StanRezerwacji),
                        tow.StanMin,
                        tow.PodstDostawca == null || tow.PodstDostawca.AdresSiedziby == null ? "---" : tow.PodstDostawca.AdresSiedziby.Nazwa,
                        tow.CzasDostawy,
                        tow.Uwagi,
                    });
                    // Custom fields are written into the row just added, found by the column title
                    // built above.
                    if (tp != null && tp.NazwaPole1.Length > 0)
                        tabela.Rows[tabela.Rows.Count - 1]["Pole własne 1: " + tp.NazwaPole1] = tow.Pole1;
                    if (tp != null && tp.NazwaPole2.Length > 0)
                        tabela.Rows[tabela.Rows.Count - 1]["Pole własne 2: " + tp.NazwaPole2] = tow.Pole2;
                    if (tp != null && tp.NazwaPole3.Length > 0)
                        tabela.Rows[tabela.Rows.Count - 1]["Pole własne 3: " + tp.NazwaPole3] = tow.Pole3;
                    if (tp != null && tp.NazwaPole4.Length > 0)
                        tabela.Rows[tabela.Rows.Count - 1]["Pole własne 4: " + tp.NazwaPole4] = tow.Pole4;
                    if (tp != null && tp.NazwaPole5.Length > 0)
                        tabela.Rows[tabela.Rows.Count - 1]["Pole własne 5: " + tp.NazwaPole5] = tow.Pole5;
                    if (tp != null && tp.NazwaPole6.Length > 0)
                        tabela.Rows[tabela.Rows.Count - 1]["Pole własne 6: " + tp.NazwaPole6] = tow.Pole6;
                    if (tp != null && tp.NazwaPole7.Length > 0)
                        tabela.Rows[tabela.Rows.Count - 1]["Pole własne 7: " + tp.NazwaPole7] = tow.Pole7;
                    if (tp != null && tp.NazwaPole8.Length > 0)
                        tabela.Rows[tabela.Rows.Count - 1]["Pole własne 8: " + tp.NazwaPole8] = tow.Pole8;
                }
                // The list handler reads this table after the data load has finished.
                adGridScheme1.Tabela = tabela;
            }
            else
                adGridScheme1.Tabela = null;
        }

        /// <summary>
        /// The result and err of the information call are not used; the list is reloaded afterwards
        /// even when no row is selected.
        /// </summary>
        private void f_informator_Click(object sender, EventArgs e)
        {
            if (adGridScheme1.WybranyWiersz<ITowarERP>() != null)
            {
                string err;
                KompletacjaPLUS.SferaSubiekt.Sfera.InformatorNaTowarze(out err, adGridScheme1.WybranyWiersz<ITowarERP>().Id, FindForm());
            }
            adGridScheme1_ZaladujListe(null, null);
        }

        private void f_edytuj_Click(object sender, EventArgs e)
        {

        }

        private void f_montuj_Click(object sender, EventArgs e)
        {
            // The selected row is read again through WybranyWiersz at each use.
            if (adGridScheme1.WybranyWiersz<ITowarERP>() != null)
            {
                if (adGridScheme1.WybranyWiersz<ITowarERP>().Rodzaj == RodzajTowaruERP.Komplet)
                {
                    // A value of 0 means no warehouse is chosen in Filtr4, and then
                    // Parametry.Magazyn1Id is used. With "(suma)" selected, assembly uses
                    // Magazyn1Id; with a warehouse of Id 7 selected, it uses 7.
                    int magID = 0;
                    if (adGridScheme1.Filtr4.WybranaOpcja != null && adGridScheme1.Filtr4.WybranaOpcja.Wartosc != null)
                        magID = ((IMagazynERP)adGridScheme1.Filtr4.WybranaOpcja.Wartosc).Id;
                    F_Montaz.PopUp(adGridScheme1.WybranyWiersz<ITowarERP>().Id, magID == 0 ? Ustawienia.Handler.Parametry.Magazyn1Id : magID, null);
                }
                else
                {
                    // Goods that are not sets get only a warning; the list still reloads below.
                    MessageBox.Show("Montowanie dotyczy wyłącznie kompletów", "Nie wybrano kompletu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            adGridScheme1_ZaladujListe(null, null);
        }

        /// <summary>
        /// Cascading assembly of the selected set. Unlike f_montuj_Click, it ignores the warehouse
        /// filter and passes the configured Magazyn11Id and Magazyn22Id, the price level and the
        /// Automatyczny flag. It also passes a connection string rather than the shared database
        /// object.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            if (adGridScheme1.WybranyWiersz<ITowarERP>() != null)
            {
                if (adGridScheme1.WybranyWiersz<ITowarERP>().Rodzaj == RodzajTowaruERP.Komplet)
                {
                    F_Kaskadowy.PopUp(
                        Ustawienia.Handler.UstawieniaBazyGT.ConnectionString,
                        adGridScheme1.WybranyWiersz<ITowarERP>().Id,
                        Ustawienia.Handler.WybranyUzytkownik.Id,
                        Ustawienia.Handler.Parametry.Magazyn11Id,
                        Ustawienia.Handler.Parametry.Magazyn22Id,
                        Ustawienia.Handler.Parametry.PoziomCenyId,
                        Ustawienia.Handler.Parametry.Automatyczny,
                        null);
                }
                else
                {
                    MessageBox.Show("Montowanie dotyczy wyłącznie kompletów", "Nie wybrano kompletu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            adGridScheme1_ZaladujListe(null, null);
        }

        /// <summary>
        /// Creates a new goods record of kind Towar through Sfera; the error text is shown when
        /// creation returns false, and the list reloads either way.
        /// </summary>
        private void f_dodaj_Click(object sender, EventArgs e)
        {
            // Any exception from the add dialog or from reloading the list is shown.
            try
            {
                string err;
                if (!KompletacjaPLUS.SferaSubiekt.Sfera.DodajTowar(out err, RodzajTowaruERP.Towar, FindForm()))
                    MessageBox.Show(err, "Błąd zakładania kartoteki towarowej", MessageBoxButtons.OK, MessageBoxIcon.Error);
                adGridScheme1_ZaladujListe(null, null);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Błąd zakładania kartoteki towarowej", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Lists the sets that use the selected good; the list is not reloaded afterwards.
        /// </summary>
        private void f_gdzieJestSkladnikiem_Click(object sender, EventArgs e)
        {
            if (adGridScheme1.WybranyWiersz<ITowarERP>() != null)
            {
                F_JestSkladnikiem.PopUp(adGridScheme1.WybranyWiersz<ITowarERP>().Id);
            }
        }

        /// <summary>
        /// Edits the selected good through Sfera, with the Sfera error text prefixed in the
        /// message, then reloads the list whether or not a row was selected.
        /// </summary>
        private void f_dodajEdytuj_Click(object sender, EventArgs e)
        {
            if (adGridScheme1.WybranyWiersz<ITowarERP>() != null)
            {
                string err;
                if (!KompletacjaPLUS.SferaSubiekt.Sfera.EdytujTowar(out err, adGridScheme1.WybranyWiersz<ITowarERP>().Id, FindForm()))
                {
                    MessageBox.Show("Błąd Sfery: "+err, "Błąd edycji kartoteki towarowej", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            adGridScheme1_ZaladujListe(null, null);
        }

        private void f_zamien_Click(object sender, EventArgs e)
        {
            // An exception here ends the loop and is shown; goods not yet converted are skipped.
            try
            {
                // Uses every selected row, as the grid allows multi-selection. Only the answer Yes
                // proceeds; No and Cancel both skip to the reload.
                ITowarERP[] towary = adGridScheme1.WybraneWiersze<ITowarERP>();
                if (towary != null && towary.Count() > 0)
                {
                    if (MessageBox.Show("Zamienić wybrane kartoteki towarów na komplety?", "Zamień towar na komplet", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        foreach (ITowarERP t in towary)
                        {
                            string err;
                            // Each good is converted on its own; a failure shows that good's
                            // symbol and name, and the loop moves on to the next good.
                            if (!Montazysta.ZamienTowarNaKomplet(out err, t.Id, Program.BazaGT))
                                MessageBox.Show("Błąd zamiany towaru " + t.Symbol + "-" + t.Nazwa + " w komplet. " + err, "Błąd zamiany towaru na komplet", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                adGridScheme1_ZaladujListe(null, null);
            }
            catch (Exception ex) { MessageBox.Show("Błąd zamiany towaru na komplet. " + ex.Message, "Błąd zamiany towaru na komplet", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void f_drukujKarte_Click(object sender, EventArgs e)
        {
            if (adGridScheme1.WybranyWiersz<ITowarERP>() != null)
            {
                adInputNumericBox InputNumeric = new adInputNumericBox();
                adInputDateBox InputDate = new adInputDateBox();
                // The date dialog opens only after the quantity is confirmed, because && stops at
                // the first non-OK result; the date defaults to today.
                if (InputNumeric.ShowDialog("Produkowana ilość", "Ilość:", 1, 0, 999999, 3, 1) == DialogResult.OK && InputDate.ShowDialog("Termin wykonania", "Termin:", DateTime.Today, null, null) == DialogResult.OK)
                {
                    string err;
                    // Prints with the KartaSmart template and a null printer, so
                    // DrukujKarteProdukcyjna sends the card to the default printer.
                    if (!DrukujKarteProdukcyjna(out err, Properties.Resources.KartaSmart, null, 
                        adGridScheme1.WybranyWiersz<ITowarERP>(), InputNumeric.ResultValue,
                        InputDate.ResultValue.Value,
                        Ustawienia.Handler.WybranyUzytkownik.ToString()))
                    {
                        MessageBox.Show("Błąd wydruku: " + err, "Wydruk karty produkcyjnej", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Loads an XtraReport layout from the template text, fills a KartaProdukcyjnaDOK with the
        /// product and its components scaled to the quantity, binds it and prints. It returns false
        /// with the exception message only when printing fails twice; exceptions from loading the
        /// layout are not caught here.
        /// </summary>
        public bool DrukujKarteProdukcyjna(out string err, string wzor, string drukarka, ITowarERP tw, decimal ilosc, DateTime termin, string drukujacy)
        {
            using (Stream stream = GenerateStreamFromString(wzor))
            {
                XtraReport rapor = XtraReport.FromStream(stream, true);

                // In ProduktIlość, the pattern's literal space leaves a leading space for values
                // under 1000, which Trim removes; the unit is Jm when PrzelicznikJm is 1,
                // otherwise JmPrzelicznika.
                KartaProdukcyjnaDOK data = new KartaProdukcyjnaDOK()
                {
                    DataWydruku = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    PracownikWydruku = drukujacy,
                    Wspolrzedne = "",
                    Termin = "Termin: "+termin.ToString("yyyy-MM-dd"),
                    NumerZKcaly = "",
                    ProduktIlość = string.Format("{0:# ##0.000}", ilosc).Trim() + " "+ (tw.PrzelicznikJm == 1 ? tw.Jm : tw.JmPrzelicznika),
                    ProduktSymbol = tw.Symbol,
                    ProduktNazwa = tw.Nazwa,
                    Klient1 = "",
                    Klient2 = "",
                    Klient3 = "",
                    Klient4 = "",
                    Pozycje = new List<PozycjaKartaProdukcyjnaDOK>()
                };
                // One line is added per entry in tw.Skladniki, numbered "1.", "2." and so on from
                // the count taken before each Add.
                foreach (var sk in tw.Skladniki)
                {
                    // The quantity is sk.Ilosc divided by the set's PrzelicznikJm, times the
                    // printed quantity and the component's PrzelicznikJm: 4 / 2 × 3 × 1 = 6,
                    // printed as "6.000" with the current culture's decimal separator. The set's
                    // factor must be non-zero.
                    data.Pozycje.Add(new PozycjaKartaProdukcyjnaDOK()
                    {
                        LP = (data.Pozycje.Count()+1).ToString()+".",
                        Symbol = sk.SkladnikKompletu.Symbol,
                        Nazwa = sk.SkladnikKompletu.Nazwa,
                        Uwagi = sk.SkladnikKompletu.Uwagi,
                        Ilosc = string.Format("{0:# ##0.000}", (sk.Ilosc / sk.Komplet.PrzelicznikJm) * ilosc * sk.SkladnikKompletu.PrzelicznikJm).Trim(),
                        Jm = sk.SkladnikKompletu.PrzelicznikJm == 1 ? sk.SkladnikKompletu.Jm : sk.SkladnikKompletu.JmPrzelicznika,
                        Lokalizacja = "",
                    });
                }
                // The source first gets the type, which gives the report its field schema, and
                // only afterwards the filled object.
                BindingSource bindingSource = new BindingSource();
                ((System.ComponentModel.ISupportInitialize)(bindingSource)).BeginInit();
                bindingSource.DataSource = typeof(KartaProdukcyjnaDOK);
                rapor.DataSource = bindingSource;
                ((System.ComponentModel.ISupportInitialize)(bindingSource)).EndInit();
                bindingSource.DataSource = data;

                ReportPrintTool pt = new ReportPrintTool(rapor);
                // With the bound of 1, the body runs once; a failed print is retried a single time
                // after a 500 ms pause.
                for (int i = 0; i < 1; i++)
                {
                    try
                    {
                        if (drukarka != null)
                            pt.Print(drukarka);
                        else
                            pt.Print();
                        // Lets the UI process pending messages after the print call.
                        Application.DoEvents();
                        if (i + 1 < 1)
                            Thread.Sleep(500);
                    }
                    catch
                    {
                        Thread.Sleep(500);
                        try
                        {
                            if (drukarka != null)
                                pt.Print(drukarka);
                            else
                                pt.Print();
                            Application.DoEvents();
                            if (i + 1 < 1)
                                Thread.Sleep(500);
                        }
                        catch (Exception e1)
                        {
                            // Only the message of the second failure is returned; the first
                            // exception is discarded.
                            err = e1.Message;
                            return false;
                        }
                    }
                }
                err = "";
                return true;
            }
        }
        /// <summary>
        /// Writes the string through a StreamWriter with its default UTF-8 encoding, flushes it,
        /// and rewinds to position 0 so that reading starts at the beginning. The writer is not
        /// disposed because disposing it would close the stream the caller still reads; the caller
        /// disposes the stream through its using block.
        /// </summary>
        private static Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Shows the set tree for the selected good; any exception is shown in a message box
        /// instead of propagating.
        /// </summary>
        private void f_drzewoKompletu_Click(object sender, EventArgs e)
        {
            try
            {
                if (adGridScheme1.WybranyWiersz<ITowarERP>() != null)
                    F_DrzewoKompletu.PopUp(adGridScheme1.WybranyWiersz<ITowarERP>().Id);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Drzewo kompletu", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
    }
}
