namespace KompletacjaPLUS.Interfejs
{
    partial class F_Kaskadowy
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.adSliderPanel1 = new adKontrolki.adSliderPanel();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.adXtraTabControl1 = new adKontrolki.adXtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.adGrupa1 = new adKontrolki.adGrupa();
            this.adGrupa2 = new adKontrolki.adGrupa();
            this.adGrupa3 = new adKontrolki.adGrupa();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.f_jm = new adKontrolki.GridScheme.adLabel();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.f_rozbij = new adKontrolki.Layout.adPoleCheckBox();
            this.f_rozbijIlosc = new adKontrolki.Layout.adPoleNumeric();
            this.f_tree = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.f_wykonaj = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new DevExpress.XtraEditors.SimpleButton();
            this.f_symbol2 = new adKontrolki.Layout.adPoleText2();
            this.f_nazwa2 = new adKontrolki.Layout.adPoleText2();
            this.f_rodzaj = new adKontrolki.Layout.adPoleList();
            this.f_ilosc = new adKontrolki.Layout.adPoleNumeric();
            this.f_magazyn1 = new adKontrolki.Layout.adPoleList();
            this.f_magazyn2 = new adKontrolki.Layout.adPoleList();
            this.f_poziomyCen2 = new adKontrolki.Layout.adPoleList();
            this.f_kategoriaRW = new adKontrolki.Layout.adPoleList();
            this.f_kategoriaPW = new adKontrolki.Layout.adPoleList();
            this.f_zKodemDostaw = new adKontrolki.Layout.adPoleCheckBox();
            this.f_kodDostawy = new adKontrolki.Layout.adPoleText2();
            this.f_uslugi = new adKontrolki.Layout.adPoleCheckBox();
            this.f_zapasy = new adKontrolki.Layout.adPoleCheckBox();
            this.f_pokazDokumenty = new adKontrolki.Layout.adPoleCheckBox();
            this.f_uwagi2 = new adKontrolki.Layout.adPoleText2();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.adXtraTabControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.adGrupa1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.adGrupa2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.adGrupa3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.f_tree)).BeginInit();
            this.adSliderPanel1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.adXtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            this.adGrupa1.SuspendLayout();
            this.adGrupa2.SuspendLayout();
            this.adGrupa3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // adSliderPanel1
            // 
            this.adSliderPanel1.Controls.Add(this.tabPage1);
            this.adSliderPanel1.Controls.Add(this.tabPage2);
            this.adSliderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adSliderPanel1.Name = "adSliderPanel1";
            this.adSliderPanel1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tableLayoutPanel1);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "Parametry";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.adXtraTabControl1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            // 
            // adXtraTabControl1
            // 
            this.adXtraTabControl1.Controls.Add(this.xtraTabPage1);
            this.adXtraTabControl1.Controls.Add(this.xtraTabPage2);
            this.adXtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adXtraTabControl1.Name = "adXtraTabControl1";
            this.adXtraTabControl1.TabIndex = 0;
            this.adXtraTabControl1.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.adXtraTabControl1_SelectedPageChanged);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.adGrupa1);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Text = "Parametry montażu";
            // 
            // adGrupa1
            // 
            this.adGrupa1.Controls.Add(this.tableLayoutPanel3);
            this.adGrupa1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adGrupa1.Margin = new System.Windows.Forms.Padding(0);
            this.adGrupa1.Name = "adGrupa1";
            this.adGrupa1.Text = "Montaż kaskadowy";
            this.adGrupa1.Zwiniety = false;
            this.adGrupa1.ZwinOdwrotneIkony = false;
            this.adGrupa1.ZwinRozwin = false;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel3.Controls.Add(this.f_symbol2, 0, 0);
            this.tableLayoutPanel3.SetColumnSpan(this.f_symbol2, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_nazwa2, 0, 1);
            this.tableLayoutPanel3.SetColumnSpan(this.f_nazwa2, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_rodzaj, 0, 2);
            this.tableLayoutPanel3.SetColumnSpan(this.f_rodzaj, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_ilosc, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.f_jm, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel6, 0, 4);
            this.tableLayoutPanel3.SetColumnSpan(this.tableLayoutPanel6, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_magazyn1, 0, 5);
            this.tableLayoutPanel3.SetColumnSpan(this.f_magazyn1, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_magazyn2, 0, 6);
            this.tableLayoutPanel3.SetColumnSpan(this.f_magazyn2, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_poziomyCen2, 0, 7);
            this.tableLayoutPanel3.SetColumnSpan(this.f_poziomyCen2, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_kategoriaRW, 0, 8);
            this.tableLayoutPanel3.SetColumnSpan(this.f_kategoriaRW, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_kategoriaPW, 0, 9);
            this.tableLayoutPanel3.SetColumnSpan(this.f_kategoriaPW, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_zKodemDostaw, 0, 10);
            this.tableLayoutPanel3.SetColumnSpan(this.f_zKodemDostaw, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_kodDostawy, 0, 11);
            this.tableLayoutPanel3.SetColumnSpan(this.f_kodDostawy, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_uslugi, 0, 12);
            this.tableLayoutPanel3.SetColumnSpan(this.f_uslugi, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_zapasy, 0, 13);
            this.tableLayoutPanel3.SetColumnSpan(this.f_zapasy, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_pokazDokumenty, 0, 14);
            this.tableLayoutPanel3.SetColumnSpan(this.f_pokazDokumenty, 2);
            this.tableLayoutPanel3.Controls.Add(this.f_uwagi2, 0, 15);
            this.tableLayoutPanel3.SetColumnSpan(this.f_uwagi2, 2);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 17;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // f_symbol2
            // 
            this.f_symbol2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_symbol2.Name = "f_symbol2";
            this.f_symbol2.Napis = "Symbol kompletu";
            this.f_symbol2.SzerokoscNapisu = 180;
            this.f_symbol2.TabIndex = 0;
            this.f_symbol2.ReadOnly = true;
            // 
            // f_nazwa2
            // 
            this.f_nazwa2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_nazwa2.Name = "f_nazwa2";
            this.f_nazwa2.Napis = "Nazwa kompletu";
            this.f_nazwa2.SzerokoscNapisu = 180;
            this.f_nazwa2.TabIndex = 1;
            this.f_nazwa2.ReadOnly = true;
            // 
            // f_rodzaj
            // 
            this.f_rodzaj.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_rodzaj.Name = "f_rodzaj";
            this.f_rodzaj.Napis = "Rodzaj montażu";
            this.f_rodzaj.SzerokoscNapisu = 180;
            this.f_rodzaj.TabIndex = 2;
            // 
            // f_ilosc
            // 
            this.f_ilosc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_ilosc.Name = "f_ilosc";
            this.f_ilosc.Napis = "Ilość";
            this.f_ilosc.SzerokoscNapisu = 180;
            this.f_ilosc.TabIndex = 3;
            this.f_ilosc.ValueControl.DecimalPlaces = 3;
            this.f_ilosc.ValueControl.ValueChanged += new System.EventHandler(this.f_ilosc_ValueControl_ValueChanged);
            // 
            // f_magazyn1
            // 
            this.f_magazyn1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_magazyn1.Name = "f_magazyn1";
            this.f_magazyn1.Napis = "Magazyn docelowy";
            this.f_magazyn1.SzerokoscNapisu = 180;
            this.f_magazyn1.TabIndex = 5;
            this.f_magazyn1.ValueControl.SelectedIndexChanged += new System.EventHandler(this.f_magazyn1_ValueControl_SelectedIndexChanged);
            // 
            // f_magazyn2
            // 
            this.f_magazyn2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_magazyn2.Name = "f_magazyn2";
            this.f_magazyn2.Napis = "Magazyn składników";
            this.f_magazyn2.SzerokoscNapisu = 180;
            this.f_magazyn2.TabIndex = 6;
            // 
            // f_poziomyCen2
            // 
            this.f_poziomyCen2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_poziomyCen2.Name = "f_poziomyCen2";
            this.f_poziomyCen2.Napis = "Poziom ceny";
            this.f_poziomyCen2.SzerokoscNapisu = 180;
            this.f_poziomyCen2.TabIndex = 7;
            this.f_poziomyCen2.ValueControl.SelectedIndexChanged += new System.EventHandler(this.f_poziomyCen2_ValueControl_SelectedIndexChanged);
            // 
            // f_kategoriaRW
            // 
            this.f_kategoriaRW.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_kategoriaRW.Name = "f_kategoriaRW";
            this.f_kategoriaRW.Napis = "Kategoria RW";
            this.f_kategoriaRW.SzerokoscNapisu = 180;
            this.f_kategoriaRW.TabIndex = 8;
            // 
            // f_kategoriaPW
            // 
            this.f_kategoriaPW.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_kategoriaPW.Name = "f_kategoriaPW";
            this.f_kategoriaPW.Napis = "Kategoria PW";
            this.f_kategoriaPW.SzerokoscNapisu = 180;
            this.f_kategoriaPW.TabIndex = 9;
            // 
            // f_zKodemDostaw
            // 
            this.f_zKodemDostaw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_zKodemDostaw.Name = "f_zKodemDostaw";
            this.f_zKodemDostaw.Napis = "Z kodem dostawy";
            this.f_zKodemDostaw.SzerokoscNapisu = 180;
            this.f_zKodemDostaw.TabIndex = 10;
            this.f_zKodemDostaw.ValueControl.EditValueChanged += new System.EventHandler(this.f_zKodemDostaw_ValueControl_EditValueChanged);
            // 
            // f_kodDostawy
            // 
            this.f_kodDostawy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_kodDostawy.Name = "f_kodDostawy";
            this.f_kodDostawy.Napis = "Kod dostawy";
            this.f_kodDostawy.SzerokoscNapisu = 180;
            this.f_kodDostawy.TabIndex = 11;
            this.f_kodDostawy.Enabled = false;
            // 
            // f_uslugi
            // 
            this.f_uslugi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_uslugi.Name = "f_uslugi";
            this.f_uslugi.Napis = "Wliczaj usługi";
            this.f_uslugi.SzerokoscNapisu = 180;
            this.f_uslugi.TabIndex = 12;
            // 
            // f_zapasy
            // 
            this.f_zapasy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_zapasy.Name = "f_zapasy";
            this.f_zapasy.Napis = "Użyj zapasów półproduktów";
            this.f_zapasy.SzerokoscNapisu = 180;
            this.f_zapasy.TabIndex = 13;
            // 
            // f_pokazDokumenty
            // 
            this.f_pokazDokumenty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_pokazDokumenty.Name = "f_pokazDokumenty";
            this.f_pokazDokumenty.Napis = "Pokaż dokumenty";
            this.f_pokazDokumenty.SzerokoscNapisu = 180;
            this.f_pokazDokumenty.TabIndex = 14;
            // 
            // f_uwagi2
            // 
            this.f_uwagi2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_uwagi2.Name = "f_uwagi2";
            this.f_uwagi2.Napis = "Uwagi do montażu";
            this.f_uwagi2.SzerokoscNapisu = 180;
            this.f_uwagi2.TabIndex = 15;
            // 
            // f_jm
            // 
            this.f_jm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_jm.Name = "f_jm";
            this.f_jm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 2;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel6.Controls.Add(this.f_rozbij, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.f_rozbijIlosc, 1, 0);
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // f_rozbij
            // 
            this.f_rozbij.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_rozbij.Name = "f_rozbij";
            this.f_rozbij.Napis = "Rozbij na partie";
            this.f_rozbij.SzerokoscNapisu = 180;
            this.f_rozbij.ValueControl.CheckStateChanged += new System.EventHandler(this.adPoleCheckBox1_ValueControl_CheckStateChanged);
            // 
            // f_rozbijIlosc
            // 
            this.f_rozbijIlosc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_rozbijIlosc.Name = "f_rozbijIlosc";
            this.f_rozbijIlosc.Napis = "Ilość w partii";
            this.f_rozbijIlosc.SzerokoscNapisu = 100;
            this.f_rozbijIlosc.Enabled = false;
            this.f_rozbijIlosc.ValueControl.DecimalPlaces = 3;
            this.f_rozbijIlosc.ValueControl.Minimum = new decimal(1);
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.adGrupa2);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Text = "Drzewo kompletu";
            // 
            // adGrupa2
            // 
            this.adGrupa2.Controls.Add(this.f_tree);
            this.adGrupa2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adGrupa2.Margin = new System.Windows.Forms.Padding(0);
            this.adGrupa2.Name = "adGrupa2";
            this.adGrupa2.Text = "Składniki kompletu";
            this.adGrupa2.Zwiniety = false;
            this.adGrupa2.ZwinOdwrotneIkony = false;
            this.adGrupa2.ZwinRozwin = false;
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
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 160;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "Nazwa";
            this.treeListColumn2.FieldName = "Nazwa";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 1;
            this.treeListColumn2.Width = 250;
            // 
            // treeListColumn3
            // 
            this.treeListColumn3.Caption = "Ilość";
            this.treeListColumn3.FieldName = "Ilość";
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.Visible = true;
            this.treeListColumn3.VisibleIndex = 2;
            this.treeListColumn3.Width = 80;
            // 
            // treeListColumn4
            // 
            this.treeListColumn4.Caption = "Jm";
            this.treeListColumn4.FieldName = "Jm";
            this.treeListColumn4.Name = "treeListColumn4";
            this.treeListColumn4.Visible = true;
            this.treeListColumn4.VisibleIndex = 3;
            this.treeListColumn4.Width = 60;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel4.Controls.Add(this.f_wykonaj, 1, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // f_wykonaj
            // 
            this.f_wykonaj.Dock = System.Windows.Forms.DockStyle.Fill;
            this.f_wykonaj.Enabled = false;
            this.f_wykonaj.Name = "f_wykonaj";
            this.f_wykonaj.TabIndex = 1;
            this.f_wykonaj.Text = "Wykonaj";
            this.f_wykonaj.Click += new System.EventHandler(this.f_wykonaj_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tableLayoutPanel2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "Przebieg";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.adGrupa3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel5, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            // 
            // adGrupa3
            // 
            this.adGrupa3.Controls.Add(this.listBox1);
            this.adGrupa3.Enabled = false;
            this.adGrupa3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adGrupa3.Margin = new System.Windows.Forms.Padding(0);
            this.adGrupa3.Name = "adGrupa3";
            this.adGrupa3.Text = "Przebieg montażu";
            this.adGrupa3.Zwiniety = false;
            this.adGrupa3.ZwinOdwrotneIkony = false;
            this.adGrupa3.ZwinRozwin = false;
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.IntegralHeight = false;
            this.listBox1.Name = "listBox1";
            this.listBox1.TabIndex = 0;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 2;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.Name = "button1";
            this.button1.TabIndex = 1;
            this.button1.Text = "Wstecz";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // F_Kaskadowy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 600);
            this.Controls.Add(this.adSliderPanel1);
            this.MinimumSize = new System.Drawing.Size(560, 560);
            this.Name = "F_Kaskadowy";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Montaż kaskadowy";
            this.Shown += new System.EventHandler(this.F_Kaskadowy_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.adXtraTabControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.adGrupa1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.adGrupa2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.adGrupa3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.f_tree)).EndInit();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.adGrupa3.ResumeLayout(false);
            this.adGrupa2.ResumeLayout(false);
            this.adGrupa1.ResumeLayout(false);
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.adXtraTabControl1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.adSliderPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
