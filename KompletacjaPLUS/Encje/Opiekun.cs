/*
 * Holds the name, address and contact data of an Opiekun and maps it to the _montazystaGT_Opiekun
 * table. Zapisz inserts when Id is 0 and otherwise updates the row with that Id. The static
 * Wczytaj methods map SELECT results through EncjaZRow, and Kreacja creates the table with one
 * nullable nvarchar(max) column per text property. Each instance keeps the BazaMGT it was created
 * or loaded with, and Zapisz uses it when no other is given. Failures are swallowed and returned
 * as false.
 */
using adBaza;
using adWspolne;
using MontazystaGTv2.Baza;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace KompletacjaPLUS.Encje
{
    public class Opiekun
    {
        /// <summary>
        /// Connection Zapisz uses when called without one; set by the constructor, including for
        /// objects built by Licencja.DaneOpiekuna.
        /// </summary>
        private BazaMGT bazaMGT;

        public Opiekun(BazaMGT _bazaMGT)
        { bazaMGT = _bazaMGT; }

        /// <summary>
        /// Identity key; 0 means not yet saved and makes Zapisz insert. Licencja.DaneOpiekuna
        /// builds its instances with Id 0.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nazwa and each text property below map to a nullable nvarchar(max) column of the same
        /// name, read and written under that name in every query.
        /// </summary>
        public string Nazwa { get; set; }

        public string Ulica { get; set; }

        public string Kod { get; set; }

        public string Miasto { get; set; }

        public string EMail { get; set; }

        public string Telefon1 { get; set; }

        public string Telefon2 { get; set; }

        public string WWW { get; set; }

        /// <summary>
        /// NIP is a plain string; no format is checked before saving.
        /// </summary>
        public string NIP { get; set; }

        #region Funkcje prywatne

        /// <summary>
        /// Maps one row by column names, so both the explicit column list of Wczytaj and the SELECT
        /// * of Wczytaj_Wszystkie work. A missing column throws, and the callers turn that into
        /// false. prefix is prepended to each name and is empty in every call here.
        /// </summary>
        private static Opiekun EncjaZRow(DataRow dr, BazaMGT bazaMGT, string prefix = "")
        {
            return new Opiekun(bazaMGT)
            {
                Id = dr[prefix + "Id"].NaInt()
                ,Nazwa = dr[prefix + "Nazwa"].NaString()
                ,Ulica = dr[prefix + "Ulica"].NaString()
                ,Kod = dr[prefix + "Kod"].NaString()
                ,Miasto = dr[prefix + "Miasto"].NaString()
                ,EMail = dr[prefix + "EMail"].NaString()
                ,Telefon1 = dr[prefix + "Telefon1"].NaString()
                ,Telefon2 = dr[prefix + "Telefon2"].NaString()
                ,WWW = dr[prefix + "WWW"].NaString()
                ,NIP = dr[prefix + "NIP"].NaString()

            };
        }

        #endregion Funkcje prywatne

        /// <summary>
        /// Inserts when Id is 0; otherwise rewrites all nine text columns of the row with this Id.
        /// </summary>
        public Boolean Zapisz(BazaMGT _bazaMGT = null, bool zapis_kaskadowy = false)
        {
            // Id is 0 only before the first save, since IDENTITY(1,1) never assigns 0.
            if (Id == 0)
            {
                // Any exception ends in false and leaves Id at 0, so a retry attempts the insert
                // again.
                try
                {
                    // Collects the transaction result; on success odp.id gives the generated key,
                    // stored in Id so that the next Zapisz updates this row.
                    var odp = new Odpowiedz();
                    // A connection passed in is used for this call only; the field keeps the
                    // original.
                    if ((_bazaMGT==null?bazaMGT:_bazaMGT).Baza.Transakcja
                        (
                            new[]
                            {
                                new Zapytanie
                                ("INSERT INTO _montazystaGT_Opiekun (" +
                                        "\r\n                                  Nazwa" +
                                        "\r\n                                  ,Ulica" +
                                        "\r\n                                  ,Kod" +
                                        "\r\n                                  ,Miasto" +
                                        "\r\n                                  ,EMail" +
                                        "\r\n                                  ,Telefon1" +
                                        "\r\n                                  ,Telefon2" +
                                        "\r\n                                  ,WWW" +
                                        "\r\n                                  ,NIP" +
                                        "\r\n                            ) VALUES (" +
                                        "\r\n                                  @Nazwa" +
                                        "\r\n                                  ,@Ulica" +
                                        "\r\n                                  ,@Kod" +
                                        "\r\n                                  ,@Miasto" +
                                        "\r\n                                  ,@EMail" +
                                        "\r\n                                  ,@Telefon1" +
                                        "\r\n                                  ,@Telefon2" +
                                        "\r\n                                  ,@WWW" +
                                        "\r\n                                  ,@NIP" +
                                        "\r\n                            )",
                                new SqlParameter[]
                                {
                                     new SqlParameter("@Nazwa", Nazwa)
                                    ,new SqlParameter("@Ulica", Ulica)
                                    ,new SqlParameter("@Kod", Kod)
                                    ,new SqlParameter("@Miasto", Miasto)
                                    ,new SqlParameter("@EMail", EMail)
                                    ,new SqlParameter("@Telefon1", Telefon1)
                                    ,new SqlParameter("@Telefon2", Telefon2)
                                    ,new SqlParameter("@WWW", WWW)
                                    ,new SqlParameter("@NIP", NIP)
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
                // Update path: Id stays as it is and acts only as the WHERE key.
                try
                {
                    var odp = new Odpowiedz();
                    // Parameters are matched by name, so their order in the array need not follow
                    // the SET list.
                    if ((_bazaMGT == null ? bazaMGT : _bazaMGT).Baza.Transakcja
                        (
                            new[]
                            {
                                new Zapytanie
                                ("UPDATE _montazystaGT_Opiekun " +
                                        "\r\n                                SET Nazwa = @Nazwa" +
                                        "\r\n                                    ,Ulica = @Ulica" +
                                        "\r\n                                    ,Kod = @Kod" +
                                        "\r\n                                    ,Miasto = @Miasto" +
                                        "\r\n                                    ,EMail = @EMail" +
                                        "\r\n                                    ,Telefon1 = @Telefon1" +
                                        "\r\n                                    ,Telefon2 = @Telefon2" +
                                        "\r\n                                    ,WWW = @WWW" +
                                        "\r\n                                    ,NIP = @NIP" +
                                        "\r\n                                WHERE Id = @Id",
                                new SqlParameter[]
                                {
                                     new SqlParameter("@Id", Id)
                                    ,new SqlParameter("@Nazwa", Nazwa)
                                    ,new SqlParameter("@Ulica", Ulica)
                                    ,new SqlParameter("@Kod", Kod)
                                    ,new SqlParameter("@Miasto", Miasto)
                                    ,new SqlParameter("@EMail", EMail)
                                    ,new SqlParameter("@Telefon1", Telefon1)
                                    ,new SqlParameter("@Telefon2", Telefon2)
                                    ,new SqlParameter("@WWW", WWW)
                                    ,new SqlParameter("@NIP", NIP)
                                }, false, false)
                            }, System.Data.IsolationLevel.Serializable, "Montazysta", odp)
                       )
                        return true;
                    else
                        return false;
                }
                catch { return false; }
            }
        }

        /// <summary>
        /// Loads one Opiekun by primary key; the out value is set on every path and is null
        /// whenever false is returned.
        /// </summary>
        public static Boolean Wczytaj(out Opiekun encja, BazaMGT bazaMGT, int id, bool wczytywanie_kaskadowe)
        {
            try
            {
                var dane = bazaMGT.Baza.Zapytanie
                    (
                        "\r\n                        SELECT Id" +
                        "\r\n                              ,Nazwa" +
                        "\r\n                              ,Ulica" +
                        "\r\n                              ,Kod" +
                        "\r\n                              ,Miasto" +
                        "\r\n                              ,EMail" +
                        "\r\n                              ,Telefon1" +
                        "\r\n                              ,Telefon2" +
                        "\r\n                              ,WWW" +
                        "\r\n                              ,NIP" +
                        "\r\n                        FROM _montazystaGT_Opiekun" +
                        "\r\n                        WHERE Id = @id",
                        new[] {
                            new SqlParameter("@id",id)
                            });
                if (dane != null)
                {
                    // Id is the primary key, so only 0 or 1 rows can match; 0 rows give false.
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
        /// Reads all rows in whatever order the server returns, as there is no ORDER BY. An empty
        /// table gives true and an empty array; a null result gives false.
        /// </summary>
        public static Boolean Wczytaj_Wszystkie(out Opiekun[] encje, BazaMGT bazaMGT)
        {
            try
            {
                var dane = bazaMGT.Baza.Zapytanie
                    (
                       "\r\n                        SELECT *" +
                        "\r\n                        FROM _montazystaGT_Opiekun");
                if (dane != null)
                {
                    var encjez = new List<Opiekun>();
                    foreach(DataRow dr in dane.Rows)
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
        /// Creates the table with Id as IDENTITY(1,1) clustered primary key; every other column
        /// allows NULL. Running it twice fails on the existing table and returns false.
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
                                    ("CREATE TABLE [dbo].[_montazystaGT_Opiekun]("+
                                      "\r\n\t                        [Id] [int] IDENTITY(1,1) NOT NULL,"+
                                      "\r\n\t                        [Nazwa] [nvarchar](max) NULL,"+
                                      "\r\n\t                        [Ulica] [nvarchar](max) NULL,"+
                                      "\r\n\t                        [Kod] [nvarchar](max) NULL,"+
                                      "\r\n\t                        [Miasto] [nvarchar](max) NULL,"+
                                      "\r\n\t                        [EMail] [nvarchar](max) NULL,"+
                                      "\r\n\t                        [Telefon1] [nvarchar](max) NULL,"+
                                      "\r\n\t                        [Telefon2] [nvarchar](max) NULL,"+
                                      "\r\n\t                        [WWW] [nvarchar](max) NULL,"+
                                      "\r\n\t                        [NIP] [nvarchar](max) NULL,"+
                                      "\r\n                            CONSTRAINT [PK_dbo._montazystaGT_Opiekun] PRIMARY KEY CLUSTERED "+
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
		/// object.ToString supplies the type name, so Id 3 prints as Id:3 -
		/// KompletacjaPLUS.Encje.Opiekun.
		/// </summary>
		public override string ToString()
		{
			return "Id:" + Id.ToString() + " - " + base.ToString();
		}
    }
}
