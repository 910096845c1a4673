using System;
using System.Globalization;

namespace adBazaERP.Encje
{
    /// <summary>
    /// Reads column values for the entity readers of the ERP databases. NULL gives 0 / false / null (as NaInt does).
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
