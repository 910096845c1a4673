using System.Collections.Generic;
using System.Data;
using System.Linq;
using adBazaERP.Managery;
using adWspolne;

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

    public class GrupaTowaruERP : SlownikERP, IGrupaTowaruERP { }

    public class CechaTowaruERP : SlownikERP, ICechaTowaruERP { }

    public class Cecha_TowarERP : ICecha_TowarERP
    {
        public int CechaTowaru_Id { get { return CechaTowaru.Id; } }
        public ICechaTowaruERP CechaTowaru { get; set; }
    }

    public class TowarParametrERP : ITowarParametrERP
    {
        public string NazwaPole1 { get; set; }
        public string NazwaPole2 { get; set; }
        public string NazwaPole3 { get; set; }
        public string NazwaPole4 { get; set; }
        public string NazwaPole5 { get; set; }
        public string NazwaPole6 { get; set; }
        public string NazwaPole7 { get; set; }
        public string NazwaPole8 { get; set; }

        /// <summary>wiersz z kolumnami prefix + NazwaPole1..8</summary>
        public static TowarParametrERP EncjaZRow(DataRow dr, string prefix)
        {
            return new TowarParametrERP
            {
                NazwaPole1 = dr[prefix + "NazwaPole1"].NaString(),
                NazwaPole2 = dr[prefix + "NazwaPole2"].NaString(),
                NazwaPole3 = dr[prefix + "NazwaPole3"].NaString(),
                NazwaPole4 = dr[prefix + "NazwaPole4"].NaString(),
                NazwaPole5 = dr[prefix + "NazwaPole5"].NaString(),
                NazwaPole6 = dr[prefix + "NazwaPole6"].NaString(),
                NazwaPole7 = dr[prefix + "NazwaPole7"].NaString(),
                NazwaPole8 = dr[prefix + "NazwaPole8"].NaString()
            };
        }
    }

    /// <summary>
    /// Stan towaru w magazynie albo w magazynie wg kodu dostawy
    /// </summary>
    public class StanERP : IStanMagazynowyERP, IStanMagazynowyKoduDostawyERP
    {
        public int Towar_Id { get; set; }
        public int Magazyn_Id { get; set; }
        public string KodDostawy { get; set; }
        public decimal Stan { get; set; }
        public decimal StanRezerwacji { get; set; }
    }

    public class SkladnikERP : ISkladnikERP
    {
        public ITowarERP Komplet { get; set; }
        public ITowarERP SkladnikKompletu { get; set; }
        public decimal Ilosc { get; set; }
    }

    /// <summary>
    /// Towar. Składniki i stany wczytuje (przez manager towarów swojej bazy) przy pierwszym odczycie,
    /// stany także po ustawieniu ich na null, i potem zwraca wciąż te same obiekty.
    /// </summary>
    public class TowarERP : ITowarERP
    {
        private readonly IDaneTowaruMgr mgr;
        private IEnumerable<ISkladnikERP> skladniki;
        private IEnumerable<IStanMagazynowyERP> stany;
        private IEnumerable<IStanMagazynowyKoduDostawyERP> stanyKodowDostaw;

        public TowarERP(IDaneTowaruMgr mgr)
        {
            this.mgr = mgr;
        }

        public int Id { get; set; }
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
        public string Opis { get; set; }
        public string Uwagi { get; set; }
        public RodzajTowaruERP Rodzaj { get; set; }
        public string Jm { get; set; }
        public string JmPrzelicznika { get; set; }
        public decimal PrzelicznikJm { get; set; }
        public decimal StanMin { get; set; }
        public int CzasDostawy { get; set; }
        public int GrupaTowaru_Id { get; set; }
        public IGrupaTowaruERP GrupaTowaru { get; set; }
        public IKontrahentERP PodstDostawca { get; set; }
        public IEnumerable<ICecha_TowarERP> Cechy { get; set; } = new List<ICecha_TowarERP>();
        public string Pole1 { get; set; }
        public string Pole2 { get; set; }
        public string Pole3 { get; set; }
        public string Pole4 { get; set; }
        public string Pole5 { get; set; }
        public string Pole6 { get; set; }
        public string Pole7 { get; set; }
        public string Pole8 { get; set; }

        /// <summary>
        /// Składniki kompletu; ten sam towar użyty w kilku składnikach jest jednym obiektem
        /// (wspólne stany); przy błędzie brak składników
        /// </summary>
        public IEnumerable<ISkladnikERP> Skladniki
        {
            get
            {
                if (skladniki == null)
                {
                    var lista = new List<ISkladnikERP>();
                    KeyValuePair<int, decimal>[] wiersze = mgr.WczytajSkladnikiKompletu(Id);
                    if (wiersze != null && wiersze.Length > 0
                        && mgr.PobierzTowaryZeStanami(out ITowarERP[] towary, out string err, wiersze.Select(w => w.Key).ToArray(), RodzajTowaruERP.Nieznany, null, null, null, null))
                        foreach (var w in wiersze)
                        {
                            ITowarERP skladnik = towary.FirstOrDefault(t => t.Id == w.Key);
                            if (skladnik != null)
                                lista.Add(new SkladnikERP { Komplet = this, SkladnikKompletu = skladnik, Ilosc = w.Value });
                        }
                    skladniki = lista;
                }
                return skladniki;
            }
        }

        public IEnumerable<IStanMagazynowyERP> StanyMagazynowe
        {
            get { return stany ?? (stany = mgr.WczytajStany(Id)); }
            set { stany = value; }
        }

        public IEnumerable<IStanMagazynowyKoduDostawyERP> StanyMagazynoweKodowDostaw
        {
            get { return stanyKodowDostaw ?? (stanyKodowDostaw = mgr.WczytajStanyKodowDostaw(Id)); }
            set { stanyKodowDostaw = value; }
        }
    }
}
