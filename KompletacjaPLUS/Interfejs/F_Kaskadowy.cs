/*
 * A modal dialog for assembling a kit item, built and shown by the static PopUp. PopUp opens the
 * MGT database, loads the kit and the user, and fills the price-level, two warehouse and two
 * category lists, each with a placeholder at index 0. It then preselects entries from the caller's
 * arguments or from per-user PoleUstawienia settings, and shows the form. Selection handlers
 * enable the run button once a quantity, a price level and both warehouses are chosen, and a tab
 * change builds a one-time tree of the kit's components. Waliduj checks the input, and
 * ZapiszUstawienia writes the choices back as per-user settings under fixed names, some of which
 * PopUp reads again next time.
 */
using MontazystaGTv2.Baza.Encje;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using adBazaERP.Encje;
using MontazystaGTv2.Baza;
using adBazaNXv2.Encje;
using adWspolne;

namespace KompletacjaPLUS.Interfejs
{
    public partial class F_Kaskadowy : Form
    {
        /// <summary>
        /// User loaded in PopUp by userId; supplies the warehouses offered in both lists and the Id
        /// that ZapiszUstawienia stores settings under.
        /// </summary>
        IUzytkownikERP user;
        /// <summary>
        /// Database handle opened in PopUp by BazaMGT.Uruchom from the connection string passed to
        /// it.
        /// </summary>
        BazaMGT bazaMGT;
        /// <summary>
        /// Kit item loaded in PopUp by idKompletu; it fills the symbol, name and unit fields and is
        /// the root of the component tree.
        /// </summary>
        ITowarERP tenKomplet;
        private adKontrolki.adSliderPanel adSliderPanel1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private adKontrolki.adXtraTabControl adXtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private adKontrolki.adGrupa adGrupa1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private adKontrolki.Layout.adPoleList f_poziomyCen2;
        private adKontrolki.Layout.adPoleText2 f_nazwa2;
        private adKontrolki.Layout.adPoleText2 f_symbol2;
        private adKontrolki.Layout.adPoleText2 f_uwagi2;
        private adKontrolki.Layout.adPoleCheckBox f_pokazDokumenty;
        private adKontrolki.Layout.adPoleList f_magazyn2;
        private adKontrolki.Layout.adPoleNumeric f_ilosc;
        private adKontrolki.GridScheme.adLabel f_jm;
        private adKontrolki.Layout.adPoleCheckBox f_zKodemDostaw;
        private adKontrolki.Layout.adPoleList f_rodzaj;
        private adKontrolki.Layout.adPoleCheckBox f_uslugi;
        private adKontrolki.Layout.adPoleText2 f_kodDostawy;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private System.Windows.Forms.TabPage tabPage2;
        private adKontrolki.Layout.adPoleList f_magazyn1;
        private adKontrolki.adGrupa adGrupa2;
        private DevExpress.XtraTreeList.TreeList f_tree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private adKontrolki.adGrupa adGrupa3;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Timer timer1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private adKontrolki.Layout.adPoleList f_kategoriaRW;
        private adKontrolki.Layout.adPoleList f_kategoriaPW;
        private adKontrolki.Layout.adPoleCheckBox f_zapasy;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private DevExpress.XtraEditors.SimpleButton f_wykonaj;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private DevExpress.XtraEditors.SimpleButton button1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private adKontrolki.Layout.adPoleNumeric f_rozbijIlosc;
        private adKontrolki.Layout.adPoleCheckBox f_rozbij;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        /// <summary>
        /// Id of the document item passed to PopUp, or 0 when PopUp got no item.
        /// </summary>
        int pozycjaId = 0;
        private System.ComponentModel.IContainer components = null;

