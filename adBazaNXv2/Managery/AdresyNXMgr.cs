/*
 * Reads addresses from the ModelDanychContainer tables and returns them as IAdresERP entities
 * built by Adres.EncjaZRow. Each method sends one five-branch UNION that maps party basic,
 * correspondence and delivery addresses (types 1, 2, 3), warehouse addresses (7) and basic
 * addresses of Podtyp 11 parties (8) onto one adr_* column set. The methods differ only in the
 * outer filter on the derived table T. Calls are independent, since each method is a single query.
 * Each returns bool, fills an out result and turns every failure, exceptions included, into a
 * string in err. The query text is repeated in all five methods, so a change to a branch or column
 * must be made in each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using adBazaERP.Managery;
using adBazaERP.Encje;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
using adWspolne;
using System.Runtime.InteropServices;
using Adres = adBazaNXv2.Encje.AdresNX;

namespace adBazaNXv2.Managery
{
    /// <summary>
    /// Manager adresów dla bazy NX
    /// </summary>
    [ComVisible(false)]
    public class AdresyNXMgr : MgrBazowy<Adres, IAdresERP>, IAdresyMgr
    {
        /// <summary>
        /// The class holds no fields of its own. Every method reads through BazaSQL and BazaERP,
        /// which it inherits from MgrERP. ComVisible(false) keeps the type out of COM exports.
        /// </summary>
        public AdresyNXMgr(adBazaERP.IBazaERP erp) : base(erp) { }

        /// <summary>
        /// Pobiera adres na podstawie jego Id
        /// (takze adres obiektow innych niż firma jak np magazyn)
        /// </summary>
        /// <param name="adres">out Obiekt adresu</param>
        /// <param name="err">out Ewentualne błędy</param>
        /// <param name="adr_id">Id adresu</param>
        /// <returns>Czy pobralo obiekt</returns>
        public bool PobierzAdres(out IAdresERP adres, out string err, int adr_id)
        {
            // Every failure path ends with adres set to null, a message in err and a false result.
            // This covers an exception thrown by the query or by entity conversion. Callers should
            // test the return value before using adres.
            try
            {
                // The derived table T unions five branches, each tagging its rows with a literal
                // adr_TypAdresu. Types 1, 2 and 3 join Podmioty through the basic, correspondence
                // and delivery link columns of Adresy_AdresPodmiotu, and keep Typ 1 or 2 with
                // Podtyp other than 11. Type 7 covers every row of Magazyny, and type 8 covers
                // basic links of Podtyp 11 parties. UNION matches columns by position, so every
                // branch must list the same columns in the same order. The outer WHERE then keeps
                // rows whose adr_Id equals the bound @id.
                using (DataTable dt = BazaSQL.Zapytanie(@"
                    SELECT * FROM
                    (
                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    pd.Id AS adr_IdObiektu,
	                    1 AS adr_TypAdresu,
	                    pd.NazwaSkrocona AS adr_Nazwa,
	                    ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                    pd.Telefon AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    pd.NIP as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                    FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                    WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                    UNION

                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    pd.Id AS adr_IdObiektu,
	                    2 AS adr_TypAdresu,
	                    pd.NazwaSkrocona AS adr_Nazwa,
	                    ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                    pd.Telefon AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    pd.NIP as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                    FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuKorespondencyjnego_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                    WHERE ap.PodmiotAdresuKorespondencyjnego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                    UNION

                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    pd.Id AS adr_IdObiektu,
	                    3 AS adr_TypAdresu,
	                    pd.NazwaSkrocona AS adr_Nazwa,
	                    ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                    pd.Telefon AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    pd.NIP as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                    FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuDostaw_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                    WHERE ap.PodmiotAdresuDostaw_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                    UNION

                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    mg.Id AS adr_IdObiektu,
	                    7 AS adr_TypAdresu,
	                    mg.Nazwa AS adr_Nazwa,
	                    mg.Nazwa AS adr_NazwaPelna,
	                    '' AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    '' as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    mg.Symbol AS adr_Symbol
                    FROM [ModelDanychContainer].[Magazyny] mg
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = mg.Adres_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id

                    UNION

                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    pd.Id AS adr_IdObiektu,
	                    8 AS adr_TypAdresu,
	                    pd.NazwaSkrocona AS adr_Nazwa,
	                    ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                    pd.Telefon AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    pd.NIP as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                    FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                    WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND pd.Podtyp = 11
                    ) T 
                    WHERE T.adr_Id =  @id",
                    new SqlParameter[] { new SqlParameter("@id", adr_id) }
                    , 10))
                {
                    // Exactly one row counts as success. Zero rows go to the else branch: an
                    // unknown Id, or a warehouse without an address, whose adr_Id is NULL and
                    // never equals @id. More than one row also goes there, which happens when one
                    // Adresy_AdresPodmiotu row fills several link columns: it then appears once
                    // per branch with a different adr_TypAdresu. dt is not checked for null here,
                    // so a null table surfaces as an exception from dt.Rows in the catch block.
                    if (dt.Rows.Count == 1)
                    {
                        // The single row is passed with BazaERP to Adres.EncjaZRow, the same
                        // conversion every method in this class uses. The out parameter is typed
                        // IAdresERP, so callers see the interface rather than the NX entity type.
                        adres = Adres.EncjaZRow(dt.Rows[0], BazaERP);
                        // An empty err marks success. Every success path in this class sets err to
                        // an empty string, never to null.
                        err = "";
                        return true;
                    }
                    else
                    {
                        // Both out parameters must be assigned before returning, so adres is
                        // explicitly nulled even though nothing was read.
                        adres = null;
                        // The message names the method and the requested Id, formatted with
                        // NaString. It only says that the row count was not one, so a missing
                        // address and a duplicated one look the same to the caller.
                        err = "PobierzAdres(" + adr_id.NaString() + "): dt.Rows.Count != 1";
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions from BazaSQL.Zapytanie, from reading dt.Rows or from Adres.EncjaZRow
                // all land here. The message keeps the same prefix as the count failure, followed
                // by the exception text. The caller gets only this string, not the exception
                // object.
                err = "PobierzAdres(" + adr_id.NaString() + "): " + ex.Message;
                adres = null;
                return false;
            }
        }

        /// <summary>
        /// Pobiera adres obiektu o podanym typie adresu
        /// (takze adres obiektow innych niż firma jak np magazyn)
        /// </summary>
        /// <param name="adres">out Obiekt adresu</param>
        /// <param name="err">out Ewentualne błędy</param>
        /// <param name="adr_IdObiektu">Id obiektu (magazyn, firma itp)</param>
        /// <param name="adr_TypAdresu">Typ adresu</param>
        /// <returns>Czy pobralo obiekt</returns>
        public bool PobierzAdres(out IAdresERP adres, out string err, int adr_IdObiektu, int adr_TypAdresu)
        {
            // Same result contract as the Id overload: true with exactly one entity, otherwise a
            // null adres, a message in err and false.
            try
            {
                // The union is identical to the Id overload; only the outer filter on two bound
                // parameters differs. adr_IdObiektu holds a Podmioty Id for types 1, 2, 3 and 8
                // and a Magazyny Id for type 7, so the type decides which table the object Id
                // refers to. For example, (15, 7) finds warehouse 15, while (15, 1) finds the
                // basic address of party 15. In branches 1 to 3, the pd.Typ and pd.Podtyp tests in
                // WHERE are never true when the LEFT OUTER JOIN found no Podmioty row, so such
                // links are dropped. Branch 8 tests only Podtyp.
                using (DataTable dt = BazaSQL.Zapytanie(@"
                    SELECT * FROM
                    (
                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    pd.Id AS adr_IdObiektu,
	                    1 AS adr_TypAdresu,
	                    pd.NazwaSkrocona AS adr_Nazwa,
	                    ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                    pd.Telefon AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    pd.NIP as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                    FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                    WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                    UNION

                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    pd.Id AS adr_IdObiektu,
	                    2 AS adr_TypAdresu,
	                    pd.NazwaSkrocona AS adr_Nazwa,
	                    ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                    pd.Telefon AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    pd.NIP as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                    FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuKorespondencyjnego_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                    WHERE ap.PodmiotAdresuKorespondencyjnego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                    UNION

                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    pd.Id AS adr_IdObiektu,
	                    3 AS adr_TypAdresu,
	                    pd.NazwaSkrocona AS adr_Nazwa,
	                    ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                    pd.Telefon AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    pd.NIP as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                    FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuDostaw_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                    WHERE ap.PodmiotAdresuDostaw_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                    UNION

                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    mg.Id AS adr_IdObiektu,
	                    7 AS adr_TypAdresu,
	                    mg.Nazwa AS adr_Nazwa,
	                    mg.Nazwa AS adr_NazwaPelna,
	                    '' AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    '' as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    mg.Symbol AS adr_Symbol
                    FROM [ModelDanychContainer].[Magazyny] mg
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = mg.Adres_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id

                    UNION

                    SELECT
	                    adr.Panstwo_Id AS adr_IdPanstwo,
	                    adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                    adrs.Gmina_Id AS adr_IdGminy,
	                    adr.Id AS adr_Id,
	                    pd.Id AS adr_IdObiektu,
	                    8 AS adr_TypAdresu,
	                    pd.NazwaSkrocona AS adr_Nazwa,
	                    ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                    pd.Telefon AS adr_Telefon,
	                    '' AS adr_Faks,
	                    adrs.Ulica AS adr_Ulica,
	                    adrs.NrDomu AS adr_NrDomu,
	                    adrs.NrLokalu AS adr_NrLokalu,
	                    adr.LiniaCalosc AS adr_Adres,
	                    adrs.KodPocztowy as adr_Kod,
                        adrs.Miejscowosc as adr_Miejscowosc,
	                    pd.NIP as adr_NIP,
	                    adrs.Poczta as adr_Poczta,
	                    pw.Nazwa adr_Powiat,
	                    '' AS adr_Skrytka,
	                    pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                    FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                    LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                    LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                    WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND pd.Podtyp = 11
                    ) T 
                    WHERE T.adr_IdObiektu = @adr_IdObiektu AND T.adr_TypAdresu = @adr_TypAdresu",
                    new SqlParameter[]
                    {
                        new SqlParameter("@adr_IdObiektu", adr_IdObiektu),
                        new SqlParameter("@adr_TypAdresu", adr_TypAdresu)
                    }
                    , 10
                    ))
                {
                    // One row is expected for a given object and type. A party with no link in
                    // that role gives zero rows, and a party linked to several addresses in the
                    // same role gives several; both count as failure. A warehouse without an
                    // address still gives one row, with NULL address columns, because branch 7 has
                    // no WHERE clause and uses only LEFT OUTER JOINs from Magazyny.
                    if (dt.Rows.Count == 1)
                    {
                        // Conversion matches the Id overload, so an entity read by object and type
                        // is built from exactly the same column set as one read by address Id.
                        adres = Adres.EncjaZRow(dt.Rows[0], BazaERP);
                        // As in every success path of the class, err is cleared to an empty
                        // string.
                        err = "";
                        return true;
                    }
                    else
                    {
                        // The out parameter overwrites the caller's variable with null, so a
                        // caller that ignores the return value cannot keep an earlier address by
                        // mistake.
                        adres = null;
                        // Both inputs appear in the message, object Id first and then the type, in
                        // the same order as the method's parameters.
                        err = "PobierzAdres(" + adr_IdObiektu.NaString() + ", " + adr_TypAdresu.NaString() + "): dt.Rows.Count != 1";
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception text is appended under the same prefix. The string tells which
                // lookup failed, but not whether the query or the entity conversion threw.
                err = "PobierzAdres(" + adr_IdObiektu.NaString() + ", " + adr_TypAdresu.NaString() + "): " + ex.Message;
                adres = null;
                return false;
            }
        }

        /// <summary>
        /// Pobiera wszystkie adresy [POWOLNE]
        /// (takze adres obiektu innych niz firma, jak np magazyn)
        /// </summary>
        /// <param name="adresy">out Obiekty adresów</param>
        /// <param name="err">out Ewentualne błędy</param>
        /// <returns>Czy pobrano obiekty</returns>
        public bool PobierzAdresy(out IAdresERP[] adresy, out string err)
        {
            // This overload reads every address the union yields, with no outer WHERE, so its cost
            // grows with the number of party links and warehouses.
            try
            {
                // No outer filter applies, so T is returned whole. A party with basic,
                // correspondence and delivery links contributes up to three rows, one per role.
                // Every warehouse contributes one row even without an address, and then carries
                // empty strings for Telefon and NIP. Faks and Skrytka are empty strings in all
                // branches. adr_NazwaPelna takes the Firmy name when one exists and otherwise
                // falls back to NazwaSkrocona. The cast types the null argument as the parameter
                // array, so the query runs with no parameters. The ORDER BY sits inside a SQL
                // comment, so the row order is whatever the server returns.
                using (DataTable dt = BazaSQL.Zapytanie(@"
                     SELECT * FROM
                        (
                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        1 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        2 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuKorespondencyjnego_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuKorespondencyjnego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        3 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuDostaw_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuDostaw_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        mg.Id AS adr_IdObiektu,
	                        7 AS adr_TypAdresu,
	                        mg.Nazwa AS adr_Nazwa,
	                        mg.Nazwa AS adr_NazwaPelna,
	                        '' AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        '' as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        mg.Symbol AS adr_Symbol
                        FROM [ModelDanychContainer].[Magazyny] mg
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = mg.Adres_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        8 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND pd.Podtyp = 11
                        ) T 
                    /*ORDER BY T.adr_NazwaPelna ASC*/", (SqlParameter[])null, 10))
                {
                    // The list methods check dt for null, unlike the single-row lookups. A null
                    // table is reported as failure with its own message, while an empty table
                    // counts as success with an empty array.
                    if (dt != null)
                    {
                        // Rows are converted one by one into a List and copied to an array at the
                        // end, so the array keeps the table's row order.
                        List<IAdresERP> lst = new List<IAdresERP>();
                        // An exception from EncjaZRow on any single row aborts the whole call
                        // through the catch block. No partial array is ever returned.
                        foreach (DataRow row in dt.Rows)
                        {
                            lst.Add(Adres.EncjaZRow(row, BazaERP));
                        }

                        // ToArray copies the list into the IAdresERP array held by the out
                        // parameter. An empty table gives a zero-length array, not null.
                        adresy = lst.ToArray();
                        // Success is signalled by an empty err, consistent with the other methods.
                        err = "";
                        return true;
                    }
                    else
                    {
                        // On failure adresy is null rather than empty. A caller can tell a failed
                        // read from an empty result by the return value or by this null.
                        adresy = null;
                        err = "PobierzAdresy(): dt == null";
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one raised while converting a single row, is reported
                // with the method prefix and the exception text, and adresy is left null.
                err = "PobierzAdresy(): " + ex.Message;
                adresy = null;
                return false;
            }
        }

        /// <summary>
        /// Pobiera adresy podanego typu dla podanych obiektów
        /// (takze adres obiektow innych niż firma jak np magazyn)
        /// </summary>
        /// <param name="adresy">out Obiekty adresów</param>
        /// <param name="err">out Ewentualne błędy</param>
        /// <param name="idsObiektu">Id obiektów</param>
        /// <param name="typ">Typ adresu</param>
        /// <returns>Czy pobrano obiekty</returns>
        public bool PobierzAdresy(out IAdresERP[] adresy, out string err, int[] idsObiektu, TypAdresuERP typ)
        {
            // A null idsObiektu makes Count() throw ArgumentNullException. The catch below turns
            // that into false and a message, so null is not treated like an empty array.
            try
            {
                // An empty id list returns success with an empty array without querying the
                // database. Without this check the IN list would be empty, and IN () is a syntax
                // error in SQL Server.
                if (idsObiektu.Count() == 0)
                {
                    // A zero-length Adres array can be assigned to the IAdresERP[] out parameter
                    // through array covariance.
                    err = ""; adresy = new Adres[] { };
                    return true;
                }

                // The ids are joined with commas; for example {5, 12, 40} becomes 5,12,40. This
                // text is inserted into the IN list of the outer WHERE rather than passed as a
                // SqlParameter. Duplicate ids do no harm, because IN matches each row at most
                // once.
                string ids = String.Join(",", idsObiektu.Select(x => x.ToString()).ToArray());

                // The same union as the other methods, filtered by the inserted id list and by
                // @adr_TypAdresu, which is bound from (int)typ. Each id is compared with
                // adr_IdObiektu, which holds party Ids for types 1, 2, 3 and 8 and warehouse Ids
                // for type 7, so what the ids mean depends on typ. Ids that match nothing are
                // simply absent, and the result does not say which ones are missing. The closing
                // part of the text is concatenated after the id list, and its ORDER BY stays
                // commented out.
                using (DataTable dt = BazaSQL.Zapytanie(@"
                        SELECT * FROM
                        (
                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        1 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        2 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuKorespondencyjnego_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuKorespondencyjnego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        3 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuDostaw_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuDostaw_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        mg.Id AS adr_IdObiektu,
	                        7 AS adr_TypAdresu,
	                        mg.Nazwa AS adr_Nazwa,
	                        mg.Nazwa AS adr_NazwaPelna,
	                        '' AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        '' as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        mg.Symbol AS adr_Symbol
                        FROM [ModelDanychContainer].[Magazyny] mg
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = mg.Adres_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        8 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND pd.Podtyp = 11
                        ) T 
                    WHERE T.adr_IdObiektu IN (" + ids + ") AND T.adr_TypAdresu = @adr_TypAdresu\r\n" +
                    "                    /*ORDER BY T.adr_NazwaPelna ASC*/",
                    new SqlParameter("@adr_TypAdresu", (int)typ)
                    , 5))
                {
                    // A null table is a failure. An empty table, for instance when none of the ids
                    // has an address of this type, is a success with an empty array.
                    if (dt != null)
                    {
                        List<IAdresERP> lst = new List<IAdresERP>();
                        // One entity is created per row. A party linked to several addresses in
                        // the same role produces several entities for the same id, so the result
                        // can be longer than idsObiektu.
                        foreach (DataRow row in dt.Rows)
                        {
                            lst.Add(Adres.EncjaZRow(row, BazaERP));
                        }

                        // The array follows the table's row order, which is not defined because no
                        // ORDER BY is active. Callers should match entities back to ids through
                        // their own fields rather than by position.
                        adresy = lst.ToArray();
                        err = "";
                        return true;
                    }
                    else
                    {
                        // adresy is null on this path, not empty, so a failed read stays
                        // distinguishable from an id list that matched nothing.
                        adresy = null;
                        err = "PobierzAdresy(): dt == null";
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // The prefix is the same as in the parameterless overload, so the message alone
                // does not tell which of the two list overloads failed. adresy is null here as
                // well.
                err = "PobierzAdresy(): " + ex.Message;
                adresy = null;
                return false;
            }
        }

        /// <summary>
        /// Pobiera adresy podanego typu
        /// (takze adres obiektow innych niż firma jak np magazyn)
        /// </summary>
        /// <param name="adresy">out Obiekty adresów</param>
        /// <param name="err">out Ewentualne błędy</param>
        /// <param name="typ">Typ adresu</param>
        /// <returns>Czy pobrano obiekty</returns>
        public bool PobierzAdresy_WgTyp(out IAdresERP[] adresy, out string err, TypAdresuERP typ)
        {
            // Reads every address of one type across all parties or all warehouses, with the same
            // out and err contract as the other list methods.
            try
            {

                // The union is filtered only by @adr_TypAdresu, bound from (int)typ. Only 1, 2, 3,
                // 7 and 8 ever appear as adr_TypAdresu, so an enum value with any other underlying
                // number returns true with an empty array rather than an error. With 7 the result
                // has one entity per warehouse, including warehouses without an address. With 1 it
                // has one entity per basic link of a party whose Typ is 1 or 2 and whose Podtyp is
                // not 11. The ORDER BY stays commented out.
                using (DataTable dt = BazaSQL.Zapytanie(@"
                     SELECT * FROM
                        (
                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        1 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        2 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuKorespondencyjnego_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuKorespondencyjnego_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        3 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuDostaw_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuDostaw_Id IS NOT NULL AND (pd.Typ = 1 OR pd.Typ = 2) AND pd.Podtyp <> 11

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        mg.Id AS adr_IdObiektu,
	                        7 AS adr_TypAdresu,
	                        mg.Nazwa AS adr_Nazwa,
	                        mg.Nazwa AS adr_NazwaPelna,
	                        '' AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        '' as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        mg.Symbol AS adr_Symbol
                        FROM [ModelDanychContainer].[Magazyny] mg
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = mg.Adres_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id

                        UNION

                        SELECT
	                        adr.Panstwo_Id AS adr_IdPanstwo,
	                        adrs.Wojewodztwo_Id AS adr_IdWojewodztwo,
	                        adrs.Gmina_Id AS adr_IdGminy,
	                        adr.Id AS adr_Id,
	                        pd.Id AS adr_IdObiektu,
	                        8 AS adr_TypAdresu,
	                        pd.NazwaSkrocona AS adr_Nazwa,
	                        ISNULL(fi.Nazwa, pd.NazwaSkrocona) AS adr_NazwaPelna,
	                        pd.Telefon AS adr_Telefon,
	                        '' AS adr_Faks,
	                        adrs.Ulica AS adr_Ulica,
	                        adrs.NrDomu AS adr_NrDomu,
	                        adrs.NrLokalu AS adr_NrLokalu,
	                        adr.LiniaCalosc AS adr_Adres,
	                        adrs.KodPocztowy as adr_Kod,
                            adrs.Miejscowosc as adr_Miejscowosc,
	                        pd.NIP as adr_NIP,
	                        adrs.Poczta as adr_Poczta,
	                        pw.Nazwa adr_Powiat,
	                        '' AS adr_Skrytka,
	                        pd.Sygnatura_PelnaSygnatura AS adr_Symbol
                        FROM [ModelDanychContainer].[Adresy_AdresPodmiotu] ap
                        LEFT OUTER JOIN [ModelDanychContainer].[Adresy] adr ON adr.Id = ap.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[AdresySzczegoly] adrs ON adrs.Adres_Id = adr.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Podmioty] pd ON pd.Id = ap.PodmiotAdresuPodstawowego_Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Gminy] as gm ON adrs.Gmina_Id = gm.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Powiaty] as pw ON gm.Powiat_Id = pw.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[Firmy] fi ON fi.Firma_Podmiot_Id = pd.Id
                        WHERE ap.PodmiotAdresuPodstawowego_Id IS NOT NULL AND pd.Podtyp = 11
                        ) T 
                    WHERE T.adr_TypAdresu = @adr_TypAdresu
                    /*ORDER BY T.adr_NazwaPelna ASC*/",
                    new SqlParameter[] { new SqlParameter("@adr_TypAdresu", (int)typ) }
                    , 10))
                {
                    // Same null contract as the other list methods: a null table fails, and an
                    // empty table succeeds with an empty array.
                    if (dt != null)
                    {
                        // Rows are added one at a time from a single thread. ConcurrentBag is an
                        // unordered collection, so the array from ToArray need not follow the row
                        // order, and callers must not rely on any ordering of the result.
                        ConcurrentBag<IAdresERP> lst = new ConcurrentBag<IAdresERP>();
                        foreach (DataRow row in dt.Rows)
                        {
                            // Each entity is built exactly as in the other methods. A conversion
                            // exception on any row leaves adresy null through the catch block,
                            // with no partial result.
                            lst.Add(Adres.EncjaZRow(row, BazaERP));
                        }

                        // ToArray snapshots the bag into the out array. An empty bag gives a
                        // zero-length array, so a type with no addresses still counts as success.
                        adresy = lst.ToArray();
                        err = "";
                        return true;
                    }
                    else
                    {
                        // The failure message carries the PobierzAdresy() prefix, not this
                        // method's own name, so log text looks the same as for the list overloads.
                        adresy = null;
                        err = "PobierzAdresy(): dt == null";
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions go to err with the same PobierzAdresy() prefix, and adresy is null,
                // matching the other list methods.
                err = "PobierzAdresy(): " + ex.Message;
                adresy = null;
                return false;
            }
        }
    }
}
