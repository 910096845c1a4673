// Stand-in for Microsoft SQL Server: one PostgreSQL database per catalog (name lower-cased), the PostgreSQL
// side of the T-SQL dialect set up in each of them, and the stand-in ERP databases made from schemas/.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Npgsql;

namespace SqlServerStandIn
{
    static class Bazy
    {
        const int Wersja = 7;

        public static string PolaczeniePg(string baza)
        {
            var ustawienia = new NpgsqlConnectionStringBuilder
            {
                Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1",
                Port = int.TryParse(Environment.GetEnvironmentVariable("PGPORT"), out int p) ? p : 5432,
                Username = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres",
                Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres",
                Database = baza,
                CommandTimeout = 0,
                ConnectionIdleLifetime = 5,
                IncludeErrorDetail = true,
                ConnectionPruningInterval = 2,
            };
            return ustawienia.ConnectionString;
        }

        public static string NazwaPg(string katalog) => string.IsNullOrEmpty(katalog) ? "master" : katalog.ToLowerInvariant();

        static NpgsqlConnection Otworz(string baza)
        {
            var c = new NpgsqlConnection(PolaczeniePg(baza));
            c.Open();
            return c;
        }

        static void Sql(NpgsqlConnection c, string sql)
        {
            using var cmd = new NpgsqlCommand(sql, c);
            cmd.ExecuteNonQuery();
        }

        public static bool Istnieje(string katalog)
        {
            using var c = Otworz("postgres");
            using var cmd = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = $1", c);
            cmd.Parameters.Add(new NpgsqlParameter { Value = NazwaPg(katalog) });
            return cmd.ExecuteScalar() != null;
        }

        /// <summary>CREATE DATABASE; false when it already exists</summary>
        public static bool Utworz(string katalog)
        {
            // An existing catalog gives false here, while SQL Server's CREATE DATABASE on a name
            // already in use raises an error.
            if (Istnieje(katalog)) return false;
            using (var c = Otworz("postgres"))
                Sql(c, "CREATE DATABASE " + Przepisywacz.Nazwa(NazwaPg(katalog)) + " TEMPLATE template0 ENCODING 'UTF8' LC_COLLATE 'C.UTF-8' LC_CTYPE 'C.UTF-8'");
            Przygotuj(katalog);
            return true;
        }

        public static bool Usun(string katalog)
        {
            // Dropping master, or dropping a catalog that does not exist, returns false here,
            // while SQL Server raises an error in both cases.
            if (!Istnieje(katalog) || NazwaPg(katalog) == "master") return false;
            NpgsqlConnection.ClearPool(new NpgsqlConnection(PolaczeniePg(NazwaPg(katalog))));
            using (var c = Otworz("postgres"))
                Sql(c, "DROP DATABASE IF EXISTS " + Przepisywacz.Nazwa(NazwaPg(katalog)) + " WITH (FORCE)");
            Gotowe.TryRemove(NazwaPg(katalog), out _);
            Slowniki.TryRemove(NazwaPg(katalog), out _);
            return true;
        }

        static readonly ConcurrentDictionary<string, bool> Gotowe = new ConcurrentDictionary<string, bool>();

        /// <summary>Sets up the dialect objects of the database (once per process and version).</summary>
        public static void Przygotuj(string katalog)
        {
            string baza = NazwaPg(katalog);
            if (Gotowe.ContainsKey(baza)) return;
            lock (Gotowe)
            {
                if (Gotowe.ContainsKey(baza)) return;
                using var c = Otworz(baza);
                using (var cmd = new NpgsqlCommand("SELECT obj_description('public'::regnamespace, 'pg_namespace')", c))
                    if ((cmd.ExecuteScalar() as string) == "tsql " + Wersja) { Gotowe[baza] = true; return; }
                foreach (var s in Przygotowanie)
                    Sql(c, s);
                Sql(c, "COMMENT ON SCHEMA public IS 'tsql " + Wersja + "'");
                c.ReloadTypes();
                Gotowe[baza] = true;
            }
        }

        static string Operator(string op, string lewy, string prawy, string funkcja) =>
            $"DO $$ BEGIN CREATE OPERATOR {op} (LEFTARG = {lewy}, RIGHTARG = {prawy}, FUNCTION = {funkcja}); EXCEPTION WHEN duplicate_function THEN NULL; END $$";

        static readonly string Pomin = "('pg_catalog','information_schema','tsql','tsql_is','tsql_sys','pg_toast')";

