using System;
using System.Data;
using System.Data.SqlClient;
using adBaza;
using adBazaERP;
using adWspolne;

namespace MontazystaGTv2.Baza.Encje
{
    /// <summary>
    /// A program setting: a named value in _montazystaGT_Ustawienia, either shared (Uzytkownik_Id 0) or
    /// a user's own. Every read and write goes to the database.
    /// </summary>
    public class PoleUstawienia
    {
        private readonly IBazaERP bazaGT;

        /// <summary>0 means not saved yet.</summary>
        public int Id { get; set; }
        public string Nazwa { get; set; }
        public string Wartosc { get; set; }
        /// <summary>0 means a shared setting.</summary>
        public int Uzytkownik_Id { get; set; }

        public PoleUstawienia(IBazaERP baza)
        {
            bazaGT = baza;
        }

        /// <summary>
        /// Id 0 inserts a row (Id gets the new identity); any other Id updates that row.
        /// A database passed in the call replaces the constructor's one for that call only.
        /// </summary>
        public bool Zapisz(IBazaERP baza = null, bool zapisKaskadowy = false)
        {
            try
            {
                var odp = new Odpowiedz();
                var parametry = new[]
                {
                    new SqlParameter("@Nazwa", Nazwa ?? ""),
                    new SqlParameter("@Wartosc", (object)Wartosc ?? DBNull.Value),
                    new SqlParameter("@Uzytkownik_Id", Uzytkownik_Id),
                    new SqlParameter("@Id", Id)
                };
                var zapytanie = Id == 0
                    ? new Zapytanie("INSERT INTO _montazystaGT_Ustawienia (Nazwa, Wartosc, Uzytkownik_Id) VALUES (@Nazwa, @Wartosc, @Uzytkownik_Id)", parametry, false, true)
                    : new Zapytanie("UPDATE _montazystaGT_Ustawienia SET Nazwa = @Nazwa, Wartosc = @Wartosc, Uzytkownik_Id = @Uzytkownik_Id WHERE Id = @Id", parametry, false, false);
                if (!(baza ?? bazaGT).BazaSQL.Transakcja(new[] { zapytanie }, IsolationLevel.Serializable, "MontazystaGT", odp))
                    return false;
                if (Id == 0)
                    Id = odp.id;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>A shared setting, looked up by its name alone. False means no row or an error.</summary>
        public static bool WczytajWgNazwa(out PoleUstawienia pole, IBazaERP baza, string nazwa)
        {
            return Wczytaj(out pole, baza, "WHERE Nazwa = @Nazwa", new SqlParameter("@Nazwa", nazwa));
        }

        /// <summary>A user's setting, looked up by its name and the user's Id. False means no row or an error.</summary>
        public static bool WczytajWgNazwaUzytkownik(out PoleUstawienia pole, IBazaERP baza, string nazwa, int uzytkownikId)
        {
            return Wczytaj(out pole, baza, "WHERE Nazwa = @Nazwa AND Uzytkownik_Id = @Uzytkownik_Id",
                new SqlParameter("@Nazwa", nazwa), new SqlParameter("@Uzytkownik_Id", uzytkownikId));
        }

        private static bool Wczytaj(out PoleUstawienia pole, IBazaERP baza, string warunek, params SqlParameter[] parametry)
        {
            pole = null;
            try
            {
                DataTable dane = baza.BazaSQL.Zapytanie("SELECT Id, Nazwa, Wartosc, Uzytkownik_Id FROM _montazystaGT_Ustawienia " + warunek + " ORDER BY Id", parametry);
                if (dane == null || dane.Rows.Count == 0)
                    return false;
                DataRow r = dane.Rows[0];
                pole = new PoleUstawienia(baza)
                {
                    Id = r["Id"].NaInt(),
                    Nazwa = r["Nazwa"].NaString(),
                    Wartosc = r["Wartosc"].NaString(),
                    Uzytkownik_Id = r["Uzytkownik_Id"].NaInt()
                };
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
