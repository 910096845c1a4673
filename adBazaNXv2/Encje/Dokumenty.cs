/*
 * Maps rows of the document queries into entities: each EncjaZRow reads the aliased dok_* or ob_*
 * columns of one DataRow, converts them with the NaInt, NaString, NaDate and NaDecimal helpers,
 * and fills a new entity bound to the given database. The document manager later links each
 * position to its header through Handlowy_Id.
 */
using System.Data;
using adBazaERP;
using adBazaERP.Encje;
using adWspolne;

namespace adBazaNXv2.Encje
{
    /// <summary>
    /// A document from Dokumenty (columns dok_*).
    /// </summary>
    public class DokumentNX : DokumentERP
    {
        public DokumentNX(IBazaERP baza) : base(baza) { }

        public static DokumentNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new DokumentNX(baza)
            {
                Id = row["dok_Id"].NaInt(),
                TypDokumentuGT = (TypDokumentuGT)row["dok_Typ"].NaInt(),
                PodTypDokumentuGT = (PodTypDokumentuGT)row["dok_Podtyp"].NaInt(),
                StatusDokumentuGT = (StatusDokumentuGT)row["dok_Status"].NaInt(),
                NrPelny = row["dok_NrPelny"].NaString(),
                NrPelnyOryg = row["dok_NrPelnyOryg"].NaString(),
                DataWyst = row["dok_DataWyst"].NaDate(),
                TerminRealizacji = row["dok_TerminRealizacji"].NaDate(),
                Wystawil = row["dok_Wystawil"].NaString(),
                Uwagi = row["dok_Uwagi"].NaString(),
                Magazyn_Id = row["dok_MagId"].NaInt(),
                Platnik_Id = row["dok_PlatnikId"].NaInt(),
                Odbiorca_Id = row["dok_OdbiorcaId"].NaInt(),
                OdbiorcaAdresH_Id = row["dok_OdbiorcaAdresId"].NaInt(),
                DoDokument_Id = row["dok_DoDokId"].NaInt()
            };
        }
    }

    /// <summary>
    /// A document position from PozycjeDokumentu (columns ob_*).
    /// </summary>
    public class PozycjaDokumentuNX : PozycjaDokumentuERP
    {
        public PozycjaDokumentuNX(IBazaERP baza) : base(baza) { }

        public static PozycjaDokumentuNX EncjaZRow(DataRow row, IBazaERP baza)
        {
            return new PozycjaDokumentuNX(baza)
            {
                Id = row["ob_Id"].NaInt(),
                Handlowy_Id = row["ob_DokId"].NaInt(),
                Towar_Id = row["ob_TowId"].NaInt(),
                RodzajTowaru = (RodzajTowaruERP)row["ob_TowRodzaj"].NaInt(),
                IloscMagazynowa = row["ob_Ilosc"].NaDecimal(),
                Opis = row["ob_Opis"].NaString()
            };
        }
    }
}
