/*
 * Lists warehouse issue documents (TypDokumentuGT.WydanieMagazynowe) in a filterable grid and
 * completes the selected postponed ones through an ERP COM session. adGridScheme1_ZaladujListe
 * fills the filter options once, fetches the documents and builds a DataTable with one row per
 * document, showing only its first non-service goods position. simpleButton2_Click opens a session
 * and tries to save each selected Odlozony document as Wykonany. If that save fails, it reads the
 * shortage positions, covers them with an MM transfer and/or assemblies, and saves again. If the
 * second attempt does not complete, it deletes whatever it created. The buffor field caches the
 * goods, contractors and address history for one list load, and every path that changes data ends
 * by calling adGridScheme1_ZaladujListe again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using adKontrolki;
using adKontrolki.GridScheme;
using adBazaERP.Encje;
using DevExpress.LookAndFeel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraWaitForm;
using System.Data;
using adKontrolkiADVv2;
using MontazystaGTv2;
using adBazaNXv2;
using NexoSfera;
using adWspolne;
using MontazystaGTv2.Baza.Encje;
using adBazaGTv2;

namespace KompletacjaPLUS.Interfejs
{
    public partial class Z_DokumentyWZ : UserControl
    {
        /// <summary>
        /// The cache is created here, after InitializeComponent, so it exists before any call to
        /// adGridScheme1_ZaladujListe.
        /// </summary>
        public Z_DokumentyWZ()
        {
            InitializeComponent();
            buffor = new _BufforGT(Program.BazaGT);
        }

        /// <summary>
        /// Cache filled at the start of each list load (ZaladujTowaryGTplus, ZaladujKontrahent) and
        /// read while the rows are built, through GetKontrahent and GetAdresHistoria.
        /// </summary>
        private adBazaERP.IBufforERP buffor;

        /// <summary>
        /// A Ctrl+double-click on the document number cell opens a preview of that row's document
        /// and then rebuilds the list. Every exception is swallowed, so a failed cast or lookup
        /// does nothing.
        /// </summary>
        private void adGridScheme1_GridView_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            try
            {
                // The cast relies on the grid's DataSource being the DataTable built in
                // adGridScheme1_ZaladujListe.
                DataRowView rowView = (DataRowView)adGridScheme1.GridView.GetRow(e.RowHandle);
                // Single clicks fall through and do nothing; only a double click with Ctrl held is
                // handled.
                if (e.Clicks == 2)
                {
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        // This caption must match the column name added in
                        // adGridScheme1_ZaladujListe, so renaming one requires renaming the other.
                        if (e.Column.FieldName == "Nr pełny - Nr oryginału")
                        {
                            // Column 0 holds the document itself (IDokumentERP), not a position.
                            if (((IDokumentERP)rowView.Row.ItemArray[0]) != null) // dokument handlowy
                            {
                                // The last argument passes Program.BazaGT only when RodzajERP is
                                // Nexo, and null for every other ERP type.
                                adPodgladDokumentu.PopUp(((IDokumentERP)rowView.Row.ItemArray[0]).Id, "Dokument: " + ((IDokumentERP)rowView.Row.ItemArray[0]).NrPelny, Program.BazaGT.BazaSQL, Ustawienia.Handler.RodzajERP == RodzajERP.Nexo ? Program.BazaGT : null);
                                // The whole list is refetched after the preview call, so any
                                // change to the document shows up in the grid.
                                adGridScheme1_ZaladujListe(null, null);
                            }
                            // Returns for this column whether or not column 0 held a document.
                            return;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Public and called from three places: the grid's ZaladujListe event, after a preview, and
        /// at the end of simpleButton2_Click. sender and e are never read, so passing null for both
        /// is fine.
        /// </summary>
        public void adGridScheme1_ZaladujListe(object sender, EventArgs e)
        {
            string nError;
            IDokumentERP[] m_Dokumenty;
            IMagazynERP[] m_Magazyny;
            IUzytkownikERP[] m_Uzytkownicy;

            // DodajOpcje appends options. Without this one-time guard, every reload would add the
            // warehouses, statuses and users to the filters again as duplicates.
            if (adGridScheme1.FiltryWczytane == false)
            {
                adGridScheme1.Filtr1.NapisDefault = "(dowolnego)";
                adGridScheme1.Filtr1.WartoscDefault = null;

                // nError is not checked. A failed fetch leaves the warehouse filter with only its
                // default option. Only warehouses in the user's Dostepne_Magazyny are added,
                // sorted by Symbol.
                Program.BazaGT.Magazyny.PobierzMagazyny(out m_Magazyny, out nError);
                if (m_Magazyny != null && m_Magazyny.Count() > 0)
                {
                    foreach (IMagazynERP magazyn in m_Magazyny.OrderBy(m => m.Symbol))
                    {
                        if (Ustawienia.Handler.WybranyUzytkownik.Dostepne_Magazyny.Any(x => x.Id == magazyn.Id))
                            adGridScheme1.Filtr1.DodajOpcje(new FiltrOpcja(magazyn.Symbol + " - " + magazyn.Nazwa, magazyn));
                        else continue;
                    }
                }

                adGridScheme1.Filtr2.NapisDefault = "(dowolny)";
                adGridScheme1.Filtr2.WartoscDefault = null;
                // The status filter offers exactly these two statuses, plus the "(dowolny)"
                // default that stands for any status.
                adGridScheme1.Filtr2.DodajOpcje(new FiltrOpcja("wykonany", StatusDokumentuGT.Wykonany));
                adGridScheme1.Filtr2.DodajOpcje(new FiltrOpcja("odłożony", StatusDokumentuGT.Odlozony));

                // Odlozony is preselected. Copying the selection into OpcjaDomyslna makes
                // Odlozony, not "(dowolny)", the value the filter returns to by default.
                adGridScheme1.Filtr2.UstawWartoscEquals(StatusDokumentuGT.Odlozony, true);
                adGridScheme1.Filtr2.OpcjaDomyslna = adGridScheme1.Filtr2.WybranaOpcja;

                adGridScheme1.Filtr3.NapisDefault = "(dowolny)";
                adGridScheme1.Filtr3.WartoscDefault = null;
                // Unlike the warehouses, all users are added without any access check, sorted by
                // first name only.
                Program.BazaGT.Uzytkownicy.PobierzUzytkownikow(out m_Uzytkownicy, out nError);
                if (m_Uzytkownicy != null && m_Uzytkownicy.Count() > 0)
                {
                    foreach (IUzytkownikERP uzytkownik in m_Uzytkownicy.OrderBy(u => u.Imie))
                    {
                        adGridScheme1.Filtr3.DodajOpcje(new FiltrOpcja(uzytkownik.Imie + " " + uzytkownik.Nazwisko, uzytkownik));
                    }
                }

                // The creation-date filter is preset to the current month, and that preset also
                // becomes its default.
                adGridScheme1.FiltrDaty1.Visible = true;
                adGridScheme1.FiltrDaty1.UstawWartosc(adFiltrDaty.adRodzajDaty.MiesiacBiezacy, true, null, null);
                adGridScheme1.FiltrDaty1.OpcjaDomyslna = adGridScheme1.FiltrDaty1.WybranaOpcja;
                adGridScheme1.FiltryWczytane = true;
            }

            // Pairs with PrzywrocUklad at the end of the method, which runs even when the fetch
            // fails. The grid's columns are cleared and recreated in between.
            adGridScheme1.ZalpamietajUklad();
            // The filter values are passed as typed values, and a null selection means no
            // restriction. The status becomes a one-element array or null. The table is rebuilt
            // only when the call returns true and a non-null array comes back; otherwise the grid
            // keeps its previous data.
            if (adKontrolkiADVv2.adBazaERPext.DokumentyMgrExt.PobierzDokumenty(KontrolkiADVv2.BazaSubiekt.Dokumenty, out m_Dokumenty, out nError, TypDokumentuGT.WydanieMagazynowe, (IMagazynERP)adGridScheme1.Filtr1.WybranaOpcja?.Wartosc, (IUzytkownikERP)adGridScheme1.Filtr3.WybranaOpcja?.Wartosc, null, adGridScheme1.FiltrDaty1, adGridScheme1.FiltrDaty2, adGridScheme1.Filtr2.WybranaOpcja?.Wartosc != null ? new StatusDokumentuGT[] { (StatusDokumentuGT)adGridScheme1.Filtr2.WybranaOpcja.Wartosc } : null) && m_Dokumenty != null)
            {
                // Column order matters because later calls address columns by index: 0 Dokument, 1
                // date issued, 2 number, 3 issuer, 7 completion date, 8 status, and 15, 17 and 18
                // for quantity, stock and reservation.
                DataTable dt = new DataTable();
                dt.Columns.Add("Dokument", typeof(IDokumentERP));
                dt.Columns.Add("Data wystawienia", typeof(DateTime));
                dt.Columns.Add("Nr pełny - Nr oryginału", typeof(string));
                dt.Columns.Add("Wystawił", typeof(string));
                dt.Columns.Add("Kontrahent", typeof(string));
                dt.Columns.Add("Miejscowość", typeof(string));
                dt.Columns.Add("Uwagi dokumentu", typeof(string));
                dt.Columns.Add("Termin realizacji", typeof(DateTime));
                dt.Columns.Add("Status", typeof(string));

                dt.Columns.Add("Rodzaj", typeof(string));
                dt.Columns.Add("Symbol", typeof(string));
                dt.Columns.Add("Nazwa", typeof(string));
                dt.Columns.Add("Opis", typeof(string));
                dt.Columns.Add("Grupa", typeof(string));
                dt.Columns.Add("Cechy", typeof(string));
                dt.Columns.Add("Ilość", typeof(decimal));
                dt.Columns.Add("Jm", typeof(string));

                dt.Columns.Add("Stan", typeof(decimal));
                dt.Columns.Add("Rezerwacja", typeof(decimal));
                dt.Columns.Add("Opis pozycji", typeof(string));

                // Goods are preloaded for the positions of every fetched document, including
                // documents the warehouse check below skips. Positions with Towar_Id of 0 or less
                // are left out.
                buffor.ZaladujTowaryGTplus(m_Dokumenty.SelectMany(x => x.PozycjeDokumentu).Where(x => x.Towar_Id > 0).Select(x => x.Towar_Id).ToArray());

                // Payers and recipients both go into the same contractor cache. Payers are needed
                // for the Kontrahent and Miejscowość fallback.
                buffor.ZaladujKontrahent(m_Dokumenty.Select(x => x.Platnik_Id).ToArray());
                buffor.ZaladujKontrahent(m_Dokumenty.Select(x => x.Odbiorca_Id).ToArray());

                // Rows are added in document Id order. A document whose Magazyn_Id is not among
                // the user's available warehouses is skipped, even when the warehouse filter is
                // set to any.
                foreach (IDokumentERP dok in m_Dokumenty.OrderBy(o => o.Id))
                {
                    if (Ustawienia.Handler.WybranyUzytkownik.Dostepne_Magazyny.Any(x => x.Id == dok.Magazyn_Id))
                    {
                        // The goods columns describe a single position: the first one with a
                        // non-null Towar that is not a Usługa. Further positions of the same
                        // document are not shown.
                        IPozycjaDokumentuERP pozycja = null;
                        // When no such position exists, pozycja stays null. The text goods columns
                        // then get "", Grupa gets "---", and the decimal columns get null.
                        if (dok.PozycjeDokumentu.Count(x => x.Towar != null && x.RodzajTowaru != RodzajTowaruERP.Usługa) > 0)
                            pozycja = dok.PozycjeDokumentu.First(x => x.Towar != null && x.RodzajTowaru != RodzajTowaruERP.Usługa);

                        // The rows assume DataWyst has a value and NrPelnyOryg is not null.
                        // Kontrahent and Miejscowość come from the historical recipient address
                        // when it exists; otherwise from the payer's AdresSiedziby; and failing
                        // that, the payer's Symbol and "". Stan and Rezerwacja are summed over all
                        // warehouses when no warehouse is selected, and over the selected one only
                        // otherwise. For example, with stock 5 in A and 3 in B, selecting A gives
                        // 5 and any warehouse gives 8.
                        dt.Rows.Add(
                            dok,
                            dok.DataWyst.Value,
                            dok.NrPelny + (dok.NrPelnyOryg.Trim().Length > 0 ? " - " + dok.NrPelnyOryg.Trim() : ""),
                            dok.Wystawil,
                            buffor.GetAdresHistoria(dok.OdbiorcaAdresH_Id) == null ? (buffor.GetKontrahent(dok.Platnik_Id) != null && buffor.GetKontrahent(dok.Platnik_Id).AdresSiedziby != null ? buffor.GetKontrahent(dok.Platnik_Id).AdresSiedziby.Nazwa : buffor.GetKontrahent(dok.Platnik_Id)?.Symbol) : buffor.GetAdresHistoria(dok.OdbiorcaAdresH_Id).Nazwa,
                            buffor.GetAdresHistoria(dok.OdbiorcaAdresH_Id) == null ? (buffor.GetKontrahent(dok.Platnik_Id) != null && buffor.GetKontrahent(dok.Platnik_Id).AdresSiedziby != null ? buffor.GetKontrahent(dok.Platnik_Id).AdresSiedziby.Miejscowosc : "") : buffor.GetAdresHistoria(dok.OdbiorcaAdresH_Id).Miejscowosc,
                            dok.Uwagi,
                            dok.TerminRealizacji,
                            ExStatusyDok.GetNapis(dok.StatusDokumentuGT),

                            (pozycja != null ? pozycja.Towar.Rodzaj.ToString() : null) ?? "",
                            (pozycja != null ? pozycja.Towar.Symbol : null) ?? "",
                            (pozycja != null ? pozycja.Towar.Nazwa : null) ?? "",
                            (pozycja != null ? pozycja.Towar.Opis : null) ?? "",
                            (pozycja != null ? pozycja.Towar.GrupaTowaru : null) != null ? pozycja.Towar.GrupaTowaru.ToString() : "---",
                            pozycja == null ? "" : String.Join("; ", pozycja.Towar.Cechy.OrderBy(c => c.CechaTowaru.Nazwa).Select(c => c.CechaTowaru.Nazwa)),
                            pozycja != null ? pozycja.IloscMagazynowa : (decimal?)null,
                            (pozycja != null ? pozycja.Towar.Jm : null) ?? "",
                            pozycja != null ? (adGridScheme1.Filtr1.WybranaOpcja == null || adGridScheme1.Filtr1.WybranaOpcja.Wartosc == null ? pozycja.Towar.StanyMagazynowe.Sum(s => s.Stan) : pozycja.Towar.StanyMagazynowe.Where(s => s.Magazyn_Id == ((IMagazynERP)adGridScheme1.Filtr1.WybranaOpcja.Wartosc).Id).Sum(s => s.Stan)) : (decimal?)null,
                            pozycja != null ? (adGridScheme1.Filtr1.WybranaOpcja == null || adGridScheme1.Filtr1.WybranaOpcja.Wartosc == null ? pozycja.Towar.StanyMagazynowe.Sum(s => s.StanRezerwacji) : pozycja.Towar.StanyMagazynowe.Where(s => s.Magazyn_Id == ((IMagazynERP)adGridScheme1.Filtr1.WybranaOpcja.Wartosc).Id).Sum(s => s.StanRezerwacji)) : (decimal?)null,
                            (pozycja != null ? pozycja.Opis : null) ?? ""
                            );
                    }
                    else
                        continue;
                }

                // The column clear and the rebind are wrapped in BeginUpdate and EndUpdate. The
                // columns are cleared and the source reset so that the view takes its columns from
                // the new table.
                adGridScheme1.GridControl.BeginUpdate();
                adGridScheme1.GridView.Columns.Clear();
                adGridScheme1.GridControl.DataSource = null;
                adGridScheme1.GridControl.DataSource = dt;

                // Column 0 holds the IDokumentERP object that the double-click handler reads
                // through ItemArray[0]. It is hidden rather than removed.
                adGridScheme1.UkryjCalkowicieKolumny(0);
                // Links columns 1, 3 and 8 to FiltrDaty1, Filtr3 and Filtr2 respectively, position
                // by position.
                adGridScheme1.WylaczFiltry(new int[] { 1, 3, 8 }, new adFiltr[] { adGridScheme1.FiltrDaty1, adGridScheme1.Filtr3, adGridScheme1.Filtr2 });

                // Indices 1 and 7 are the date issued and completion date columns of the table
                // above.
                adGridScheme1.UstawTypDaty(1, 7);
                // Indices 15, 17 and 18 are Ilość, Stan and Rezerwacja.
                adGridScheme1.UstawTypDecimal(15, 17, 18);

                // Column 2 is "Nr pełny - Nr oryginału", the same column the double-click handler
                // reacts to.
                adGridScheme1.PodlinkujKolumny(2);
                adGridScheme1.UstawTypDokumentu(2);

                adGridScheme1.GridControl.EndUpdate();
            }

            // Runs on every call, including when no table was built.
            adGridScheme1.PrzywrocUklad();
        }

        private void adGridScheme1_GridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
        }

        /// <summary>
        /// "Realizuj" handler. Works only with a non-empty selection and an ERP type of Navireo,
        /// SubiektGT or Nexo. It shows a wait form, opens a session, processes each selected
        /// document with its own rollback, releases the COM managers, closes the session and
        /// reloads the list.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            // With no selected rows, the method goes straight to the list reload at its end.
            if (adGridScheme1.WybraneWiersze<IDokumentERP>() != null && adGridScheme1.WybraneWiersze<IDokumentERP>().Count() > 0)
            {
                if (Ustawienia.Handler.RodzajERP != RodzajERP.Navireo && Ustawienia.Handler.RodzajERP != RodzajERP.SubiektGT && Ustawienia.Handler.RodzajERP != RodzajERP.Nexo)
                {
                    // This return also skips the list reload.
                    return;
                }

                try
                {
                    // Wait-form errors are ignored. Each later path closes the form only if it is
                    // still visible.
                    SplashScreenManager.ShowForm(FindForm(), typeof(DemoWaitForm), false, false);
                    SplashScreenManager.Default.SetWaitFormDescription("Proszę czekać...");
                    if (Ustawienia.Handler.RodzajERP == RodzajERP.Navireo)
                        SplashScreenManager.Default.SetWaitFormCaption("Uruchamianie Navireo");
                    if (Ustawienia.Handler.RodzajERP == RodzajERP.SubiektGT)
                        SplashScreenManager.Default.SetWaitFormCaption("Uruchamianie Subiekta GT");
                    if (Ustawienia.Handler.RodzajERP == RodzajERP.Nexo)
                        SplashScreenManager.Default.SetWaitFormCaption("Uruchamianie Sfery Nexo");
                }
                catch { }

                // COM handles for one click. Whichever session is opened is shared by every
                // selected document and is closed in the outer finally.
                InsERT.GT GTcore = null;
                InsERT.Subiekt subiekt = null;
                InsERT.Navireo navireo = null;
                InsERT.SuDokumentyManager subiektDokumenty = null;
                InsERT.TowaryManager subiektTowary = null;

                string error;

                try
                {
                    if (Ustawienia.Handler.RodzajERP == RodzajERP.SubiektGT)
                    {
                        // The -1 argument and the connection string are passed unchanged to
                        // UruchomSfere. On failure, this return still triggers the outer finally,
                        // so ZamknijSfere is called there as well.
                        if (MontazystaGTv2.SferaCore.UruchomSfere(out error, out GTcore, out subiekt, -1, Ustawienia.Handler.UstawieniaBazyGT.ConnectionString, Ustawienia.Handler.WybranyUzytkownik))
                        {
                            subiektDokumenty = subiekt.SuDokumentyManager;
                            subiektTowary = subiekt.TowaryManager;
                        }
                        else
                        {
                            MontazystaGTv2.SferaCore.ZamknijSfere(GTcore, subiekt);
                            try { if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible) SplashScreenManager.CloseForm(); }
                            catch { }
                            MessageBox.Show("Błąd uruchamiania Subiekta GT.", "Błąd Subiekta GT", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }

                    // The Navireo session fills the same two manager variables, so later code
                    // branches on the ERP type only to set MagazynId and to choose the assembly
                    // call.
                    if (Ustawienia.Handler.RodzajERP == RodzajERP.Navireo)
                    {
                        if (MontazystaGTv2.SferaCore.UruchomNavireo(out error, out navireo, -1, Ustawienia.Handler.UstawieniaBazyGT.ConnectionString, Ustawienia.Handler.WybranyUzytkownik))
                        {
                            subiektDokumenty = navireo.SuDokumentyManager;
                            subiektTowary = navireo.TowaryManager;
                        }
                        else
                        {
                            MontazystaGTv2.SferaCore.ZamknijNavireo(navireo);
                            try { if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible) SplashScreenManager.CloseForm(); }
                            catch { }
                            MessageBox.Show("Błąd uruchamiania Subiekta GT.", "Błąd Subiekta GT", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }

                    // The wait form is closed before the per-document loop, which may show message
                    // boxes.
                    try { if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible) SplashScreenManager.CloseForm(); }
                    catch { }

                    // Each document has its own try block. An exception that escapes it shows the
                    // error and returns, so the remaining selected documents are not processed and
                    // the list is not reloaded.
                    foreach (IDokumentERP dok in adGridScheme1.WybraneWiersze<IDokumentERP>())
                    {
                        try
                        {
                            // Only Odlozony documents are processed; any other status only gets a
                            // message.
                            if (dok.StatusDokumentuGT == StatusDokumentuGT.Odlozony)
                            {
                                InsERT.SuDokument wz = null;
                                InsERT.SuBraki wzBrakujace = null;
                                InsERT.SuDokument zk = null;
                                // realizacja, id_mm and ListaMontaży record what this document has
                                // completed or created. The finally block below uses them to
                                // decide what to delete.
                                bool realizacja = false;
                                int id_mm = 0;
                                List<MontazGT> ListaMontaży = new List<MontazGT>();

                                try
                                {
                                    // When the document points to a Rezerwacja that is not a
                                    // ZamowienieOdbiorcy, the linked document is loaded and
                                    // changed instead of this one. The same choice is made again
                                    // at the retry.
                                    wz = dok.DoDokument != null && dok.DoDokument.TypDokumentuGT == TypDokumentuGT.Rezerwacja && dok.DoDokument.PodTypDokumentuGT != PodTypDokumentuGT.ZamowienieOdbiorcy ? subiektDokumenty.WczytajDokument(dok.DoDokument_Id) : subiektDokumenty.WczytajDokument(dok.Id);
                                    wz.StatusDokumentu = InsERT.SubiektDokumentStatusEnum.Wykonany;

                                    try
                                    {
                                        // When this first save succeeds, realizacja stays false,
                                        // but id_mm is 0 and no assemblies exist, so the rollback
                                        // below deletes nothing.
                                        wz.Zapisz();

                                        // A linked ZamowienieOdbiorcy gets the same status, as
                                        // after the second save below.
                                        try
                                        {
                                            if (dok.DoDokument != null && dok.DoDokument.TypDokumentuGT == TypDokumentuGT.Rezerwacja && dok.DoDokument.PodTypDokumentuGT == PodTypDokumentuGT.ZamowienieOdbiorcy)
                                            {
                                                zk = subiektDokumenty.WczytajDokument(dok.DoDokument_Id);
                                                zk.StatusDokumentu = InsERT.SubiektDokumentStatusEnum.Wykonany;
                                                zk.Zapisz();
                                            }
                                        }
                                        catch { MessageBox.Show("Błąd zmiany statusu zamówienia", "Błąd Subiekta GT", MessageBoxButtons.OK, MessageBoxIcon.Hand); }
                                        finally
                                        {
                                            if (zk != null)
                                            {
                                                try { zk.Zamknij(); }
                                                catch { }
                                                System.Runtime.InteropServices.Marshal.ReleaseComObject(zk);
                                                zk = null;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // Errors from the simulated save are ignored. The shortage
                                        // positions are read right after it.
                                        try { wz.ZapiszSymulacja(); }
                                        catch { }

                                        List<Tuple<int, int, decimal>> list_MM = new List<Tuple<int, int, decimal>>();

                                        wzBrakujace = wz.PozycjeBrakujace;
                                        // The COM collection is read with 1-based indices, from 1
                                        // to Liczba inclusive.
                                        for (int i = 1; i <= wzBrakujace.Liczba; i++)
                                        {
                                            InsERT.SuBrak brak = null;
                                            InsERT.Towar subiektTowar = null;
                                            try
                                            {
                                                brak = (InsERT.SuBrak)wzBrakujace.get_Element(i);
                                                subiektTowar = subiektTowary.WczytajTowarWg(brak.TowarId, InsERT.TowarParamWyszukEnum.Identyfikator);
                                                // Each tuple holds a group, TowarId and Brak. Goods
                                                // with Rodzaj 1 go into the MM group; goods with
                                                // Rodzaj 8 are handled in the assembly block;
                                                // shortages with any other Rodzaj are ignored.
                                                if (subiektTowar.Rodzaj == 1)
                                                {
                                                    list_MM.Add(new Tuple<int, int, decimal>(1, brak.TowarId, brak.Brak));
                                                }

                                                if (subiektTowar.Rodzaj == 8)
                                                {
                                                    list_MM.Add(new Tuple<int, int, decimal>(8, brak.TowarId, brak.Brak));
                                                }
                                            }
                                            catch
                                            {
                                                MessageBox.Show("Błąd określania braków magazynowych", "Błąd Subiekta GT", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                // This return leaves the whole click handler. The
                                                // finally blocks still release wz and close the
                                                // session, but later documents and the list reload
                                                // are skipped.
                                                return;
                                            }
                                            finally
                                            {
                                                if (subiektTowar != null)
                                                {
                                                    try { subiektTowar.Zamknij(); }
                                                    catch { }
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(subiektTowar);
                                                    subiektTowar = null;
                                                }
                                                if (brak != null)
                                                {
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(brak);
                                                    brak = null;
                                                }
                                            }
                                        }

                                        // These values are read now because wz is released next
                                        // and loaded again only for the retry.
                                        int wz_magNadawcy = wz.MagazynNadawczyId;

                                        // Only the date part is kept. It is used as the MM issue
                                        // date and as both dates passed to the assembly calls.
                                        DateTime wz_dataMagazynowa = ((DateTime)wz.DataMagazynowa).Date;

                                        if (wz != null)
                                        {
                                            try { wz.Zamknij(); }
                                            catch { }
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(wz);
                                            wz = null;
                                        }

                                        // An MM is created only when at least one shortage falls
                                        // in group 1.
                                        if (list_MM.Count(x => x.Item1 == 1) > 0)
                                        {
                                            InsERT.SuDokument mm = null;
                                            InsERT.SuPozycje mmpoz = null;
                                            try
                                            {
                                                // The session's MagazynId is set to MagazynAId
                                                // before DodajMM and set back to the document's
                                                // warehouse before the WZ is loaded again.
                                                if (navireo != null) navireo.MagazynId = Ustawienia.Handler.Parametry.MagazynAId;
                                                else subiekt.MagazynId = Ustawienia.Handler.Parametry.MagazynAId;
                                                mm = subiektDokumenty.DodajMM();

                                                mm.DataWystawienia = wz_dataMagazynowa;
                                                mm.MagazynNadawczyId = Ustawienia.Handler.Parametry.MagazynAId;
                                                // The MM moves goods from MagazynAId into the WZ's
                                                // sending warehouse. Each line gets IloscJm equal to
                                                // the Brak value; for example, a Brak of 4 gives a
                                                // line of 4.
                                                mm.MagazynOdbiorczyId = wz_magNadawcy;

                                                mmpoz = mm.Pozycje;

                                                foreach (Tuple<int, int, decimal> pozycja in list_MM.Where(x => x.Item1 == 1))
                                                {
                                                    InsERT.SuPozycja mmpozycja = null;
                                                    try
                                                    {
                                                        mmpozycja = (InsERT.SuPozycja)mmpoz.Dodaj(pozycja.Item2);
                                                        mmpozycja.IloscJm = pozycja.Item3;
                                                    }
                                                    catch
                                                    {
                                                        MessageBox.Show("Błąd generowania MM", "Błąd Subiekta GT", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                        // As with the shortage loop, this return leaves the
                                                        // whole handler and skips later documents.
                                                        return;
                                                    }
                                                    finally
                                                    {
                                                        if (mmpozycja != null)
                                                        {
                                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(mmpozycja);
                                                            mmpozycja = null;
                                                        }
                                                    }
                                                }

                                                // uwagi mm jako numer wz
                                                mm.Uwagi = "Do realizacji: " + dok.NrPelny;

                                                try
                                                {
                                                    // Once the MM is saved, its id is kept so it can be
                                                    // deleted if the later steps do not complete.
                                                    mm.Zapisz();
                                                    id_mm = (int)mm.Identyfikator;
                                                    realizacja = true;
                                                }
                                                catch
                                                {
                                                    // When the save throws, the MM is shown with
                                                    // Wyswietl(false). If an identifier can then be
                                                    // read, the MM counts as saved; if not, continue
                                                    // moves on to the next document after the finally
                                                    // blocks have run.
                                                    mm.Wyswietl(false);
                                                    try
                                                    {
                                                        id_mm = (int)mm.Identyfikator;
                                                        realizacja = true;
                                                    }
                                                    catch
                                                    {
                                                        continue;
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                                MessageBox.Show("Błąd zapisu MM", "Błąd Subiekta GT", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                // Any other MM error skips the rest of this
                                                // document. Because realizacja is still false and
                                                // id_mm is 0, nothing is deleted for it.
                                                continue;
                                            }
                                            finally
                                            {
                                                if (mmpoz != null)
                                                {
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mmpoz);
                                                    mmpoz = null;
                                                }
                                                if (mm != null)
                                                {
                                                    try { mm.Zamknij(); }
                                                    catch { }
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mm);
                                                    mm = null;
                                                }
                                            }
                                        }

                                        // MONTAŻYSTA
                                        if (list_MM.Count(x => x.Item1 == 8) > 0)
                                        {
                                            // Resetting realizacja means the assemblies must
                                            // succeed as well as the MM. The first failure sets it
                                            // back to false and stops further assemblies.
                                            realizacja = false;
                                            foreach (Tuple<int, int, decimal> pozycja in list_MM.Where(x => x.Item1 == 8))
                                            {
                                                ITowarERP komplet = null;
                                                // The kit is read from Program.BazaGT by the TowarId
                                                // in Item2. A failed read is treated like a failed
                                                // assembly.
                                                if ((subiekt != null || navireo != null) && Program.BazaGT.Towary.PobierzTowar(out komplet, out error, pozycja.Item2) && komplet != null)
                                                {
                                                    MontazGT mont = null;
                                                    // The Navireo or GT variant is chosen by which
                                                    // session is open. Item3 is the quantity to
                                                    // assemble, and MagazynAId, the WZ's sending
                                                    // warehouse and the WZ's stock date are passed
                                                    // along; the remaining arguments are fixed.
                                                    if (navireo != null ? Montazysta.NV_MontujProporcjonalnie(out error, out mont, navireo, Program.BazaGT, Ustawienia.Handler.WybranyUzytkownik, PochodzenieMontazu.MWGT, "Do dokumentu: " + dok.NrPelny, komplet, pozycja.Item3, true, -1, 1, Ustawienia.Handler.Parametry.MagazynAId, "Do dokumentu: " + dok.NrPelny,null,null, wz_magNadawcy, "Do dokumentu: " + dok.NrPelny, null, null, true, false, false, false, 0, 0, 0, 0, null, wz_dataMagazynowa, wz_dataMagazynowa)
                                                        : Montazysta.GT_MontujProporcjonalnie(out error, out mont, subiekt, Program.BazaGT, Ustawienia.Handler.WybranyUzytkownik, PochodzenieMontazu.MWGT, "Do dokumentu: " + dok.NrPelny, komplet, pozycja.Item3, true, -1, 1, Ustawienia.Handler.Parametry.MagazynAId, "Do dokumentu: " + dok.NrPelny,null,null, wz_magNadawcy, "Do dokumentu: " + dok.NrPelny, null, null, true, false, false, false, 0, 0, 0, 0, null, wz_dataMagazynowa, wz_dataMagazynowa))
                                                    {
                                                        // Each assembly is recorded so the finally block can
                                                        // delete it, together with its documents, if the WZ
                                                        // is not completed.
                                                        ListaMontaży.Add(mont);
                                                        realizacja = true;
                                                    }
                                                    else
                                                    {
                                                        MessageBox.Show("Błąd montażu", "Błąd Montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                        realizacja = false;
                                                        // Assemblies created before this failure stay in
                                                        // ListaMontaży and are deleted in the finally block.
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    MessageBox.Show("Błąd pobierania danych o komplecie do montażu", "Błąd Montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                    realizacja = false;
                                                    break;
                                                }
                                            }
                                        }

                                        // The WZ is saved again only when realizacja is true. With
                                        // no group 1 or group 8 shortages, realizacja is false,
                                        // the WZ is left as it is, and nothing is deleted.
                                        // Example: two kits, the second assembly fails, so there
                                        // is no retry, and both the MM and the first assembly are
                                        // deleted.
                                        if (realizacja == true)
                                        {
                                            realizacja = false;
                                            if (navireo != null) navireo.MagazynId = dok.Magazyn_Id;
                                            else subiekt.MagazynId = dok.Magazyn_Id;

                                            // The WZ is loaded again after the stock moves, using
                                            // the same choice of document as the first attempt.
                                            wz = dok.DoDokument != null && dok.DoDokument.TypDokumentuGT == TypDokumentuGT.Rezerwacja && dok.DoDokument.PodTypDokumentuGT != PodTypDokumentuGT.ZamowienieOdbiorcy ? subiektDokumenty.WczytajDokument(dok.DoDokument_Id) : subiektDokumenty.WczytajDokument(dok.Id);
                                            wz.StatusDokumentu = InsERT.SubiektDokumentStatusEnum.Wykonany;

                                            try
                                            {
                                                wz.Zapisz();
                                                // realizacja becomes true once the WZ save succeeds.
                                                // A later failure on the linked order does not reset
                                                // it.
                                                realizacja = true;

                                                try
                                                {
                                                    // After the WZ is saved, a linked ZamowienieOdbiorcy
                                                    // gets the same status. Failures here are only
                                                    // reported and do not roll back the WZ, MM or
                                                    // assemblies.
                                                    if (dok.DoDokument != null && dok.DoDokument.TypDokumentuGT == TypDokumentuGT.Rezerwacja && dok.DoDokument.PodTypDokumentuGT == PodTypDokumentuGT.ZamowienieOdbiorcy)
                                                    {
                                                        zk = subiektDokumenty.WczytajDokument(dok.DoDokument_Id);
                                                        zk.StatusDokumentu = InsERT.SubiektDokumentStatusEnum.Wykonany;
                                                        zk.Zapisz();
                                                    }
                                                }
                                                catch { MessageBox.Show("Błąd zmiany statusu zamówienia", "Błąd Subiekta GT", MessageBoxButtons.OK, MessageBoxIcon.Hand); }
                                                finally
                                                {
                                                    if (zk != null)
                                                    {
                                                        try { zk.Zamknij(); }
                                                        catch { }
                                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(zk);
                                                        zk = null;
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                                // As for the MM, the WZ is shown. A loaded WZ
                                                // always has an identifier, so it counts as
                                                // completed only when it is now saved as executed.
                                                wz.Wyswietl(false);
                                                try
                                                {
                                                    int id_wz = (int)wz.Identyfikator;
                                                    IDokumentERP zapisana;
                                                    realizacja = Program.BazaGT.Dokumenty.PobierzDokument(out zapisana, out error, id_wz) && zapisana.StatusDokumentuGT == StatusDokumentuGT.Wykonany;
                                                }
                                                catch
                                                {
                                                    realizacja = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any other failure for this document is reported here. The
                                    // finally block then deletes the MM and the assemblies,
                                    // because realizacja is still false.
                                    MessageBox.Show("Błąd realizacji WZ", "Błąd realizacji WZ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }
                                finally
                                {
                                    // Releases the WZ that was loaded again for the retry, if one
                                    // is still open.
                                    if (wz != null)
                                    {
                                        try { wz.Zamknij(); }
                                        catch { }
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(wz);
                                        wz = null;
                                    }
                                    // Rolls back only when realizacja is false. The MM is deleted
                                    // by id_mm and each assembly with UsunWrazZDokumentami, which
                                    // is called with true as its last argument.
                                    if (realizacja == false)
                                    {
                                        if (id_mm > 0)
                                        {
                                            InsERT.SuDokument mm_usun = null;
                                            try
                                            {
                                                mm_usun = subiektDokumenty.WczytajDokument(id_mm);
                                                // The MM is loaded again by id because the original
                                                // object was released in the MM block.
                                                mm_usun.Usun(false);
                                            }
                                            catch
                                            {
                                                MessageBox.Show("Błąd usuwania MM", "Wycofywanie realizacji", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            }
                                            finally
                                            {
                                                if (mm_usun != null)
                                                {
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mm_usun);
                                                    mm_usun = null;
                                                }
                                            }
                                        }

                                        if (ListaMontaży != null && ListaMontaży.Count > 0)
                                            foreach (MontazGT m in ListaMontaży)
                                            {
                                                // A failure is reported for each assembly
                                                // separately, and the loop goes on with the
                                                // remaining ones.
                                                if (Montazysta.UsunWrazZDokumentami(m, Program.BazaGT, null, true) == false)
                                                    MessageBox.Show("Błąd usuwania montażu", "Wycofywanie montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            }
                                    }
                                }
                            }
                            else MessageBox.Show("Dokument " + dok.NrPelny + " został już zrealizowany", "Realizacja " + dok.NrPelny, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        catch (Exception ex)
                        {
                            // Stops at the first document that throws here. The finally block
                            // still closes the session, but the list reload is skipped.
                            MessageBox.Show("Błąd realizacji dokumentu " + dok.NrPelny + ": " + ex.Message, "Błąd realizacji " + dok.NrPelny, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }
                }
                finally
                {
                    // The managers are released before the session is closed. The close call is
                    // chosen by RodzajERP, so each return path inside the try also ends up here.
                    if (subiektTowary != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(subiektTowary);
                        subiektTowary = null;
                    }

                    if (subiektDokumenty != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(subiektDokumenty);
                        subiektDokumenty = null;
                    }

                    if (Ustawienia.Handler.RodzajERP == RodzajERP.SubiektGT)
                        MontazystaGTv2.SferaCore.ZamknijSfere(GTcore, subiekt);
                    if (Ustawienia.Handler.RodzajERP == RodzajERP.Navireo)
                        MontazystaGTv2.SferaCore.ZamknijNavireo(navireo);
                }
            }

            // Reached after all selected documents have been handled, including those skipped with
            // continue. Every return above bypasses it.
            adGridScheme1_ZaladujListe(null,null);
        }
    }
}
