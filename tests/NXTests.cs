/*
 * Checks the Nexo data layer's readers against databases seeded by SQL batches. Read-only tests
 * share two lazily built databases: entities plus operators, and assortment plus documents, where
 * the assortment seed already includes the entity seed. Those rows are inserted once for the whole
 * class, so no test may change them, and a test needing extra rows builds its own database through
 * Baza. Each test reads through a manager (Adresy, Kontrahenci, Towary, Dokumenty and others), and
 * the expected values are traced from the seeded ids.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using adBazaERP.Encje;
using adBazaNXv2;
using adBazaNXv2.Encje;
using adBazaNXv2.Managery;
using Xunit;

/// <summary>
/// The data layer of Subiekt Nexo (adBazaNXv2) on SQL Server stand-in databases filled by the test;
/// AdresyNXMgr and KontrahenciNXMgr ask with the given query unchanged.
/// </summary>
public class NXTests
{
    /// <summary>Shared databases of the read-only tests: entities with operators, assortment with documents.</summary>
    static readonly Lazy<BazaSubiektaNX> BazaPodmiotow = new Lazy<BazaSubiektaNX>(() => Baza(Podmioty + Operatorzy));
    /// <summary>
    /// Lazy builds each database on the first Value and, in its default thread-safe mode, only once
    /// even if tests touch it at the same time.
    /// </summary>
    static readonly Lazy<BazaSubiektaNX> BazaAsortymentu = new Lazy<BazaSubiektaNX>(() => Baza(Asortyment + Dokumenty));

    /// <summary>A new Nexo database with the data, connected through BazaSubiektaNX.</summary>
    static BazaSubiektaNX Baza(string dane)
    {
        // Every call creates and fills a new database, so a test that adds rows to a copy of a
        // seed changes no shared data.
        string cs = StandIn.NowaBaza("nexo");
        using (var con = new SqlConnection(cs))
        using (var cmd = new SqlCommand(dane, con))
        {
            con.Open();
            cmd.ExecuteNonQuery();
        }
        var baza = new BazaSubiektaNX();
        // If the connection fails, the assertion shows the error text returned by
        // PolaczZBazaSubiekta.
        Assert.True(baza.PolaczZBazaSubiekta(cs, out string err, true, false), err);
        return baza;
    }

    // entities: 1 own company (Podtyp 11), 2 ACME (company; group Hurt; attributes VIP, Eksport; supplier),
    // 3 Jan Kowalski (person, blocked; group Detal; attribute VIP; empty NIP), 4 entity without a subtype,
    // 5 Podwójny (in two groups). Addresses: 1 own, 2/3/4 ACME main/correspondence/delivery,
    // 5 Kowalski's, 6 of the entity without a subtype, 7 of warehouse MAG, 8 Podwójny's as both main and correspondence.
    const string Podmioty = @"
        INSERT INTO ModelDanychContainer.Podmioty (Id, Typ, Podtyp, Sygnatura_PelnaSygnatura, NazwaSkrocona, NIP, Telefon, Aktywny, Jednorazowy) VALUES
            (1, 2, 11, 'FIRMA', 'Firma', '657-000-11-22', '41 000 00 00', 'true', 'false'),
            (2, 2, 1, 'ACME', 'Acme', 'PL 123-456-32-18', '22 111 11 11', 'true', 'false'),
            (3, 1, 1, 'KOWALSKI', 'Jan Kowalski', '', NULL, 'false', 'true'),
            (4, 2, NULL, 'BEZPODTYPU', 'Bez podtypu', '999', NULL, 'true', 'false'),
            (5, 2, 1, 'PODWOJNY', 'Podwójny', '555', NULL, 'true', 'false');
        INSERT INTO ModelDanychContainer.Firmy (Id, Firma_Podmiot_Id, Nazwa, REGON) VALUES
            (1, 1, 'Firma Sp. z o.o.', '111'), (2, 2, 'ACME S.A.', '222'), (5, 5, 'Podwójny S.C.', '555');
        INSERT INTO ModelDanychContainer.Osoby (Id, Podmiot_Id, PESEL, SeriaINumerDokumentuTozsamosci, Imie, Nazwisko) VALUES
            (1, 3, '80010112345', 'ABC123456', 'Jan', 'Kowalski');
        INSERT INTO ModelDanychContainer.Kontakty (Id, Podmiot_Id, Rodzaj_Id, Podstawowy, Wartosc) VALUES
            (1, 2, 3, 'true', 'Biuro@Acme.pl'), (2, 2, 3, 'false', 'inny@acme.pl'), (3, 3, 3, 'true', 'jan@kowalski.pl'), (4, 5, 1, 'true', 'Biuro@Acme.pl');
        INSERT INTO ModelDanychContainer.Grupy (Id, Nazwa) VALUES (1, 'Hurt'), (2, 'Detal');
        INSERT INTO ModelDanychContainer.PodmiotGrupa (Podmioty_Id, Grupy_Id) VALUES (2, 1), (3, 2), (5, 1), (5, 2);
        INSERT INTO ModelDanychContainer.Cechy (Id, Nazwa) VALUES (1, 'VIP'), (2, 'Eksport');
        INSERT INTO ModelDanychContainer.CechaPodmiot (Podmioty_Id, Cechy_Id) VALUES (2, 1), (2, 2), (3, 1);
        INSERT INTO ModelDanychContainer.DaneAsortymentuDlaPodmiotow (Id, Podmiot_Id) VALUES (1, 2), (2, 2);
        INSERT INTO ModelDanychContainer.Powiaty (Id, Nazwa) VALUES (1, 'kielecki');
        INSERT INTO ModelDanychContainer.Gminy (Id, Powiat_Id) VALUES (1, 1);
        INSERT INTO ModelDanychContainer.Adresy (Id, Panstwo_Id, LiniaCalosc) VALUES
            (1, 1, 'ul. Główna 1, 25-001 Kielce'), (2, 1, 'ul. Prosta 2, 00-001 Warszawa'), (3, 1, 'skr. 10, 00-950 Warszawa'),
            (4, 1, 'ul. Składowa 4, 26-600 Radom'), (5, 1, 'ul. Polna 5, 25-002 Kielce'), (6, 1, 'ul. Boczna 6'),
            (7, 1, 'ul. Magazynowa 7, 25-003 Kielce'), (8, 1, 'ul. Druga 8');
        INSERT INTO ModelDanychContainer.AdresySzczegoly (Id, Adres_Id, Gmina_Id, Ulica, NrDomu, KodPocztowy, Miejscowosc, Poczta) VALUES
            (1, 1, 1, 'Główna', '1', '25-001', 'Kielce', 'Kielce'), (2, 2, NULL, 'Prosta', '2', '00-001', 'Warszawa', 'Warszawa'),
            (3, 3, NULL, '', '', '00-950', 'Warszawa', 'Warszawa'), (4, 4, NULL, 'Składowa', '4', '26-600', 'Radom', 'Radom'),
            (5, 5, 1, 'Polna', '5', '25-002', 'Kielce', 'Kielce'), (6, 6, NULL, 'Boczna', '6', '', 'Opole', ''),
            (7, 7, 1, 'Magazynowa', '7', '25-003', 'Kielce', 'Kielce'), (8, 8, NULL, 'Druga', '8', '', 'Gniezno', '');
        INSERT INTO ModelDanychContainer.Adresy_AdresPodmiotu (Id, PodmiotAdresuPodstawowego_Id, PodmiotAdresuKorespondencyjnego_Id, PodmiotAdresuDostaw_Id) VALUES
            (1, 1, NULL, NULL), (2, 2, NULL, NULL), (3, NULL, 2, NULL), (4, NULL, NULL, 2), (5, 3, NULL, NULL), (6, 4, NULL, NULL), (8, 5, 5, NULL);
        INSERT INTO ModelDanychContainer.Magazyny (Id, Nazwa, Symbol, Adres_Id) VALUES (1, 'Magazyn główny', 'MAG', 7), (2, 'Produkcja', 'PROD', NULL);";

    [Fact]
    public void Podmiot_wlasny_z_NIP_i_pelna_nazwa_oraz_magazyny_jako_adresy_typu_7()
    {
        var baza = BazaPodmiotow.Value;

        // Only entity 1 has Podtyp 11, so exactly one own address comes back.
        Assert.True(baza.Adresy.PobierzAdresy_WgTyp(out IAdresERP[] wlasne, out string err, TypAdresuERP.PodmiotWlasny), err);
        var wlasny = (AdresNX)Assert.Single(wlasne);
        // The NIP comes back as stored, hyphens included. The full name comes from the Firmy row
        // and the district from Gmina 1 → Powiat 1.
        Assert.Equal("657-000-11-22", wlasny.NIP);
        Assert.Equal("Firma Sp. z o.o.", wlasny.NazwaPelna);
        Assert.Equal(new[] { "25-001", "Kielce", "ul. Główna 1, 25-001 Kielce", "kielecki" }, new[] { wlasny.Kod, wlasny.Miejscowosc, wlasny.AdresCaly, wlasny.Powiat });

        // Type 7 lists the warehouses. PROD has no Adres_Id but is still returned, with an empty
        // town.
        Assert.True(baza.Adresy.PobierzAdresy_WgTyp(out IAdresERP[] magazyny, out err, (TypAdresuERP)7), err);
        Assert.Equal(new[] { "MAG:Kielce", "PROD:" }, magazyny.Cast<AdresNX>().Select(a => a.Symbol + ":" + a.Miejscowosc).OrderBy(s => s));
    }

    [Fact]
    public void Wszystkie_adresy_pomijaja_podmiot_bez_podtypu_a_osoba_ma_nazwe_skrocona()
    {
        var baza = BazaPodmiotow.Value;
        var adresy = (AdresyNXMgr)baza.Adresy;

        Assert.True(adresy.PobierzAdresy(out IAdresERP[] wszystkie, out string err), err);
        var lista = wszystkie.Cast<AdresNX>().ToList();
        // Address 6 belongs to entity 4, whose Podtyp is NULL, so it is left out.
        Assert.DoesNotContain(lista, a => a.Id == 6);
        // Entity 2's three addresses each hang from a different column of Adresy_AdresPodmiotu,
        // giving types 1, 2 and 3.
        Assert.Equal(new[] { 1, 2, 3 }, lista.Where(a => a.IdObiektu == 2 && a.TypAdresu != 7).Select(a => a.TypAdresu).OrderBy(t => t));
        // Entity 3 is a person with no Firmy row, so its full name falls back to the short name.
        Assert.Equal("Jan Kowalski", lista.Single(a => a.Id == 5).NazwaPelna);
        // The correspondence address still carries the company's full name from Firmy.
        Assert.Equal("ACME S.A.", lista.Single(a => a.Id == 3).NazwaPelna);
        // 1 own, 3 ACME, 1 Kowalski's, 2 Podwójny's (type 1 and 2), 2 warehouses
        Assert.Equal(9, lista.Count);
    }

    [Fact]
    public void Adres_wg_id_wg_wlasciciela_i_typu_oraz_wg_listy_wlascicieli()
    {
        var baza = BazaPodmiotow.Value;
        var adresy = (AdresyNXMgr)baza.Adresy;

        // Address 3 is linked only through PodmiotAdresuKorespondencyjnego_Id, so it reports owner
        // 2 and type 2.
        Assert.True(adresy.PobierzAdres(out IAdresERP korespondencyjny, out string err, 3), err);
        Assert.Equal(new[] { "2", "2", "00-950" }, new[] { ((AdresNX)korespondencyjny).IdObiektu.ToString(), ((AdresNX)korespondencyjny).TypAdresu.ToString(), korespondencyjny.Kod });
        // an address linked to its entity as both main and correspondence comes back twice
        Assert.False(adresy.PobierzAdres(out IAdresERP podwojny, out err, 8));
        // Address 8 is linked through two columns, so the query returns two rows. The reader
        // requires exactly one, fails and leaves the result null.
        Assert.Null(podwojny);
        Assert.Contains("dt.Rows.Count != 1", err);

        // Looking up by owner 2 and type 3 picks the delivery address, the one in Radom.
        Assert.True(adresy.PobierzAdres(out IAdresERP dostaw, out err, 2, 3), err);
        Assert.Equal("Radom", dostaw.Miejscowosc);

        // Of owners 2, 3 and 4, entity 4 has no subtype and is skipped, so two main addresses come
        // back.
        Assert.True(adresy.PobierzAdresy(out IAdresERP[] podstawowe, out err, new[] { 2, 3, 4 }, (TypAdresuERP)1), err);
        Assert.Equal(new[] { "Kielce", "Warszawa" }, podstawowe.Select(a => a.Miejscowosc).OrderBy(m => m));
        // An empty list of owners succeeds with an empty result, while a null list fails.
        Assert.True(adresy.PobierzAdresy(out IAdresERP[] zadne, out err, new int[0], (TypAdresuERP)1), err);
        Assert.Empty(zadne);
        Assert.False(adresy.PobierzAdresy(out zadne, out err, null, (TypAdresuERP)1));
    }

    [Fact]
    public void Kontrahent_wg_id_symbolu_i_emaila_a_podmiot_w_dwoch_grupach_nie_jest_jeden()
    {
        var baza = BazaPodmiotow.Value;
        var kh = (KontrahenciNXMgr)baza.Kontrahenci;

        // The e-mail is the primary contact of Rodzaj 3 (contact 1, not contact 2), and the group
        // id comes from PodmiotGrupa.
        Assert.True(kh.PobierzKontrahenta(out IKontrahentERP acme, out string err, 2), err);
        var a = (KontrahentNX)acme;
        Assert.Equal(new[] { "ACME", "222", "Biuro@Acme.pl", "1" }, new[] { a.Symbol, a.REGON, a.EMail, a.IdGrupa.ToString() });
        Assert.False(a.Osoba || a.Zablokowany || a.Jednorazowy);

        // A lower-case symbol still finds the upper-case KOWALSKI.
        Assert.True(kh.PobierzKontrahentaWgSymbol(out IKontrahentERP osoba, out err, "kowalski"), err);
        var o = (KontrahentNX)osoba;
        // This entity has Typ 1, Aktywny false and Jednorazowy true. It reads as a person, blocked
        // and one-time.
        Assert.True(o.Osoba && o.Zablokowany && o.Jednorazowy);
        // The person fields come from the Osoby row linked by Podmiot_Id 3.
        Assert.Equal(new[] { "Jan", "Kowalski", "80010112345", "ABC123456" }, new[] { o.Imie, o.Nazwisko, o.PESEL, o.NrDowodu });

        // Different letter case still matches entity 2's primary e-mail. Entity 5 has the same
        // text under Rodzaj 1, but that does not count as an e-mail, so only id 2 comes back.
        Assert.True(kh.PobierzKontrahentaWgEmail(out IKontrahentERP wgEmail, out err, "biuro@acme.pl"), err);
        Assert.Equal(2, wgEmail.Id);
        // The array overload finds nothing for contact 2 because that contact is not primary.
        Assert.True(kh.PobierzKontrahentaWgEmail(out IKontrahentERP[] wgEmailLista, out err, "INNY@acme.pl"), err);
        Assert.Empty(wgEmailLista);

        // Entity 5 belongs to two groups, so a single fetch gets two rows and fails with a null
        // result.
        Assert.False(kh.PobierzKontrahenta(out IKontrahentERP podwojny, out err, 5));
        Assert.Null(podwojny);
    }

    [Fact]
    public void Kontrahent_wg_cyfr_NIP_wg_NIP_wprost_i_wg_frazy()
    {
        var baza = BazaPodmiotow.Value;
        var kh = (KontrahenciNXMgr)baza.Kontrahenci;

        // The digits-only NIP matches entity 2's stored "PL 123-456-32-18", so the comparison
        // ignores letters and separators.
        Assert.True(kh.PobierzKontrahentaWgNIP(out IKontrahentERP[] wgCyfr, out string err, "1234563218"), err);
        Assert.Equal(new[] { 2 }, wgCyfr.Select(k => k.Id));
        // The direct search matches the whole stored text regardless of letter case.
        Assert.True(kh.PobierzKontrahentaWgNIPnawprost(out IKontrahentERP[] wprost, out err, "pl 123-456-32-18"), err);
        Assert.Equal(new[] { 2 }, wprost.Select(k => k.Id));
        // an empty item of the list looks for an empty NIP
        Assert.True(kh.PobierzKontrahentaWgNIPnawprost(out IKontrahentERP[] wgListy, out err, new[] { "999", null }), err);
        // "999" finds entity 4 and the null item finds entity 3, whose NIP is an empty string.
        Assert.Equal(new[] { 3, 4 }, wgListy.Select(k => k.Id).OrderBy(i => i));

        // The phrase matches inside the Firmy name "ACME S.A.".
        Assert.True(kh.PobierzKontrahentaWgSymbolNazwyNIP(out IKontrahentERP[] wgNazwy, out err, "s.a."), err);
        Assert.Equal(new[] { 2 }, wgNazwy.Select(k => k.Id));
        // "4563" is not in the stored NIP text but is in its digits 1234563218, so fragments are
        // matched against the digits.
        Assert.True(kh.PobierzKontrahentaWgSymbolNazwyNIP(out IKontrahentERP[] wgCzesciNIP, out err, "4563"), err);
        Assert.Equal(new[] { 2 }, wgCzesciNIP.Select(k => k.Id));
        // the own entity has no address of type 1, so a search by name does not find it
        Assert.True(kh.PobierzKontrahentaWgSymbolNazwyNIP(out IKontrahentERP[] wlasny, out err, "sp. z o.o."), err);
        Assert.Empty(wlasny);
    }

    [Fact]
    public void Listy_kontrahentow_wszyscy_wg_id_wg_cechy_i_dostawcy()
    {
        var baza = BazaPodmiotow.Value;
        var kh = (KontrahenciNXMgr)baza.Kontrahenci;

        // one row per group: Podwójny twice
        Assert.True(kh.PobierzKontrahentow(out IKontrahentERP[] wszyscy, out string err), err);
        // Entity 5 comes back twice, once for each of its two PodmiotGrupa rows.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 5 }, wszyscy.Select(k => k.Id).OrderBy(i => i));
        // The duplicate id 3 in the list still yields one object per entity.
        Assert.True(baza.Kontrahenci.PobierzKontrahentow(out IKontrahentERP[] wgId, out err, new[] { 3, 2, 3 }), err);
        Assert.Equal(new[] { "ACME", "KOWALSKI" }, wgId.Select(k => k.Symbol).OrderBy(s => s));
        // Feature 1 is linked to entities 2 and 3.
        Assert.True(kh.PobierzKontrahentow_WgCechy(out IKontrahentERP[] vip, out err, 1), err);
        Assert.Equal(new[] { 2, 3 }, vip.Select(k => k.Id).OrderBy(i => i));
        // Only entity 2 has DaneAsortymentuDlaPodmiotow rows, so it is the only supplier.
        Assert.True(kh.PobierzKontrahentow_Dostawcow(out IKontrahentERP[] dostawcy, out err), err);
        Assert.Equal(new[] { 2 }, dostawcy.Select(k => k.Id));
    }

    [Fact]
    public void Kontrahenci_wg_filtrow_maja_grupe_adres_siedziby_i_wszystkie_cechy()
    {
        var baza = BazaPodmiotow.Value;
        var kh = (KontrahenciNXMgr)baza.Kontrahenci;

        // Traced from the calls in this test: the first flag true keeps only active entities, the
        // second false keeps companies, and group 1 keeps entities 2 and 5.
        Assert.True(kh.PobierzKontrahentow(out IKontrahentERP[] hurt, out string err, true, false, null, new GrupaKontrahentaNX { Id = 1 }), err);
        Assert.Equal(new[] { 2, 5 }, hurt.Select(k => k.Id).OrderBy(i => i));
        IKontrahentERP acme = hurt.Single(k => k.Id == 2);
        Assert.Equal(1, acme.GrupaKontrahenta.Id);
        // The registered address is the main (type 1) address 2, in Warszawa.
        Assert.Equal("Warszawa", acme.AdresSiedziby.Miejscowosc);
        // Both of entity 2's features are loaded, and each one points back to the same object in
        // the list.
        Assert.Equal(new[] { "Eksport", "VIP" }, acme.Cechy.Select(c => ((CechaKontrahentaNX)c.CechaKontrahenta).Nazwa).OrderBy(n => n));
        Assert.All(acme.Cechy, c => Assert.Same(acme, c.Kontrahent));
        Assert.Empty(hurt.Single(k => k.Id == 5).Cechy);
        // without the group filter Podwójny comes once per group: no empty feature, and a feature of his only once
        Assert.True(kh.PobierzKontrahentow(out IKontrahentERP[] firmy, out err, true, false, null, null), err);
        // With no group filter, Single shows entity 5 comes back as one object here, and its
        // feature list is still empty rather than holding an empty entry.
        Assert.Empty(firmy.Single(k => k.Id == 5).Cechy);
        // A separate database is built for the extra feature row so that the shared one stays
        // unchanged.
        var zCecha = (KontrahenciNXMgr)Baza(Podmioty + "INSERT INTO ModelDanychContainer.CechaPodmiot (Podmioty_Id, Cechy_Id) VALUES (5, 2);").Kontrahenci;
        Assert.True(zCecha.PobierzKontrahentow(out firmy, out err, true, false, null, null), err);
        // The one feature shows up once, even though entity 5 sits in two groups.
        Assert.Equal(new[] { "Eksport" }, firmy.Single(k => k.Id == 5).Cechy.Select(c => ((CechaKontrahentaNX)c.CechaKontrahenta).Nazwa));

        // persons, blocked ones too; with their main address
        Assert.True(kh.PobierzKontrahentow(out IKontrahentERP[] osoby, out err, null, true, null, null), err);
        // A null first flag drops the active filter, so inactive entity 3 is returned with its
        // main address 5 in Kielce.
        Assert.Equal("Kielce", Assert.Single(osoby).AdresSiedziby.Miejscowosc);
        Assert.True(kh.PobierzKontrahentow(out IKontrahentERP[] aktywneOsoby, out err, true, true, null, null), err);
        // Keeping only active persons leaves nothing, because the only person is inactive.
        Assert.Empty(aktywneOsoby);
    }

    // assortment: 1 screw (supplier ACME, 7 days), 2 tabletop, 3 table (kit: 4 screws, 1 tabletop; group Meble;
    // attribute Drewno), 4 set (kit: 2 tables, 1 screw), 5 assembly service
    const string Asortyment = Podmioty + @"
        INSERT INTO ModelDanychContainer.GrupyAsortymentu (Id, Nazwa) VALUES (1, 'Meble');
        INSERT INTO ModelDanychContainer.Cechy (Id, Nazwa) VALUES (3, 'Drewno');
        INSERT INTO ModelDanychContainer.Asortymenty (Id, Rodzaj, Symbol, Nazwa, Jm, JmPrzelicznika, PrzelicznikJm, Grupa_Id, StanMinimalny, Pole2) VALUES
            (1, 1, 'SRUBA', 'Śruba', 'szt.', NULL, 1, NULL, 10, 'M8'), (2, 1, 'BLAT', 'Blat', 'szt.', 'm2', 2, NULL, 0, NULL),
            (3, 8, 'STOL', 'Stół', 'szt.', NULL, 1, 1, 0, NULL), (4, 8, 'ZESTAW', 'Zestaw', 'kpl.', NULL, 1, 1, 0, NULL),
            (5, 2, 'MONTAZ', 'Montaż', 'usł.', NULL, 1, NULL, 0, NULL);
        UPDATE ModelDanychContainer.DaneAsortymentuDlaPodmiotow SET Asortyment_Id = 1, CzasDostawy = 7 WHERE Id = 1;
        INSERT INTO ModelDanychContainer.CechaAsortyment (Asortymenty_Id, Cechy_Id) VALUES (3, 3);
        INSERT INTO ModelDanychContainer.SkladnikiKompletu (Komplet_Id, Skladnik_Id, Ilosc) VALUES (3, 1, 4), (3, 2, 1), (4, 3, 2), (4, 1, 1);
        INSERT INTO ModelDanychContainer.StanyMagazynowe (Asortyment_Id, Magazyn_Id, Stan, Rezerwacja) VALUES (1, 1, 50, 5), (1, 2, 8, 0), (2, 1, 3, 0);
        INSERT INTO ModelDanychContainer.StanyDostaw (Asortyment_Id, Magazyn_Id, KodDostawy, Stan) VALUES (1, 1, 'D/1', 30), (1, 1, 'D/2', 20);
        INSERT INTO ModelDanychContainer.PolaWlasneAsortymentu (Id, NazwaPole1, NazwaPole2) VALUES (1, '', 'Gwint');
        INSERT INTO ModelDanychContainer.PoziomyCen (Id, Nazwa) VALUES (1, 'Detaliczna'), (2, 'Hurtowa');
        INSERT INTO ModelDanychContainer.Kategorie (Id, Nazwa) VALUES (1, 'Produkcja');";

    [Fact]
    public void Towary_ze_stanami_komplety_ze_skladnikami_dostawca_i_stany_wczytane_od_nowa_po_null()
    {
        var baza = BazaAsortymentu.Value;

        // Kind 8 selects the two kits, 3 and 4.
        Assert.True(baza.Towary.PobierzTowaryZeStanami(out ITowarERP[] komplety, out string err, null, RodzajTowaruERP.Komplet, null, null, null, null), err);
        Assert.Equal(new[] { "STOL", "ZESTAW" }, komplety.Select(t => t.Symbol).OrderBy(s => s));
        ITowarERP stol = komplety.Single(t => t.Symbol == "STOL");
        Assert.Equal("Meble", stol.GrupaTowaru.Nazwa);
        Assert.Equal(new[] { "Drewno" }, stol.Cechy.Select(c => c.CechaTowaru.Nazwa));
        // Components come back as screws then tabletop, with quantities 4 and 1 from
        // SkladnikiKompletu.
        Assert.Equal(new[] { Tuple.Create("SRUBA", 4m), Tuple.Create("BLAT", 1m) }, stol.Skladniki.Select(s => Tuple.Create(s.SkladnikKompletu.Symbol, s.Ilosc)));
        // Each component's Komplet refers back to the very object that holds it.
        Assert.Same(stol, stol.Skladniki.First().Komplet);
        // The tabletop's unit conversion factor 2 is read from PrzelicznikJm.
        Assert.Equal(2m, stol.Skladniki.Last().SkladnikKompletu.PrzelicznikJm);

        ITowarERP sruba = stol.Skladniki.First().SkladnikKompletu;
        // The supplier is entity 2, through DaneAsortymentuDlaPodmiotow row 1. The delivery time
        // 7, minimum stock 10 and Pole2 come from the same seed.
        Assert.Equal(new[] { "Acme", "7", "10", "M8" }, new[] { sruba.PodstDostawca.AdresSiedziby.Nazwa, sruba.CzasDostawy.ToString(), sruba.StanMin.ToString("0"), sruba.Pole2 });
        // The reservations add up to 5, from the warehouse 1 row only.
        Assert.Equal(5m, sruba.StanyMagazynowe.Sum(s => s.StanRezerwacji));
        Assert.Equal(new[] { "D/1", "D/2" }, sruba.StanyMagazynoweKodowDostaw.Select(s => s.KodDostawy).OrderBy(k => k));

        // in warehouse PROD: only the stock of that warehouse
        Assert.True(baza.Towary.PobierzTowar(out ITowarERP t, out err, 1), err);
        // Changing Stan on the loaded object changes memory only. The same instance is returned
        // again, so the list is held, not re-read.
        IStanMagazynowyERP mag = t.StanyMagazynowe.Single(s => s.Magazyn_Id == 1);
        mag.Stan -= 20;
        Assert.Same(mag, t.StanyMagazynowe.Single(s => s.Magazyn_Id == 1));
        Assert.Equal(30m, mag.Stan);
        // Setting the list to null makes the next read load it from the database again, which
        // shows 50 again.
        t.StanyMagazynowe = null;
        Assert.Equal(50m, t.StanyMagazynowe.Single(s => s.Magazyn_Id == 1).Stan);
        // With warehouse 2 as the filter, only screws have stock there (8). The other goods come
        // back with empty stock lists, which the Any filter removes.
        Assert.True(baza.Towary.PobierzTowaryZeStanami(out ITowarERP[] wProd, out err, null, RodzajTowaruERP.Towar, null, null, null, 2), err);
        Assert.Equal(new[] { "SRUBA:8" }, wProd.Where(x => x.StanyMagazynowe.Any()).Select(x => x.Symbol + ":" + x.StanyMagazynowe.Sum(s => s.Stan).ToString("0")));
    }

    [Fact]
    public void Rodzaje_pozorne_grupa_i_cecha_wybieraja_towary()
    {
        var baza = BazaAsortymentu.Value;
        string Symbole(RodzajTowaruERP rodzaj, IGrupaTowaruERP grupa = null, ICechaTowaruERP cecha = null)
        {
            Assert.True(baza.Towary.PobierzTowaryZeStanami(out ITowarERP[] towary, out string err, null, rodzaj, grupa, cecha, null, null), err);
            return string.Join(",", towary.Select(t => t.Symbol).OrderBy(s => s));
        }

        // Nieznany applies no kind filter and returns all five items, the service included.
        Assert.Equal("BLAT,MONTAZ,SRUBA,STOL,ZESTAW", Symbole(RodzajTowaruERP.Nieznany));
        // TowarLubKomplet drops only the service.
        Assert.Equal("BLAT,SRUBA,STOL,ZESTAW", Symbole(RodzajTowaruERP.TowarLubKomplet));
        // Surowiec keeps kind 1, the ordinary goods.
        Assert.Equal("BLAT,SRUBA", Symbole(RodzajTowaruERP.Surowiec));
        // ZESTAW is not part of any other kit, so it is top-level. STOL is a component of ZESTAW.
        Assert.Equal("ZESTAW", Symbole(RodzajTowaruERP.KompletNajwyzszegoPoziomu));
        // STOL is lowest-level because its components are not kits, while ZESTAW contains STOL.
        Assert.Equal("STOL", Symbole(RodzajTowaruERP.KompletNajnizszegoPoziomu));
        // Group 1 is set on both kits.
        Assert.Equal("STOL,ZESTAW", Symbole(RodzajTowaruERP.Nieznany, new GrupaTowaruERP { Id = 1 }));
        // Feature 3 is linked only to goods 3.
        Assert.Equal("STOL", Symbole(RodzajTowaruERP.Nieznany, null, new CechaTowaruERP { Id = 3 }));
    }

    [Fact]
    public void Slowniki_poziomy_cen_kategorie_grupy_cechy_i_nazwy_pol_wlasnych()
    {
        var baza = BazaAsortymentu.Value;

        Assert.True(baza.PoziomyCen.PobierzPoziomyCen(out IPoziomCenyERP[] poziomy, out string err), err);
        // The price levels' ToString gives their names, in id order.
        Assert.Equal(new[] { "Detaliczna", "Hurtowa" }, poziomy.Select(p => p.ToString()));
        Assert.True(baza.Kategorie.PobierzKategorie(out IKategoriaERP[] kategorie, out err), err);
        Assert.Equal(new[] { "1:Produkcja" }, kategorie.Select(k => k.Id + ":" + k));
        Assert.True(baza.GrupyTowarow.PobierzGrupyTowarow(out IGrupaTowaruERP[] grupy, out err), err);
        Assert.Equal(new[] { "Meble" }, grupy.Select(g => g.Nazwa));
        Assert.True(baza.CechyTowaru.PobierzCechyTowarow(out ICechaTowaruERP[] cechy, out err), err);
        // Contains is used because the Cechy table also holds the entity features VIP and Eksport
        // from the entity seed.
        Assert.Contains("Drewno", cechy.Select(c => c.Nazwa));
        Assert.True(baza.TowarParametry.PobierzParametr(out ITowarParametrERP parametr, out err, 1), err);
        // NazwaPole1 is stored as an empty string, and NazwaPole8 is not set in the row. Both read
        // back as empty strings.
        Assert.Equal(new[] { "", "Gwint", "" }, new[] { parametr.NazwaPole1, parametr.NazwaPole2, parametr.NazwaPole8 });
        // Parameter row 2 does not exist, so the call fails and returns null.
        Assert.False(baza.TowarParametry.PobierzParametr(out parametr, out err, 2));
        Assert.Null(parametr);
    }

    // operators: Anna (active, warehouses PROD and MAG), Piotr (inactive, no warehouses)
    const string Operatorzy = @"
        INSERT INTO ModelDanychContainer.Uzytkownicy (Id, Guid, Imie, Nazwisko, Haslo, Aktywny) VALUES
            (1, '6f9619ff-8b86-d011-b42d-00c04fc964ff', 'Anna', 'Nowak', 'tajne', 'true'), (2, '7f9619ff-8b86-d011-b42d-00c04fc964ff', 'Piotr', 'Stary', '', 'false');
        INSERT INTO ModelDanychContainer.UzytkownikMagazyn (Uzytkownicy_Id, Magazyny_Id) VALUES (1, 2), (1, 1);";

    [Fact]
    public void Uzytkownicy_aktywni_z_GUID_haslem_i_magazynami()
    {
        var baza = BazaPodmiotow.Value;

        // The status filter leaves only operator 1, since operator 2 has Aktywny false.
        Assert.True(baza.Uzytkownicy.PobierzUzytkownikow(out IUzytkownikERP[] aktywni, out string err, StatusUzytkownikaERP.AKTYWNY), err);
        IUzytkownikERP anna = Assert.Single(aktywni);
        Assert.Equal("Anna Nowak", anna.ToString());
        // Both GUIDs are parsed before comparing, so text case and format do not affect the check.
        Assert.Equal(Guid.Parse("6f9619ff-8b86-d011-b42d-00c04fc964ff"), Guid.Parse(anna.GUID));
        // The password check is case-sensitive.
        Assert.True(anna.SprawdzHaslo("tajne"));
        Assert.False(anna.SprawdzHaslo("TAJNE"));
        // MAG comes before PROD even though the link to PROD was inserted first.
        Assert.Equal(new[] { "MAG", "PROD" }, anna.Dostepne_Magazyny.Select(m => m.Symbol));

        Assert.True(baza.Uzytkownicy.PobierzUzytkownikow(out IUzytkownikERP[] wszyscy, out err), err);
        Assert.Equal(2, wszyscy.Length);
        Assert.True(baza.Uzytkownicy.PobierzUzytkownika(out IUzytkownikERP piotr, out err, 2), err);
        // An operator with no warehouse links gets an empty list, not null.
        Assert.Empty(piotr.Dostepne_Magazyny);
        Assert.True(baza.Magazyny.PobierzMagazyny(out IMagazynERP[] magazyny, out err), err);
        // A warehouse's ToString is "symbol - name".
        Assert.Equal(new[] { "MAG - Magazyn główny", "PROD - Produkcja" }, magazyny.Select(m => m.ToString()));
    }

    // documents: ZK 1 (reservation, customer order) and three WZ; WZ 1 issued to ZK 1
    const string Dokumenty = @"
        INSERT INTO ModelDanychContainer.Dokumenty (Typ, Podtyp, Status, NumerPelny, NumerOryginalny, DataWystawienia, TerminRealizacji, Magazyn_Id, Platnik_Id, Odbiorca_Id, OdbiorcaAdres_Id, Uzytkownik_Id, Wystawil, Uwagi, DoDokument_Id) VALUES
            (4, 1, 8, 'ZK 1/2026', '', '2026-03-01 10:00', '2026-03-10', 1, 2, 2, 2, 1, 'Anna Nowak', 'pilne', NULL),
            (2, NULL, 4, 'WZ 1/2026', '', '2026-03-02 15:30', NULL, 1, 2, 2, 2, 1, 'Anna Nowak', '', 1),
            (2, NULL, 2, 'WZ 2/2026', '', '2026-03-05 09:00', NULL, 1, 3, 3, 5, 1, 'Anna Nowak', '', NULL),
            (2, NULL, 4, 'WZ 3/2026', '', '2026-03-02 11:00', NULL, 2, 3, 3, 5, 1, 'Anna Nowak', '', NULL);
        INSERT INTO ModelDanychContainer.PozycjeDokumentu (Dokument_Id, Lp, Asortyment_Id, Ilosc, Opis) VALUES
            (1, 1, 3, 2, ''), (2, 2, 5, 1, 'montaż'), (2, 1, 3, 2, 'stoły'), (3, 1, 1, 10, '');";

    [Fact]
    public void Dokumenty_typu_statusu_magazynu_i_dat_z_pozycjami_i_dokumentem_powiazanym()
    {
        var baza = BazaAsortymentu.Value;

        // Traced from the result: the warehouse 1 filter excludes WZ 3, the Odlozony status
        // excludes WZ 2, and WZ 1 is found although it was issued in the afternoon of the end day,
        // so the end of the range covers that whole day.
        Assert.True(baza.Dokumenty.PobierzDokumenty(out IDokumentERP[] odlozone, out string err, TypDokumentuGT.WydanieMagazynowe, 1, null,
            new DateTime(2026, 3, 1), new DateTime(2026, 3, 2), null, null, new[] { StatusDokumentuGT.Odlozony }), err);
        IDokumentERP wz = Assert.Single(odlozone);
        Assert.Equal(new[] { "WZ 1/2026", "Anna Nowak" }, new[] { wz.NrPelny, wz.Wystawil });
        // Positions come in Lp order: STOL first, although the MONTAZ row was inserted first.
        Assert.Equal(new[] { "STOL:2", "MONTAZ:1" }, wz.PozycjeDokumentu.Select(p => p.Towar.Symbol + ":" + p.IloscMagazynowa.ToString("0")));
        Assert.Equal(new[] { (int)RodzajTowaruERP.Komplet, (int)RodzajTowaruERP.Usluga }, wz.PozycjeDokumentu.Select(p => (int)p.RodzajTowaru));
        // Every position's Handlowy is the same document object.
        Assert.All(wz.PozycjeDokumentu, p => Assert.Same(wz, p.Handlowy));
        // WZ 1 points to document 1 through DoDokument_Id. Its type, subtype and status are
        // returned as the enum names asserted.
        Assert.Equal(new[] { "ZK 1/2026", "Rezerwacja", "ZamowienieOdbiorcy", "NiezrealizowanySRezerwacja" },
            new[] { wz.DoDokument.NrPelny, wz.DoDokument.TypDokumentuGT.ToString(), wz.DoDokument.PodTypDokumentuGT.ToString(), wz.DoDokument.StatusDokumentuGT.ToString() });
        Assert.Equal(new DateTime(2026, 3, 10), wz.DoDokument.TerminRealizacji);

        // All three WZ come back sorted by issue time: the two on the same day by hour, then the
        // later one.
        Assert.True(baza.Dokumenty.PobierzDokumenty(out IDokumentERP[] wszystkieWZ, out err, TypDokumentuGT.WydanieZewnetrzne, null, 1, null, null, null, null, null), err);
        Assert.Equal(new[] { "WZ 3/2026", "WZ 1/2026", "WZ 2/2026" }, wszystkieWZ.Select(d => d.NrPelny));
        // Document 99 does not exist, so the fetch fails.
        Assert.False(baza.Dokumenty.PobierzDokument(out IDokumentERP brak, out err, 99));
    }

    [Fact]
    public void Polaczenie_z_baza_bez_tabel_Nexo_jest_odrzucone()
    {
        var baza = new BazaSubiektaNX();
        // A database built as "gt" has none of the ModelDanychContainer tables, so connecting
        // fails with a non-empty message.
        Assert.False(baza.PolaczZBazaSubiekta(StandIn.NowaBaza("gt"), out string err, true, false));
        Assert.NotEqual("", err);
        Assert.Equal("", baza.BazaSQL.baza);
    }
}
