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
        /// <summary>magazyny, do których użytkownik ma dostęp; nigdy null</summary>
        IEnumerable<IMagazynERP> Dostepne_Magazyny { get; }
        /// <summary>true, gdy haslo jest hasłem użytkownika zapisanym w bazie ERP (sprawdza okno logowania)</summary>
        bool SprawdzHaslo(string haslo);
    }

    public interface IAdresERP
    {
        string Nazwa { get; }
        /// <summary>nigdy null</summary>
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

    /// <summary>przypisanie cechy do kontrahenta</summary>
    public interface ICecha_KontrahentERP
    {
        IKontrahentERP Kontrahent { get; set; }
        ICechaKontrahentaERP CechaKontrahenta { get; set; }
    }

    public enum TypAdresuERP
    {
        /// <summary>adres własnej firmy</summary>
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
    /// Pozycja słownika (Id i nazwa); nazwa jest też jej napisem
    /// </summary>
    public abstract class SlownikERP
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }

        /// <summary>pozycja z kolumn prefix + Id i prefix + Nazwa</summary>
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

        /// <summary>magazyn z kolumn prefix + Id, Symbol i Nazwa</summary>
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
    /// Użytkownik ERP; magazyny, do których ma dostęp, wczytuje przy pierwszym odczycie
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

        /// <summary>pusta, gdy odczyt się nie udał (następny odczyt próbuje znowu)</summary>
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
