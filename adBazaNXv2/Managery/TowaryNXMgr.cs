/*
 * Loads products from the NX database with their stock and features, and reads kit components and
 * stock on their own. PobierzTowaryZeStanami builds one Warunki filter from its arguments and uses
 * its text three times: directly for the products, and inside a subquery of selected ids for the
 * stock and feature queries, so all three results cover the same products. Stock and features are
 * then grouped by product id and attached to each product in memory. PobierzTowar is the single-id
 * case of that path. Products are built with this manager as their IDaneTowaruMgr.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using adBazaERP;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adBazaNXv2.Encje;
using adWspolne;

namespace adBazaNXv2.Managery
{
    /// <summary>
    /// Assortment manager of the NX database: products with their group, main supplier (the product's first
    /// DaneAsortymentuDlaPodmiotow row), features and stock, and the components of kits.
    /// </summary>
    [ComVisible(false)]
    public class TowaryNXMgr : MgrBazowy<TowarNX, ITowarERP>, IDaneTowaruMgr
    {
        /// <summary>
        /// The supplier is the DaneAsortymentuDlaPodmiotow row with the lowest Id for the product,
        /// picked by the MIN subquery, so a product with several such rows still gives one result
        /// row; CzasDostawy also comes from that row. The LEFT JOINs keep products without a group
        /// or supplier and give NULLs there.
        /// </summary>
        private const string TOWAR = @"
            SELECT a.Id AS tw_Id, a.Rodzaj AS tw_Rodzaj, a.Symbol AS tw_Symbol, a.Nazwa AS tw_Nazwa, a.Opis AS tw_Opis, a.Uwagi AS tw_Uwagi,
                a.Jm AS tw_Jm, a.JmPrzelicznika AS tw_JmPrzelicznika, a.PrzelicznikJm AS tw_PrzelicznikJm, a.StanMinimalny AS tw_StanMin,
                d.CzasDostawy AS tw_CzasDostawy, a.Pole1 AS tw_Pole1, a.Pole2 AS tw_Pole2, a.Pole3 AS tw_Pole3, a.Pole4 AS tw_Pole4,
                a.Pole5 AS tw_Pole5, a.Pole6 AS tw_Pole6, a.Pole7 AS tw_Pole7, a.Pole8 AS tw_Pole8,
                g.Id AS grt_Id, g.Nazwa AS grt_Nazwa,
                p.Id AS kh_Id, p.Sygnatura_PelnaSygnatura AS kh_Symbol, p.NazwaSkrocona AS kh_Nazwa, p.NIP AS kh_NIP
            FROM [ModelDanychContainer].[Asortymenty] a
            LEFT OUTER JOIN [ModelDanychContainer].[GrupyAsortymentu] g ON g.Id = a.Grupa_Id
            LEFT OUTER JOIN [ModelDanychContainer].[DaneAsortymentuDlaPodmiotow] d ON d.Id =
                (SELECT MIN(x.Id) FROM [ModelDanychContainer].[DaneAsortymentuDlaPodmiotow] x WHERE x.Asortyment_Id = a.Id)
            LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] p ON p.Id = d.Podmiot_Id
            WHERE ";
        /// <summary>
        /// StanyMagazynowe has no delivery code, so an empty string fills that column for StanNX.
        /// </summary>
        private const string STAN = @"
            SELECT s.Asortyment_Id, s.Magazyn_Id, '' AS KodDostawy, s.Stan, s.Rezerwacja
            FROM [ModelDanychContainer].[StanyMagazynowe] s WHERE ";
        /// <summary>
        /// StanyDostaw has no reservation, so 0 fills that column.
        /// </summary>
        private const string STAN_DOSTAWY = @"
            SELECT s.Asortyment_Id, s.Magazyn_Id, s.KodDostawy, s.Stan, 0 AS Rezerwacja
            FROM [ModelDanychContainer].[StanyDostaw] s WHERE ";

        public TowaryNXMgr(IBazaERP erp) : base(erp) { }

        public bool PobierzTowar(out ITowarERP towar, out string err, int id)
        {
            // Nieznany adds no kind filter, and the null arguments add no group, feature, phrase
            // or warehouse filter.
            bool wczytano = PobierzTowaryZeStanami(out ITowarERP[] towary, out err, new[] { id }, RodzajTowaruERP.Nieznany, null, null, null, null);
            return Jedna(wczytano, towary, out towar, ref err, "PobierzTowar(" + id + "): dt.Rows.Count != 1");
        }

        /// <summary>
        /// Products by the filters, together with their features and stock (in warehouse magazynId, or in all).
        /// Pseudo-kinds: TowarLubKomplet, Surowiec (a product that is a component of a kit),
        /// KompletNajwyzszegoPoziomu (a kit that is not a component), KompletNajnizszegoPoziomu
        /// (a kit with no kits among its components).
        /// </summary>
        public bool PobierzTowaryZeStanami(out ITowarERP[] towary, out string err, int[] ids, RodzajTowaruERP rodzaj,
            IGrupaTowaruERP grupa, ICechaTowaruERP cecha, string fraza, int? magazynId)
        {
            // The out values are set first, so an early return or a failed query leaves an empty
            // array and not null.
            towary = new ITowarERP[0];
            err = "";
            // A non-null empty id list means no products were asked for and is answered without a
            // query; null means no id filter.
            if (ids != null && ids.Length == 0)
                return true;

            var w = new Warunki();
            // Distinct drops duplicate ids from the IN list.
            if (ids != null)
                w.Dodaj("a.Id IN (" + w.Lista(ids.Distinct()) + ")");
            // The ids of every product used as a component in any kit.
            const string SKLADNIKI = "(SELECT sk.Skladnik_Id FROM [ModelDanychContainer].[SkladnikiKompletu] sk)";
            switch (rodzaj)
            {
                case RodzajTowaruERP.Nieznany:
                    break;
                // The pseudo-kinds here are turned into conditions on the stored Towar and Komplet
                // kinds; the parentheses keep the OR from mixing with the AND that joins the
                // conditions.
                case RodzajTowaruERP.TowarLubKomplet:
                    w.Dodaj("(a.Rodzaj = " + w.Parametr((int)RodzajTowaruERP.Towar) + " OR a.Rodzaj = " + w.Parametr((int)RodzajTowaruERP.Komplet) + ")");
                    break;
                case RodzajTowaruERP.Surowiec:
                    w.Dodaj("a.Rodzaj = " + w.Parametr((int)RodzajTowaruERP.Towar) + " AND a.Id IN " + SKLADNIKI);
                    break;
                case RodzajTowaruERP.KompletNajwyzszegoPoziomu:
                    w.Dodaj("a.Rodzaj = " + w.Parametr((int)RodzajTowaruERP.Komplet) + " AND a.Id NOT IN " + SKLADNIKI);
                    break;
                case RodzajTowaruERP.KompletNajnizszegoPoziomu:
                    // The Komplet parameter is made once and used twice, for the product and for
                    // its components, so a kit passes only if none of its components is a kit: kit
                    // A with product B and kit C as components is rejected, while kit C with only
                    // products passes.
                    string komplet = w.Parametr((int)RodzajTowaruERP.Komplet);
                    w.Dodaj("a.Rodzaj = " + komplet + @" AND NOT EXISTS (SELECT 1 FROM [ModelDanychContainer].[SkladnikiKompletu] sk
                        JOIN [ModelDanychContainer].[Asortymenty] ska ON ska.Id = sk.Skladnik_Id WHERE sk.Komplet_Id = a.Id AND ska.Rodzaj = " + komplet + ")");
                    break;
                default:
                    // Any other kind is a stored value and is compared directly.
                    w.Dodaj("a.Rodzaj = " + w.Parametr((int)rodzaj));
                    break;
            }
            if (grupa != null)
                w.Dodaj("a.Grupa_Id = " + w.Parametr(grupa.Id));
            if (cecha != null)
                w.Dodaj("a.Id IN (SELECT ca.Asortymenty_Id FROM [ModelDanychContainer].[CechaAsortyment] ca WHERE ca.Cechy_Id = " + w.Parametr(cecha.Id) + ")");
            if (!string.IsNullOrEmpty(fraza))
            {
                // The phrase is a parameter wrapped in % on the server, so it matches anywhere in
                // Symbol or Nazwa; % or _ typed in the phrase still act as LIKE wildcards.
                string f = w.Parametr(fraza);
                w.Dodaj("(a.Symbol LIKE '%' + " + f + " + '%' OR a.Nazwa LIKE '%' + " + f + " + '%')");
            }
            // Re-selects the filtered ids as a subquery, so the stock and feature queries apply
            // the same conditions and parameters as the product query.
            string wybrane = "(SELECT a.Id FROM [ModelDanychContainer].[Asortymenty] a WHERE " + w + ")";
            SqlParameter[] parametryStanow = w.Parametry();
            // @mag is added only to the stock parameters, as only that query refers to it.
            if (magazynId != null)
                parametryStanow = parametryStanow.Concat(new[] { new SqlParameter("@mag", magazynId.Value) }).ToArray();

            // The three queries run in order and stop at the first failure, leaving err from that
            // query and towary as the empty array set at the start.
            if (!Pobierz(out TowarNX[] lista, out err, "PobierzTowaryZeStanami()", TOWAR + w, (r, b) => TowarNX.EncjaZRow(r, this), w.Parametry())
                || !Pobierz(out StanNX[] stany, out err, "PobierzTowaryZeStanami()", STAN + "s.Asortyment_Id IN " + wybrane + (magazynId == null ? "" : " AND s.Magazyn_Id = @mag"),
                    StanNX.EncjaZRow, parametryStanow)
                || !Pobierz(out KeyValuePair<int, CechaTowaruERP>[] cechy, out err, "PobierzTowaryZeStanami()", @"
                    SELECT ca.Asortymenty_Id, c.Id, c.Nazwa FROM [ModelDanychContainer].[CechaAsortyment] ca
                    JOIN [ModelDanychContainer].[Cechy] c ON c.Id = ca.Cechy_Id
                    WHERE ca.Asortymenty_Id IN " + wybrane,
                    (r, b) => new KeyValuePair<int, CechaTowaruERP>(r["Asortymenty_Id"].NaInt(), SlownikERP.EncjaZRow<CechaTowaruERP>(r, "")), w.Parametry()))
                return false;

            // A product without stock or features gets an empty list from the lookup, never null.
            var stanyTowaru = stany.ToLookup(s => s.Towar_Id);
            // Each feature is wrapped in a Cecha_TowarERP before grouping by product id.
            var cechyTowaru = cechy.ToLookup(c => c.Key, c => (ICecha_TowarERP)new Cecha_TowarERP { CechaTowaru = c.Value });
            foreach (TowarNX t in lista)
            {
                t.StanyMagazynowe = stanyTowaru[t.Id].ToList<IStanMagazynowyERP>();
                t.Cechy = cechyTowaru[t.Id].ToList();
            }
            // Array covariance lets the TowarNX[] be returned as ITowarERP[].
            towary = lista;
            return true;
        }

        /// <summary>The components of a kit in the order they were added. null on error.</summary>
        public KeyValuePair<int, decimal>[] WczytajSkladnikiKompletu(int kompletId)
        {
            // Returns null rather than an empty array on failure, so callers can tell an error
            // from a kit with no components.
            return Pobierz(out KeyValuePair<int, decimal>[] skladniki, out string err, "WczytajSkladnikiKompletu()",
                "SELECT Skladnik_Id, Ilosc FROM [ModelDanychContainer].[SkladnikiKompletu] WHERE Komplet_Id = @id ORDER BY Id",
                (r, b) => new KeyValuePair<int, decimal>(r["Skladnik_Id"].NaInt(), r["Ilosc"].NaDecimal()), new SqlParameter("@id", kompletId)) ? skladniki : null;
        }

        /// <summary>The stock of a product in all warehouses. An empty list on error.</summary>
        public List<IStanMagazynowyERP> WczytajStany(int towarId)
        {
            // Uses the warehouse-stock query, so KodDostawy is an empty string in every result.
            return Pobierz(out StanNX[] stany, out string err, "WczytajStany()", STAN + "s.Asortyment_Id = @id", StanNX.EncjaZRow, new SqlParameter("@id", towarId))
                ? stany.ToList<IStanMagazynowyERP>() : new List<IStanMagazynowyERP>();
        }

        /// <summary>The stock of a product by delivery code. An empty list on error.</summary>
        public List<IStanMagazynowyKoduDostawyERP> WczytajStanyKodowDostaw(int towarId)
        {
            // The same StanNX objects are exposed through the delivery-code interface; their
            // reservation is always 0 from this query.
            return Pobierz(out StanNX[] stany, out string err, "WczytajStanyKodowDostaw()", STAN_DOSTAWY + "s.Asortyment_Id = @id", StanNX.EncjaZRow, new SqlParameter("@id", towarId))
                ? stany.ToList<IStanMagazynowyKoduDostawyERP>() : new List<IStanMagazynowyKoduDostawyERP>();
        }
    }
}
