/*
 * Maps rows from the stock tables and from tw__Towar onto the ERP stock and product classes. A
 * product row must also carry the joined columns of its group, its supplier and the supplier's
 * address, and the related objects are built from that same row. Features and stock lists are not
 * set here; the manager fills them in later.
 */
using System.Data;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adWspolne;

namespace adBazaGTv2.Encje
{
    /// <summary>
    /// The stock of a product in a warehouse (from tw_Stan), or in a warehouse by delivery code (from tw_StanDostawy).
    /// </summary>
    public class StanGT : StanERP
    {
        public static StanGT EncjaZRow(DataRow dr)
        {
            // Reads a tw_Stan row; KodDostawy stays unset.
            return new StanGT { Towar_Id = dr["st_TowId"].NaInt(), Magazyn_Id = dr["st_MagId"].NaInt(), Stan = dr["st_Stan"].NaDecimal(), StanRezerwacji = dr["st_StanRez"].NaDecimal() };
        }

        public static StanGT EncjaZRowKoduDostawy(DataRow dr)
        {
            // Reads a tw_StanDostawy row; StanRezerwacji stays unset.
            return new StanGT { Towar_Id = dr["std_TowId"].NaInt(), Magazyn_Id = dr["std_MagId"].NaInt(), KodDostawy = dr["std_KodDostawy"].NaString(), Stan = dr["std_Stan"].NaDecimal() };
        }
    }

    /// <summary>
    /// A product from tw__Towar.
    /// </summary>
    public class TowarGT : TowarERP
    {
        public TowarGT(IDaneTowaruMgr mgr) : base(mgr) { }

        /// <summary>A tw__Towar row with LEFT JOINs of the group (grt_*) and the supplier (kh_*, adr_*).</summary>
        public static TowarGT EncjaZRow(DataRow dr, IDaneTowaruMgr mgr)
        {
            // The product keeps mgr. Group and supplier are null when the join found nothing (id
            // 0). The supplier's head-office address comes from the adr_* columns through
            // KontrahentGT.
            return new TowarGT(mgr)
            {
                Id = dr["tw_Id"].NaInt(),
                Rodzaj = (RodzajTowaruERP)dr["tw_Rodzaj"].NaInt(),
                Symbol = dr["tw_Symbol"].NaString(),
                Nazwa = dr["tw_Nazwa"].NaString(),
                Opis = dr["tw_Opis"].NaString(),
                Jm = dr["tw_JednMiary"].NaString(),
                JmPrzelicznika = dr["tw_JednMiaryPrzel"].NaString(),
                PrzelicznikJm = dr["tw_Przelicznik"].NaDecimal(),
                GrupaTowaru_Id = dr["tw_IdGrupa"].NaInt(),
                GrupaTowaru = dr["grt_Id"].NaInt() != 0 ? SlownikERP.EncjaZRow<GrupaTowaruERP>(dr, "grt_") : null,
                StanMin = dr["tw_StanMin"].NaDecimal(),
                PodstDostawca = dr["kh_Id"].NaInt() != 0 ? KontrahentGT.EncjaZRow(dr) : null,
                CzasDostawy = dr["tw_CzasDostawy"].NaInt(),
                Uwagi = dr["tw_Uwagi"].NaString(),
                Pole1 = dr["tw_Pole1"].NaString(),
                Pole2 = dr["tw_Pole2"].NaString(),
                Pole3 = dr["tw_Pole3"].NaString(),
                Pole4 = dr["tw_Pole4"].NaString(),
                Pole5 = dr["tw_Pole5"].NaString(),
                Pole6 = dr["tw_Pole6"].NaString(),
                Pole7 = dr["tw_Pole7"].NaString(),
                Pole8 = dr["tw_Pole8"].NaString()
            };
        }
    }
}
