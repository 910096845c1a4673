/*
 * Reads products from tw__Towar with their group, their default supplier and that supplier's
 * head-office address in one joined query, then their features and warehouse stock in two more
 * queries. It also gives the stock, the delivery-code stock and the kit components of a single
 * product. Filters become one SQL condition on the alias t, with its parameters. The private
 * Wczytaj reuses that condition as a subquery for the feature and stock queries and then attaches
 * the lists to each product. Each product is given this manager as its IDaneTowaruMgr.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using adBazaERP;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adBazaGTv2.Encje;
using adWspolne;

namespace adBazaGTv2.Managery
{
    /// <summary>
    /// Products with their group, supplier (with the head-office address), features and warehouse stock.
    /// </summary>
    public class TowaryGTMgr : MgrGT, IDaneTowaruMgr
    {
        /// <summary>
        /// Selects every product column plus the joined group, supplier and address columns that
        /// TowarGT.EncjaZRow reads. The address join takes only rows with adr_TypAdresu 1, as in
        /// KontrahenciGTMgr.
        /// </summary>
        private const string TOWAR =
            "SELECT t.*, grt_Id, grt_Nazwa, kh_Id, kh_Symbol, adr_Id, adr_Nazwa, adr_Adres, adr_Kod, adr_Miejscowosc, adr_NIP " +
            "FROM tw__Towar t LEFT JOIN sl_GrupaTw ON grt_Id = t.tw_IdGrupa " +
            "LEFT JOIN kh__Kontrahent ON kh_Id = t.tw_IdPodstDostawca LEFT JOIN adr__Ewid ON adr_IdObiektu = kh_Id AND adr_TypAdresu = 1";
        private const string STAN = "SELECT st_TowId, st_MagId, st_Stan, st_StanRez FROM tw_Stan";

        public TowaryGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzTowar(out ITowarERP towar, out string err, int id)
        {
            // magazynId null loads the stock from all warehouses.
            bool wczytano = Wczytaj(out TowarGT[] towary, out err, "t.tw_Id = @id", () => new[] { new SqlParameter("@id", id) }, null);
            return Jedna(wczytano, towary, out towar, ref err, "Nie znaleziono towaru o Id " + id);
        }

        /// <summary>
        /// Pseudo-kinds: TowarLubKomplet is a product or a kit; Surowiec is a product that is a component of a
        /// kit; KompletNajwyzszegoPoziomu is a kit that is not a component of another;
        /// KompletNajnizszegoPoziomu is a kit with no kits among its components. With magazynId only the
        /// stock of that warehouse is loaded.
        /// </summary>
        public bool PobierzTowaryZeStanami(out ITowarERP[] towary, out string err, int[] ids, RodzajTowaruERP rodzaj,
            IGrupaTowaruERP grupa, ICechaTowaruERP cecha, string fraza, int? magazynId)
        {
            var w = new Warunki();
            // ids null means no id filter. An empty array adds a condition that is never true, so
            // nothing is returned.
            if (ids != null)
                w.Dodaj(ids.Length == 0 ? "1 = 0" : "t.tw_Id IN (" + w.Lista(ids.Distinct()) + ")");
            switch (rodzaj)
            {
                // No filter on kind.
                case RodzajTowaruERP.Nieznany:
                    break;
                case RodzajTowaruERP.TowarLubKomplet:
                    w.Dodaj("t.tw_Rodzaj IN (1, 8)");
                    break;
                case RodzajTowaruERP.Surowiec:
                    // A product of kind 1 counts only if some tw_Komplet row names it as a
                    // component.
                    w.Dodaj("t.tw_Rodzaj = 1 AND EXISTS (SELECT 1 FROM tw_Komplet WHERE kpl_IdSkladnik = t.tw_Id)");
                    break;
                case RodzajTowaruERP.KompletNajwyzszegoPoziomu:
                    // Products of kind 8 that no tw_Komplet row names as a component.
                    w.Dodaj("t.tw_Rodzaj = 8 AND NOT EXISTS (SELECT 1 FROM tw_Komplet WHERE kpl_IdSkladnik = t.tw_Id)");
                    break;
                case RodzajTowaruERP.KompletNajnizszegoPoziomu:
                    // Products of kind 8 with no component that is itself of kind 8; a kit whose
                    // components are all of other kinds, or that has no components, qualifies.
                    w.Dodaj("t.tw_Rodzaj = 8 AND NOT EXISTS (SELECT 1 FROM tw_Komplet k JOIN tw__Towar s ON s.tw_Id = k.kpl_IdSkladnik " +
                        "WHERE k.kpl_IdKomplet = t.tw_Id AND s.tw_Rodzaj = 8)");
                    break;
                default:
                    // Any other kind is compared as its integer value.
                    w.Dodaj("t.tw_Rodzaj = " + w.Parametr((int)rodzaj));
                    break;
            }
            if (grupa != null)
                w.Dodaj("t.tw_IdGrupa = " + w.Parametr(grupa.Id));
            // The product must have this feature in tw_CechaTw.
            if (cecha != null)
                w.Dodaj("EXISTS (SELECT 1 FROM tw_CechaTw WHERE cht_IdTowar = t.tw_Id AND cht_IdCecha = " + w.Parametr(cecha.Id) + ")");
            if (fraza != null)
            {
                // The phrase is wrapped in % for a contains match and used as one parameter for
                // both symbol and name. Any % or _ inside the phrase also acts as a LIKE wildcard,
                // and an empty phrase matches every non-null symbol or name.
                string f = w.Parametr("%" + fraza + "%");
                w.Dodaj("(t.tw_Symbol LIKE " + f + " OR t.tw_Nazwa LIKE " + f + ")");
            }

            // w.Parametry is passed without being called, so each query in Wczytaj gets its own
            // parameter set.
            bool wynik = Wczytaj(out TowarGT[] t, out err, w.ToString(), w.Parametry, magazynId);
            towary = t;
            return wynik;
        }

        /// <summary>
        /// Products that meet the condition (on alias t), together with their features and stock (three queries,
        /// each with the same condition and new parameters).
        /// </summary>
        private bool Wczytaj(out TowarGT[] towary, out string err, string warunek, Func<SqlParameter[]> parametry, int? magazynId)
        {
            // The same condition as a subquery for the matching ids, so the feature and stock
            // queries cover exactly the products read above. For that reason each of them needs
            // the condition's parameters again.
            string wybrane = "(SELECT t.tw_Id FROM tw__Towar t WHERE " + warunek + ")";
            if (!Pobierz(out towary, out err, TOWAR + " WHERE " + warunek, r => TowarGT.EncjaZRow(r, this), parametry()))
                return false;

            // Zapytanie is called directly and reports an error as null; that null is checked
            // together with the stock result below.
            DataTable cechy = BazaSQL.Zapytanie("SELECT cht_IdTowar, ctw_Id, ctw_Nazwa FROM tw_CechaTw JOIN sl_CechaTw ON ctw_Id = cht_IdCecha " +
                "WHERE cht_IdTowar IN " + wybrane + " ORDER BY cht_Id", parametry());
            SqlParameter[] p = parametry();
            // The warehouse parameter is added to a new copy of the condition's parameters, so its
            // name @magazyn must differ from the names the condition uses.
            if (magazynId != null)
                p = p.Concat(new[] { new SqlParameter("@magazyn", magazynId.Value) }).ToArray();
            // A failure in either the stock query or the feature query discards the products
            // already read and sets one shared error text.
            if (!Pobierz(out StanGT[] stany, out err, STAN + " WHERE st_TowId IN " + wybrane + (magazynId != null ? " AND st_MagId = @magazyn" : ""),
                StanGT.EncjaZRow, p) || cechy == null)
            {
                towary = null;
                err = "Błąd odczytu cech i stanów towarów z bazy Subiekta GT";
                return false;
            }

            // Features are grouped by product id in cht_Id order, and each entry carries only the
            // feature itself.
            var cechyTowarow = cechy.Rows.Cast<DataRow>().ToLookup(r => r["cht_IdTowar"].NaInt(),
                r => (ICecha_TowarERP)new Cecha_TowarERP { CechaTowaru = SlownikERP.EncjaZRow<CechaTowaruERP>(r, "ctw_") });
            var stanyTowarow = stany.ToLookup(s => s.Towar_Id);
            // Products with no features or no stock get empty lists, since a key missing from a
            // lookup gives an empty group.
            foreach (TowarGT towar in towary)
            {
                towar.Cechy = cechyTowarow[towar.Id].ToList();
                towar.StanyMagazynowe = stanyTowarow[towar.Id].Cast<IStanMagazynowyERP>().ToList();
            }
            return true;
        }

        public List<IStanMagazynowyERP> WczytajStany(int towarId)
        {
            // The error text is dropped. When Pobierz leaves stany null, a failed read gives an
            // empty list, the same as a product with no stock.
            Pobierz(out StanGT[] stany, out string err, STAN + " WHERE st_TowId = @id", StanGT.EncjaZRow, new SqlParameter("@id", towarId));
            return (stany ?? new StanGT[0]).Cast<IStanMagazynowyERP>().ToList();
        }

        public List<IStanMagazynowyKoduDostawyERP> WczytajStanyKodowDostaw(int towarId)
        {
            // Works like WczytajStany, for stock split by delivery code in tw_StanDostawy.
            Pobierz(out StanGT[] stany, out string err, "SELECT std_TowId, std_MagId, std_KodDostawy, std_Stan FROM tw_StanDostawy WHERE std_TowId = @id",
                StanGT.EncjaZRowKoduDostawy, new SqlParameter("@id", towarId));
            return (stany ?? new StanGT[0]).Cast<IStanMagazynowyKoduDostawyERP>().ToList();
        }

        /// <summary>The components of a kit (tw_Komplet) in the order they were added. null on error.</summary>
        public KeyValuePair<int, decimal>[] WczytajSkladnikiKompletu(int kompletId)
        {
            // Key is the component's product id and Value is its kpl_Liczba. null means the read
            // failed; an empty array means the kit has no components.
            return Pobierz(out KeyValuePair<int, decimal>[] skladniki, out string err,
                "SELECT kpl_IdSkladnik, kpl_Liczba FROM tw_Komplet WHERE kpl_IdKomplet = @id ORDER BY kpl_Id",
                r => new KeyValuePair<int, decimal>(r["kpl_IdSkladnik"].NaInt(), r["kpl_Liczba"].NaDecimal()), new SqlParameter("@id", kompletId)) ? skladniki : null;
        }
    }
}
