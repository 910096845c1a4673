using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using adBaza;
using adBazaERP;
using adKontrolki.GridScheme;

namespace adKontrolkiADVv2
{
    /// <summary>
    /// Settings shared by the ADV controls: the program database (holding the tables prefixed with
    /// PrefixTabelBazy, e.g. the saved list layouts), the application name and the ERP database.
    /// </summary>
    public static class KontrolkiADVv2
    {
        public static MSSQL BazaProgramu { get; set; }
        public static string NazwaAplikacji { get; set; } = "";
        public static string PrefixTabelBazy { get; set; } = "";
        public static IBazaERP BazaSubiekt { get; set; }
    }

    /// <summary>
    /// A list with a filter bar whose layout (and filter choices) the save button saves in the program
    /// database, in the table PrefixTabelBazy + "_Uklady", separately for each application and list.
    /// </summary>
    public class adGridSchemeAdv : adGridScheme
    {
        static string Tabela => KontrolkiADVv2.PrefixTabelBazy + "_Uklady";

        SqlParameter[] Klucz() => new[]
        {
            new SqlParameter("@aplikacja", KontrolkiADVv2.NazwaAplikacji ?? ""),
            new SqlParameter("@klucz", KluczUkladu),
        };

        protected override string WczytajUklad()
        {
            DataTable dt = KontrolkiADVv2.BazaProgramu?.Zapytanie("SELECT Uklad FROM " + Tabela + " WHERE Aplikacja = @aplikacja AND Klucz = @klucz", Klucz());
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : null;
        }

        protected override void ZapiszUklad(string ustawienia)
        {
            MSSQL baza = KontrolkiADVv2.BazaProgramu;
            if (baza == null)
                return;
            bool ok = baza.TabelaIstnieje(out bool jest, out string err, Tabela);
            if (ok && !jest)
                ok = baza.Transakcja(new[] { new Zapytanie("CREATE TABLE " + Tabela + " (Id INT IDENTITY(1,1) PRIMARY KEY, Aplikacja NVARCHAR(100) NOT NULL, Klucz NVARCHAR(200) NOT NULL, Uklad NVARCHAR(MAX) NOT NULL)", null, false, false) },
                    IsolationLevel.ReadCommitted, "uklad", null);
            if (ok)
            {
                SqlParameter[] wstaw = Klucz();
                ok = baza.Transakcja(new[]
                {
                    new Zapytanie("DELETE FROM " + Tabela + " WHERE Aplikacja = @aplikacja AND Klucz = @klucz", Klucz(), false, false),
                    new Zapytanie("INSERT INTO " + Tabela + " (Aplikacja, Klucz, Uklad) VALUES (@aplikacja, @klucz, @uklad)",
                        new[] { wstaw[0], wstaw[1], new SqlParameter("@uklad", ustawienia) }, false, false),
                }, IsolationLevel.ReadCommitted, "uklad", null);
            }
            if (!ok)
                MessageBox.Show("Nie udało się zapisać układu listy.", "Zapis układu", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
