using System;
using System.Globalization;
using System.Text;

namespace adWspolne
{
    /// <summary>
    /// Converts values (e.g. from a DataRow) and encodes text that is stored in the settings and in the database.
    /// </summary>
    public static partial class Extensions
    {
        /// <summary>The value as an integer. null, DBNull and a non-numeric value give 0.</summary>
        public static int NaInt(this object o)
        {
            if (o == null || o is DBNull)
                return 0;
            try
            {
                return Convert.ToInt32(o, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>The value as text. null and DBNull give "".</summary>
        public static string NaString(this object o)
        {
            if (o == null || o is DBNull)
                return "";
            return Convert.ToString(o, CultureInfo.InvariantCulture);
        }

        /// <summary>Encodes text for storage (Base64 of UTF-8). Decode reverses it.</summary>
        public static string Encode(this string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? ""));
        }

        /// <summary>Decodes text stored by Encode. Empty or invalid text gives "".</summary>
        public static string Decode(this string s)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(s ?? ""));
            }
            catch (FormatException)
            {
                return "";
            }
        }

        /// <summary>The date in Polish notation, e.g. 31.12.2024.</summary>
        public static string DataPL(this DateTime d)
        {
            return d.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>The date and time in Polish notation, e.g. 31.12.2024 08:05:00.</summary>
        public static string DataTimePL(this DateTime d)
        {
            return d.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
