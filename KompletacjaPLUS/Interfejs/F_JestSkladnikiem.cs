using System;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;
using DevExpress.XtraTreeList.Nodes;

namespace KompletacjaPLUS.Interfejs
{
    /// <summary>
    /// Where-used: the kits the goods are a component of, and under each of them the kits that contain
    /// that kit, up to the top-level kits. The quantity is the number of pieces of the child item in one
    /// kit (in the component's unit). The window is laid out as the kit tree.
    /// </summary>
    public class F_JestSkladnikiem : F_DrzewoKompletu
    {
        /// <summary>The components of every kit in the ERP database, read once per window.</summary>
        private ISkladnikERP[] skladniki;

        public static new DialogResult PopUp(int towarId)
        {
            ITowarERP towar;
            ITowarERP[] komplety;
            string blad;
            if (!Program.BazaGT.Towary.PobierzTowar(out towar, out blad, towarId) || towar == null
                || !Program.BazaGT.Towary.PobierzTowaryZeStanami(out komplety, out blad, null, RodzajTowaruERP.Komplet, null, null, null, null))
            {
                MessageBox.Show("Nie udało się wczytać towarów. " + blad, "Gdzie jest składnikiem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DialogResult.Abort;
            }
            using (F_JestSkladnikiem f = new F_JestSkladnikiem())
            {
                f.Text = "Gdzie jest składnikiem: " + towar.Symbol + " - " + towar.Nazwa;
                f.skladniki = komplety.SelectMany(k => k.Skladniki).ToArray();
                f.DodajKomplety(towar.Id, null);
                f.f_tree.ExpandAll();
                return f.ShowDialog();
            }
        }

        /// <summary>
        /// Adds under rodzic the kits that contain the goods, each with its own parent kits; the
        /// quantity and the unit are the component's.
        /// </summary>
        private void DodajKomplety(int towarId, TreeListNode rodzic)
        {
            foreach (ISkladnikERP s in skladniki.Where(x => x.SkladnikKompletu.Id == towarId).OrderBy(x => x.Komplet.Symbol))
            {
                TreeListNode wezel = DodajWezel(s.Komplet, s.Ilosc / s.Komplet.PrzelicznikJm * s.SkladnikKompletu.PrzelicznikJm, Jm(s.SkladnikKompletu), rodzic);
                DodajKomplety(s.Komplet.Id, wezel);
            }
        }
    }
}
