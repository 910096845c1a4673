/*
 * Reads documents with their positions from the NX database. The public methods only build a
 * Warunki filter of parameterised conditions and hand it to PobierzZPozycjami. That method runs
 * two queries with the same WHERE text: one for the headers, one for the positions of those same
 * headers. The positions are grouped by header id and attached in memory, each also pointing back
 * to its header. Failure is reported through the bool result and the err text.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using adBazaERP;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adBazaNXv2.Encje;

namespace adBazaNXv2.Managery
{
    /// <summary>
    /// Document manager of the NX database: headers from Dokumenty together with their positions (PozycjeDokumentu).
    /// </summary>
    [ComVisible(false)]
    public class DokumentyNXMgr : MgrBazowy<DokumentNX, IDokumentERP>, IDokumentyMgr
    {
        /// <summary>
        /// Ends with WHERE so the caller appends the condition text of a Warunki; the aliases are
        /// the dok_* names DokumentNX.EncjaZRow reads.
        /// </summary>
        private const string DOKUMENT = @"
            SELECT d.Id AS dok_Id, d.Typ AS dok_Typ, d.Podtyp AS dok_Podtyp, d.Status AS dok_Status, d.NumerPelny AS dok_NrPelny,
                d.NumerOryginalny AS dok_NrPelnyOryg, d.DataWystawienia AS dok_DataWyst, d.TerminRealizacji AS dok_TerminRealizacji,
                d.Wystawil AS dok_Wystawil, d.Uwagi AS dok_Uwagi, d.Magazyn_Id AS dok_MagId, d.Platnik_Id AS dok_PlatnikId,
                d.Odbiorca_Id AS dok_OdbiorcaId, d.OdbiorcaAdres_Id AS dok_OdbiorcaAdresId, d.DoDokument_Id AS dok_DoDokId
            FROM [ModelDanychContainer].[Dokumenty] d
            WHERE ";

        public DokumentyNXMgr(IBazaERP erp) : base(erp) { }

        /// <summary>
        /// Documents with their positions, by the filters (null means no filter, and so does an empty list of
        /// statuses). The "do" (upper) dates include their whole day.
        /// </summary>
        public bool PobierzDokumenty(out IDokumentERP[] dokumenty, out string err, TypDokumentuGT? typ, int? magazynId, int? uzytkownikId,
            DateTime? dataWystOd, DateTime? dataWystDo, DateTime? terminOd, DateTime? terminDo, StatusDokumentuGT[] statusy)
        {
            // Values enter only through w.Parametr, whose returned text is placed in the SQL,
            // while w.Parametry later supplies the matching parameters.
            var w = new Warunki();
            if (typ != null)
                w.Dodaj("d.Typ = " + w.Parametr((int)typ.Value));
            if (magazynId != null)
                w.Dodaj("d.Magazyn_Id = " + w.Parametr(magazynId.Value));
            if (uzytkownikId != null)
                w.Dodaj("d.Uzytkownik_Id = " + w.Parametr(uzytkownikId.Value));
            // Lower bounds are cut to midnight, so the whole first day is included.
            if (dataWystOd != null)
                w.Dodaj("d.DataWystawienia >= " + w.Parametr(dataWystOd.Value.Date));
            // The upper bound is the next midnight with a strict <, so any time on the last day
            // passes: for dataWystDo of day 15 at 14:30 the condition is DataWystawienia < day 16
            // at 00:00.
            if (dataWystDo != null)
                w.Dodaj("d.DataWystawienia < " + w.Parametr(dataWystDo.Value.Date.AddDays(1)));
            if (terminOd != null)
                w.Dodaj("d.TerminRealizacji >= " + w.Parametr(terminOd.Value.Date));
            if (terminDo != null)
                w.Dodaj("d.TerminRealizacji < " + w.Parametr(terminDo.Value.Date.AddDays(1)));
            // An empty array is skipped like null, so no IN with an empty list is ever built.
            if (statusy != null && statusy.Length > 0)
                w.Dodaj("d.Status IN (" + w.Lista(statusy.Select(s => (int)s)) + ")");
            return PobierzZPozycjami(out dokumenty, out err, w, "PobierzDokumenty()");
        }

        public bool PobierzDokument(out IDokumentERP dokument, out string err, int id)
        {
            var w = new Warunki();
            w.Dodaj("d.Id = " + w.Parametr(id));
            bool wczytano = PobierzZPozycjami(out IDokumentERP[] dokumenty, out err, w, "PobierzDokument(" + id + ")");
            // Jedna receives the message used when the query did not give exactly one document.
            return Jedna(wczytano, dokumenty, out dokument, ref err, "PobierzDokument(" + id + "): dt.Rows.Count != 1");
        }

        /// <summary>Documents that meet the conditions, each with its positions in Lp order.</summary>
        private bool PobierzZPozycjami(out IDokumentERP[] dokumenty, out string err, Warunki w, string metoda)
        {
            // Set first so that dokumenty stays null on any failure.
            dokumenty = null;
            // The positions query reuses the header condition text in a subquery, so it returns
            // positions of exactly the selected headers. With || the second query runs only if the
            // first succeeded, and err holds the message from whichever failed.
            if (!Pobierz(out DokumentNX[] lista, out err, metoda, DOKUMENT + w + " ORDER BY d.DataWystawienia, d.Id", DokumentNX.EncjaZRow, w.Parametry())
                || !Pobierz(out PozycjaDokumentuNX[] pozycje, out err, metoda, @"
                    SELECT o.Id AS ob_Id, o.Dokument_Id AS ob_DokId, o.Asortyment_Id AS ob_TowId, a.Rodzaj AS ob_TowRodzaj,
                        o.Ilosc AS ob_Ilosc, o.Opis AS ob_Opis
                    FROM [ModelDanychContainer].[PozycjeDokumentu] o
                    LEFT OUTER JOIN [ModelDanychContainer].[Asortymenty] a ON a.Id = o.Asortyment_Id
                    WHERE o.Dokument_Id IN (SELECT d.Id FROM [ModelDanychContainer].[Dokumenty] d WHERE " + w + @")
                    ORDER BY o.Dokument_Id, o.Lp", PozycjaDokumentuNX.EncjaZRow, w.Parametry()))
                return false;

            // ToLookup gives an empty sequence for a header without positions, so every document
            // gets a list, possibly empty; within a group the order of ORDER BY o.Dokument_Id,
            // o.Lp is kept.
            var pozycjeDokumentu = pozycje.ToLookup(p => p.Handlowy_Id);
            foreach (DokumentNX d in lista)
            {
                foreach (PozycjaDokumentuNX p in pozycjeDokumentu[d.Id])
                    p.Handlowy = d;
                // ToList copies the group into a new list typed by the interface.
                d.PozycjeDokumentu = pozycjeDokumentu[d.Id].ToList<IPozycjaDokumentuERP>();
            }
            // Array covariance lets the DokumentNX[] be returned as IDokumentERP[].
            dokumenty = lista;
            return true;
        }
    }
}
