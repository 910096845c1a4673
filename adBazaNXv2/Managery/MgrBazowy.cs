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
    /// Base of the Nexo database managers (TEncja: the manager's entity, TInterfejs: its ERP interface).
    /// </summary>
    [ComVisible(false)]
    public class MgrBazowy<TEncja, TInterfejs> : MgrERP where TEncja : class, TInterfejs
    {
        public MgrBazowy(IBazaERP erp) : base(erp) { }

        /// <summary>Every result row turned into an entity. false (with the reason in err) if the query failed.</summary>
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

        /// <summary>Exactly one row. No row, or several, is an error.</summary>
        protected bool PobierzJeden<T>(out T encja, out string err, string metoda, string sql, Func<DataRow, IBazaERP, T> encjaZRow, params SqlParameter[] parametry) where T : class
        {
            bool wczytano = Pobierz(out T[] encje, out err, metoda, sql, encjaZRow, parametry);
            return Jedna(wczytano, encje, out encja, ref err, metoda + ": dt.Rows.Count != 1");
        }
    }
}
