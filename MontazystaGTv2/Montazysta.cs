/*
 * The public entry points differ only in how they open an ERP session and in how they describe the
 * components. Each entry point passes two deferred factories, one for the session and one for a
 * Zlecenie, to Montuj. Montuj merges the components, checks stock in the RW warehouse, saves an RW
 * and PW pair per batch and records a MontazGT, deleting what it saved if any step throws. Usun
 * reverses an assembly's documents and then its record. ZamienTowarNaKomplet changes a product's
 * kind with a direct SQL update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using adBazaERP;
using adBazaERP.Encje;
using adWspolne;
using MontazystaGTv2.Baza.Encje;

namespace MontazystaGTv2
{
    /// <summary>
    /// Kit assembly: the components are issued with an RW document from the RW warehouse, and the kit is received
    /// with a PW document into the PW warehouse; each assembly is saved as a MontazGT. One engine serves three ERP
    /// programs (Subiekt GT, Navireo, Subiekt Nexo) through their automation (ERPSfery, ERPNexo).
    /// The opcjaNN parameters are passed in by the program and have no effect on the assembly.
    /// </summary>
    public static class Montazysta
    {
        /// <summary>The program runs in Navireo (set by the program).</summary>
        public static bool JestesmyWNavireo;

        public static bool GT_MontujProporcjonalnie(out string blad, out MontazGT montaz, InsERT.Subiekt subiekt, IBazaERP baza, IUzytkownikERP uzytkownik,
            PochodzenieMontazu pochodzenie, string uwagi, ITowarERP komplet, decimal ilosc, bool wliczUslugi, int poziomCenyId, uint opcja12,
            int magazynRWId, string uwagiRW, string kodDostawyRW, string opcja16, int magazynPWId, string uwagiPW, string kodDostawyPW,
            bool? bezPokazywaniaDokumentow, bool opcja21, bool ignorujStany, bool opcja23, bool opcja24, int kategoriaRWId, int kategoriaPWId,
            int opcja27, int opcja28, object opcja29, DateTime? dataRW, DateTime? dataPW)
        {
            // Both arguments are lambdas, so the session is opened and the order built inside
            // Montuj's try block, where their exceptions are caught and turned into blad.
            return Montuj(out blad, out montaz, () => ERPSfery.Z(subiekt, null, baza, 0), () => Proporcjonalnie(baza, uzytkownik, pochodzenie, uwagi, komplet, ilosc, wliczUslugi, poziomCenyId,
                magazynRWId, uwagiRW, kodDostawyRW, magazynPWId, uwagiPW, kodDostawyPW, bezPokazywaniaDokumentow, ignorujStany, kategoriaRWId, kategoriaPWId, dataRW, dataPW));
        }

        public static bool NV_MontujProporcjonalnie(out string blad, out MontazGT montaz, InsERT.Navireo navireo, IBazaERP baza, IUzytkownikERP uzytkownik,
            PochodzenieMontazu pochodzenie, string uwagi, ITowarERP komplet, decimal ilosc, bool wliczUslugi, int poziomCenyId, uint opcja12,
            int magazynRWId, string uwagiRW, string kodDostawyRW, string opcja16, int magazynPWId, string uwagiPW, string kodDostawyPW,
            bool? bezPokazywaniaDokumentow, bool opcja21, bool ignorujStany, bool opcja23, bool opcja24, int kategoriaRWId, int kategoriaPWId,
            int opcja27, int opcja28, object opcja29, DateTime? dataRW, DateTime? dataPW)
        {
            return Montuj(out blad, out montaz, () => ERPSfery.Z(null, navireo, baza, 0), () => Proporcjonalnie(baza, uzytkownik, pochodzenie, uwagi, komplet, ilosc, wliczUslugi, poziomCenyId,
                magazynRWId, uwagiRW, kodDostawyRW, magazynPWId, uwagiPW, kodDostawyPW, bezPokazywaniaDokumentow, ignorujStany, kategoriaRWId, kategoriaPWId, dataRW, dataPW));
        }

        /// <summary>
        /// The Nexo session stays open afterwards, because ERPNexo.Dispose does nothing.
        /// </summary>
        public static bool NX_MontujProporcjonalnie(out string blad, out MontazGT montaz, NexoSfera.SferaProxy sfera, IBazaERP baza, IUzytkownikERP uzytkownik,
            PochodzenieMontazu pochodzenie, string uwagi, ITowarERP komplet, decimal ilosc, bool wliczUslugi, int poziomCenyId, uint opcja12,
            int magazynRWId, string uwagiRW, string kodDostawyRW, string opcja16, int magazynPWId, string uwagiPW, string kodDostawyPW,
            bool? bezPokazywaniaDokumentow, bool opcja21, bool ignorujStany, bool opcja23, bool opcja24, int kategoriaRWId, int kategoriaPWId,
            int opcja27, int opcja28, object opcja29, DateTime? dataRW, DateTime? dataPW)
        {
            return Montuj(out blad, out montaz, () => new ERPNexo(sfera), () => Proporcjonalnie(baza, uzytkownik, pochodzenie, uwagi, komplet, ilosc, wliczUslugi, poziomCenyId,
                magazynRWId, uwagiRW, kodDostawyRW, magazynPWId, uwagiPW, kodDostawyPW, bezPokazywaniaDokumentow, ignorujStany, kategoriaRWId, kategoriaPWId, dataRW, dataPW));
        }

        public static bool GT_MontujProporcjonalnieCalosciowo(out string blad, out MontazGT montaz, InsERT.Subiekt subiekt, IBazaERP baza, IUzytkownikERP uzytkownik,
            PochodzenieMontazu pochodzenie, string uwagi, ITowarERP komplet, Tuple2<ITowarERP, decimal>[] skladniki, decimal ilosc, bool wliczUslugi, int poziomCenyId,
            uint opcja13, int magazynRWId, string uwagiRW, string kodDostawyRW, string opcja17, int magazynPWId, string uwagiPW, string kodDostawyPW,
            bool? bezPokazywaniaDokumentow, bool opcja22, bool opcja23, bool opcja24, int kategoriaRWId, int kategoriaPWId, int opcja27, int opcja28, object opcja29,
            Tuple2<ITowarERP, decimal, string, decimal>[] partie, bool ignorujStany, DateTime? dataRW, DateTime? dataPW)
        {
            // The caller supplies the components with quantities for the whole order, and
            // optionally the batches.
            return Montuj(out blad, out montaz, () => ERPSfery.Z(subiekt, null, baza, 0), () => Calosciowo(baza, uzytkownik, pochodzenie, uwagi, komplet, skladniki, ilosc, wliczUslugi, poziomCenyId,
                magazynRWId, uwagiRW, kodDostawyRW, magazynPWId, uwagiPW, kodDostawyPW, bezPokazywaniaDokumentow, kategoriaRWId, kategoriaPWId, partie, ignorujStany, dataRW, dataPW));
        }

        public static bool NV_MontujProporcjonalnieCalosciowo(out string blad, out MontazGT montaz, InsERT.Navireo navireo, IBazaERP baza, IUzytkownikERP uzytkownik,
            PochodzenieMontazu pochodzenie, string uwagi, ITowarERP komplet, Tuple2<ITowarERP, decimal>[] skladniki, decimal ilosc, bool wliczUslugi, int poziomCenyId,
            uint opcja13, int magazynRWId, string uwagiRW, string kodDostawyRW, string opcja17, int magazynPWId, string uwagiPW, string kodDostawyPW,
            bool? bezPokazywaniaDokumentow, bool opcja22, bool opcja23, bool opcja24, int kategoriaRWId, int kategoriaPWId, int opcja27, int opcja28, object opcja29,
            Tuple2<ITowarERP, decimal, string, decimal>[] partie, bool ignorujStany, DateTime? dataRW, DateTime? dataPW)
        {
            return Montuj(out blad, out montaz, () => ERPSfery.Z(null, navireo, baza, 0), () => Calosciowo(baza, uzytkownik, pochodzenie, uwagi, komplet, skladniki, ilosc, wliczUslugi, poziomCenyId,
                magazynRWId, uwagiRW, kodDostawyRW, magazynPWId, uwagiPW, kodDostawyPW, bezPokazywaniaDokumentow, kategoriaRWId, kategoriaPWId, partie, ignorujStany, dataRW, dataPW));
        }

        public static bool NX_MontujProporcjonalnieCalosciowo(out string blad, out MontazGT montaz, NexoSfera.SferaProxy sfera, IBazaERP baza, IUzytkownikERP uzytkownik,
            PochodzenieMontazu pochodzenie, string uwagi, ITowarERP komplet, Tuple2<ITowarERP, decimal>[] skladniki, decimal ilosc, bool wliczUslugi, int poziomCenyId,
            uint opcja13, int magazynRWId, string uwagiRW, string kodDostawyRW, string opcja17, int magazynPWId, string uwagiPW, string kodDostawyPW,
            bool? bezPokazywaniaDokumentow, bool opcja22, bool opcja23, bool opcja24, int kategoriaRWId, int kategoriaPWId, int opcja27, int opcja28, object opcja29,
            Tuple2<ITowarERP, decimal, string, decimal>[] partie, bool ignorujStany, DateTime? dataRW, DateTime? dataPW)
        {
            return Montuj(out blad, out montaz, () => new ERPNexo(sfera), () => Calosciowo(baza, uzytkownik, pochodzenie, uwagi, komplet, skladniki, ilosc, wliczUslugi, poziomCenyId,
                magazynRWId, uwagiRW, kodDostawyRW, magazynPWId, uwagiPW, kodDostawyPW, bezPokazywaniaDokumentow, kategoriaRWId, kategoriaPWId, partie, ignorujStany, dataRW, dataPW));
        }

        /// <summary>
        /// Reverses a Subiekt GT or Navireo assembly (one of the sessions given) together with its documents.
        /// </summary>
        public static bool UsunWrazZDokumentami(int montazId, IBazaERP baza, InsERT.Navireo navireo, InsERT.Subiekt subiekt, bool opcja5)
        {
            // The && short-circuits, so an assembly that cannot be read opens no session and
            // returns false; a session is opened for the assembly's user only when neither subiekt
            // nor navireo is given.
            return MontazGT.Wczytaj(out MontazGT montaz, out _, baza, montazId) && Usun(montaz, () => ERPSfery.Z(subiekt, navireo, baza, montaz.Uzytkownik_Id), baza);
        }

        /// <summary>
        /// Reverses an assembly together with its documents: a Nexo one through the given Sfera session; without a
        /// session (a Subiekt GT or Navireo assembly) through an automation session opened here for the assembly's user.
        /// </summary>
        public static bool UsunWrazZDokumentami(MontazGT montaz, IBazaERP baza, NexoSfera.SferaProxy sfera, bool opcja4)
        {
            // The assembly is read again by Id, so the documents deleted are the ones stored in
            // the database, not those on the caller's object.
            if (montaz == null || !MontazGT.Wczytaj(out MontazGT zapisany, out _, baza, montaz.Id))
                return false;
            // The cast gives the conditional a common type; a null sfera means a GT or Navireo
            // assembly.
            return Usun(zapisany, () => sfera != null ? new ERPNexo(sfera) : (IERP)ERPSfery.Z(null, null, baza, zapisany.Uzytkownik_Id), baza);
        }

        /// <summary>Turns an ordinary product's record into a kit.</summary>
        public static bool ZamienTowarNaKomplet(out string blad, int towarId, IBazaERP baza)
        {
            blad = "";
            // A successful read that returns no product is treated as not found; the read's own
            // message is appended.
            if (!baza.Towary.PobierzTowar(out ITowarERP towar, out blad, towarId) || towar == null)
            {
                blad = "Nie znaleziono towaru. " + blad;
                return false;
            }
            // Anything other than RodzajTowaruERP.Towar is refused, including a product that is
            // already a kit.
            if (towar.Rodzaj != RodzajTowaruERP.Towar)
            {
                blad = "Na komplet można zamienić tylko towar.";
                return false;
            }
            // A single parameterised UPDATE of tw_Rodzaj runs in a serializable transaction; a
            // false result leaves the product as it was.
            if (!baza.BazaSQL.Transakcja(new[] { new adBaza.Zapytanie("UPDATE tw__Towar SET tw_Rodzaj = @rodzaj WHERE tw_Id = @id",
                    new[] { new System.Data.SqlClient.SqlParameter("@rodzaj", (int)RodzajTowaruERP.Komplet), new System.Data.SqlClient.SqlParameter("@id", towarId) }, false, false) },
                    System.Data.IsolationLevel.Serializable, "MontazystaGT", new adBaza.Odpowiedz()))
            {
                blad = "Nie udało się zapisać rodzaju towaru.";
                return false;
            }
            return true;
        }

        // The components of one kit, each with its quantity for the whole quantity, in the component's stock unit.
        private static Zlecenie Proporcjonalnie(IBazaERP baza, IUzytkownikERP uzytkownik, PochodzenieMontazu pochodzenie, string uwagi, ITowarERP komplet, decimal ilosc,
            bool wliczUslugi, int poziomCenyId, int magazynRWId, string uwagiRW, string kodDostawyRW, int magazynPWId, string uwagiPW, string kodDostawyPW,
            bool? bezPokazywania, bool ignorujStany, int kategoriaRWId, int kategoriaPWId, DateTime? dataRW, DateTime? dataPW)
        {
            return new Zlecenie
            {
                Baza = baza, Uzytkownik = uzytkownik, Pochodzenie = pochodzenie, Rodzaj = RodzajMontazu.Proporcjonalny, Uwagi = uwagi, Komplet = komplet, Ilosc = ilosc,
                Skladniki = komplet.Skladniki.Where(s => s.Ilosc > 0m).Select(s => new Tuple2<ITowarERP, decimal>(s.SkladnikKompletu, s.Ilosc / komplet.PrzelicznikJm * ilosc)).ToList(),
                Partie = new List<Tuple2<ITowarERP, decimal, string, decimal>> { new Tuple2<ITowarERP, decimal, string, decimal>(komplet, ilosc, kodDostawyPW, 1m) },
                WliczUslugi = wliczUslugi, PoziomCen = poziomCenyId, MagazynRW = magazynRWId, UwagiRW = uwagiRW, KodRW = kodDostawyRW,
                MagazynPW = magazynPWId, UwagiPW = uwagiPW, Pokaz = bezPokazywania == false, IgnorujStany = ignorujStany,
                KategoriaRW = kategoriaRWId, KategoriaPW = kategoriaPWId, DataRW = dataRW, DataPW = dataPW
            };
        }

        // The given components for the whole quantity, and the batches (no batches: one for the whole quantity).
        private static Zlecenie Calosciowo(IBazaERP baza, IUzytkownikERP uzytkownik, PochodzenieMontazu pochodzenie, string uwagi, ITowarERP komplet,
            Tuple2<ITowarERP, decimal>[] skladniki, decimal ilosc, bool wliczUslugi, int poziomCenyId, int magazynRWId, string uwagiRW, string kodDostawyRW,
            int magazynPWId, string uwagiPW, string kodDostawyPW, bool? bezPokazywania, int kategoriaRWId, int kategoriaPWId,
            Tuple2<ITowarERP, decimal, string, decimal>[] partie, bool ignorujStany, DateTime? dataRW, DateTime? dataPW)
        {
            return new Zlecenie
            {
                Baza = baza, Uzytkownik = uzytkownik, Pochodzenie = pochodzenie, Rodzaj = RodzajMontazu.Calosciowy, Uwagi = uwagi, Komplet = komplet, Ilosc = ilosc,
                Skladniki = skladniki.ToList(),
                Partie = partie != null && partie.Length > 0 ? partie.ToList()
                    : new List<Tuple2<ITowarERP, decimal, string, decimal>> { new Tuple2<ITowarERP, decimal, string, decimal>(komplet, ilosc, kodDostawyPW, 1m) },
                WliczUslugi = wliczUslugi, PoziomCen = poziomCenyId, MagazynRW = magazynRWId, UwagiRW = uwagiRW, KodRW = kodDostawyRW,
                MagazynPW = magazynPWId, UwagiPW = uwagiPW, Pokaz = bezPokazywania == false, IgnorujStany = ignorujStany,
                KategoriaRW = kategoriaRWId, KategoriaPW = kategoriaPWId, DataRW = dataRW, DataPW = dataPW
            };
        }

        /// <summary>
        /// Assembly: checks the components' stock in the RW warehouse (of sub-kits by the RW delivery code, when given),
        /// then makes an RW/PW pair for each batch and saves the assembly. On a shortage it refuses with a description of
        /// the shortages, unless ignorujStany is set: then it issues as much as there is. An error along the way deletes
        /// the documents already saved.
        /// </summary>
        private static bool Montuj(out string blad, out MontazGT montaz, Func<IERP> sesja, Func<Zlecenie> zlecenie)
        {
            // Both out values are set first, so every return and catch path leaves them defined.
            blad = "";
            montaz = null;
            var dokumenty = new List<DokumentERP>();
            IERP erp = null;
            try
            {
                // The session is opened before the order is built; if either throws, dokumenty is
                // still empty, so the rollback loop deletes nothing.
                erp = sesja();
                Zlecenie z = zlecenie();
                // Drops zero or negative quantities, and services unless WliczUslugi is set, then
                // merges repeated products: component A listed with 2 and with 3 becomes one entry
                // of 5.
                var skladniki = z.Skladniki
                    .Where(s => s.Item2 > 0m && (z.WliczUslugi || s.Item1.Rodzaj != RodzajTowaruERP.Usluga))
                    .GroupBy(s => s.Item1.Id)
                    .Select(g => new Tuple2<ITowarERP, decimal>(g.First().Item1, g.Sum(s => s.Item2)))
                    .ToList();
                // Nothing has been saved yet at this point; the check also keeps z.Ilosc from
                // being a zero divisor when the batch shares are computed below.
                if (z.Ilosc <= 0m || skladniki.Count == 0)
                {
                    blad = z.Ilosc <= 0m ? "Należy podać ilość kompletów." : "Komplet " + z.Komplet.Symbol + " nie ma składników do wydania.";
                    return false;
                }

                // The available quantities of the stock components in the RW warehouse.
                var dostepne = new Dictionary<int, decimal>();
                var braki = new List<string>();
                // Services are skipped, so they never enter dostepne and are later issued in full
                // without a cap.
                foreach (var s in skladniki.Where(x => x.Item1.Rodzaj != RodzajTowaruERP.Usluga))
                {
                    // The product is read again for its current stock, not taken from the order's
                    // objects.
                    if (!z.Baza.Towary.PobierzTowar(out ITowarERP towar, out string err, s.Item1.Id) || towar == null)
                    {
                        blad = "Nie udało się odczytać stanu towaru " + s.Item1.Symbol + ". " + err;
                        return false;
                    }
                    // The RW delivery code applies to sub-kits (received with that code), not to raw materials.
                    decimal stan = z.KodRW == null || towar.Rodzaj != RodzajTowaruERP.Komplet
                        ? towar.StanyMagazynowe.Where(x => x.Magazyn_Id == z.MagazynRW).Sum(x => x.Stan)
                        : towar.StanyMagazynoweKodowDostaw.Where(x => x.Magazyn_Id == z.MagazynRW && x.KodDostawy == z.KodRW).Sum(x => x.Stan);
                    // Negative stock counts as zero when quantities are capped, while the shortage
                    // message below shows the raw figure.
                    dostepne[s.Item1.Id] = Math.Max(stan, 0m);
                    // A need of 10 against 7 in stock adds "X - potrzeba 10, na stanie 7".
                    if (stan < s.Item2)
                        braki.Add(s.Item1.Symbol + " - potrzeba " + s.Item2.ToString("0.####") + ", na stanie " + stan.ToString("0.####"));
                }
                // With IgnorujStany the shortages are only noted, and the caps from dostepne limit
                // what is issued.
                if (braki.Count > 0 && !z.IgnorujStany)
                {
                    blad = "Brak składników w magazynie:" + Environment.NewLine + string.Join(Environment.NewLine, braki);
                    return false;
                }

                var pary = new List<Tuple<DokumentERP, DokumentERP>>();
                foreach (var partia in z.Partie)
                {
                    // The batch's kit count is its quantity times its multiplier: a batch of 2
                    // with multiplier 1.5 gives 3 kits.
                    decimal ile = partia.Item2 * partia.Item4;
                    var pozycje = new List<Tuple<int, decimal, string>>();
                    foreach (var s in skladniki)
                    {
                        // Each component's share is in proportion to the batch: a total of 6 for 3
                        // kits with a batch of 2 gives 6 * 2 / 3 = 4.
                        decimal wydaj = s.Item2 * ile / z.Ilosc;
                        if (dostepne.ContainsKey(s.Item1.Id))
                        {
                            // The share is capped by what is left and subtracted from it, so when
                            // stock is short the earlier batches get full quantities and the later
                            // ones get less.
                            wydaj = Math.Min(wydaj, dostepne[s.Item1.Id]);
                            dostepne[s.Item1.Id] -= wydaj;
                        }
                        // Zero shares are dropped, and sub-kit components carry the RW delivery
                        // code while other components carry none.
                        if (wydaj > 0m)
                            pozycje.Add(Tuple.Create(s.Item1.Id, wydaj, s.Item1.Rodzaj == RodzajTowaruERP.Komplet ? z.KodRW : null));
                    }
                    // The RW gets price level 0, and falls back to the general remarks when it has
                    // none of its own; it is added to dokumenty right after saving so the rollback
                    // covers it.
                    DokumentERP rw = erp.Zapisz(false, z.MagazynRW, z.DataRW, string.IsNullOrEmpty(z.UwagiRW) ? z.Uwagi : z.UwagiRW, z.KategoriaRW, 0, pozycje);
                    dokumenty.Add(rw);
                    // The PW holds a single position: the order's kit, the batch's kit count and
                    // the batch's delivery code.
                    DokumentERP pw = erp.Zapisz(true, z.MagazynPW, z.DataPW, string.IsNullOrEmpty(z.UwagiPW) ? z.Uwagi : z.UwagiPW, z.KategoriaPW, z.PoziomCen,
                        new[] { Tuple.Create(z.Komplet.Id, ile, partia.Item3) });
                    dokumenty.Add(pw);
                    pary.Add(Tuple.Create(rw, pw));
                }

                // The document numbers of all batches are joined with ", ", and Data is the
                // current time, not the document dates.
                var m = new MontazGT
                {
                    Komplet = z.Komplet,
                    Ilosc = z.Ilosc,
                    Uzytkownik_Id = z.Uzytkownik == null ? 0 : z.Uzytkownik.Id,
                    Pochodzenie = z.Pochodzenie,
                    Rodzaj = z.Rodzaj,
                    Uwagi = z.Uwagi,
                    Data = DateTime.Now,
                    DokumentRW_NrPelny = string.Join(", ", pary.Select(p => p.Item1.NrPelny)),
                    DokumentPW_NrPelny = string.Join(", ", pary.Select(p => p.Item2.NrPelny))
                };
                // The pairs of RW and PW Ids are what Usun later walks to reverse the assembly.
                m.Dokumenty.AddRange(pary.Select(p => Tuple.Create(p.Item1.Id, p.Item2.Id)));
                // Only the first pair is read back into DokumentRW and DokumentPW; a failed read
                // throws so that the catch deletes the saved documents.
                if (!z.Baza.Dokumenty.PobierzDokument(out IDokumentERP dokRW, out blad, pary[0].Item1.Id)
                    || !z.Baza.Dokumenty.PobierzDokument(out IDokumentERP dokPW, out blad, pary[0].Item2.Id))
                    throw new InvalidOperationException("Nie udało się odczytać dokumentów montażu. " + blad);
                m.DokumentRW = dokRW;
                m.DokumentPW = dokPW;
                // A failure to save the record also goes through the catch, so no documents are
                // left without an assembly.
                if (!m.Zapisz(out blad, z.Baza))
                    throw new InvalidOperationException(blad);
                // Documents are shown only after everything has been saved, in the order they were
                // saved.
                if (z.Pokaz)
                    foreach (DokumentERP d in dokumenty)
                        erp.Pokaz(d.Id);
                montaz = m;
                return true;
            }
            catch (Exception ex)
            {
                blad = ex.Message;
                // The documents already saved are deleted newest first, so each PW goes before its RW.
                for (int i = dokumenty.Count - 1; i >= 0; i--)
                {
                    // Each failed delete adds its own line to blad, and the loop carries on with
                    // the older documents.
                    try { erp.Usun(dokumenty[i].Id); }
                    catch (Exception ex2) { blad += Environment.NewLine + "Nie udało się usunąć dokumentu " + dokumenty[i].NrPelny + ". " + ex2.Message; }
                }
                return false;
            }
            finally
            {
                // Runs after the rollback deletes, so they still have an open session.
                erp?.Dispose();
            }
        }

        // The assembly's documents are deleted from the last batch back, PW before RW; then the assembly's record.
        private static bool Usun(MontazGT montaz, Func<IERP> sesja, IBazaERP baza)
        {
            IERP erp = null;
            try
            {
                erp = sesja();
                // The static Enumerable.Reverse yields the pairs backwards without reordering the
                // collection itself.
                foreach (var para in Enumerable.Reverse(montaz.Dokumenty))
                {
                    erp.Usun(para.Item2);
                    erp.Usun(para.Item1);
                }
                // The record is removed only after every document has been deleted; an exception
                // in between returns false, with the earlier deletions already done.
                return montaz.Usun(baza);
            }
            catch
            {
                // The exception's message is discarded; callers learn only that the reversal
                // failed.
                return false;
            }
            finally
            {
                erp?.Dispose();
            }
        }

        /// <summary>One assembly to carry out.</summary>
        private class Zlecenie
        {
            public IBazaERP Baza;
            public IUzytkownikERP Uzytkownik;
            public PochodzenieMontazu Pochodzenie;
            public RodzajMontazu Rodzaj;
            /// <summary>
            /// KodRW selects the stock of sub-kit components and goes on their RW positions;
            /// UwagiRW and UwagiPW fall back to Uwagi when they are empty.
            /// </summary>
            public string Uwagi, UwagiRW, UwagiPW, KodRW;
            public ITowarERP Komplet;
            /// <summary>
            /// The divisor for every batch's component share, so the batches' kit counts are meant
            /// to add up to it.
            /// </summary>
            public decimal Ilosc;
            /// <summary>Each component with its quantity for the whole number of kits.</summary>
            public List<Tuple2<ITowarERP, decimal>> Skladniki;
            /// <summary>The batches: (kit, quantity, PW delivery code, multiplier).</summary>
            public List<Tuple2<ITowarERP, decimal, string, decimal>> Partie;
            public bool WliczUslugi, Pokaz, IgnorujStany;
            /// <summary>
            /// PoziomCen is applied only to the PW documents.
            /// </summary>
            public int PoziomCen, MagazynRW, MagazynPW, KategoriaRW, KategoriaPW;
            public DateTime? DataRW, DataPW;
        }
    }
}
