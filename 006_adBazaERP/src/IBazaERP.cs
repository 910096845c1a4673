using adBaza;
using adBazaERP.Managery;

namespace adBazaERP
{
    /// <summary>
    /// Baza ERP niezależna od rodzaju programu (Subiekt GT, Navireo, Subiekt Nexo)
    /// </summary>
    public interface IBazaERP
    {
        /// <summary>dostęp SQL do bazy ERP; dostępny także przed połączeniem</summary>
        MSSQL BazaSQL { get; }

        /// <summary>łączy z bazą wskazaną przez connectionString; true = połączono</summary>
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
