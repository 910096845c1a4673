using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using adBazaERP.Encje;
using InsERT;
using MontazystaGTv2;

namespace KompletacjaPLUS.SferaSubiekt
{
    /// <summary>
    /// The goods card of Subiekt GT / Navireo, opened through the ERP's automation (Sfera) in a session of
    /// the selected user, which is closed again when the card closes.
    /// </summary>
    public static partial class Sfera
    {
        /// <summary>the goods card, read only</summary>
        public static bool InformatorNaTowarze(out string blad, int towarId, Form owner)
        {
            return WSesji(out blad, owner, towary => Pokaz(towary.WczytajTowarWg(towarId, TowarParamWyszukEnum.Identyfikator), true));
        }

        /// <summary>a new goods card of the given kind, saved by the user in the card</summary>
        public static bool DodajTowar(out string blad, RodzajTowaruERP rodzaj, Form owner)
        {
            return WSesji(out blad, owner, towary =>
            {
                Towar towar = towary.DodajTowar();
                towar.Rodzaj = (int)rodzaj;
                return Pokaz(towar, false);
            });
        }

        /// <summary>the goods card, editable</summary>
        public static bool EdytujTowar(out string blad, int towarId, Form owner)
        {
            return WSesji(out blad, owner, towary => Pokaz(towary.WczytajTowarWg(towarId, TowarParamWyszukEnum.Identyfikator), false));
        }

        private static bool Pokaz(Towar towar, bool tylkoDoOdczytu)
        {
            try
            {
                towar.Wyswietl(tylkoDoOdczytu);
                return true;
            }
            finally
            {
                towar.Zamknij();
                Marshal.ReleaseComObject(towar);
            }
        }

        /// <summary>
        /// Runs dzialanie on the goods manager of a Subiekt GT or Navireo session; Subiekt Nexo has its own
        /// goods card, which this program does not open.
        /// </summary>
        private static bool WSesji(out string blad, Form owner, Func<TowaryManager, bool> dzialanie)
        {
            blad = "";
            RodzajERP rodzaj = Ustawienia.Handler.RodzajERP;
            if (rodzaj != RodzajERP.SubiektGT && rodzaj != RodzajERP.Navireo)
            {
                blad = "Kartoteka towarowa jest dostępna tylko w Subiekcie GT i Navireo.";
                return false;
            }

            GT gt = null;
            Subiekt subiekt = null;
            Navireo navireo = null;
            TowaryManager towary = null;
            if (owner != null)
                owner.Cursor = Cursors.WaitCursor;
            try
            {
                string cs = Ustawienia.Handler.UstawieniaBazyGT.ConnectionString;
                if (rodzaj == RodzajERP.Navireo
                    ? !SferaCore.UruchomNavireo(out blad, out navireo, -1, cs, Ustawienia.Handler.WybranyUzytkownik)
                    : !SferaCore.UruchomSfere(out blad, out gt, out subiekt, -1, cs, Ustawienia.Handler.WybranyUzytkownik))
                    return false;

                if (owner != null)
                    owner.Cursor = Cursors.Default;
                towary = navireo != null ? navireo.TowaryManager : subiekt.TowaryManager;
                return dzialanie(towary);
            }
            catch (Exception e)
            {
                blad = e.Message;
                return false;
            }
            finally
            {
                if (towary != null)
                    Marshal.ReleaseComObject(towary);
                SferaCore.ZamknijSfere(gt, subiekt);
                SferaCore.ZamknijNavireo(navireo);
                if (owner != null)
                    owner.Cursor = Cursors.Default;
            }
        }
    }
}
