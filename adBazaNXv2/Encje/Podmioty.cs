/*
 * Turns rows of the party, address, group, feature and operator queries into entities. Each static
 * EncjaZRow reads columns by their prefixed aliases and converts them with the NaInt, NaString and
 * NaBool helpers. All factories share the (DataRow, IBazaERP) signature so they can be handed to a
 * manager's Pobierz as the row mapper, even where the database argument is unused. Some entities
 * come back partly filled: groups carry only an id, and the feature assignment carries nothing
 * from the row.
 */
using System.Data;
using adBazaERP;
using adBazaERP.Encje;
using adWspolne;

namespace adBazaNXv2.Encje
{
    /// <summary>
    /// An address from the union of party and warehouse addresses (columns adr_*). adr_TypAdresu: 1 main,
    /// 2 correspondence, 3 delivery, 7 warehouse, 8 own company.
    /// </summary>
    public class AdresNX : AdresERP
    {
        public int Id { get; set; }
        public int IdObiektu { get; set; }
        /// <summary>
        /// Kept as the raw number from adr_TypAdresu; it is not converted to an enum.
        /// </summary>
        public int TypAdresu { get; set; }
        public string NazwaPelna { get; set; }
        public string Powiat { get; set; }
        public string Symbol { get; set; }

        public static AdresNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            // Unlike documents and operators, addresses are created without the database
            // reference, and the baza argument is ignored.
            return new AdresNX
            {
                Id = row["adr_Id"].NaInt(),
                IdObiektu = row["adr_IdObiektu"].NaInt(),
                TypAdresu = row["adr_TypAdresu"].NaInt(),
                Nazwa = row["adr_Nazwa"].NaString(),
                NazwaPelna = row["adr_NazwaPelna"].NaString(),
                AdresCaly = row["adr_Adres"].NaString(),
                Kod = row["adr_Kod"].NaString(),
                Miejscowosc = row["adr_Miejscowosc"].NaString(),
                NIP = row["adr_NIP"].NaString(),
                Powiat = row["adr_Powiat"].NaString(),
                Symbol = row["adr_Symbol"].NaString()
            };
        }
    }

    /// <summary>
    /// A partner (party) from columns kh_*. The manager sets its group, head-office address and features.
    /// </summary>
    public class KontrahentNX : KontrahentERP
    {
        public int IdGrupa { get; set; }
        public string REGON { get; set; }
        public bool Osoba { get; set; }
        public string PESEL { get; set; }
        public string NrDowodu { get; set; }
        public string EMail { get; set; }
        public bool Zablokowany { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
        public bool Jednorazowy { get; set; }

        public static KontrahentNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new KontrahentNX
            {
                Id = row["kh_Id"].NaInt(),
                IdGrupa = row["kh_IdGrupa"].NaInt(),
                Symbol = row["kh_Symbol"].NaString(),
                REGON = row["kh_REGON"].NaString(),
                Osoba = row["kh_Osoba"].NaInt() == 1,
                PESEL = row["kh_PESEL"].NaString(),
                NrDowodu = row["kh_NrDowodu"].NaString(),
                EMail = row["kh_EMail"].NaString(),
                Zablokowany = row["kh_Zablokowany"].NaInt() == 1,
                Imie = row["kh_Imie"].NaString(),
                Nazwisko = row["kh_Nazwisko"].NaString(),
                Jednorazowy = row["kh_Jednorazowy"].NaBool()
            };
        }
    }

    public class GrupaKontrahentaNX : IGrupaKontrahentaERP
    {
        public int Id { get; set; }

        public static GrupaKontrahentaNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            // Only grk_Id is read; any other columns in the row are ignored.
            return new GrupaKontrahentaNX { Id = row["grk_Id"].NaInt() };
        }
    }

    public class CechaKontrahentaNX : SlownikERP, ICechaKontrahentaERP
    {
        public static CechaKontrahentaNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            // Delegates to the shared dictionary mapper, passing ckh_ as the column prefix.
            return EncjaZRow<CechaKontrahentaNX>(row, "ckh_");
        }
    }

    /// <summary>
    /// The assignment of a feature to a partner (a row with columns ck_*). The manager sets both sides.
    /// </summary>
    public class Cecha_KontrahentNX : ICecha_KontrahentERP
    {
        public IKontrahentERP Kontrahent { get; set; }
        public ICechaKontrahentaERP CechaKontrahenta { get; set; }

        public static Cecha_KontrahentNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            // The row is not read at all; Kontrahent and CechaKontrahenta start out null.
            return new Cecha_KontrahentNX();
        }
    }

    /// <summary>
    /// A Nexo operator.
    /// </summary>
    public class UzytkownikNX : UzytkownikERP
    {
        public UzytkownikNX(IBazaERP baza) : base(baza) { }

        public static UzytkownikNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            // Columns are read without a prefix, matching the plain column names of the operator
            // query.
            return new UzytkownikNX(baza)
            {
                Id = row["Id"].NaInt(),
                GUID = row["Guid"].NaString(),
                Imie = row["Imie"].NaString(),
                Nazwisko = row["Nazwisko"].NaString(),
                Haslo = row["Haslo"].NaString()
            };
        }
    }
}
