using System.Collections.Generic;
using System.Data;
using adWspolne;

namespace adBazaERP.Encje
{
    public interface IMagazynERP
    {
        int Id { get; }
        string Symbol { get; }
        string Nazwa { get; }
    }

    public interface IUzytkownikERP
    {
        int Id { get; }
        string GUID { get; }
        string Imie { get; }
        string Nazwisko { get; }
        /// <summary>The warehouses the user has access to. Never null.</summary>
        IEnumerable<IMagazynERP> Dostepne_Magazyny { get; }
        /// <summary>true if haslo is the user's password stored in the ERP database (checked by the login window).</summary>
        bool SprawdzHaslo(string haslo);
    }

    public interface IAdresERP
    {
        string Nazwa { get; }
        /// <summary>Never null.</summary>
        string NIP { get; }
        string AdresCaly { get; }
        string Kod { get; }
        string Miejscowosc { get; }
    }

    public interface IKontrahentERP
    {
        int Id { get; }
        string Symbol { get; }
        IAdresERP AdresSiedziby { get; set; }
        IGrupaKontrahentaERP GrupaKontrahenta { get; set; }
        ICecha_KontrahentERP[] Cechy { get; set; }
    }

    public interface IGrupaKontrahentaERP
    {
        int Id { get; }
    }

    public interface ICechaKontrahentaERP
    {
    }

    /// <summary>The assignment of a feature to a partner.</summary>
    public interface ICecha_KontrahentERP
    {
        IKontrahentERP Kontrahent { get; set; }
        ICechaKontrahentaERP CechaKontrahenta { get; set; }
    }

    public enum TypAdresuERP
    {
        /// <summary>The address of the own company.</summary>
        PodmiotWlasny = 8
    }

    public enum StatusUzytkownikaERP
    {
        AKTYWNY = 1
    }

    public enum RodzajKontrahentaERP
    {
    }

    /// <summary>
    /// A dictionary entry (Id and name). The name is also its display text.
    /// </summary>
    public abstract class SlownikERP
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }

        /// <summary>An entry from columns prefix + Id and prefix + Nazwa.</summary>
        public static T EncjaZRow<T>(DataRow dr, string prefix) where T : SlownikERP, new()
        {
            return new T { Id = dr[prefix + "Id"].NaInt(), Nazwa = dr[prefix + "Nazwa"].NaString() };
        }

        public override string ToString()
        {
            return Nazwa;
        }
    }

    public class MagazynERP : SlownikERP, IMagazynERP
    {
        public string Symbol { get; set; }

        /// <summary>A warehouse from columns prefix + Id, Symbol and Nazwa.</summary>
        public static MagazynERP EncjaZRow(DataRow dr, string prefix)
        {
            return new MagazynERP { Id = dr[prefix + "Id"].NaInt(), Symbol = dr[prefix + "Symbol"].NaString(), Nazwa = dr[prefix + "Nazwa"].NaString() };
        }

        public override string ToString()
        {
            return Symbol + " - " + Nazwa;
        }
    }

    public class KategoriaERP : SlownikERP, IKategoriaERP { }

    public class PoziomCenyERP : SlownikERP, IPoziomCenyERP { }

    public class AdresERP : IAdresERP
    {
        public string Nazwa { get; set; }
        public string NIP { get; set; }
        public string AdresCaly { get; set; }
        public string Kod { get; set; }
        public string Miejscowosc { get; set; }
    }

    public class KontrahentERP : IKontrahentERP
    {
        public int Id { get; set; }
        public string Symbol { get; set; }
        public IAdresERP AdresSiedziby { get; set; }
        public IGrupaKontrahentaERP GrupaKontrahenta { get; set; }
        public ICecha_KontrahentERP[] Cechy { get; set; } = new ICecha_KontrahentERP[0];
    }

    /// <summary>
    /// An ERP user. The warehouses the user has access to are loaded on first read.
    /// </summary>
    public class UzytkownikERP : IUzytkownikERP
    {
        private readonly IBazaERP baza;
        private IEnumerable<IMagazynERP> magazyny;

        public UzytkownikERP(IBazaERP baza)
        {
            this.baza = baza;
        }

        public int Id { get; set; }
        public string GUID { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
        protected string Haslo { get; set; }

        /// <summary>Empty when reading failed (the next read tries again).</summary>
        public IEnumerable<IMagazynERP> Dostepne_Magazyny
        {
            get
            {
                if (magazyny == null && baza.Magazyny.PobierzMagazynyUzytkownika(out IMagazynERP[] m, out string err, Id))
                    magazyny = m;
                return magazyny ?? new IMagazynERP[0];
            }
        }

        public bool SprawdzHaslo(string haslo)
        {
            return (haslo ?? "") == Haslo;
        }

        public override string ToString()
        {
            return (Imie + " " + Nazwisko).Trim();
        }
    }
}
