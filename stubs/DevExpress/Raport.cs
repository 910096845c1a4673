// Stand-in for the commercial DevExpress WinForms suite (not served by any registry): reports
// (DevExpress.XtraReports.UI). XtraReport reads a small XML layout, fills it from its DataSource and
// draws the pages; ReportPrintTool prints them to the printer stand-in (DevExpress.Printing.KolejkaWydruku:
// one PNG file per page in the printer's folder).
//
// The layout text (UTF-8 XML). Lengths are in 1/100 inch; pages are drawn at 100 dpi, so 1 unit = 1 pixel:
//
//   <Raport Nazwa="KartaProdukcyjna" Szerokosc="827" Wysokosc="1169" Margines="40">   (A4 by default)
//     <Pasmo Wysokosc="120">                        a block of fixed height, drawn once, top to bottom
//       <Tekst X="0" Y="0" Szerokosc="747" Wysokosc="30" Rozmiar="16" Pogrubienie="true" Wyrownanie="Srodek"
//              Ramka="true" Czcionka="Arial">Produkt: [ProduktSymbol] [ProduktNazwa]</Tekst>
//     </Pasmo>                                      (X, Y are relative to the band; text wraps in its box)
//     <Lista Dane="Pozycje" WysokoscWiersza="22" Rozmiar="9">   one row per item of a list property;
//       <Kolumna Naglowek="Lp." Szerokosc="40">[LP]</Kolumna>       the header row repeats on every page
//       <Kolumna Naglowek="Ilość" Szerokosc="90" Wyrownanie="Prawo">[Ilosc] [Jm]</Kolumna>
//     </Lista>
//     <Pasmo Wysokosc="60">...</Pasmo>             bands and lists may follow one another in any order
//   </Raport>
//
// [Pole] is replaced by the value of the property Pole of the data object (in a Lista column: of the
// list item first, then of the data object); an unknown name makes the print fail. Wyrownanie is
// Lewo (default), Srodek or Prawo; Rozmiar is in points (default 10); Czcionka defaults to Arial.
// A block or row that does not fit on the page starts a new page. Each data record (a BindingSource
// or list gives several) starts on a new page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport
    {
        XElement uklad;

        public object DataSource { get; set; }

        /// <summary>Loads a report from its layout text (see the top of this file).</summary>
        public static XtraReport FromStream(Stream stream, bool loadState)
        {
            return new XtraReport { uklad = XDocument.Load(stream).Root };
        }

        internal string Nazwa => (string)uklad.Attribute("Nazwa") ?? "raport";

        /// <summary>The data records: each one is printed from a new page.</summary>
        IList Rekordy()
        {
            object zrodlo = DataSource;
            while (zrodlo is BindingSource bs)
                zrodlo = bs.DataSource;
            if (zrodlo is IListSource ls)
                return ls.GetList();
            if (zrodlo is IList l)
                return l;
            return new[] { zrodlo is Type ? null : zrodlo };
        }

        /// <summary>Draws every page of the report.</summary>
        internal List<Bitmap> Strony()
        {
            var strony = new List<Bitmap>();
            foreach (object rekord in Rekordy())
                new Rysownik(uklad, rekord, strony).Rysuj();
            return strony;
        }

        sealed class Rysownik
        {
            readonly XElement uklad;
            readonly object dane;
            readonly List<Bitmap> strony;
            readonly int szerokosc, wysokosc, margines;
            Graphics g;
            int y;

            public Rysownik(XElement uklad, object dane, List<Bitmap> strony)
            {
                this.uklad = uklad;
                this.dane = dane;
                this.strony = strony;
                szerokosc = Liczba(uklad, "Szerokosc", 827);
                wysokosc = Liczba(uklad, "Wysokosc", 1169);
                margines = Liczba(uklad, "Margines", 40);
            }

            public void Rysuj()
            {
                NowaStrona();
                foreach (XElement e in uklad.Elements())
                {
                    if (e.Name == "Pasmo")
                    {
                        int h = Liczba(e, "Wysokosc", 0);
                        Miejsce(h);
                        foreach (XElement t in e.Elements("Tekst"))
                            Tekst(t, Wstaw((string)t, dane, null));
                        y += h;
                    }
                    else if (e.Name == "Lista")
                        Lista(e);
                }
                g.Dispose();
            }

            void NowaStrona()
            {
                g?.Dispose();
                var b = new Bitmap(szerokosc, wysokosc);
                b.SetResolution(100, 100);
                strony.Add(b);
                g = Graphics.FromImage(b);
                g.Clear(Color.White);
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                y = margines;
            }

            /// <summary>Starts a new page when h more units do not fit under the current position.</summary>
            bool Miejsce(int h)
            {
                if (y + h <= wysokosc - margines || y == margines)
                    return false;
                NowaStrona();
                return true;
            }

            void Lista(XElement e)
            {
                var kolumny = e.Elements("Kolumna").ToArray();
                int h = Liczba(e, "WysokoscWiersza", 22);
                var elementy = Wartosc(dane, (string)e.Attribute("Dane")) as IEnumerable ?? new object[0];
                Wiersz(kolumny, h, k => (string)k.Attribute("Naglowek"), true);
                foreach (object el in elementy)
                {
                    if (Miejsce(h))
                        Wiersz(kolumny, h, k => (string)k.Attribute("Naglowek"), true);
                    Wiersz(kolumny, h, k => Wstaw((string)k, el, dane), false);
                }
            }

            void Wiersz(XElement[] kolumny, int h, Func<XElement, string> tekst, bool naglowek)
            {
                Miejsce(h);
                int x = margines;
                foreach (XElement k in kolumny)
                {
                    int w = Liczba(k, "Szerokosc", 100);
                    var r = new Rectangle(x, y, w, h);
                    if (naglowek)
                        g.FillRectangle(Brushes.Gainsboro, r);
                    Napis(tekst(k), k.Parent, naglowek, (string)k.Attribute("Wyrownanie"), r);
                    g.DrawRectangle(Pens.Black, r);
                    x += w;
                }
                y += h;
            }

            void Tekst(XElement t, string tekst)
            {
                var r = new Rectangle(margines + Liczba(t, "X", 0), y + Liczba(t, "Y", 0), Liczba(t, "Szerokosc", 100), Liczba(t, "Wysokosc", 20));
                Napis(tekst, t, (bool?)t.Attribute("Pogrubienie") == true, (string)t.Attribute("Wyrownanie"), r);
                if ((bool?)t.Attribute("Ramka") == true)
                    g.DrawRectangle(Pens.Black, r);
            }

            void Napis(string tekst, XElement styl, bool pogrubienie, string wyrownanie, Rectangle r)
            {
                using (var f = new Font((string)styl.Attribute("Czcionka") ?? "Arial", (float?)styl.Attribute("Rozmiar") ?? 10F, pogrubienie ? FontStyle.Bold : FontStyle.Regular))
                using (var sf = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisWord })
                {
                    sf.Alignment = wyrownanie == "Srodek" ? StringAlignment.Center : wyrownanie == "Prawo" ? StringAlignment.Far : StringAlignment.Near;
                    var wnetrze = Rectangle.Inflate(r, -3, -1);
                    g.DrawString(tekst, f, Brushes.Black, wnetrze, sf);
                }
            }

            static int Liczba(XElement e, string atrybut, int domyslna) => (int?)e.Attribute(atrybut) ?? domyslna;
        }

        /// <summary>Replaces each [Pole] by the property value of obiekt, or of zapasowy when obiekt lacks it.</summary>
        static string Wstaw(string wzor, object obiekt, object zapasowy)
        {
            return Regex.Replace(wzor.Trim(), @"\[([^\[\]]+)\]", m =>
            {
                string pole = m.Groups[1].Value;
                object zrodlo = Wlasciwosc(obiekt, pole) != null || zapasowy == null ? obiekt : zapasowy;
                return Convert.ToString(Wartosc(zrodlo, pole));
            });
        }

        static PropertyDescriptor Wlasciwosc(object obiekt, string pole) => obiekt == null ? null : TypeDescriptor.GetProperties(obiekt).Find(pole, false);

        static object Wartosc(object obiekt, string pole)
        {
            if (obiekt == null || pole == null)
                return null;
            var p = Wlasciwosc(obiekt, pole) ?? throw new InvalidOperationException("Raport: nieznane pole [" + pole + "] w " + obiekt.GetType().Name + ".");
            return p.GetValue(obiekt);
        }
    }

    /// <summary>Prints a report to the printer stand-in: each page becomes a PNG file in the printer's folder.</summary>
    public class ReportPrintTool
    {
        static int licznik;
        readonly XtraReport raport;

        public ReportPrintTool(XtraReport report) => raport = report;

        public void Print() => Print(null);

        public void Print(string printerName)
        {
            string katalog = DevExpress.Printing.KolejkaWydruku.Katalog(printerName);
            string znacznik = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + "_" + System.Threading.Interlocked.Increment(ref licznik);
            var strony = raport.Strony();
            for (int i = 0; i < strony.Count; i++)
                using (strony[i])
                    strony[i].Save(Path.Combine(katalog, raport.Nazwa + "_" + znacznik + "_s" + (i + 1) + ".png"), ImageFormat.Png);
        }
    }
}
