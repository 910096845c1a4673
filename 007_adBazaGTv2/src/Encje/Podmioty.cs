using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using adBazaERP.Encje;
using adWspolne;

namespace adBazaGTv2.Encje
{
    /// <summary>
    /// Odczyt wartości kolumn; NULL daje 0 (jak NaInt)
    /// </summary>
    internal static class Wiersz
    {
        public static decimal NaDecimal(this object o)
        {
            return o == null || o is DBNull ? 0m : Convert.ToDecimal(o, CultureInfo.InvariantCulture);
        }

        public static DateTime? NaDate(this object o)
        {
            return o == null || o is DBNull ? (DateTime?)null : Convert.ToDateTime(o, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Pozycja słownika (Id i nazwa); nazwa jest też jej napisem
    /// </summary>
    public abstract class SlownikGT
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }

        public override string ToString()
        {
            return Nazwa;
        }
    }

    public class MagazynGT : SlownikGT, IMagazynERP
    {
        public string Symbol { get; set; }

        public static MagazynGT EncjaZRow(DataRow dr)
        {
            return new MagazynGT { Id = dr["mag_Id"].NaInt(), Symbol = dr["mag_Symbol"].NaString(), Nazwa = dr["mag_Nazwa"].NaString() };
        }

        public override string ToString()
        {
            return Symbol + " - " + Nazwa;
        }
    }

    public class KategoriaGT : SlownikGT, IKategoriaERP { }

    public class PoziomCenyGT : SlownikGT, IPoziomCenyERP { }

    /// <summary>
    /// Adres z adr__Ewid (prefiks "adr_") lub adres historyczny z adr_Historia (prefiks "adrh_")
    /// </summary>
    public class AdresGT : IAdresERP
    {
        public string Nazwa { get; set; }
        public string NIP { get; set; }
        public string AdresCaly { get; set; }
        public string Kod { get; set; }
        public string Miejscowosc { get; set; }

        public static AdresGT EncjaZRow(DataRow dr, string prefix = "adr_")
        {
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

    public class KontrahentGT : IKontrahentERP
    {
        public int Id { get; set; }
        public string Symbol { get; set; }
        public IAdresERP AdresSiedziby { get; set; }
        public IGrupaKontrahentaERP GrupaKontrahenta { get; set; }
        public ICecha_KontrahentERP[] Cechy { get; set; } = new ICecha_KontrahentERP[0];

        /// <summary>wiersz z kolumnami kh_* i (z LEFT JOIN) adr_* adresu siedziby</summary>
        public static KontrahentGT EncjaZRow(DataRow dr)
        {
            return new KontrahentGT
            {
                Id = dr["kh_Id"].NaInt(),
                Symbol = dr["kh_Symbol"].NaString(),
                AdresSiedziby = dr["adr_Id"].NaInt() != 0 ? AdresGT.EncjaZRow(dr) : null
            };
        }
    }

    public class UzytkownikGT : IUzytkownikERP
    {
        private readonly Managery.MagazynyGTMgr magazyny;
        private IMagazynERP[] dostepneMagazyny;
        private string haslo;

        public UzytkownikGT(Managery.MagazynyGTMgr magazyny)
        {
            this.magazyny = magazyny;
        }

        public int Id { get; set; }
        public string GUID { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }

        /// <summary>wczytywane przy pierwszym odczycie; pusta tablica, gdy odczyt się nie udał</summary>
        public IEnumerable<IMagazynERP> Dostepne_Magazyny
        {
            get
            {
                if (dostepneMagazyny == null)
                    dostepneMagazyny = magazyny.PobierzMagazynyUzytkownika(out IMagazynERP[] m, out string err, Id) ? m : new IMagazynERP[0];
                return dostepneMagazyny;
            }
        }

        public bool SprawdzHaslo(string haslo)
        {
            return (haslo ?? "") == this.haslo;
        }

        public static UzytkownikGT EncjaZRow(DataRow dr, Managery.MagazynyGTMgr magazyny)
        {
            return new UzytkownikGT(magazyny)
            {
                Id = dr["uz_Id"].NaInt(),
                GUID = dr["uz_Guid"].NaString(),
                Imie = dr["uz_Imie"].NaString(),
                Nazwisko = dr["uz_Nazwisko"].NaString(),
                haslo = dr["uz_Haslo"].NaString()
            };
        }

        public override string ToString()
        {
            return (Imie + " " + Nazwisko).Trim();
        }
    }
}
