/*
 * Persists licence keys in the _montazystaGT_Licencja table on top of the adLicencja.Licencja base
 * class. Keys are passed through Encode before writing and Decode after reading. EncjaZRow hands
 * the decoded key to the base-class Wczytaj. Zapisz, the static loaders and Kreacja follow the
 * same insert-or-update, row-mapping and table-creation steps as the other entities, using the
 * Baza of a BazaMGT. Wystawiajacy and DaneOpiekuna describe the issuer from OpiekunId without
 * touching the database.
 */
using adBaza;
using adLicencja;
using adWspolne;
using MontazystaGTv2.Baza;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using adBazaERP;

namespace KompletacjaPLUS.Encje
{
    public class Licencja : adLicencja.Licencja
    {
        /// <summary>
        /// Connection Zapisz uses when none is passed; EncjaZRow sets it to the BazaMGT of the
        /// loader.
        /// </summary>
        private BazaMGT bazaMGT;

        public Licencja(BazaMGT _bazaMGT)
        { bazaMGT = _bazaMGT; }

        /// <summary>
        /// Gives a fixed issuer name for OpiekunId 0; any other value gives the placeholder
        /// (nieokreślony).
        /// </summary>
        public string Wystawiajacy()
        {
            switch (OpiekunId)
            {
                case 0:
                    return "Dostawca sp. z.o.o.";
                default:
                    return "(nieokreślony)";
            }
        }

        /// <summary>
        /// Builds an Opiekun in memory from OpiekunId without reading the database; the parameter
        /// shadows the field and is only handed to the new object. Both branches set Id 0, so
        /// calling Zapisz on the result inserts a new row.
        /// </summary>
        public Opiekun DaneOpiekuna(BazaMGT bazaMGT)
        {
            switch (OpiekunId)
            {
                case 0:
                    return new Opiekun(bazaMGT)
                    {
                        Id=0,
                        Nazwa = "Dostawca Sp. z o.o.",
                        Ulica = "ul. Przykładowa 1",
                        Miasto = "Miasto",
                        Kod = "00-000",
                        EMail = "biuro@dostawca.example",
                        NIP = "0000000000",
                        Telefon1 = "+48 (00) 00 00 000",
                        Telefon2 = "",
                        WWW = "www.dostawca.example"
                    };
                // Any OpiekunId other than 0 yields an Opiekun whose text fields are all empty
                // strings, not null.
                default:
                    return new Opiekun(bazaMGT)
                    {
                        Id=0,
                        Nazwa = "",
                        Ulica = "",
                        Miasto = "",
                        Kod = "",
                        EMail = "",
                        NIP = "",
                        Telefon1 = "",
                        Telefon2 = "",
                        WWW = ""
                    };
            }
        }

        #region Funkcje prywatne

        /// <summary>
        /// Reads Id and the stored key, applying Decode to reverse the Encode done in Zapisz. It
        /// then passes the decoded key to the inherited instance Wczytaj. That call's return value
        /// and out text are not checked here, so the entity is returned whatever Wczytaj reports.
        /// </summary>
        private static Licencja EncjaZRow(DataRow dr, BazaMGT bazaMGT, string prefix = "")
        {
            var kl = new Licencja(bazaMGT)
            {
                Id = dr[prefix + "Id"].NaInt()
                ,Klucz = dr[prefix + "Klucz"].NaString().Decode()

            };
            string ret;
            kl.Wczytaj(out ret, kl.Klucz);
            return kl;
        }

        #endregion Funkcje prywatne

