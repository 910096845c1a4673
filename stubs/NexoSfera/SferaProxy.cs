// Stands in for the Nexo automation API (Sfera): the session proxy over the stand-in Nexo database. Initialize
// checks that the database can be used and raises its progress, completion or exception events before it
// returns; the session writes RW and PW documents with their stock changes (DokumentMagazynowy).
using System;
using System.Data;
using System.Data.SqlClient;
using InsERT;

namespace NexoSfera
{
    public class InitializeChangedEventArgs : EventArgs
    {
        public int? Current { get; }
        public int? Total { get; }

        public InitializeChangedEventArgs(int? current, int? total)
        {
            Current = current;
            Total = total;
        }
    }

    public class InitializeCompletedEventArgs : EventArgs
    {
    }

    public class InitializeExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; }

        public InitializeExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }

    public class SferaProxy : IDisposable
    {
        // The tables Sfera cannot work without.
        private static readonly string[] Tabele = { "Asortymenty", "Magazyny", "StanyMagazynowe", "StanyDostaw", "Dokumenty", "PozycjeDokumentu", "Uzytkownicy" };

        internal readonly string Baza;
        internal int? OperatorId;
        internal string OperatorNazwa = "";
        public bool Zainicjowana { get; private set; }

        public event EventHandler<InitializeChangedEventArgs> InitializeChanged;
        public event EventHandler<InitializeCompletedEventArgs> InitializeCompleted;
        public event EventHandler<InitializeExceptionEventArgs> InitializeException;

        public SferaProxy(SqlConnectionStringBuilder polaczenie)
        {
            Baza = polaczenie.ConnectionString;
        }

        /// <summary>
        /// Prepares the Sfera: checks the database table by table (progress in InitializeChanged). An error goes
        /// to InitializeException, and is thrown when nothing handles that event.
        /// </summary>
        public void Initialize(bool aktualizujBaze, bool trybSerwisowy, int liczbaWatkow, bool pomijajCache)
        {
            try
            {
                using (var con = Sql.Otworz(Baza))
                    for (int i = 0; i < Tabele.Length; i++)
                    {
                        InitializeChanged?.Invoke(this, new InitializeChangedEventArgs(i + 1, Tabele.Length));
                        Sql.Wartosc(con, null, "SELECT COUNT(*) FROM ModelDanychContainer." + Tabele[i]);
                    }
            }
            catch (Exception ex)
            {
                var blad = new InvalidOperationException("Baza " + new SqlConnectionStringBuilder(Baza).InitialCatalog + " nie jest bazą Subiekta Nexo. " + ex.Message, ex);
                if (InitializeException == null)
                    throw blad;
                InitializeException(this, new InitializeExceptionEventArgs(blad));
                return;
            }
            Zainicjowana = true;
            InitializeCompleted?.Invoke(this, new InitializeCompletedEventArgs());
        }

        /// <summary>
        /// Logs the operator in (Uzytkownicy.Guid, the stand-in's plain-text password); a wrong operator or password
        /// throws.
        /// </summary>
        public void Zaloguj(Guid operatorGuid, string haslo)
        {
            using (var con = Sql.Otworz(Baza))
            {
                DataTable dt = Sql.Tabela(con, null, "SELECT Id, Imie, Nazwisko, Haslo FROM ModelDanychContainer.Uzytkownicy WHERE Guid = @g AND Aktywny = 1",
                    "@g", operatorGuid.ToString());
                if (dt.Rows.Count == 0 || (dt.Rows[0]["Haslo"] as string ?? "") != (haslo ?? ""))
                    throw new UnauthorizedAccessException("Nieprawidłowy operator lub hasło.");
                OperatorId = (int)dt.Rows[0]["Id"];
                OperatorNazwa = ((dt.Rows[0]["Imie"] as string) + " " + (dt.Rows[0]["Nazwisko"] as string)).Trim();
            }
        }

        public DokumentMagazynowy DodajRW(int magazynId) => new DokumentMagazynowy(this, DokumentMagazynowy.TypRW, magazynId);
        public DokumentMagazynowy DodajPW(int magazynId) => new DokumentMagazynowy(this, DokumentMagazynowy.TypPW, magazynId);
        public DokumentMagazynowy WczytajDokument(int id) => DokumentMagazynowy.Wczytaj(this, id);

        public void Dispose()
        {
            Zainicjowana = false;
            OperatorId = null;
        }
    }
}
