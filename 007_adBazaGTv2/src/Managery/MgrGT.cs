using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using adBaza;
using adBazaERP;

namespace adBazaGTv2.Managery
{
    /// <summary>
    /// Podstawa managerów bazy Subiekta GT: zapytanie do BazaSQL (bieżącej, także gdy połączenie
    /// nawiązano po utworzeniu managera) zamienione na encje
    /// </summary>
    public abstract class MgrGT
    {
        protected MgrGT(IBazaERP baza)
        {
            BazaERP = baza;
        }

        public IBazaERP BazaERP { get; }

        protected MSSQL BazaSQL { get { return BazaERP.BazaSQL; } }

        /// <summary>każdy wiersz wyniku zamieniony na encję; false, gdy zapytanie się nie udało</summary>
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

        /// <summary>dokładnie jeden wiersz; brak wiersza to błąd</summary>
        protected bool PobierzJeden<T>(out T encja, out string err, string sql, Func<DataRow, T> encjaZRow, params SqlParameter[] parametry) where T : class
        {
            encja = null;
            if (!Pobierz(out T[] encje, out err, sql, encjaZRow, parametry))
                return false;
            if (encje.Length != 1)
            {
                err = "Nie znaleziono w bazie Subiekta GT";
                return false;
            }
            encja = encje[0];
            return true;
        }

        /// <summary>
        /// Parametry @prefiks0, @prefiks1... dla listy IN; lista = ich nazwy po przecinku
        /// </summary>
        protected static SqlParameter[] ParametryListy(string prefiks, IEnumerable<int> ids, out string lista)
        {
            SqlParameter[] p = ids.Distinct().Select((id, i) => new SqlParameter("@" + prefiks + i, id)).ToArray();
            lista = string.Join(", ", p.Select(x => x.ParameterName));
            return p;
        }
    }
}
