/*
 * Reads documents and their positions from dok__Dokument and dok_Pozycja. The public methods only
 * build a WHERE condition with its parameters. The private Wczytaj runs that condition twice, once
 * for the headers and once for the positions of the same documents. It then links each position to
 * its header and gives each header its list.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using adBazaERP;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adBazaGTv2.Encje;

namespace adBazaGTv2.Managery
{
    /// <summary>
    /// Documents from dok__Dokument together with their positions (dok_Pozycja).
    /// </summary>
    public class DokumentyGTMgr : MgrGT, IDokumentyMgr
    {
        public DokumentyGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzDokumenty(out IDokumentERP[] dokumenty, out string err, TypDokumentuGT? typ, int? magazynId, int? uzytkownikId,
            DateTime? dataWystOd, DateTime? dataWystDo, DateTime? terminOd, DateTime? terminDo, StatusDokumentuGT[] statusy)
        {
            // Each filter that is given adds one condition, with its value as a parameter. A null
            // filter or an empty status array adds nothing.
            var w = new Warunki();
            if (typ != null)
                w.Dodaj("dok_Typ = " + w.Parametr((int)typ.Value));
            if (magazynId != null)
                w.Dodaj("dok_MagId = " + w.Parametr(magazynId.Value));
            if (uzytkownikId != null)
                w.Dodaj("dok_PersonelId = " + w.Parametr(uzytkownikId.Value));
            if (dataWystOd != null)
                w.Dodaj("dok_DataWyst >= " + w.Parametr(dataWystOd.Value));
            if (dataWystDo != null)
                w.Dodaj("dok_DataWyst <= " + w.Parametr(dataWystDo.Value));
            if (terminOd != null)
                w.Dodaj("dok_TerminRealizacji >= " + w.Parametr(terminOd.Value));
            if (terminDo != null)
                w.Dodaj("dok_TerminRealizacji <= " + w.Parametr(terminDo.Value));
            if (statusy != null && statusy.Length > 0)
                w.Dodaj("dok_Status IN (" + w.Lista(statusy.Select(s => (int)s).Distinct()) + ")");
            // w.Parametry is passed without being called, so Wczytaj can make a separate parameter
            // set for each of its two queries.
            return Wczytaj(out dokumenty, out err, w.ToString(), w.Parametry);
        }

        public bool PobierzDokument(out IDokumentERP dokument, out string err, int id)
        {
            // Finds the document through the general Wczytaj, so it comes with its positions. The
            // message goes to Jedna for the case where no document has this id.
            bool wczytano = Wczytaj(out IDokumentERP[] dokumenty, out err, "dok_Id = @id", () => new[] { new SqlParameter("@id", id) });
            return Jedna(wczytano, dokumenty, out dokument, ref err, "Nie znaleziono dokumentu o Id " + id);
        }

        /// <summary>Documents that meet the condition, and their positions (a second query, same condition).</summary>
        private bool Wczytaj(out IDokumentERP[] dokumenty, out string err, string warunek, Func<SqlParameter[]> parametry)
        {
            dokumenty = null;
            // The positions query repeats the condition in a subquery, so the second parametry()
            // call must supply every parameter named in warunek again. If the header query fails,
            // the positions query does not run.
            if (!Pobierz(out DokumentGT[] naglowki, out err, "SELECT * FROM dok__Dokument WHERE " + warunek + " ORDER BY dok_Id",
                    r => DokumentGT.EncjaZRow(r, BazaERP), parametry())
                || !Pobierz(out PozycjaDokumentuGT[] pozycje, out err,
                    "SELECT ob_Id, ob_DokHanId, ob_TowId, ob_IloscMag, ob_Opis, tw_Rodzaj FROM dok_Pozycja LEFT JOIN tw__Towar ON tw_Id = ob_TowId " +
                    "WHERE ob_DokHanId IN (SELECT dok_Id FROM dok__Dokument WHERE " + warunek + ") ORDER BY ob_Id",
                    r => PozycjaDokumentuGT.EncjaZRow(r, BazaERP), parametry()))
                return false;

            // Groups the positions by document id, and ToLookup keeps the ob_Id order within each
            // group. A document id with no positions gets an empty group; for example, with
            // positions for documents 5, 5 and 7, document 9 gets an empty list.
            var pozycjeDokumentow = pozycje.ToLookup(p => p.Handlowy_Id);
            foreach (DokumentGT dok in naglowki)
            {
                // Links each position back to its header.
                foreach (PozycjaDokumentuGT poz in pozycjeDokumentow[dok.Id])
                    poz.Handlowy = dok;
                dok.PozycjeDokumentu = pozycjeDokumentow[dok.Id].Cast<IPozycjaDokumentuERP>().ToList();
            }
            dokumenty = naglowki;
            return true;
        }
    }
}
