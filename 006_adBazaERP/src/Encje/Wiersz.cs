using System;
using System.Globalization;

namespace adBazaERP.Encje
{
    /// <summary>
    /// Odczyt wartości kolumn dla czytników encji baz ERP; NULL daje 0 / false / null (jak NaInt)
    /// </summary>
    public static class Wiersz
    {
        public static decimal NaDecimal(this object o)
        {
            return o == null || o is DBNull ? 0m : Convert.ToDecimal(o, CultureInfo.InvariantCulture);
        }

        public static bool NaBool(this object o)
        {
            return !(o == null || o is DBNull) && Convert.ToBoolean(o, CultureInfo.InvariantCulture);
        }

        public static DateTime? NaDate(this object o)
        {
            return o == null || o is DBNull ? (DateTime?)null : Convert.ToDateTime(o, CultureInfo.InvariantCulture);
        }
    }
}
