/*
 * Stores short comment flags in the _montazystaGT_Flaga table, each tying a RodzajFlagi kind to
 * the integer id of some object. Kreacja creates the table once. After that, Zapisz inserts a flag
 * when Id is 0 and updates it otherwise, while the static Wczytaj methods run SELECTs and turn
 * each DataRow into a Flaga through EncjaZRow. Every loaded entity keeps the IBazaERP it was read
 * with, so a later Zapisz without an argument writes back through the same connection. Database
 * errors are caught and reported only as a false return.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using adBaza;
using adWspolne;
using adBazaERP;
using MontazystaGTv2.Baza;

namespace KompletacjaPLUS.Encje
{
    /// <summary>
    /// Stored as its integer value in the int Rodzaj column; NONE is 0, so it is also the kind a
    /// new Flaga has until Rodzaj is set.
    /// </summary>
    public enum RodzajFlagi
    {
          NONE=0
        ,PozycjaDokumentuGT_Montaz=1
        ,PozycjaDokumentuGT_ZD=2
    }

    public class Flaga
    {
        /// <summary>
        /// Connection used by Zapisz when no other is passed; the static loaders set it to the
        /// IBazaERP they read with.
        /// </summary>
        private IBazaERP bazaGT;

        public Flaga(IBazaERP _bazaGT)
        { bazaGT = _bazaGT; }

        public Int32 Id { get; set; }
        public RodzajFlagi Rodzaj { get; set; }
        public Int32 IdObiektu { get; set; }
        public String Komentarz { get; set; }

        #region Funkcje prywatne
        /// <summary>
        /// Builds a Flaga from one row by column name, so column order in the query does not
        /// matter. prefix is prepended to each name and is empty in every call here. The integer
        /// Rodzaj is cast straight to RodzajFlagi without a check, so a stored 7 comes back as an
        /// unnamed enum value.
        /// </summary>
        private static Flaga EncjaZRow(DataRow dr, IBazaERP bazaGT, string prefix = "")
        {
            return new Flaga(bazaGT)
            {
                         Id = dr[prefix + "Id"].NaInt()
                        ,Rodzaj = (RodzajFlagi)dr[prefix + "Rodzaj"].NaInt()
                        ,IdObiektu = dr[prefix + "IdObiektu"].NaInt()
                        ,Komentarz = dr[prefix + "Komentarz"].NaString()

            };
        }
        #endregion

        public Boolean Zapisz(IBazaERP _bazaGT = null, bool zapis_kaskadowy = false)
        {
            // Id 0 marks an unsaved flag: Kreacja declares Id as IDENTITY(1,1), so no stored row
            // ever has Id 0.
            if (Id == 0)
            {
                // Any exception, including one from the connection, leaves Id unchanged and gives
                // false.
                try
                {
                    // odp receives the outcome of the transaction; after a successful insert its
                    // id becomes this flag's Id, so a second Zapisz call updates the row instead
                    // of inserting another.
                    var odp = new Odpowiedz();
                    // The caller's connection is used only for this call and the field stays
                    // unchanged. A null Komentarz is sent as DBNull.Value because ADO.NET treats a
                    // parameter whose value is null as not supplied, not as SQL NULL.
                    if ((_bazaGT==null?bazaGT:_bazaGT).BazaSQL.Transakcja
                        (
                            new[]
                            {
                                new Zapytanie
                                ("INSERT INTO _montazystaGT_Flaga (" +
                                        "\r\n                                  Rodzaj" +
                                        "\r\n                                  ,IdObiektu" +
                                        "\r\n                                  ,Komentarz" +
                                        "\r\n                            ) VALUES (" +
                                        "\r\n                                  @Rodzaj" +
                                        "\r\n                                  ,@IdObiektu" +
                                        "\r\n                                  ,@Komentarz" +
                                        "\r\n                            )",
                                new SqlParameter[]
                                {
                                     new SqlParameter("@Rodzaj", Rodzaj)
                                    ,new SqlParameter("@IdObiektu", IdObiektu)
                                    ,new SqlParameter("@Komentarz", (object)Komentarz ?? DBNull.Value)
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
                    // Rewrites Rodzaj, IdObiektu and Komentarz of the row with this Id; Id itself
                    // only serves as the WHERE key and is never changed.
                    if ((_bazaGT == null ? bazaGT : _bazaGT).BazaSQL.Transakcja
                        (
                            new[]
                            {
                                new Zapytanie
                                ("UPDATE _montazystaGT_Flaga"+
                                        "\r\n                                SET Rodzaj = @Rodzaj"+
                                        "\r\n                                    ,IdObiektu = @IdObiektu"+
                                        "\r\n                                    ,Komentarz = @Komentarz"+
                                        "\r\n                                WHERE Id = @Id",
                                new SqlParameter[]
                                {
                                     new SqlParameter("@Id", Id)
                                    ,new SqlParameter("@Rodzaj", Rodzaj)
                                    ,new SqlParameter("@IdObiektu", IdObiektu)
                                    ,new SqlParameter("@Komentarz", (object)Komentarz ?? DBNull.Value)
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
        /// Loads one flag by primary key; the out value is non-null only when true is returned.
        /// </summary>
        public static Boolean Wczytaj(out Flaga encja, IBazaERP bazaGT, int id, bool wczytywanie_kaskadowe)
        {
            try
            {
                var dane = bazaGT.BazaSQL.Zapytanie
                    (
                        "\r\n                        SELECT Id"+
                        "\r\n                              ,Rodzaj"+
                        "\r\n                              ,IdObiektu"+
                        "\r\n                              ,Komentarz"+
                        "\r\n                        FROM _montazystaGT_Flaga"+
                        "\r\n                        WHERE Id = @id",
                        new[] {
                            new SqlParameter("@id",id)
                            });
                if (dane != null)
                {
                    // Id is the primary key, so the count is 1 for an existing flag and 0 for a
                    // missing one, which yields false.
                    if (dane.Rows.Count == 1)
                    {
                        encja = EncjaZRow(dane.Rows[0], bazaGT);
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
        /// Returns flags whose IdObiektu is in ids and whose Rodzaj equals either kind; passing the
        /// same kind twice filters on that one kind.
        /// </summary>
        public static Boolean Wczytaj_WgIdsObiektow(out Flaga[] encje, IBazaERP bazaGT, int[] ids, RodzajFlagi rodzaju, RodzajFlagi rodzaju2)
        {
            try
            {
                // An empty list is answered without querying, because IN () is not valid SQL; this
                // counts as success with an empty array.
                if (ids == null || ids.Count() == 0)
                {
                    encje = new Flaga[0];
                    return true;
                }
                // The ids are written into the SQL text, not passed as parameters; being ints, ids
                // {5, 12} become IN (5,12). The kinds are sent as int parameters. Rows come newest
                // first, since identity Ids grow with each insert.
                var dane = bazaGT.BazaSQL.Zapytanie
                    (
                        "\r\n                        SELECT *" +
                        "\r\n                        FROM _montazystaGT_Flaga" +
                        "\r\n                        WHERE (Rodzaj = @rodzaj OR Rodzaj = @rodzaj2)" +
                        " AND IdObiektu IN (" + string.Join(",", ids.Select(x => x.ToString()).ToArray()) + ")"+
                        "\r\n                        ORDER BY Id DESC",
                        new[] {
                             new SqlParameter("@rodzaj",(int)rodzaju)
                        },
                        new[] {
                             new SqlParameter("@rodzaj2",(int)rodzaju2)
                        },
                        5);
                // A null result gives false, while zero matching rows give true and an empty
                // array.
                if (dane != null)
                {
                    var encjez = new System.Collections.Generic.List<Flaga>();
                    foreach (DataRow dr in dane.Rows)
                    {
                        var encja = EncjaZRow(dr, bazaGT);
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
        /// Reads every flag with no filter and no ORDER BY; an empty table gives true and an empty
        /// array.
        /// </summary>
        public static Boolean Wczytaj_Wszystkie(out Flaga[] encje, IBazaERP bazaGT)
        {
            try
            {
                var dane = bazaGT.BazaSQL.Zapytanie
                    (
                        "\r\n                        SELECT *"+
                        "\r\n                        FROM _montazystaGT_Flaga");
                if (dane != null)
                {
                    var encjez = new System.Collections.Generic.List<Flaga>();
                    foreach (DataRow dr in dane.Rows)
                    {
                        var encja = EncjaZRow(dr, bazaGT);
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
        /// Creates the flag table with an identity primary key and a nullable Komentarz. Run it
        /// once per database: CREATE TABLE fails when the table already exists, and any failure
        /// ends in false.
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
                                    ("CREATE TABLE [dbo].[_montazystaGT_Flaga]("+
                                      "\r\n\t                        [Id] [int] IDENTITY(1,1) NOT NULL,"+
                                      "\r\n                            [Rodzaj] [int] NOT NULL,"+
                                      "\r\n                            [IdObiektu] [int] NOT NULL,"+
                                      "\r\n\t                        [Komentarz] [nvarchar](max) NULL,"+
                                      "\r\n                            CONSTRAINT [PK_dbo._montazystaGT_Flaga] PRIMARY KEY CLUSTERED "+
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
		/// object.ToString supplies the type name, so a flag with Id 7 prints as Id:7 -
		/// KompletacjaPLUS.Encje.Flaga.
		/// </summary>
		public override string ToString()
		{
			return "Id:" + Id.ToString() + " - " + base.ToString();
		}
    }
}
