using System;
using System.Collections.Generic;
using System.Data;
using adBazaERP.Encje;
using adWspolne;

namespace adBazaGTv2.Encje
{
    /// <summary>
    /// Dokument z dok__Dokument; dokument powiązany wczytuje przy pierwszym odczycie
    /// </summary>
    public class DokumentGT : IDokumentERP
    {
        private readonly Managery.DokumentyGTMgr mgr;
        private IDokumentERP doDokument;

        public DokumentGT(Managery.DokumentyGTMgr mgr)
        {
            this.mgr = mgr;
        }

        public int Id { get; set; }
        public TypDokumentuGT TypDokumentuGT { get; set; }
        public PodTypDokumentuGT PodTypDokumentuGT { get; set; }
        public StatusDokumentuGT StatusDokumentuGT { get; set; }
        public string NrPelny { get; set; }
        public string NrPelnyOryg { get; set; }
        public DateTime? DataWyst { get; set; }
        public DateTime? TerminRealizacji { get; set; }
        public string Wystawil { get; set; }
        public string Uwagi { get; set; }
        public int Magazyn_Id { get; set; }
        public int Platnik_Id { get; set; }
        public int Odbiorca_Id { get; set; }
        public int OdbiorcaAdresH_Id { get; set; }
        public int DoDokument_Id { get; set; }
        public IEnumerable<IPozycjaDokumentuERP> PozycjeDokumentu { get; set; } = new List<IPozycjaDokumentuERP>();

        public IDokumentERP DoDokument
        {
            get
            {
                if (doDokument == null && DoDokument_Id != 0)
                    mgr.PobierzDokument(out doDokument, out string err, DoDokument_Id);
                return doDokument;
            }
        }

        public static DokumentGT EncjaZRow(DataRow dr, Managery.DokumentyGTMgr mgr)
        {
            return new DokumentGT(mgr)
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
    /// Pozycja z dok_Pozycja; towar wczytuje przy pierwszym odczycie
    /// </summary>
    public class PozycjaDokumentuGT : IPozycjaDokumentuERP
    {
        private readonly adBazaERP.IBazaERP baza;
        private ITowarERP towar;

        public PozycjaDokumentuGT(adBazaERP.IBazaERP baza)
        {
            this.baza = baza;
        }

        public int Id { get; set; }
        public int Handlowy_Id { get; set; }
        public IDokumentERP Handlowy { get; set; }
        public int Towar_Id { get; set; }
        public RodzajTowaruERP RodzajTowaru { get; set; }
        public decimal IloscMagazynowa { get; set; }
        public string Opis { get; set; }
        public object Tag { get; set; }

        public ITowarERP Towar
        {
            get
            {
                if (towar == null && Towar_Id > 0)
                    baza.Towary.PobierzTowar(out towar, out string err, Towar_Id);
                return towar;
            }
        }

        /// <summary>wiersz dok_Pozycja z LEFT JOIN tw__Towar (tw_Rodzaj)</summary>
        public static PozycjaDokumentuGT EncjaZRow(DataRow dr, adBazaERP.IBazaERP baza)
        {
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
