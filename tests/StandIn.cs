/*
 * Hands out new SQL Server databases for the tests, either empty or with an ERP schema loaded, and
 * starts the server process when nothing listens on its port. NowaBaza makes sure the server runs,
 * creates the catalog through master and runs each schema script in batches split by Partie. For
 * gt and navireo it also adds the marker property. Repozytorium finds the scripts and the server
 * build by walking up from the test binaries' folder.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Fresh databases of the SQL Server stand-in for the tests: CREATE DATABASE on master, then the schema
/// scripts of the kind (stubs/SqlServer/schemas, in the stand-in's own order) and the ERP marker property.
/// </summary>
public static class StandIn
{
    /// <summary>
    /// Read once when the type initialises; without the variable the port is 1433.
    /// </summary>
    static readonly string Port = Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "1433";
    /// <summary>
    /// Serialises Uruchom so tests running in parallel cannot start several server processes.
    /// </summary>
    static readonly object Blokada = new object();

    public static string Polaczenie(string katalog) =>
        "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + katalog + ";User ID=sa;Password=StandIn1";

    /// <summary>rodzaj: null (empty database), "gt", "navireo" or "nexo"</summary>
    public static string NowaBaza(string rodzaj = null)
    {
        Uruchom();
        // Example: nexo gives "Nexo_T" plus the first 12 hex digits of a new Guid, and any other
        // kind gives "T" plus those digits. Each call therefore gets its own catalog.
        string katalog = (rodzaj == "nexo" ? "Nexo_T" : "T") + Guid.NewGuid().ToString("N").Substring(0, 12);
        Wykonaj(Polaczenie("master"), "CREATE DATABASE [" + katalog + "]");
        string cs = Polaczenie(katalog);
        if (rodzaj != null)
        {
            // Navireo has no scripts of its own and loads the gt schema, differing only in the
            // property added below.
            string pierwszy = rodzaj == "nexo" ? "nexo" : "gt";
            string katSchematow = Path.Combine(Repozytorium(), "stubs", "SqlServer", "schemas");
            var skrypty = new List<string> { Path.Combine(katSchematow, pierwszy + ".sql") };
            // The base script runs first, then for example gt.01.sql, gt.10.sql, gt.a.sql in
            // ordinal name order, where capitals sort before lower case. A missing base script is
            // skipped by the Exists filter.
            skrypty.AddRange(Directory.GetFiles(katSchematow, pierwszy + ".*.sql").OrderBy(Path.GetFileName, StringComparer.Ordinal));
            foreach (var skrypt in skrypty.Where(File.Exists))
                foreach (var partia in Partie(File.ReadAllLines(skrypt)))
                    Wykonaj(cs, partia);
            if (rodzaj == "gt" || rodzaj == "navireo")
                Wykonaj(cs, "EXEC sp_addextendedproperty @name = N'" + (rodzaj == "gt" ? "inspdm" : "inspdmQuattro") + "', @value = N'true'");
        }
        return cs;
    }

    /// <summary>
    /// Splits a script on lines reading GO in any case, ignoring surrounding spaces. The appended
    /// GO flushes the last batch, and batches of blank lines only are dropped: "A", "GO", "", "GO",
    /// "B" yields "A" and "B".
    /// </summary>
    static IEnumerable<string> Partie(string[] linie)
    {
        var partia = new List<string>();
        foreach (var l in linie.Append("GO"))
        {
            if (!l.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase)) { partia.Add(l); continue; }
            if (partia.Any(x => x.Trim().Length > 0)) yield return string.Join("\n", partia);
            partia.Clear();
        }
    }

    static void Wykonaj(string cs, string sql)
    {
        using (var c = new SqlConnection(cs))
        using (var cmd = new SqlCommand(sql, c))
        {
            c.Open();
            cmd.ExecuteNonQuery();
        }
    }

    static string Repozytorium()
    {
        for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "stubs", "SqlServer")))
                return d.FullName;
        throw new DirectoryNotFoundException("stubs/SqlServer not found above " + AppDomain.CurrentDomain.BaseDirectory);
    }

    /// <summary>
    /// Only a TCP connect is tried, so any listener on the port counts as the server.
    /// </summary>
    static bool Odpowiada()
    {
        try { using (var t = new TcpClient("127.0.0.1", int.Parse(Port))) return true; }
        catch (SocketException) { return false; }
    }

    /// <summary>Starts the built stand-in when nothing answers on its port (scripts/test.sh normally has).</summary>
    static void Uruchom()
    {
        lock (Blokada)
        {
            if (Odpowiada()) return;
            var dll = Path.Combine(Repozytorium(), "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServerStandIn.dll");
            Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\"") { UseShellExecute = false });
            // Waits at most 100 × 200 ms = 20 s. It does not throw if the server never answers, so
            // the failure shows up at the next connection instead.
            for (int i = 0; i < 100 && !Odpowiada(); i++) Thread.Sleep(200);
        }
    }
}