        /// <summary>
        /// Inserts when Id is 0 and otherwise updates the row with this Id. The key is passed
        /// through Encode, so the column holds the form that EncjaZRow decodes. After an insert, Id
        /// is taken from odp.id.
        /// </summary>
        public Boolean Zapisz(BazaMGT _bazaMGT = null, bool zapis_kaskadowy = false)
        {
            if (Id == 0)
            {
                // Exceptions, including any from Encode, are caught and give false with Id
                // unchanged.
                try
                {
                    var odp = new Odpowiedz();
                    // A connection passed in is used for this call only.
                    if ((_bazaMGT==null?bazaMGT:_bazaMGT).Baza.Transakcja
                        (
                            new[]
                            {
                                new Zapytanie
                                ("INSERT INTO _montazystaGT_Licencja (" +
                                        "\r\n                                  Klucz" +
                                        "\r\n                            ) VALUES (" +
                                        "\r\n                                  @Klucz" +
                                        "\r\n                            )",
                                new SqlParameter[]
                                {
                                     new SqlParameter("@Klucz", Klucz.Encode())
                                }, false, true
                                )
                            }, System.Data.IsolationLevel.Serializable, "MontazystaGT", odp)
                       )
                    { Id=odp.id; return true; }
                    else
                        return false;
                }
                catch { return false; }
            }
            else
            {
                try
                {
                    var odp = new Odpowiedz();
                    if ((_bazaMGT == null ? bazaMGT : _bazaMGT).Baza.Transakcja
                        (
                            new[]
                            {
                                new Zapytanie
                                ("UPDATE _montazystaGT_Licencja " +
                                        "\r\n                                SET Klucz = @Klucz" +
                                        "\r\n                                WHERE Id = @Id",
                                new SqlParameter[]
                                {
                                     new SqlParameter("@Id", Id)
                                    ,new SqlParameter("@Klucz", Klucz.Encode())
                                }, false, false)
                            }, System.Data.IsolationLevel.Serializable, "MontazystaGT", odp)
                       )
                        return true;
                    else 
                        return false;
                }
                catch { return false; }
            }
        }

        /// <summary>
        /// Loads one licence by primary key; true only when exactly one row is found, with the out
        /// value null otherwise.
        /// </summary>
        public static Boolean Wczytaj(out Licencja encja, BazaMGT bazaMGT, int id, bool wczytywanie_kaskadowe)
        {
            try
            {
                var dane = bazaMGT.Baza.Zapytanie
                    (
                        "\r\n                        SELECT Id" +
                        "\r\n                              ,Klucz" +
                        "\r\n                        FROM _montazystaGT_Licencja" +
                        "\r\n                        WHERE Id = @id",
                        new[] {
                            new SqlParameter("@id",id)
                            });
                if (dane != null)
                {
                    if (dane.Rows.Count == 1)
                    {
                        encja = EncjaZRow(dane.Rows[0], bazaMGT);
                        return true;
                    }
                    else
                    {
                        encja = null;
                        return false;
                    }
                }
                else
                {
                    encja = null;
                    return false;
                }
            }
            catch
            {
                encja = null; return false;
            }
        }

        /// <summary>
        /// Maps every row. Each mapping runs Decode and the base-class Wczytaj, and an exception
        /// from either makes the whole call return null and false.
        /// </summary>
        public static Boolean Wczytaj_Wszystkie(out Licencja[] encje, BazaMGT bazaMGT)
        {
            try
            {
                var dane = bazaMGT.Baza.Zapytanie
                    (
                       "\r\n                        SELECT *" +
                        "\r\n                        FROM _montazystaGT_Licencja");
                if (dane != null)
                {
                    var encjez = new List<Licencja>();
                    foreach (DataRow dr in dane.Rows)
                    {
                        var encja = EncjaZRow(dr, bazaMGT);
                        encjez.Add(encja);
                    }
                    encje = encjez.ToArray();
                    return true;
                }
                else
                {
                    encje = null;
                    return false;
                }
            }
            catch
            {
                encje = null; return false;
            }
        }

        /// <summary>
        /// Creates the licence table with an identity Id and one nullable nvarchar(max) Klucz
        /// column; returns false if the table already exists.
        /// </summary>
        public static Boolean Kreacja(MSSQL SQL)
        {
            try
            {
                var odp = new Odpowiedz();
                if (SQL.Transakcja
                        (
                            new[]
                            {
                                new Zapytanie
                                    ("CREATE TABLE [dbo].[_montazystaGT_Licencja]("+
                                      "\r\n\t                        [Id] [int] IDENTITY(1,1) NOT NULL,"+
                                      "\r\n\t                        [Klucz] [nvarchar](max) NULL,"+
                                      "\r\n                            CONSTRAINT [PK_dbo._montazystaGT_Licencja] PRIMARY KEY CLUSTERED "+
                                      "\r\n                        ("+
                                      "\r\n\t                        [Id] ASC"+
                                      "\r\n                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]"+
                                      "\r\n                        ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]", new SqlParameter[0],false,false)
                            }, System.Data.IsolationLevel.Serializable, "MontazystaGT", odp))
                    return true;
                else
                    return false;
            }
            catch { return false; }
        }

		/// <summary>
		/// Here base is adLicencja.Licencja, so the text after the dash comes from that class's
		/// ToString.
		/// </summary>
		public override string ToString()
		{
			return "Id:" + Id.ToString() + " - " + base.ToString();
		}
    }
}