        public F_Kaskadowy()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns Abort when the database cannot be opened or the kit or user cannot be loaded,
        /// and otherwise returns the result of the modal dialog. Arguments of 0 for mag1, mag2 or
        /// poziomC leave that list on its placeholder unless a saved setting picks an entry. The
        /// using block disposes the form once ShowDialog returns, so every control must be filled
        /// before that call.
        /// </summary>
        public static DialogResult PopUp(string pelnyCS, int idKompletu, int userId = -1, int mag1 = 0, int mag2 = 0, int poziomC = 0, bool automtyczny = true, IPozycjaDokumentuERP poz = null)
        {
            using (F_Kaskadowy f = new F_Kaskadowy())
            {
                // With a document item given, the quantity starts at that item's stock quantity;
                // otherwise it keeps the designer default.
                if (poz != null)
                {
                    f.pozycjaId = poz.Id;
                    f.f_ilosc.Value = poz.IloscMagazynowa;
                }
                else
                    f.pozycjaId = 0;
                string blad;
                // This failure returns Abort without a message box, unlike the load failure below.
                if(!BazaMGT.Uruchom(out f.bazaMGT, out blad, pelnyCS))
                {
                    return DialogResult.Abort;
                }

                // The || short-circuits, so the user is not loaded when the kit fails to load, and
                // blad then holds the kit's error text.
                if (!Program.BazaGT.Towary.PobierzTowar(out f.tenKomplet, out blad, idKompletu)
                    || !Program.BazaGT.Uzytkownicy.PobierzUzytkownika(out f.user, out blad, userId))
                {
                    MessageBox.Show("Wystąpił błąd podczas montażu. " + blad, "Błąd montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return DialogResult.Abort;
                }

                f.f_symbol2.Value = f.tenKomplet.Symbol;
                f.f_nazwa2.Value = f.tenKomplet.Nazwa;


                PoleUstawienia pinUser;
                // The return value is ignored; pinUser stays null when no saved price level
                // exists, and the loop below then skips it.
                PoleUstawienia.WczytajWgNazwaUzytkownik(out pinUser, Program.BazaGT, "PoziomCen", userId);

                // If PobierzPoziomyCen fails, the list stays empty with no "(wybierz)"
                // placeholder, and the index-0 checks in the handlers then see -1 instead.
                f.f_poziomyCen2.ValueControl.Items.Clear();
                IPoziomCenyERP[] pcen;
                if (Program.BazaGT.PoziomyCen.PobierzPoziomyCen(out pcen, out blad))
                {
                    f.f_poziomyCen2.ValueControl.Items.Add("(wybierz)");
                    f.f_poziomyCen2.ValueControl.SelectedIndex = 0;
                    foreach (var p in pcen)
                    {
                        f.f_poziomyCen2.ValueControl.Items.Add(p);
                        if (pinUser != null)
                        {
                            // Both the saved level and poziomC are checked in each iteration, and
                            // whichever match comes later in list order ends up selected. For
                            // example, if the saved level is the 2nd entry and poziomC is the 4th,
                            // the 4th is selected; if poziomC is the 2nd and the saved level the
                            // 4th, the saved one is selected.
                            if (p.Id == pinUser.Wartosc.NaInt()) f.f_poziomyCen2.ValueControl.SelectedIndex = f.f_poziomyCen2.ValueControl.Items.Count - 1;
                        }
                        if (poziomC != 0)
                        {
                            if (p.Id == poziomC) f.f_poziomyCen2.ValueControl.SelectedIndex = f.f_poziomyCen2.ValueControl.Items.Count - 1;
                        }
                    }
                }

                f.f_magazyn1.ValueControl.Items.Add("(wybierz)");
                f.f_magazyn1.ValueControl.SelectedIndex = 0;
                // Both warehouse lists are filled from the same user warehouses sorted by Symbol,
                // so index positions match between them.
                foreach (var m in f.user.Dostepne_Magazyny.OrderBy(x => x.Symbol))
                {
                    f.f_magazyn1.ValueControl.Items.Add(m);
                    if (mag1 != 0)
                    {
                        if (m.Id == mag1) f.f_magazyn1.ValueControl.SelectedIndex = f.f_magazyn1.ValueControl.Items.Count - 1;
                    }
                }


                f.f_magazyn2.ValueControl.Items.Add("(wybierz)");
                f.f_magazyn2.ValueControl.SelectedIndex = 0;
                foreach (var m in f.user.Dostepne_Magazyny.OrderBy(x => x.Symbol))
                {
                    f.f_magazyn2.ValueControl.Items.Add(m);
                    if (mag2 != 0)
                    {
                        if (m.Id == mag2) f.f_magazyn2.ValueControl.SelectedIndex = f.f_magazyn2.ValueControl.Items.Count - 1;
                    }
                }

                // The unit label shows the base unit when the conversion factor is 1 and the
                // converted unit otherwise, matching the unit that PokazTowar uses for each tree
                // row.
                f.f_jm.Text = f.tenKomplet.PrzelicznikJm == 1 ? f.tenKomplet.Jm : f.tenKomplet.JmPrzelicznika;

                f.f_pokazDokumenty.ValueControl.Checked = automtyczny;

                PoleUstawienia wliczaj;
                // The checkbox changes only when the setting loads and exists; a stored "1" checks
                // it and any other value unchecks it.
                if (PoleUstawienia.WczytajWgNazwaUzytkownik(out wliczaj, Program.BazaGT, "WliczUslugi", userId))
                    if(wliczaj != null)
                        f.f_uslugi.ValueControl.Checked = wliczaj.Wartosc == "1";

                PoleUstawienia kategoriaRW;
                PoleUstawienia kategoriaPW;
                PoleUstawienia.WczytajWgNazwaUzytkownik(out kategoriaRW, Program.BazaGT, "KategoriaRW", userId);
                PoleUstawienia.WczytajWgNazwaUzytkownik(out kategoriaPW, Program.BazaGT, "KategoriaPW", userId);
                // Category lists use "(domyślna)" at index 0; ZapiszUstawienia stores that choice
                // as "0", so a saved 0 matches no category and leaves the placeholder selected.
                f.f_kategoriaRW.ValueControl.Items.Clear();
                f.f_kategoriaPW.ValueControl.Items.Clear();
                IKategoriaERP[] kategorie;
                if (Program.BazaGT.Kategorie.PobierzKategorie(out kategorie, out blad))
                {
                    f.f_kategoriaRW.ValueControl.Items.Add("(domyślna)");
                    f.f_kategoriaRW.ValueControl.SelectedIndex = 0;

                    f.f_kategoriaPW.ValueControl.Items.Add("(domyślna)");
                    f.f_kategoriaPW.ValueControl.SelectedIndex = 0;
                    // Categories are sorted by their display text, and a saved Id selects the
                    // matching entry in each list on its own.
                    foreach (var k in kategorie.OrderBy(x => x.ToString()))
                    {
                        f.f_kategoriaRW.ValueControl.Items.Add(k);
                        if (kategoriaRW != null)
                        {
                            if (k.Id == kategoriaRW.Wartosc.NaInt()) f.f_kategoriaRW.ValueControl.SelectedIndex = f.f_kategoriaRW.ValueControl.Items.Count - 1;
                        }

                        f.f_kategoriaPW.ValueControl.Items.Add(k);
                        if (kategoriaPW != null)
                        {
                            if (k.Id == kategoriaPW.Wartosc.NaInt()) f.f_kategoriaPW.ValueControl.SelectedIndex = f.f_kategoriaPW.ValueControl.Items.Count - 1;
                        }
                    }
                }

                PoleUstawienia zapasyPP = null;
                
                // Same rule as WliczUslugi: only a stored "1" checks the box, and a missing
                // setting leaves the designer default.
                if (PoleUstawienia.WczytajWgNazwaUzytkownik(out zapasyPP, Program.BazaGT, "ZapasyPP", userId))
                    if(zapasyPP != null)
                        f.f_zapasy.ValueControl.Checked = zapasyPP.Wartosc == "1";


                // Proporcjonalny is the only kind offered, so this list has a single fixed choice.
                f.f_rodzaj.ValueControl.Items.Add(RodzajMontazu.Proporcjonalny.ToString());
                f.f_rodzaj.ValueControl.SelectedIndex = 0;
                // For the Nexo ERP the price level is locked, so Waliduj skips its check, and
                // showing documents is forced on. The caption colour is set to black so the locked
                // field still reads normally.
                if (Ustawienia.Handler.RodzajERP == RodzajERP.Nexo)
                {
                    f.f_poziomyCen2.ReadOnly = true;
                    f.f_poziomyCen2.CaptionControl.ForeColor = System.Drawing.Color.Black;

                    f.f_pokazDokumenty.Value = true;
                    f.f_pokazDokumenty.ReadOnly = true;
                }

                // The caller gets the result set by the form's buttons, such as Cancel from
                // f_anuluj_Click.
                return f.ShowDialog();

            }
        }

        List<MontazGT> montaze = null;

        private void F_Kaskadowy_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Repaints the three main lists and the form once, then turns the timer off, so each
        /// enable gives a single tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            f_poziomyCen2.ValueControl.Refresh();
            f_magazyn1.ValueControl.Refresh();
            f_magazyn2.ValueControl.Refresh();
            this.Refresh();
            timer1.Enabled = false;
        }

