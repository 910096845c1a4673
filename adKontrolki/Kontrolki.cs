using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace adKontrolki
{
    /// <summary>
    /// Settings shared by the controls.
    /// </summary>
    public static class Kontrolki
    {
        /// <summary>The help page address. The control's keyword (HasloWiki) is appended to it.</summary>
        public static string AdresStronyWiki { get; set; } = "";

        /// <summary>Opens the keyword's help page in the browser. With no address or keyword it does nothing.</summary>
        internal static void OtworzWiki(string haslo)
        {
            if (string.IsNullOrEmpty(AdresStronyWiki) || string.IsNullOrEmpty(haslo))
                return;
            try { Process.Start(AdresStronyWiki + Uri.EscapeDataString(haslo)); }
            catch (Exception) { }
        }
    }

    /// <summary>A colour set for a group's title bar.</summary>
    public enum ZestawKolorow
    {
        Niebieski
    }

    /// <summary>
    /// A group with a title and an image on its bar. The group can be collapsed to the bar (ZwinRozwin: a click
    /// on the bar collapses and expands it; Zwiniety: only the bar is left). F1 opens the HasloWiki help page.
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

        /// <summary>The title bar colours. Colours set in AppearanceCaption take precedence.</summary>
        public ZestawKolorow CaptionKolor
        {
            get => kolor;
            set
            {
                kolor = value;
                if (AppearanceCaption.Options.UseBackColor)
                    return;
                // The Niebieski colours.
                AppearanceCaption.BackColor = Color.SteelBlue;
                AppearanceCaption.BackColor2 = Color.DeepSkyBlue;
                AppearanceCaption.ForeColor = Color.White;
            }
        }

        public string HasloWiki { get; set; } = "";

        /// <summary>A click on the title bar collapses and expands the group.</summary>
        public bool ZwinRozwin { get; set; }

        /// <summary>The arrow on the bar points the opposite way (for groups that expand upwards).</summary>
        public bool ZwinOdwrotneIkony { get; set; }

        /// <summary>A collapsed group shows only its title bar.</summary>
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
            // The collapse arrow sits on the right side of the bar.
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

    /// <summary>A button with a drop-down menu (DropDownControl) under its arrow.</summary>
    public class adDropDownButton : DevExpress.XtraEditors.DropDownButton
    {
    }

    /// <summary>Tabs. A page change is reported through SelectedPageChanged.</summary>
    public class adXtraTabControl : DevExpress.XtraTab.XtraTabControl
    {
    }

    /// <summary>
    /// A panel of pages laid side by side (the pages are its controls, in the order added), with one page
    /// visible. SlideTo slides smoothly to the given page without blocking the caller.
    /// </summary>
    public class adSliderPanel : Panel
    {
        readonly Timer zegar = new Timer { Interval = 15 };
        int strona;
        float przesuniecie; // view position in pages (0 = the first page)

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
