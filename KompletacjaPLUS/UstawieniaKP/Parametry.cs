/*
 * Stores a handful of application parameters as named text rows in the settings database reached
 * through Program.BazaGT, using PoleUstawienia to load and save them. The warehouse, price-level
 * and two boolean properties are kept per user, keyed by name plus the id of
 * Ustawienia.Handler.WybranyUzytkownik. The licence, installation-flag and MagazynAId properties
 * are looked up by name only, so all users share them. Every getter loads its row and, if it is
 * missing, inserts one holding a default value, so reading also writes. Every setter loads the row
 * or creates it, then saves it. Nothing is cached, so each access is a round trip to the database.
 */
using adLicencja;
using adWspolne;
using adBazaERP.Encje;
using MontazystaGTv2.Baza.Encje;

namespace KompletacjaPLUS.UstawieniaKP {
    /// <summary>
    /// Keeps no fields: the value of each property lives only in its database row, so separate
    /// instances of this class see the same data and a set is visible to the next get at once.
    /// </summary>
    public class Parametry {
        /// <summary>
        /// Magazyny importu
        /// </summary>
        public int Magazyn1Id {
            // Gets the value by looking up the "Parametry_Magazyn1Id" row for the current user;
            // for a user with no such row yet, the getter inserts one holding "0" and returns 0.
            get {
                PoleUstawienia system;

                // The user id is read again on every call, so after WybranyUzytkownik changes, the
                // same property reads a different row; a selected user must exist before any
                // per-user property is touched.
                if(!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Magazyn1Id", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    // Saving the default here means the row is created only once per user; later
                    // reads find it and skip this branch.
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Magazyn1Id", Wartosc = "0", Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }

                // Wartosc is text, so NaInt turns it back into a number; a value written by the
                // setter round-trips, for example 12 is saved as "12" and read back as 12.
                return system.Wartosc.NaInt();
            }
            // Both branches end in Zapisz: the first inserts a row already holding the new value,
            // the second overwrites Wartosc on the existing row, so a first set never stores the
            // "0" default.
            set {
                PoleUstawienia system;

                // The name string must match the getter's exactly; changing it on one side only
                // makes the getter miss the row and fall back to its default.
                if(!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Magazyn1Id", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Magazyn1Id", Wartosc = value.NaString(), Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }
                else {
                    system.Wartosc = value.NaString();
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }
        /// <summary>
        /// Same load-or-create pattern as Magazyn1Id under its own key; renaming the key later
        /// leaves old rows unread and a fresh default row is created for each user.
        /// </summary>
        public int Magazyn2Id {
            get {
                PoleUstawienia system;

                // The lookup is scoped to the current user, so each user keeps an independent
                // Magazyn2Id.
                if (!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Magazyn2Id", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Magazyn2Id", Wartosc = "0", Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }

                return system.Wartosc.NaInt();
            }
            set {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Magazyn2Id", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Magazyn2Id", Wartosc = value.NaString(), Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }
                else {
                    system.Wartosc = value.NaString();
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }
        /// <summary>
        /// Per-user value under "Parametry_Magazyn11Id", default 0, handled exactly like the other
        /// warehouse ids.
        /// </summary>
        public int Magazyn11Id {
            get {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Magazyn11Id", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Magazyn11Id", Wartosc = "0", Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }

                return system.Wartosc.NaInt();
            }
            set {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Magazyn11Id", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Magazyn11Id", Wartosc = value.NaString(), Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }
                else {
                    system.Wartosc = value.NaString();
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }
        /// <summary>
        /// Per-user value under "Parametry_Magazyn22Id", default 0; the key names are the only
        /// thing separating these four properties in the store.
        /// </summary>
        public int Magazyn22Id {
            get {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Magazyn22Id", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Magazyn22Id", Wartosc = "0", Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }

                return system.Wartosc.NaInt();
            }
            set {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Magazyn22Id", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Magazyn22Id", Wartosc = value.NaString(), Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }
                else {
                    system.Wartosc = value.NaString();
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }
        /// <summary>
        /// Unlike the warehouse ids, the default here is "1", so a user who has never set this
        /// reads 1, not 0.
        /// </summary>
        public int PoziomCenyId {
            get {
                PoleUstawienia system;

                if(!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_PoziomCenyId", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_PoziomCenyId", Wartosc = "1", Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }

                return system.Wartosc.NaInt();
            }
            set {
                PoleUstawienia system;

                if(!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_PoziomCenyId", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_PoziomCenyId", Wartosc = value.NaString(), Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }
                else {
                    system.Wartosc = value.NaString();
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }
        /// <summary>
        /// Booleans are stored as the text "1" or "0" in the same text column as the numeric
        /// settings; a new row starts at "0", i.e. false.
        /// </summary>
        public bool MiedzyMag {
            get {
                PoleUstawienia system;

                if(!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_MiedzyMag", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_MiedzyMag", Wartosc = "0", Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }

                // Only the exact text "1" gives true; any other stored text, such as "0", "" or
                // "true", reads as false.
                return system.Wartosc.NaString() == @"1";
            }
            set {
                PoleUstawienia system;

                if(!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_MiedzyMag", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    // Writes "1" or "0" so the value round-trips through the getter's comparison
                    // with "1".
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_MiedzyMag", Wartosc = value ? @"1" : @"0", Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }
                else {
                    system.Wartosc = value ? @"1" : @"0";
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }
        /// <summary>
        /// Per-user flag with the same "1"/"0" encoding as MiedzyMag; defaults to false on first
        /// read.
        /// </summary>
        public bool Automatyczny {
            get {
                PoleUstawienia system;

                if(!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Automatyczny", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Automatyczny", Wartosc = "0", Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }

                return system.Wartosc.NaString() == @"1";
            }
            set {
                PoleUstawienia system;

                if(!PoleUstawienia.WczytajWgNazwaUzytkownik(out system, Program.BazaGT, "Parametry_Automatyczny", Ustawienia.Handler.WybranyUzytkownik.Id)) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Automatyczny", Wartosc = value ? @"1" : @"0", Uzytkownik_Id = Ustawienia.Handler.WybranyUzytkownik.Id };
                    system.Zapisz(Program.BazaGT, true);
                }
                else {
                    system.Wartosc = value ? @"1" : @"0";
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }
        /// <summary>
        /// Licencja
        /// </summary>
        public string ObecnaLicencja {
            // Uses WczytajWgNazwa without a user id, so a single row is shared by every user, and
            // the created row gets no Uzytkownik_Id.
            get {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwa(out system, Program.BazaGT, "Parametry_Licencja")) {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Licencja", Wartosc = "" };
                    system.Zapisz(Program.BazaGT, true);
                }

                // Returns the stored text as is; on first read this is the empty default just
                // inserted.
                return system.Wartosc.NaString();
            }
            set {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwa(out system, Program.BazaGT, "Parametry_Licencja")) {
                    // The licence text is stored without conversion, whatever string the caller
                    // passes.
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_Licencja", Wartosc = value };
                    system.Zapisz(Program.BazaGT, true);
                }
                else {
                    system.Wartosc = value;
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }
        /// <summary>
        /// Wysłano info o instalacji
        /// </summary>
        public bool FlagaInstalacji
        {
            // Global flag shared by all users; eMail.EmailPoInstalacji reads it to decide whether
            // to send the installation message and sets it to true only after a successful send.
            get
            {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwa(out system, Program.BazaGT, "Parametry_FlagaInstalacji"))
                {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_FlagaInstalacji", Wartosc = "0" };
                    system.Zapisz(Program.BazaGT, true);
                }

                // As with the per-user flags, only the text "1" reads as true.
                return system.Wartosc.NaString() == @"1";
            }
            set
            {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwa(out system, Program.BazaGT, "Parametry_FlagaInstalacji"))
                {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_FlagaInstalacji", Wartosc = value ? @"1" : @"0" };
                    system.Zapisz(Program.BazaGT, true);
                }
                else
                {
                    system.Wartosc = value ? @"1" : @"0";
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }

        /// <summary>
        /// Global warehouse id, not per user, and unlike Magazyn1Id through Magazyn22Id it defaults
        /// to 1 rather than 0.
        /// </summary>
        public int MagazynAId
        {
            get
            {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwa(out system, Program.BazaGT, "Parametry_MagazynAId"))
                {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_MagazynAId", Wartosc = "1" };
                    system.Zapisz(Program.BazaGT, true);
                }

                // Same text-to-int conversion as the per-user ids, so a set of 3 saves "3" and
                // reads back 3.
                return system.Wartosc.NaInt();
            }
            set
            {
                PoleUstawienia system;

                if (!PoleUstawienia.WczytajWgNazwa(out system, Program.BazaGT, "Parametry_MagazynAId"))
                {
                    system = new PoleUstawienia(Program.BazaGT) { Id = 0, Nazwa = "Parametry_MagazynAId", Wartosc = value.NaString() };
                    system.Zapisz(Program.BazaGT, true);
                }
                else
                {
                    system.Wartosc = value.NaString();
                    system.Zapisz(Program.BazaGT, true);
                }
            }
        }
    }
}
