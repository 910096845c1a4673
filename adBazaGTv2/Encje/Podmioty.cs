/*
 * Builds address, partner and user entities from data rows. One row can feed more than one entity:
 * KontrahentGT passes its row on to AdresGT, so a query that joins a partner to its address yields
 * both in one pass.
 */
using System.Data;
using adBazaERP;
using adBazaERP.Encje;
using adWspolne;

namespace adBazaGTv2.Encje
{
    /// <summary>
    /// An address from adr__Ewid (prefix "adr_"), or a historical address from adr_Historia (prefix "adrh_").
    /// </summary>
    public class AdresGT : AdresERP
    {
        public static AdresGT EncjaZRow(DataRow dr, string prefix = "adr_")
        {
            // prefix picks the set of columns; for example, "adrh_" reads adrh_Nazwa, adrh_NIP and
            // so on from a historical-address row.
            return new AdresGT
            {
                Nazwa = dr[prefix + "Nazwa"].NaString(),
                NIP = dr[prefix + "NIP"].NaString(),
                AdresCaly = dr[prefix + "Adres"].NaString(),
                Kod = dr[prefix + "Kod"].NaString(),
                Miejscowosc = dr[prefix + "Miejscowosc"].NaString()
            };
        }
    }

    public class KontrahentGT : KontrahentERP
    {
        /// <summary>A row with columns kh_* and (from a LEFT JOIN) adr_* of the head-office address.</summary>
        public static KontrahentGT EncjaZRow(DataRow dr)
        {
            // AdresSiedziby is built only when the join found an address (adr_Id not 0) and is
            // null otherwise. The address columns are read with the default "adr_" prefix.
            return new KontrahentGT
            {
                Id = dr["kh_Id"].NaInt(),
                Symbol = dr["kh_Symbol"].NaString(),
                AdresSiedziby = dr["adr_Id"].NaInt() != 0 ? AdresGT.EncjaZRow(dr) : null
            };
        }
    }

    public class UzytkownikGT : UzytkownikERP
    {
        public UzytkownikGT(IBazaERP baza) : base(baza) { }

        public static UzytkownikGT EncjaZRow(DataRow dr, IBazaERP baza)
        {
            // Haslo is copied from uz_Haslo as it is stored.
            return new UzytkownikGT(baza)
            {
                Id = dr["uz_Id"].NaInt(),
                GUID = dr["uz_Guid"].NaString(),
                Imie = dr["uz_Imie"].NaString(),
                Nazwisko = dr["uz_Nazwisko"].NaString(),
                Haslo = dr["uz_Haslo"].NaString()
            };
        }
    }
}
