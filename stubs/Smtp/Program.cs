// Stand-in for the maker's mail server (smtp.producent.example:587): a small SMTP server on 127.0.0.1 with
// STARTTLS that takes any credentials and writes each message it receives as one .eml file to the mail folder
// (POCZTA_KATALOG, else %TEMP%/poczta), as the printer stand-in writes pages.
//   mono SmtpStandIn.exe <certificate.pfx> [password]          (port: SMTP_PORT, default 587)
// Run under Mono (net48): Mono's SmtpClient speaks TLS 1.0 only, which Mono's own SslStream still serves.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace SmtpStandIn
{
    static class Program
    {
        const string Nazwa = "smtp.producent.example";
        static X509Certificate2 certyfikat;

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Użycie: SmtpStandIn.exe <certyfikat.pfx> [hasło]");
                return 2;
            }
            certyfikat = new X509Certificate2(args[0], args.Length > 1 ? args[1] : "");
            int port = int.TryParse(Environment.GetEnvironmentVariable("SMTP_PORT"), out int p) ? p : 587;
            var nasluch = new TcpListener(IPAddress.Loopback, port);
            nasluch.Start();
            Console.WriteLine("SMTP stand-in na 127.0.0.1:" + port + ", poczta w " + Katalog());
            while (true)
            {
                TcpClient klient = nasluch.AcceptTcpClient();
                new Thread(() => Obsluz(klient)) { IsBackground = true }.Start();
            }
        }

        static string Katalog() => Environment.GetEnvironmentVariable("POCZTA_KATALOG") ?? Path.Combine(Path.GetTempPath(), "poczta");

        /// <summary>One SMTP session; the reader and writer are made anew on the TLS stream after STARTTLS.</summary>
        static void Obsluz(TcpClient klient)
        {
            try
            {
                using (klient)
                {
                    Stream strumien = klient.GetStream();
                    StreamReader czytnik = new StreamReader(strumien, Encoding.ASCII);
                    Action<string> odpowiedz = null;
                    Action<Stream> ustawStrumien = s =>
                    {
                        czytnik = new StreamReader(s, Encoding.ASCII);
                        var pisarz = new StreamWriter(s, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                        odpowiedz = w => pisarz.WriteLine(w);
                    };
                    ustawStrumien(strumien);
                    bool tls = false;
                    string nadawca = null;
                    int odbiorcow = 0;
                    odpowiedz("220 " + Nazwa + " ESMTP");
                    string linia;
                    while ((linia = czytnik.ReadLine()) != null)
                    {
                        string polecenie = linia.Split(' ')[0].ToUpperInvariant();
                        switch (polecenie)
                        {
                            case "EHLO":
                                odpowiedz("250-" + Nazwa);
                                odpowiedz(tls ? "250 AUTH LOGIN PLAIN" : "250 STARTTLS");
                                break;
                            case "HELO":
                                odpowiedz("250 " + Nazwa);
                                break;
                            case "STARTTLS":
                                odpowiedz("220 Ready to start TLS");
                                var ssl = new SslStream(strumien, false);
                                ssl.AuthenticateAsServer(certyfikat, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                                ustawStrumien(ssl);
                                tls = true;
                                nadawca = null;
                                odbiorcow = 0;
                                break;
                            case "AUTH":
                                // any credentials are taken: LOGIN asks for the user name and the password, PLAIN may carry both
                                string[] czesci = linia.Split(' ');
                                if (czesci.Length > 1 && czesci[1].ToUpperInvariant() == "LOGIN")
                                {
                                    odpowiedz("334 VXNlcm5hbWU6");
                                    czytnik.ReadLine();
                                    odpowiedz("334 UGFzc3dvcmQ6");
                                    czytnik.ReadLine();
                                }
                                else if (czesci.Length == 2)
                                {
                                    odpowiedz("334 ");
                                    czytnik.ReadLine();
                                }
                                odpowiedz("235 Authentication successful");
                                break;
                            case "MAIL":
                                // The sender line only marks that MAIL came first: unlike a real
                                // mail server, which delivers to each RCPT address, this stub
                                // records neither sender nor recipients, and the .eml file holds
                                // only the DATA text.
                                nadawca = linia;
                                odbiorcow = 0;
                                odpowiedz("250 OK");
                                break;
                            case "RCPT":
                                if (nadawca == null)
                                {
                                    odpowiedz("503 MAIL first");
                                    break;
                                }
                                odbiorcow++;
                                odpowiedz("250 OK");
                                break;
                            case "DATA":
                                if (odbiorcow == 0)
                                {
                                    odpowiedz("503 RCPT first");
                                    break;
                                }
                                odpowiedz("354 End data with <CR><LF>.<CR><LF>");
                                var tresc = new StringBuilder();
                                while ((linia = czytnik.ReadLine()) != null && linia != ".")
                                    tresc.Append(linia.StartsWith(".") ? linia.Substring(1) : linia).Append("\r\n");
                                // Each message is written to one local file and nothing is
                                // relayed, unlike a real server, which passes mail on to its
                                // recipients.
                                Zapisz(tresc.ToString());
                                nadawca = null;
                                odbiorcow = 0;
                                odpowiedz("250 OK");
                                break;
                            case "RSET":
                                nadawca = null;
                                odbiorcow = 0;
                                odpowiedz("250 OK");
                                break;
                            case "NOOP":
                                odpowiedz("250 OK");
                                break;
                            case "QUIT":
                                odpowiedz("221 Bye");
                                return;
                            default:
                                odpowiedz("502 Command not implemented");
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Sesja SMTP przerwana: " + e.Message);
            }
        }

        /// <summary>Writes the message as received; the file appears whole under its final name.</summary>
        static void Zapisz(string wiadomosc)
        {
            string katalog = Katalog();
            Directory.CreateDirectory(katalog);
            string nazwa = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string tymczasowy = Path.Combine(katalog, nazwa + ".tmp");
            File.WriteAllText(tymczasowy, wiadomosc, Encoding.ASCII);
            File.Move(tymczasowy, Path.Combine(katalog, nazwa + ".eml"));
            Console.WriteLine("Wiadomość zapisana: " + nazwa + ".eml");
        }
    }
}
