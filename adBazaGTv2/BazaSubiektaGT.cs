using adBaza;
using adBazaERP;
using adBazaGTv2.Managery;
using adWspolne;

namespace adBazaGTv2
{
    /// <summary>
    /// The Subiekt GT / Navireo database: the SQL connection and the managers of its data.
    /// </summary>
    public class BazaSubiektaGT : BazaERP
    {
        public BazaSubiektaGT()
        {
            Magazyny = new MagazynyGTMgr(this);
            Uzytkownicy = new UzytkownicyGTMgr(this);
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

        /// <summary>
        /// Connects to the database. With sprawdzBaze it must be a Subiekt GT or Navireo database.
        /// tylkoOdczyt changes nothing, because the managers of this database only read.
        /// </summary>
        public override bool PolaczZBazaSubiekta(string connectionString, out string err, bool sprawdzBaze, bool tylkoOdczyt)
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
    }
}
