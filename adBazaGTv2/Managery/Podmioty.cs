/*
 * Managers that read addresses and business partners. Each one hands its query to the shared
 * Pobierz together with a row-mapping function from the entity classes, and gets back an array
 * with an error text.
 */
using System.Data.SqlClient;
using System.Linq;
using adBazaERP;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adBazaGTv2.Encje;

namespace adBazaGTv2.Managery
{
    public class AdresyGTMgr : MgrGT, IAdresyMgr
    {
        public AdresyGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzAdresy_WgTyp(out IAdresERP[] adresy, out string err, TypAdresuERP typ)
        {
            // typ is compared as its integer value, and rows come in adr_Id order.
            return Pobierz(out adresy, out err,
                "SELECT adr_Nazwa, adr_Adres, adr_Kod, adr_Miejscowosc, adr_NIP FROM adr__Ewid WHERE adr_TypAdresu = @typ ORDER BY adr_Id",
                r => AdresGT.EncjaZRow(r), new SqlParameter("@typ", (int)typ));
        }
    }

    public class KontrahenciGTMgr : MgrGT, IKontrahenciMgr
    {
        /// <summary>A partner with the head-office address (adr_TypAdresu 1).</summary>
        private const string KONTRAHENT =
            "SELECT kh_Id, kh_Symbol, adr_Id, adr_Nazwa, adr_Adres, adr_Kod, adr_Miejscowosc, adr_NIP FROM kh__Kontrahent " +
            "LEFT JOIN adr__Ewid ON adr_IdObiektu = kh_Id AND adr_TypAdresu = 1";

        public KontrahenciGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzKontrahentow(out IKontrahentERP[] kontrahenci, out string err, int[] ids)
        {
            // null ids is an error. An empty array succeeds with an empty result and never touches
            // the database.
            if (ids == null)
            {
                kontrahenci = null;
                err = "Brak identyfikatorów kontrahentów";
                return false;
            }
            if (ids.Length == 0)
            {
                kontrahenci = new IKontrahentERP[0];
                err = "";
                return true;
            }
            var w = new Warunki();
            // Duplicate ids are passed only once. The rows come in whatever order the database
            // returns, as no ORDER BY is added.
            w.Dodaj("kh_Id IN (" + w.Lista(ids.Distinct()) + ")");
            return Pobierz(out kontrahenci, out err, KONTRAHENT + " WHERE " + w, KontrahentGT.EncjaZRow, w.Parametry());
        }
    }
}
