// Stands in for the ERP's automation API of Subiekt GT and Navireo (namespace InsERT, a COM server of the
// host program). The API types are [ComImport] interfaces, as the host publishes them; every object handed
// out is a COM object under Mono (see Kom.cs), so Marshal.ReleaseComObject works on it. Dates travel as
// object (a boxed DateTime), as COM hands them over.
using System.Runtime.InteropServices;

namespace InsERT
{
    /// <summary>The status of a document in the automation.</summary>
    public enum SubiektDokumentStatusEnum
    {
        Wykonany = 1,
        Odlozony = 2
    }

    /// <summary>What goods are looked up by.</summary>
    public enum TowarParamWyszukEnum
    {
        Identyfikator = 5
    }

    /// <summary>The main automation object: the database connection and the start of the program.</summary>
    [ComImport, Guid("F5CD5C7F-DDA0-40EF-80A9-8862B970325A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface GT
    {
        /// <summary>The connection string of the company database.</summary>
        string Baza { get; set; }
        /// <summary>The operator's id (uz_Id); -1 means the first active operator.</summary>
        int Operator { get; set; }
        Subiekt UruchomSubiekta();
        Navireo UruchomNavireo();
    }

    [ComImport, Guid("836A7F24-9EF0-4A6F-BD26-237FEB5B53CE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Subiekt
    {
        SuDokumentyManager SuDokumentyManager { get; }
        TowaryManager TowaryManager { get; }
        /// <summary>The session's warehouse: new documents get this warehouse.</summary>
        int MagazynId { get; set; }
        void Zakoncz();
    }

    [ComImport, Guid("389372F8-3A1C-4C55-BA4C-AD790FB8C04C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Navireo
    {
        SuDokumentyManager SuDokumentyManager { get; }
        TowaryManager TowaryManager { get; }
        int MagazynId { get; set; }
        void Zakoncz();
    }

    [ComImport, Guid("A05DB232-14CE-44B8-9327-DF080E7BCBB1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuDokumentyManager
    {
        SuDokument WczytajDokument(object id);
        SuDokument DodajMM();
        SuDokument DodajRW();
        SuDokument DodajPW();
        /// <summary>A new order to a supplier.</summary>
        SuDokument DodajZD();
    }

    [ComImport, Guid("CD2CB2FE-5D10-43C1-A5B7-706D1143E75F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuDokument
    {
        SubiektDokumentStatusEnum StatusDokumentu { get; set; }
        /// <summary>Saves; when goods are short in stock it throws, with the shortages in PozycjeBrakujace.</summary>
        void Zapisz();
        /// <summary>A trial save that saves nothing: it fills PozycjeBrakujace.</summary>
        void ZapiszSymulacja();
        SuBraki PozycjeBrakujace { get; }
        /// <summary>The document's warehouse (for an MM: the issuing one).</summary>
        int MagazynNadawczyId { get; set; }
        /// <summary>The receiving warehouse of an MM.</summary>
        int MagazynOdbiorczyId { get; set; }
        object DataWystawienia { get; set; }
        object DataMagazynowa { get; set; }
        SuPozycje Pozycje { get; }
        string Uwagi { get; set; }
        /// <summary>The category (sl_Kategoria); 0 means none.</summary>
        int KategoriaId { get; set; }
        /// <summary>The price level (1..10) positions added later take their price from; 0 means no price.</summary>
        int PoziomCen { get; set; }
        /// <summary>The document's id; null until the document is saved.</summary>
        object Identyfikator { get; }
        string NumerPelny { get; }
        void Wyswietl(bool tylkoDoOdczytu);
        void Zamknij();
        void Usun(bool pytaj);
        /// <summary>The document's partner (the supplier of a ZD); 0 means none.</summary>
        int KontrahentId { get; set; }
    }

    [ComImport, Guid("7F3CC834-3378-4496-B5A6-ACB7B337163B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuPozycje
    {
        /// <summary>Adds a position for the goods with the given id; returns a SuPozycja.</summary>
        object Dodaj(object towarId);
    }

    [ComImport, Guid("061CF91C-D839-4588-A2C9-6D4B4DD2F4E8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuPozycja
    {
        /// <summary>The quantity in the warehouse unit.</summary>
        decimal IloscJm { get; set; }
        /// <summary>The code of the delivery to issue from, or to receive under.</summary>
        string KodDostawy { get; set; }
    }

    [ComImport, Guid("C81A39E9-89B3-48F7-92BF-4A60552344CD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuBraki
    {
        int Liczba { get; }
        /// <summary>The shortage numbered 1..Liczba (a SuBrak).</summary>
        object get_Element(object indeks);
    }

    [ComImport, Guid("788829C5-320E-442B-8391-B2DE7022FD9A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuBrak
    {
        int TowarId { get; }
        /// <summary>The missing quantity.</summary>
        decimal Brak { get; }
    }

    [ComImport, Guid("2B3C4998-A742-46BB-806E-53A7471E8708"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface TowaryManager
    {
        Towar WczytajTowarWg(object wartosc, TowarParamWyszukEnum wg);
        /// <summary>A new goods record, saved from the goods card window (Wyswietl).</summary>
        Towar DodajTowar();
    }

    [ComImport, Guid("EE42A426-3304-40FD-A142-697E37284618"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Towar
    {
        string Symbol { get; }
        /// <summary>The kind: 1 goods, 2 service, 4 packaging, 8 kit.</summary>
        int Rodzaj { get; set; }
        void Zamknij();
        /// <summary>The goods card window; when it is not read-only, the goods are saved from it.</summary>
        void Wyswietl(bool tylkoDoOdczytu);
    }
}
