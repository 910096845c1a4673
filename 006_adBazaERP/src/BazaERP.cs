using adBaza;
using adBazaERP.Managery;

namespace adBazaERP
{
    /// <summary>
    /// Podstawa baz ERP: połączenie SQL i managery danych (tworzy je baza danego programu);
    /// managery czytają BazaSQL przy każdym zapytaniu, więc działają też na bazie połączonej po ich utworzeniu
    /// </summary>
    public abstract class BazaERP : IBazaERP
    {
        /// <summary>przed połączeniem pusta (bez bazy); PolaczZBazaSubiekta podstawia połączoną</summary>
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