        private void f_zKodemDostaw_ValueControl_EditValueChanged(object sender, EventArgs e)
        {
            // The delivery-code field is editable only while its checkbox is ticked.
            f_kodDostawy.Enabled = f_zKodemDostaw.Value;
        }

        /// <summary>
        /// Unlike the two handlers below, this one does not test for a non-zero quantity; it only
        /// requires that all three lists are off their placeholder.
        /// </summary>
        private void f_ilosc_ValueControl_ValueChanged(object sender, EventArgs e)
        {
            if (f_poziomyCen2.ValueControl.SelectedIndex != 0
                && f_magazyn1.ValueControl.SelectedIndex != 0
                && f_magazyn2.ValueControl.SelectedIndex != 0)
            {
                f_wykonaj.Enabled = true;
            }
            else
            {
                f_wykonaj.Enabled = false;
            }
        }

        /// <summary>
        /// The run button is enabled only with a non-zero quantity and a real price level and two
        /// real warehouses, each with index not 0.
        /// </summary>
        private void f_poziomyCen2_ValueControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (f_ilosc.Value != 0
                && f_poziomyCen2.ValueControl.SelectedIndex != 0
                && f_magazyn1.ValueControl.SelectedIndex != 0
                && f_magazyn2.ValueControl.SelectedIndex != 0)
            {
                f_wykonaj.Enabled = true;
            }
            else
            {
                f_wykonaj.Enabled = false;
            }
        }

