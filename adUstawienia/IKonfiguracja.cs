using System.Xml.Linq;

namespace adUstawienia
{
    /// <summary>
    /// A section of the settings file: the XML element named NazwaKorzenia.
    /// </summary>
    public interface IKonfiguracja
    {
        string NazwaKorzenia { get; }
        bool Deserializuj(XElement node);
        XElement Serializuj();
    }
}
