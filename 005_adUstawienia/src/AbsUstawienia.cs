using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace adUstawienia
{
    /// <summary>
    /// Ustawienia programu zapisywane w pliku XML (każda IKonfiguracja to jedna sekcja) oraz log błędów obok niego
    /// </summary>
    public class AbsUstawienia
    {
        public string NazwaAplikacji { get; }
        public string Wersja { get; }

        /// <summary>sekcje wczytywane i zapisywane w pliku ustawień</summary>
        protected List<IKonfiguracja> Konfiguracje { get; } = new List<IKonfiguracja>();

        readonly string plikUstawien;
        readonly string plikLogu;

        /// <param name="plikUstawien">nazwa pliku ustawień, np. startup.xml</param>
        /// <param name="wProfiluUzytkownika">true = katalog danych aplikacji użytkownika, false = katalog programu</param>
        /// <param name="katalog">katalog plików; null = katalog wynikający z wProfiluUzytkownika</param>
        public AbsUstawienia(string nazwaAplikacji, string plikUstawien, bool wProfiluUzytkownika, string wersja, string katalog)
        {
            NazwaAplikacji = nazwaAplikacji;
            Wersja = wersja;
            if (katalog == null)
                katalog = wProfiluUzytkownika
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), nazwaAplikacji)
                    : AppDomain.CurrentDomain.BaseDirectory;
            this.plikUstawien = Path.Combine(katalog, plikUstawien);
            plikLogu = Path.Combine(katalog, "log.txt");
        }

        /// <summary>
        /// Wczytuje plik ustawień do sekcji. true tylko gdy każda sekcja była w pliku i dała się wczytać.
        /// </summary>
        public bool WczytajUstawienia()
        {
            try
            {
                if (!File.Exists(plikUstawien))
                    return false;
                XElement korzen = XDocument.Load(plikUstawien).Root;
                bool wszystkie = true;
                foreach (IKonfiguracja konf in Konfiguracje)
                {
                    XElement sekcja = korzen.Elements(konf.NazwaKorzenia).FirstOrDefault();
                    if (sekcja == null || !konf.Deserializuj(sekcja))
                        wszystkie = false;
                }
                return wszystkie;
            }
            catch (Exception e)
            {
                ZrzucLog(DateTime.Now, "Błąd wczytywania ustawień: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Zapisuje wszystkie sekcje do pliku ustawień
        /// </summary>
        public bool ZapiszUstawienia()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(plikUstawien));
                new XDocument(new XElement("Ustawienia", Konfiguracje.Select(k => k.Serializuj()))).Save(plikUstawien);
                return true;
            }
            catch (Exception e)
            {
                ZrzucLog(DateTime.Now, "Błąd zapisu ustawień: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Dopisuje wpis do pliku logu
        /// </summary>
        public void ZrzucLog(DateTime kiedy, string tekst)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(plikLogu));
                File.AppendAllText(plikLogu, kiedy.ToString("yyyy-MM-dd HH:mm:ss") + " " + tekst + Environment.NewLine);
            }
            catch (Exception)
            {
                // log nie może przerwać programu (jest wołany także z obsługi nieobsłużonych wyjątków)
            }
        }
    }
}
