using adBazaERP.Encje;

namespace adBazaERP
{
    /// <summary>
    /// Bufor encji ERP jednego widoku: ładowany hurtowo, czytany po identyfikatorach
    /// </summary>
    public interface IBufforERP
    {
        /// <summary>usuwa wszystko z bufora</summary>
        void WyczyscBufory();
        /// <summary>ładuje towary (z grupą, cechami i stanami)</summary>
        void ZaladujTowaryGTplus(int[] ids);
        /// <summary>dokłada kontrahentów do bufora (nie zastępuje już wczytanych)</summary>
        void ZaladujKontrahent(int[] ids);
        /// <summary>towar z bufora; null gdy go nie wczytano</summary>
        ITowarERP GetTowar(int id);
        /// <summary>kontrahent z bufora; null gdy nieznany</summary>
        IKontrahentERP GetKontrahent(int id);
        /// <summary>adres historyczny (wczytywany przy pierwszym użyciu); null gdy brak</summary>
        IAdresERP GetAdresHistoria(int id);
    }
}
