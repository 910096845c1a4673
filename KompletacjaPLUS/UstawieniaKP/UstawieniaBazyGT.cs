/*
 * Holds the database connection string as an IKonfiguracja section named "BazaGT", writing it
 * encoded inside CDATA and decoding it on read.
 */
using System.Xml.Linq;
using adUstawienia;
using adWspolne;
using Extensions = adWspolne.Extensions;

namespace KompletacjaPLUS.UstawieniaKP{
    public class UstawieniaBazyGT : IKonfiguracja{
        public string ConnectionString { get; private set; }

        public string NazwaKorzenia { get { return "BazaGT"; } }

        public bool Deserializuj(XElement node){
            // Requires a ConnectionString child element and reverses the Encode done in
            // Serializuj; whenever it does not throw, it returns true.
            ConnectionString = Extensions.Decode(node.Element("ConnectionString").Value.ToString());

            return true;
        }

        public XElement Serializuj(){
            XElement _BazaGT = new XElement(NazwaKorzenia,
                new XElement("ConnectionString", new XCData( Extensions.Encode(ConnectionString.ToString()))));

            return _BazaGT;
        }

        /// <summary>
        /// Stores the plain string; encoding happens only when Serializuj writes it out.
        /// </summary>
        public void UstawDane(string _ConnectionString){
            ConnectionString = _ConnectionString;
        }
    }
}
