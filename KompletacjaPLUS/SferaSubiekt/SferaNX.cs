using System;
using System.Data.SqlClient;
using NexoSfera;

namespace KompletacjaPLUS.SferaSubiekt
{
    /// <summary>
    /// The Subiekt Nexo automation session. One session is kept for the whole run of the program: it is
    /// opened on first need, used by the assembly through proxy, and closed when the program closes.
    /// </summary>
    public static class SferaNX
    {
        /// <summary>the open session; null while none is open</summary>
        public static SferaProxy proxy;

        /// <summary>
        /// Opens the session on the given database and logs the operator in (unless bezOperatora). An open
        /// session is reused, unless nowaSesja asks for a new one. On failure no session stays open.
        /// </summary>
        public static bool UchwytNX(out string blad, string serwer, string baza, bool zintegrowane, string uzytkownikSql, string hasloSql,
            Guid operatorGuid, string hasloOperatora, bool nowaSesja, bool bezOperatora)
        {
            blad = "";
            if (proxy != null && !nowaSesja)
                return true;
            ZamknijSfere();

            SqlConnectionStringBuilder polaczenie = new SqlConnectionStringBuilder { DataSource = serwer, InitialCatalog = baza, IntegratedSecurity = zintegrowane };
            if (!zintegrowane)
            {
                polaczenie.UserID = uzytkownikSql;
                polaczenie.Password = hasloSql;
            }

            SferaProxy sfera = new SferaProxy(polaczenie);
            string bladSfery = null;
            sfera.InitializeException += (s, e) => bladSfery = e.Exception.Message;
            try
            {
                sfera.Initialize(false, false, 1, false);
                if (bladSfery == null && !bezOperatora)
                    sfera.Zaloguj(operatorGuid, hasloOperatora);
            }
            catch (Exception e)
            {
                bladSfery = e.Message;
            }

            if (bladSfery != null)
            {
                sfera.Dispose();
                blad = "Błąd uruchamiania Sfery Nexo: " + bladSfery;
                return false;
            }

            proxy = sfera;
            return true;
        }

        public static void ZamknijSfere()
        {
            if (proxy == null)
                return;
            proxy.Dispose();
            proxy = null;
        }
    }
}
