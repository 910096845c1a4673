using System.Data.SqlClient;

namespace adBaza
{
    /// <summary>
    /// Jedno polecenie SQL do wykonania w transakcji (MSSQL.Transakcja)
    /// </summary>
    public class Zapytanie
    {
        public string Sql { get; }
        public SqlParameter[] Parametry { get; }
        /// <summary>true = Sql to nazwa procedury składowanej</summary>
        public bool Procedura { get; }
        /// <summary>true = polecenie to INSERT, którego nowy identyfikator trafia do Odpowiedz.id</summary>
        public bool ZwrocId { get; }

        public Zapytanie(string sql, SqlParameter[] parametry, bool procedura, bool zwrocId)
        {
            Sql = sql;
            Parametry = parametry;
            Procedura = procedura;
            ZwrocId = zwrocId;
        }
    }
}
