/*
 * Builds and prints warehouse documents from an XML report template. DrukujDokumenty reads the
 * warehouse list and then each document with its positions from the ERP, and flattens them into
 * WydrukDokumentu and WydrukPozycji rows of ready-made strings. The template's bracketed fields
 * and the Pozycje list bind to those rows by name. Each print job then loads a fresh report from
 * the template and prints it on the default printer.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using adBazaERP.Encje;
using adWspolne;
using DevExpress.XtraReports.UI;

namespace KompletacjaPLUS.SferaSubiekt
{
    public static partial class Sfera
    {
        /// <summary>
        /// Printout of one warehouse document: its header and positions, one document per page set.
        /// </summary>
        const string WzorDokumentu =
@"<Raport Nazwa=""Dokument"">
  <Pasmo Wysokosc=""100"">
    <Tekst X=""0"" Y=""0"" Szerokosc=""747"" Wysokosc=""30"" Rozmiar=""16"" Pogrubienie=""true"">[NrPelny]</Tekst>
    <Tekst X=""0"" Y=""36"" Szerokosc=""747"" Wysokosc=""20"">Data wystawienia: [DataWystawienia]    Magazyn: [Magazyn]</Tekst>
    <Tekst X=""0"" Y=""58"" Szerokosc=""747"" Wysokosc=""36"">Wystawił: [Wystawil]    [Uwagi]</Tekst>
  </Pasmo>
  <Lista Dane=""Pozycje"" WysokoscWiersza=""22"" Rozmiar=""9"">
    <Kolumna Naglowek=""Lp."" Szerokosc=""40"">[LP]</Kolumna>
    <Kolumna Naglowek=""Symbol"" Szerokosc=""150"">[Symbol]</Kolumna>
    <Kolumna Naglowek=""Nazwa"" Szerokosc=""397"">[Nazwa]</Kolumna>
    <Kolumna Naglowek=""Ilość"" Szerokosc=""160"" Wyrownanie=""Prawo"">[Ilosc] [Jm]</Kolumna>
  </Lista>
</Raport>";

        /// <summary>
        /// One document as the template sees it; each property fills the matching bracketed field,
        /// so renaming one breaks the binding.
        /// </summary>
        private class WydrukDokumentu
        {
            public string NrPelny { get; set; }
            public string DataWystawienia { get; set; }
            public string Magazyn { get; set; }
            public string Wystawil { get; set; }
            public string Uwagi { get; set; }
            /// <summary>
            /// The rows for the template's Lista, which names this property in its Dane attribute.
            /// </summary>
            public List<WydrukPozycji> Pozycje { get; set; }
        }

        /// <summary>
        /// One position row; LP is a ready-made string, so the report does no numbering of its own.
        /// </summary>
        private class WydrukPozycji
        {
            public string LP { get; set; }
            public string Symbol { get; set; }
            public string Nazwa { get; set; }
            public string Ilosc { get; set; }
            public string Jm { get; set; }
        }

        /// <summary>
        /// Prints the documents in the given order on the default printer, each read again from the ERP with
        /// its positions; osobno gives each document its own print job, otherwise all go as one job. False
        /// when a document or the warehouses cannot be read: then nothing is printed.
        /// </summary>
        public static bool DrukujDokumenty(IDokumentERP[] dokumenty, bool osobno)
        {
            // The warehouses are read once up front, so each document's warehouse is looked up in
            // memory instead of read per document.
            if (!Program.BazaGT.Magazyny.PobierzMagazyny(out IMagazynERP[] magazyny, out string err))
                return false;

            List<WydrukDokumentu> wydruki = new List<WydrukDokumentu>();
            foreach (IDokumentERP d in dokumenty)
            {
                // Each document is read again by its Id, so positions and fields come from the ERP
                // rather than from the objects passed in; one failed read returns false before
                // anything is printed.
                if (!Program.BazaGT.Dokumenty.PobierzDokument(out IDokumentERP dok, out err, d.Id))
                    return false;

                // First needs the document's warehouse to be among those read; when none matches
                // it throws instead of returning false.
                IMagazynERP mag = magazyny.First(m => m.Id == dok.Magazyn_Id);
                // The counter is captured by the Select lambda and ToList runs it at once, so each
                // document numbers its positions 1, 2, 3 and so on from zero again.
                int lp = 0;
                wydruki.Add(new WydrukDokumentu
                {
                    NrPelny = dok.NrPelny,
                    DataWystawienia = dok.DataWyst.HasValue ? dok.DataWyst.Value.DataPL() : "",
                    Magazyn = mag.Symbol + " - " + mag.Nazwa,
                    Wystawil = dok.Wystawil,
                    Uwagi = dok.Uwagi,
                    Pozycje = dok.PozycjeDokumentu.Select(p => new WydrukPozycji
                    {
                        LP = (++lp).ToString(),
                        Symbol = p.Towar.Symbol,
                        Nazwa = p.Towar.Nazwa,
                        Ilosc = p.IloscMagazynowa.ToString("0.####"),
                        Jm = p.Towar.Jm
                    }).ToList()
                });
            }

            // With osobno each document is wrapped in its own list, so three documents make three
            // print jobs; otherwise the single list of all documents makes one job.
            foreach (List<WydrukDokumentu> zadanie in osobno ? wydruki.Select(w => new List<WydrukDokumentu> { w }) : new[] { wydruki })
            {
                XtraReport raport;
                // The report is rebuilt from the template for every job, so each job gets its own
                // DataSource.
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(WzorDokumentu)))
                    raport = XtraReport.FromStream(ms, true);
                raport.DataSource = zadanie;
                new ReportPrintTool(raport).Print();
            }
            return true;
        }
    }
}
