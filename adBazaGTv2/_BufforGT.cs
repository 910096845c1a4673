using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using adBazaERP;
using adBazaERP.Encje;
using adBazaGTv2.Encje;

namespace adBazaGTv2
{
    /// <summary>
    /// The buffer of one view: products and partners loaded in bulk (through the database managers) and
    /// historical addresses loaded on first use, all handed out by id.
    /// </summary>
    public class _BufforGT : IBufforERP
    {
        private readonly IBazaERP baza;
        private readonly Dictionary<int, ITowarERP> towary = new Dictionary<int, ITowarERP>();
        private readonly Dictionary<int, IKontrahentERP> kontrahenci = new Dictionary<int, IKontrahentERP>();
        private readonly Dictionary<int, IAdresERP> adresyHistoria = new Dictionary<int, IAdresERP>();

        public _BufforGT(IBazaERP baza)
        {
            this.baza = baza;
        }

        public void WyczyscBufory()
        {
            towary.Clear();
            kontrahenci.Clear();
            adresyHistoria.Clear();
        }

        /// <summary>Reloads the given products (with their stock, group and features).</summary>
        public void ZaladujTowaryGTplus(int[] ids)
        {
            if (baza.Towary.PobierzTowaryZeStanami(out ITowarERP[] t, out string err, ids.Distinct().ToArray(), RodzajTowaruERP.Nieznany, null, null, null, null))
                foreach (ITowarERP towar in t)
                    towary[towar.Id] = towar;
        }

        /// <summary>Adds the partners that are not in the buffer yet.</summary>
        public void ZaladujKontrahent(int[] ids)
        {
            int[] nowe = ids.Where(id => id != 0 && !kontrahenci.ContainsKey(id)).Distinct().ToArray();
            if (nowe.Length > 0 && baza.Kontrahenci.PobierzKontrahentow(out IKontrahentERP[] k, out string err, nowe))
                foreach (IKontrahentERP kontrahent in k)
                    kontrahenci[kontrahent.Id] = kontrahent;
        }

        public ITowarERP GetTowar(int id)
        {
            return towary.TryGetValue(id, out ITowarERP towar) ? towar : null;
        }

        public IKontrahentERP GetKontrahent(int id)
        {
            return kontrahenci.TryGetValue(id, out IKontrahentERP kontrahent) ? kontrahent : null;
        }

        /// <summary>The address from adr_Historia. null when there is none (also for id 0).</summary>
        public IAdresERP GetAdresHistoria(int id)
        {
            if (id == 0)
                return null;
            if (!adresyHistoria.TryGetValue(id, out IAdresERP adres))
            {
                DataTable dt = baza.BazaSQL.Zapytanie("SELECT * FROM adr_Historia WHERE adrh_Id = @id", new[] { new SqlParameter("@id", id) });
                adres = dt != null && dt.Rows.Count == 1 ? AdresGT.EncjaZRow(dt.Rows[0], "adrh_") : null;
                adresyHistoria[id] = adres;
            }
            return adres;
        }
    }
}
