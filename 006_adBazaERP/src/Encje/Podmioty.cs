using System.Collections.Generic;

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
}
