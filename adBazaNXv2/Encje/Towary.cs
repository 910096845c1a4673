/*
 * Maps stock rows and assortment rows into entities. StanNX is filled from either the
 * warehouse-stock or the delivery-stock query, which both give the same five columns. TowarNX is
 * built with the assortment manager that loaded it, and from the joined columns of the same row it
 * also assembles its product group and a slim main-supplier object.
 */
using System.Data;
using adBazaERP;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adWspolne;

namespace adBazaNXv2.Encje
{
    /// <summary>
    /// The stock of an assortment item in a warehouse (StanyMagazynowe), or in a warehouse by delivery code
    /// (StanyDostaw). The queries for both give the same columns.
    /// </summary>
    public class StanNX : StanERP
    {
        public static StanNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            // One mapper serves both queries because the warehouse query supplies an empty
            // KodDostawy and the delivery query a Rezerwacja of 0.
            return new StanNX
            {
                Towar_Id = row["Asortyment_Id"].NaInt(),
                Magazyn_Id = row["Magazyn_Id"].NaInt(),
                KodDostawy = row["KodDostawy"].NaString(),
                Stan = row["Stan"].NaDecimal(),
                StanRezerwacji = row["Rezerwacja"].NaDecimal()
            };
        }
    }

    /// <summary>
    /// An assortment item from Asortymenty.
    /// </summary>
    public class TowarNX : TowarERP
    {
        public TowarNX(IDaneTowaruMgr mgr) : base(mgr) { }

        /// <summary>An Asortymenty row (tw_*) with its group (grt_*) and main supplier (kh_*).</summary>
        public static TowarNX EncjaZRow(DataRow row, IDaneTowaruMgr mgr)
        {
            // GrupaTowaru and PodstDostawca are built only when the joined id is non-zero; for a
            // product without a group or supplier they stay null while GrupaTowaru_Id keeps 0. The
            // supplier gets only id, symbol, and a seat address holding name and NIP.
            return new TowarNX(mgr)
            {
                Id = row["tw_Id"].NaInt(),
                Rodzaj = (RodzajTowaruERP)row["tw_Rodzaj"].NaInt(),
                Symbol = row["tw_Symbol"].NaString(),
                Nazwa = row["tw_Nazwa"].NaString(),
                Opis = row["tw_Opis"].NaString(),
                Uwagi = row["tw_Uwagi"].NaString(),
                Jm = row["tw_Jm"].NaString(),
                JmPrzelicznika = row["tw_JmPrzelicznika"].NaString(),
                PrzelicznikJm = row["tw_PrzelicznikJm"].NaDecimal(),
                StanMin = row["tw_StanMin"].NaDecimal(),
                CzasDostawy = row["tw_CzasDostawy"].NaInt(),
                GrupaTowaru_Id = row["grt_Id"].NaInt(),
                GrupaTowaru = row["grt_Id"].NaInt() != 0 ? SlownikERP.EncjaZRow<GrupaTowaruERP>(row, "grt_") : null,
                PodstDostawca = row["kh_Id"].NaInt() != 0 ? new KontrahentERP
                {
                    Id = row["kh_Id"].NaInt(),
                    Symbol = row["kh_Symbol"].NaString(),
                    AdresSiedziby = new AdresERP { Nazwa = row["kh_Nazwa"].NaString(), NIP = row["kh_NIP"].NaString() }
                } : null,
                Pole1 = row["tw_Pole1"].NaString(),
                Pole2 = row["tw_Pole2"].NaString(),
                Pole3 = row["tw_Pole3"].NaString(),
                Pole4 = row["tw_Pole4"].NaString(),
                Pole5 = row["tw_Pole5"].NaString(),
                Pole6 = row["tw_Pole6"].NaString(),
                Pole7 = row["tw_Pole7"].NaString(),
                Pole8 = row["tw_Pole8"].NaString()
            };
        }
    }
}
