using adBazaERP.Encje;

namespace adBazaERP
{
    /// <summary>
    /// A buffer of ERP entities for one view. It is loaded in bulk and read by id.
    /// </summary>
    public interface IBufforERP
    {
        /// <summary>Removes everything from the buffer.</summary>
        void WyczyscBufory();
        /// <summary>Loads products (with their group, features and stock).</summary>
        void ZaladujTowaryGTplus(int[] ids);
        /// <summary>Adds partners to the buffer (it does not replace those already loaded).</summary>
        void ZaladujKontrahent(int[] ids);
        /// <summary>The product from the buffer. null when it was not loaded.</summary>
        ITowarERP GetTowar(int id);
        /// <summary>The partner from the buffer. null when unknown.</summary>
        IKontrahentERP GetKontrahent(int id);
        /// <summary>The historical address (loaded on first use). null when there is none.</summary>
        IAdresERP GetAdresHistoria(int id);
    }
}
