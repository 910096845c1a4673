using System.Collections.Generic;

namespace adBazaERP.Encje
{
    public interface ITowarERP
    {
        int Id { get; }
        string Symbol { get; }
        string Nazwa { get; }
        string Opis { get; }
        string Uwagi { get; }
        RodzajTowaruERP Rodzaj { get; }
        /// <summary>jednostka podstawowa</summary>
        string Jm { get; }
        /// <summary>jednostka dodatkowa i jej przelicznik na podstawową</summary>
        string JmPrzelicznika { get; }
        decimal PrzelicznikJm { get; }
        decimal StanMin { get; }
        int CzasDostawy { get; }
        int GrupaTowaru_Id { get; }
        IGrupaTowaruERP GrupaTowaru { get; }
        IKontrahentERP PodstDostawca { get; }
        /// <summary>cechy towaru; pusta gdy ich brak</summary>
        IEnumerable<ICecha_TowarERP> Cechy { get; }
        /// <summary>składniki kompletu</summary>
        IEnumerable<ISkladnikERP> Skladniki { get; }
        /// <summary>
        /// stany w magazynach; zwraca wciąż te same obiekty (można je zmieniać),
        /// a po ustawieniu null wczytuje je z bazy na nowo
        /// </summary>
        IEnumerable<IStanMagazynowyERP> StanyMagazynowe { get; set; }
        /// <summary>stany wg kodów dostaw; zasady jak StanyMagazynowe</summary>
        IEnumerable<IStanMagazynowyKoduDostawyERP> StanyMagazynoweKodowDostaw { get; set; }
        string Pole1 { get; }
        string Pole2 { get; }
        string Pole3 { get; }
        string Pole4 { get; }
        string Pole5 { get; }
        string Pole6 { get; }
        string Pole7 { get; }
        string Pole8 { get; }
    }

    /// <summary>jeden składnik kompletu</summary>
    public interface ISkladnikERP
    {
        ITowarERP Komplet { get; }
        ITowarERP SkladnikKompletu { get; }
        decimal Ilosc { get; }
    }

    public interface IStanMagazynowyERP
    {
        int Magazyn_Id { get; }
        decimal Stan { get; set; }
        decimal StanRezerwacji { get; }
    }

    public interface IStanMagazynowyKoduDostawyERP
    {
        int Magazyn_Id { get; }
        string KodDostawy { get; }
        decimal Stan { get; set; }
    }

    /// <summary>przypisanie cechy do towaru</summary>
    public interface ICecha_TowarERP
    {
        int CechaTowaru_Id { get; }
        ICechaTowaruERP CechaTowaru { get; }
    }

    public interface ICechaTowaruERP
    {
        int Id { get; }
        string Nazwa { get; }
    }

    public interface IGrupaTowaruERP
    {
        int Id { get; }
        string Nazwa { get; }
    }

    public interface IKategoriaERP
    {
        int Id { get; }
    }

    public interface IPoziomCenyERP
    {
        int Id { get; }
    }

    /// <summary>nazwy pól własnych towaru (Pole1..Pole8); nigdy null</summary>
    public interface ITowarParametrERP
    {
        string NazwaPole1 { get; }
        string NazwaPole2 { get; }
        string NazwaPole3 { get; }
        string NazwaPole4 { get; }
        string NazwaPole5 { get; }
        string NazwaPole6 { get; }
        string NazwaPole7 { get; }
        string NazwaPole8 { get; }
    }

    public enum RodzajTowaruERP
    {
        /// <summary>dowolny rodzaj (brak filtra)</summary>
        Nieznany = 0,
        Niezdefiniowany = Nieznany,
        Towar = 1,
        Usługa = 2,
        Usluga = Usługa,
        Opakowanie = 4,
        Komplet = 8,
        /// <summary>towar lub komplet</summary>
        TowarLubKomplet = Towar | Komplet,
        TowarKomplet = TowarLubKomplet,
        /// <summary>towar będący składnikiem kompletu</summary>
        Surowiec = 16,
        /// <summary>komplet, który nie jest składnikiem innego kompletu</summary>
        KompletNajwyzszegoPoziomu = 32,
        /// <summary>komplet, którego żaden składnik nie jest kompletem</summary>
        KompletNajnizszegoPoziomu = 64
    }
}
