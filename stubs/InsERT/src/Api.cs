// Stands in for the ERP's automation API of Subiekt GT and Navireo (namespace InsERT, a COM server of the
// host program). The API types are [ComImport] interfaces, as the host publishes them; every object handed
// out is a COM object under Mono (see Kom.cs), so Marshal.ReleaseComObject works on it. Dates travel as
// object (a boxed DateTime), as COM hands them over.
using System.Runtime.InteropServices;

namespace InsERT
{
    /// <summary>status dokumentu w automacji</summary>
    public enum SubiektDokumentStatusEnum
    {
        Wykonany = 1,
        Odlozony = 2
    }

    /// <summary>według czego wyszukać towar</summary>
    public enum TowarParamWyszukEnum
    {
        Identyfikator = 5
    }

    /// <summary>obiekt główny automatu: połączenie z bazą i uruchomienie programu</summary>
    [ComImport, Guid("F5CD5C7F-DDA0-40EF-80A9-8862B970325A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface GT
    {
        /// <summary>connection string bazy firmy</summary>
        string Baza { get; set; }
        /// <summary>identyfikator operatora (uz_Id); -1 = pierwszy aktywny</summary>
        int Operator { get; set; }
        Subiekt UruchomSubiekta();
        Navireo UruchomNavireo();
    }

    [ComImport, Guid("836A7F24-9EF0-4A6F-BD26-237FEB5B53CE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Subiekt
    {
        SuDokumentyManager SuDokumentyManager { get; }
        TowaryManager TowaryManager { get; }
        /// <summary>magazyn sesji: nowe dokumenty dostają ten magazyn</summary>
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
        /// <summary>nowe zamówienie do dostawcy</summary>
        SuDokument DodajZD();
    }

    [ComImport, Guid("CD2CB2FE-5D10-43C1-A5B7-706D1143E75F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuDokument
    {
        SubiektDokumentStatusEnum StatusDokumentu { get; set; }
        /// <summary>zapis; gdy brakuje towaru na stanie rzuca wyjątek, a braki są w PozycjeBrakujace</summary>
        void Zapisz();
        /// <summary>próba zapisu bez zapisywania: wypełnia PozycjeBrakujace</summary>
        void ZapiszSymulacja();
        SuBraki PozycjeBrakujace { get; }
        /// <summary>magazyn dokumentu (dla MM: wydający)</summary>
        int MagazynNadawczyId { get; set; }
        /// <summary>magazyn przyjmujący MM</summary>
        int MagazynOdbiorczyId { get; set; }
        object DataWystawienia { get; set; }
        object DataMagazynowa { get; set; }
        SuPozycje Pozycje { get; }
        string Uwagi { get; set; }
        /// <summary>kategoria (sl_Kategoria); 0 = brak</summary>
        int KategoriaId { get; set; }
        /// <summary>poziom ceny (1..10), z którego pozycje dodane później biorą cenę; 0 = bez ceny</summary>
        int PoziomCen { get; set; }
        /// <summary>identyfikator dokumentu; null, dopóki nie zapisano</summary>
        object Identyfikator { get; }
        string NumerPelny { get; }
        void Wyswietl(bool tylkoDoOdczytu);
        void Zamknij();
        void Usun(bool pytaj);
        /// <summary>kontrahent dokumentu (dostawca ZD); 0 = brak</summary>
        int KontrahentId { get; set; }
    }

    [ComImport, Guid("7F3CC834-3378-4496-B5A6-ACB7B337163B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuPozycje
    {
        /// <summary>dodaje pozycję towaru o podanym id; zwraca SuPozycja</summary>
        object Dodaj(object towarId);
    }

    [ComImport, Guid("061CF91C-D839-4588-A2C9-6D4B4DD2F4E8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuPozycja
    {
        /// <summary>ilość w jednostce magazynowej</summary>
        decimal IloscJm { get; set; }
        /// <summary>kod dostawy, z której wydać albo pod którym przyjąć</summary>
        string KodDostawy { get; set; }
    }

    [ComImport, Guid("C81A39E9-89B3-48F7-92BF-4A60552344CD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuBraki
    {
        int Liczba { get; }
        /// <summary>brak o numerze 1..Liczba (SuBrak)</summary>
        object get_Element(object indeks);
    }

    [ComImport, Guid("788829C5-320E-442B-8391-B2DE7022FD9A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface SuBrak
    {
        int TowarId { get; }
        /// <summary>brakująca ilość</summary>
        decimal Brak { get; }
    }

    [ComImport, Guid("2B3C4998-A742-46BB-806E-53A7471E8708"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface TowaryManager
    {
        Towar WczytajTowarWg(object wartosc, TowarParamWyszukEnum wg);
        /// <summary>nowa kartoteka towaru, zapisywana z okna kartoteki (Wyswietl)</summary>
        Towar DodajTowar();
    }

    [ComImport, Guid("EE42A426-3304-40FD-A142-697E37284618"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Towar
    {
        string Symbol { get; }
        /// <summary>rodzaj: 1 towar, 2 usługa, 4 opakowanie, 8 komplet</summary>
        int Rodzaj { get; set; }
        void Zamknij();
        /// <summary>okno kartoteki towaru; gdy nie tylko do odczytu, zapisuje z niego towar</summary>
        void Wyswietl(bool tylkoDoOdczytu);
    }
}
