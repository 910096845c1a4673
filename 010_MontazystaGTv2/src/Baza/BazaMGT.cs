using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using adBaza;

namespace MontazystaGTv2.Baza
{
    /// <summary>
    /// Baza modułu montażysty: tabele programu (prefiks _montazystaGT) w bazie ERP.
    /// Tabelę flag (_montazystaGT_Flaga) zakłada sam program.
    /// </summary>
    public class BazaMGT
    {
        /// <summary>dostęp SQL do bazy ERP, w której są tabele programu</summary>
        public MSSQL Baza { get; private set; }
        /// <summary>connection string podany przy uruchomieniu (z hasłem); z nim startuje Sfera</summary>
        public string OryginalnyCS { get; private set; }

        // tabele programu zakładane przy uruchomieniu, gdy ich brak
        private static readonly KeyValuePair<string, string>[] Tabele =
        {
            new KeyValuePair<string, string>("_montazystaGT_Ustawienia",
                "CREATE TABLE _montazystaGT_Ustawienia (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Nazwa nvarchar(200) NOT NULL, " +
                "Wartosc nvarchar(max) NULL, Uzytkownik_Id int NOT NULL DEFAULT 0)"),
            new KeyValuePair<string, string>("_montazystaGT_Montaz",
                "CREATE TABLE _montazystaGT_Montaz (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Komplet_Id int NOT NULL, Ilosc decimal(18,4) NOT NULL, " +
                "Uzytkownik_Id int NOT NULL, Pochodzenie int NOT NULL, Rodzaj int NOT NULL, Uwagi nvarchar(max) NULL, Data datetime NOT NULL, " +
                "DokumentRW_NrPelny nvarchar(max) NULL, DokumentPW_NrPelny nvarchar(max) NULL)"),
            // dokumenty montażu: para RW/PW na każdą partię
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
        /// Łączy z bazą ERP i zakłada brakujące tabele programu. false = błąd (opis w blad).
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
