// Stand-in for the commercial DevExpress WinForms suite (not served by any registry): the shared
// DevExpress.Utils types (appearance, enums, display format), the look-and-feel object and the
// DevExpress.Printing namespace, built on plain WinForms and System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum WordWrap { Default, Wrap, NoWrap }

    public enum FormatType { None, Numeric, DateTime }

    /// <summary>How a grid column shows its values: a .NET format string applied to the cell value.</summary>
    public class FormatInfo
    {
        internal Action Zmieniono;
        FormatType typ;
        string wzor = "";

        public FormatType FormatType { get => typ; set { typ = value; Zmieniono?.Invoke(); } }
        public string FormatString { get => wzor; set { wzor = value ?? ""; Zmieniono?.Invoke(); } }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        internal Action Zmieniono;
        WordWrap zawijanie;
        public WordWrap WordWrap { get => zawijanie; set { zawijanie = value; Zmieniono?.Invoke(); } }
    }

    /// <summary>
    /// Colours and font of one painted element. Every change notifies the owning control, which
    /// copies the values that were set (non-empty colour, non-null font) onto its WinForms styles.
    /// </summary>
    public class AppearanceObject
    {
        internal Action Zmieniono;
        Color tlo, tlo2, ramka, tekst;
        Font czcionka;
        LinearGradientMode gradient;

        public AppearanceObject()
        {
            TextOptions.Zmieniono = () => Zmieniono?.Invoke();
        }

        public Color BackColor { get => tlo; set { tlo = value; Zmieniono?.Invoke(); } }
        public Color BackColor2 { get => tlo2; set { tlo2 = value; Zmieniono?.Invoke(); } }
        public Color BorderColor { get => ramka; set { ramka = value; Zmieniono?.Invoke(); } }
        public Color ForeColor { get => tekst; set { tekst = value; Zmieniono?.Invoke(); } }
        public Font Font { get => czcionka; set { czcionka = value; Zmieniono?.Invoke(); } }
        public LinearGradientMode GradientMode { get => gradient; set { gradient = value; Zmieniono?.Invoke(); } }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        /// <summary>Fills r with BackColor, or with a BackColor→BackColor2 gradient when both are set.</summary>
        internal void WypelnijTlo(Graphics g, Rectangle r)
        {
            if (tlo.IsEmpty || r.Width <= 0 || r.Height <= 0)
                return;
            if (tlo2.IsEmpty || tlo2 == tlo)
                using (var b = new SolidBrush(tlo)) g.FillRectangle(b, r);
            else
                using (var b = new LinearGradientBrush(r, tlo, tlo2, gradient)) g.FillRectangle(b, r);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Office2003, Skin }

    /// <summary>The look-and-feel settings of a control; the stand-in paints one plain style.</summary>
    public class UserLookAndFeel
    {
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

namespace DevExpress.Printing
{
    /// <summary>
    /// The printer stand-in: a printer is a folder, and every printed page becomes a PNG file in it.
    /// The default printer is the spool folder itself (DRUKARKA_KATALOG, else %TEMP%/drukarka); a
    /// named printer is a subfolder of it.
    /// </summary>
    public static class KolejkaWydruku
    {
        public static string Katalog(string drukarka)
        {
            string katalog = Environment.GetEnvironmentVariable("DRUKARKA_KATALOG");
            if (string.IsNullOrEmpty(katalog))
                katalog = Path.Combine(Path.GetTempPath(), "drukarka");
            if (!string.IsNullOrEmpty(drukarka))
                katalog = Path.Combine(katalog, drukarka);
            Directory.CreateDirectory(katalog);
            return katalog;
        }
    }
}
