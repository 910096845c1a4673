using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace adKontrolki
{
    /// <summary>
    /// Ustawienia wspólne kontrolek
    /// </summary>
    public static class Kontrolki
    {
        /// <summary>adres strony pomocy; hasło kontrolki (HasloWiki) jest doklejane na końcu</summary>
        public static string AdresStronyWiki { get; set; } = "";

        /// <summary>otwiera w przeglądarce stronę pomocy dla hasła; bez adresu lub hasła nic nie robi</summary>
        internal static void OtworzWiki(string haslo)
        {
            if (string.IsNullOrEmpty(AdresStronyWiki) || string.IsNullOrEmpty(haslo))
                return;
            try { Process.Start(AdresStronyWiki + Uri.EscapeDataString(haslo)); }
            catch (Exception) { }
        }
    }

    /// <summary>zestaw kolorów paska tytułu grupy</summary>
    public enum ZestawKolorow
    {
        Niebieski
    }

    /// <summary>
    /// Grupa z tytułem i obrazkiem na pasku. Pasek można zwinąć (ZwinRozwin: klik na pasku zwija
    /// i rozwija; Zwiniety: zostaje sam pasek). F1 otwiera stronę pomocy HasloWiki.
    /// </summary>
    public class adGrupa : DevExpress.XtraEditors.GroupControl
    {
        ZestawKolorow kolor;
        bool zwiniety;
        int wysokoscRozwinieta;

        public adGrupa()
        {
            CaptionKolor = ZestawKolorow.Niebieski;
        }

        /// <summary>kolory paska tytułu; kolory ustawione w AppearanceCaption mają pierwszeństwo</summary>
        public ZestawKolorow CaptionKolor
        {
            get => kolor;
            set
            {
                kolor = value;
                if (AppearanceCaption.Options.UseBackColor)
                    return;
                // Niebieski
                AppearanceCaption.BackColor = Color.SteelBlue;
                AppearanceCaption.BackColor2 = Color.DeepSkyBlue;
                AppearanceCaption.ForeColor = Color.White;
            }
        }

        public string HasloWiki { get; set; } = "";

        /// <summary>klik na pasku tytułu zwija i rozwija grupę</summary>
        public bool ZwinRozwin { get; set; }

        /// <summary>strzałka na pasku wskazuje kierunek odwrotny (dla grup rozwijanych w górę)</summary>
        public bool ZwinOdwrotneIkony { get; set; }

        /// <summary>zwinięta grupa pokazuje tylko pasek tytułu</summary>
        public bool Zwiniety
        {
            get => zwiniety;
            set
            {
                if (zwiniety == value)
                    return;
                zwiniety = value;
                if (zwiniety)
                {
                    wysokoscRozwinieta = Height;
                    foreach (Control c in Controls) c.Visible = false;
                    Height = Padding.Top;
                }
                else
                {
                    foreach (Control c in Controls) c.Visible = true;
                    if (wysokoscRozwinieta > 0) Height = wysokoscRozwinieta;
                }
                Invalidate();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (ZwinRozwin && e.Y < Padding.Top)
                Zwiniety = !Zwiniety;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!ZwinRozwin)
                return;
            // strzałka zwijania po prawej stronie paska
            bool wGore = zwiniety == ZwinOdwrotneIkony;
            int x = Width - 16, y = Padding.Top / 2;
            var p = wGore ? new[] { new Point(x - 5, y + 3), new Point(x + 5, y + 3), new Point(x, y - 3) }
                          : new[] { new Point(x - 5, y - 3), new Point(x + 5, y - 3), new Point(x, y + 3) };
            using (var b = new SolidBrush(AppearanceCaption.ForeColor.IsEmpty ? ForeColor : AppearanceCaption.ForeColor))
                e.Graphics.FillPolygon(b, p);
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
            Kontrolki.OtworzWiki(HasloWiki);
            hevent.Handled = true;
        }
    }

    /// <summary>przycisk z menu rozwijanym (DropDownControl) pod strzałką</summary>
    public class adDropDownButton : DevExpress.XtraEditors.DropDownButton
    {
    }

    /// <summary>zakładki; zmiana strony zgłaszana przez SelectedPageChanged</summary>
    public class adXtraTabControl : DevExpress.XtraTab.XtraTabControl
    {
    }

    /// <summary>
    /// Panel stron ułożonych obok siebie (strony to kontrolki w kolejności dodania); widać jedną
    /// stronę. SlideTo przesuwa do wskazanej strony płynnie, bez blokowania wywołującego.
    /// </summary>
    public class adSliderPanel : Panel
    {
        readonly Timer zegar = new Timer { Interval = 15 };
        int strona;
        float przesuniecie; // pozycja widoku w stronach (0 = pierwsza strona)

        public adSliderPanel()
        {
            zegar.Tick += (s, e) => Krok();
        }

        public void SlideTo(int index)
        {
            strona = Math.Max(0, Math.Min(index, Controls.Count - 1));
            zegar.Start();
        }

        void Krok()
        {
            float cel = strona, roznica = cel - przesuniecie;
            przesuniecie = Math.Abs(roznica) < 0.05f ? cel : przesuniecie + roznica * 0.35f;
            if (przesuniecie == cel)
                zegar.Stop();
            UlozStrony();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Dock = DockStyle.None;
            UlozStrony();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            UlozStrony();
        }

        void UlozStrony()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                Controls[i].SetBounds((int)Math.Round((i - przesuniecie) * ClientSize.Width), 0, ClientSize.Width, ClientSize.Height);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                zegar.Dispose();
            base.Dispose(disposing);
        }
    }
}
