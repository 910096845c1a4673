using System.Collections.Generic;
using System.Data;
using adBazaERP.Encje;
using adWspolne;

namespace adBazaGTv2.Encje
{
    public class GrupaTowaruGT : SlownikGT, IGrupaTowaruERP { }

    public class CechaTowaruGT : SlownikGT, ICechaTowaruERP { }

    public class Cecha_TowarGT : ICecha_TowarERP
    {
        public int CechaTowaru_Id { get { return CechaTowaru.Id; } }
        public ICechaTowaruERP CechaTowaru { get; set; }
    }

    public class TowarParametrGT : ITowarParametrERP
    {
        public string NazwaPole1 { get; set; }
        public string NazwaPole2 { get; set; }
        public string NazwaPole3 { get; set; }
        public string NazwaPole4 { get; set; }
        public string NazwaPole5 { get; set; }
        public string NazwaPole6 { get; set; }
        public string NazwaPole7 { get; set; }
        public string NazwaPole8 { get; set; }

        public static TowarParametrGT EncjaZRow(DataRow dr)
        {
            return new TowarParametrGT
            {
                NazwaPole1 = dr["twp_NazwaPole1"].NaString(),
                NazwaPole2 = dr["twp_NazwaPole2"].NaString(),
                NazwaPole3 = dr["twp_NazwaPole3"].NaString(),
                NazwaPole4 = dr["twp_NazwaPole4"].NaString(),
                NazwaPole5 = dr["twp_NazwaPole5"].NaString(),
                NazwaPole6 = dr["twp_NazwaPole6"].NaString(),
                NazwaPole7 = dr["twp_NazwaPole7"].NaString(),
                NazwaPole8 = dr["twp_NazwaPole8"].NaString()
            };
        }
    }

    /// <summary>
    /// Stan towaru w magazynie (z tw_Stan) albo w magazynie wg kodu dostawy (z tw_StanDostawy)
    /// </summary>
    public class StanGT : IStanMagazynowyERP, IStanMagazynowyKoduDostawyERP
    {
        public int Towar_Id { get; set; }
        public int Magazyn_Id { get; set; }
        public string KodDostawy { get; set; }
        public decimal Stan { get; set; }
        public decimal StanRezerwacji { get; set; }

        public static StanGT EncjaZRow(DataRow dr)
        {
            return new StanGT { Towar_Id = dr["st_TowId"].NaInt(), Magazyn_Id = dr["st_MagId"].NaInt(), Stan = dr["st_Stan"].NaDecimal(), StanRezerwacji = dr["st_StanRez"].NaDecimal() };
        }

        public static StanGT EncjaZRowKoduDostawy(DataRow dr)
        {
            return new StanGT { Towar_Id = dr["std_TowId"].NaInt(), Magazyn_Id = dr["std_MagId"].NaInt(), KodDostawy = dr["std_KodDostawy"].NaString(), Stan = dr["std_Stan"].NaDecimal() };
        }
    }

    public class SkladnikGT : ISkladnikERP
    {
        public ITowarERP Komplet { get; set; }
        public ITowarERP SkladnikKompletu { get; set; }
        public decimal Ilosc { get; set; }
    }

    /// <summary>
    /// Towar z tw__Towar. Składniki i stany wczytuje przy pierwszym odczycie (stany także po
    /// ustawieniu ich na null) i potem zwraca wciąż te same obiekty.
    /// </summary>
    public class TowarGT : ITowarERP
    {
        private readonly Managery.TowaryGTMgr mgr;
        private IEnumerable<ISkladnikERP> skladniki;
        private IEnumerable<IStanMagazynowyERP> stany;
        private IEnumerable<IStanMagazynowyKoduDostawyERP> stanyKodowDostaw;

        public TowarGT(Managery.TowaryGTMgr mgr)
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

        public IEnumerable<ISkladnikERP> Skladniki
        {
            get { return skladniki ?? (skladniki = mgr.WczytajSkladniki(this)); }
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

        /// <summary>wiersz tw__Towar z LEFT JOIN grupy (grt_*) i dostawcy (kh_*, adr_*)</summary>
        public static TowarGT EncjaZRow(DataRow dr, Managery.TowaryGTMgr mgr)
        {
            return new TowarGT(mgr)
            {
                Id = dr["tw_Id"].NaInt(),
                Rodzaj = (RodzajTowaruERP)dr["tw_Rodzaj"].NaInt(),
                Symbol = dr["tw_Symbol"].NaString(),
                Nazwa = dr["tw_Nazwa"].NaString(),
                Opis = dr["tw_Opis"].NaString(),
                Jm = dr["tw_JednMiary"].NaString(),
                JmPrzelicznika = dr["tw_JednMiaryPrzel"].NaString(),
                PrzelicznikJm = dr["tw_Przelicznik"].NaDecimal(),
                GrupaTowaru_Id = dr["tw_IdGrupa"].NaInt(),
                GrupaTowaru = dr["grt_Id"].NaInt() != 0 ? new GrupaTowaruGT { Id = dr["grt_Id"].NaInt(), Nazwa = dr["grt_Nazwa"].NaString() } : null,
                StanMin = dr["tw_StanMin"].NaDecimal(),
                PodstDostawca = dr["kh_Id"].NaInt() != 0 ? KontrahentGT.EncjaZRow(dr) : null,
                CzasDostawy = dr["tw_CzasDostawy"].NaInt(),
                Uwagi = dr["tw_Uwagi"].NaString(),
                Pole1 = dr["tw_Pole1"].NaString(),
                Pole2 = dr["tw_Pole2"].NaString(),
                Pole3 = dr["tw_Pole3"].NaString(),
                Pole4 = dr["tw_Pole4"].NaString(),
                Pole5 = dr["tw_Pole5"].NaString(),
                Pole6 = dr["tw_Pole6"].NaString(),
                Pole7 = dr["tw_Pole7"].NaString(),
                Pole8 = dr["tw_Pole8"].NaString()
            };
        }
    }
}
