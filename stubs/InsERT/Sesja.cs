// Stands in for the ERP's automation API (InsERT): the automation object, the Subiekt GT / Navireo session
// and the goods manager, working on the stand-in ERP database.
using System;
using System.Data.SqlClient;

namespace InsERT
{
    /// <summary>Creates the automation object, as CoCreateInstance of the program's GT class does.</summary>
    public static class Automat
    {
        public static GT UtworzGT()
        {
            return Kom.Owin<GT>(new AutomatGT());
        }
    }

    internal class AutomatGT : GT
    {
        public string Baza { get; set; }
        public int Operator { get; set; } = -1;

        public Subiekt UruchomSubiekta()
        {
            return Kom.Owin<Subiekt>(Uruchom("inspdm"));
        }

        public Navireo UruchomNavireo()
        {
            return Kom.Owin<Navireo>(Uruchom("inspdmQuattro"));
        }

        /// <summary>
        /// A session on the database marked with the program's extended property, for the operator (or the first
        /// active one).
        /// </summary>
        private Sesja Uruchom(string znacznik)
        {
            using (var con = Sql.Otworz(Baza))
            {
                var wlasciwosci = Sql.Tabela(con, null, "SELECT name, value FROM fn_listextendedproperty(default, default, default, default, default, default, default) WHERE name = @n", "@n", znacznik);
                if (wlasciwosci.Rows.Count == 0 || wlasciwosci.Rows[0]["value"].ToString() != "true")
                    throw new InvalidOperationException("Baza nie jest bazą programu");
                var uzytkownicy = Sql.Tabela(con, null, "SELECT uz_Id, uz_Imie, uz_Nazwisko FROM pd_Uzytkownik WHERE (uz_Id = @id OR @id <= 0) AND uz_Status = 1 ORDER BY uz_Id", "@id", Operator);
                if (uzytkownicy.Rows.Count == 0)
                    throw new UnauthorizedAccessException("Nieznany operator");
                object magazyn = Sql.Wartosc(con, null, "SELECT MIN(mag_Id) FROM sl_Magazyn");
                return new Sesja(Baza, (int)uzytkownicy.Rows[0]["uz_Id"], (uzytkownicy.Rows[0]["uz_Imie"] + " " + uzytkownicy.Rows[0]["uz_Nazwisko"]).Trim(), magazyn == null ? 0 : (int)magazyn);
            }
        }
    }

    /// <summary>The program session; the same one for Subiekt GT and Navireo.</summary>
    internal class Sesja : Subiekt, Navireo, SuDokumentyManager, TowaryManager
    {
        public readonly string Baza;
        public readonly int OperatorId;
        public readonly string OperatorNazwa;
        public int MagazynId { get; set; }

        public Sesja(string baza, int operatorId, string operatorNazwa, int magazynId)
        {
            Baza = baza;
            OperatorId = operatorId;
            OperatorNazwa = operatorNazwa;
            MagazynId = magazynId;
        }

        public SuDokumentyManager SuDokumentyManager => Kom.Owin<SuDokumentyManager>(this);
        public TowaryManager TowaryManager => Kom.Owin<TowaryManager>(this);

        public void Zakoncz() { }

        public SuDokument WczytajDokument(object id)
        {
            return Kom.Owin<SuDokument>(Dokument.Wczytaj(this, Convert.ToInt32(id)));
        }

        public SuDokument DodajMM() => Kom.Owin<SuDokument>(new Dokument(this, Dokument.TypMM));
        public SuDokument DodajRW() => Kom.Owin<SuDokument>(new Dokument(this, Dokument.TypRW));
        public SuDokument DodajPW() => Kom.Owin<SuDokument>(new Dokument(this, Dokument.TypPW));
        public SuDokument DodajZD() => Kom.Owin<SuDokument>(new Dokument(this, Dokument.TypZD));

        /// <summary>
        /// The wg argument is ignored. This stub always treats wartosc as the goods id and converts
        /// it with Convert.ToInt32, so a symbol or any other non-numeric value throws. In Sfera, wg
        /// chooses which goods field wartosc is matched against.
        /// </summary>
        public Towar WczytajTowarWg(object wartosc, TowarParamWyszukEnum wg)
        {
            using (var con = Sql.Otworz(Baza))
            {
                var dt = Sql.Tabela(con, null, "SELECT tw_Id, tw_Symbol, tw_Rodzaj FROM tw__Towar WHERE tw_Id = @w", "@w", Convert.ToInt32(wartosc));
                if (dt.Rows.Count == 0)
                    throw new ArgumentException("Nie znaleziono towaru " + wartosc);
                return Kom.Owin<Towar>(new TowarSfery(this, (int)dt.Rows[0]["tw_Id"], (string)dt.Rows[0]["tw_Symbol"], (int)dt.Rows[0]["tw_Rodzaj"]));
            }
        }

        public Towar DodajTowar() => Kom.Owin<Towar>(new TowarSfery(this, 0, "", 1));
    }

    internal class TowarSfery : Towar
    {
        private readonly Sesja sesja;
        public int Identyfikator { get; private set; }
        public string Symbol { get; private set; }
        public int Rodzaj { get; set; }

        public TowarSfery(Sesja sesja, int id, string symbol, int rodzaj)
        {
            this.sesja = sesja;
            Identyfikator = id;
            Symbol = symbol;
            Rodzaj = rodzaj;
        }

        public void Zamknij() { }

        public void Wyswietl(bool tylkoDoOdczytu)
        {
            string nazwa = "", jm = "szt.";
            if (Identyfikator > 0)
                using (var con = Sql.Otworz(sesja.Baza))
                {
                    var dt = Sql.Tabela(con, null, "SELECT tw_Nazwa, tw_JednMiary FROM tw__Towar WHERE tw_Id = @id", "@id", Identyfikator);
                    nazwa = (string)dt.Rows[0]["tw_Nazwa"];
                    jm = (string)dt.Rows[0]["tw_JednMiary"];
                }
            using (var okno = new OknoTowaru(this, nazwa, jm, tylkoDoOdczytu))
                okno.ShowDialog();
        }

        /// <summary>Saves the goods record from the window: new goods get an id.</summary>
        internal void ZapiszKartoteke(string symbol, string nazwa, string jm)
        {
            using (var con = Sql.Otworz(sesja.Baza))
                if (Identyfikator == 0)
                    Identyfikator = Convert.ToInt32(Sql.Wartosc(con, null, "INSERT INTO tw__Towar (tw_Rodzaj, tw_Symbol, tw_Nazwa, tw_JednMiary) VALUES (@r, @s, @n, @j); SELECT CAST(SCOPE_IDENTITY() AS int)",
                        "@r", Rodzaj, "@s", symbol, "@n", nazwa, "@j", jm));
                else
                    Sql.Wykonaj(con, null, "UPDATE tw__Towar SET tw_Symbol = @s, tw_Nazwa = @n, tw_JednMiary = @j WHERE tw_Id = @id",
                        "@s", symbol, "@n", nazwa, "@j", jm, "@id", Identyfikator);
            Symbol = symbol;
        }
    }
}
