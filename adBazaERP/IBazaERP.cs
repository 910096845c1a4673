using adBaza;
using adBazaERP.Managery;

namespace adBazaERP
{
    /// <summary>
    /// An ERP database, whichever the program is (Subiekt GT, Navireo, Subiekt Nexo).
    /// </summary>
    public interface IBazaERP
    {
        /// <summary>SQL access to the ERP database. It is available before connecting too.</summary>
        MSSQL BazaSQL { get; }

        /// <summary>Connects to the database named by connectionString. Returns true if connected.</summary>
        bool PolaczZBazaSubiekta(string connectionString, out string err, bool sprawdzBaze, bool tylkoOdczyt);

        IAdresyMgr Adresy { get; }
        IUzytkownicyMgr Uzytkownicy { get; }
        ITowaryMgr Towary { get; }
        IMagazynyMgr Magazyny { get; }
        IPoziomyCenMgr PoziomyCen { get; }
        IKategorieMgr Kategorie { get; }
        IGrupyTowarowMgr GrupyTowarow { get; }
        ICechyTowaruMgr CechyTowaru { get; }
        ITowarParametryMgr TowarParametry { get; }
        IDokumentyMgr Dokumenty { get; }
        IKontrahenciMgr Kontrahenci { get; }
    }
}
