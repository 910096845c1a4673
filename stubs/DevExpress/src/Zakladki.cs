// Stand-in for the commercial DevExpress WinForms suite (not served by any registry): the tab
// control (DevExpress.XtraTab) on a plain WinForms TabControl.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    /// <summary>A TabControl of XtraTabPages that reports a page change with the previous and the new page.</summary>
    public class XtraTabControl : TabControl
    {
        XtraTabPage poprzednia;

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set => SelectedTab = value;
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var biezaca = SelectedTabPage;
            var poprz = poprzednia;
            poprzednia = biezaca;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(poprz, biezaca));
        }
    }
}
