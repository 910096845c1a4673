// Stands in for the ERP automation APIs (InsERT, and NexoSfera, which compiles this file too): SQL access of the
// stand-ins to the stand-in ERP database.
using System;
using System.Data;
using System.Data.SqlClient;

namespace InsERT
{
    internal static class Sql
    {
        /// <summary>A command with its parameters given in pairs: name, value (null means DBNull).</summary>
        public static SqlCommand Polecenie(SqlConnection con, SqlTransaction tr, string sql, params object[] parametry)
        {
            var cmd = new SqlCommand(sql, con, tr);
            for (int i = 0; i < parametry.Length; i += 2)
                cmd.Parameters.AddWithValue((string)parametry[i], parametry[i + 1] ?? DBNull.Value);
            return cmd;
        }

        public static DataTable Tabela(SqlConnection con, SqlTransaction tr, string sql, params object[] parametry)
        {
            var dt = new DataTable();
            using (var cmd = Polecenie(con, tr, sql, parametry))
            using (var da = new SqlDataAdapter(cmd))
                da.Fill(dt);
            return dt;
        }

        public static object Wartosc(SqlConnection con, SqlTransaction tr, string sql, params object[] parametry)
        {
            using (var cmd = Polecenie(con, tr, sql, parametry))
            {
                object o = cmd.ExecuteScalar();
                return o == DBNull.Value ? null : o;
            }
        }

        public static int Wykonaj(SqlConnection con, SqlTransaction tr, string sql, params object[] parametry)
        {
            using (var cmd = Polecenie(con, tr, sql, parametry))
                return cmd.ExecuteNonQuery();
        }

        public static SqlConnection Otworz(string connectionString)
        {
            var con = new SqlConnection(connectionString);
            con.Open();
            return con;
        }
    }
}
