using System;
using System.Collections.Generic;
using System.Data;
using adBazaERP;
using adBazaERP.Encje;
using adBazaNXv2.Managery;
using adWspolne;

namespace adBazaNXv2.Encje
{
    /// <summary>
    /// Dokument z Dokumenty (kolumny dok_*); pozycje ustawia manager, dokument powiązany wczytuje
    /// przy pierwszym odczycie
    /// </summary>
    public class DokumentNX : IDokumentERP
    {
        private readonly IBazaERP baza;
        private IDokumentERP doDokument;

        public DokumentNX(IBazaERP baza)
        {
            this.baza = baza;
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
                if (doDokument == null && DoDokument_Id != 0 && new DokumentyNXMgr(baza).PobierzDokument(out IDokumentERP d, out string err, DoDokument_Id))
                    doDokument = d;
                return doDokument;
            }
        }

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
    /// Pozycja dokumentu z PozycjeDokumentu (kolumny ob_*); towar wczytuje przy pierwszym odczycie
    /// </summary>
    public class PozycjaDokumentuNX : IPozycjaDokumentuERP
    {
        private readonly IBazaERP baza;
        private ITowarERP towar;

        public PozycjaDokumentuNX(IBazaERP baza)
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
                if (towar == null && Towar_Id != 0 && new TowaryNXMgr(baza).PobierzTowar(out ITowarERP t, out string err, Towar_Id))
                    towar = t;
                return towar;
            }
        }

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
