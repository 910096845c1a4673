// Stand-in for the commercial DevExpress WinForms suite (not served by any registry): the editors
// (DevExpress.XtraEditors) and the popup menu (DevExpress.Utils.Menu), built on plain WinForms
// Button, CheckBox, Panel and ContextMenuStrip.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption, EventHandler click, Image image)
        {
            Caption = caption;
            Image = image;
            if (click != null)
                Click += click;
        }

        public string Caption { get; set; }
        public Image Image { get; set; }
        public event EventHandler Click;

        internal void Kliknij() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class DXPopupMenu
    {
        public Collection<DXMenuItem> Items { get; } = new Collection<DXMenuItem>();

        /// <summary>Opens the items as a context menu at pozycja (client coordinates of kontrolka).</summary>
        internal void Pokaz(Control kontrolka, Point pozycja)
        {
            var menu = new ContextMenuStrip();
            foreach (DXMenuItem item in Items)
            {
                menu.Items.Add(new ToolStripMenuItem(item.Caption, item.Image, (s, e) => item.Kliknij()));
            }
            menu.Closed += (s, e) => kontrolka.BeginInvoke((Action)menu.Dispose);
            menu.Show(kontrolka, pozycja);
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Only Always is declared here, while the XtraEditors FindMode enum also has Default and
    /// FindClick.
    /// </summary>
    public enum FindMode { Always }

    /// <summary>
    /// A button with an image left of its text. With a DropDownControl it gets an arrow part on
    /// the right: a click there opens the menu, a click on the rest raises Click.
    /// </summary>
    public class SimpleButton : Button
    {
        const int SzerokoscStrzalki = 18;
        DXPopupMenu menu;
        bool klikStrzalki;

        public SimpleButton()
        {
            ImageAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
            Appearance.Zmieniono = ZastosujWyglad;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public DXPopupMenu DropDownControl
        {
            get => menu;
            set
            {
                menu = value;
                Padding = new Padding(Padding.Left, Padding.Top, menu == null ? 0 : SzerokoscStrzalki, Padding.Bottom);
                Invalidate();
            }
        }

        void ZastosujWyglad()
        {
            if (Appearance.Font != null) Font = Appearance.Font;
            if (!Appearance.ForeColor.IsEmpty) ForeColor = Appearance.ForeColor;
            if (!Appearance.BackColor.IsEmpty) BackColor = Appearance.BackColor;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            klikStrzalki = menu != null && e.X >= Width - SzerokoscStrzalki;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (klikStrzalki)
            {
                klikStrzalki = false;
                menu.Pokaz(this, new Point(0, Height));
                return;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (menu == null)
                return;
            int x = Width - SzerokoscStrzalki;
            using (var p = new Pen(SystemColors.ControlDark))
                e.Graphics.DrawLine(p, x, 4, x, Height - 5);
            int sx = x + SzerokoscStrzalki / 2, sy = Height / 2;
            using (var b = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
                e.Graphics.FillPolygon(b, new[] { new Point(sx - 4, sy - 2), new Point(sx + 4, sy - 2), new Point(sx, sy + 2) });
        }
    }

    /// <summary>The shape of a drop-down button: a SimpleButton meant to carry a DropDownControl.</summary>
    public class DropDownButton : SimpleButton
    {
    }

    /// <summary>A check box editor; EditValueChanged follows its Checked state.</summary>
    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
        }

        public RepositoryItemCheckEdit Properties { get; }

        public event EventHandler EditValueChanged;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }

    /// <summary>
    /// A container with a caption bar (gradient of AppearanceCaption, CaptionImage before the
    /// text); the child controls fill the space under the bar.
    /// </summary>
    public class GroupControl : Panel, ISupportInitialize
    {
        Image obrazek;
        Padding marginesObrazka;

        public GroupControl()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            Appearance.Zmieniono = () => { if (Appearance.Font != null) Font = Appearance.Font; if (!Appearance.BackColor.IsEmpty) BackColor = Appearance.BackColor; };
            AppearanceCaption.Zmieniono = UstawPasek;
            UstawPasek();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        /// <summary>
        /// LookAndFeel is kept but never read, and OnPaint draws with fixed system colours and the
        /// Appearance settings. In DevExpress the control's LookAndFeel chooses the skin or style
        /// it is painted with.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public Image CaptionImage { get => obrazek; set { obrazek = value; UstawPasek(); } }
        public Padding CaptionImagePadding { get => marginesObrazka; set { marginesObrazka = value; UstawPasek(); } }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }

        internal int WysokoscPaska
        {
            get
            {
                Font f = AppearanceCaption.Font ?? Font;
                int h = f.Height + 8;
                if (obrazek != null)
                    h = Math.Max(h, obrazek.Height + marginesObrazka.Vertical + 4);
                return h;
            }
        }

        void UstawPasek()
        {
            Padding = new Padding(2, WysokoscPaska, 2, 2);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var pasek = new Rectangle(0, 0, Width, WysokoscPaska);
            if (AppearanceCaption.BackColor.IsEmpty)
                e.Graphics.FillRectangle(SystemBrushes.ControlLight, pasek);
            else
                AppearanceCaption.WypelnijTlo(e.Graphics, pasek);
            int x = 4;
            if (obrazek != null)
            {
                e.Graphics.DrawImage(obrazek, x + marginesObrazka.Left, (pasek.Height - obrazek.Height) / 2 + marginesObrazka.Top - marginesObrazka.Bottom, obrazek.Width, obrazek.Height);
                x += obrazek.Width + marginesObrazka.Horizontal + 4;
            }
            TextRenderer.DrawText(e.Graphics, Text, AppearanceCaption.Font ?? Font, new Rectangle(x, 0, Width - x, pasek.Height),
                AppearanceCaption.ForeColor.IsEmpty ? ForeColor : AppearanceCaption.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            using (var p = new Pen(SystemColors.ControlDark))
                e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
        }

        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout(true);
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a CheckEdit: ReadOnly stops the user toggling it.</summary>
    public class RepositoryItemCheckEdit
    {
        readonly CheckBox wlasciciel;
        internal RepositoryItemCheckEdit(CheckBox wlasciciel) => this.wlasciciel = wlasciciel;

        public bool ReadOnly { get => !wlasciciel.AutoCheck; set => wlasciciel.AutoCheck = !value; }
    }
}
