// Stand-in for the commercial DevExpress WinForms suite (not served by any registry): the tab
// control (DevExpress.XtraTab) on a plain WinForms TabControl.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
    }

    /// <summary>A TabControl of XtraTabPages that reports a change of the page.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPage poprzednia;

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set => SelectedTab = value;
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout(true);

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            poprzednia = SelectedTabPage;
        }

        // Only a change on the live control is reported, not the first page selected while the pages are added.
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var poprz = poprzednia;
            poprzednia = SelectedTabPage;
            if (IsHandleCreated && poprz != poprzednia)
                SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs());
        }
    }
}
