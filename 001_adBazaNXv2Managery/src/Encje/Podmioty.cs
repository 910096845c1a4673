using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using adBazaERP;
using adBazaERP.Encje;
using adWspolne;

namespace adBazaNXv2.Encje
{
    /// <summary>
    /// Odczyt wartości kolumn; NULL daje 0 / false / null (jak NaInt)
    /// </summary>
    internal static class Wiersz
    {
        public static decimal NaDecimal(this object o)
        {
            return o == null || o is DBNull ? 0m : Convert.ToDecimal(o, CultureInfo.InvariantCulture);
        }

        public static bool NaBool(this object o)
        {
            return !(o == null || o is DBNull) && Convert.ToBoolean(o, CultureInfo.InvariantCulture);
        }

        public static DateTime? NaDate(this object o)
        {
            return o == null || o is DBNull ? (DateTime?)null : Convert.ToDateTime(o, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Pozycja słownika bazy Nexo (Id i Nazwa z kolumn o tych nazwach); nazwa jest też jej napisem
    /// </summary>
    public abstract class SlownikNX
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }

        public static T EncjaZRow<T>(DataRow row, IBazaERP baza) where T : SlownikNX, new()
        {
            return new T { Id = row["Id"].NaInt(), Nazwa = row["Nazwa"].NaString() };
        }

        public override string ToString()
        {
            return Nazwa;
        }
    }

    public class MagazynNX : SlownikNX, IMagazynERP
    {
        public string Symbol { get; set; }

        public static MagazynNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new MagazynNX { Id = row["Id"].NaInt(), Symbol = row["Symbol"].NaString(), Nazwa = row["Nazwa"].NaString() };
        }

        public override string ToString()
        {
            return Symbol + " - " + Nazwa;
        }
    }

    public class KategoriaNX : SlownikNX, IKategoriaERP { }

    public class PoziomCenyNX : SlownikNX, IPoziomCenyERP { }

    /// <summary>
    /// Adres z unii adresów podmiotów i magazynów (kolumny adr_*); adr_TypAdresu: 1 podstawowy,
    /// 2 korespondencyjny, 3 dostaw, 7 magazynu, 8 podmiotu własnego
    /// </summary>
    public class AdresNX : IAdresERP
    {
        public int Id { get; set; }
        public int IdObiektu { get; set; }
        public int TypAdresu { get; set; }
        public int IdPanstwo { get; set; }
        public int IdWojewodztwo { get; set; }
        public int IdGminy { get; set; }
        public string Nazwa { get; set; }
        public string NazwaPelna { get; set; }
        public string Telefon { get; set; }
        public string Faks { get; set; }
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public string AdresCaly { get; set; }
        public string Kod { get; set; }
        public string Miejscowosc { get; set; }
        public string NIP { get; set; }
        public string Poczta { get; set; }
        public string Powiat { get; set; }
        public string Skrytka { get; set; }
        public string Symbol { get; set; }

