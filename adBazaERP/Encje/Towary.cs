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
        /// <summary>The base unit.</summary>
        string Jm { get; }
        /// <summary>The additional unit and its conversion factor to the base unit.</summary>
        string JmPrzelicznika { get; }
        decimal PrzelicznikJm { get; }
        decimal StanMin { get; }
        int CzasDostawy { get; }
        int GrupaTowaru_Id { get; }
        IGrupaTowaruERP GrupaTowaru { get; }
        IKontrahentERP PodstDostawca { get; }
        /// <summary>The features of the product. Empty when it has none.</summary>
        IEnumerable<ICecha_TowarERP> Cechy { get; }
        /// <summary>The components of the kit.</summary>
        IEnumerable<ISkladnikERP> Skladniki { get; }
        /// <summary>
        /// Stock in the warehouses. It keeps returning the same objects (they may be changed),
        /// and after being set to null it loads them from the database again.
        /// </summary>
        IEnumerable<IStanMagazynowyERP> StanyMagazynowe { get; set; }
        /// <summary>Stock by delivery code. The same rules apply as for StanyMagazynowe.</summary>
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

    /// <summary>One component of a kit.</summary>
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

    /// <summary>The assignment of a feature to a product.</summary>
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

    /// <summary>The custom-field names of a product (Pole1..Pole8). Never null.</summary>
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
        /// <summary>Any kind (no filter).</summary>
        Nieznany = 0,
        Niezdefiniowany = Nieznany,
        Towar = 1,
        Usługa = 2,
        Usluga = Usługa,
        Opakowanie = 4,
        Komplet = 8,
        /// <summary>A product or a kit.</summary>
        TowarLubKomplet = Towar | Komplet,
        TowarKomplet = TowarLubKomplet,
        /// <summary>A product that is a component of a kit.</summary>
        Surowiec = 16,
        /// <summary>A kit that is not a component of another kit.</summary>
        KompletNajwyzszegoPoziomu = 32,
        /// <summary>A kit none of whose components is a kit.</summary>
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

        /// <summary>A row with columns prefix + NazwaPole1..8.</summary>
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
    /// The stock of a product in a warehouse, or in a warehouse by delivery code.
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
    /// A product. Its components and stock are loaded (through the product manager of its database) on first read,
    /// the stock also after it has been set to null, and the same objects are returned after that.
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
        /// The components of the kit. The same product used in several components is one object
        /// (shared stock). On error there are no components.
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
