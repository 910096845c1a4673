using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using adBaza;
using Xunit;

/// <summary>The database helper (adBaza.MSSQL) against the SQL Server stand-in.</summary>
public class FundamentTests
{
    const string Tabela = "CREATE TABLE [dbo].[_montazystaGT_Licencja]([Id] [int] IDENTITY(1,1) NOT NULL, [Klucz] [nvarchar](max) NULL, " +
        "CONSTRAINT [PK_dbo._montazystaGT_Licencja] PRIMARY KEY CLUSTERED ([Id] ASC)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, " +
        "IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]";

    static MSSQL Baza(string rodzaj = null)
    {
        var sql = new MSSQL(StandIn.NowaBaza(rodzaj));
        // If the table cannot be created, the test fails here instead of in a later query.
        Assert.True(sql.Transakcja(new[] { new Zapytanie(Tabela, new SqlParameter[0], false, false) }, IsolationLevel.Serializable, "MontazystaGT", new Odpowiedz()));
        return sql;
    }

    /// <summary>
    /// One INSERT per key, all in one transaction. A null key leaves the parameter's Value null,
    /// which is what makes the later call fail.
    /// </summary>
    static bool Wstaw(MSSQL sql, Odpowiedz odp, params object[] klucze) =>
        sql.Transakcja(klucze.Select(k => new Zapytanie("INSERT INTO _montazystaGT_Licencja (Klucz) VALUES (@Klucz)",
            new[] { new SqlParameter("@Klucz", SqlDbType.NVarChar) { Value = k } }, false, true)).ToArray(),
            IsolationLevel.Serializable, "MontazystaGT", odp);

    [Fact]
    public void Zapytanie_z_parametrem_zwraca_swoje_wiersze_z_nazwami_kolumn_z_definicji()
    {
        var sql = Baza();
        Assert.True(Wstaw(sql, new Odpowiedz(), "AAA", "BBB", "CCC"));

        DataTable dt = sql.Zapytanie("SELECT * FROM _montazystaGT_Licencja WHERE Klucz <> @klucz ORDER BY Id", new[] { new SqlParameter("@klucz", "BBB") });

        Assert.Equal(new[] { "Id", "Klucz" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(new[] { "AAA", "CCC" }, dt.Rows.Cast<DataRow>().Select(r => (string)r["Klucz"]));
        Assert.Equal(typeof(int), dt.Columns["Id"].DataType);
    }

    [Fact]
    public void Transakcja_wpisuje_nowy_identyfikator_a_przy_bledzie_wycofuje_cala_transakcje()
    {
        var sql = Baza();
        var odp = new Odpowiedz();
        Assert.True(Wstaw(sql, odp, "pierwszy"));
        // Odpowiedz receives the new identity of the insert. The identity starts at 1 and rises by
        // 1.
        Assert.Equal(1, odp.id);
        Assert.True(Wstaw(sql, odp, "drugi"));
        Assert.Equal(2, odp.id);

        // a value missing from the second INSERT: SQL Server's error 8178, and the first INSERT is rolled back too
        Assert.False(Wstaw(sql, new Odpowiedz(), "trzeci", null));
        // A count of 2 shows that "trzeci" was rolled back with the failing insert, not only the
        // failing insert itself.
        Assert.Equal(2, Convert.ToInt32(sql.Zapytanie("SELECT COUNT(*) FROM _montazystaGT_Licencja").Rows[0][0]));
        using (var con = new SqlConnection(sql.MsSQL_con.ConnectionString))
        using (var cmd = new SqlCommand("SELECT Id FROM _montazystaGT_Licencja WHERE Klucz = @k", con))
        {
            // Value null here, not DBNull.Value, so the parameter is treated as never supplied and
            // the server raises 8178.
            cmd.Parameters.Add(new SqlParameter("@k", SqlDbType.NVarChar) { Value = null });
            con.Open();
            Assert.Equal(8178, Assert.Throws<SqlException>(() => cmd.ExecuteScalar()).Number);
        }
    }

    [Fact]
    public void Drugie_CREATE_TABLE_tej_samej_tabeli_konczy_sie_bledem_2714_a_tabela_istnieje_bez_wzgledu_na_wielkosc_liter()
    {
        var sql = Baza();

        // The name differs from the created table only in letter case, and it is still found.
        Assert.True(sql.TabelaIstnieje(out bool jest, out string err, "_MONTAZYSTAgt_licencja"), err);
        Assert.True(jest);
        Assert.False(sql.Transakcja(new[] { new Zapytanie(Tabela, new SqlParameter[0], false, false) }, IsolationLevel.Serializable, "MontazystaGT", new Odpowiedz()));
        using (var con = new SqlConnection(sql.MsSQL_con.ConnectionString))
        using (var cmd = new SqlCommand(Tabela, con))
        {
            con.Open();
            Assert.Equal(2714, Assert.Throws<SqlException>(() => cmd.ExecuteNonQuery()).Number);
        }
        // This table is never created here, so the lookup succeeds but reports false.
        Assert.True(sql.TabelaIstnieje(out jest, out err, "_montazystaGT_Flaga"), err);
        Assert.False(jest);
    }
}
