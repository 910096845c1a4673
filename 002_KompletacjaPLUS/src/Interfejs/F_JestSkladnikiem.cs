using System;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;
using DevExpress.XtraTreeList.Nodes;

namespace KompletacjaPLUS.Interfejs
{
    /// <summary>
    /// Gdzie jest składnikiem: komplety, w których skład wchodzi towar, a pod każdym z nich komplety
    /// zawierające ten komplet, aż do kompletów najwyższego poziomu. Ilość to liczba sztuk elementu
    /// podrzędnego w jednym komplecie (w jednostce składnika). Układ okna jak w drzewie kompletu.
    /// </summary>
    public class F_JestSkladnikiem : F_DrzewoKompletu
    {
        /// <summary>Składniki każdego kompletu z bazy ERP, wczytane raz na okno.</summary>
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
        /// Dodaje pod rodzicem komplety zawierające towar, każdy z jego własnymi kompletami
        /// nadrzędnymi; ilość i jednostka są składnika.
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
