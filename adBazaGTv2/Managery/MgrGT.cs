using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using adBazaERP;
using adBazaERP.Managery;

namespace adBazaGTv2.Managery
{
    /// <summary>
    /// Base of the Subiekt GT database managers: a BazaSQL query turned into entities.
    /// </summary>
    public abstract class MgrGT : MgrERP
    {
        protected MgrGT(IBazaERP baza) : base(baza) { }

        /// <summary>Every result row turned into an entity. false when the query failed.</summary>
        protected bool Pobierz<T>(out T[] encje, out string err, string sql, Func<DataRow, T> encjaZRow, params SqlParameter[] parametry)
        {
            DataTable dt = BazaSQL.Zapytanie(sql, parametry);
            if (dt == null)
            {
                encje = null;
                err = "Błąd odczytu z bazy Subiekta GT";
                return false;
            }
            encje = dt.Rows.Cast<DataRow>().Select(encjaZRow).ToArray();
            err = "";
            return true;
        }

        /// <summary>Exactly one row. No row, or several, is an error.</summary>
        protected bool PobierzJeden<T>(out T encja, out string err, string sql, Func<DataRow, T> encjaZRow, params SqlParameter[] parametry) where T : class
        {
            bool wczytano = Pobierz(out T[] encje, out err, sql, encjaZRow, parametry);
            return Jedna(wczytano, encje, out encja, ref err, "Nie znaleziono w bazie Subiekta GT");
        }
    }
}
