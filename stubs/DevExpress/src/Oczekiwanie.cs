// Stand-in for the commercial DevExpress WinForms suite (not served by any registry): the splash
// screen manager (DevExpress.XtraSplashScreen) and the wait form (DevExpress.XtraWaitForm) on a
// plain WinForms Form. The wait form is shown without blocking on the calling thread and painted
// at once; calls from other threads are passed to the form's thread.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraWaitForm
{
    /// <summary>A small borderless window with a caption, a description and a running progress bar.</summary>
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
            var pasek = new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 58), Size = new Size(276, 14) };
            Controls.AddRange(new Control[] { tytul, opis, pasek });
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
            Update();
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

        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut)
        {
            CloseForm();
            var f = (Form)Activator.CreateInstance(formType);
            Rectangle obszar = parentForm != null && parentForm.Visible ? parentForm.Bounds : Screen.PrimaryScreen.WorkingArea;
            f.Location = new Point(obszar.X + (obszar.Width - f.Width) / 2, obszar.Y + (obszar.Height - f.Height) / 2);
            Default = new SplashScreenManager(f);
            f.Show();
            f.Update();
        }

        public static void CloseForm() => Default?.CloseWaitForm();

        public void SetWaitFormCaption(string caption) => (forma as DemoWaitForm)?.SetCaption(caption);
        public void SetWaitFormDescription(string description) => (forma as DemoWaitForm)?.SetDescription(description);

        public void CloseWaitForm()
        {
            if (forma.InvokeRequired)
                forma.Invoke((Action)forma.Close);
            else
                forma.Close();
            if (Default == this)
                Default = null;
        }
    }
}
