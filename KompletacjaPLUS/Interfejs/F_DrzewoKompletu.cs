/*
 * Shows a read-only tree of a kit. PopUp loads the goods by id from Program.BazaGT and fills the
 * tree before the dialog appears. DodajSkladniki adds a node through DodajWezel and then recurses
 * into every entry of Skladniki. Each node keeps its ITowarERP in Tag. The quantity column is
 * converted to the unit chosen by Jm.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace KompletacjaPLUS.Interfejs
{
    /// <summary>
    /// Kit tree: the kit and all its components (the components of sub-kits too), each with its quantity
    /// per one parent item, read from the ERP database. The columns are as in the tree tab of F_Kaskadowy.
    /// </summary>
    public partial class F_DrzewoKompletu : Form
    {
        protected DevExpress.XtraTreeList.TreeList f_tree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        private DevExpress.XtraEditors.SimpleButton f_zamknij;

        public F_DrzewoKompletu()
        {
            InitializeComponent();
        }

        public static DialogResult PopUp(int towarId)
        {
            ITowarERP towar;
            string blad;
            // A failed read or a null result shows the error and returns Abort, and no form is
            // created.
            if (!Program.BazaGT.Towary.PobierzTowar(out towar, out blad, towarId) || towar == null)
            {
                MessageBox.Show("Nie udało się wczytać towaru. " + blad, "Drzewo kompletu", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DialogResult.Abort;
            }
            using (F_DrzewoKompletu f = new F_DrzewoKompletu())
            {
                f.Text = "Drzewo kompletu: " + towar.Symbol + " - " + towar.Nazwa;
                // The root has no parent, so it is shown with quantity 1 and no conversion.
                f.DodajSkladniki(towar, null, 1m, null);
                f.f_tree.ExpandAll();
                return f.ShowDialog();
            }
        }

        /// <summary>
        /// Adds the node of the goods and, by recursion, its components. A component's quantity is in its own unit:
        /// Ilosc / kit ratio × component ratio, as in F_Kaskadowy.
        /// </summary>
        private void DodajSkladniki(ITowarERP towar, ITowarERP nadrzedny, decimal ilosc, TreeListNode rodzic)
        {
            // Worked example: a kit ratio of 2, a component Ilosc of 6 and a component ratio of 1
            // give 6 / 2 × 1 = 3. The parent's own quantity is not multiplied in, so each level
            // stays per one parent item.
            TreeListNode wezel = DodajWezel(towar, nadrzedny == null ? ilosc : ilosc / nadrzedny.PrzelicznikJm * towar.PrzelicznikJm, Jm(towar), rodzic);
            foreach (ISkladnikERP s in towar.Skladniki)
                DodajSkladniki(s.SkladnikKompletu, towar, s.Ilosc, wezel);
        }

        protected TreeListNode DodajWezel(ITowarERP towar, decimal ilosc, string jm, TreeListNode rodzic)
        {
            // The cell values follow the column order Symbol, Nazwa, Ilość, Jm, and the quantity
            // has three decimals, so 2.5 is shown as 2.500 in the current culture.
            TreeListNode wezel = f_tree.AppendNode(new string[] { towar.Symbol, towar.Nazwa, ilosc.ToString("0.000"), jm }, rodzic);
            wezel.Tag = towar;
            return wezel;
        }

        /// <summary>The unit of a quantity: the basic one when the ratio is 1, otherwise the additional one.</summary>
        internal static string Jm(ITowarERP towar)
        {
            // A ratio of 1 gives Jm, and any other ratio, for example 2, gives JmPrzelicznika.
            return towar.PrzelicznikJm == 1 ? towar.Jm : towar.JmPrzelicznika;
        }

        private void f_zamknij_Click(object sender, EventArgs e)
        {
            // Closing a modal form whose DialogResult is None sets it to Cancel, which PopUp then
            // returns.
            Close();
        }

        private void InitializeComponent()
        {
            this.f_tree = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.f_zamknij = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.f_tree)).BeginInit();
            this.SuspendLayout();
            // 
            // f_tree
            // 
            this.f_tree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2,
            this.treeListColumn3,
            this.treeListColumn4});
            this.f_tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_tree.Name = "f_tree";
            this.f_tree.TabIndex = 0;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Symbol";
            this.treeListColumn1.FieldName = "Symbol";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 200;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "Nazwa";
            this.treeListColumn2.FieldName = "Nazwa";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.VisibleIndex = 1;
            this.treeListColumn2.Width = 300;
            // 
            // treeListColumn3
            // 
            this.treeListColumn3.Caption = "Ilość";
            this.treeListColumn3.FieldName = "Ilość";
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.VisibleIndex = 2;
            this.treeListColumn3.Width = 80;
            // 
            // treeListColumn4
            // 
            this.treeListColumn4.Caption = "Jm";
            this.treeListColumn4.FieldName = "Jm";
            this.treeListColumn4.Name = "treeListColumn4";
            this.treeListColumn4.VisibleIndex = 3;
            this.treeListColumn4.Width = 60;
            // 
            // f_zamknij
            // 
            this.f_zamknij.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.f_zamknij.Name = "f_zamknij";
            this.f_zamknij.Size = new System.Drawing.Size(660, 30);
            this.f_zamknij.TabIndex = 1;
            this.f_zamknij.Text = "Zamknij";
            this.f_zamknij.Click += new System.EventHandler(this.f_zamknij_Click);
            // 
            // F_DrzewoKompletu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(660, 420);
            this.Controls.Add(this.f_tree);
            this.Controls.Add(this.f_zamknij);
            this.Name = "F_DrzewoKompletu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Drzewo kompletu";
            ((System.ComponentModel.ISupportInitialize)(this.f_tree)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
