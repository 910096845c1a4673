using System;
using System.Runtime.InteropServices;
using adBazaERP.Encje;
using InsERT;

namespace MontazystaGTv2
{
    /// <summary>
    /// Sessions of the Subiekt GT and Navireo automation (Sfera): starting one on the database from a connection
    /// string as the given user, and closing it (also an incomplete session, after an error).
    /// </summary>
    public static class SferaCore
    {
        /// <summary>
        /// magazynId is the session's warehouse (-1 means the default one); widoczny is the program window
        /// (the automation has none).
        /// </summary>
        public static bool UruchomSfere(out string blad, out GT gt, out Subiekt subiekt, int magazynId, string connectionString, IUzytkownikERP uzytkownik, bool widoczny = false)
        {
            blad = "";
            subiekt = null;
            gt = null;
            try
            {
                gt = Automat(connectionString, uzytkownik == null ? -1 : uzytkownik.Id);
                subiekt = gt.UruchomSubiekta();
                if (magazynId > 0)
                    subiekt.MagazynId = magazynId;
                return true;
            }
            catch (Exception ex)
            {
                blad = "Nie udało się uruchomić Subiekta GT. " + Opis(ex);
                return false;
            }
        }

        public static bool UruchomNavireo(out string blad, out Navireo navireo, int magazynId, string connectionString, IUzytkownikERP uzytkownik)
        {
            blad = "";
            navireo = null;
            GT gt = null;
            try
            {
                gt = Automat(connectionString, uzytkownik == null ? -1 : uzytkownik.Id);
                navireo = gt.UruchomNavireo();
                if (magazynId > 0)
                    navireo.MagazynId = magazynId;
                return true;
            }
            catch (Exception ex)
            {
                blad = "Nie udało się uruchomić Navireo. " + Opis(ex);
                return false;
            }
            finally
            {
                if (gt != null)
                    Marshal.ReleaseComObject(gt);
            }
        }

        public static void ZamknijSfere(GT gt, Subiekt subiekt)
        {
            if (subiekt != null)
            {
                try { subiekt.Zakoncz(); }
                catch { }
                Marshal.ReleaseComObject(subiekt);
            }
            if (gt != null)
                Marshal.ReleaseComObject(gt);
        }

        public static void ZamknijNavireo(Navireo navireo)
        {
            if (navireo != null)
            {
                try { navireo.Zakoncz(); }
                catch { }
                Marshal.ReleaseComObject(navireo);
            }
        }

        internal static GT Automat(string connectionString, int operatorId)
        {
            GT gt = InsERT.Automat.UtworzGT();
            gt.Baza = connectionString;
            gt.Operator = operatorId;
            return gt;
        }

        // The automation reports an error by the exception's code, because COM does not carry its text.
        private static string Opis(Exception ex)
        {
            switch ((uint)ex.HResult)
            {
                case 0x80070005: return "Nieznany lub nieaktywny operator.";
                case 0x80131509: return "Wskazana baza nie jest bazą programu.";
                default: return ex.Message;
            }
        }
    }
}
