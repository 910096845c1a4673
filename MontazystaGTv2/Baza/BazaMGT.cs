using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using adBaza;

namespace MontazystaGTv2.Baza
{
    /// <summary>
    /// The assembler module's database: the program's tables (prefix _montazystaGT) in the ERP database.
    /// The flag table (_montazystaGT_Flaga) is created by the program itself.
    /// </summary>
    public class BazaMGT
    {
        /// <summary>SQL access to the ERP database that holds the program's tables.</summary>
        public MSSQL Baza { get; private set; }
        /// <summary>The connection string given at start-up (with the password). Sfera is started with it.</summary>
        public string OryginalnyCS { get; private set; }

        // The program's tables, created at start-up when they are missing.
        private static readonly KeyValuePair<string, string>[] Tabele =
        {
            new KeyValuePair<string, string>("_montazystaGT_Ustawienia",
                "CREATE TABLE _montazystaGT_Ustawienia (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Nazwa nvarchar(200) NOT NULL, " +
                "Wartosc nvarchar(max) NULL, Uzytkownik_Id int NOT NULL DEFAULT 0)"),
            new KeyValuePair<string, string>("_montazystaGT_Montaz",
                "CREATE TABLE _montazystaGT_Montaz (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Komplet_Id int NOT NULL, Ilosc decimal(18,4) NOT NULL, " +
                "Uzytkownik_Id int NOT NULL, Pochodzenie int NOT NULL, Rodzaj int NOT NULL, Uwagi nvarchar(max) NULL, Data datetime NOT NULL, " +
                "DokumentRW_NrPelny nvarchar(max) NULL, DokumentPW_NrPelny nvarchar(max) NULL)"),
            // The assembly documents: one RW/PW pair for each batch.
            new KeyValuePair<string, string>("_montazystaGT_MontazDokument",
                "CREATE TABLE _montazystaGT_MontazDokument (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Montaz_Id int NOT NULL, " +
                "DokumentRW_Id int NOT NULL, DokumentPW_Id int NOT NULL)"),
            new KeyValuePair<string, string>("_montazystaGT_Licencja",
                "CREATE TABLE _montazystaGT_Licencja (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Klucz nvarchar(max) NULL)"),
            new KeyValuePair<string, string>("_montazystaGT_Opiekun",
                "CREATE TABLE _montazystaGT_Opiekun (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Nazwa nvarchar(max) NULL, Ulica nvarchar(max) NULL, " +
                "Kod nvarchar(max) NULL, Miasto nvarchar(max) NULL, EMail nvarchar(max) NULL, Telefon1 nvarchar(max) NULL, Telefon2 nvarchar(max) NULL, " +
                "WWW nvarchar(max) NULL, NIP nvarchar(max) NULL)")
        };

        /// <summary>
        /// Connects to the ERP database and creates the missing program tables. False is an error (described in blad).
        /// </summary>
        public static bool Uruchom(out BazaMGT baza, out string blad, string connectionString)
        {
            baza = null;
            blad = "";
            try
            {
                var b = new BazaMGT { OryginalnyCS = connectionString, Baza = new MSSQL(connectionString) };
                foreach (var tabela in Tabele)
                {
                    if (!b.Baza.TabelaIstnieje(out bool istnieje, out blad, tabela.Key))
                        return false;
                    if (!istnieje && !b.Baza.Transakcja(new[] { new Zapytanie(tabela.Value, new SqlParameter[0], false, false) },
                            IsolationLevel.Serializable, "MontazystaGT", new Odpowiedz()))
                    {
                        blad = "Nie udało się utworzyć tabeli " + tabela.Key;
                        return false;
                    }
                }
                baza = b;
                return true;
            }
            catch (Exception ex)
            {
                blad = ex.Message;
                return false;
            }
        }
    }
}
