// Stand-in for the commercial DevExpress WinForms suite (not served by any registry): the tree
// list (DevExpress.XtraTreeList) on a plain WinForms TreeView with a column header above it. Each
// node carries one value per column; the first column is drawn at the node's indentation, the
// others at their column positions.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public int Width { get; set; } = 100;
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        public void AddRange(TreeListColumn[] kolumny)
        {
            foreach (var k in kolumny)
                Add(k);
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A tree node holding one value per column of its TreeList; its Text joins them.</summary>
    public class TreeListNode : TreeNode
    {
        internal TreeListNode(object[] wartosci)
            : base(string.Join("  ", wartosci.Select(w => Convert.ToString(w))))
        {
            Wartosci = wartosci;
        }

        internal object[] Wartosci { get; }

        public object GetValue(int kolumna) => kolumna >= 0 && kolumna < Wartosci.Length ? Wartosci[kolumna] : null;
    }
}

namespace DevExpress.XtraTreeList
{
    public class TreeList : UserControl, ISupportInitialize
    {
        readonly TreeView drzewo;
        readonly Panel naglowek;

        public TreeList()
        {
            drzewo = new TreeView { Dock = DockStyle.Fill, DrawMode = TreeViewDrawMode.OwnerDrawText, HideSelection = false, FullRowSelect = true };
            drzewo.DrawNode += Drzewo_DrawNode;
            naglowek = new Panel { Dock = DockStyle.Top, Height = Font.Height + 8 };
            naglowek.Paint += Naglowek_Paint;
            Controls.Add(drzewo);
            Controls.Add(naglowek);
        }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        /// <summary>The root nodes.</summary>
        public TreeNodeCollection Nodes => drzewo.Nodes;

        /// <summary>Adds a node under parentNode (a root node for null); nodeData holds its column values.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var wezel = new TreeListNode(nodeData as object[] ?? new[] { nodeData });
            (parentNode == null ? drzewo.Nodes : parentNode.Nodes).Add(wezel);
            return wezel;
        }

        public void ExpandAll() => drzewo.ExpandAll();

        public void BeginInit() => SuspendLayout();
        public void EndInit()
        {
            ResumeLayout(true);
            naglowek.Invalidate();
        }

        /// <summary>Visible columns in display order with their left edge and width.</summary>
        (int indeks, int x, int szer)[] Uklad()
        {
            int x = 0;
            return Columns.Select((k, i) => (k, i)).Where(p => p.k.Visible).OrderBy(p => p.k.VisibleIndex)
                .Select(p => { var r = (p.i, x, p.k.Width); x += p.k.Width; return r; }).ToArray();
        }

        void Naglowek_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            foreach (var (i, x, szer) in Uklad())
            {
                var r = new Rectangle(x, 0, szer, naglowek.Height - 1);
                TextRenderer.DrawText(e.Graphics, Columns[i].Caption, Font, r, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                e.Graphics.DrawLine(SystemPens.ControlDark, r.Right - 1, 0, r.Right - 1, r.Bottom);
            }
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, naglowek.Height - 1, naglowek.Width, naglowek.Height - 1);
        }

        void Drzewo_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            var uklad = Uklad();
            if (!(e.Node is TreeListNode wezel) || uklad.Length == 0)
            {
                e.DrawDefault = true;
                return;
            }
            bool wybrany = (e.State & TreeNodeStates.Selected) != 0;
            var wiersz = new Rectangle(e.Bounds.X, e.Bounds.Y, drzewo.ClientSize.Width - e.Bounds.X, e.Bounds.Height);
            e.Graphics.FillRectangle(wybrany ? SystemBrushes.Highlight : new SolidBrush(drzewo.BackColor), wiersz);
            Color kolor = wybrany ? SystemColors.HighlightText : drzewo.ForeColor;
            foreach (var (i, x, szer) in uklad)
            {
                // The first column starts at the node's indentation and ends where the column ends.
                int lewa = x == 0 ? e.Bounds.X : x;
                var r = new Rectangle(lewa, e.Bounds.Y, x + szer - lewa, e.Bounds.Height);
                if (r.Width > 0)
                    TextRenderer.DrawText(e.Graphics, Convert.ToString(wezel.GetValue(i)), drzewo.Font, r, kolor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
