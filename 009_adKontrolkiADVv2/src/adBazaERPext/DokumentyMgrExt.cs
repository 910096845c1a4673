using System;
using System.Linq;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adKontrolki.GridScheme;

namespace adKontrolkiADVv2.adBazaERPext
{
    public static class DokumentyMgrExt
    {
        /// <summary>
        /// Dokumenty wg filtrów ekranu: null = bez filtra; daty z wybranych okresów filtrów dat
        /// (wystawienia i terminu realizacji); uzytkownik = użytkownik ERP wystawiający dokument,
        /// wystawca = nazwisko wpisane na dokumencie jako wystawiający.
        /// </summary>
        public static bool PobierzDokumenty(this IDokumentyMgr mgr, out IDokumentERP[] dokumenty, out string komunikat,
            TypDokumentuGT? typ, IMagazynERP magazyn, IUzytkownikERP uzytkownik, string wystawca,
            adFiltrDaty dataWystawienia, adFiltrDaty terminRealizacji, StatusDokumentuGT[] statusy)
        {
            if (!mgr.PobierzDokumenty(out dokumenty, out komunikat, typ, magazyn?.Id, uzytkownik?.Id,
                dataWystawienia?.DataOd, KoniecDnia(dataWystawienia?.DataDo), terminRealizacji?.DataOd, KoniecDnia(terminRealizacji?.DataDo), statusy))
                return false;
            if (!string.IsNullOrWhiteSpace(wystawca) && dokumenty != null)
                dokumenty = dokumenty.Where(d => string.Equals((d.Wystawil ?? "").Trim(), wystawca.Trim(), StringComparison.CurrentCultureIgnoreCase)).ToArray();
            return true;
        }

        /// <summary>ostatnia sekunda dnia, żeby dokumenty z godziną w dniu końcowym też się mieściły</summary>
        static DateTime? KoniecDnia(DateTime? data) => data?.Date.AddDays(1).AddSeconds(-1);
    }
}
