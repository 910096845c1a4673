using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using adBaza;
using adBazaERP;

namespace adBazaNXv2.Managery
{
    /// <summary>
    /// Podstawa managerów bazy Nexo (TEncja: encja managera, TInterfejs: jej interfejs ERP).
    /// BazaSQL jest czytane z BazaERP przy każdym zapytaniu, bo manager powstaje przed połączeniem.
    /// </summary>
    [ComVisible(false)]
    public class MgrBazowy<TEncja, TInterfejs> where TEncja : class, TInterfejs
    {
        public MgrBazowy(IBazaERP erp)
        {
            BazaERP = erp;
        }

        public IBazaERP BazaERP { get; }

        public MSSQL BazaSQL { get { return BazaERP.BazaSQL; } }

        /// <summary>każdy wiersz wyniku zamieniony na encję; false (i opis w err), gdy zapytanie się nie udało</summary>
        protected bool Pobierz<T>(out T[] encje, out string err, string metoda, string sql, Func<DataRow, IBazaERP, T> encjaZRow, params SqlParameter[] parametry)
        {
            try
            {
                using (DataTable dt = BazaSQL.Zapytanie(sql, parametry))
                {
                    if (dt != null)
                    {
                        encje = dt.Rows.Cast<DataRow>().Select(r => encjaZRow(r, BazaERP)).ToArray();
                        err = "";
                        return true;
                    }
                    encje = null;
                    err = metoda + ": dt == null";
                    return false;
                }
            }
            catch (Exception ex)
            {
                encje = null;
                err = metoda + ": " + ex.Message;
                return false;
            }
        }

        /// <summary>dokładnie jeden wiersz; brak wiersza lub kilka to błąd</summary>
        protected bool PobierzJeden<T>(out T encja, out string err, string metoda, string sql, Func<DataRow, IBazaERP, T> encjaZRow, params SqlParameter[] parametry) where T : class
        {
            encja = null;
            if (!Pobierz(out T[] encje, out err, metoda, sql, encjaZRow, parametry))
                return false;
            if (encje.Length != 1)
            {
                err = metoda + ": dt.Rows.Count != 1";
                return false;
            }
            encja = encje[0];
            return true;
        }

        /// <summary>
        /// Warunki WHERE połączone AND, z wartościami parametrów @p0, @p1...; Parametry() tworzy je na
        /// nowo, więc te same warunki mogą trafić do kilku zapytań
        /// </summary>
        protected class Warunki
        {
            private readonly List<string> warunki = new List<string> { "1 = 1" };
            private readonly List<object> wartosci = new List<object>();

            public void Dodaj(string warunek)
            {
                warunki.Add(warunek);
            }

            /// <summary>nazwa nowego parametru o podanej wartości</summary>
            public string Parametr(object wartosc)
            {
                wartosci.Add(wartosc);
                return "@p" + (wartosci.Count - 1);
            }

            /// <summary>nazwy nowych parametrów po przecinku (do IN)</summary>
            public string Lista<T>(IEnumerable<T> wartosci)
            {
                return string.Join(", ", wartosci.Select(w => Parametr(w)));
            }

            public SqlParameter[] Parametry()
            {
                return wartosci.Select((w, i) => new SqlParameter("@p" + i, w)).ToArray();
            }

            public override string ToString()
            {
                return string.Join(" AND ", warunki);
            }
        }
    }
}