        /// <summary>
        /// Several of these functions do less than their SQL Server namesakes. scope_identity
        /// returns lastval(), the last value any sequence gave in the session, not the last
        /// identity of the current scope. object_id ignores its second argument, which in SQL
        /// Server limits the match to one object type. charindex takes no third start argument.
        /// fn_listextendedproperty filters on the property name only and ignores the level
        /// arguments SQL Server uses to pick the object. sys.objects knows only user tables (U) and
        /// views (V).
        /// </summary>
        static readonly string[] Przygotowanie =
        {
            "CREATE EXTENSION IF NOT EXISTS citext",
            "CREATE SCHEMA IF NOT EXISTS tsql",
            "CREATE SCHEMA IF NOT EXISTS tsql_is",
            "CREATE SCHEMA IF NOT EXISTS tsql_sys",
            "CREATE TABLE IF NOT EXISTS tsql.wlasciwosci (objtype citext, objname citext, name citext NOT NULL, value text)",
            "CREATE TABLE IF NOT EXISTS tsql.nazwy (nazwa text PRIMARY KEY, pisownia text NOT NULL)",
            // bit columns are boolean: 0/1 compare with them and are stored into them
            "CREATE OR REPLACE FUNCTION tsql_booleq(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 = ($2 <> 0)'",
            "CREATE OR REPLACE FUNCTION tsql_boolne(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> ($2 <> 0)'",
            "CREATE OR REPLACE FUNCTION tsql_intbooleq(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $2 = ($1 <> 0)'",
            "CREATE OR REPLACE FUNCTION tsql_intboolne(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $2 <> ($1 <> 0)'",
            Operator("=", "boolean", "integer", "tsql_booleq"),
            Operator("<>", "boolean", "integer", "tsql_boolne"),
            Operator("=", "integer", "boolean", "tsql_intbooleq"),
            Operator("<>", "integer", "boolean", "tsql_intboolne"),
            "UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype",
            // + on strings
            Operator("+", "text", "text", "textcat"),
            "CREATE OR REPLACE FUNCTION isnumeric(text) RETURNS integer LANGUAGE sql IMMUTABLE AS " +
                "$f$SELECT CASE WHEN $1 ~ '^[-0-9$+,.\\\\]$' OR $1 ~ '^\\s*[-+]?\\$?\\s*[-+]?([0-9][0-9,]*\\.?[0-9]*|\\.[0-9]+)([eEdD][-+]?[0-9]+)?\\s*$' THEN 1 ELSE 0 END$f$",
            // a LIKE pattern as a SIMILAR TO pattern: %, _ and [...] keep their meaning, the rest is literal
            @"CREATE OR REPLACE FUNCTION tsql_similar(text) RETURNS text LANGUAGE sql IMMUTABLE AS $f$SELECT regexp_replace($1, '([|*+?{}()\\])', '\\\1', 'g')$f$",
            "CREATE OR REPLACE FUNCTION \"substring\"(text, bigint, bigint) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT pg_catalog.substr($1, $2::int, $3::int)'",
            "CREATE OR REPLACE FUNCTION len(text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))'",
            "CREATE OR REPLACE FUNCTION charindex(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT strpos(lower($2), lower($1))'",
            "CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp LANGUAGE sql VOLATILE AS 'SELECT clock_timestamp()::timestamp'",
            "CREATE OR REPLACE FUNCTION sysdatetime() RETURNS timestamp LANGUAGE sql VOLATILE AS 'SELECT clock_timestamp()::timestamp'",
            "CREATE OR REPLACE FUNCTION getutcdate() RETURNS timestamp LANGUAGE sql VOLATILE AS $f$SELECT clock_timestamp() AT TIME ZONE 'UTC'$f$",
            "CREATE OR REPLACE FUNCTION newid() RETURNS uuid LANGUAGE sql VOLATILE AS 'SELECT gen_random_uuid()'",
            "CREATE OR REPLACE FUNCTION scope_identity() RETURNS numeric LANGUAGE plpgsql VOLATILE AS " +
                "$f$BEGIN RETURN lastval(); EXCEPTION WHEN object_not_in_prerequisite_state THEN RETURN NULL; END$f$",
            "CREATE OR REPLACE FUNCTION object_id(text, text DEFAULT NULL) RETURNS integer LANGUAGE sql STABLE AS " +
                "$f$SELECT to_regclass(regexp_replace(replace(replace(lower($1), '[', ''), ']', ''), '^dbo\\.', 'public.'))::oid::int$f$",
            "CREATE OR REPLACE FUNCTION db_id(text DEFAULT NULL) RETURNS integer LANGUAGE sql STABLE AS " +
                "'SELECT oid::int FROM pg_database WHERE datname = COALESCE(lower($1), current_database())'",
            "CREATE OR REPLACE FUNCTION tsql.pisownia(text) RETURNS citext LANGUAGE sql STABLE AS " +
                "'SELECT COALESCE((SELECT pisownia FROM tsql.nazwy WHERE nazwa = $1), $1)::citext'",
            "CREATE OR REPLACE FUNCTION fn_listextendedproperty(text, text, text, text, text, text, text) " +
                "RETURNS TABLE(objtype citext, objname citext, name citext, value text) LANGUAGE sql STABLE AS " +
                "$f$SELECT w.objtype, w.objname, w.name, w.value FROM tsql.wlasciwosci w WHERE $1 IS NULL OR w.name = $1$f$",
            // catalogue views with case-insensitive names, dbo for public
            "CREATE OR REPLACE VIEW tsql_is.tables AS SELECT table_catalog::citext AS table_catalog, " +
                "(CASE table_schema WHEN 'public' THEN 'dbo' ELSE table_schema END)::citext AS table_schema, " +
                "tsql.pisownia(table_name) AS table_name, table_type::text AS table_type FROM information_schema.tables " +
                "WHERE table_schema NOT IN " + Pomin,
            "CREATE OR REPLACE VIEW tsql_is.columns AS SELECT table_catalog::citext AS table_catalog, " +
                "(CASE table_schema WHEN 'public' THEN 'dbo' ELSE table_schema END)::citext AS table_schema, " +
                "tsql.pisownia(table_name) AS table_name, tsql.pisownia(column_name) AS column_name, ordinal_position::int AS ordinal_position, " +
                "column_default::text AS column_default, is_nullable::text AS is_nullable, data_type::text AS data_type, " +
                "character_maximum_length::int AS character_maximum_length, numeric_precision::int AS numeric_precision, " +
                "numeric_scale::int AS numeric_scale FROM information_schema.columns WHERE table_schema NOT IN " + Pomin,
            "CREATE OR REPLACE VIEW tsql_sys.schemas AS SELECT (CASE nspname WHEN 'public' THEN 'dbo' ELSE nspname END)::citext AS name, " +
                "oid::int AS schema_id FROM pg_namespace WHERE nspname NOT IN " + Pomin,
            "CREATE OR REPLACE VIEW tsql_sys.objects AS SELECT tsql.pisownia(c.relname) AS name, c.oid::int AS object_id, n.oid::int AS schema_id, " +
                "(CASE c.relkind WHEN 'v' THEN 'V' ELSE 'U' END)::text AS type, " +
                "(CASE c.relkind WHEN 'v' THEN 'VIEW' ELSE 'USER_TABLE' END)::text AS type_desc " +
                "FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE c.relkind IN ('r','p','v') AND n.nspname NOT IN " + Pomin,
            "CREATE OR REPLACE VIEW tsql_sys.databases AS SELECT datname::citext AS name, oid::int AS database_id FROM pg_database WHERE datallowconn",
            "CREATE OR REPLACE VIEW tsql_sys.tables AS SELECT name, object_id, schema_id, type, type_desc FROM tsql_sys.objects WHERE type = 'U'",
            "CREATE OR REPLACE VIEW tsql_sys.views AS SELECT name, object_id, schema_id, type, type_desc FROM tsql_sys.objects WHERE type = 'V'",
            "CREATE OR REPLACE VIEW tsql_sys.columns AS SELECT a.attrelid::int AS object_id, tsql.pisownia(a.attname) AS name, a.attnum::int AS column_id, " +
                "NOT a.attnotnull AS is_nullable, a.attidentity <> '' AS is_identity FROM pg_attribute a JOIN tsql_sys.objects o ON o.object_id = a.attrelid::int " +
                "WHERE a.attnum > 0 AND NOT a.attisdropped",
        };

