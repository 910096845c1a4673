// Stand-in for the commercial DevExpress WinForms suite (not served by any registry): the splash
// screen manager (DevExpress.XtraSplashScreen) and the wait form (DevExpress.XtraWaitForm) on a
// plain WinForms Form. The wait form runs on a thread of its own, so it shows and animates while
// the caller's thread is busy; the manager passes every call to that thread.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraWaitForm
{
    /// <summary>A small window with a caption, a description and a running progress bar.</summary>
    public class DemoWaitForm : Form
    {
        readonly Label tytul, opis;

        public DemoWaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(300, 82);
            BackColor = Color.White;
            tytul = new Label { Text = "Proszę czekać", Font = new Font(Font.FontFamily, 10F, FontStyle.Bold), Location = new Point(12, 8), Size = new Size(276, 22) };
            opis = new Label { Text = "Ładowanie...", Location = new Point(12, 32), Size = new Size(276, 20) };
            Controls.AddRange(new Control[] { tytul, opis });
            DoubleBuffered = true;
            var zegar = new System.Windows.Forms.Timer { Interval = 80, Enabled = true };
            zegar.Tick += (s, e) => { krok = (krok + 1) % 24; Invalidate(Pasek); };
            FormClosed += (s, e) => zegar.Dispose();
        }

        static readonly Rectangle Pasek = new Rectangle(12, 58, 276, 12);
        int krok;

        /// <summary>A block running along the bar shows that work goes on.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, Pasek);
            int szer = Pasek.Width / 4, x = Pasek.X + (Pasek.Width + szer) * krok / 24 - szer;
            var blok = Rectangle.Intersect(new Rectangle(x, Pasek.Y + 2, szer, Pasek.Height - 3), Rectangle.Inflate(Pasek, -2, 0));
            e.Graphics.FillRectangle(SystemBrushes.Highlight, blok);
        }

        public void SetCaption(string caption) => Ustaw(tytul, caption);
        public void SetDescription(string description) => Ustaw(opis, description);

        void Ustaw(Label l, string tekst)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => Ustaw(l, tekst)));
                return;
            }
            l.Text = tekst;
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Shows one wait form at a time; Default is the manager of the form on screen (null when none was shown).</summary>
    public class SplashScreenManager
    {
        readonly Form forma;

        SplashScreenManager(Form forma) => this.forma = forma;

        public static SplashScreenManager Default { get; private set; }

        public bool IsSplashFormVisible => !forma.IsDisposed && forma.Visible;

        public static void ShowForm(Type formType, bool useFadeIn, bool useFadeOut) => ShowForm(null, formType, useFadeIn, useFadeOut);

        /// <summary>
        /// Shows the form on a thread of its own, so it keeps painting while the caller works;
        /// returns once the form is on screen.
        /// </summary>
        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut)
        {
            CloseForm();
            Rectangle obszar = parentForm != null && parentForm.Visible ? parentForm.Bounds : Screen.PrimaryScreen.WorkingArea;
            Form f = null;
            var pokazana = new ManualResetEvent(false);
            var watek = new Thread(() =>
            {
                f = (Form)Activator.CreateInstance(formType);
                f.Location = new Point(obszar.X + (obszar.Width - f.Width) / 2, obszar.Y + (obszar.Height - f.Height) / 2);
                f.Shown += (s, e) => pokazana.Set();
                Application.Run(f);
                pokazana.Set();
            }) { IsBackground = true, Name = "SplashScreenManager" };
            watek.SetApartmentState(ApartmentState.STA);
            watek.Start();
            pokazana.WaitOne();
            Default = new SplashScreenManager(f);
        }

        public static void CloseForm() => Default?.CloseWaitForm();

        public void SetWaitFormCaption(string caption) => (forma as DemoWaitForm)?.SetCaption(caption);
        public void SetWaitFormDescription(string description) => (forma as DemoWaitForm)?.SetDescription(description);

        public void CloseWaitForm()
        {
            if (!forma.IsDisposed)
                forma.Invoke((Action)forma.Close);
            if (Default == this)
                Default = null;
        }
    }
}
