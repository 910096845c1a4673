using System.Collections.Generic;
using System.Data;
using adBazaERP;
using adBazaERP.Encje;
using adBazaNXv2.Managery;
using adWspolne;

namespace adBazaNXv2.Encje
{
    public class GrupaTowaruNX : SlownikNX, IGrupaTowaruERP { }

    public class CechaTowaruNX : SlownikNX, ICechaTowaruERP { }

    public class Cecha_TowarNX : ICecha_TowarERP
    {
        public int CechaTowaru_Id { get { return CechaTowaru.Id; } }
        public ICechaTowaruERP CechaTowaru { get; set; }
    }

    public class TowarParametrNX : ITowarParametrERP
    {
        public string NazwaPole1 { get; set; }
        public string NazwaPole2 { get; set; }
        public string NazwaPole3 { get; set; }
        public string NazwaPole4 { get; set; }
        public string NazwaPole5 { get; set; }
        public string NazwaPole6 { get; set; }
        public string NazwaPole7 { get; set; }
        public string NazwaPole8 { get; set; }

        public static TowarParametrNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new TowarParametrNX
            {
                NazwaPole1 = row["NazwaPole1"].NaString(),
                NazwaPole2 = row["NazwaPole2"].NaString(),
                NazwaPole3 = row["NazwaPole3"].NaString(),
                NazwaPole4 = row["NazwaPole4"].NaString(),
                NazwaPole5 = row["NazwaPole5"].NaString(),
                NazwaPole6 = row["NazwaPole6"].NaString(),
                NazwaPole7 = row["NazwaPole7"].NaString(),
                NazwaPole8 = row["NazwaPole8"].NaString()
            };
        }
    }

    /// <summary>
    /// Stan asortymentu w magazynie (StanyMagazynowe) albo w magazynie wg kodu dostawy (StanyDostaw);
    /// zapytania o oba dają te same kolumny
    /// </summary>
    public class StanNX : IStanMagazynowyERP, IStanMagazynowyKoduDostawyERP
    {
        public int Asortyment_Id { get; set; }
        public int Magazyn_Id { get; set; }
        public string KodDostawy { get; set; }
        public decimal Stan { get; set; }
        public decimal StanRezerwacji { get; set; }

        public static StanNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new StanNX
            {
                Asortyment_Id = row["Asortyment_Id"].NaInt(),
                Magazyn_Id = row["Magazyn_Id"].NaInt(),
                KodDostawy = row["KodDostawy"].NaString(),
                Stan = row["Stan"].NaDecimal(),
                StanRezerwacji = row["Rezerwacja"].NaDecimal()
            };
        }
    }

    public class SkladnikNX : ISkladnikERP
    {
        public ITowarERP Komplet { get; set; }
        public ITowarERP SkladnikKompletu { get; set; }
        public decimal Ilosc { get; set; }
    }

    /// <summary>
    /// Asortyment z Asortymenty. Składniki i stany wczytuje przy pierwszym odczycie (stany także po
    /// ustawieniu ich na null) i potem zwraca wciąż te same obiekty.
    /// </summary>
    public class TowarNX : ITowarERP
    {
        private readonly IBazaERP baza;
        private IEnumerable<ISkladnikERP> skladniki;
        private IEnumerable<IStanMagazynowyERP> stany;
        private IEnumerable<IStanMagazynowyKoduDostawyERP> stanyKodowDostaw;

        public TowarNX(IBazaERP baza)
        {
            this.baza = baza;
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

        private TowaryNXMgr Mgr { get { return new TowaryNXMgr(baza); } }

        public IEnumerable<ISkladnikERP> Skladniki
        {
            get { return skladniki ?? (skladniki = Mgr.WczytajSkladniki(this)); }
        }

        public IEnumerable<IStanMagazynowyERP> StanyMagazynowe
        {
            get { return stany ?? (stany = Mgr.WczytajStany(Id)); }
            set { stany = value; }
        }

        public IEnumerable<IStanMagazynowyKoduDostawyERP> StanyMagazynoweKodowDostaw
        {
            get { return stanyKodowDostaw ?? (stanyKodowDostaw = Mgr.WczytajStanyKodowDostaw(Id)); }
            set { stanyKodowDostaw = value; }
        }

        /// <summary>wiersz Asortymenty (tw_*) z grupą (grt_*) i podstawowym dostawcą (kh_*)</summary>
        public static TowarNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new TowarNX(baza)
            {
                Id = row["tw_Id"].NaInt(),
                Rodzaj = (RodzajTowaruERP)row["tw_Rodzaj"].NaInt(),
                Symbol = row["tw_Symbol"].NaString(),
                Nazwa = row["tw_Nazwa"].NaString(),
                Opis = row["tw_Opis"].NaString(),
                Uwagi = row["tw_Uwagi"].NaString(),
                Jm = row["tw_Jm"].NaString(),
                JmPrzelicznika = row["tw_JmPrzelicznika"].NaString(),
                PrzelicznikJm = row["tw_PrzelicznikJm"].NaDecimal(),
                StanMin = row["tw_StanMin"].NaDecimal(),
                CzasDostawy = row["tw_CzasDostawy"].NaInt(),
                GrupaTowaru_Id = row["grt_Id"].NaInt(),
                GrupaTowaru = row["grt_Id"].NaInt() != 0 ? new GrupaTowaruNX { Id = row["grt_Id"].NaInt(), Nazwa = row["grt_Nazwa"].NaString() } : null,
                PodstDostawca = row["kh_Id"].NaInt() != 0 ? new KontrahentNX
                {
                    Id = row["kh_Id"].NaInt(),
                    Symbol = row["kh_Symbol"].NaString(),
                    AdresSiedziby = new AdresNX { Nazwa = row["kh_Nazwa"].NaString(), NIP = row["kh_NIP"].NaString() }
                } : null,
                Pole1 = row["tw_Pole1"].NaString(),
                Pole2 = row["tw_Pole2"].NaString(),
                Pole3 = row["tw_Pole3"].NaString(),
                Pole4 = row["tw_Pole4"].NaString(),
                Pole5 = row["tw_Pole5"].NaString(),
                Pole6 = row["tw_Pole6"].NaString(),
                Pole7 = row["tw_Pole7"].NaString(),
                Pole8 = row["tw_Pole8"].NaString()
            };
        }
    }
}
