using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using adBaza;

namespace adBazaERP.Managery
{
    /// <summary>
    /// Base of the ERP database managers: BazaSQL is read from BazaERP on every query (the manager is created
    /// before connecting), and query conditions are put together.
    /// </summary>
    public abstract class MgrERP
    {
        protected MgrERP(IBazaERP baza)
        {
            BazaERP = baza;
        }

        public IBazaERP BazaERP { get; }

        public MSSQL BazaSQL { get { return BazaERP.BazaSQL; } }

        /// <summary>The only entity of the loaded list. Any other count of entities is an error (err = brak).</summary>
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
        /// WHERE conditions joined with AND, with the values of parameters @p0, @p1... Parametry() creates the
        /// parameters anew on each call, so the same conditions can go into several queries.
        /// </summary>
        protected class Warunki
        {
            private readonly List<string> warunki = new List<string> { "1 = 1" };
            private readonly List<object> wartosci = new List<object>();

            public void Dodaj(string warunek)
            {
                warunki.Add(warunek);
            }

            /// <summary>The name of a new parameter with the given value.</summary>
            public string Parametr(object wartosc)
            {
                wartosci.Add(wartosc);
                return "@p" + (wartosci.Count - 1);
            }

            /// <summary>The names of new parameters, separated by commas (for IN).</summary>
            public string Lista<T>(IEnumerable<T> elementy)
            {
                return string.Join(", ", elementy.Select(w => Parametr(w)));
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
