using adBaza;
using adBazaERP;
using adBazaERP.Managery;
using adBazaGTv2.Managery;
using adWspolne;

namespace adBazaGTv2
{
    /// <summary>
    /// Baza Subiekta GT / Navireo: połączenie SQL i managery jej danych
    /// </summary>
    public class BazaSubiektaGT : IBazaERP
    {
        public BazaSubiektaGT()
        {
            var magazyny = new MagazynyGTMgr(this);
            Magazyny = magazyny;
            Uzytkownicy = new UzytkownicyGTMgr(this, magazyny);
            Towary = new TowaryGTMgr(this);
            Dokumenty = new DokumentyGTMgr(this);
            PoziomyCen = new PoziomyCenGTMgr(this);
            Kategorie = new KategorieGTMgr(this);
            GrupyTowarow = new GrupyTowarowGTMgr(this);
            CechyTowaru = new CechyTowaruGTMgr(this);
            TowarParametry = new TowarParametryGTMgr(this);
            Adresy = new AdresyGTMgr(this);
            Kontrahenci = new KontrahenciGTMgr(this);
        }

        /// <summary>przed połączeniem pusty (bez bazy); PolaczZBazaSubiekta podstawia połączoną</summary>
        public MSSQL BazaSQL { get; private set; } = new MSSQL();

        /// <summary>
        /// Łączy z bazą; z sprawdzBaze baza musi być bazą Subiekta GT lub Navireo.
        /// tylkoOdczyt: managery tej bazy tylko czytają, więc nic nie zmienia.
        /// </summary>
        public bool PolaczZBazaSubiekta(string connectionString, out string err, bool sprawdzBaze, bool tylkoOdczyt)
        {
            err = "";
            if (!connectionString.SprawdzConnectionString(out bool gtNavireo))
            {
                err = "Nie można połączyć z bazą danych";
                return false;
            }
            if (sprawdzBaze && !gtNavireo)
            {
                err = "Wskazana baza nie jest bazą Subiekta GT ani Navireo";
                return false;
            }
            BazaSQL = new MSSQL(connectionString);
            return true;
        }

        public IAdresyMgr Adresy { get; }
        public IUzytkownicyMgr Uzytkownicy { get; }
        public ITowaryMgr Towary { get; }
        public IMagazynyMgr Magazyny { get; }
        public IPoziomyCenMgr PoziomyCen { get; }
        public IKategorieMgr Kategorie { get; }
        public IGrupyTowarowMgr GrupyTowarow { get; }
        public ICechyTowaruMgr CechyTowaru { get; }
        public ITowarParametryMgr TowarParametry { get; }
        public IDokumentyMgr Dokumenty { get; }
        public IKontrahenciMgr Kontrahenci { get; }
    }
}