        public static AdresNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new AdresNX
            {
                Id = row["adr_Id"].NaInt(),
                IdObiektu = row["adr_IdObiektu"].NaInt(),
                TypAdresu = row["adr_TypAdresu"].NaInt(),
                IdPanstwo = row["adr_IdPanstwo"].NaInt(),
                IdWojewodztwo = row["adr_IdWojewodztwo"].NaInt(),
                IdGminy = row["adr_IdGminy"].NaInt(),
                Nazwa = row["adr_Nazwa"].NaString(),
                NazwaPelna = row["adr_NazwaPelna"].NaString(),
                Telefon = row["adr_Telefon"].NaString(),
                Faks = row["adr_Faks"].NaString(),
                Ulica = row["adr_Ulica"].NaString(),
                NrDomu = row["adr_NrDomu"].NaString(),
                NrLokalu = row["adr_NrLokalu"].NaString(),
                AdresCaly = row["adr_Adres"].NaString(),
                Kod = row["adr_Kod"].NaString(),
                Miejscowosc = row["adr_Miejscowosc"].NaString(),
                NIP = row["adr_NIP"].NaString(),
                Poczta = row["adr_Poczta"].NaString(),
                Powiat = row["adr_Powiat"].NaString(),
                Skrytka = row["adr_Skrytka"].NaString(),
                Symbol = row["adr_Symbol"].NaString()
            };
        }
    }

    /// <summary>
    /// Kontrahent (podmiot) z kolumn kh_*; grupę, adres siedziby i cechy ustawia manager
    /// </summary>
    public class KontrahentNX : IKontrahentERP
    {
        public int Id { get; set; }
        public int IdGrupa { get; set; }
        public string Symbol { get; set; }
        public int Rodzaj { get; set; }
        public string REGON { get; set; }
        public string Kontakt { get; set; }
        public bool Osoba { get; set; }
        public string PESEL { get; set; }
        public string NrDowodu { get; set; }
        public string WWW { get; set; }
        public string EMail { get; set; }
        public string Uwagi { get; set; }
        public bool Zablokowany { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
        public bool Jednorazowy { get; set; }
        public IAdresERP AdresSiedziby { get; set; }
        public IGrupaKontrahentaERP GrupaKontrahenta { get; set; }
        public ICecha_KontrahentERP[] Cechy { get; set; } = new ICecha_KontrahentERP[0];

        public static KontrahentNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new KontrahentNX
            {
                Id = row["kh_Id"].NaInt(),
                IdGrupa = row["kh_IdGrupa"].NaInt(),
                Symbol = row["kh_Symbol"].NaString(),
                Rodzaj = row["kh_Rodzaj"].NaInt(),
                REGON = row["kh_REGON"].NaString(),
                Kontakt = row["kh_Kontakt"].NaString(),
                Osoba = row["kh_Osoba"].NaInt() == 1,
                PESEL = row["kh_PESEL"].NaString(),
                NrDowodu = row["kh_NrDowodu"].NaString(),
                WWW = row["kh_WWW"].NaString(),
                EMail = row["kh_EMail"].NaString(),
                Uwagi = row["kh_Uwagi"].NaString(),
                Zablokowany = row["kh_Zablokowany"].NaInt() == 1,
                Imie = row["kh_Imie"].NaString(),
                Nazwisko = row["kh_Nazwisko"].NaString(),
                Jednorazowy = row["kh_Jednorazowy"].NaBool()
            };
        }
    }

    public class GrupaKontrahentaNX : SlownikNX, IGrupaKontrahentaERP
    {
        public static GrupaKontrahentaNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new GrupaKontrahentaNX { Id = row["grk_Id"].NaInt(), Nazwa = row["grk_Nazwa"].NaString() };
        }
    }

    public class CechaKontrahentaNX : SlownikNX, ICechaKontrahentaERP
    {
        public static CechaKontrahentaNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new CechaKontrahentaNX { Id = row["ckh_Id"].NaInt(), Nazwa = row["ckh_Nazwa"].NaString() };
        }
    }

    /// <summary>
    /// Przypisanie cechy do kontrahenta (kolumny ck_*); obie strony ustawia manager
    /// </summary>
    public class Cecha_KontrahentNX : ICecha_KontrahentERP
    {
        public int IdKhnt { get; set; }
        public int IdCecha { get; set; }
        public IKontrahentERP Kontrahent { get; set; }
        public ICechaKontrahentaERP CechaKontrahenta { get; set; }

        public static Cecha_KontrahentNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new Cecha_KontrahentNX { IdKhnt = row["ck_IdKhnt"].NaInt(), IdCecha = row["ck_IdCecha"].NaInt() };
        }
    }

    /// <summary>
    /// Operator Nexo; magazyny, do których ma dostęp, wczytuje przy pierwszym odczycie
    /// </summary>
    public class UzytkownikNX : IUzytkownikERP
    {
        private readonly IBazaERP baza;
        private IEnumerable<IMagazynERP> magazyny;

        public UzytkownikNX(IBazaERP baza)
        {
            this.baza = baza;
        }

        public int Id { get; set; }
        public string GUID { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
        public string Haslo { get; set; }

        public IEnumerable<IMagazynERP> Dostepne_Magazyny
        {
            get
            {
                if (magazyny == null && new Managery.MagazynyNXMgr(baza).PobierzMagazynyUzytkownika(out IMagazynERP[] m, out string err, Id))
                    magazyny = m;
                return magazyny ?? new IMagazynERP[0];
            }
        }

        public bool SprawdzHaslo(string haslo)
        {
            return (haslo ?? "") == Haslo;
        }

        public static UzytkownikNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new UzytkownikNX(baza)
            {
                Id = row["Id"].NaInt(),
                GUID = row["Guid"].NaString(),
                Imie = row["Imie"].NaString(),
                Nazwisko = row["Nazwisko"].NaString(),
                Haslo = row["Haslo"].NaString()
            };
        }

        public override string ToString()
        {
            return (Imie + " " + Nazwisko).Trim();
        }
    }
}