        // ------------------------------------------------------------ the original spelling of defined names
        static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> Slowniki = new();

        public static ConcurrentDictionary<string, string> Slownik(NpgsqlConnection c, string katalog)
        {
            return Slowniki.GetOrAdd(NazwaPg(katalog), _ =>
            {
                var slownik = new ConcurrentDictionary<string, string>();
                using var cmd = new NpgsqlCommand("SELECT nazwa, pisownia FROM tsql.nazwy", c);
                using var czytnik = cmd.ExecuteReader();
                while (czytnik.Read()) slownik[czytnik.GetString(0)] = czytnik.GetString(1);
                return slownik;
            });
        }

        public static void Zapamietaj(NpgsqlConnection c, string katalog, IEnumerable<string> nazwy)
        {
            var slownik = Slownik(c, katalog);
            foreach (var nazwa in nazwy)
            {
                if (!slownik.TryAdd(nazwa.ToLowerInvariant(), nazwa)) continue;
                using var cmd = new NpgsqlCommand("INSERT INTO tsql.nazwy (nazwa, pisownia) VALUES ($1, $2) ON CONFLICT DO NOTHING", c);
                cmd.Parameters.Add(new NpgsqlParameter { Value = nazwa.ToLowerInvariant() });
                cmd.Parameters.Add(new NpgsqlParameter { Value = nazwa });
                cmd.ExecuteNonQuery();
            }
        }

