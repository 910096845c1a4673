using System;
using System.Globalization;
using System.Text;

namespace adWspolne
{
    /// <summary>
    /// Konwersje wartości (np. z DataRow) i kodowanie tekstu zapisywanego w ustawieniach i bazie
    /// </summary>
    public static partial class Extensions
    {
        /// <summary>liczba całkowita; null, DBNull i wartość nieliczbowa dają 0</summary>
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

        /// <summary>tekst wartości; null i DBNull dają ""</summary>
        public static string NaString(this object o)
        {
            if (o == null || o is DBNull)
                return "";
            return Convert.ToString(o, CultureInfo.InvariantCulture);
        }

        /// <summary>koduje tekst do zapisu (Base64 z UTF-8); odwraca go Decode</summary>
        public static string Encode(this string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? ""));
        }

        /// <summary>odkodowuje tekst zapisany przez Encode; pusty lub błędny daje ""</summary>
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

        /// <summary>data w polskim zapisie, np. 31.12.2024</summary>
        public static string DataPL(this DateTime d)
        {
            return d.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>data i godzina w polskim zapisie, np. 31.12.2024 08:05:00</summary>
        public static string DataTimePL(this DateTime d)
        {
            return d.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
