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
        /// <summary>kontrahenci o podanych identyfikatorach (z adresem siedziby)</summary>
        bool PobierzKontrahentow(out IKontrahentERP[] kontrahenci, out string err, int[] ids);
    }

    /// <summary>dokumenty; zapytania o nie robi DokumentyMgrExt</summary>
    public interface IDokumentyMgr
    {
        /// <summary>
        /// dokumenty z pozycjami wg filtrów; null = bez filtra; zakresy dat od-do włącznie;
        /// uzytkownikId = wystawiający dokument użytkownik ERP
        /// </summary>
        bool PobierzDokumenty(out IDokumentERP[] dokumenty, out string err, TypDokumentuGT? typ, int? magazynId, int? uzytkownikId,
            DateTime? dataWystOd, DateTime? dataWystDo, DateTime? terminOd, DateTime? terminDo, StatusDokumentuGT[] statusy);
        /// <summary>jeden dokument z pozycjami</summary>
        bool PobierzDokument(out IDokumentERP dokument, out string err, int id);
    }

    public interface ITowaryMgr
    {
        bool PobierzTowar(out ITowarERP towar, out string err, int id);
        /// <summary>
        /// Towary ze stanami. rodzaj Nieznany = dowolny; grupa/cecha null = bez filtra; magazynId null = wszystkie magazyny
        /// </summary>
        bool PobierzTowaryZeStanami(out ITowarERP[] towary, out string err, int[] ids, RodzajTowaruERP rodzaj,
            IGrupaTowaruERP grupa, ICechaTowaruERP cecha, string fraza, int? magazynId);
    }

    /// <summary>dane towaru, które TowarERP wczytuje przy pierwszym odczycie</summary>
    public interface IDaneTowaruMgr : ITowaryMgr
    {
        /// <summary>składniki kompletu (Id towaru i ilość) w kolejności ich dodania; null przy błędzie</summary>
        KeyValuePair<int, decimal>[] WczytajSkladnikiKompletu(int kompletId);
        /// <summary>stany towaru we wszystkich magazynach; przy błędzie pusta lista</summary>
        List<IStanMagazynowyERP> WczytajStany(int towarId);
        /// <summary>stany towaru wg kodów dostaw; przy błędzie pusta lista</summary>
        List<IStanMagazynowyKoduDostawyERP> WczytajStanyKodowDostaw(int towarId);
    }

    public interface IUzytkownicyMgr
    {
        bool PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out string err);
        bool PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out string err, StatusUzytkownikaERP status);
        /// <summary>użytkownik razem z Dostepne_Magazyny</summary>
        bool PobierzUzytkownika(out IUzytkownikERP uzytkownik, out string err, int id);
    }

    public interface IMagazynyMgr
    {
        bool PobierzMagazyny(out IMagazynERP[] magazyny, out string err);
        /// <summary>magazyny, do których użytkownik ma dostęp</summary>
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
        /// <summary>nazwy pól własnych towaru; przy błędzie parametr = null</summary>
        bool PobierzParametr(out ITowarParametrERP parametr, out string err, int id);
    }
}
