// Stand-in for Microsoft SQL Server: rewrites T-SQL into PostgreSQL 15 on tokens, so that literals and
// comments are never touched. The PostgreSQL side of the dialect (bit = int, text + text, ISNUMERIC,
// fn_listextendedproperty, catalogue views) is set up in every database by Bazy.Przygotowanie.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    enum RodzajTokenu { Slowo, Nazwa, Literal, Liczba, Zmienna, ZmiennaSys, Symbol, Surowy }

    class Tok
    {
        public RodzajTokenu Rodzaj;
        public string Tekst;
        public Tok(RodzajTokenu rodzaj, string tekst) { Rodzaj = rodzaj; Tekst = tekst; }
        public string Wielkimi => Tekst.ToUpperInvariant();
        public bool Jest(params string[] slowa) => Rodzaj == RodzajTokenu.Slowo && slowa.Contains(Wielkimi);
        public bool Sym(string s) => Rodzaj == RodzajTokenu.Symbol && Tekst == s;
        public override string ToString() => Tekst;
    }

    class BladTsql : Exception
    {
        public int Numer;
        public BladTsql(int numer, string tekst) : base(tekst) { Numer = numer; }
    }

    /// <summary>A statement rewritten for PostgreSQL.</summary>
    class Przepisane
    {
        public string Sql;
        public List<string> Parametry = new List<string>();
        /// <summary>original spelling of the names a CREATE/ALTER TABLE defines</summary>
        public List<string> NoweNazwy = new List<string>();
    }

    static class Przepisywacz
    {
        // ---------------------------------------------------------------- tokens
        public static List<Tok> Tokeny(string s)
        {
            var t = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int glebokosc = 0;
                    do
                    {
                        if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { glebokosc++; i += 2; }
                        else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { glebokosc--; i += 2; }
                        else i++;
                    } while (glebokosc > 0 && i < n);
                    continue;
                }
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    t.Add(new Tok(RodzajTokenu.Literal, Cytat(s, ref i, '\'', '\'')));
                    continue;
                }
                if (c == '[') { t.Add(new Tok(RodzajTokenu.Nazwa, Cytat(s, ref i, '[', ']'))); continue; }
                if (c == '"') { t.Add(new Tok(RodzajTokenu.Nazwa, Cytat(s, ref i, '"', '"'))); continue; }
                if (c == '@')
                {
                    int p = i; i++;
                    bool sys = i < n && s[i] == '@';
                    if (sys) i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$' || s[i] == '@')) i++;
                    t.Add(new Tok(sys ? RodzajTokenu.ZmiennaSys : RodzajTokenu.Zmienna, s.Substring(p, i - p)));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    int p = i;
                    if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                    {
                        i += 2;
                        while (i < n && Uri.IsHexDigit(s[i])) i++;
                        t.Add(new Tok(RodzajTokenu.Surowy, "'\\x" + s.Substring(p + 2, i - p - 2) + "'::bytea"));
                        continue;
                    }
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '-' || s[i + 1] == '+') && i + 2 < n && char.IsDigit(s[i + 2]))))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(s[i])) i++;
                    }
                    t.Add(new Tok(RodzajTokenu.Liczba, s.Substring(p, i - p)));
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    int p = i;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                    t.Add(new Tok(RodzajTokenu.Slowo, s.Substring(p, i - p)));
                    continue;
                }
                string dwa = i + 1 < n ? s.Substring(i, 2) : "";
                if (dwa == "<>" || dwa == "<=" || dwa == ">=" || dwa == "!=" || dwa == "::" || dwa == "||" || dwa == "!<" || dwa == "!>"
                    || dwa == "+=" || dwa == "-=")
                {
                    t.Add(new Tok(RodzajTokenu.Symbol, dwa)); i += 2; continue;
                }
                t.Add(new Tok(RodzajTokenu.Symbol, c.ToString())); i++;
            }
            return t;
        }

        static string Cytat(string s, ref int i, char otw, char zam)
        {
            var sb = new StringBuilder();
            i++;
            while (i < s.Length)
            {
                if (s[i] == zam)
                {
                    if (i + 1 < s.Length && s[i + 1] == zam) { sb.Append(zam); i += 2; continue; }
                    i++;
                    return sb.ToString();
                }
                sb.Append(s[i++]);
            }
            throw new BladTsql(105, "Unclosed quotation mark after the character string '" + sb + "'.");
        }

        // ---------------------------------------------------------------- statements
        static readonly HashSet<string> Poczatki = new HashSet<string> {
            "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "EXEC", "EXECUTE", "DECLARE", "SET", "IF",
            "BEGIN", "TRUNCATE", "PRINT", "USE", "GRANT", "RAISERROR", "WHILE", "RETURN", "COMMIT", "ROLLBACK", "MERGE" };

        static bool TransakcjaPo(List<Tok> t, int i) => i + 1 < t.Count && t[i + 1].Jest("TRAN", "TRANSACTION", "DISTRIBUTED");

        public static int Zamkniecie(List<Tok> t, int i)
        {
            int g = 0;
            for (int j = i; j < t.Count; j++)
            {
                if (t[j].Sym("(")) g++;
                else if (t[j].Sym(")") && --g == 0) return j;
            }
            throw new BladTsql(102, "Incorrect syntax near '('.");
        }

        /// <summary>Index just after the statement that starts at i.</summary>
        public static int KoniecInstrukcji(List<Tok> t, int i)
        {
            if (t[i].Jest("IF"))
            {
                int j = KoniecWarunku(t, i + 1);
                j = KoniecInstrukcji(t, j);
                int k = j;
                while (k < t.Count && t[k].Sym(";")) k++;
                if (k < t.Count && t[k].Jest("ELSE")) return KoniecInstrukcji(t, k + 1);
                return j;
            }
            if (t[i].Jest("BEGIN") && !TransakcjaPo(t, i))
            {
                int g = 0;
                for (int j = i; j < t.Count; j++)
                {
                    if ((t[j].Jest("BEGIN") && !TransakcjaPo(t, j)) || t[j].Jest("CASE")) g++;
                    else if (t[j].Jest("END") && --g == 0) return j + 1;
                }
                return t.Count;
            }
            string pierwsze = t[i].Wielkimi;
            bool glowna = false;
            int gl = 0;
            for (int j = i + 1; j < t.Count; j++)
            {
                var x = t[j];
                if (x.Sym("(")) { gl++; continue; }
                if (x.Sym(")")) { gl--; continue; }
                if (x.Jest("CASE")) { gl++; continue; }
                if (x.Jest("END")) { if (gl == 0) return j; gl--; continue; }
                if (gl != 0) continue;
                if (x.Sym(";") || x.Jest("ELSE")) return j;
                if (x.Jest("VALUES")) glowna = true;
                if (x.Rodzaj != RodzajTokenu.Slowo || !Poczatki.Contains(x.Wielkimi)) continue;
                var p = t[j - 1];
                string k = x.Wielkimi;
                bool dalej;
                switch (k)
                {
                    case "SELECT":
                        dalej = p.Jest("UNION", "ALL", "EXCEPT", "INTERSECT", "AS", "FOR") ||
                                (!glowna && (pierwsze == "INSERT" || pierwsze == "WITH"));
                        break;
                    case "INSERT": case "UPDATE": case "DELETE":
                        dalej = ((pierwsze == "CREATE" || pierwsze == "ALTER") && (p.Jest("ON", "FOR", "AFTER", "INSTEAD", "OF") || p.Sym(",")))
                                || (!glowna && pierwsze == "WITH") || pierwsze == "MERGE";
                        break;
                    case "SET":
                        dalej = pierwsze == "UPDATE" || pierwsze == "ALTER" || pierwsze == "MERGE" || (pierwsze == "CREATE" && p.Jest("DELETE", "UPDATE"));
                        break;
                    case "DROP": case "ALTER":
                        dalej = pierwsze == "ALTER" || p.Jest("OR");
                        break;
                    case "EXEC": case "EXECUTE":
                        dalej = pierwsze == "INSERT";
                        break;
                    case "IF":
                        dalej = p.Jest("TABLE", "VIEW", "INDEX", "PROCEDURE", "PROC", "FUNCTION", "SCHEMA", "TRIGGER", "DATABASE", "TYPE", "SEQUENCE", "DROP");
                        break;
                    default: dalej = false; break;
                }
                if (!dalej) return j;
                if (k == "SELECT" || k == "INSERT" || k == "UPDATE" || k == "DELETE" || k == "VALUES") glowna = true;
            }
            return t.Count;
        }

        /// <summary>Index where the body of an IF begins (the first statement keyword outside parentheses).</summary>
        public static int KoniecWarunku(List<Tok> t, int i)
        {
            int g = 0;
            for (int j = i; j < t.Count; j++)
            {
                if (t[j].Sym("(")) g++;
                else if (t[j].Sym(")")) g--;
                else if (g == 0 && t[j].Rodzaj == RodzajTokenu.Slowo && Poczatki.Contains(t[j].Wielkimi)) return j;
            }
            throw new BladTsql(102, "Incorrect syntax near the end of the IF statement.");
        }

        public static List<List<Tok>> Instrukcje(List<Tok> t)
        {
            var wynik = new List<List<Tok>>();
            int i = 0;
            while (i < t.Count)
            {
                if (t[i].Sym(";")) { i++; continue; }
                int j = KoniecInstrukcji(t, i);
                if (j == i) j++;
                wynik.Add(t.GetRange(i, j - i));
                i = j;
            }
            return wynik;
        }

        // ---------------------------------------------------------------- rewriting
        public static Przepisane Przepisz(List<Tok> zrodlo, string katalog)
        {
            var t = zrodlo.Select(x => new Tok(x.Rodzaj, x.Tekst)).ToList();
            var wynik = new Przepisane();
            UsunWskazowki(t);
            Stuff(t);
            Funkcje(t, katalog);
            Top(t);
            Output(t);
            Like(t);
            if (t.Count > 1 && t[0].Jest("CREATE", "ALTER"))
                Ddl(t, wynik);
            Schematy(t);
            wynik.Sql = Renderuj(t, wynik.Parametry);
            return wynik;
        }

        static readonly string[] Wskazowki = { "NOLOCK", "READUNCOMMITTED", "UPDLOCK", "ROWLOCK", "HOLDLOCK", "READPAST", "TABLOCK", "TABLOCKX", "PAGLOCK", "XLOCK", "NOWAIT", "SERIALIZABLE", "READCOMMITTED", "REPEATABLEREAD" };

        /// <summary>table hints: WITH (NOLOCK), (NOLOCK)</summary>
        static void UsunWskazowki(List<Tok> t)
        {
            for (int i = 0; i + 2 < t.Count; i++)
            {
                if (t[i].Sym("(") && t[i + 1].Jest(Wskazowki))
                {
                    int k = Zamkniecie(t, i);
                    int od = i > 0 && t[i - 1].Jest("WITH") ? i - 1 : i;
                    t.RemoveRange(od, k - od + 1);
                    i = od - 1;
                }
            }
        }

        /// <summary>STUFF((SELECT x FROM ... FOR XML PATH('')), s, l, r)</summary>
        static void Stuff(List<Tok> t)
        {
            for (int i = 0; i + 1 < t.Count; i++)
            {
                if (!(t[i].Jest("STUFF") && t[i + 1].Sym("("))) continue;
                int k = Zamkniecie(t, i + 1);
                var args = Argumenty(t, i + 1, k);
                if (args.Count != 4) continue;
                var a = t.GetRange(args[0].Item1, args[0].Item2 - args[0].Item1);
                List<Tok> pierwszy = a;
                if (a.Count > 2 && a[0].Sym("(") && a[1].Jest("SELECT"))
                {
                    int fx = a.FindIndex(x => x.Jest("FOR"));
                    if (fx > 0 && a[fx + 1].Jest("XML"))
                    {
                        int from = ZnajdzNaPoziomie(a, 2, fx, "FROM");
                        var wyr = a.GetRange(2, (from < 0 ? fx : from) - 2);
                        if (wyr.Count > 2 && wyr[0].Rodzaj == RodzajTokenu.Literal && wyr[0].Tekst == "" && wyr[1].Sym("+")) wyr.RemoveRange(0, 2);
                        pierwszy = new List<Tok> { new Tok(RodzajTokenu.Symbol, "("), new Tok(RodzajTokenu.Slowo, "SELECT"), new Tok(RodzajTokenu.Slowo, "string_agg"), new Tok(RodzajTokenu.Symbol, "("), new Tok(RodzajTokenu.Symbol, "(") };
                        pierwszy.AddRange(wyr);
                        pierwszy.Add(new Tok(RodzajTokenu.Surowy, ")::text, ''"));
                        pierwszy.Add(new Tok(RodzajTokenu.Symbol, ")"));
                        if (from > 0) pierwszy.AddRange(a.GetRange(from, fx - from));
                        pierwszy.Add(new Tok(RodzajTokenu.Symbol, ")"));
                    }
                }
                List<Tok> Arg(int n) => t.GetRange(args[n].Item1, args[n].Item2 - args[n].Item1);
                var nowe = new List<Tok>();
                bool bezZmian = Arg(1).Count == 1 && Arg(1)[0].Tekst == "1" && Arg(2).Count == 1 && Arg(2)[0].Tekst == "0" && Arg(3).Count == 1 && Arg(3)[0].Rodzaj == RodzajTokenu.Literal && Arg(3)[0].Tekst == "";
                if (bezZmian) nowe.AddRange(pierwszy);
                else
                {
                    nowe.Add(new Tok(RodzajTokenu.Slowo, "overlay")); nowe.Add(new Tok(RodzajTokenu.Symbol, "(")); nowe.AddRange(pierwszy);
                    nowe.Add(new Tok(RodzajTokenu.Slowo, "placing")); nowe.AddRange(Arg(3));
                    nowe.Add(new Tok(RodzajTokenu.Slowo, "from")); nowe.AddRange(Arg(1));
                    nowe.Add(new Tok(RodzajTokenu.Slowo, "for")); nowe.AddRange(Arg(2)); nowe.Add(new Tok(RodzajTokenu.Symbol, ")"));
                }
                t.RemoveRange(i, k - i + 1);
                t.InsertRange(i, nowe);
            }
        }

        static int ZnajdzNaPoziomie(List<Tok> t, int od, int doo, string slowo)
        {
            int g = 0;
            for (int j = od; j < doo; j++)
            {
                if (t[j].Sym("(")) g++;
                else if (t[j].Sym(")")) g--;
                else if (g == 0 && t[j].Jest(slowo)) return j;
            }
            return -1;
        }

        /// <summary>Argument ranges [start, end) of the call whose parentheses are at otw..zam.</summary>
        static List<Tuple<int, int>> Argumenty(List<Tok> t, int otw, int zam)
        {
            var zakresy = new List<Tuple<int, int>>();
            int g = 0, poczatek = otw + 1;
            for (int j = otw + 1; j < zam; j++)
            {
                if (t[j].Sym("(")) g++;
                else if (t[j].Sym(")")) g--;
                else if (g == 0 && t[j].Sym(",")) { zakresy.Add(Tuple.Create(poczatek, j)); poczatek = j + 1; }
            }
            if (zam > otw + 1) zakresy.Add(Tuple.Create(poczatek, zam));
            return zakresy;
        }

        static void Funkcje(List<Tok> t, string katalog)
        {
            for (int i = 0; i < t.Count; i++)
            {
                var x = t[i];
                bool wywolanie = i + 1 < t.Count && t[i + 1].Sym("(");
                if (x.Rodzaj == RodzajTokenu.ZmiennaSys)
                {
                    switch (x.Wielkimi)
                    {
                        // @@IDENTITY maps to the same scope_identity() as SCOPE_IDENTITY(),
                        // although in SQL Server it also counts identities created by triggers
                        // outside the current scope.
                        case "@@IDENTITY": t[i] = new Tok(RodzajTokenu.Surowy, "scope_identity()"); break;
                        case "@@VERSION": t[i] = new Tok(RodzajTokenu.Surowy, "'Microsoft SQL Server stand-in (PostgreSQL)'"); break;
                        case "@@SPID": t[i] = new Tok(RodzajTokenu.Surowy, "pg_backend_pid()"); break;
                        // @@TRANCOUNT here is only ever 0 or 1, while SQL Server counts each
                        // nested BEGIN TRANSACTION.
                        case "@@TRANCOUNT": t[i] = new Tok(RodzajTokenu.Surowy, "(CASE WHEN now() = statement_timestamp() THEN 0 ELSE 1 END)"); break;
                        // @@ERROR is always 0 here, while SQL Server returns the error number of
                        // the previous statement.
                        case "@@ERROR": t[i] = new Tok(RodzajTokenu.Surowy, "0"); break;
                    }
                    continue;
                }
                if (x.Rodzaj != RodzajTokenu.Slowo || !wywolanie) continue;
                switch (x.Wielkimi)
                {
                    case "ISNULL": t[i] = new Tok(RodzajTokenu.Slowo, "COALESCE"); break;
                    case "COUNT":
                    {
                        // SQL Server's COUNT is int
                        int k = Zamkniecie(t, i + 1);
                        // COUNT with OVER keeps PostgreSQL's bigint, while SQL Server's COUNT is
                        // int in its windowed form too.
                        if (k + 1 < t.Count && t[k + 1].Jest("OVER")) break;
                        t.Insert(k + 1, new Tok(RodzajTokenu.Surowy, "AS int)"));
                        t.Insert(i, new Tok(RodzajTokenu.Surowy, "CAST("));
                        i++;
                        break;
                    }
                    // DB_NAME always gives the current catalog and drops any database id argument,
                    // which SQL Server would look up to return that database's name.
                    case "DB_NAME": t[i] = new Tok(RodzajTokenu.Literal, katalog); t.RemoveRange(i + 1, Zamkniecie(t, i + 1) - i); break;
                    case "FN_LISTEXTENDEDPROPERTY":
                        for (int j = i + 2; j < Zamkniecie(t, i + 1); j++)
                            if (t[j].Jest("DEFAULT")) t[j] = new Tok(RodzajTokenu.Slowo, "NULL");
                        break;
                    case "CAST":
                    {
                        int k = Zamkniecie(t, i + 1);
                        int a = ZnajdzNaPoziomie(t, i + 2, k, "AS");
                        if (a > 0) { var typ = Typ(t.GetRange(a + 1, k - a - 1), false); t.RemoveRange(a + 1, k - a - 1); t.Insert(a + 1, new Tok(RodzajTokenu.Surowy, typ)); }
                        break;
                    }
                    case "CONVERT":
                    {
                        int k = Zamkniecie(t, i + 1);
                        var args = Argumenty(t, i + 1, k);
                        if (args.Count < 2) break;
                        // Any third CONVERT argument is dropped, including the style SQL Server
                        // uses to format dates and numbers.
                        var typ = Typ(t.GetRange(args[0].Item1, args[0].Item2 - args[0].Item1), false);
                        var wyr = t.GetRange(args[1].Item1, args[1].Item2 - args[1].Item1);
                        var nowe = new List<Tok> { new Tok(RodzajTokenu.Slowo, "CAST"), new Tok(RodzajTokenu.Symbol, "(") };
                        nowe.AddRange(wyr);
                        nowe.Add(new Tok(RodzajTokenu.Slowo, "AS")); nowe.Add(new Tok(RodzajTokenu.Surowy, typ)); nowe.Add(new Tok(RodzajTokenu.Symbol, ")"));
                        t.RemoveRange(i, k - i + 1); t.InsertRange(i, nowe);
                        break;
                    }
                    case "IIF":
                    {
                        int k = Zamkniecie(t, i + 1);
                        var args = Argumenty(t, i + 1, k);
                        if (args.Count != 3) break;
                        List<Tok> Arg(int n) => t.GetRange(args[n].Item1, args[n].Item2 - args[n].Item1);
                        var nowe = new List<Tok> { new Tok(RodzajTokenu.Slowo, "CASE"), new Tok(RodzajTokenu.Slowo, "WHEN") };
                        nowe.AddRange(Arg(0)); nowe.Add(new Tok(RodzajTokenu.Slowo, "THEN")); nowe.AddRange(Arg(1));
                        nowe.Add(new Tok(RodzajTokenu.Slowo, "ELSE")); nowe.AddRange(Arg(2)); nowe.Add(new Tok(RodzajTokenu.Slowo, "END"));
                        t.RemoveRange(i, k - i + 1); t.InsertRange(i, nowe);
                        break;
                    }
                }
            }
        }

        /// <summary>T-SQL type name (tokens) → PostgreSQL type; kolumna: a column of a table (strings become citext)</summary>
        static string Typ(List<Tok> typ, bool kolumna)
        {
            if (typ.Count == 0) return "";
            string nazwa = typ[0].Tekst.ToLowerInvariant();
            int k = typ.FindIndex(x => x.Sym("("));
            var arg = k > 0 ? string.Join("", typ.Skip(k + 1).TakeWhile(x => !x.Sym(")")).Select(x => x.Tekst)) : null;
            bool max = arg != null && arg.Equals("max", StringComparison.OrdinalIgnoreCase);
            switch (nazwa)
            {
                case "int": case "integer": return "int";
                case "bigint": return "bigint";
                // tinyint becomes smallint, so it also accepts negatives and values above 255,
                // which SQL Server's tinyint rejects.
                case "smallint": case "tinyint": return "smallint";
                case "bit": return "boolean";
                case "decimal": case "numeric": case "dec": return arg == null ? "numeric(18,0)" : "numeric(" + arg + ")";
                case "money": return "numeric(19,4)";
                case "smallmoney": return "numeric(10,4)";
                case "float": return arg != null && int.TryParse(arg, out int b) && b <= 24 ? "real" : "double precision";
                case "real": return "real";
                case "datetime": case "datetime2": case "smalldatetime": return "timestamp";
                case "datetimeoffset": return "timestamptz";
                case "date": return "date";
                case "time": return "time";
                case "uniqueidentifier": return "uuid";
                // rowversion and timestamp become plain bytea, which nothing fills in on insert or
                // update, unlike SQL Server.
                case "varbinary": case "binary": case "image": case "rowversion": case "timestamp": return "bytea";
                case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": case "text": case "sysname": case "xml": case "sql_variant":
                    if (kolumna) return "citext";
                    if ((nazwa == "char" || nazwa == "nchar") && arg != null) return "char(" + arg + ")";
                    // Outside a column, char, varchar and their n forms given without a length
                    // become text, while SQL Server's CAST and CONVERT give them 30 characters.
                    // xml and sql_variant also become plain text strings.
                    return arg == null || max || nazwa == "ntext" || nazwa == "text" ? "text" : "varchar(" + arg + ")";
            }
            return string.Join(" ", typ.Select(x => x.Tekst));
        }

        /// <summary>SELECT [DISTINCT] TOP (n) … → … LIMIT n</summary>
        static void Top(List<Tok> t)
        {
            for (int i = 0; i + 1 < t.Count; i++)
            {
                if (!t[i].Jest("SELECT")) continue;
                int j = i + 1;
                if (t[j].Jest("DISTINCT", "ALL")) j++;
                if (j >= t.Count || !t[j].Jest("TOP")) continue;
                List<Tok> n;
                int po;
                if (t[j + 1].Sym("(")) { int k = Zamkniecie(t, j + 1); n = t.GetRange(j + 2, k - j - 2); po = k + 1; }
                else { n = new List<Tok> { t[j + 1] }; po = j + 2; }
                // PERCENT and WITH TIES are dropped, so TOP (10) PERCENT returns ten rows and tied
                // rows past the limit are cut, unlike SQL Server.
                if (po < t.Count && t[po].Jest("PERCENT")) po++;
                if (po + 1 < t.Count && t[po].Jest("WITH") && t[po + 1].Jest("TIES")) po += 2;
                t.RemoveRange(j, po - j);
                // end of this SELECT: a closing parenthesis of its level, or the end of the statement
                int g = 0, koniec = t.Count;
                for (int m = i; m < t.Count; m++)
                {
                    if (t[m].Sym("(")) g++;
                    else if (t[m].Sym(")") && --g < 0) { koniec = m; break; }
                }
                var lim = new List<Tok> { new Tok(RodzajTokenu.Slowo, "LIMIT"), new Tok(RodzajTokenu.Symbol, "(") };
                lim.AddRange(n); lim.Add(new Tok(RodzajTokenu.Symbol, ")"));
                t.InsertRange(koniec, lim);
            }
        }

        /// <summary>INSERT … OUTPUT INSERTED.x VALUES … → INSERT … VALUES … RETURNING x</summary>
        static void Output(List<Tok> t)
        {
            if (t.Count == 0 || !t[0].Jest("INSERT", "UPDATE", "DELETE")) return;
            int o = ZnajdzNaPoziomie(t, 0, t.Count, "OUTPUT");
            if (o < 0) return;
            int k = o + 1, g = 0;
            for (; k < t.Count; k++)
            {
                if (t[k].Sym("(")) g++;
                else if (t[k].Sym(")")) g--;
                else if (g == 0 && t[k].Jest("VALUES", "SELECT", "DEFAULT", "WHERE", "FROM")) break;
            }
            var lista = t.GetRange(o + 1, k - o - 1);
            for (int m = 0; m + 1 < lista.Count; m++)
                if (lista[m].Jest("INSERTED", "DELETED") && lista[m + 1].Sym(".")) { lista.RemoveRange(m, 2); m--; }
            t.RemoveRange(o, k - o);
            t.Add(new Tok(RodzajTokenu.Slowo, "RETURNING"));
            t.AddRange(lista);
        }

        /// <summary>LIKE p → SIMILAR TO tsql_similar(p): T-SQL has no escape character and has [a-z] classes</summary>
        static void Like(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Jest("LIKE")) continue;
                int g = 0, j = i + 1;
                for (; j < t.Count; j++)
                {
                    if (t[j].Sym("(")) g++;
                    else if (t[j].Sym(")")) { if (--g < 0) break; }
                    else if (g == 0 && (t[j].Sym(",") || t[j].Sym(";") || t[j].Jest("AND", "OR", "THEN", "WHEN", "ELSE", "END", "ORDER", "GROUP", "UNION", "HAVING", "ESCAPE", "COLLATE", "LIMIT", "EXCEPT", "INTERSECT", "RETURNING")
                        || (t[j].Rodzaj == RodzajTokenu.Slowo && Poczatki.Contains(t[j].Wielkimi))))
                        break;
                }
                // A LIKE with ESCAPE stays a PostgreSQL LIKE, whose patterns have no [...]
                // classes, while SQL Server still reads brackets there.
                if (j < t.Count && t[j].Jest("ESCAPE")) continue;
                t.Insert(j, new Tok(RodzajTokenu.Symbol, ")"));
                t.Insert(i + 1, new Tok(RodzajTokenu.Surowy, "tsql_similar("));
                t[i] = new Tok(RodzajTokenu.Surowy, "SIMILAR TO");
            }
        }

        static readonly string[] Ograniczenia = { "CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "INDEX" };

        /// <summary>CREATE TABLE / ALTER TABLE … ADD / CREATE INDEX in SQL Server's form</summary>
        static void Ddl(List<Tok> t, Przepisane w)
        {
            // ON [PRIMARY], TEXTIMAGE_ON [PRIMARY], WITH (PAD_INDEX = …), CLUSTERED, WITH CHECK
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Jest("CLUSTERED", "NONCLUSTERED", "ROWGUIDCOL", "SPARSE")) { t.RemoveAt(i--); continue; }
                if (t[i].Jest("TEXTIMAGE_ON", "FILESTREAM_ON") && i + 1 < t.Count) { t.RemoveRange(i, 2); i--; continue; }
                if (t[i].Jest("ON") && i + 1 < t.Count && t[i + 1].Wielkimi == "PRIMARY" && (i + 2 == t.Count || !(t[i + 2].Jest("KEY") || t[i + 2].Sym("("))))
                { t.RemoveRange(i, 2); i--; continue; }
                if (t[i].Jest("WITH") && i + 1 < t.Count && t[i + 1].Jest("CHECK", "NOCHECK")) { t.RemoveRange(i, 2); i--; continue; }
                if (t[i].Jest("WITH") && i + 2 < t.Count && t[i + 1].Sym("(") && t[i + 2].Rodzaj == RodzajTokenu.Slowo && (t[i + 2].Wielkimi.Contains("_") || t[i + 2].Wielkimi == "FILLFACTOR"))
                { int k = Zamkniecie(t, i + 1); t.RemoveRange(i, k - i + 1); i--; continue; }
                if (t[i].Jest("NOT") && i + 2 < t.Count && t[i + 1].Jest("FOR") && t[i + 2].Jest("REPLICATION")) { t.RemoveRange(i, 3); i--; continue; }
                // COLLATE clauses in CREATE and ALTER statements are removed, so the collations
                // they name have no effect here.
                if (t[i].Jest("COLLATE") && i + 1 < t.Count) { t.RemoveRange(i, 2); i--; continue; }
            }
            if (!t[1].Jest("TABLE")) return;
            int otw = t.FindIndex(x => x.Sym("("));
            if (t[0].Jest("CREATE"))
            {
                if (otw < 0) return;
                w.NoweNazwy.Add(t[otw - 1].Tekst);
                Kolumny(t, otw, Zamkniecie(t, otw), w);
            }
            else
            {
                // ALTER TABLE x ADD a int, b int → ADD a int, ADD b int
                int a = ZnajdzNaPoziomie(t, 2, t.Count, "ADD");
                if (a < 0 || t[a + 1].Jest(Ograniczenia)) return;
                var wnetrze = new List<Tok> { new Tok(RodzajTokenu.Symbol, "(") };
                wnetrze.AddRange(t.GetRange(a + 1, t.Count - a - 1));
                wnetrze.Add(new Tok(RodzajTokenu.Symbol, ")"));
                Kolumny(wnetrze, 0, wnetrze.Count - 1, w);
                var args = Argumenty(wnetrze, 0, wnetrze.Count - 1);
                t.RemoveRange(a, t.Count - a);
                for (int m = 0; m < args.Count; m++)
                {
                    if (m > 0) t.Add(new Tok(RodzajTokenu.Symbol, ","));
                    t.Add(new Tok(RodzajTokenu.Slowo, "ADD"));
                    t.AddRange(wnetrze.GetRange(args[m].Item1, args[m].Item2 - args[m].Item1));
                }
            }
        }

        static void Kolumny(List<Tok> t, int otw, int zam, Przepisane w)
        {
            var args = Argumenty(t, otw, zam);
            // from the end, so that the ranges stay valid
            for (int m = args.Count - 1; m >= 0; m--)
            {
                int od = args[m].Item1, doo = args[m].Item2;
                var el = t.GetRange(od, doo - od);
                if (el.Count == 0) continue;
                if (el[0].Jest(Ograniczenia))
                {
                    // PRIMARY KEY (x ASC) → PRIMARY KEY (x)
                    for (int j = 0; j < el.Count; j++)
                        if (el[j].Jest("KEY", "UNIQUE") && j + 1 < el.Count && el[j + 1].Sym("("))
                        {
                            int k = Zamkniecie(el, j + 1);
                            for (int q = k - 1; q > j + 1; q--) if (el[q].Jest("ASC", "DESC")) el.RemoveAt(q);
                        }
                }
                else
                {
                    w.NoweNazwy.Add(el[0].Tekst);
                    int typOd = 1, typDo = 2;
                    if (typDo < el.Count && el[typDo].Sym("(")) typDo = Zamkniecie(el, typDo) + 1;
                    if (typOd < el.Count && !el[typOd].Jest("AS"))
                    {
                        var typ = Typ(el.GetRange(typOd, Math.Min(typDo, el.Count) - typOd), true);
                        el.RemoveRange(typOd, Math.Min(typDo, el.Count) - typOd);
                        el.Insert(typOd, new Tok(RodzajTokenu.Surowy, typ));
                    }
                    for (int j = 0; j < el.Count; j++)
                    {
                        if (!el[j].Jest("IDENTITY")) continue;
                        string start = "1", krok = "1";
                        int ile = 1;
                        if (j + 1 < el.Count && el[j + 1].Sym("("))
                        {
                            int k = Zamkniecie(el, j + 1);
                            var a = Argumenty(el, j + 1, k);
                            if (a.Count == 2) { start = string.Join("", el.GetRange(a[0].Item1, a[0].Item2 - a[0].Item1)); krok = string.Join("", el.GetRange(a[1].Item1, a[1].Item2 - a[1].Item1)); }
                            ile = k - j + 1;
                        }
                        el.RemoveRange(j, ile);
                        // Identity columns become GENERATED BY DEFAULT, which accepts explicit
                        // values in any INSERT, while SQL Server refuses them unless
                        // IDENTITY_INSERT is on.
                        el.Insert(j, new Tok(RodzajTokenu.Surowy, "GENERATED BY DEFAULT AS IDENTITY (START WITH " + start + " INCREMENT BY " + krok + ")"));
                    }
                }
                t.RemoveRange(od, doo - od);
                t.InsertRange(od, el);
            }
        }

        /// <summary>dbo. → public., sys.x and INFORMATION_SCHEMA.x → the stand-in catalogue views</summary>
        static void Schematy(List<Tok> t)
        {
            for (int i = 0; i + 2 < t.Count; i++)
            {
                if (!((t[i].Rodzaj == RodzajTokenu.Slowo || t[i].Rodzaj == RodzajTokenu.Nazwa) && t[i + 1].Sym("."))) continue;
                if (i > 0 && t[i - 1].Sym(".")) continue;
                string s = t[i].Tekst.ToLowerInvariant();
                // catalog.schema.name: the catalog is the current database
                if (i + 4 < t.Count && t[i + 3].Sym(".") && (t[i + 2].Rodzaj == RodzajTokenu.Slowo || t[i + 2].Rodzaj == RodzajTokenu.Nazwa) && !t[i + 4].Sym("("))
                { t.RemoveRange(i, 2); s = t[i].Tekst.ToLowerInvariant(); }
                if (s == "dbo") t[i] = new Tok(RodzajTokenu.Slowo, "public");
                else if (s == "sys" && t[i + 2].Tekst.StartsWith("fn_", StringComparison.OrdinalIgnoreCase)) { t.RemoveRange(i, 2); }
                else if (s == "sys") t[i] = new Tok(RodzajTokenu.Slowo, "tsql_sys");
                else if (s == "information_schema") t[i] = new Tok(RodzajTokenu.Slowo, "tsql_is");
            }
        }

        static readonly HashSet<string> Zastrzezone = new HashSet<string>(
            ("all analyse analyze and any array as asc asymmetric both case cast check collate column constraint create " +
             "current_catalog current_date current_role current_time current_timestamp current_user default deferrable desc " +
             "distinct do else end except false fetch for foreign from grant group having in initially intersect into lateral " +
             "leading limit localtime localtimestamp not null offset on only or order placing primary references returning " +
             "select session_user some symmetric table then to trailing true union unique user using variadic when where window " +
             "with authorization binary collation concurrently cross current_schema freeze full ilike inner is isnull join left " +
             "like natural notnull outer overlaps right similar tablesample verbose").Split(' '));

        public static string Nazwa(string n)
        {
            var m = n.ToLowerInvariant();
            if (Regex.IsMatch(m, "^[a-z_][a-z0-9_$]*$") && !Zastrzezone.Contains(m)) return m;
            return "\"" + m.Replace("\"", "\"\"") + "\"";
        }

        static string Renderuj(List<Tok> t, List<string> parametry)
        {
            var sb = new StringBuilder();
            Tok pop = null;
            foreach (var x in t)
            {
                if (pop != null && !x.Sym(".") && !pop.Sym(".") && !(x.Sym("(") && pop.Rodzaj == RodzajTokenu.Slowo)) sb.Append(' ');
                switch (x.Rodzaj)
                {
                    case RodzajTokenu.Nazwa: sb.Append(Nazwa(x.Tekst)); break;
                    case RodzajTokenu.Literal: sb.Append('\'').Append(x.Tekst.Replace("'", "''")).Append('\''); break;
                    case RodzajTokenu.Zmienna:
                    {
                        int k = parametry.FindIndex(p => p.Equals(x.Tekst, StringComparison.OrdinalIgnoreCase));
                        if (k < 0) { parametry.Add(x.Tekst); k = parametry.Count - 1; }
                        sb.Append('$').Append(k + 1);
                        break;
                    }
                    case RodzajTokenu.Slowo:
                        sb.Append(x.Tekst.StartsWith("#") ? Nazwa("tmp_" + x.Tekst.TrimStart('#')) : x.Tekst);
                        break;
                    default: sb.Append(x.Tekst); break;
                }
                pop = x;
            }
            return sb.ToString();
        }

        /// <summary>lower-case name → its first spelling in the statement</summary>
        public static Dictionary<string, string> Pisownia(IEnumerable<Tok> t)
        {
            var d = new Dictionary<string, string>();
            foreach (var x in t)
                if ((x.Rodzaj == RodzajTokenu.Slowo || x.Rodzaj == RodzajTokenu.Nazwa) && !d.ContainsKey(x.Tekst.ToLowerInvariant()))
                    d[x.Tekst.ToLowerInvariant()] = x.Tekst;
            return d;
        }

        /// <summary>Names declared in sp_executesql's @params text: "@id int, @x nvarchar(10) OUTPUT"</summary>
        public static List<string> Deklaracje(string tekst)
        {
            var t = Tokeny(tekst ?? "");
            var nazwy = new List<string>();
            int g = 0;
            foreach (var x in t)
            {
                if (x.Sym("(")) g++;
                else if (x.Sym(")")) g--;
                else if (g == 0 && x.Rodzaj == RodzajTokenu.Zmienna) nazwy.Add(x.Tekst);
            }
            return nazwy;
        }
    }
}
