/*
 * Plain data holders with no logic: the first class carries string fields, grouped by the existing
 * summary comments, plus a list of entries of the second class. Every value, dates and amounts
 * included, is held as a string, and nothing here parses or validates it.
 */
using System.Collections.Generic;

namespace KompletacjaPLUS.Interfejs
{
    public class KartaProdukcyjnaDOK
    {
        /// <summary>
        /// WydrukowaneElementy
        /// </summary>
        public string DataWydruku { get; set; }
        public string PracownikWydruku { get; set; }
        public string Wspolrzedne { get; set; }
        /// <summary>
        /// Zamówienie
        /// </summary>
        public string Termin { get; set; }
        public string NumerZKcaly { get; set; }
        public string Klient1 { get; set; }
        public string Klient2 { get; set; }
        public string Klient3 { get; set; }
        public string Klient4 { get; set; }
        /// <summary>
        /// DoProdukcji
        /// </summary>
        public string ProduktSymbol { get; set; }
        public string ProduktNazwa { get; set; }
        public string ProduktIlość { get; set; }
        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<PozycjaKartaProdukcyjnaDOK> Pozycje { get; set; }
    }
    /// <summary>
    /// One entry of the Pozycje list; its string members have no defaults, so any left unset are
    /// null.
    /// </summary>
    public class PozycjaKartaProdukcyjnaDOK
    {
        public string LP { get; set; }
        public string Nazwa { get; set; }
        public string Symbol { get; set; }
        public string Uwagi { get; set; }
        /// <summary>
        /// Held as text with no numeric check, so any string, empty included, is accepted.
        /// </summary>
        public string Ilosc { get; set; }
        public string Jm { get; set; }
        public string Lokalizacja { get; set; }
    }
}
