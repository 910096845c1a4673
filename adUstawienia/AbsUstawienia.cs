using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace adUstawienia
{
    /// <summary>
    /// Program settings stored in an XML file (each IKonfiguracja is one section), and the error log next to it.
    /// </summary>
    public class AbsUstawienia
    {
        public string NazwaAplikacji { get; }
        public string Wersja { get; }

        /// <summary>The sections loaded from and saved to the settings file.</summary>
        protected List<IKonfiguracja> Konfiguracje { get; } = new List<IKonfiguracja>();

        readonly string plikUstawien;
        readonly string plikLogu;

        /// <param name="plikUstawien">The settings file name, e.g. startup.xml.</param>
        /// <param name="wProfiluUzytkownika">true for the user's application data folder, false for the program's.</param>
        /// <param name="katalog">The folder of the files. null means the one chosen by wProfiluUzytkownika.</param>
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
        /// Loads the settings file into the sections. Returns true only if every section was in the file and loaded.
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
        /// Saves all the sections to the settings file.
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
        /// Appends an entry to the log file.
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
                // Logging must not stop the program, because it is also called from the unhandled-exception handler.
            }
        }
    }
}
