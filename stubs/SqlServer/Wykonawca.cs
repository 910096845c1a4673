// Stand-in for Microsoft SQL Server: runs a T-SQL batch statement by statement on one PostgreSQL session.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    /// <summary>Receives what a batch produces (the TDS session writes it as tokens).</summary>
    interface IOdbiorca
    {
        void Wynik(Wynik wynik);
        void Gotowe(int polecenie, long wiersze, bool liczba);
        void Transakcja(byte typ, long nowa, long stara);
    }

    class Wykonawca
    {
        public const int CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5, CmdInne = 0;
        public NpgsqlConnection Pg;
        public string Katalog;
        public NpgsqlTransaction Tx;
        public long Deskryptor;
        static long licznik;
        bool nocount;
        /// <summary>SQLSTANDIN_LOG=1: every PostgreSQL error is written to stderr with the rewritten statement</summary>
        static readonly bool Log = Environment.GetEnvironmentVariable("SQLSTANDIN_LOG") == "1";

        public Wykonawca(NpgsqlConnection pg, string katalog) { Pg = pg; Katalog = katalog; }

        /// <summary>Takes a PostgreSQL connection from the pool for one request…</summary>
        public void Otworz()
        {
            if (Pg != null) return;
            Pg = new NpgsqlConnection(Bazy.PolaczeniePg(Bazy.NazwaPg(Katalog)));
            Pg.Open();
        }

        /// <summary>…and gives it back after it, unless a transaction goes on (idle clients hold no PostgreSQL session).</summary>
        public void Zwolnij()
        {
            if (Tx != null || Pg == null) return;
            Pg.Dispose();
            Pg = null;
        }

        public void Wykonaj(string sql, IDictionary<string, object> parametry, IOdbiorca odbiorca) =>
            WykonajTokeny(Przepisywacz.Tokeny(sql), parametry, odbiorca);

        void WykonajTokeny(List<Tok> t, IDictionary<string, object> parametry, IOdbiorca odbiorca)
        {
            foreach (var instrukcja in Przepisywacz.Instrukcje(t))
                Instrukcja(instrukcja, parametry, odbiorca);
        }

        // ------------------------------------------------------------ transactions
        public void Rozpocznij(IsolationLevel poziom, IOdbiorca odbiorca)
        {
            // A nested BEGIN TRANSACTION does nothing here, so the first COMMIT ends the whole
            // transaction. SQL Server instead counts nesting in @@TRANCOUNT and commits only at
            // the outermost COMMIT.
            if (Tx != null) return;
            Tx = Pg.BeginTransaction(poziom);
            Deskryptor = System.Threading.Interlocked.Increment(ref licznik);
            odbiorca?.Transakcja(8, Deskryptor, 0);
        }

        public void Zakoncz(bool zatwierdz, IOdbiorca odbiorca)
        {
            // A ROLLBACK with no open transaction also gets number 3902 here, while SQL Server
            // reports 3903 for ROLLBACK.
            if (Tx == null) throw new BladTsql(3902, "The " + (zatwierdz ? "COMMIT" : "ROLLBACK") + " TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (zatwierdz) Tx.Commit(); else Tx.Rollback();
            Tx.Dispose(); Tx = null;
            odbiorca?.Transakcja((byte)(zatwierdz ? 9 : 10), 0, Deskryptor);
            Deskryptor = 0;
        }

        volatile NpgsqlCommand biezace;

        public void Anuluj()
        {
            try { if (Log) Console.Error.WriteLine("SqlServerStandIn: attention, " + (biezace == null ? "nothing running" : "cancelling")); biezace?.Cancel(); } catch (Exception e) { if (Log) Console.Error.WriteLine(e.Message); }
        }

        public void Resetuj()
        {
            if (Tx != null) { try { Tx.Rollback(); } catch (Exception) { } Tx = null; Deskryptor = 0; }
            nocount = false;
        }

        // ------------------------------------------------------------ one statement
        void Instrukcja(List<Tok> t, IDictionary<string, object> parametry, IOdbiorca odbiorca)
        {
            var pierwszy = t[0];
            if (pierwszy.Jest("IF"))
            {
                int poczatek = Przepisywacz.KoniecWarunku(t, 1);
                var warunek = new List<Tok> { new Tok(RodzajTokenu.Slowo, "SELECT"), new Tok(RodzajTokenu.Slowo, "CASE"), new Tok(RodzajTokenu.Slowo, "WHEN") };
                warunek.AddRange(t.GetRange(1, poczatek - 1));
                warunek.AddRange(Przepisywacz.Tokeny("THEN 1 ELSE 0 END"));
                bool tak = Convert.ToInt32(Skalar(warunek, parametry)) == 1;
                int koniec = Przepisywacz.KoniecInstrukcji(t, poczatek);
                int k = koniec;
                while (k < t.Count && t[k].Sym(";")) k++;
                if (tak) Blok(t.GetRange(poczatek, koniec - poczatek), parametry, odbiorca);
                else if (k < t.Count && t[k].Jest("ELSE")) Blok(t.GetRange(k + 1, t.Count - k - 1), parametry, odbiorca);
                return;
            }
            if (pierwszy.Jest("BEGIN", "COMMIT", "ROLLBACK") && (t.Count == 1 || t[1].Jest("TRAN", "TRANSACTION", "WORK") || !pierwszy.Jest("BEGIN")))
            {
                // A transaction always starts at ReadCommitted here, whatever SET TRANSACTION
                // ISOLATION LEVEL asked for before.
                if (pierwszy.Jest("BEGIN")) Rozpocznij(IsolationLevel.ReadCommitted, odbiorca);
                else Zakoncz(pierwszy.Jest("COMMIT"), odbiorca);
                odbiorca?.Gotowe(CmdInne, 0, false);
                return;
            }
            if (pierwszy.Jest("BEGIN")) { Blok(t, parametry, odbiorca); return; }
            if (pierwszy.Jest("SET"))
            {
                // Every SET other than NOCOUNT, and IDENTITY_INSERT … OFF, is accepted and
                // ignored, SET IDENTITY_INSERT ON and SET XACT_ABORT included. SQL Server applies
                // them.
                if (t.Count > 2 && t[1].Jest("NOCOUNT")) nocount = t[2].Jest("ON");
                if (t.Count > 3 && t[1].Jest("IDENTITY_INSERT") && t.Last().Jest("OFF"))
                    Przesun(t.GetRange(2, t.Count - 3));
                odbiorca?.Gotowe(CmdInne, 0, false);
                return;
            }
            // PRINT sends no informational message with its text, as SQL Server does. USE naming
            // another database fails with 40508, the error Azure SQL Database gives, where SQL
            // Server itself switches to that database.
            if (pierwszy.Jest("PRINT", "USE"))
            {
                if (pierwszy.Jest("USE") && !string.Equals(t[1].Tekst, Katalog, StringComparison.OrdinalIgnoreCase))
                    throw new BladTsql(40508, "USE statement is not supported to switch between databases. Use a new connection to connect to a different database.");
                odbiorca?.Gotowe(CmdInne, 0, false);
                return;
            }
            if (pierwszy.Jest("CREATE", "DROP") && t.Count == 3 && t[1].Jest("DATABASE"))
            {
                if (Tx != null) throw new BladTsql(226, pierwszy.Wielkimi + " DATABASE statement not allowed within multi-statement transaction.");
                if (pierwszy.Jest("CREATE") && !Bazy.Utworz(t[2].Tekst))
                    throw new BladTsql(1801, "Database '" + t[2].Tekst + "' already exists. Choose a different database name.");
                if (pierwszy.Jest("DROP") && !Bazy.Usun(t[2].Tekst))
                    throw new BladTsql(3701, "Cannot drop the database '" + t[2].Tekst + "', because it does not exist or you do not have permission.");
                odbiorca?.Gotowe(CmdInne, 0, false);
                return;
            }
            if (pierwszy.Jest("EXEC", "EXECUTE") || pierwszy.Jest("SP_ADDEXTENDEDPROPERTY"))
            {
                int i = pierwszy.Jest("EXEC", "EXECUTE") ? 1 : 0;
                if (i + 2 < t.Count && t[i].Jest("SYS", "DBO") && t[i + 1].Sym(".")) i += 2;
                // Only sp_addextendedproperty is known here. Every other procedure gives 2812, as
                // an undefined one would on SQL Server.
                if (!t[i].Jest("SP_ADDEXTENDEDPROPERTY"))
                    throw new BladTsql(2812, "Could not find stored procedure '" + t[i].Tekst + "'.");
                WlasciwoscRozszerzona(t.GetRange(i + 1, t.Count - i - 1), parametry, odbiorca);
                return;
            }
            Zwykla(t, parametry, odbiorca);
        }

        void Blok(List<Tok> t, IDictionary<string, object> parametry, IOdbiorca odbiorca)
        {
            if (t.Count > 0 && t[0].Jest("BEGIN") && !(t.Count > 1 && t[1].Jest("TRAN", "TRANSACTION")))
                t = t.GetRange(1, t.Count - 2);
            WykonajTokeny(t, parametry, odbiorca);
        }

        /// <summary>SET IDENTITY_INSERT t OFF: the identity continues after the highest stored value, as on SQL Server</summary>
        void Przesun(List<Tok> tabela)
        {
            var nazwa = Przepisywacz.Przepisz(tabela, Katalog).Sql;
            using var zapytanie = new NpgsqlCommand("SELECT a.attname FROM pg_attribute a WHERE a.attrelid = $1::regclass AND a.attidentity <> ''", Pg, Tx);
            zapytanie.Parameters.Add(new NpgsqlParameter { Value = nazwa });
            var kolumna = zapytanie.ExecuteScalar() as string;
            if (kolumna == null) return;
            using var ustawienie = new NpgsqlCommand($"SELECT setval(pg_get_serial_sequence($1, $2), COALESCE((SELECT max({Przepisywacz.Nazwa(kolumna)}) FROM {nazwa}), 0) + 1, false)", Pg, Tx);
            ustawienie.Parameters.Add(new NpgsqlParameter { Value = nazwa });
            ustawienie.Parameters.Add(new NpgsqlParameter { Value = kolumna });
            ustawienie.ExecuteScalar();
        }

        /// <summary>sp_addextendedproperty @name = …, @value = … (database level)</summary>
        void WlasciwoscRozszerzona(List<Tok> argumenty, IDictionary<string, object> parametry, IOdbiorca odbiorca)
        {
            var nazwane = new Dictionary<string, List<Tok>>(StringComparer.OrdinalIgnoreCase);
            var kolejne = new List<List<Tok>>();
            var biezacy = new List<Tok>();
            argumenty.Add(new Tok(RodzajTokenu.Symbol, ","));
            foreach (var tok in argumenty)
            {
                if (!tok.Sym(",")) { biezacy.Add(tok); continue; }
                if (biezacy.Count > 2 && biezacy[0].Rodzaj == RodzajTokenu.Zmienna && biezacy[1].Sym("="))
                    nazwane[biezacy[0].Tekst.TrimStart('@')] = biezacy.Skip(2).ToList();
                else if (biezacy.Count > 0) kolejne.Add(biezacy);
                biezacy = new List<Tok>();
            }
            string[] porzadek = { "name", "value", "level0type", "level0name", "level1type", "level1name" };
            for (int i = 0; i < kolejne.Count && i < porzadek.Length; i++) nazwane[porzadek[i]] = kolejne[i];
            List<Tok> Arg(string n) => nazwane.TryGetValue(n, out var v) ? v : new List<Tok> { new Tok(RodzajTokenu.Slowo, "NULL") };
            var polecenie = Przepisywacz.Tokeny("INSERT INTO tsql.wlasciwosci (objtype, objname, name, value) VALUES (");
            polecenie.AddRange(Arg("level1type")); polecenie.Add(new Tok(RodzajTokenu.Symbol, ","));
            polecenie.AddRange(Arg("level1name")); polecenie.Add(new Tok(RodzajTokenu.Symbol, ","));
            polecenie.AddRange(Arg("name")); polecenie.Add(new Tok(RodzajTokenu.Symbol, ","));
            polecenie.AddRange(Arg("value")); polecenie.Add(new Tok(RodzajTokenu.Symbol, ")"));
            Zwykla(polecenie, parametry, null);
            odbiorca?.Gotowe(CmdInne, 0, false);
        }

        object Skalar(List<Tok> t, IDictionary<string, object> parametry)
        {
            object wynik = null;
            Uruchom(t, parametry, w => { if (w.Wiersze.Count > 0) wynik = w.Wiersze[0][0]; }, (c, n, l) => { });
            return wynik;
        }

        void Zwykla(List<Tok> t, IDictionary<string, object> parametry, IOdbiorca odbiorca) =>
            Uruchom(t, parametry, w => odbiorca?.Wynik(w), (c, n, l) => odbiorca?.Gotowe(c, n, l));

        void Uruchom(List<Tok> t, IDictionary<string, object> parametry, Action<Wynik> wynik, Action<int, long, bool> gotowe)
        {
            var przepisane = Przepisywacz.Przepisz(t, Katalog);
            var pisownia = Przepisywacz.Pisownia(t);
            using var cmd = new NpgsqlCommand(przepisane.Sql, Pg, Tx);
            foreach (var nazwa in przepisane.Parametry)
            {
                object wartosc = null;
                if (parametry == null || !parametry.TryGetValue(nazwa, out wartosc))
                    throw new BladTsql(137, "Must declare the scalar variable \"" + nazwa + "\".");
                cmd.Parameters.Add(Parametr(wartosc));
            }
            int polecenie = t[0].Jest("INSERT") ? CmdInsert : t[0].Jest("UPDATE") ? CmdUpdate : t[0].Jest("DELETE") ? CmdDelete :
                t[0].Jest("SELECT", "WITH") ? CmdSelect : CmdInne;
            var slownik = Bazy.Slownik(Pg, Katalog);
            if (Tx != null) Tx.Save("tsql");
            biezace = cmd;
            try
            {
                using (var czytnik = cmd.ExecuteReader())
                {
                    do
                    {
                        if (czytnik.FieldCount > 0)
                        {
                            var w = Wynik.Czytaj(czytnik, n => pisownia.TryGetValue(n, out var s) ? s : slownik.TryGetValue(n, out s) ? s : n);
                            wynik(w);
                            gotowe(polecenie == CmdInne ? CmdSelect : polecenie, w.Wiersze.Count, !nocount);
                        }
                        else gotowe(polecenie, Math.Max(0, czytnik.RecordsAffected), !nocount && polecenie != CmdInne);
                    } while (czytnik.NextResult());
                }
                biezace = null;
                if (Tx != null) Tx.Release("tsql");
            }
            catch (PostgresException e)
            {
                biezace = null;
                // Every error, deadlocks (40001, 40P01 → 1205) included, rolls back only to the
                // savepoint and leaves the transaction open. SQL Server rolls back the whole
                // transaction of a deadlock victim.
                if (Tx != null) Tx.Rollback("tsql");
                if (Log) Console.Error.WriteLine("SqlServerStandIn: " + e.SqlState + " " + e.MessageText + "\n  " + przepisane.Sql);
                throw Blad(e, n => pisownia.TryGetValue(n, out var x) ? x : slownik.TryGetValue(n, out x) ? x : n);
            }
            if (przepisane.NoweNazwy.Count > 0) Bazy.Zapamietaj(Pg, Katalog, przepisane.NoweNazwy);
        }

        static NpgsqlParameter Parametr(object v)
        {
            if (v is byte[] b) return new NpgsqlParameter { Value = b, NpgsqlDbType = NpgsqlDbType.Bytea };
            string s = v switch
            {
                null => null,
                DBNull _ => null,
                string x => x,
                bool x => x ? "1" : "0",
                DateTime x => x.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture),
                double x => x.ToString("R", CultureInfo.InvariantCulture),
                IFormattable x => x.ToString(null, CultureInfo.InvariantCulture),
                _ => v.ToString(),
            };
            return new NpgsqlParameter { Value = (object)s ?? DBNull.Value, NpgsqlDbType = NpgsqlDbType.Unknown };
        }

        /// <summary>PostgreSQL error → SQL Server's number and text where the code can see them</summary>
        static BladTsql Blad(PostgresException e, Func<string, string> nazwa)
        {
            string obiekt = e.TableName ?? e.ConstraintName ?? "";
            switch (e.SqlState)
            {
                case "42P07": return new BladTsql(2714, "There is already an object named '" + Obiekt(e.MessageText) + "' in the database.");
                case "42P01": return new BladTsql(208, "Invalid object name '" + Obiekt(e.MessageText) + "'.");
                case "42703": return new BladTsql(207, "Invalid column name '" + Obiekt(e.MessageText) + "'.");
                case "23505": return new BladTsql(2627, "Violation of PRIMARY KEY or UNIQUE constraint '" + obiekt + "'. Cannot insert duplicate key. " + e.Detail);
                case "23502": return new BladTsql(515, "Cannot insert the value NULL into column '" + e.ColumnName + "', table '" + obiekt + "'; column does not allow nulls.");
                case "23503": return new BladTsql(547, "The statement conflicted with the FOREIGN KEY constraint \"" + obiekt + "\".");
                case "22012": return new BladTsql(8134, "Divide by zero error encountered.");
                case "42601": return new BladTsql(102, "Incorrect syntax: " + e.MessageText);
                case "40001": case "40P01": return new BladTsql(1205, "Transaction was deadlocked on resources with another process: " + e.MessageText);
                case "3D000": return new BladTsql(911, e.MessageText);
            }
            // Every unmapped PostgreSQL error becomes 50000, the number SQL Server keeps for
            // user-defined RAISERROR messages, instead of SQL Server's own number for that error.
            return new BladTsql(50000, e.MessageText + (e.Hint != null ? " (" + e.Hint + ")" : ""));

            string Obiekt(string tekst)
            {
                int a = tekst.IndexOf('"'), b = tekst.IndexOf('"', a + 1);
                return nazwa(a >= 0 && b > a ? tekst.Substring(a + 1, b - a - 1) : tekst);
            }
        }
    }
}
