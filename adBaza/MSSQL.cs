/*
 * Runs SQL against a SQL Server database through System.Data.SqlClient. The connection settings
 * live in public fields and in MsSQL_con. Every query and transaction opens its own new connection
 * from MsSQL_con.ConnectionString and disposes it at the end, so MsSQL_con only holds the
 * connection string. No exception reaches the caller: Zapytanie turns any error into null,
 * Transakcja into false after a rollback, and TabelaIstnieje into false with a message in err.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace adBaza
{
    /// <summary>
    /// Access to an MS SQL database: queries that return a table (null on error), and transactions.
    /// </summary>
    public class MSSQL
    {
        public string serwer = "";
        public string baza = "";
        /// <summary>true means Windows authentication (Integrated Security).</summary>
        public bool autentykcja;
        public string user = "";
        public string haslo = "";
        /// <summary>The database connection. Its ConnectionString keeps the password.</summary>
        public SqlConnection MsSQL_con = new SqlConnection();

        public MSSQL() { }

        public MSSQL(string connectionString)
        {
            // The builder parses the given string into the fields below. With PersistSecurityInfo
            // true, the password stays in the text returned by ConnectionString even after a
            // connection has been opened, so the connections built from it in Zapytanie and
            // Transakcja can still log in.
            var csb = new SqlConnectionStringBuilder(connectionString) { PersistSecurityInfo = true };
            serwer = csb.DataSource;
            baza = csb.InitialCatalog;
            autentykcja = csb.IntegratedSecurity;
            user = csb.UserID;
            haslo = csb.Password;
            MsSQL_con = new SqlConnection(csb.ConnectionString);
        }

        /// <summary>
        /// Fills a DataTable from the query. SqlDataAdapter.Fill opens and closes a closed
        /// connection itself, so no Open call is needed. Any exception returns null, whether from a
        /// bad connection string, a SQL error or a timeout: null means failure and an empty table
        /// means no rows. timeout is in seconds.
        /// </summary>
        public DataTable Zapytanie(string sql, SqlParameter[] parametry = null, int timeout = 30)
        {
            try
            {
                using (var con = new SqlConnection(MsSQL_con.ConnectionString))
                using (var cmd = new SqlCommand(sql, con) { CommandTimeout = timeout })
                {
                    if (parametry != null)
                        cmd.Parameters.AddRange(parametry);
                    var dt = new DataTable();
                    using (var da = new SqlDataAdapter(cmd))
                        da.Fill(dt);
                    // Detaches the parameters from this command so the same SqlParameter objects
                    // can be added to another command later; a SqlParameter may belong to only one
                    // collection at a time.
                    cmd.Parameters.Clear();
                    return dt;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public DataTable Zapytanie(string sql, SqlParameter parametr, int timeout = 30)
        {
            // A null parameter gives a query with no parameters, not an array that holds null.
            return Zapytanie(sql, parametr == null ? null : new[] { parametr }, timeout);
        }

        public DataTable Zapytanie(string sql, SqlParameter[] parametry, SqlParameter[] parametryDodatkowe, int timeout)
        {
            // Either array may be null and then counts as empty; for example, two parameters plus
            // one extra give a command with three, in that order.
            return Zapytanie(sql, (parametry ?? new SqlParameter[0]).Concat(parametryDodatkowe ?? new SqlParameter[0]).ToArray(), timeout);
        }

        /// <summary>
        /// Runs all the queries in one transaction. On error it rolls the transaction back and returns false.
        /// A query with ZwrocId writes the id of the new row into odp.id.
        /// </summary>
        public bool Transakcja(Zapytanie[] zapytania, IsolationLevel poziom, string nazwa, Odpowiedz odp)
        {
            using (var con = new SqlConnection(MsSQL_con.ConnectionString))
            {
                SqlTransaction tr = null;
                try
                {
                    con.Open();
                    // tr stays null until here, so an exception from Open or BeginTransaction
                    // skips the rollback below.
                    tr = con.BeginTransaction(poziom, nazwa);
                    foreach (var z in zapytania)
                        using (var cmd = new SqlCommand(z.ZwrocId ? z.Sql + "; SELECT CAST(SCOPE_IDENTITY() AS int)" : z.Sql, con, tr))
                        {
                            if (z.Procedura)
                                cmd.CommandType = CommandType.StoredProcedure;
                            if (z.Parametry != null)
                                cmd.Parameters.AddRange(z.Parametry);
                            if (z.ZwrocId)
                            {
                                // If the statement inserted nothing, SCOPE_IDENTITY gives NULL,
                                // which Convert.ToInt32 rejects, and that exception rolls the
                                // whole transaction back. With several ZwrocId queries, odp.id
                                // ends up holding the last id.
                                object id = cmd.ExecuteScalar();
                                if (odp != null)
                                    odp.id = Convert.ToInt32(id);
                            }
                            else
                                cmd.ExecuteNonQuery();
                            cmd.Parameters.Clear();
                        }
                    // Commits only after every query has run, so nothing is saved if any one of
                    // them fails.
                    tr.Commit();
                    return true;
                }
                catch (Exception)
                {
                    // The rollback is wrapped because it can throw too, for example when the
                    // connection has already broken; the method still returns false.
                    try { tr?.Rollback(); } catch (Exception) { }
                    return false;
                }
            }
        }

        /// <summary>
        /// Checks whether the database has a table with the given name. Returns true if the check succeeded.
        /// </summary>
        public bool TabelaIstnieje(out bool czyIstnieje, out string err, string tabela)
        {
            czyIstnieje = false;
            err = "";
            // LOWER on both sides makes the match case-insensitive, and the name goes in as a
            // parameter. The schema is not compared, so a table with this name in any schema
            // counts.
            DataTable dt = Zapytanie("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE LOWER(TABLE_NAME) = LOWER(@tabela)",
                new SqlParameter("@tabela", tabela));
            // false here means the check could not run, and czyIstnieje is then false too, so
            // callers must look at the return value before using czyIstnieje.
            if (dt == null || dt.Rows.Count == 0)
            {
                err = "Nie udało się sprawdzić, czy istnieje tabela " + tabela;
                return false;
            }
            czyIstnieje = Convert.ToInt32(dt.Rows[0][0]) > 0;
            return true;
        }
    }
}