        /// <summary>
        /// Same enabling rule as the price-level handler, run when the source warehouse changes.
        /// </summary>
        private void f_magazyn1_ValueControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (f_ilosc.Value != 0
                && f_poziomyCen2.ValueControl.SelectedIndex != 0
                && f_magazyn1.ValueControl.SelectedIndex != 0
                && f_magazyn2.ValueControl.SelectedIndex != 0)
            {
                f_wykonaj.Enabled = true;
            }
            else
            {
                f_wykonaj.Enabled = false;
            }
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it, and ShowDialog in PopUp returns Cancel.
        /// </summary>
        private void f_anuluj_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Recursively appends k under node rn, then appends each of k's components under the new
        /// node. The quantity column is iloscS × k.PrzelicznikJm ÷ the parent's PrzelicznikJm, with
        /// 1 used for the root, so it shows the amount per one unit of the parent and not a running
        /// total. For example, a component with s.Ilosc 2, its own factor 1 and a parent factor 1
        /// shows "2.000". The product carried down in iloscK is passed on to the children but is
        /// never shown.
        /// </summary>
        private void PokazTowar(ITowarERP k, ITowarERP o, decimal iloscK, decimal iloscS, DevExpress.XtraTreeList.TreeList tl, DevExpress.XtraTreeList.Nodes.TreeListNode rn, bool glowny)
        {
            var nn = tl.AppendNode(new string[] { k.Symbol, k.Nazwa, ((1/(o==null ? 1 : o.PrzelicznikJm))*iloscS*k.PrzelicznikJm).ToString("0.000"), k.PrzelicznikJm == 1 ? k.Jm : k.JmPrzelicznika }, rn);
            // Leaf items and items with components both keep the item in Tag; only the branch with
            // components recurses.
            if (k.Skladniki.Count() == 0)
            {
                nn.Tag = k;
            }
            else
            {
                nn.Tag = k;
                foreach (var s in k.Skladniki)
                {
                    PokazTowar(s.SkladnikKompletu, k, (iloscK / (o==null ? 1 : o.PrzelicznikJm)) * iloscS * k.PrzelicznikJm, s.Ilosc, tl, nn, false);
                }
            }
            // Refresh and ExpandAll run on f_tree after every node, whatever tree was passed in
            // tl.
            f_tree.Refresh();
            f_tree.ExpandAll();
        }

