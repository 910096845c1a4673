/*
 * Maps rows of dok__Dokument and dok_Pozycja onto the ERP document and position classes,
 * converting each column with the NaInt, NaString, NaDate and NaDecimal helpers. The baza passed
 * in is stored in each entity for its lazy loads. Positions come back without Handlowy, which the
 * manager fills when it groups them under their documents.
 */
using System.Data;
using adBazaERP;
using adBazaERP.Encje;
using adWspolne;

namespace adBazaGTv2.Encje
{
    /// <summary>
    /// A document from dok__Dokument.
    /// </summary>
    public class DokumentGT : DokumentERP
    {
        public DokumentGT(IBazaERP baza) : base(baza) { }

        public static DokumentGT EncjaZRow(DataRow dr, IBazaERP baza)
        {
            // The numeric columns are cast straight to the enums, so a code the enums do not list
            // still comes through as its number.
            return new DokumentGT(baza)
            {
                Id = dr["dok_Id"].NaInt(),
                TypDokumentuGT = (TypDokumentuGT)dr["dok_Typ"].NaInt(),
                PodTypDokumentuGT = (PodTypDokumentuGT)dr["dok_Podtyp"].NaInt(),
                StatusDokumentuGT = (StatusDokumentuGT)dr["dok_Status"].NaInt(),
                NrPelny = dr["dok_NrPelny"].NaString(),
                NrPelnyOryg = dr["dok_NrPelnyOryg"].NaString(),
                DataWyst = dr["dok_DataWyst"].NaDate(),
                TerminRealizacji = dr["dok_TerminRealizacji"].NaDate(),
                Wystawil = dr["dok_Wystawil"].NaString(),
                Uwagi = dr["dok_Uwagi"].NaString(),
                Magazyn_Id = dr["dok_MagId"].NaInt(),
                Platnik_Id = dr["dok_PlatnikId"].NaInt(),
                Odbiorca_Id = dr["dok_OdbiorcaId"].NaInt(),
                OdbiorcaAdresH_Id = dr["dok_OdbiorcaAdreshId"].NaInt(),
                DoDokument_Id = dr["dok_DoDokId"].NaInt()
            };
        }
    }

    /// <summary>
    /// A position from dok_Pozycja.
    /// </summary>
    public class PozycjaDokumentuGT : PozycjaDokumentuERP
    {
        public PozycjaDokumentuGT(IBazaERP baza) : base(baza) { }

        /// <summary>A dok_Pozycja row with a LEFT JOIN of tw__Towar (tw_Rodzaj).</summary>
        public static PozycjaDokumentuGT EncjaZRow(DataRow dr, IBazaERP baza)
        {
            // RodzajTowaru comes from the joined tw__Towar columns in the same row. Handlowy is
            // left unset here.
            return new PozycjaDokumentuGT(baza)
            {
                Id = dr["ob_Id"].NaInt(),
                Handlowy_Id = dr["ob_DokHanId"].NaInt(),
                Towar_Id = dr["ob_TowId"].NaInt(),
                RodzajTowaru = (RodzajTowaruERP)dr["tw_Rodzaj"].NaInt(),
                IloscMagazynowa = dr["ob_IloscMag"].NaDecimal(),
                Opis = dr["ob_Opis"].NaString()
            };
        }
    }
}
