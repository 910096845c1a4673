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
        /// Documents by the screen's filters, where null means no filter. The dates come from the periods chosen in
        /// the date filters (issue date and fulfilment date). uzytkownik is the ERP user who issues the document, and
        /// wystawca is the name entered on the document as its issuer.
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

        /// <summary>The last second of the day, so that documents with a time on the end day are included too.</summary>
        static DateTime? KoniecDnia(DateTime? data) => data?.Date.AddDays(1).AddSeconds(-1);
    }
}
