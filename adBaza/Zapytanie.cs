using System.Data.SqlClient;

namespace adBaza
{
    /// <summary>
    /// One SQL command to run in a transaction (MSSQL.Transakcja).
    /// </summary>
    public class Zapytanie
    {
        public string Sql { get; }
        public SqlParameter[] Parametry { get; }
        /// <summary>true means Sql is the name of a stored procedure.</summary>
        public bool Procedura { get; }
        /// <summary>true means the command is an INSERT whose new id goes into Odpowiedz.id.</summary>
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
