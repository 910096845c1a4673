/*
 * Looks up business partners in the ModelDanychContainer tables and turns result rows into
 * IKontrahentERP records through KontrahentNX.EncjaZRow. Each method runs one SQL query through
 * BazaSQL.Zapytanie inside a using block. Every query selects the same kh_ columns from Podmioty,
 * left-joined to the primary contact of Rodzaj_Id 3, to person and company data, and to the group.
 * Results come back through out parameters: a bool for success and a message in err. Exceptions
 * are reported like a failed lookup. Single-record lookups demand exactly one row, array lookups
 * map every row, and one filtered overload merges each partner's repeated rows into one record
 * with its group, address and features.
 */
using adBazaERP;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adBazaNXv2.Encje;
using adWspolne;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;

namespace adBazaNXv2.Managery
{
    /// <summary>
    /// ComVisible(false) keeps this class out of COM type exposure even when the assembly as a
    /// whole is COM-visible. The class declares no fields, so each lookup depends only on its
    /// arguments, the database and the objects the base constructor received.
    /// </summary>
    [ComVisible(false)]
    public class KontrahenciNXMgr : MgrBazowy<KontrahentNX, IKontrahentERP>, IKontrahenciMgr
    {
        /// <summary>
        /// The IBazaERP instance goes to the MgrBazowy constructor unchanged. Nothing else runs
        /// here, so construction does not touch the database.
        /// </summary>
        public KontrahenciNXMgr(IBazaERP erp) : base(erp) { }

