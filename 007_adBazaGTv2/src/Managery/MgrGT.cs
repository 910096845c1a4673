using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using adBaza;
using adBazaERP;

namespace adBazaGTv2.Managery
{
    /// <summary>
    /// Podstawa managerów bazy Subiekta GT: zapytanie do BazaSQL (bieżącej, także gdy połączenie
    /// nawiązano po utworzeniu managera) zamienione na encje
    /// </summary>
    public abstract class MgrGT
    {
        protected MgrGT(IBazaERP baza)
        {
            BazaERP = baza;
        }

        public IBazaERP BazaERP { get; }

        protected MSSQL BazaSQL { get { return BazaERP.BazaSQL; } }

        /// <summary>każdy wiersz wyniku zamieniony na encję; false, gdy zapytanie się nie udało</summary>
        protected bool Pobierz<T>(out T[] encje, out string err, string sql, Func<DataRow, T> encjaZRow, params SqlParameter[] parametry)
        {
            DataTable dt = BazaSQL.Zapytanie(sql, parametry);
            if (dt == null)
            {
                encje = null;
                err = "Błąd odczytu z bazy Subiekta GT";
                return false;
            }
            encje = dt.Rows.Cast<DataRow>().Select(encjaZRow).ToArray();
            err = "";
            return true;
        }

        /// <summary>dokładnie jeden wiersz; brak wiersza to błąd</summary>
        protected bool PobierzJeden<T>(out T encja, out string err, string sql, Func<DataRow, T> encjaZRow, params SqlParameter[] parametry) where T : class
        {
            encja = null;
            if (!Pobierz(out T[] encje, out err, sql, encjaZRow, parametry))
                return false;
            if (encje.Length != 1)
            {
                err = "Nie znaleziono w bazie Subiekta GT";
                return false;
            }
            encja = encje[0];
            return true;
        }

        /// <summary>
        /// Warunki WHERE połączone przez AND, z wartościami ich parametrów; Parametry() daje
        /// za każdym razem nowe SqlParameter (jeden zestaw na jedno zapytanie)
        /// </summary>
        protected class Warunki
        {
            private readonly List<string> warunki = new List<string>();
            private readonly List<KeyValuePair<string, object>> wartosci = new List<KeyValuePair<string, object>>();

            /// <summary>warunek z jednym parametrem; pominięty, gdy wartość jest null</summary>
            public void Dodaj(string warunek, string parametr = null, object wartosc = null)
            {
                if (parametr != null && wartosc == null)
                    return;
                warunki.Add(warunek);
                if (parametr != null)
                    wartosci.Add(new KeyValuePair<string, object>(parametr, wartosc));
            }

            /// <summary>kolumna IN (@prefiks0, @prefiks1...); pusta lista nie pasuje do niczego</summary>
            public void Lista(string kolumna, string prefiks, IEnumerable<int> wartosciListy)
            {
                int[] ids = wartosciListy.Distinct().ToArray();
                warunki.Add(ids.Length == 0 ? "1 = 0" : kolumna + " IN (" + string.Join(", ", ids.Select((x, i) => "@" + prefiks + i)) + ")");
                wartosci.AddRange(ids.Select((x, i) => new KeyValuePair<string, object>("@" + prefiks + i, x)));
            }

            public SqlParameter[] Parametry()
            {
                return wartosci.Select(w => new SqlParameter(w.Key, w.Value)).ToArray();
            }

            public override string ToString()
            {
                return warunki.Count == 0 ? "1 = 1" : string.Join(" AND ", warunki);
            }
        }
    }
}
