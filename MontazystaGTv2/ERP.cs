/*
 * Two implementations of IERP save, delete and show RW and PW documents: ERPSfery works through
 * the InsERT COM automation of Subiekt GT or Navireo, and ERPNexo works through a Nexo Sfera
 * proxy. ERPSfery.Z takes a session supplied by the caller or opens its own, and in the second
 * case keeps a close action that Dispose runs. ERPSfery releases every COM object it obtains right
 * after use. The managers it holds live until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using adBazaERP;
using InsERT;

namespace MontazystaGTv2
{
    /// <summary>A saved ERP document.</summary>
    internal class DokumentERP
    {
        public int Id;
        public string NrPelny;
    }

    /// <summary>The assembly documents in one ERP program, made through its automation.</summary>
    internal interface IERP : IDisposable
    {
        /// <summary>
        /// Saves an RW (przyjecie false) or a PW with items (product, quantity in the stock unit, delivery code or null).
        /// A product out of stock throws an exception that describes the shortages.
        /// </summary>
        DokumentERP Zapisz(bool przyjecie, int magazynId, DateTime? data, string uwagi, int kategoriaId, int poziomCen,
            IEnumerable<Tuple<int, decimal, string>> pozycje);
        /// <summary>Deletes the document, restoring the stock levels.</summary>
        void Usun(int dokumentId);
        /// <summary>Shows the document to the user.</summary>
        void Pokaz(int dokumentId);
    }

    /// <summary>Subiekt GT and Navireo: the InsERT automation (a given session, or one opened and closed here).</summary>
    internal class ERPSfery : IERP
    {
        private readonly SuDokumentyManager dokumenty;
        private readonly TowaryManager towary;
        /// <summary>
        /// Sets the warehouse on whichever session object produced the managers; Zapisz calls it
        /// before adding a document.
        /// </summary>
        private readonly Action<int> ustawMagazyn;
        /// <summary>
        /// Null when the caller supplied the session, so Dispose leaves that session open; set only
        /// when Z opened the session itself.
        /// </summary>
        private readonly Action zamknij;

        private ERPSfery(SuDokumentyManager dokumenty, TowaryManager towary, Action<int> ustawMagazyn, Action zamknij)
        {
            this.dokumenty = dokumenty;
            this.towary = towary;
            this.ustawMagazyn = ustawMagazyn;
            this.zamknij = zamknij;
        }

        /// <summary>
        /// Uses the Subiekt or Navireo session. Without either it opens a session on the ERP database for the user.
        /// </summary>
        public static ERPSfery Z(Subiekt subiekt, Navireo navireo, IBazaERP baza, int uzytkownikId)
        {
            // The Subiekt session wins when both are given; the user id is used only when neither
            // is.
            if (subiekt != null)
                return new ERPSfery(subiekt.SuDokumentyManager, subiekt.TowaryManager, m => subiekt.MagazynId = m, null);
            if (navireo != null)
                return new ERPSfery(navireo.SuDokumentyManager, navireo.TowaryManager, m => navireo.MagazynId = m, null);
            // A user id of zero or less is passed as -1.
            GT gt = SferaCore.Automat(baza.BazaSQL.MsSQL_con.ConnectionString, uzytkownikId > 0 ? uzytkownikId : -1);
            try
            {
                // On this path gt is kept, because the close action needs both gt and the Subiekt
                // session.
                Subiekt s = gt.UruchomSubiekta();
                return new ERPSfery(s.SuDokumentyManager, s.TowaryManager, m => s.MagazynId = m, () => SferaCore.ZamknijSfere(gt, s));
            }
            catch (InvalidOperationException)
            {
                // The database is a Navireo one.
                Navireo n = gt.UruchomNavireo();
                // Here gt is released at once, because the Navireo close action needs only n.
                Marshal.ReleaseComObject(gt);
                return new ERPSfery(n.SuDokumentyManager, n.TowaryManager, m => n.MagazynId = m, () => SferaCore.ZamknijNavireo(n));
            }
        }

        public DokumentERP Zapisz(bool przyjecie, int magazynId, DateTime? data, string uwagi, int kategoriaId, int poziomCen,
            IEnumerable<Tuple<int, decimal, string>> pozycje)
        {
            // The session's warehouse is set before the document is added; the document's sending
            // warehouse is then set as well.
            ustawMagazyn(magazynId);
            SuDokument dok = przyjecie ? dokumenty.DodajPW() : dokumenty.DodajRW();
            try
            {
                dok.MagazynNadawczyId = magazynId;
                // Without a date the new document keeps its own dates; with one, the issue date
                // and the stock date both get it.
                if (data != null)
                {
                    dok.DataWystawienia = data.Value;
                    dok.DataMagazynowa = data.Value;
                }
                dok.Uwagi = uwagi ?? "";
                dok.KategoriaId = kategoriaId;
                dok.PoziomCen = poziomCen;
                SuPozycje lista = dok.Pozycje;
                foreach (var p in pozycje)
                {
                    // Each position is added by product id, then gets a quantity in its unit and a
                    // delivery code that may be null; it is released right after it is filled.
                    var poz = (SuPozycja)lista.Dodaj(p.Item1);
                    poz.IloscJm = p.Item2;
                    poz.KodDostawy = p.Item3;
                    Marshal.ReleaseComObject(poz);
                }
                Marshal.ReleaseComObject(lista);
                try
                {
                    // Any failure of the save is replaced by an InvalidOperationException carrying
                    // the shortage description, and the original exception is dropped.
                    dok.Zapisz();
                }
                catch
                {
                    throw new InvalidOperationException(OpisBrakow(dok));
                }
                // Id and number are read before the finally block closes and releases the
                // document.
                return new DokumentERP { Id = (int)dok.Identyfikator, NrPelny = dok.NumerPelny };
            }
            finally
            {
                dok.Zamknij();
                Marshal.ReleaseComObject(dok);
            }
        }

        /// <summary>
        /// Walks the document's shortage collection from 1 to Liczba. For each shortage it loads
        /// the product by id to get its symbol, giving lines such as "ABC - brakuje 2.5". An empty
        /// collection yields the general save-failure message.
        /// </summary>
        private string OpisBrakow(SuDokument dok)
        {
            SuBraki braki = dok.PozycjeBrakujace;
            var opis = new List<string>();
            for (int i = 1; i <= braki.Liczba; i++)
            {
                var brak = (SuBrak)braki.get_Element(i);
                Towar towar = towary.WczytajTowarWg(brak.TowarId, TowarParamWyszukEnum.Identyfikator);
                opis.Add(towar.Symbol + " - brakuje " + brak.Brak.ToString("0.####"));
                Marshal.ReleaseComObject(towar);
                Marshal.ReleaseComObject(brak);
            }
            Marshal.ReleaseComObject(braki);
            return opis.Count == 0 ? "Nie udało się zapisać dokumentu." : "Brak towaru w magazynie:" + Environment.NewLine + string.Join(Environment.NewLine, opis);
        }

        public void Usun(int dokumentId) => ZDokumentem(dokumentId, dok => dok.Usun(false));

        public void Pokaz(int dokumentId) => ZDokumentem(dokumentId, dok => dok.Wyswietl(true));

        /// <summary>
        /// Loads the document by id, runs the action and releases the document even when the action
        /// throws; the document is not closed with Zamknij here.
        /// </summary>
        private void ZDokumentem(int dokumentId, Action<SuDokument> dzialanie)
        {
            SuDokument dok = dokumenty.WczytajDokument(dokumentId);
            try
            {
                dzialanie(dok);
            }
            finally
            {
                Marshal.ReleaseComObject(dok);
            }
        }

        /// <summary>
        /// Releases both managers before running the close action, which is present only for a
        /// session Z opened itself.
        /// </summary>
        public void Dispose()
        {
            Marshal.ReleaseComObject(dokumenty);
            Marshal.ReleaseComObject(towary);
            zamknij?.Invoke();
        }
    }

    /// <summary>Subiekt Nexo: the Sfera session given by the program.</summary>
    internal class ERPNexo : IERP
    {
        private readonly NexoSfera.SferaProxy sfera;

        public ERPNexo(NexoSfera.SferaProxy sfera)
        {
            this.sfera = sfera;
        }

        public DokumentERP Zapisz(bool przyjecie, int magazynId, DateTime? data, string uwagi, int kategoriaId, int poziomCen,
            IEnumerable<Tuple<int, decimal, string>> pozycje)
        {
            // The warehouse goes straight into DodajPW or DodajRW here; this path uses no
            // session-level warehouse setting.
            NexoSfera.DokumentMagazynowy dok = przyjecie ? sfera.DodajPW(magazynId) : sfera.DodajRW(magazynId);
            // Only the issue date is set on this path.
            if (data != null)
                dok.DataWystawienia = data.Value;
            dok.Uwagi = uwagi ?? "";
            dok.KategoriaId = kategoriaId;
            foreach (var p in pozycje)
                dok.DodajPozycje(p.Item1, p.Item2, p.Item3);
            dok.Zapisz();
            return new DokumentERP { Id = dok.Id, NrPelny = dok.NumerPelny };
        }

        public void Usun(int dokumentId)
        {
            sfera.WczytajDokument(dokumentId).Usun();
        }

        /// <summary>Sfera Nexo has no document window, so the document is seen in Subiekt Nexo.</summary>
        public void Pokaz(int dokumentId) { }

        /// <summary>
        /// Nothing to release, because the Sfera session belongs to the program that passed it in.
        /// </summary>
        public void Dispose() { }
    }
}