        private void adXtraTabControl1_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // The tree is built only while it is still empty, so later tab changes keep the first
            // build.
            if (f_tree.Nodes.Count == 0)
            {
                // The root is called with no parent and quantities of 1, so its row shows one kit
                // in its display unit.
                PokazTowar(tenKomplet, null, 1, 1, f_tree, null, true);
            }
        }

        /// <summary>
        /// Returns false on the first failed check, after showing a warning and marking that field
        /// in error; a pass clears both error flags. Warehouses are not checked here.
        /// </summary>
        bool Waliduj()
        {
            if(f_ilosc.Value == 0)
            {
                MessageBox.Show("Należy podać ilość", "Brak ilości", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                f_ilosc.Error = true;
                return false;
            }
            f_ilosc.Error = false;
            // A read-only price level, as set for Nexo in PopUp, is not required.
            if (f_poziomyCen2.ReadOnly == false)
            {
                if (f_poziomyCen2.ValueControl.SelectedIndex == 0)
                {
                    MessageBox.Show("Należy wybrać poziom ceny", "Brak poziomu ceny", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    f_poziomyCen2.Error = true;
                    return false;
                }
            }
            f_poziomyCen2.Error = false;
            return true;
        }

        /// <summary>
        /// Each setting follows the same steps: load it by name and user Id, update and save it
        /// when it exists, and otherwise create it with Id 0 and save it. Both warehouse values are
        /// cast to IMagazynERP, so both warehouse lists must be off their placeholder before this
        /// runs.
        /// </summary>
        private void ZapiszUstawienia()
        {
            // The "(wybierz)" placeholder at index 0 is no price level, so nothing is saved for it.
            if (f_poziomyCen2.ValueControl.SelectedItem is IPoziomCenyERP)
            {
                PoleUstawienia p;
                if (PoleUstawienia.WczytajWgNazwaUzytkownik(out p, Program.BazaGT, "PoziomCen", user.Id) && p != null)
                {
                    p.Wartosc = ((IPoziomCenyERP)f_poziomyCen2.ValueControl.SelectedItem).Id.ToString();
                    p.Zapisz();
                }
                else
                {
                    p = new PoleUstawienia(Program.BazaGT)
                    {
                        Id = 0,
                        Nazwa = "PoziomCen",
                        Uzytkownik_Id = user.Id,
                        Wartosc = ((IPoziomCenyERP)f_poziomyCen2.ValueControl.SelectedItem).Id.ToString()
                    };
                    p.Zapisz();
                }
            }


            PoleUstawienia wu;
            // Booleans are stored as "1" or "0", the form that PopUp compares against "1".
            if (PoleUstawienia.WczytajWgNazwaUzytkownik(out wu, Program.BazaGT, "WliczUslugi", user.Id) && wu != null)
            {
                wu.Wartosc = f_uslugi.ValueControl.Checked ? "1" : "0";
                wu.Zapisz();
            }
            else
            {
                wu = new PoleUstawienia(Program.BazaGT)
                {
                    Id = 0,
                    Nazwa = "WliczUslugi",
                    Uzytkownik_Id = user.Id,
                    Wartosc = f_uslugi.ValueControl.Checked ? "1" : "0"
                };
                wu.Zapisz();
            }


            PoleUstawienia m11;
            // The source warehouse is read through the field's Value, and the target below through
            // the list's SelectedItem; PopUp itself takes warehouses from its mag1 and mag2
            // arguments.
            if (PoleUstawienia.WczytajWgNazwaUzytkownik(out m11, Program.BazaGT, "Parametry_Magazyn11Id", user.Id) && m11 != null)
            {
                m11.Wartosc = ((IMagazynERP)f_magazyn1.Value).Id.ToString();
                m11.Zapisz();
            }
            else
            {
                m11 = new PoleUstawienia(Program.BazaGT)
                {
                    Id = 0,
                    Nazwa = "Parametry_Magazyn11Id",
                    Uzytkownik_Id = user.Id,
                    Wartosc = ((IMagazynERP)f_magazyn1.Value).Id.ToString()
                };
                m11.Zapisz();
            }
            PoleUstawienia m22;
            if (PoleUstawienia.WczytajWgNazwaUzytkownik(out m22, Program.BazaGT, "Parametry_Magazyn22Id", user.Id) && m22 != null)
            {
                m22.Wartosc = ((IMagazynERP)f_magazyn2.ValueControl.SelectedItem).Id.ToString();
                m22.Zapisz();
            }
            else
            {
                m22 = new PoleUstawienia(Program.BazaGT)
                {
                    Id = 0,
                    Nazwa = "Parametry_Magazyn22Id",
                    Uzytkownik_Id = user.Id,
                    Wartosc = ((IMagazynERP)f_magazyn2.ValueControl.SelectedItem).Id.ToString()
                };
                m22.Zapisz();
            }

            PoleUstawienia kategoriaRW;
            if (PoleUstawienia.WczytajWgNazwaUzytkownik(out kategoriaRW, Program.BazaGT, "KategoriaRW", user.Id) && kategoriaRW != null)
            {
                // Index 0 ("(domyślna)") or no selection is stored as "0" and does not cast the
                // placeholder string.
                kategoriaRW.Wartosc = (f_kategoriaRW.ValueControl.SelectedIndex <= 0 ? 0 : ((IKategoriaERP)f_kategoriaRW.ValueControl.SelectedItem).Id).ToString();
                kategoriaRW.Zapisz();
            }
            else
            {
                kategoriaRW = new PoleUstawienia(Program.BazaGT)
                {
                    Id = 0,
                    Nazwa = "KategoriaRW",
                    Uzytkownik_Id = user.Id,
                    Wartosc = (f_kategoriaRW.ValueControl.SelectedIndex <= 0 ? 0 : ((IKategoriaERP)f_kategoriaRW.ValueControl.SelectedItem).Id).ToString()
                };
                kategoriaRW.Zapisz();
            }
            PoleUstawienia kategoriaPW;
            if (PoleUstawienia.WczytajWgNazwaUzytkownik(out kategoriaPW, Program.BazaGT, "KategoriaPW", user.Id) && kategoriaPW != null)
            {
                // Same rule as the RW category: the placeholder or no selection is saved as "0".
                kategoriaPW.Wartosc = (f_kategoriaPW.ValueControl.SelectedIndex <= 0 ? 0 : ((IKategoriaERP)f_kategoriaPW.ValueControl.SelectedItem).Id).ToString();
                kategoriaPW.Zapisz();
            }
            else
            {
                kategoriaPW = new PoleUstawienia(Program.BazaGT)
                {
                    Id = 0,
                    Nazwa = "KategoriaPW",
                    Uzytkownik_Id = user.Id,
                    Wartosc = (f_kategoriaPW.ValueControl.SelectedIndex <= 0 ? 0 : ((IKategoriaERP)f_kategoriaPW.ValueControl.SelectedItem).Id).ToString()
                };
                kategoriaPW.Zapisz();
            }


            PoleUstawienia zapasyPP;
            // Stored as "1" or "0", matching the check in PopUp that ticks the stock box only for
            // "1".
            if (PoleUstawienia.WczytajWgNazwaUzytkownik(out zapasyPP, Program.BazaGT, "ZapasyPP", user.Id) && zapasyPP != null)
            {
                zapasyPP.Wartosc = f_zapasy.ValueControl.Checked ? "1" : "0";
                zapasyPP.Zapisz();
            }
            else
            {
                zapasyPP = new PoleUstawienia(Program.BazaGT)
                {
                    Id = 0,
                    Nazwa = "ZapasyPP",
                    Uzytkownik_Id = user.Id,
                    Wartosc = f_zapasy.ValueControl.Checked ? "1" : "0"
                };
                zapasyPP.Zapisz();
            }
        }

    }
}
