// Stand-in for the maker's licence key service (adLicencja): the real service reads and checks signed keys,
// which cannot be had here. This one knows no key format at all, so Wczytaj refuses every key with a message;
// no key is made or accepted anywhere.
using System;

namespace adLicencja
{
    public enum RodzajPosiadanejLicencji
    {
        Brak = 0,
        AsystentKP = 1,
        Demo = 2
    }

    public class Licencja
    {
        public int Id { get; set; }
        public string Klucz { get; set; }

        public string NIP { get; protected set; }
        public RodzajPosiadanejLicencji Rodzaj { get; protected set; }
        public DateTime DataWygasniecia { get; protected set; }
        public int OpiekunId { get; protected set; }

        /// <summary>
        /// Checks the key and fills NIP, Rodzaj, DataWygasniecia and OpiekunId. The key service is not
        /// available here, so every key is refused and the fields stay empty.
        /// </summary>
        public bool Wczytaj(out string err, string klucz)
        {
            NIP = "";
            Rodzaj = RodzajPosiadanejLicencji.Brak;
            DataWygasniecia = DateTime.MinValue;
            OpiekunId = -1;

            err = string.IsNullOrWhiteSpace(klucz)
                ? "Nie podano klucza licencyjnego."
                : "Klucz licencyjny nie został rozpoznany przez usługę licencji.";
            return false;
        }
    }
}
