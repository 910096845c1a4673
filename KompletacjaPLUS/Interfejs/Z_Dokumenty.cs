/*
 * Builds a grid of document positions and lets the user act on the selected rows.
 * adGridScheme1_ZaladujListe fetches documents through the filter bar, preloads items and
 * contractors into the shared buffer, and then fills a DataTable whose first column holds each
 * position object. Further filters (item kind, group, feature, handled flag) are applied row by
 * row while the table is filled. The click handler, the cell-drawing handler and the three buttons
 * read the position back from that column. Each button opens a popup and then calls the loader
 * again. The loader sets up the filter options only on its first run, guarded by FiltryWczytane.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adKontrolkiADVv2;
using adBazaERP;
using System.Data;
using adBazaGTv2;
using DevExpress.XtraGrid;

namespace KompletacjaPLUS.Interfejs
{
    /// <summary>
    /// Screen listing positions of sales invoices, delivery notes and customer orders. Users can
    /// open the parent document, assemble a kit directly or in cascade, or order raw materials for
    /// the selected positions.
    /// </summary>
    public class Z_Dokumenty : UserControl
    {
        /// <summary>
        /// Shared across reloads. Items and contractors are preloaded into it before each list is
        /// built, so the row loop reads them from here.
        /// </summary>
        private IBufforERP buffor;
        /// <summary>
        /// Outer captioned container docked over the whole control; it hosts tableLayoutPanel1 with
        /// the grid and the button row.
        /// </summary>
        private adKontrolki.adGrupa adGrupa1;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Grid with its own filter bar. Its ZaladujListe event is wired to
        /// adGridScheme1_ZaladujListe, which is the only method here that fills it with data.
        /// </summary>
        private adKontrolkiADVv2.adGridSchemeAdv adGridScheme1;
        private TableLayoutPanel tableLayoutPanel14;
        /// <summary>
        /// Cascade assembly button; its handler opens F_Kaskadowy for the selected kit position.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        /// <summary>
        /// Direct assembly button; its handler opens F_Montaz for the selected kit position.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton f_montuj;
        /// <summary>
        /// Raw-material ordering button; its handler passes every selected position to
        /// F_Zamawianie.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        /// <summary>
        /// Designer container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The constructor only builds the layout and the buffer. Rows are loaded later, when the
        /// grid raises ZaladujListe.
        /// </summary>
        public Z_Dokumenty()
        {
            // Runs first, so every control and event subscription exists before anything else
            // touches the grid.
            InitializeComponent();

            // The buffer is bound to Program.BazaGT, the same database that is used for flags and
            // filter options.
            buffor = new _BufforGT(Program.BazaGT);
        }

        /// <summary>
        /// Only a Ctrl+double-click on the document-number column opens the document preview. Plain
        /// clicks and other columns do nothing here.
        /// </summary>
        private void adGridScheme1_GridView_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            // Any exception from the cast, the preview or the reload is shown in a message box
            // instead of leaving the grid event.
            try
            {
                // The Control test is bitwise, so other modifier keys may be held at the same
                // time. The column is matched by FieldName, which is the DataTable column name, so
                // renaming that column in the table silently disables this handler.
                if (e.Clicks == 2 && (ModifierKeys & Keys.Control) == Keys.Control && e.Column.FieldName == "Nr pełny - Nr oryginału")
                {
                    // Column 0 of every row holds the position object itself. Both this handler
                    // and the drawing handler depend on that layout.
                    DataRowView drv = (DataRowView)adGridScheme1.GridView.GetRow(e.RowHandle);

                    // A position without a parent document does nothing and causes no reload.
                    if (((IPozycjaDokumentuERP)drv.Row.ItemArray[0]).Handlowy != null)
                    {
                        // The last database argument is passed only for Nexo; for other ERP kinds
                        // it is null.
                        adPodgladDokumentu.PopUp(
                            ((IPozycjaDokumentuERP)drv.Row.ItemArray[0]).Handlowy_Id,
                            "Dokument: " + ((IPozycjaDokumentuERP)drv.Row.ItemArray[0]).Handlowy.NrPelny,
                            Program.BazaGT.BazaSQL,
                            Ustawienia.Handler.RodzajERP == RodzajERP.Nexo ? Program.BazaGT : null,
                            null, null, null
                        );

                        // The list is rebuilt after the preview closes, so changes made in the
                        // document show up.
                        adGridScheme1_ZaladujListe(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is shown; the grid keeps whatever data it had before the
                // failure.
                MessageBox.Show(ex.Message, "Podgląd dokumentu", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the filter options once, then fetches documents by type, warehouse, issuer, dates
        /// and status. Item kind, group, feature and the handled flag are applied row by row in the
        /// loop below.
        /// </summary>
        public void adGridScheme1_ZaladujListe(object sender, EventArgs e)
        {
            // Every fetch below writes its message into this one variable; none of these messages
            // is shown to the user.
            string komunikat;

            // Options are added only on the first load. Running this again would call DodajOpcje
            // again and duplicate every option.
            if (adGridScheme1.FiltryWczytane == false)
            {
                // A null value for the warehouse filter means no warehouse is passed to the
                // document fetch.
                adGridScheme1.Filtr1.NapisDefault = "(dowolnego)";
                adGridScheme1.Filtr1.WartoscDefault = null;
                // Only warehouses the current user may access are offered. Rows are limited the
                // same way later on.
                Program.BazaGT.Magazyny.PobierzMagazyny(out IMagazynERP[] magazyny, out komunikat);
                // A null or empty warehouse list leaves Filtr1 with only its "(dowolnego)" entry.
                // Options are sorted by symbol and labelled "Symbol - Nazwa".
                if (magazyny != null && magazyny.Count() > 0)
                    foreach (IMagazynERP magazyn in magazyny.OrderBy(m => m.Symbol))
                        if (Ustawienia.Handler.WybranyUzytkownik.Dostepne_Magazyny.Any(x => x.Id == magazyn.Id))
                            adGridScheme1.Filtr1.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja(magazyn.Symbol + " - " + magazyn.Nazwa, magazyn), false, false);

                // Filtr2 carries the document type and has no null option, so the fetch normally
                // receives a concrete type.
                adGridScheme1.Filtr2.NapisDefault = "FS - faktura sprzedaży";
                adGridScheme1.Filtr2.WartoscDefault = TypDokumentuGT.FakturaSprzedazy;
                // The options added here are WZ and ZK, alongside the FS default.
                adGridScheme1.Filtr2.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("WZ - wydanie zewnętrzne", TypDokumentuGT.WydanieZewnetrzne, false), false, false);
                adGridScheme1.Filtr2.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("ZK - zamówienie od klienta", TypDokumentuGT.ZamowienieOdKlienta, false), false, false);
                // This selects ZK on start and then records it as the default, even though the
                // label and value set above name FS.
                adGridScheme1.Filtr2.UstawWartoscEquals(TypDokumentuGT.ZamowienieOdKlienta, true);
                // The recorded default is the option that is selected at this moment, which is ZK.
                adGridScheme1.Filtr2.OpcjaDomyslna = adGridScheme1.Filtr2.WybranaOpcja;

                // Filtr3 carries the document status; its null default means the status argument
                // of the fetch is null.
                adGridScheme1.Filtr3.NapisDefault = "(dowolny)";
                adGridScheme1.Filtr3.WartoscDefault = null;
                adGridScheme1.Filtr3.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("wycofany", StatusDokumentuGT.Wycofany, false), false, false);
                adGridScheme1.Filtr3.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("wykonany", StatusDokumentuGT.Wykonany, false), false, false);
                adGridScheme1.Filtr3.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("unieważniony", StatusDokumentuGT.Unewazniony, false), false, false);
                adGridScheme1.Filtr3.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("odłożony", StatusDokumentuGT.Odlozony, false), false, false);
                adGridScheme1.Filtr3.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("wydany", StatusDokumentuGT.Wydany, false), false, false);
                adGridScheme1.Filtr3.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("niezrealizowany", StatusDokumentuGT.Niezrealizowany, false), false, false);
                adGridScheme1.Filtr3.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("niezrealizowany bez rezerwacji", StatusDokumentuGT.Niezrealizowane, false), false, false);
                adGridScheme1.Filtr3.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("niezrealizowany z rezerwacją", StatusDokumentuGT.NiezrealizowanySRezerwacja, false), false, false);
                adGridScheme1.Filtr3.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("zrealizowany", StatusDokumentuGT.Zrealizowany, false), false, false);
                // The status that starts selected is the option labelled "niezrealizowany bez
                // rezerwacji".
                adGridScheme1.Filtr3.UstawWartoscEquals(StatusDokumentuGT.Niezrealizowane, true);
                // The default is recorded from the current selection, as is done for Filtr2.
                adGridScheme1.Filtr3.OpcjaDomyslna = adGridScheme1.Filtr3.WybranaOpcja;

                // Filtr4 carries the user passed to the fetch; null means no user restriction.
                adGridScheme1.Filtr4.NapisDefault = "(dowolny)";
                adGridScheme1.Filtr4.WartoscDefault = null;
                // A failed or empty user fetch leaves Filtr4 with only its default. Options are
                // sorted by first name and labelled "Imie Nazwisko".
                Program.BazaGT.Uzytkownicy.PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out komunikat);
                if (uzytkownicy != null && uzytkownicy.Count() > 0)
                    foreach (IUzytkownikERP uzy in uzytkownicy.OrderBy(u => u.Imie))
                        adGridScheme1.Filtr4.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja(uzy.Imie + " " + uzy.Nazwisko, uzy), false, false);

                // Filtr5 is the handled-flag filter. It is never sent to the database; the row
                // loop applies it against the loaded flags.
                adGridScheme1.Filtr5.NapisDefault = "(dowolnie)";
                adGridScheme1.Filtr5.WartoscDefault = null;
                // A true value keeps only flagged positions, and false keeps only unflagged ones
                // (see the row loop).
                adGridScheme1.Filtr5.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("tak", true, false), false, false);
                adGridScheme1.Filtr5.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("nie", false, false), false, false);
                // No value is selected before the default is recorded here, unlike Filtr2, Filtr3
                // and Filtr6.
                adGridScheme1.Filtr5.OpcjaDomyslna = adGridScheme1.Filtr5.WybranaOpcja;
                
                adGridScheme1.Filtr6.NapisDefault = "(dowolny)";
                // The "(dowolny)" value here is Niezdefiniowany, not null. The row loop therefore
                // always enters the kind filter, but Niezdefiniowany matches none of its branches,
                // so no row is skipped.
                adGridScheme1.Filtr6.WartoscDefault = RodzajTowaruERP.Niezdefiniowany;
                // The kind values are compared against towar.Rodzaj in the row loop, not sent to
                // the fetch.
                adGridScheme1.Filtr6.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("towar lub komplet", RodzajTowaruERP.TowarKomplet, false), false, false);
                adGridScheme1.Filtr6.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("towar", RodzajTowaruERP.Towar, false), false, false);
                adGridScheme1.Filtr6.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("usługa", RodzajTowaruERP.Usluga, false), false, false);
                adGridScheme1.Filtr6.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("opakowanie", RodzajTowaruERP.Opakowanie, false), false, false);
                adGridScheme1.Filtr6.DodajOpcje(new adKontrolki.GridScheme.FiltrOpcja("komplet", RodzajTowaruERP.Komplet, false), false, false);
                // On startup only kit positions are listed, because Komplet is preselected.
                adGridScheme1.Filtr6.UstawWartoscEquals(RodzajTowaruERP.Komplet, true);
                // The recorded default is the Komplet option.
                adGridScheme1.Filtr6.OpcjaDomyslna = adGridScheme1.Filtr6.WybranaOpcja;

                // The group and feature filters get options only if their fetch succeeds.
                // Otherwise they stay without choices.
                if (Program.BazaGT.GrupyTowarow.PobierzGrupyTowarow(out IGrupaTowaruERP[] grupyTowarow, out komunikat))
                {
                    // The defaults are set inside the success branch, so a failed group fetch also
                    // leaves the default label unset here.
                    adGridScheme1.Filtr7.NapisDefault = "(dowolnej)";
                    adGridScheme1.Filtr7.WartoscDefault = null;
                    // Options are sorted by name and labelled with ToString. The group object
                    // itself is the value, and its Id is compared in the row loop.
                    foreach (IGrupaTowaruERP i in grupyTowarow.OrderBy(g => g.Nazwa))
                    {
                        adKontrolki.GridScheme.FiltrOpcja fo = new adKontrolki.GridScheme.FiltrOpcja(i.ToString(), i, false);
                        // The last two false arguments match every other DodajOpcje call in this
                        // method.
                        adGridScheme1.Filtr7.DodajOpcje(fo, false, false);
                    }
                }

                // The feature filter follows the same pattern as the group filter.
                if (Program.BazaGT.CechyTowaru.PobierzCechyTowarow(out ICechaTowaruERP[] cechyTowarow, out komunikat))
                {
                    adGridScheme1.Filtr8.NapisDefault = "(dowolną)";
                    adGridScheme1.Filtr8.WartoscDefault = null;
                    // The feature object is the value, and its Id is matched against the item's
                    // features in the row loop.
                    foreach (ICechaTowaruERP i in cechyTowarow.OrderBy(c => c.Nazwa))
                    {
                        adKontrolki.GridScheme.FiltrOpcja fo = new adKontrolki.GridScheme.FiltrOpcja(i.ToString(), i, false);
                        adGridScheme1.Filtr8.DodajOpcje(fo, false, false);
                    }
                }

                // Both date filters are made visible here and passed whole to the fetch, not
                // reduced to dates.
                adGridScheme1.FiltrDaty1.Visible = true;
                // Issue date starts at the last week. The completion-date filter is shown with its
                // designer default.
                adGridScheme1.FiltrDaty1.UstawWartosc(adKontrolki.GridScheme.adFiltrDaty.adRodzajDaty.LastWeek, true, null, null);
                // The recorded default is the LastWeek option that was just selected.
                adGridScheme1.FiltrDaty1.OpcjaDomyslna = adGridScheme1.FiltrDaty1.WybranaOpcja;

                // This is the completion-date filter, passed to the fetch right after FiltrDaty1.
                adGridScheme1.FiltrDaty2.Visible = true;

                // The flag is set only after every option is in place, so later calls skip this
                // whole block.
                adGridScheme1.FiltryWczytane = true;
            }

            // The grid layout is saved before rebuilding and restored at the end. This also
            // happens when the fetch fails and the grid keeps its old data.
            adGridScheme1.ZalpamietajUklad();
            // Documents come from KontrolkiADVv2.BazaSubiekt, while flags, the buffer and filter
            // options use Program.BazaGT.
            IDokumentyMgr dokRepo = KontrolkiADVv2.BazaSubiekt.Dokumenty;

            // The status filter is sent as a one-element array, or null for any status. The issuer
            // argument is always null; the user from Filtr4 goes in the earlier slot.
            if (adKontrolkiADVv2.adBazaERPext.DokumentyMgrExt.PobierzDokumenty(dokRepo, out IDokumentERP[] dokumenty, out komunikat,
                (adGridScheme1.Filtr2.WybranaOpcja != null && adGridScheme1.Filtr2.WybranaOpcja.Wartosc != null
                    ? (TypDokumentuGT?)adGridScheme1.Filtr2.WybranaOpcja.Wartosc : null),
                        (adGridScheme1.Filtr1.WybranaOpcja != null && adGridScheme1.Filtr1.WybranaOpcja.Wartosc != null ? (IMagazynERP)adGridScheme1.Filtr1.WybranaOpcja.Wartosc : null),
                        (adGridScheme1.Filtr4.WybranaOpcja != null && adGridScheme1.Filtr4.WybranaOpcja.Wartosc != null ? (IUzytkownikERP)adGridScheme1.Filtr4.WybranaOpcja.Wartosc : null),
                wystawca: null,
                adGridScheme1.FiltrDaty1,
                adGridScheme1.FiltrDaty2,
                (adGridScheme1.Filtr3.WybranaOpcja != null && adGridScheme1.Filtr3.WybranaOpcja.Wartosc != null
                    ? new[] { (StatusDokumentuGT)adGridScheme1.Filtr3.WybranaOpcja.Wartosc } : null)) && dokumenty != null)
            {
                // Flags for all positions are loaded in one query, covering both the assembly kind
                // and the ZD kind.
                Encje.Flaga.Wczytaj_WgIdsObiektow(out Encje.Flaga[] flagi, Program.BazaGT,
                    dokumenty.SelectMany(x => x.PozycjeDokumentu).Select(x => x.Id).ToArray(),
                    Encje.RodzajFlagi.PozycjaDokumentuGT_Montaz, Encje.RodzajFlagi.PozycjaDokumentuGT_ZD);

                // Column order matters. Code below refers to columns by index: 0 holds the
                // position, 1 the flag, 2 and 8 the dates, 3 the document number, 16, 18 and 19
                // the decimals.
                DataTable d = new DataTable();
                // The column is typed as the position interface, so ItemArray[0] can be cast back
                // to IPozycjaDokumentuERP in the handlers.
                d.Columns.Add("Pozycja", typeof(IPozycjaDokumentuERP));
                // Holds the flag comment, or an empty string when there is no flag. CustomDrawCell
                // paints over it with an icon for flagged rows.
                d.Columns.Add("F", typeof(string));
                d.Columns.Add("Data wystawienia", typeof(DateTime));
                // The click handler looks for this exact name, so it must not be renamed without
                // changing that handler too.
                d.Columns.Add("Nr pełny - Nr oryginału", typeof(string));
                d.Columns.Add("Wystawił", typeof(string));
                d.Columns.Add("Kontrahent", typeof(string));
                d.Columns.Add("Miejscowość", typeof(string));
                d.Columns.Add("Uwagi dokumentu", typeof(string));
                d.Columns.Add("Termin realizacji", typeof(DateTime));
                d.Columns.Add("Status", typeof(string));
                d.Columns.Add("Rodzaj", typeof(string));
                d.Columns.Add("Symbol", typeof(string));
                d.Columns.Add("Nazwa", typeof(string));
                d.Columns.Add("Opis", typeof(string));
                d.Columns.Add("Grupa", typeof(string));
                d.Columns.Add("Cechy", typeof(string));
                // Filled from poz.IloscMagazynowa, the position quantity.
                d.Columns.Add("Ilość", typeof(decimal));
                d.Columns.Add("Jm", typeof(string));
                // Stock and reservation (the next column) are summed from the item's per-warehouse
                // stock entries.
                d.Columns.Add("Stan", typeof(decimal));
                d.Columns.Add("Rezerwacja", typeof(decimal));
                d.Columns.Add("Opis pozycji", typeof(string));

                // załaduj towary
                buffor.ZaladujTowaryGTplus(dokumenty
                    .SelectMany(x => x.PozycjeDokumentu)
                    .Where(x => x.Towar_Id > 0)
                    .Select(x => x.Towar_Id).ToArray());
                // załaduj kontrahentów
                buffor.ZaladujKontrahent(dokumenty.Select(x => x.Platnik_Id).ToArray());
                // Both payer and receiver are preloaded, since the name and town fall back to the
                // payer.
                buffor.ZaladujKontrahent(dokumenty.Select(x => x.Odbiorca_Id).ToArray());


                // wypełnij dane grida
                foreach (IDokumentERP dok in dokumenty.OrderBy(o => o.Id))
                {
                    // Documents from warehouses the user cannot access are dropped, even when no
                    // warehouse filter is chosen.
                    if (Ustawienia.Handler.WybranyUzytkownik.Dostepne_Magazyny.Any(x => x.Id == dok.Magazyn_Id))
                    {
                        // Positions without an item (Towar_Id <= 0) are skipped. This matches the
                        // preload filter above.
                        foreach (IPozycjaDokumentuERP poz in dok.PozycjeDokumentu.Where(x => x.Towar_Id > 0))
                        {
                            // towar
                            ITowarERP towar = buffor.GetTowar(poz.Towar_Id);

                            // A position whose item is not in the buffer is silently left out.
                            if (towar != null)
                            {
                                // filtr rodzaju towaru
                                if (adGridScheme1.Filtr6.WybranaOpcja != null && adGridScheme1.Filtr6.WybranaOpcja.Wartosc != null)
                                {
                                    // The value is never null here, because the "(dowolny)" option
                                    // holds Niezdefiniowany.
                                    RodzajTowaruERP rt = (RodzajTowaruERP)adGridScheme1.Filtr6.WybranaOpcja.Wartosc;

                                    // TowarKomplet accepts both plain items and kits. Every other
                                    // kind requires an exact match.
                                    if (rt == RodzajTowaruERP.TowarKomplet && (towar.Rodzaj != RodzajTowaruERP.Towar && towar.Rodzaj != RodzajTowaruERP.Komplet))
                                        continue;

                                    if (rt == RodzajTowaruERP.Towar && towar.Rodzaj != RodzajTowaruERP.Towar)
                                        continue;

                                    if (rt == RodzajTowaruERP.Usluga && towar.Rodzaj != RodzajTowaruERP.Usluga)
                                        continue;

                                    if (rt == RodzajTowaruERP.Opakowanie && towar.Rodzaj != RodzajTowaruERP.Opakowanie)
                                        continue;

                                    // Example: with the startup choice Komplet, a position whose
                                    // item is Towar is skipped. With TowarKomplet the same
                                    // position is kept.
                                    if (rt == RodzajTowaruERP.Komplet && towar.Rodzaj != RodzajTowaruERP.Komplet)
                                        continue;
                                }

                                // filtr grupy towaru
                                if (adGridScheme1.Filtr7.WybranaOpcja != null && adGridScheme1.Filtr7.WybranaOpcja.Wartosc != null)
                                {
                                    // Only the group Id is compared. An item with a different
                                    // GrupaTowaru_Id is skipped, including one that has no group.
                                    IGrupaTowaruERP gt = (IGrupaTowaruERP)adGridScheme1.Filtr7.WybranaOpcja.Wartosc;
                                    if (towar.GrupaTowaru_Id != gt.Id)
                                        continue;
                                }

                                // filtr cechy towaru
                                if (adGridScheme1.Filtr8.WybranaOpcja != null && adGridScheme1.Filtr8.WybranaOpcja.Wartosc != null)
                                {
                                    ICechaTowaruERP ct = (ICechaTowaruERP)adGridScheme1.Filtr8.WybranaOpcja.Wartosc;

                                    // The item is kept if any of its features has the chosen Id.
                                    // An item with no features is always skipped while a feature
                                    // is chosen.
                                    if (!towar.Cechy.Any(x => x.CechaTowaru_Id == ct.Id))
                                        continue;
                                }

                                // flaga
                                poz.Tag = (flagi != null && flagi.Any(x => x.IdObiektu == poz.Id)) ? flagi.First(x => x.IdObiektu == poz.Id) : null;

                                //filtr montażowy
                                if (adGridScheme1.Filtr5.WybranaOpcja != null && adGridScheme1.Filtr5.WybranaOpcja.Wartosc != null)
                                {
                                    // Tag was set just above, so "handled" means having a flag of
                                    // either loaded kind. Example: choosing "tak" skips a position
                                    // with no flag, and choosing "nie" skips one whose flag has
                                    // any comment, even an empty one.
                                    if ((bool?)adGridScheme1.Filtr5.WybranaOpcja.Wartosc == true && poz.Tag == null)
                                        continue;

                                    // Positions are counted as handled only by these flags;
                                    // document status plays no part here.
                                    if ((bool?)adGridScheme1.Filtr5.WybranaOpcja.Wartosc == false && poz.Tag != null)
                                        continue;
                                }

                                // Values must follow the column order defined above. Example
                                // number: "FS 12" with original "K/7" gives "FS 12 - K/7"; a blank
                                // original gives just "FS 12". Name and town come from the
                                // receiver's historical address if present, otherwise from the
                                // payer's seat address. If the payer has no seat address, the name
                                // falls back to the payer's symbol (none without a payer) and the
                                // town to empty. Stock and reservation are summed for the chosen
                                // warehouse only, or across all warehouses when none is chosen.
                                d.Rows.Add(poz, (poz.Tag == null ? "" : ((Encje.Flaga)poz.Tag).Komentarz), dok.DataWyst.Value, dok.NrPelny + (dok.NrPelnyOryg.Trim().Length > 0 ? " - " + dok.NrPelnyOryg.Trim() : ""), dok.Wystawil,
                                    buffor.GetAdresHistoria(dok.OdbiorcaAdresH_Id) == null
                                        ? (buffor.GetKontrahent(dok.Platnik_Id) != null && buffor.GetKontrahent(dok.Platnik_Id).AdresSiedziby != null ?
                                            buffor.GetKontrahent(dok.Platnik_Id).AdresSiedziby.Nazwa : buffor.GetKontrahent(dok.Platnik_Id)?.Symbol)
                                        : buffor.GetAdresHistoria(dok.OdbiorcaAdresH_Id).Nazwa,
                                    buffor.GetAdresHistoria(dok.OdbiorcaAdresH_Id) == null
                                        ? (buffor.GetKontrahent(dok.Platnik_Id) != null && buffor.GetKontrahent(dok.Platnik_Id).AdresSiedziby != null ?
                                            buffor.GetKontrahent(dok.Platnik_Id).AdresSiedziby.Miejscowosc : "")
                                        : buffor.GetAdresHistoria(dok.OdbiorcaAdresH_Id).Miejscowosc,
                                    dok.Uwagi, dok.TerminRealizacji,
                                    dok.StatusDokumentuGT.GetNapis(), towar.Rodzaj.ToString(), towar.Symbol, towar.Nazwa, towar.Opis, (towar.GrupaTowaru != null ? towar.GrupaTowaru.ToString() : "---"),
                                    String.Join("; ", towar.Cechy.OrderBy(c => c.CechaTowaru.Nazwa).Select(c => c.CechaTowaru.Nazwa)),
                                    poz.IloscMagazynowa, towar.Jm,
                                    (adGridScheme1.Filtr1.WybranaOpcja != null && adGridScheme1.Filtr1.WybranaOpcja.Wartosc != null ? towar.StanyMagazynowe.Where(s => s.Magazyn_Id == ((IMagazynERP)adGridScheme1.Filtr1.WybranaOpcja.Wartosc).Id).Sum(s => s.Stan) : towar.StanyMagazynowe.Sum(s => s.Stan)),
                                    (adGridScheme1.Filtr1.WybranaOpcja != null && adGridScheme1.Filtr1.WybranaOpcja.Wartosc != null ? towar.StanyMagazynowe.Where(s => s.Magazyn_Id == ((IMagazynERP)adGridScheme1.Filtr1.WybranaOpcja.Wartosc).Id).Sum(s => s.StanRezerwacji) : towar.StanyMagazynowe.Sum(s => s.StanRezerwacji)),
                                    poz.Opis);
                            }
                        }
                    }
                }

                // The update is batched, so the grid repaints once after the columns and source
                // are replaced.
                adGridScheme1.GridControl.BeginUpdate();
                // Columns are cleared and the source is detached first, so the grid regenerates
                // its columns from the new table.
                adGridScheme1.GridView.Columns.Clear();
                // The source is set to null first, so assigning the new table rebinds the grid
                // even if the same table were reused.
                adGridScheme1.GridControl.DataSource = null;
                // The columns are generated from the table in the order in which they were added,
                // which is where the index-based calls below take their numbers.
                adGridScheme1.GridControl.DataSource = d;
                // Hides the position-object column.
                adGridScheme1.UkryjCalkowicieKolumny(0);

                // The flag column is fixed at 24 px to fit the icon drawn in CustomDrawCell.
                adGridScheme1.GridView.Columns[1].MaxWidth = 24;
                // MinWidth and MaxWidth are equal, which stops the user from resizing the icon
                // column.
                adGridScheme1.GridView.Columns[1].MinWidth = 24;

                // The column indices and filters are paired by position: date 2 with FiltrDaty1, 4
                // with Filtr4, 8 with FiltrDaty2, 9 with Filtr3, 10 with Filtr6, 14 with Filtr7,
                // 15 with Filtr8. Any reorder of the table columns must be mirrored here.
                adGridScheme1.WylaczFiltry(new int[] { 2, 4, 8, 9, 10, 14, 15 }, new adKontrolki.GridScheme.adFiltr[] { adGridScheme1.FiltrDaty1, adGridScheme1.Filtr4, adGridScheme1.FiltrDaty2, adGridScheme1.Filtr3, adGridScheme1.Filtr6, adGridScheme1.Filtr7, adGridScheme1.Filtr8 });
                // Columns 2 and 8 are "Data wystawienia" and "Termin realizacji".
                adGridScheme1.UstawTypDaty(2, 8);
                // Columns 16, 18 and 19 are "Ilość", "Stan" and "Rezerwacja".
                adGridScheme1.UstawTypDecimal(16, 18, 19);
                // Column 3 is the document number, the same column the Ctrl+double-click handler
                // matches by name.
                adGridScheme1.PodlinkujKolumny(3);
                // Both calls target column 3, the full document number with its optional original
                // number.
                adGridScheme1.UstawTypDokumentu(3);
                // Ends the batch opened by BeginUpdate; it is reached only on the success path.
                adGridScheme1.GridControl.EndUpdate();
            }

            // Restores the layout saved by ZalpamietajUklad, on both the success path and the
            // failure path.
            adGridScheme1.PrzywrocUklad();
        }

        /// <summary>
        /// In the flag column, a flagged position gets an icon instead of its comment text. Setting
        /// Handled suppresses the default text drawing.
        /// </summary>
        private void adGridScheme1_GridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // Exceptions while drawing are swallowed, so a failing cell falls back to its default
            // painting instead of breaking the grid paint.
            try
            {
                // Cells in every other column keep their default drawing.
                if (e.Column.FieldName == "F")
                {
                    // The sender is the grid view raising the event. The rows are read from it
                    // rather than from adGridScheme1.GridView.
                    DevExpress.XtraGrid.Views.Grid.GridView myView = sender as DevExpress.XtraGrid.Views.Grid.GridView;

                    // GetRow can return null for handles that are not data rows, and those cells
                    // are left alone.
                    DataRowView drv = (DataRowView)myView.GetRow(e.RowHandle);
                    if (drv != null)
                    {
                        // This relies on the same convention as the click handler: column 0 holds
                        // the position object.
                        IPozycjaDokumentuERP pozycja = (IPozycjaDokumentuERP)drv.Row.ItemArray[0];

                        // A position without a flag falls through, and its cell draws the empty
                        // string from column "F".
                        if (pozycja != null && pozycja.Tag != null)
                        {
                            // FW5 marks assembly flags and FW7 marks ZD flags.
                            if (((Encje.Flaga)pozycja.Tag).Rodzaj == Encje.RodzajFlagi.PozycjaDokumentuGT_Montaz)
                                e.Graphics.DrawImage(Properties.Resources.FW5, new System.Drawing.Point(e.Bounds.X + 1, e.Bounds.Y + 2));
                            // The two kind checks are independent. A flag of any other kind draws
                            // no icon but still sets Handled below.
                            if (((Encje.Flaga)pozycja.Tag).Rodzaj == Encje.RodzajFlagi.PozycjaDokumentuGT_ZD)
                                e.Graphics.DrawImage(Properties.Resources.FW7, new System.Drawing.Point(e.Bounds.X + 1, e.Bounds.Y + 2));

                            // Because Handled is set for every flagged position, the comment text
                            // in column "F" is never painted.
                            e.Handled = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Direct assembly is allowed only for kits, in the warehouse of the position's document.
        /// The list is reloaded afterwards even when nothing was selected.
        /// </summary>
        private void f_montuj_Click(object sender, EventArgs e)
        {
            // WybranyWiersz is called again at each use, so every argument reads the current
            // selection.
            if (adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>() != null)
            {
                // The kind check uses the position's own Towar, not the buffer entry used while
                // building the list.
                if (adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>().Towar.Rodzaj == RodzajTowaruERP.Komplet)
                    F_Montaz.PopUp(
                        adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>().Towar_Id,
                        adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>().Handlowy.Magazyn_Id,
                        adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>());
                else
                    MessageBox.Show("Montowanie dotyczy wyłącznie kompletów", "Nie wybrano kompletu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // The reload runs after PopUp returns, and also when the row was not a kit or nothing
            // was selected.
            adGridScheme1_ZaladujListe(null, null);
        }

        /// <summary>
        /// Cascade assembly uses the same kit-only check as f_montuj_Click. The popup also receives
        /// the connection string and values from Ustawienia.Handler.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Without a selected row no popup and no warning are shown, but the list is still
            // reloaded.
            if (adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>() != null)
            {
                // Cascade assembly receives the connection string, current user, the document's
                // warehouse, and the configured warehouse, price level and automatic mode.
                if (adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>().Towar.Rodzaj == RodzajTowaruERP.Komplet)
                    F_Kaskadowy.PopUp(
                        Ustawienia.Handler.UstawieniaBazyGT.ConnectionString,
                        adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>().Towar_Id,
                        Ustawienia.Handler.WybranyUzytkownik.Id,
                        adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>().Handlowy.Magazyn_Id,
                        Ustawienia.Handler.Parametry.Magazyn22Id,
                        Ustawienia.Handler.Parametry.PoziomCenyId,
                        Ustawienia.Handler.Parametry.Automatyczny,
                        adGridScheme1.WybranyWiersz<IPozycjaDokumentuERP>());
                else
                    MessageBox.Show("Montowanie dotyczy wyłącznie kompletów", "Nie wybrano kompletu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // The list is reloaded on every path, as in f_montuj_Click.
            adGridScheme1_ZaladujListe(null, null);
        }

        /// <summary>
        /// Ordering works on all selected rows; the grid allows multi-select. The popup opens only
        /// when at least one row is selected.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            // A null or empty selection skips the popup, and the list is still reloaded.
            if (adGridScheme1.WybraneWiersze<IPozycjaDokumentuERP>() != null && adGridScheme1.WybraneWiersze<IPozycjaDokumentuERP>().Count() > 0)
                F_Zamawianie.PopUp(adGridScheme1.WybraneWiersze<IPozycjaDokumentuERP>());

            // The grid is rebuilt after the popup, whether or not it was opened.
            adGridScheme1_ZaladujListe(null, null);
        }

        /// <summary>
        /// Releases the designer container and then lets the base control dispose its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal, not from a finalizer
            // call.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // This is called on every path, so the base control always runs its own cleanup.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It wires RowCellClick, CustomDrawCell, ZaladujListe and the three
        /// button Click handlers. It turns on grid MultiSelect, which simpleButton2_Click relies
        /// on, makes the grid read-only, and sets FiltryWczytane to false so the first load builds
        /// the filter options.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Z_Dokumenty));
            adGrupa1 = new adKontrolki.adGrupa();
            tableLayoutPanel1 = new TableLayoutPanel();
            adGridScheme1 = new adKontrolkiADVv2.adGridSchemeAdv();
            tableLayoutPanel14 = new TableLayoutPanel();
            simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            f_montuj = new DevExpress.XtraEditors.SimpleButton();
            simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)adGrupa1).BeginInit();
            adGrupa1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)adGridScheme1.GridView).BeginInit();
            tableLayoutPanel14.SuspendLayout();
            SuspendLayout();
            // 
            // adGrupa1
            // 
            adGrupa1.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            adGrupa1.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            adGrupa1.Appearance.Options.UseBackColor = true;
            adGrupa1.Appearance.Options.UseFont = true;
            adGrupa1.AppearanceCaption.BackColor = System.Drawing.Color.SteelBlue;
            adGrupa1.AppearanceCaption.BackColor2 = System.Drawing.Color.DeepSkyBlue;
            adGrupa1.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            adGrupa1.AppearanceCaption.Options.UseBackColor = true;
            adGrupa1.AppearanceCaption.Options.UseFont = true;
            adGrupa1.CaptionImage = Properties.Resources.M_HarmonogramFirmyM;
            adGrupa1.CaptionImagePadding = new Padding(-3, -1, 0, 0);
            adGrupa1.CaptionKolor = adKontrolki.ZestawKolorow.Niebieski;
            adGrupa1.Controls.Add(tableLayoutPanel1);
            adGrupa1.Cursor = Cursors.Arrow;
            adGrupa1.Dock = DockStyle.Fill;
            adGrupa1.HasloWiki = "Pozycje_dokumentów";
            adGrupa1.Location = new System.Drawing.Point(0, 0);
            adGrupa1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            adGrupa1.LookAndFeel.UseDefaultLookAndFeel = false;
            adGrupa1.Margin = new Padding(0);
            adGrupa1.Name = "adGrupa1";
            adGrupa1.Size = new System.Drawing.Size(1068, 599);
            adGrupa1.TabIndex = 2;
            adGrupa1.Text = "Pozycje dokumentów";
            adGrupa1.Zwiniety = false;
            adGrupa1.ZwinOdwrotneIkony = false;
            adGrupa1.ZwinRozwin = false;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(adGridScheme1, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel14, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(2, 29);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 55F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(1064, 568);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // adGridScheme1
            // 
            adGridScheme1.BackColor = System.Drawing.Color.White;
            adGridScheme1.Dock = DockStyle.Fill;
            adGridScheme1.DodatkoweFiltry = true;
            // 
            // adGridScheme1.Filtr1
            // 
            adGridScheme1.Filtr1.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr1.BackColor = System.Drawing.Color.White;
            adGridScheme1.Filtr1.Location = new System.Drawing.Point(0, 3);
            adGridScheme1.Filtr1.Margin = new Padding(0, 3, 0, 3);
            adGridScheme1.Filtr1.MultiWybor = false;
            adGridScheme1.Filtr1.Name = "adFiltr1";
            adGridScheme1.Filtr1.Napis = "z magazynu:";
            adGridScheme1.Filtr1.NapisDefault = "(dowolnego)";
            adGridScheme1.Filtr1.NapisWartości = "(dowolnego)";
            adGridScheme1.Filtr1.Size = new System.Drawing.Size(152, 14);
            adGridScheme1.Filtr1.TabIndex = 0;
            adGridScheme1.Filtr1.WartoscDefault = null;
            // 
            // adGridScheme1.Filtr10
            // 
            adGridScheme1.Filtr10.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr10.Location = new System.Drawing.Point(199, 3);
            adGridScheme1.Filtr10.MultiWybor = false;
            adGridScheme1.Filtr10.Name = "adFiltr10";
            adGridScheme1.Filtr10.Napis = "filtr10";
            adGridScheme1.Filtr10.NapisDefault = "(dowolna)";
            adGridScheme1.Filtr10.NapisWartości = "(dowolna)";
            adGridScheme1.Filtr10.Size = new System.Drawing.Size(55, 7);
            adGridScheme1.Filtr10.TabIndex = 10;
            adGridScheme1.Filtr10.Visible = false;
            adGridScheme1.Filtr10.WartoscDefault = null;
            // 
            // adGridScheme1.Filtr2
            // 
            adGridScheme1.Filtr2.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr2.BackColor = System.Drawing.Color.White;
            adGridScheme1.Filtr2.Location = new System.Drawing.Point(152, 3);
            adGridScheme1.Filtr2.Margin = new Padding(0, 3, 0, 3);
            adGridScheme1.Filtr2.MultiWybor = false;
            adGridScheme1.Filtr2.Name = "adFiltr2";
            adGridScheme1.Filtr2.Napis = ", typu:";
            adGridScheme1.Filtr2.NapisDefault = "(dowolnego)";
            adGridScheme1.Filtr2.NapisWartości = "(dowolnego)";
            adGridScheme1.Filtr2.Size = new System.Drawing.Size(124, 14);
            adGridScheme1.Filtr2.TabIndex = 1;
            adGridScheme1.Filtr2.WartoscDefault = null;
            // 
            // adGridScheme1.Filtr3
            // 
            adGridScheme1.Filtr3.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr3.BackColor = System.Drawing.Color.White;
            adGridScheme1.Filtr3.Location = new System.Drawing.Point(276, 3);
            adGridScheme1.Filtr3.Margin = new Padding(0, 3, 0, 3);
            adGridScheme1.Filtr3.MultiWybor = false;
            adGridScheme1.Filtr3.Name = "adFiltr3";
            adGridScheme1.Filtr3.Napis = ", ze statusem:";
            adGridScheme1.Filtr3.NapisDefault = "(dowolnym)";
            adGridScheme1.Filtr3.NapisWartości = "(dowolnym)";
            adGridScheme1.Filtr3.Size = new System.Drawing.Size(157, 14);
            adGridScheme1.Filtr3.TabIndex = 1;
            adGridScheme1.Filtr3.WartoscDefault = null;
            // 
            // adGridScheme1.Filtr4
            // 
            adGridScheme1.Filtr4.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr4.BackColor = System.Drawing.Color.White;
            adGridScheme1.Filtr4.Location = new System.Drawing.Point(433, 3);
            adGridScheme1.Filtr4.Margin = new Padding(0, 3, 0, 3);
            adGridScheme1.Filtr4.MultiWybor = false;
            adGridScheme1.Filtr4.Name = "adFiltr4";
            adGridScheme1.Filtr4.Napis = ", wystawił:";
            adGridScheme1.Filtr4.NapisDefault = "(suma)";
            adGridScheme1.Filtr4.NapisWartości = "(suma)";
            adGridScheme1.Filtr4.Size = new System.Drawing.Size(117, 14);
            adGridScheme1.Filtr4.TabIndex = 1;
            adGridScheme1.Filtr4.WartoscDefault = null;
            // 
            // adGridScheme1.Filtr5
            // 
            adGridScheme1.Filtr5.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr5.BackColor = System.Drawing.Color.White;
            adGridScheme1.Filtr5.Location = new System.Drawing.Point(550, 3);
            adGridScheme1.Filtr5.Margin = new Padding(0, 3, 0, 3);
            adGridScheme1.Filtr5.MultiWybor = false;
            adGridScheme1.Filtr5.Name = "adFiltr5";
            adGridScheme1.Filtr5.Napis = ", obsłużone:";
            adGridScheme1.Filtr5.NapisDefault = "(dowolnie)";
            adGridScheme1.Filtr5.NapisWartości = "(dowolnie)";
            adGridScheme1.Filtr5.Size = new System.Drawing.Size(142, 14);
            adGridScheme1.Filtr5.TabIndex = 1;
            adGridScheme1.Filtr5.WartoscDefault = null;
            // 
            // adGridScheme1.Filtr6
            // 
            adGridScheme1.Filtr6.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr6.Location = new System.Drawing.Point(3, 3);
            adGridScheme1.Filtr6.MultiWybor = false;
            adGridScheme1.Filtr6.Name = "adFiltr6";
            adGridScheme1.Filtr6.Napis = "asortyment rodzaju:";
            adGridScheme1.Filtr6.NapisDefault = "(dowolnego)";
            adGridScheme1.Filtr6.NapisWartości = "(dowolnego)";
            adGridScheme1.Filtr6.Size = new System.Drawing.Size(189, 1);
            adGridScheme1.Filtr6.TabIndex = 6;
            adGridScheme1.Filtr6.WartoscDefault = null;
            // 
            // adGridScheme1.Filtr7
            // 
            adGridScheme1.Filtr7.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr7.Location = new System.Drawing.Point(128, 3);
            adGridScheme1.Filtr7.MultiWybor = false;
            adGridScheme1.Filtr7.Name = "adFiltr7";
            adGridScheme1.Filtr7.Napis = ", z grupy:";
            adGridScheme1.Filtr7.NapisDefault = "(dowolnej)";
            adGridScheme1.Filtr7.NapisWartości = "(dowolnej)";
            adGridScheme1.Filtr7.Size = new System.Drawing.Size(129, 1);
            adGridScheme1.Filtr7.TabIndex = 7;
            adGridScheme1.Filtr7.WartoscDefault = null;
            // 
            // adGridScheme1.Filtr8
            // 
            adGridScheme1.Filtr8.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr8.Location = new System.Drawing.Point(202, 3);
            adGridScheme1.Filtr8.MultiWybor = false;
            adGridScheme1.Filtr8.Name = "adFiltr8";
            adGridScheme1.Filtr8.Napis = ", z cechą:";
            adGridScheme1.Filtr8.NapisDefault = "(dowolną)";
            adGridScheme1.Filtr8.NapisWartości = "(dowolną)";
            adGridScheme1.Filtr8.Size = new System.Drawing.Size(126, 1);
            adGridScheme1.Filtr8.TabIndex = 8;
            adGridScheme1.Filtr8.WartoscDefault = null;
            // 
            // adGridScheme1.Filtr9
            // 
            adGridScheme1.Filtr9.adGridView = adGridScheme1.GridControl;
            adGridScheme1.Filtr9.Location = new System.Drawing.Point(276, 3);
            adGridScheme1.Filtr9.MultiWybor = false;
            adGridScheme1.Filtr9.Name = "adFiltr9";
            adGridScheme1.Filtr9.Napis = "filtr9";
            adGridScheme1.Filtr9.NapisDefault = "(dowolna)";
            adGridScheme1.Filtr9.NapisWartości = "(dowolna)";
            adGridScheme1.Filtr9.Size = new System.Drawing.Size(49, 1);
            adGridScheme1.Filtr9.TabIndex = 9;
            adGridScheme1.Filtr9.Visible = false;
            adGridScheme1.Filtr9.WartoscDefault = null;
            // 
            // adGridScheme1.FiltrDaty1
            // 
            adGridScheme1.FiltrDaty1.adGridView = adGridScheme1.GridControl;
            adGridScheme1.FiltrDaty1.BackColor = System.Drawing.Color.White;
            adGridScheme1.FiltrDaty1.BezDowolna = false;
            adGridScheme1.FiltrDaty1.Location = new System.Drawing.Point(0, 3);
            adGridScheme1.FiltrDaty1.Margin = new Padding(0, 3, 0, 3);
            adGridScheme1.FiltrDaty1.MultiWybor = false;
            adGridScheme1.FiltrDaty1.Name = "adFiltrDaty1";
            adGridScheme1.FiltrDaty1.Napis = "utworzone:";
            adGridScheme1.FiltrDaty1.NapisDefault = "(dowolnie)";
            adGridScheme1.FiltrDaty1.NapisWartości = "(dowolnie)";
            adGridScheme1.FiltrDaty1.PrzyszleDaty = false;
            adGridScheme1.FiltrDaty1.Size = new System.Drawing.Size(137, 14);
            adGridScheme1.FiltrDaty1.TabIndex = 0;
            adGridScheme1.FiltrDaty1.WartoscDefault = adKontrolki.GridScheme.adFiltrDaty.adRodzajDaty.Any;
            // 
            // adGridScheme1.FiltrDaty2
            // 
            adGridScheme1.FiltrDaty2.adGridView = adGridScheme1.GridControl;
            adGridScheme1.FiltrDaty2.BackColor = System.Drawing.Color.White;
            adGridScheme1.FiltrDaty2.BezDowolna = false;
            adGridScheme1.FiltrDaty2.Location = new System.Drawing.Point(137, 3);
            adGridScheme1.FiltrDaty2.Margin = new Padding(0, 3, 0, 3);
            adGridScheme1.FiltrDaty2.MultiWybor = false;
            adGridScheme1.FiltrDaty2.Name = "adFiltrDaty2";
            adGridScheme1.FiltrDaty2.Napis = ", termin realizacji:";
            adGridScheme1.FiltrDaty2.NapisDefault = "(dowolnym)";
            adGridScheme1.FiltrDaty2.NapisWartości = "(dowolnym)";
            adGridScheme1.FiltrDaty2.PrzyszleDaty = false;
            adGridScheme1.FiltrDaty2.Size = new System.Drawing.Size(173, 14);
            adGridScheme1.FiltrDaty2.TabIndex = 0;
            adGridScheme1.FiltrDaty2.WartoscDefault = adKontrolki.GridScheme.adFiltrDaty.adRodzajDaty.Any;
            // 
            // adGridScheme1.FiltrDaty3
            // 
            adGridScheme1.FiltrDaty3.adGridView = adGridScheme1.GridControl;
            adGridScheme1.FiltrDaty3.BackColor = System.Drawing.Color.White;
            adGridScheme1.FiltrDaty3.BezDowolna = false;
            adGridScheme1.FiltrDaty3.Location = new System.Drawing.Point(194, 3);
            adGridScheme1.FiltrDaty3.Margin = new Padding(0, 3, 0, 3);
            adGridScheme1.FiltrDaty3.MultiWybor = false;
            adGridScheme1.FiltrDaty3.Name = "adFiltrDaty3";
            adGridScheme1.FiltrDaty3.Napis = ", z terminem:";
            adGridScheme1.FiltrDaty3.NapisDefault = "(dowolnym)";
            adGridScheme1.FiltrDaty3.NapisWartości = "(dowolnym)";
            adGridScheme1.FiltrDaty3.PrzyszleDaty = false;
            adGridScheme1.FiltrDaty3.Size = new System.Drawing.Size(90, 14);
            adGridScheme1.FiltrDaty3.TabIndex = 0;
            adGridScheme1.FiltrDaty3.Visible = false;
            adGridScheme1.FiltrDaty3.WartoscDefault = adKontrolki.GridScheme.adFiltrDaty.adRodzajDaty.Any;
            // 
            // adGridScheme1.FiltrDaty4
            // 
            adGridScheme1.FiltrDaty4.adGridView = adGridScheme1.GridControl;
            adGridScheme1.FiltrDaty4.BezDowolna = false;
            adGridScheme1.FiltrDaty4.Location = new System.Drawing.Point(287, 3);
            adGridScheme1.FiltrDaty4.MultiWybor = false;
            adGridScheme1.FiltrDaty4.Name = "adFiltrDaty4";
            adGridScheme1.FiltrDaty4.Napis = ", z okresu:";
            adGridScheme1.FiltrDaty4.NapisDefault = "(dowolny)";
            adGridScheme1.FiltrDaty4.NapisWartości = "(dowolny)";
            adGridScheme1.FiltrDaty4.PrzyszleDaty = false;
            adGridScheme1.FiltrDaty4.Size = new System.Drawing.Size(78, 14);
            adGridScheme1.FiltrDaty4.TabIndex = 14;
            adGridScheme1.FiltrDaty4.Visible = false;
            adGridScheme1.FiltrDaty4.WartoscDefault = adKontrolki.GridScheme.adFiltrDaty.adRodzajDaty.Any;
            // 
            // adGridScheme1.FiltrDaty5
            // 
            adGridScheme1.FiltrDaty5.adGridView = adGridScheme1.GridControl;
            adGridScheme1.FiltrDaty5.BezDowolna = false;
            adGridScheme1.FiltrDaty5.Location = new System.Drawing.Point(365, 3);
            adGridScheme1.FiltrDaty5.MultiWybor = false;
            adGridScheme1.FiltrDaty5.Name = "adFiltrDaty5";
            adGridScheme1.FiltrDaty5.Napis = ", z okresu:";
            adGridScheme1.FiltrDaty5.NapisDefault = "(dowolny)";
            adGridScheme1.FiltrDaty5.NapisWartości = "(dowolny)";
            adGridScheme1.FiltrDaty5.PrzyszleDaty = false;
            adGridScheme1.FiltrDaty5.Size = new System.Drawing.Size(78, 14);
            adGridScheme1.FiltrDaty5.TabIndex = 15;
            adGridScheme1.FiltrDaty5.Visible = false;
            adGridScheme1.FiltrDaty5.WartoscDefault = adKontrolki.GridScheme.adFiltrDaty.adRodzajDaty.Any;
            adGridScheme1.FiltryWczytane = false;
            // 
            // adGridScheme1.GridButton
            // 
            adGridScheme1.GridButton.FlatAppearance.BorderSize = 0;
            adGridScheme1.GridButton.FlatStyle = FlatStyle.Flat;
            adGridScheme1.GridButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            adGridScheme1.GridButton.ForeColor = System.Drawing.SystemColors.Control;
            adGridScheme1.GridButton.GridControl = adGridScheme1.GridControl;
            adGridScheme1.GridButton.Image = ((System.Drawing.Image)(resources.GetObject("adGridScheme1.GridButton.Image")));
            adGridScheme1.GridButton.Location = new System.Drawing.Point(3, 3);
            adGridScheme1.GridButton.Name = "adGridButton1";
            adGridScheme1.GridButton.Size = new System.Drawing.Size(42, 33);
            adGridScheme1.GridButton.TabIndex = 0;
            adGridScheme1.GridButton.Text = " ";
            adGridScheme1.GridButton.UseVisualStyleBackColor = true;
            // 
            // adGridScheme1.GridView
            // 
            adGridScheme1.GridView.Appearance.ColumnFilterButton.BackColor = System.Drawing.Color.FromArgb(255, 0, 0);
            adGridScheme1.GridView.Appearance.ColumnFilterButton.BackColor2 = System.Drawing.Color.FromArgb(0, 255, 0);
            adGridScheme1.GridView.Appearance.ColumnFilterButton.BorderColor = System.Drawing.Color.FromArgb(0, 0, 255);
            adGridScheme1.GridView.Appearance.ColumnFilterButton.ForeColor = System.Drawing.Color.Gray;
            adGridScheme1.GridView.Appearance.ColumnFilterButton.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.ColumnFilterButton.Options.UseBorderColor = true;
            adGridScheme1.GridView.Appearance.ColumnFilterButton.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.ColumnFilterButtonActive.BackColor = System.Drawing.Color.FromArgb(255, 0, 0);
            adGridScheme1.GridView.Appearance.ColumnFilterButtonActive.BackColor2 = System.Drawing.Color.FromArgb(0, 255, 0);
            adGridScheme1.GridView.Appearance.ColumnFilterButtonActive.BorderColor = System.Drawing.Color.FromArgb(0, 0, 255);
            adGridScheme1.GridView.Appearance.ColumnFilterButtonActive.ForeColor = System.Drawing.Color.Blue;
            adGridScheme1.GridView.Appearance.ColumnFilterButtonActive.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.ColumnFilterButtonActive.Options.UseBorderColor = true;
            adGridScheme1.GridView.Appearance.ColumnFilterButtonActive.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.Empty.BackColor = System.Drawing.Color.White;
            adGridScheme1.GridView.Appearance.Empty.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            adGridScheme1.GridView.Appearance.EvenRow.BackColor2 = System.Drawing.Color.FromArgb(250, 250, 250);
            adGridScheme1.GridView.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.EvenRow.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            adGridScheme1.GridView.Appearance.EvenRow.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.EvenRow.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.FilterCloseButton.BackColor = System.Drawing.Color.FromArgb(255, 0, 0);
            adGridScheme1.GridView.Appearance.FilterCloseButton.BackColor2 = System.Drawing.Color.FromArgb(0, 255, 0);
            adGridScheme1.GridView.Appearance.FilterCloseButton.BorderColor = System.Drawing.Color.FromArgb(0, 0, 255);
            adGridScheme1.GridView.Appearance.FilterCloseButton.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.FilterCloseButton.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            adGridScheme1.GridView.Appearance.FilterCloseButton.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.FilterCloseButton.Options.UseBorderColor = true;
            adGridScheme1.GridView.Appearance.FilterCloseButton.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.FilterPanel.BackColor = System.Drawing.Color.FromArgb(255, 0, 0);
            adGridScheme1.GridView.Appearance.FilterPanel.BackColor2 = System.Drawing.Color.FromArgb(0, 255, 0);
            adGridScheme1.GridView.Appearance.FilterPanel.ForeColor = System.Drawing.Color.White;
            adGridScheme1.GridView.Appearance.FilterPanel.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            adGridScheme1.GridView.Appearance.FilterPanel.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.FilterPanel.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.FixedLine.BackColor = System.Drawing.Color.FromArgb(255, 0, 0);
            adGridScheme1.GridView.Appearance.FixedLine.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(199, 224, 250);
            adGridScheme1.GridView.Appearance.FocusedRow.BackColor2 = System.Drawing.Color.FromArgb(199, 224, 250);
            adGridScheme1.GridView.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.FocusedRow.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.FocusedRow.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.FooterPanel.BackColor = System.Drawing.Color.FromArgb(255, 0, 0);
            adGridScheme1.GridView.Appearance.FooterPanel.BorderColor = System.Drawing.Color.FromArgb(0, 255, 0);
            adGridScheme1.GridView.Appearance.FooterPanel.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.FooterPanel.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.FooterPanel.Options.UseBorderColor = true;
            adGridScheme1.GridView.Appearance.FooterPanel.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.GroupButton.BackColor = System.Drawing.Color.FromArgb(157, 185, 200);
            adGridScheme1.GridView.Appearance.GroupButton.BorderColor = System.Drawing.Color.FromArgb(157, 185, 200);
            adGridScheme1.GridView.Appearance.GroupButton.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.GroupButton.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.GroupButton.Options.UseBorderColor = true;
            adGridScheme1.GridView.Appearance.GroupButton.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.GroupFooter.BackColor = System.Drawing.Color.FromArgb(167, 195, 210);
            adGridScheme1.GridView.Appearance.GroupFooter.BorderColor = System.Drawing.Color.FromArgb(167, 195, 210);
            adGridScheme1.GridView.Appearance.GroupFooter.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.GroupFooter.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.GroupFooter.Options.UseBorderColor = true;
            adGridScheme1.GridView.Appearance.GroupFooter.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.GroupPanel.BackColor = System.Drawing.Color.FromArgb(65, 65, 65);
            adGridScheme1.GridView.Appearance.GroupPanel.BackColor2 = System.Drawing.Color.White;
            adGridScheme1.GridView.Appearance.GroupPanel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            adGridScheme1.GridView.Appearance.GroupPanel.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.GroupPanel.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.GroupPanel.Options.UseFont = true;
            adGridScheme1.GridView.Appearance.GroupPanel.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.GroupRow.BackColor = System.Drawing.Color.FromArgb(199, 224, 250);
            adGridScheme1.GridView.Appearance.GroupRow.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.GroupRow.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.GroupRow.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            adGridScheme1.GridView.Appearance.HeaderPanel.BorderColor = System.Drawing.Color.FromArgb(240, 240, 240);
            adGridScheme1.GridView.Appearance.HeaderPanel.Font = new System.Drawing.Font("Tahoma", 8F);
            adGridScheme1.GridView.Appearance.HeaderPanel.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.HeaderPanel.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.HeaderPanel.Options.UseBorderColor = true;
            adGridScheme1.GridView.Appearance.HeaderPanel.Options.UseFont = true;
            adGridScheme1.GridView.Appearance.HeaderPanel.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            adGridScheme1.GridView.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            adGridScheme1.GridView.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            adGridScheme1.GridView.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(157, 185, 200);
            adGridScheme1.GridView.Appearance.HorzLine.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.OddRow.BackColor = System.Drawing.Color.White;
            adGridScheme1.GridView.Appearance.OddRow.BackColor2 = System.Drawing.Color.White;
            adGridScheme1.GridView.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.OddRow.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            adGridScheme1.GridView.Appearance.OddRow.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.OddRow.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.Preview.BackColor = System.Drawing.Color.FromArgb(217, 245, 255);
            adGridScheme1.GridView.Appearance.Preview.BackColor2 = System.Drawing.Color.White;
            adGridScheme1.GridView.Appearance.Preview.ForeColor = System.Drawing.Color.FromArgb(85, 128, 151);
            adGridScheme1.GridView.Appearance.Preview.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.Preview.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.Row.BackColor = System.Drawing.Color.White;
            adGridScheme1.GridView.Appearance.Row.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.Row.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.Row.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.RowSeparator.BackColor = System.Drawing.Color.White;
            adGridScheme1.GridView.Appearance.RowSeparator.BackColor2 = System.Drawing.Color.FromArgb(177, 205, 220);
            adGridScheme1.GridView.Appearance.RowSeparator.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(204, 229, 255);
            adGridScheme1.GridView.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            adGridScheme1.GridView.Appearance.SelectedRow.Options.UseBackColor = true;
            adGridScheme1.GridView.Appearance.SelectedRow.Options.UseForeColor = true;
            adGridScheme1.GridView.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(157, 185, 200);
            adGridScheme1.GridView.Appearance.VertLine.Options.UseBackColor = true;
            adGridScheme1.GridView.GridControl = adGridScheme1.GridControl;
            adGridScheme1.GridView.Name = "gridView2";
            adGridScheme1.GridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            adGridScheme1.GridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            adGridScheme1.GridView.OptionsBehavior.Editable = false;
            adGridScheme1.GridView.OptionsBehavior.ReadOnly = true;
            adGridScheme1.GridView.OptionsCustomization.AllowQuickHideColumns = false;
            adGridScheme1.GridView.OptionsFind.FindMode = DevExpress.XtraEditors.FindMode.Always;
            adGridScheme1.GridView.OptionsSelection.MultiSelect = true;
            adGridScheme1.GridView.OptionsView.EnableAppearanceEvenRow = true;
            adGridScheme1.GridView.OptionsView.EnableAppearanceOddRow = true;
            adGridScheme1.GridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            adGridScheme1.GridView.OptionsView.ShowFooter = true;
            adGridScheme1.GridView.OptionsView.ShowGroupPanel = false;
            adGridScheme1.GridView.PaintStyleName = "Skin";
            adGridScheme1.GridView.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(adGridScheme1_GridView_RowCellClick);
            adGridScheme1.GridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(adGridScheme1_GridView_CustomDrawCell);
            adGridScheme1.HasloWiki = "Lista_pozycje_dokumentów";
            adGridScheme1.Licznik = true;
            adGridScheme1.Location = new System.Drawing.Point(0, 0);
            adGridScheme1.Margin = new Padding(0);
            adGridScheme1.Name = "adGridScheme1";
            adGridScheme1.NapisFiltrów = "Pozycje dokumentów";
            // 
            // adGridScheme1.Save
            // 
            adGridScheme1.Save.Grid = null;
            adGridScheme1.Save.Location = new System.Drawing.Point(0, 0);
            adGridScheme1.Save.Margin = new Padding(0);
            adGridScheme1.Save.Name = "adSave1";
            adGridScheme1.Save.Size = new System.Drawing.Size(24, 25);
            adGridScheme1.Save.TabIndex = 4;
            adGridScheme1.Size = new System.Drawing.Size(1064, 513);
            adGridScheme1.SufixUkladu = "";
            adGridScheme1.TabIndex = 8;
            adGridScheme1.UkryjBelke = false;
            adGridScheme1.ZamienFiltry = true;
            adGridScheme1.ZapisFiltrow = true;
            adGridScheme1.ZaladujListe += new EventHandler(adGridScheme1_ZaladujListe);
            // 
            // tableLayoutPanel14
            // 
            tableLayoutPanel14.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanel14.ColumnCount = 6;
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel14.Controls.Add(simpleButton1, 3, 0);
            tableLayoutPanel14.Controls.Add(f_montuj, 4, 0);
            tableLayoutPanel14.Controls.Add(simpleButton2, 5, 0);
            tableLayoutPanel14.Dock = DockStyle.Fill;
            tableLayoutPanel14.Location = new System.Drawing.Point(3, 516);
            tableLayoutPanel14.Name = "tableLayoutPanel14";
            tableLayoutPanel14.RowCount = 1;
            tableLayoutPanel14.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel14.Size = new System.Drawing.Size(1058, 49);
            tableLayoutPanel14.TabIndex = 7;
            // 
            // simpleButton1
            // 
            simpleButton1.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            simpleButton1.Appearance.Options.UseFont = true;
            simpleButton1.Dock = DockStyle.Fill;
            simpleButton1.Image = Properties.Resources.drill1;
            simpleButton1.Location = new System.Drawing.Point(399, 3);
            simpleButton1.Margin = new Padding(1, 3, 1, 3);
            simpleButton1.Name = "simpleButton1";
            simpleButton1.Size = new System.Drawing.Size(218, 43);
            simpleButton1.TabIndex = 10;
            simpleButton1.Text = "&Montuj kaskadowo";
            simpleButton1.Click += new EventHandler(simpleButton1_Click);
            // 
            // f_montuj
            // 
            f_montuj.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            f_montuj.Appearance.Options.UseFont = true;
            f_montuj.Dock = DockStyle.Fill;
            f_montuj.Image = Properties.Resources.drill;
            f_montuj.Location = new System.Drawing.Point(619, 3);
            f_montuj.Margin = new Padding(1, 3, 1, 3);
            f_montuj.Name = "f_montuj";
            f_montuj.Size = new System.Drawing.Size(218, 43);
            f_montuj.TabIndex = 9;
            f_montuj.Text = "&Montuj komplet";
            f_montuj.Click += new EventHandler(f_montuj_Click);
            // 
            // simpleButton2
            // 
            simpleButton2.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            simpleButton2.Appearance.Options.UseFont = true;
            simpleButton2.Image = Properties.Resources.wh;
            simpleButton2.Location = new System.Drawing.Point(839, 3);
            simpleButton2.Margin = new Padding(1, 3, 1, 3);
            simpleButton2.Name = "simpleButton2";
            simpleButton2.Size = new System.Drawing.Size(218, 43);
            simpleButton2.TabIndex = 9;
            simpleButton2.Text = "&Zamów surowce";
            simpleButton2.Click += new EventHandler(simpleButton2_Click);
            // 
            // Z_Dokumenty
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(adGrupa1);
            Name = "Z_Dokumenty";
            Size = new System.Drawing.Size(1068, 599);
            ((System.ComponentModel.ISupportInitialize)adGrupa1).EndInit();
            adGrupa1.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)adGridScheme1.GridView).EndInit();
            tableLayoutPanel14.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