        /// <summary>
        /// Looks up one partner by Podmioty.Id. Success returns true, the mapped record and an
        /// empty err. A missing or repeated row returns false with kontrahent set to null, so the
        /// bool must be tested before the record is used.
        /// </summary>
        public bool PobierzKontrahenta(out IKontrahentERP kontrahent, out string err, int kh_id)
        {
            // The query, the row count test and the mapping all sit inside the try. An SQL error,
            // a connection failure or an exception thrown by EncjaZRow all reach the catch and end
            // as false, with e.Message appended to the text.
            try
            {
                // All joins are left joins, so a partner without an e-mail, person data, company
                // data or group is still returned, with nulls in those columns.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT
                        pg.Grupy_Id AS kh_IdGrupa,
                        p.Id as kh_Id, 
	                    p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                    0 AS kh_Rodzaj,
                        f.REGON as kh_REGON, 
                        '' as kh_Kontakt, 
	                    CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                        o.PESEL as kh_PESEL, 
                        o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                        p.Domena as kh_WWW, 
                        k.Wartosc as kh_EMail, 
	                    p.Uwagi AS kh_Uwagi,
	                    CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                        o.Imie as kh_Imie, 
                        o.Nazwisko as kh_Nazwisko,
	                    p.Jednorazowy AS kh_Jednorazowy
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
                    WHERE p.Id = @id"
                    , new SqlParameter[] { new SqlParameter("@id", kh_id) })
                )
                {
                    // Exactly one row is required. Both no match and several rows fail, and
                    // several rows can come from the joins, for example a partner in two groups.
                    if (dt.Rows.Count == 1)
                    {
                        // The record is mapped from the kh_ aliases selected above, so renaming a
                        // column alias changes what KontrahentNX.EncjaZRow receives.
                        kontrahent = KontrahentNX.EncjaZRow(dt.Rows[0], BazaERP);
                        // On success err is set to string.Empty rather than null, the same
                        // convention every success path in this class follows.
                        err = string.Empty;
                        // Returning true means EncjaZRow finished for the single row. An exception
                        // thrown there would have gone to the catch instead.
                        return true;
                    }
                    else { kontrahent = null; err = "PobierzUzytkownika(" + kh_id.NaString() + "): dt.Rows.Count != 1"; return false; }
                }
            }
            catch (Exception e) { err = "PobierzUzytkownika(" + kh_id.NaString() + "): " + e.Message; kontrahent = null; return false; }
        }

        public bool PobierzKontrahentaWgSymbol(out IKontrahentERP kontrahent, out string err, string symbol)
        {
            // The catch builds its message from symbol through NaString, in the same way as the id
            // lookup, and leaves kontrahent null.
            try
            {
                // The column list and joins are the same as in the id lookup, and only the WHERE
                // clause differs. Every query in this class feeds the same KontrahentNX.EncjaZRow,
                // so a column alias changed in one of them also changes what that factory sees for
                // this lookup.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT
                        pg.Grupy_Id AS kh_IdGrupa,
                        p.Id as kh_Id, 
	                    p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                    0 AS kh_Rodzaj,
                        f.REGON as kh_REGON, 
                        '' as kh_Kontakt, 
	                    CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                        o.PESEL as kh_PESEL, 
                        o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                        p.Domena as kh_WWW, 
                        k.Wartosc as kh_EMail, 
	                    p.Uwagi AS kh_Uwagi,
	                    CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                        o.Imie as kh_Imie, 
                        o.Nazwisko as kh_Nazwisko,
	                    p.Jednorazowy AS kh_Jednorazowy
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
                    WHERE p.Sygnatura_PelnaSygnatura = @symbol"
                    , new SqlParameter[] { new SqlParameter("@symbol", symbol) })
                )
                {
                    // A symbol shared by several partners, or one partner repeated by the joins,
                    // fails like a missing one.
                    if (dt.Rows.Count == 1)
                    {
                        // The row is mapped only after the count test, so a returned record stands
                        // for exactly one Podmioty row and one join combination.
                        kontrahent = KontrahentNX.EncjaZRow(dt.Rows[0], BazaERP);
                        // On success err is cleared to string.Empty, never left null.
                        err = string.Empty;
                        // true always comes with a set record. Both false paths below pair with a
                        // null kontrahent.
                        return true;
                    }
                    else { kontrahent = null; err = "PobierzKontrahentaWgSymbol(" + symbol.NaString() + "): dt.Rows.Count != 1"; return false; }
                }
            }
            catch (Exception e) { err = "PobierzKontrahentaWgSymbol(" + symbol.NaString() + "): " + e.Message; kontrahent = null; return false; }
        }

        /// <summary>
        /// Looks up one partner by e-mail, matching k.Wartosc exactly under the column's collation.
        /// Only the primary contact of Rodzaj_Id 3 is considered, because that condition sits in
        /// the join itself.
        /// </summary>
        public bool PobierzKontrahentaWgEmail(out IKontrahentERP kontrahent, out string err, string email)
        {
            // As in the other single lookups, any exception, including one raised while the row is
            // mapped, becomes false with e.Message in err.
            try
            {
                // The filter on k.Wartosc excludes partners without a primary contact of Rodzaj_Id
                // 3, even though the join to Kontakty is a left join.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT
                        pg.Grupy_Id AS kh_IdGrupa,
                        p.Id as kh_Id, 
	                    p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                    0 AS kh_Rodzaj,
                        f.REGON as kh_REGON, 
                        '' as kh_Kontakt, 
	                    CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                        o.PESEL as kh_PESEL, 
                        o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                        p.Domena as kh_WWW, 
                        k.Wartosc as kh_EMail, 
	                    p.Uwagi AS kh_Uwagi,
	                    CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                        o.Imie as kh_Imie, 
                        o.Nazwisko as kh_Nazwisko,
	                    p.Jednorazowy AS kh_Jednorazowy
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
                    WHERE k.Wartosc = @email"
                    , new SqlParameter[] { new SqlParameter("@email", email) })
                )
                {
                    // With the same address on two partners this overload fails. The array
                    // overload below returns all of them.
                    if (dt.Rows.Count == 1)
                    {
                        // The WHERE on k.Wartosc means the kh_EMail column of this row holds the
                        // matched contact value, not a null from the left join.
                        kontrahent = KontrahentNX.EncjaZRow(dt.Rows[0], BazaERP);
                        // err is set to string.Empty on success.
                        err = string.Empty;
                        return true;
                    }
                    else { kontrahent = null; err = "PobierzKontrahentaWgEmail(" + email.NaString() + "): dt.Rows.Count != 1"; return false; }
                }
            }
            catch (Exception e) { err = "PobierzKontrahentaWgEmail(" + email.NaString() + "): " + e.Message; kontrahent = null; return false; }
        }

        /// <summary>
        /// Returns every partner whose primary contact of Rodzaj_Id 3 equals email. No match gives
        /// success with an empty array.
        /// </summary>
        public bool PobierzKontrahentaWgEmail(out IKontrahentERP[] kontrahenci, out string err, string email)
        {
            // The try surrounds the whole array build. If EncjaZRow throws on any row, the partly
            // filled list is dropped, and the caller gets null with false instead of a shorter
            // array.
            try
            {
                // The column list, joins and filter are the same as in the single-row e-mail
                // overload. Only the handling of the rows afterwards differs.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT
                            pg.Grupy_Id AS kh_IdGrupa,
                            p.Id as kh_Id, 
	                        p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                        0 AS kh_Rodzaj,
                            f.REGON as kh_REGON, 
                            '' as kh_Kontakt, 
	                        CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                            o.PESEL as kh_PESEL, 
                            o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                            p.Domena as kh_WWW, 
                            k.Wartosc as kh_EMail, 
	                        p.Uwagi AS kh_Uwagi,
	                        CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                            o.Imie as kh_Imie, 
                            o.Nazwisko as kh_Nazwisko,
	                        p.Jednorazowy AS kh_Jednorazowy
	                        /*p.NIP AS adr_NIP,
	                        LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(
	                            STUFF((SELECT   '' + SUBSTRING(p.NIP,Nums.number,1)FROM Nums WHERE ISNUMERIC(SUBSTRING(p.NIP,Nums.number,1))=1 FOR XML PATH('')),1,0,''),
	                            '$',''), '-',''), '+',''), ',' ,''), '.', ''), '\',''))) AS NIP*/
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
	                    WHERE k.Wartosc = @email"
                    , new SqlParameter[] { new SqlParameter("@email", email) })
                )
                {
                    // On success, an empty result is a zero-length array, never null.
                    if (dt != null)
                    {
                        // Rows are mapped in the order the server returns them. The query has no
                        // ORDER BY, so that order is not defined. A partner in two groups produces
                        // two rows, and therefore two records.
                        List<IKontrahentERP> krh = new List<IKontrahentERP>();
                        // Every row is mapped, and nothing checks for a repeated kh_Id.
                        foreach (DataRow row in dt.Rows)
                        {
                            // Each row becomes its own record through the same factory the single
                            // lookups use.
                            krh.Add(KontrahentNX.EncjaZRow(row, BazaERP));
                        }
                        // ToArray copies the list into a new array sized to the row count: three
                        // rows give a three-element array.
                        kontrahenci = krh.ToArray();
                        err = string.Empty;
                        // true is returned even when nothing matched. An unknown address is not an
                        // error for this overload.
                        return true;
                    }
                    else
                    { kontrahenci = null; err = "PobierzKontrahentow(): dt == null"; return false; }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow(): " + ex.Message; kontrahenci = null; return false; }
        }

        /// <summary>
        /// Matches on the stored NIP reduced to digits. The parameter must therefore hold digits
        /// only: a stored "PL 123-456" compares as "123456".
        /// </summary>
        public bool PobierzKontrahentaWgNIP(out IKontrahentERP[] kontrahenci, out string err, string NIPoczyszczony)
        {
            // For each partner, the correlated subquery walks positions 1 to 256 of p.NIP with
            // SUBSTRING, keeps the characters ISNUMERIC accepts, and joins them with FOR XML
            // PATH(''). STUFF(…,1,0,'') inserts nothing. The REPLACE chain then removes '$', '-',
            // '+', ',', '.' and '\', which ISNUMERIC can accept on their own, and LTRIM/RTRIM drop
            // outer spaces. Trace: in "PL 123-456" the letters fail ISNUMERIC, the '-' passes and
            // is then removed by REPLACE, and the result "123456" is compared with @NIP.
            try
            {
                // The T1–T4 cross joins grow the row count 2, 4, 16, 256, so Nums numbers 1 to
                // 256. This is the longest stored NIP that the digit filter below reads fully.
                using (var dt = BazaSQL.Zapytanie(@"
                    WITH T1(number) AS (SELECT 1 UNION ALL SELECT 1),
                    T2(number)  AS (SELECT 1 FROM T1 AS a cross join T1 as b),
                    T3(number)  AS (SELECT 1 FROM T2 AS a cross join T2 as b),
                    T4(number)  AS (SELECT 1 FROM T3 AS a cross join T3 as b),
                    Nums(number) AS (SELECT ROW_NUMBER() OVER(ORDER BY (SELECT NULL)) 
                    from T4)

                        SELECT
                            pg.Grupy_Id AS kh_IdGrupa,
                            p.Id as kh_Id, 
	                        p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                        0 AS kh_Rodzaj,
                            f.REGON as kh_REGON, 
                            '' as kh_Kontakt, 
	                        CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                            o.PESEL as kh_PESEL, 
                            o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                            p.Domena as kh_WWW, 
                            k.Wartosc as kh_EMail, 
	                        p.Uwagi AS kh_Uwagi,
	                        CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                            o.Imie as kh_Imie, 
                            o.Nazwisko as kh_Nazwisko,
	                        p.Jednorazowy AS kh_Jednorazowy
	                        /*p.NIP AS adr_NIP,
	                        LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(
	                            STUFF((SELECT   '' + SUBSTRING(p.NIP,Nums.number,1)FROM Nums WHERE ISNUMERIC(SUBSTRING(p.NIP,Nums.number,1))=1 FOR XML PATH('')),1,0,''),
	                            '$',''), '-',''), '+',''), ',' ,''), '.', ''), '\',''))) AS NIP*/
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
	                    WHERE LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(
	                        STUFF((SELECT   '' + SUBSTRING(p.NIP,Nums.number,1)FROM Nums WHERE ISNUMERIC(SUBSTRING(p.NIP,Nums.number,1))=1 FOR XML PATH('')),1,0,''),
	                        '$',''), '-',''), '+',''), ',' ,''), '.', ''), '\',''))) = @NIP"
                    , new SqlParameter[] { new SqlParameter("@NIP", NIPoczyszczony) })
                )
                {
                    // A non-null table is mapped row by row with no merging, so a partner in two
                    // groups appears twice in the result.
                    if (dt != null)
                    {
                        // The list collects one record for each returned row.
                        List<IKontrahentERP> krh = new List<IKontrahentERP>();
                        foreach (DataRow row in dt.Rows)
                        {
                            krh.Add(KontrahentNX.EncjaZRow(row, BazaERP));
                        }
                        // The list is copied into the returned array. No matching NIP gives a
                        // zero-length array with true.
                        kontrahenci = krh.ToArray();
                        err = string.Empty;
                        // Success does not mean a match. The caller checks the array length for
                        // that.
                        return true;
                    }
                    else
                    { kontrahenci = null; err = "PobierzKontrahentow(): dt == null"; return false; }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow(): " + ex.Message; kontrahenci = null; return false; }
        }

        /// <summary>
        /// Compares the stored NIP text exactly, with no removal of separators, so the format must
        /// match what is stored.
        /// </summary>
        public bool PobierzKontrahentaWgNIPnawprost(out IKontrahentERP[] kontrahenci, out string err, string NIP)
        {
            // The query and the loop both run inside the try, so any exception ends as false with
            // kontrahenci null.
            try
            {
                // Only the WHERE clause differs from the other lookups. For example, a parameter
                // "123-456" finds a NIP stored as "123-456" but not one stored as "123456", which
                // the digit-reducing lookup above would find.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT
                            pg.Grupy_Id AS kh_IdGrupa,
                            p.Id as kh_Id, 
	                        p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                        0 AS kh_Rodzaj,
                            f.REGON as kh_REGON, 
                            '' as kh_Kontakt, 
	                        CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                            o.PESEL as kh_PESEL, 
                            o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                            p.Domena as kh_WWW, 
                            k.Wartosc as kh_EMail, 
	                        p.Uwagi AS kh_Uwagi,
	                        CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                            o.Imie as kh_Imie, 
                            o.Nazwisko as kh_Nazwisko,
	                        p.Jednorazowy AS kh_Jednorazowy
	                        /*p.NIP AS adr_NIP,
	                        LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(
	                            STUFF((SELECT   '' + SUBSTRING(p.NIP,Nums.number,1)FROM Nums WHERE ISNUMERIC(SUBSTRING(p.NIP,Nums.number,1))=1 FOR XML PATH('')),1,0,''),
	                            '$',''), '-',''), '+',''), ',' ,''), '.', ''), '\',''))) AS NIP*/
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
	                    WHERE p.NIP = @NIP"
                    , new SqlParameter[] { new SqlParameter("@NIP", NIP) })
                )
                {
                    // The null test on dt only guards the loop. A non-null empty table still leads
                    // to success.
                    if (dt != null)
                    {
                        List<IKontrahentERP> krh = new List<IKontrahentERP>();
                        foreach (DataRow row in dt.Rows)
                        {
                            krh.Add(KontrahentNX.EncjaZRow(row, BazaERP));
                        }
                        // Each returned row becomes one element, in server order.
                        kontrahenci = krh.ToArray();
                        err = string.Empty;
                        // true with an empty array when no stored NIP matches the text exactly.
                        return true;
                    }
                    else
                    { kontrahenci = null; err = "PobierzKontrahentow(): dt == null"; return false; }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow(): " + ex.Message; kontrahenci = null; return false; }
        }

        /// <summary>
        /// Looks up partners whose stored NIP text equals any entry of NIPy, with the same
        /// exact-format comparison as the single-NIP overload. A repeated entry only repeats a
        /// value in the list. IN still returns each matching row once.
        /// </summary>
        public bool PobierzKontrahentaWgNIPnawprost(out IKontrahentERP[] kontrahenci, out string err, string[] NIPy)
        {
            // A null or empty list returns success with no rows. Building "IN ()" with no values
            // would be invalid SQL.
            if (NIPy == null || NIPy.Count() == 0)
            {
                // A new zero-length array is returned, so this early path, like the query paths on
                // success, hands back a non-null array.
                kontrahenci = new IKontrahentERP[0];
                err = string.Empty;
                // The early return runs before the try, which is possible because nothing here can
                // throw.
                return true;
            }
            // SQL Server accepts at most 2100 parameters in one request. A NIPy list longer than
            // that fails on the server, and the catch then returns false with the server's
            // message.
            try
            {
                // Each NIP gets its own parameter, named by its position. For three NIPs the
                // clause becomes "IN (@nip0, @nip1, @nip2)". A null entry is sent as an empty
                // string.
                SqlParameter[] parametry = NIPy.Select((x, i) => new SqlParameter("@nip" + i.ToString(), x ?? string.Empty)).ToArray();
                // The parameter names built above and the values in parametry must come from the
                // same array, so that each name in the IN list has a bound value.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT
                            pg.Grupy_Id AS kh_IdGrupa,
                            p.Id as kh_Id, 
	                        p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                        0 AS kh_Rodzaj,
                            f.REGON as kh_REGON, 
                            '' as kh_Kontakt, 
	                        CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                            o.PESEL as kh_PESEL, 
                            o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                            p.Domena as kh_WWW, 
                            k.Wartosc as kh_EMail, 
	                        p.Uwagi AS kh_Uwagi,
	                        CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                            o.Imie as kh_Imie, 
                            o.Nazwisko as kh_Nazwisko,
	                        p.Jednorazowy AS kh_Jednorazowy
	                        /*p.NIP AS adr_NIP,
	                        LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(
	                            STUFF((SELECT   '' + SUBSTRING(p.NIP,Nums.number,1)FROM Nums WHERE ISNUMERIC(SUBSTRING(p.NIP,Nums.number,1))=1 FOR XML PATH('')),1,0,''),
	                            '$',''), '-',''), '+',''), ',' ,''), '.', ''), '\',''))) AS NIP*/
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
	                    WHERE p.NIP IN (" + String.Join(", ", parametry.Select(x => x.ParameterName)) + @")"
                    , parametry)
                )
                {
                    // The mapped rows follow the server's order, not the order of NIPy. An entry
                    // with no matching partner adds nothing and does not cause failure.
                    if (dt != null)
                    {
                        List<IKontrahentERP> krh = new List<IKontrahentERP>();
                        foreach (DataRow row in dt.Rows)
                        {
                            // Each row is mapped as it comes. A partner in several groups
                            // contributes one record per group row.
                            krh.Add(KontrahentNX.EncjaZRow(row, BazaERP));
                        }
                        kontrahenci = krh.ToArray();
                        err = string.Empty;
                        // true even if none of the NIPs matched, in which case the array is empty.
                        return true;
                    }
                    else
                    { kontrahenci = null; err = "PobierzKontrahentow(): dt == null"; return false; }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow(): " + ex.Message; kontrahenci = null; return false; }
        }

        /// <summary>
        /// like is upper-cased before it is sent and compared against UPPER(...) columns, which
        /// makes the match case-insensitive. A null like throws inside the try and ends as false.
        /// </summary>
        public bool PobierzKontrahentaWgSymbolNazwyNIP(out IKontrahentERP[] kontrahenci, out string err, string like)
        {
            // like is placed inside '%' … '%' patterns without escaping, so a '%' or '_' in it
            // keeps its LIKE meaning. Example: like "ab1" is sent as "AB1" and matches a partner
            // whose symbol upper-cases to "XAB1Y". An empty like gives the pattern '%%', which
            // matches any non-null value in the three tested expressions.
            try
            {
                // The same digit extraction as the NIP lookup runs here. Its result is matched by
                // substring, as are the upper-cased symbol and the full name of the main address.
                using (var dt = BazaSQL.Zapytanie(@"
                    WITH T1(number) AS (SELECT 1 UNION ALL SELECT 1),
                    T2(number)  AS (SELECT 1 FROM T1 AS a cross join T1 as b),
                    T3(number)  AS (SELECT 1 FROM T2 AS a cross join T2 as b),
                    T4(number)  AS (SELECT 1 FROM T3 AS a cross join T3 as b),
                    Nums(number) AS (SELECT ROW_NUMBER() OVER(ORDER BY (SELECT NULL)) 
                    from T4)

                        SELECT
                            pg.Grupy_Id AS kh_IdGrupa,
                            p.Id as kh_Id, 
	                        p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                        0 AS kh_Rodzaj,
                            f.REGON as kh_REGON, 
                            '' as kh_Kontakt, 
	                        CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                            o.PESEL as kh_PESEL, 
                            o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                            p.Domena as kh_WWW, 
                            k.Wartosc as kh_EMail, 
	                        p.Uwagi AS kh_Uwagi,
	                        CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                            o.Imie as kh_Imie, 
                            o.Nazwisko as kh_Nazwisko,
	                        p.Jednorazowy AS kh_Jednorazowy
	                        /*p.NIP AS adr_NIP,
	                        LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(
	                            STUFF((SELECT   '' + SUBSTRING(p.NIP,Nums.number,1)FROM Nums WHERE ISNUMERIC(SUBSTRING(p.NIP,Nums.number,1))=1 FOR XML PATH('')),1,0,''),
	                            '$',''), '-',''), '+',''), ',' ,''), '.', ''), '\',''))) AS NIP*/
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
                        LEFT OUTER JOIN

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
                    ) T ON T.adr_IdObiektu = p.Id AND T.adr_TypAdresu = 1

	                    WHERE LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(
	                        STUFF((SELECT   '' + SUBSTRING(p.NIP,Nums.number,1)FROM Nums WHERE ISNUMERIC(SUBSTRING(p.NIP,Nums.number,1))=1 FOR XML PATH('')),1,0,''),
	                        '$',''), '-',''), '+',''), ',' ,''), '.', ''), '\',''))) LIKE '%' + @like + '%' 
                            OR UPPER(p.Sygnatura_PelnaSygnatura) LIKE '%' + @like + '%'
                            OR UPPER(T.adr_NazwaPelna) LIKE '%' + @like + '%'"
                    , new SqlParameter[] { new SqlParameter("@like", like.ToUpper()) })
                )
                {
                    // Derived table T unions address rows of types 1, 2, 3, 7 and 8, but the join
                    // keeps only type-1 rows for the partner. Type 1 covers main addresses of Typ
                    // 1 or 2 partners whose Podtyp is not 11. Other partners get no T columns, and
                    // UPPER on a null name never satisfies LIKE, so they can match only by NIP
                    // digits or symbol. A partner that satisfies several tests still gives one row
                    // per join combination.
                    if (dt != null)
                    {
                        // The rows are not merged, so the same partner can appear more than once
                        // when the group or address joins repeat it.
                        List<IKontrahentERP> krh = new List<IKontrahentERP>();
                        foreach (DataRow row in dt.Rows)
                        {
                            krh.Add(KontrahentNX.EncjaZRow(row, BazaERP));
                        }
                        // The array holds one record per returned row, in server order.
                        kontrahenci = krh.ToArray();
                        err = string.Empty;
                        // true whenever the query ran, whether or not anything matched.
                        return true;
                    }
                    else
                    { kontrahenci = null; err = "PobierzKontrahentow(): dt == null"; return false; }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow(): " + ex.Message; kontrahenci = null; return false; }
        }

        /// <summary>
        /// Returns every partner with no filter and no defined order. A partner in several groups
        /// appears once per group.
        /// </summary>
        public bool PobierzKontrahentow(out IKontrahentERP[] kontrahenci, out string err)
        {
            // Any exception from the unfiltered query or from mapping ends as false with
            // kontrahenci null.
            try
            {
                // With no WHERE, the result has one row per partner plus one extra row for each
                // additional group membership. Example: 100 partners, one of them in three groups,
                // give 102 rows.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT
                        pg.Grupy_Id AS kh_IdGrupa,
                        p.Id as kh_Id, 
	                    p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                    0 AS kh_Rodzaj,
                        f.REGON as kh_REGON, 
                        '' as kh_Kontakt, 
	                    CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                        o.PESEL as kh_PESEL, 
                        o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                        p.Domena as kh_WWW, 
                        k.Wartosc as kh_EMail, 
	                    p.Uwagi AS kh_Uwagi,
	                    CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                        o.Imie as kh_Imie, 
                        o.Nazwisko as kh_Nazwisko,
	                    p.Jednorazowy AS kh_Jednorazowy
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
                    /*ORDER BY p.Sygnatura_PelnaSygnatura ASC*/"
                )
                )
                {
                    // A non-null table is mapped in full, with no de-duplication by kh_Id.
                    if (dt != null)
                    {
                        List<IKontrahentERP> krh = new List<IKontrahentERP>();
                        foreach (DataRow row in dt.Rows)
                        {
                            // Each row is mapped on its own, so group fan-out shows up as repeated
                            // records for the same partner.
                            krh.Add(KontrahentNX.EncjaZRow(row, BazaERP));
                        }
                        // The returned array has one element per row, so its length can exceed the
                        // number of distinct partners.
                        kontrahenci = krh.ToArray();
                        err = string.Empty;
                        return true;
                    }
                    else
                    { kontrahenci = null; err = "PobierzKontrahentow(): dt == null"; return false; }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow(): " + ex.Message; kontrahenci = null; return false; }
        }

        /// <summary>
        /// Returns partners whose Id appears in ids. The order is the server's, not that of ids.
        /// Ids with no partner are left out without failure, and a partner in two groups appears
        /// twice, so the result length need not equal ids.Length.
        /// </summary>
        public bool PobierzKontrahentow(out IKontrahentERP[] kontrahenci, out string err, int[] ids)
        {
            // The zero-length result is created as KontrahentNX[0] and returned as
            // IKontrahentERP[]. Through array covariance, storing another IKontrahentERP type into
            // it would throw ArrayTypeMismatchException.
            try
            {
                // An empty id list returns success with no rows, because "IN ()" is invalid SQL. A
                // null list throws inside the try and ends as false with the message in err.
                if (ids.Count() == 0) { kontrahenci = new KontrahentNX[0]; err = string.Empty; return true; }
                else
                {
                    // The ids are distinct before they are joined, so a repeated id yields one
                    // entry in the IN list. The list is built from ints, so only numbers are
                    // written into the text.
                    using (var dt = BazaSQL.Zapytanie(@"
                    SELECT
                        pg.Grupy_Id AS kh_IdGrupa,
                        p.Id as kh_Id, 
	                    p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                    0 AS kh_Rodzaj,
                        f.REGON as kh_REGON, 
                        '' as kh_Kontakt, 
	                    CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                        o.PESEL as kh_PESEL, 
                        o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                        p.Domena as kh_WWW, 
                        k.Wartosc as kh_EMail, 
	                    p.Uwagi AS kh_Uwagi,
	                    CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                        o.Imie as kh_Imie, 
                        o.Nazwisko as kh_Nazwisko,
	                    p.Jednorazowy AS kh_Jednorazowy
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
                        LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
                    WHERE p.Id IN (" + String.Join(", ", ids.Distinct().Select(x => x.ToString()).ToArray()) + @") /*ORDER BY p.Sygnatura_PelnaSygnatura ASC*/"
                    )
                    )
                    {
                        // The IN list came from integers only, so a null table here is the only
                        // failure besides an exception.
                        if (dt != null)
                        {
                            List<IKontrahentERP> krh = new List<IKontrahentERP>();
                            foreach (DataRow row in dt.Rows)
                            {
                                // Each matching row is mapped separately, in the server's order.
                                krh.Add(KontrahentNX.EncjaZRow(row, BazaERP));
                            }
                            // An id that matched nothing leaves no gap or placeholder in the
                            // array.
                            kontrahenci = krh.ToArray();
                            err = string.Empty;
                            // true even if no id in the list exists in Podmioty.
                            return true;
                        }
                        else
                        { kontrahenci = null; err = "PobierzKontrahentow(): dt == null"; return false; }
                    }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow(): " + ex.Message; kontrahenci = null; return false; }
        }

        /// <summary>
        /// Returns partners filtered by activity, person flag, kind and group, each partner once,
        /// with group, main address and features attached. A null argument switches its filter off,
        /// so passing null for all four returns every partner.
        /// </summary>
        public bool PobierzKontrahentow(out IKontrahentERP[] kontrahenci, out string err, bool? aktywny, bool? osoba, RodzajKontrahentaERP? rodzaj, IGrupaKontrahentaERP grupa)
        {
            // The filter strings are built inside the try, but they hold only constants and
            // integers, so they cannot throw.
            try
            {
                // Each filter is either a real condition or " (1=1) ", so the WHERE clause below
                // can always join all four with AND. When a filter is null, its condition matches
                // every row.
                string warAktywny = " (1=1) ";
                // kh_Zablokowany is the inverse of p.Aktywny (Aktywny 0 gives 1), so "active"
                // means kh_Zablokowany = 0.
                if (aktywny == true) warAktywny = " (kh_Zablokowany = 0) ";
                // Example: p.Aktywny 0 gives kh_Zablokowany 1, so that partner is returned only
                // for aktywny false or null. A null p.Aktywny falls to the CASE's ELSE, gives 0,
                // and counts as active.
                if (aktywny == false) warAktywny = " (kh_Zablokowany = 1) ";

                // kh_Osoba is 1 only when p.Typ is 1. Any other Typ, null included, gives 0, so
                // osoba false returns every partner whose Typ is not 1.
                string warOsoba = " (1=1) ";
                if (osoba == true) warOsoba = " (kh_Osoba = 1) ";
                if (osoba == false) warOsoba = " (kh_Osoba = 0) ";

                string warRodzaj = " (1=1) ";
                // The enum is written as its integer value. The query sets kh_Rodzaj to the
                // constant 0 for every row, so only a kind whose value is 0 can match.
                if (rodzaj != null) warRodzaj = " (kh_Rodzaj = " + ((int)rodzaj.Value).ToString() + ") ";


                // The group filter tests kh_IdGrupa, which comes from PodmiotGrupa one row at a
                // time. Example: a partner in groups 5 and 7 filtered by group 5 keeps only its
                // group-5 row, so the merged record gets group 5 whatever order the rows would
                // otherwise come in.
                string warGrupa = " (1=1) ";
                // grupa.Id is formatted with int.ToString, so only digits and a sign reach the SQL
                // text.
                if (grupa != null) warGrupa = " (kh_IdGrupa = " + grupa.Id.ToString() + ") ";

                // The partner SELECT is wrapped as derived table K because the filters use its
                // column aliases (kh_Zablokowany, kh_Osoba…), and a WHERE clause cannot see
                // aliases defined in the same SELECT.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT * FROM
                    (
                    SELECT
	                    pg.Grupy_Id AS kh_IdGrupa,
                        p.Id as kh_Id, 
	                    p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                    0 AS kh_Rodzaj,
                        f.REGON as kh_REGON, 
                        '' as kh_Kontakt, 
	                    CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                        o.PESEL as kh_PESEL, 
                        o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                        p.Domena as kh_WWW, 
                        k.Wartosc as kh_EMail, 
	                    p.Uwagi AS kh_Uwagi,
	                    CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                        o.Imie as kh_Imie, 
                        o.Nazwisko as kh_Nazwisko,
	                    p.Jednorazowy AS kh_Jednorazowy
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
	                    LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
                    ) K 
                    LEFT OUTER JOIN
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
                    ) A ON A.adr_IdObiektu = K.kh_Id
                    LEFT OUTER JOIN
                    (
                    SELECT [Id] AS grk_Id
                        ,[Nazwa] AS grk_Nazwa
                    FROM [ModelDanychContainer].[Grupy]
                    ) G ON G.grk_Id = K.kh_IdGrupa
                    LEFT OUTER JOIN
                    (
                    SELECT 
                        Podmioty_Id AS ck_IdKhnt,
                        Cechy_Id AS ck_IdCecha
                        FROM [ModelDanychContainer].[CechaPodmiot]
                    ) CK ON Ck.ck_IdKhnt = K.kh_Id
                    LEFT OUTER JOIN
                    (
                    SELECT [Id] AS ckh_Id
                        ,[Nazwa] AS ckh_Nazwa
	                    FROM [ModelDanychContainer].[Cechy]
                    ) C ON C.ckh_Id = CK.ck_IdCecha
                    WHERE " + warAktywny + @" AND " + warOsoba + @" AND " + warRodzaj + @" AND " + warGrupa + @"
                    /*ORDER BY kh_Symbol ASC*/"
                )
                )
                {
                    // A null table fails before any record is built, so no partial dictionary is
                    // returned.
                    if (dt != null)
                    {
                        // The feature joins produce one row per partner and feature, so rows are
                        // merged by kh_Id. A partner with three features arrives as three rows and
                        // leaves as one record with three entries in Cechy.
                        Dictionary<int, IKontrahentERP> krh = new Dictionary<int, IKontrahentERP>();
                        // The query has no ORDER BY, so when a partner has several rows, which row
                        // comes first is not fixed. That row decides the group and address the
                        // record keeps.
                        foreach (DataRow row in dt.Rows)
                        {
                            // Only the first row of a partner builds the record, so its group and
                            // main address come from that row alone. Later rows of the same
                            // partner only add features.
                            if (!krh.ContainsKey(row["kh_Id"].NaInt()))
                            {
                                // This local is separate from the grupa argument. The argument
                                // only filters the rows, while the record's group is built from
                                // the row.
                                IGrupaKontrahentaERP grupaInternal = null;
                                // A zero group id is taken as no group, which keeps partners
                                // without a PodmiotGrupa row from getting an empty group object.
                                if (row["grk_Id"].NaInt() != 0)
                                    grupaInternal = GrupaKontrahentaNX.EncjaZRow(row, BazaERP);

                                // Join A supplies only type-1 main-address rows, so AdresSiedziby
                                // is a main address. A partner with two such rows keeps whichever
                                // row arrives first.
                                IAdresERP adres = null;
                                // A zero address id is taken as no address, so AdresSiedziby stays
                                // null for partners without an address row.
                                if (row["adr_Id"].NaInt() != 0)
                                    adres = AdresNX.EncjaZRow(row, BazaERP);
                                // SELECT * puts the joined grk_, adr_, ck_ and ckh_ columns into
                                // this same row, so one DataRow is handed to each factory below.
                                IKontrahentERP wiersz = KontrahentNX.EncjaZRow(row, BazaERP);
                                // Group and address are assigned after EncjaZRow, so these values
                                // replace whatever the factory may have set on the record.
                                wiersz.GrupaKontrahenta = grupaInternal;
                                wiersz.AdresSiedziby = adres;

                                // Both variables stay unassigned unless this row carries a
                                // feature.
                                ICechaKontrahentaERP cecha;
                                ICecha_KontrahentERP cechaKontrahenta;
                                // A zero feature id means the left join found no feature. The
                                // partner then gets an empty array rather than null, because the
                                // branch below copies wiersz.Cechy into a list.
                                if (row["ck_IdCecha"].NaInt() != 0)
                                {
                                    // The feature and its link object are built from the same row.
                                    // The link is then tied to both the partner and the feature,
                                    // so either can be reached from it.
                                    cecha = CechaKontrahentaNX.EncjaZRow(row, BazaERP);
                                    cechaKontrahenta = Cecha_KontrahentNX.EncjaZRow(row, BazaERP);
                                    // The link points back to wiersz, so the partner and its
                                    // feature link refer to each other.
                                    cechaKontrahenta.Kontrahent = wiersz;
                                    cechaKontrahenta.CechaKontrahenta = cecha;
                                    // The one-element array is created as Cecha_KontrahentNX[], so
                                    // the cast is needed. If the factory returned another
                                    // ICecha_KontrahentERP type, the cast would throw and the
                                    // catch would return false.
                                    wiersz.Cechy = new Cecha_KontrahentNX[] { (Cecha_KontrahentNX)cechaKontrahenta };
                                }
                                else
                                    wiersz.Cechy = new Cecha_KontrahentNX[0];

                                // The key is wiersz.Id, while the ContainsKey test above and the
                                // lookup below use row["kh_Id"].NaInt(). Merging works only while
                                // these two values agree.
                                krh.Add(wiersz.Id, wiersz);
                            }
                            else
                            {
                                // A repeated kh_Id means the same partner joined to another
                                // feature or to another group. A new feature is appended by
                                // rebuilding the array, since Cechy is exposed as an array; a row
                                // with no feature or with one already listed adds nothing.
                                var wiersz = krh[row["kh_Id"].NaInt()];
                                // Example: a partner in groups 5 and 7 with feature 9 arrives as
                                // two rows with ck_IdCecha 9. The second row is skipped here, so
                                // Cechy keeps a single entry for feature 9.
                                if (row["ck_IdCecha"].NaInt() == 0 || wiersz.Cechy.Any(c => ((CechaKontrahentaNX)c.CechaKontrahenta).Id == row["ck_IdCecha"].NaInt()))
                                    continue;

                                // Built the same way as in the first-row branch, from this row's
                                // feature columns.
                                ICechaKontrahentaERP cecha = CechaKontrahentaNX.EncjaZRow(row, BazaERP);
                                ICecha_KontrahentERP cechaKontrahenta = Cecha_KontrahentNX.EncjaZRow(row, BazaERP);
                                // The new link also points back to the already stored record, not
                                // to a fresh copy.
                                cechaKontrahenta.Kontrahent = wiersz;
                                cechaKontrahenta.CechaKontrahenta = cecha;
                                // Cechy always holds an array here, because the first-row branch
                                // sets either one element or an empty array.
                                List<ICecha_KontrahentERP> cechy = new List<ICecha_KontrahentERP>(wiersz.Cechy);
                                // Example: a record whose Cechy holds feature 9 and a row with
                                // feature 12 together give a two-element array, 9 then 12.
                                cechy.Add(cechaKontrahenta);
                                // Each added feature replaces Cechy with a new array, so a partner
                                // with n features is copied n−1 times during the merge.
                                wiersz.Cechy = cechy.ToArray();
                            }
                        }
                        // Values comes from the dictionary, so each partner appears once whatever
                        // the join fan-out was.
                        kontrahenci = krh.Values.ToArray();
                        err = string.Empty;
                        // true even when the filters match nothing. Values is then empty, and so
                        // is the returned array.
                        return true;
                    }
                    else
                    { kontrahenci = null; err = "PobierzKontrahentow(): dt == null"; return false; }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow(): " + ex.Message; kontrahenci = null; return false; }
        }

        /// <summary>
        /// The test on ck_IdCecha drops partners without that feature, so the left join behaves as
        /// an inner join here. Each matching partner returns once per matching link row.
        /// </summary>
        public bool PobierzKontrahentow_WgCechy(out IKontrahentERP[] kontrahenci, out string err, int cecha_id)
        {
            // Any exception from the query or the mapping ends as false with kontrahenci null.
            try
            {
                // Only the link table CechaPodmiot is joined, so the records carry the kh_ data
                // alone, without feature, group or address objects.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT * FROM
                    (
                    SELECT
	                    pg.Grupy_Id AS kh_IdGrupa,
                        p.Id as kh_Id, 
	                    p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                    0 AS kh_Rodzaj,
                        f.REGON as kh_REGON, 
                        '' as kh_Kontakt, 
	                    CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                        o.PESEL as kh_PESEL, 
                        o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                        p.Domena as kh_WWW, 
                        k.Wartosc as kh_EMail, 
	                    p.Uwagi AS kh_Uwagi,
	                    CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                        o.Imie as kh_Imie, 
                        o.Nazwisko as kh_Nazwisko,
	                    p.Jednorazowy AS kh_Jednorazowy
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
	                    LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
                    ) K 
                    LEFT OUTER JOIN
                    (
                    SELECT 
                        Podmioty_Id AS ck_IdKhnt,
                        Cechy_Id AS ck_IdCecha
                        FROM [ModelDanychContainer].[CechaPodmiot]
                    ) CK ON Ck.ck_IdKhnt = K.kh_Id
                    WHERE ck_IdCecha = @cecha_id
                    /*ORDER BY kh_Symbol ASC*/"
                    , new SqlParameter[] { new SqlParameter("@cecha_id", cecha_id) })
                )
                {
                    // Unlike the filtered overload, rows are not merged here.
                    if (dt != null)
                    {
                        List<IKontrahentERP> krh = new List<IKontrahentERP>();
                        foreach (DataRow row in dt.Rows)
                        {
                            // Example: a partner in groups 5 and 7 that has the requested feature
                            // arrives as two rows and becomes two records.
                            krh.Add(KontrahentNX.EncjaZRow(row, BazaERP));
                        }
                        // The array keeps one element per joined row, in server order.
                        kontrahenci = krh.ToArray();
                        err = string.Empty;
                        // A feature that no partner has gives true with an empty array.
                        return true;
                    }
                    else
                    { kontrahenci = null; err = "PobierzKontrahentow(): dt == null"; return false; }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow(): " + ex.Message; kontrahenci = null; return false; }
        }

        /// <summary>
        /// A supplier here is any partner with at least one row in DaneAsortymentuDlaPodmiotow. IN
        /// returns each partner once however many such rows exist.
        /// </summary>
        public bool PobierzKontrahentow_Dostawcow(out IKontrahentERP[] kontrahenci, out string err)
        {
            // Any exception from the subquery or from mapping ends as false with kontrahenci null.
            try
            {
                // The IN test only decides which partners pass. A partner in two groups still
                // yields two rows, because that repetition comes from the PodmiotGrupa join inside
                // K. A NULL Podmiot_Id in the subquery does not change the result of IN.
                using (var dt = BazaSQL.Zapytanie(@"
                    SELECT * FROM
                    (
                    SELECT
	                    pg.Grupy_Id AS kh_IdGrupa,
                        p.Id as kh_Id, 
	                    p.Sygnatura_PelnaSygnatura AS kh_Symbol,
	                    0 AS kh_Rodzaj,
                        f.REGON as kh_REGON, 
                        '' as kh_Kontakt, 
	                    CASE p.Typ WHEN 1 THEN 1 ELSE 0 END AS kh_Osoba,
                        o.PESEL as kh_PESEL, 
                        o.SeriaINumerDokumentuTozsamosci as kh_NrDowodu,
                        p.Domena as kh_WWW, 
                        k.Wartosc as kh_EMail, 
	                    p.Uwagi AS kh_Uwagi,
	                    CASE p.Aktywny WHEN 0 THEN 1 ELSE 0 END AS kh_Zablokowany,
                        o.Imie as kh_Imie, 
                        o.Nazwisko as kh_Nazwisko,
	                    p.Jednorazowy AS kh_Jednorazowy
                        FROM [ModelDanychContainer].[Podmioty] p 
                        left join [ModelDanychContainer].[Kontakty] k on p.Id = k.Podmiot_Id AND k.Rodzaj_Id = 3 AND k.Podstawowy = 1
                        left join [ModelDanychContainer].[Osoby] o on p.Id = o.Podmiot_Id
                        left join [ModelDanychContainer].[Firmy] f on p.Id = f.Id
	                    LEFT OUTER JOIN [ModelDanychContainer].[PodmiotGrupa] pg ON pg.Podmioty_Id = p.Id
                    ) K 
                    WHERE kh_Id IN (SELECT Podmiot_Id FROM ModelDanychContainer.DaneAsortymentuDlaPodmiotow)
                    /*ORDER BY kh_Symbol ASC*/"
                )
                )
                {
                    if (dt != null)
                    {
                        List<IKontrahentERP> krh = new List<IKontrahentERP>();
                        foreach (DataRow row in dt.Rows)
                        {
                            // Rows are mapped one to one, so the group repetition described above
                            // carries into the array.
                            krh.Add(KontrahentNX.EncjaZRow(row, BazaERP));
                        }
                        // The array keeps server order, and its length can exceed the number of
                        // distinct suppliers.
                        kontrahenci = krh.ToArray();
                        err = string.Empty;
                        // true even when no partner has a row in DaneAsortymentuDlaPodmiotow.
                        return true;
                    }
                    else
                    { kontrahenci = null; err = "PobierzKontrahentow_Dostawcow(): dt == null"; return false; }
                }
            }
            catch (Exception ex) { err = "PobierzKontrahentow_Dostawcow(): " + ex.Message; kontrahenci = null; return false; }
        }
    }
}
