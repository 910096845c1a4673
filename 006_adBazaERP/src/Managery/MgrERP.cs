using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using adBaza;

namespace adBazaERP.Managery
{
    /// <summary>
    /// Podstawa managerów baz ERP: BazaSQL czytane z BazaERP przy każdym zapytaniu (manager powstaje
    /// przed połączeniem) i składanie warunków zapytań
    /// </summary>
    public abstract class MgrERP
    {
        protected MgrERP(IBazaERP baza)
        {
            BazaERP = baza;
        }

        public IBazaERP BazaERP { get; }

        public MSSQL BazaSQL { get { return BazaERP.BazaSQL; } }

        /// <summary>jedyna encja wczytanej listy; inna liczba encji to błąd (err = brak)</summary>
        protected static bool Jedna<T>(bool wczytano, T[] encje, out T encja, ref string err, string brak) where T : class
        {
            encja = null;
            if (!wczytano)
                return false;
            if (encje.Length != 1)
            {
                err = brak;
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
