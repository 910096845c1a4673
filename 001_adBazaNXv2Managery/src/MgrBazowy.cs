using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using adBazaERP;
using adBazaERP.Managery;

namespace adBazaNXv2.Managery
{
    /// <summary>
    /// Podstawa managerów bazy Nexo (TEncja: encja managera, TInterfejs: jej interfejs ERP)
    /// </summary>
    [ComVisible(false)]
    public class MgrBazowy<TEncja, TInterfejs> : MgrERP where TEncja : class, TInterfejs
    {
        public MgrBazowy(IBazaERP erp) : base(erp) { }

        /// <summary>każdy wiersz wyniku zamieniony na encję; false (i opis w err), gdy zapytanie się nie udało</summary>
        protected bool Pobierz<T>(out T[] encje, out string err, string metoda, string sql, Func<DataRow, IBazaERP, T> encjaZRow, params SqlParameter[] parametry)
        {
            try
            {
                using (DataTable dt = BazaSQL.Zapytanie(sql, parametry))
                {
                    if (dt != null)
                    {
                        encje = dt.Rows.Cast<DataRow>().Select(r => encjaZRow(r, BazaERP)).ToArray();
                        err = "";
                        return true;
                    }
                    encje = null;
                    err = metoda + ": dt == null";
                    return false;
                }
            }
            catch (Exception ex)
            {
                encje = null;
                err = metoda + ": " + ex.Message;
                return false;
            }
        }

        /// <summary>dokładnie jeden wiersz; brak wiersza lub kilka to błąd</summary>
        protected bool PobierzJeden<T>(out T encja, out string err, string metoda, string sql, Func<DataRow, IBazaERP, T> encjaZRow, params SqlParameter[] parametry) where T : class
        {
            bool wczytano = Pobierz(out T[] encje, out err, metoda, sql, encjaZRow, parametry);
            return Jedna(wczytano, encje, out encja, ref err, metoda + ": dt.Rows.Count != 1");
        }
    }
}