        // ------------------------------------------------------------ stand-in ERP databases
        public static string KatalogSchematow()
        {
            var zmienna = Environment.GetEnvironmentVariable("SQLSTANDIN_SCHEMATY");
            if (!string.IsNullOrEmpty(zmienna)) return zmienna;
            for (var katalog = new DirectoryInfo(AppContext.BaseDirectory); katalog != null; katalog = katalog.Parent)
            {
                if (Directory.Exists(Path.Combine(katalog.FullName, "schemas"))) return Path.Combine(katalog.FullName, "schemas");
                if (Directory.Exists(Path.Combine(katalog.FullName, "stubs", "SqlServer", "schemas"))) return Path.Combine(katalog.FullName, "stubs", "SqlServer", "schemas");
            }
            throw new DirectoryNotFoundException("Nie znaleziono katalogu schemas stand-ina");
        }

        /// <summary>The schema scripts of a kind, in the order they run.</summary>
        public static List<string> Skrypty(string rodzaj)
        {
            string pierwszy = rodzaj == "nexo" ? "nexo" : "gt";
            var katalog = KatalogSchematow();
            var lista = new List<string> { Path.Combine(katalog, pierwszy + ".sql") };
            lista.AddRange(Directory.GetFiles(katalog, pierwszy + ".*.sql").OrderBy(x => Path.GetFileName(x), StringComparer.Ordinal));
            return lista.Where(File.Exists).ToList();
        }

        public static IEnumerable<string> Partie(string skrypt)
        {
            var partia = new List<string>();
            foreach (var linia in File.ReadAllLines(skrypt))
            {
                if (linia.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
                {
                    yield return string.Join("\n", partia);
                    partia.Clear();
                }
                else partia.Add(linia);
            }
            if (partia.Any(x => x.Trim().Length > 0)) yield return string.Join("\n", partia);
        }

        public static void UruchomSkrypt(string katalog, string skrypt)
        {
            Przygotuj(katalog);
            using var c = Otworz(NazwaPg(katalog));
            var wykonawca = new Wykonawca(c, katalog);
            foreach (var partia in Partie(skrypt))
                wykonawca.Wykonaj(partia, null, null);
        }

        /// <summary>Creates the catalog when absent; for an ERP kind also its tables and its marker property.</summary>
        public static void UtworzErp(string katalog, string rodzaj)
        {
            if (!Utworz(katalog)) { Console.WriteLine("Baza " + katalog + " już istnieje"); return; }
            Console.WriteLine("Utworzono bazę " + katalog + (rodzaj == null ? "" : " (" + rodzaj + ")"));
            if (string.IsNullOrEmpty(rodzaj)) return;
            using var c = Otworz(NazwaPg(katalog));
            var wykonawca = new Wykonawca(c, katalog);
            foreach (var skrypt in Skrypty(rodzaj))
                foreach (var partia in Partie(skrypt))
                    wykonawca.Wykonaj(partia, null, null);
            if (rodzaj == "gt" || rodzaj == "navireo")
                wykonawca.Wykonaj("EXEC sp_addextendedproperty @name = N'" + (rodzaj == "gt" ? "inspdm" : "inspdmQuattro") + "', @value = N'true'", null, null);
        }
    }
}
