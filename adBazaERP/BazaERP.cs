using adBaza;
using adBazaERP.Managery;

namespace adBazaERP
{
    /// <summary>
    /// Base of the ERP databases: the SQL connection and the data managers (the database of each program creates
    /// them). The managers read BazaSQL on every query, so they also work on a database connected after they were
    /// created.
    /// </summary>
    public abstract class BazaERP : IBazaERP
    {
        /// <summary>Empty (no database) before connecting. PolaczZBazaSubiekta puts the connected one in.</summary>
        public MSSQL BazaSQL { get; protected set; } = new MSSQL();

        public abstract bool PolaczZBazaSubiekta(string connectionString, out string err, bool sprawdzBaze, bool tylkoOdczyt);

        public IAdresyMgr Adresy { get; protected set; }
        public IUzytkownicyMgr Uzytkownicy { get; protected set; }
        public ITowaryMgr Towary { get; protected set; }
        public IMagazynyMgr Magazyny { get; protected set; }
        public IPoziomyCenMgr PoziomyCen { get; protected set; }
        public IKategorieMgr Kategorie { get; protected set; }
        public IGrupyTowarowMgr GrupyTowarow { get; protected set; }
        public ICechyTowaruMgr CechyTowaru { get; protected set; }
        public ITowarParametryMgr TowarParametry { get; protected set; }
        public IDokumentyMgr Dokumenty { get; protected set; }
        public IKontrahenciMgr Kontrahenci { get; protected set; }
    }
}
