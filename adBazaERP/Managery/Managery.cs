using System;
using System.Collections.Generic;
using adBazaERP.Encje;

namespace adBazaERP.Managery
{
    public interface IAdresyMgr
    {
        bool PobierzAdresy_WgTyp(out IAdresERP[] adresy, out string err, TypAdresuERP typ);
    }

    public interface IKontrahenciMgr
    {
        /// <summary>The partners with the given ids (with their head-office address).</summary>
        bool PobierzKontrahentow(out IKontrahentERP[] kontrahenci, out string err, int[] ids);
    }

    /// <summary>Documents. The program asks for them through DokumentyMgrExt.</summary>
    public interface IDokumentyMgr
    {
        /// <summary>
        /// Documents with their positions, by the filters. null means no filter. Date ranges include both ends.
        /// uzytkownikId is the ERP user who issued the document.
        /// </summary>
        bool PobierzDokumenty(out IDokumentERP[] dokumenty, out string err, TypDokumentuGT? typ, int? magazynId, int? uzytkownikId,
            DateTime? dataWystOd, DateTime? dataWystDo, DateTime? terminOd, DateTime? terminDo, StatusDokumentuGT[] statusy);
        /// <summary>One document with its positions.</summary>
        bool PobierzDokument(out IDokumentERP dokument, out string err, int id);
    }

    public interface ITowaryMgr
    {
        bool PobierzTowar(out ITowarERP towar, out string err, int id);
        /// <summary>
        /// Products with their stock. rodzaj Nieznany means any kind, a null grupa or cecha means no filter, and a
        /// null magazynId means all warehouses.
        /// </summary>
        bool PobierzTowaryZeStanami(out ITowarERP[] towary, out string err, int[] ids, RodzajTowaruERP rodzaj,
            IGrupaTowaruERP grupa, ICechaTowaruERP cecha, string fraza, int? magazynId);
    }

    /// <summary>The product data that TowarERP loads on first read.</summary>
    public interface IDaneTowaruMgr : ITowaryMgr
    {
        /// <summary>The components of a kit (product Id and quantity) in the order of adding. null on error.</summary>
        KeyValuePair<int, decimal>[] WczytajSkladnikiKompletu(int kompletId);
        /// <summary>The stock of a product in all warehouses. An empty list on error.</summary>
        List<IStanMagazynowyERP> WczytajStany(int towarId);
        /// <summary>The stock of a product by delivery code. An empty list on error.</summary>
        List<IStanMagazynowyKoduDostawyERP> WczytajStanyKodowDostaw(int towarId);
    }

    public interface IUzytkownicyMgr
    {
        bool PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out string err);
        bool PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out string err, StatusUzytkownikaERP status);
        /// <summary>The user together with Dostepne_Magazyny.</summary>
        bool PobierzUzytkownika(out IUzytkownikERP uzytkownik, out string err, int id);
    }

    public interface IMagazynyMgr
    {
        bool PobierzMagazyny(out IMagazynERP[] magazyny, out string err);
        /// <summary>The warehouses the user has access to.</summary>
        bool PobierzMagazynyUzytkownika(out IMagazynERP[] magazyny, out string err, int uzytkownikId);
    }

    public interface IPoziomyCenMgr
    {
        bool PobierzPoziomyCen(out IPoziomCenyERP[] poziomy, out string err);
    }

    public interface IKategorieMgr
    {
        bool PobierzKategorie(out IKategoriaERP[] kategorie, out string err);
    }

    public interface IGrupyTowarowMgr
    {
        bool PobierzGrupyTowarow(out IGrupaTowaruERP[] grupy, out string err);
    }

    public interface ICechyTowaruMgr
    {
        bool PobierzCechyTowarow(out ICechaTowaruERP[] cechy, out string err);
    }

    public interface ITowarParametryMgr
    {
        /// <summary>The custom-field names of products. On error parametr is null.</summary>
        bool PobierzParametr(out ITowarParametrERP parametr, out string err, int id);
    }
}
