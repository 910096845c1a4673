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
    /// Dokumenty z dok__Dokument razem z pozycjami (dok_Pozycja)
    /// </summary>
    public class DokumentyGTMgr : MgrGT, IDokumentyMgr
    {
        public DokumentyGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzDokumenty(out IDokumentERP[] dokumenty, out string err, TypDokumentuGT? typ, int? magazynId, int? uzytkownikId,
            DateTime? dataWystOd, DateTime? dataWystDo, DateTime? terminOd, DateTime? terminDo, StatusDokumentuGT[] statusy)
        {
            var w = new Warunki();
            w.Dodaj("dok_Typ = @typ", "@typ", (int?)typ);
            w.Dodaj("dok_MagId = @mag", "@mag", magazynId);
            w.Dodaj("dok_PersonelId = @uz", "@uz", uzytkownikId);
            w.Dodaj("dok_DataWyst >= @wystOd", "@wystOd", dataWystOd);
            w.Dodaj("dok_DataWyst <= @wystDo", "@wystDo", dataWystDo);
            w.Dodaj("dok_TerminRealizacji >= @terminOd", "@terminOd", terminOd);
            w.Dodaj("dok_TerminRealizacji <= @terminDo", "@terminDo", terminDo);
            if (statusy != null && statusy.Length > 0)
                w.Lista("dok_Status", "st", statusy.Select(s => (int)s));
            return Wczytaj(out dokumenty, out err, w.ToString(), w.Parametry);
        }

        public bool PobierzDokument(out IDokumentERP dokument, out string err, int id)
        {
            dokument = null;
            if (!Wczytaj(out IDokumentERP[] dokumenty, out err, "dok_Id = @id", () => new[] { new SqlParameter("@id", id) }))
                return false;
            if (dokumenty.Length != 1)
            {
                err = "Nie znaleziono dokumentu o Id " + id;
                return false;
            }
            dokument = dokumenty[0];
            return true;
        }

        /// <summary>dokumenty spełniające warunek i ich pozycje (drugie zapytanie z tym samym warunkiem)</summary>
        private bool Wczytaj(out IDokumentERP[] dokumenty, out string err, string warunek, Func<SqlParameter[]> parametry)
        {
            dokumenty = null;
            if (!Pobierz(out DokumentGT[] naglowki, out err, "SELECT * FROM dok__Dokument WHERE " + warunek + " ORDER BY dok_Id",
                    r => DokumentGT.EncjaZRow(r, BazaERP), parametry())
                || !Pobierz(out PozycjaDokumentuGT[] pozycje, out err,
                    "SELECT ob_Id, ob_DokHanId, ob_TowId, ob_IloscMag, ob_Opis, tw_Rodzaj FROM dok_Pozycja LEFT JOIN tw__Towar ON tw_Id = ob_TowId " +
                    "WHERE ob_DokHanId IN (SELECT dok_Id FROM dok__Dokument WHERE " + warunek + ") ORDER BY ob_Id",
                    r => PozycjaDokumentuGT.EncjaZRow(r, BazaERP), parametry()))
                return false;

            var pozycjeDokumentow = pozycje.ToLookup(p => p.Handlowy_Id);
            foreach (DokumentGT dok in naglowki)
            {
                foreach (PozycjaDokumentuGT poz in pozycjeDokumentow[dok.Id])
                    poz.Handlowy = dok;
                dok.PozycjeDokumentu = pozycjeDokumentow[dok.Id].Cast<IPozycjaDokumentuERP>().ToList();
            }
            dokumenty = naglowki;
            return true;
        }
    }
}
