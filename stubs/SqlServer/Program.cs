// Stand-in for Microsoft SQL Server: a TDS server on 127.0.0.1 that runs the T-SQL it receives on a local
// PostgreSQL 15, one PostgreSQL database per catalog.
//   dotnet SqlServerStandIn.dll                         serve (port: SQLSTANDIN_PORT, default 1433)
//   dotnet SqlServerStandIn.dll create <catalog> [empty|gt|navireo|nexo]
//   dotnet SqlServerStandIn.dll run <catalog> <script.sql>        (T-SQL batches separated by GO)
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Parses the command, makes the master database before creating a catalog or serving, and in
    /// serve mode hands each accepted connection to a Sesja on a background thread of its own.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            AppContext.SetSwitch("Npgsql.EnableSqlRewriting", false);
            try
            {
                if (args.Length >= 2 && args[0] == "create")
                {
                    string rodzaj = args.Length > 2 && args[2] != "empty" ? args[2].ToLowerInvariant() : null;
                    if (rodzaj != null && rodzaj != "gt" && rodzaj != "navireo" && rodzaj != "nexo")
                    {
                        Console.Error.WriteLine("Rodzaj bazy: empty, gt, navireo albo nexo");
                        return 2;
                    }
                    Bazy.Utworz("master");
                    Bazy.UtworzErp(args[1], rodzaj);
                    return 0;
                }
                if (args.Length == 3 && args[0] == "run")
                {
                    Bazy.UruchomSkrypt(args[1], args[2]);
                    return 0;
                }
                if (args.Length > 0 && args[0] != "serve")
                {
                    Console.Error.WriteLine("Użycie: SqlServerStandIn [serve] | create <katalog> [empty|gt|navireo|nexo] | run <katalog> <skrypt.sql>");
                    return 2;
                }
                int port = int.TryParse(Environment.GetEnvironmentVariable("SQLSTANDIN_PORT"), out int p) ? p : 1433;
                Bazy.Utworz("master");
                var nasluch = new TcpListener(IPAddress.Loopback, port);
                nasluch.Start();
                Console.WriteLine("SqlServerStandIn: 127.0.0.1:" + port);
                while (true)
                {
                    var klient = nasluch.AcceptTcpClient();
                    klient.NoDelay = true;
                    new Thread(new Sesja(klient).Obsluz) { IsBackground = true }.Start();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("SqlServerStandIn: " + e.Message);
                return 1;
            }
        }
    }
}
