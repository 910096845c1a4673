/*
 * Defines the database-neutral shape of ERP documents and their positions, the document type and
 * status codes, and the display text for statuses. DokumentERP and PozycjaDokumentuERP are plain
 * property holders that a database-specific manager fills. Each keeps the IBazaERP it was built
 * with, so the linked document and the position's product can be fetched through baza.Dokumenty
 * and baza.Towary on first read and cached after that. Positions and their link back to the
 * document are set from outside, not loaded by these classes.
 */
using System;
using System.Collections.Generic;

namespace adBazaERP.Encje
{
    public interface IDokumentERP
    {
        int Id { get; }
        TypDokumentuGT TypDokumentuGT { get; }
        PodTypDokumentuGT PodTypDokumentuGT { get; }
        StatusDokumentuGT StatusDokumentuGT { get; }
        string NrPelny { get; }
        /// <summary>The number of the original. Never null.</summary>
        string NrPelnyOryg { get; }
        DateTime? DataWyst { get; }
        DateTime? TerminRealizacji { get; }
        string Wystawil { get; }
        string Uwagi { get; }
        int Magazyn_Id { get; }
        int Platnik_Id { get; }
        int Odbiorca_Id { get; }
        int OdbiorcaAdresH_Id { get; }
        /// <summary>The linked document (e.g. the order the document was issued for).</summary>
        int DoDokument_Id { get; }
        /// <summary>
        /// May be null when there is no linked document or it could not be loaded.
        /// </summary>
        IDokumentERP DoDokument { get; }
        IEnumerable<IPozycjaDokumentuERP> PozycjeDokumentu { get; }
    }

    public interface IPozycjaDokumentuERP
    {
        int Id { get; }
        int Handlowy_Id { get; }
        /// <summary>The document of this position.</summary>
        IDokumentERP Handlowy { get; }
        int Towar_Id { get; }
        /// <summary>The product of the position, loaded on first read.</summary>
        ITowarERP Towar { get; }
        RodzajTowaruERP RodzajTowaru { get; }
        decimal IloscMagazynowa { get; }
        string Opis { get; }
        /// <summary>Any program object tied to the position.</summary>
        object Tag { get; set; }
    }

    public enum TypDokumentuGT
    {
        FakturaSprzedazy = 1,
        WydanieZewnetrzne = 2,
        /// <summary>
        /// Shares the value 2 with WydanieZewnetrzne, so the two names are equal and cannot be told
        /// apart at run time.
        /// </summary>
        WydanieMagazynowe = WydanieZewnetrzne,
        ZamowienieOdKlienta = 3,
        Rezerwacja = 4
    }

    public enum PodTypDokumentuGT
    {
        ZamowienieOdbiorcy = 1
    }

    public enum StatusDokumentuGT
    {
        Wycofany = 1,
        Wykonany = 2,
        Unewazniony = 3,
        Odlozony = 4,
        Wydany = 5,
        Niezrealizowany = 6,
        /// <summary>Not fulfilled, without a reservation.</summary>
        Niezrealizowane = 7,
        NiezrealizowanySRezerwacja = 8,
        Zrealizowany = 9
    }

    public static class ExStatusyDok
    {
        /// <summary>The status text to display.</summary>
        public static string GetNapis(this StatusDokumentuGT status)
        {
            switch (status)
            {
                case StatusDokumentuGT.Wycofany: return "wycofany";
                case StatusDokumentuGT.Wykonany: return "wykonany";
                case StatusDokumentuGT.Unewazniony: return "unieważniony";
                case StatusDokumentuGT.Odlozony: return "odłożony";
                case StatusDokumentuGT.Wydany: return "wydany";
                case StatusDokumentuGT.Niezrealizowany: return "niezrealizowany";
                case StatusDokumentuGT.Niezrealizowane: return "niezrealizowany bez rezerwacji";
                case StatusDokumentuGT.NiezrealizowanySRezerwacja: return "niezrealizowany z rezerwacją";
                case StatusDokumentuGT.Zrealizowany: return "zrealizowany";
                default: return status.ToString();
            }
        }
    }

    /// <summary>
    /// A document header. The manager sets its positions, and the linked document is loaded on first read.
    /// </summary>
    public class DokumentERP : IDokumentERP
    {
        /// <summary>
        /// Used only for the lazy load of DoDokument.
        /// </summary>
        private readonly IBazaERP baza;
        /// <summary>
        /// Cache for DoDokument; it stays null until a load succeeds.
        /// </summary>
        private IDokumentERP doDokument;

        public DokumentERP(IBazaERP baza)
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
        /// <summary>
        /// Starts empty, so a document that never got positions enumerates as none rather than as
        /// null.
        /// </summary>
        public IEnumerable<IPozycjaDokumentuERP> PozycjeDokumentu { get; set; } = new List<IPozycjaDokumentuERP>();

        public IDokumentERP DoDokument
        {
            get
            {
                // A DoDokument_Id of 0 means no link. Only a successful load is cached: after a
                // failure the next read queries the database again, and the error text is dropped.
                if (doDokument == null && DoDokument_Id != 0 && baza.Dokumenty.PobierzDokument(out IDokumentERP d, out string err, DoDokument_Id))
                    doDokument = d;
                return doDokument;
            }
        }
    }

    /// <summary>
    /// A document position. Its product is loaded on first read.
    /// </summary>
    public class PozycjaDokumentuERP : IPozycjaDokumentuERP
    {
        private readonly IBazaERP baza;
        private ITowarERP towar;

        public PozycjaDokumentuERP(IBazaERP baza)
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
                // An Id of 0 or below is treated as no product. As with DoDokument, only a
                // successful load is cached and err is dropped, so a failed read returns null and
                // the next read tries again.
                if (towar == null && Towar_Id > 0 && baza.Towary.PobierzTowar(out ITowarERP t, out string err, Towar_Id))
                    towar = t;
                return towar;
            }
        }
    }
}
