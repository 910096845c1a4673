using System.Xml.Linq;

namespace adUstawienia
{
    /// <summary>
    /// Sekcja pliku ustawień: element XML o nazwie NazwaKorzenia
    /// </summary>
    public interface IKonfiguracja
    {
        string NazwaKorzenia { get; }
        bool Deserializuj(XElement node);
        XElement Serializuj();
    }
}
