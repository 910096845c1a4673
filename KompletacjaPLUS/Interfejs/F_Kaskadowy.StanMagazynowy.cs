/*
 * Works out, for a kit and a quantity, whether warehouse stock covers the components, and builds
 * the list of sub-kits that must be assembled first. StanMagazynowy walks the kit's components and
 * subtracts the needed amounts from the stock entries held in memory. When a plain goods item is
 * short, it either ignores the shortage or asks the user through F_Braki2. The other handlers move
 * the form's panels, enable a quantity field from a checkbox, and release designer components.
 */
using adBazaERP.Encje;
using adWspolne;
using MontazystaGTv2.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace KompletacjaPLUS.Interfejs
{
    public partial class F_Kaskadowy : Form
    {
        /// <summary>
        /// Returns true when assembly can go ahead. doKompletacji receives (sub-kit, quantity)
        /// pairs to assemble first, and ignorujStany reports that a goods shortage was accepted. If
        /// juzIgnoruj is true, a shortage is accepted without showing the dialog.
        /// </summary>
        private bool StanMagazynowy(out List<Tuple2<ITowarERP, decimal>> doKompletacji, out bool ignorujStany, bool juzIgnoruj, ITowarERP komplet, decimal ilosc, string kodDostaw, int magRW, bool etapDrugi)
        {
            bool wynik;

            // Any exception, including one from SingleOrDefault when two stock entries match, ends
            // in the catch: null list, false result.
            try
            {
                doKompletacji = new List<Tuple2<ITowarERP, decimal>>();
                ignorujStany = false;

                // Each component's cached stock lists are cleared before the loop below reads them
                // again.
                foreach (ISkladnikERP s in komplet.Skladniki)
                {
                    s.SkladnikKompletu.StanyMagazynowe = null;
                    s.SkladnikKompletu.StanyMagazynoweKodowDostaw = null;
                }

                // Becomes false only when a plain goods component (Towar) lacks stock.
                bool ok = true;
                // Components of any other kind are skipped entirely.
                foreach (var skladnik in komplet.Skladniki.Where(s => s.SkladnikKompletu.Rodzaj == RodzajTowaruERP.Komplet || s.SkladnikKompletu.Rodzaj == RodzajTowaruERP.Towar))
                {
                    if (skladnik.SkladnikKompletu.Rodzaj == RodzajTowaruERP.Komplet && kodDostaw != null)
                    {
                        // With the stock checkbox off and outside the second stage, a sub-kit is
                        // queued for its full quantity without checking stock.
                        if (!f_zapasy.ValueControl.Checked && !etapDrugi)
                        {
                            // Need = component qty / kit factor × ordered qty × component factor.
                            // For example, 2 / 1 × 3 × 1 = 6.
                            decimal il = skladnik.Ilosc / skladnik.Komplet.PrzelicznikJm * ilosc * skladnik.SkladnikKompletu.PrzelicznikJm;
                            doKompletacji.Add(new Tuple2<ITowarERP, decimal>(skladnik.SkladnikKompletu, il));
                        }
                        else
                        {
                            // Compares stock for this warehouse and delivery code, scaled by the
                            // component factor, against the need.
                            if (skladnik.SkladnikKompletu.StanyMagazynoweKodowDostaw.Where(s => s.Magazyn_Id == magRW && s.KodDostawy == kodDostaw).Sum(x => x.Stan) * skladnik.SkladnikKompletu.PrzelicznikJm >= skladnik.Ilosc / skladnik.Komplet.PrzelicznikJm * ilosc * skladnik.SkladnikKompletu.PrzelicznikJm)
                            {
                                // Stock covers the need, so the matching entry is reduced by need
                                // / factor. Later reads of this entry see what remains.
                                if (skladnik.SkladnikKompletu.StanyMagazynoweKodowDostaw.SingleOrDefault(s => s.Magazyn_Id == magRW && s.KodDostawy == kodDostaw) != null)
                                    skladnik.SkladnikKompletu.StanyMagazynoweKodowDostaw.SingleOrDefault(s => s.Magazyn_Id == magRW && s.KodDostawy == kodDostaw).Stan -= skladnik.Ilosc / skladnik.Komplet.PrzelicznikJm * ilosc * skladnik.SkladnikKompletu.PrzelicznikJm / skladnik.SkladnikKompletu.PrzelicznikJm;
                            }
                            else
                            {
                                // Deficit = need − scaled stock. With a need of 6 and stock of 4
                                // this gives 2, and the entry is then set to 0.
                                decimal il = skladnik.Ilosc / skladnik.Komplet.PrzelicznikJm * ilosc * skladnik.SkladnikKompletu.PrzelicznikJm - skladnik.SkladnikKompletu.StanyMagazynoweKodowDostaw.Where(s => s.Magazyn_Id == magRW && s.KodDostawy == kodDostaw).Sum(x => x.Stan) * skladnik.SkladnikKompletu.PrzelicznikJm;
                                if (skladnik.SkladnikKompletu.StanyMagazynoweKodowDostaw.SingleOrDefault(s => s.Magazyn_Id == magRW && s.KodDostawy == kodDostaw) != null)
                                    skladnik.SkladnikKompletu.StanyMagazynoweKodowDostaw.SingleOrDefault(s => s.Magazyn_Id == magRW && s.KodDostawy == kodDostaw).Stan = 0;
                                // A short sub-kit is queued for the deficit and does not clear ok.
                                doKompletacji.Add(new Tuple2<ITowarERP, decimal>(skladnik.SkladnikKompletu, il));
                            }
                        }
                    }
                    else if (skladnik.SkladnikKompletu.Rodzaj == RodzajTowaruERP.Komplet && !f_zapasy.ValueControl.Checked && !etapDrugi)
                    {
                        // This branch is reached only when kodDostaw is null, so no delivery-code
                        // stock is involved.
                        decimal il = skladnik.Ilosc / skladnik.Komplet.PrzelicznikJm * ilosc * skladnik.SkladnikKompletu.PrzelicznikJm;
                        doKompletacji.Add(new Tuple2<ITowarERP, decimal>(skladnik.SkladnikKompletu, il));
                    }
                    else
                    {
                        // Same check as above, against all stock in warehouse magRW regardless of
                        // delivery code.
                        if (skladnik.SkladnikKompletu.StanyMagazynowe.Where(s => s.Magazyn_Id == magRW).Sum(x => x.Stan) * skladnik.SkladnikKompletu.PrzelicznikJm >= skladnik.Ilosc / skladnik.Komplet.PrzelicznikJm * ilosc * skladnik.SkladnikKompletu.PrzelicznikJm)
                        {
                            if (skladnik.SkladnikKompletu.StanyMagazynowe.SingleOrDefault(s => s.Magazyn_Id == magRW) != null)
                                skladnik.SkladnikKompletu.StanyMagazynowe.SingleOrDefault(s => s.Magazyn_Id == magRW).Stan -= skladnik.Ilosc / skladnik.Komplet.PrzelicznikJm * ilosc * skladnik.SkladnikKompletu.PrzelicznikJm / skladnik.SkladnikKompletu.PrzelicznikJm;
                        }
                        else
                        {
                            decimal il = skladnik.Ilosc / skladnik.Komplet.PrzelicznikJm * ilosc * skladnik.SkladnikKompletu.PrzelicznikJm - skladnik.SkladnikKompletu.StanyMagazynowe.Where(s => s.Magazyn_Id == magRW).Sum(x => x.Stan) * skladnik.SkladnikKompletu.PrzelicznikJm;
                            if (skladnik.SkladnikKompletu.StanyMagazynowe.SingleOrDefault(s => s.Magazyn_Id == magRW) != null)
                                skladnik.SkladnikKompletu.StanyMagazynowe.SingleOrDefault(s => s.Magazyn_Id == magRW).Stan = 0;

                            // A short sub-kit can be assembled, so only its deficit is queued. A
                            // short goods item cannot, so it marks the whole check as failed.
                            if (skladnik.SkladnikKompletu.Rodzaj == RodzajTowaruERP.Komplet)
                            {
                                doKompletacji.Add(new Tuple2<ITowarERP, decimal>(skladnik.SkladnikKompletu, il));
                            }
                            else
                            {
                                ok = false;
                            }
                        }
                    }
                }
                // When f_pokazDokumenty is set, a shortage skips this block and the method returns
                // false without asking.
                if (!ok && !f_pokazDokumenty.Value)
                {
                    if (juzIgnoruj)
                    {
                        ignorujStany = true;
                        ok = true;
                    }
                    else
                    {
                        // Answering Yes accepts the shortage. Any other answer keeps the result
                        // false.
                        DialogResult dr = F_Braki2.PopUp(komplet, magRW, ilosc, kodDostaw, kodDostaw != null, true, true);
                        if (dr == DialogResult.Yes)
                        {
                            ignorujStany = true;
                            ok = true;
                        }
                        else
                        {
                            ok = false;
                        }
                    }
                }
                wynik = ok;
            }
            catch
            {
                // The out parameters must be assigned on every path, including this one.
                doKompletacji = null;
                ignorujStany = false;
                wynik = false;
            }

            return wynik;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.adXtraTabControl1.Enabled = true;
            this.adSliderPanel1.SlideTo(0);
            this.adGrupa3.Enabled = false;
            // Blocks for about one second (100 × 10 ms) while DoEvents keeps processing window
            // messages.
            for (int i = 0; i < 100; i++)
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
            }
        }

        private void adPoleCheckBox1_ValueControl_CheckStateChanged(object sender, EventArgs e)
        {
            // The quantity field is editable only while the split option is on.
            this.f_rozbijIlosc.Enabled = this.f_rozbij.Value;
        }

        protected override void Dispose(bool disposing)
        {
            // Standard designer pattern: managed components are released only on an explicit
            // dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
