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
        /// <summary>numer oryginału; nigdy null</summary>
        string NrPelnyOryg { get; }
        DateTime? DataWyst { get; }
        DateTime? TerminRealizacji { get; }
        string Wystawil { get; }
        string Uwagi { get; }
        int Magazyn_Id { get; }
        int Platnik_Id { get; }
        int Odbiorca_Id { get; }
        int OdbiorcaAdresH_Id { get; }
        /// <summary>dokument powiązany (np. zamówienie, do którego wystawiono dokument)</summary>
        int DoDokument_Id { get; }
        IDokumentERP DoDokument { get; }
        IEnumerable<IPozycjaDokumentuERP> PozycjeDokumentu { get; }
    }

    public interface IPozycjaDokumentuERP
    {
        int Id { get; }
        int Handlowy_Id { get; }
        /// <summary>dokument tej pozycji</summary>
        IDokumentERP Handlowy { get; }
        int Towar_Id { get; }
        /// <summary>towar pozycji, wczytywany przy pierwszym odczycie</summary>
        ITowarERP Towar { get; }
        RodzajTowaruERP RodzajTowaru { get; }
        decimal IloscMagazynowa { get; }
        string Opis { get; }
        /// <summary>dowolny obiekt programu związany z pozycją</summary>
        object Tag { get; set; }
    }

    public enum TypDokumentuGT
    {
        FakturaSprzedazy = 1,
        WydanieZewnetrzne = 2,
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
        /// <summary>niezrealizowany bez rezerwacji</summary>
        Niezrealizowane = 7,
        NiezrealizowanySRezerwacja = 8,
        Zrealizowany = 9
    }

    public static class ExStatusyDok
    {
        /// <summary>napis statusu do wyświetlenia</summary>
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
}
