using System;
using System.Data.SqlClient;

namespace adWspolne
{
    public static partial class Extensions
    {
        /// <summary>
        /// Checks the database named by the connection string. Returns true if the check succeeded (the
        /// database opened). gtNavireo is true for a Subiekt GT or Navireo database (extended property
        /// inspdm or inspdmQuattro equal to "true").
        /// </summary>
        public static bool SprawdzConnectionString(this string connectionString, out bool gtNavireo)
        {
            return SprawdzConnectionString(connectionString, out gtNavireo, out _, false);
        }

        /// <summary>
        /// As above. obslugiwana is true for a Subiekt GT, Navireo or Subiekt Nexo database, and nexo for a
        /// Nexo database (its name starts with "Nexo_" and it holds tables of the ModelDanychContainer schema).
        /// </summary>
        public static bool SprawdzConnectionString(this string connectionString, out bool obslugiwana, out bool nexo)
        {
            bool wynik = SprawdzConnectionString(connectionString, out bool gtNavireo, out nexo, true);
            obslugiwana = gtNavireo || nexo;
            return wynik;
        }

        private static bool SprawdzConnectionString(string connectionString, out bool gtNavireo, out bool nexo, bool sprawdzNexo)
        {
            gtNavireo = false;
            nexo = false;
            try
            {
                using (var con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (var cmd = new SqlCommand(
                        "SELECT name, value FROM fn_listextendedproperty(default, default, default, default, default, default, default) " +
                        "WHERE name = 'inspdm' OR name = 'inspdmQuattro'", con))
                    using (var dr = cmd.ExecuteReader())
                        while (dr.Read())
                            if (dr["value"].ToString() == "true")
                                gtNavireo = true;

                    if (sprawdzNexo && !gtNavireo && con.Database.StartsWith("Nexo_"))
                        using (var cmd = new SqlCommand(
                            "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE LOWER(TABLE_SCHEMA) = LOWER(@schemat)", con))
                        {
                            cmd.Parameters.AddWithValue("@schemat", "ModelDanychContainer");
                            nexo = Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                        }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
