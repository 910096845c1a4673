// Stand-in for Microsoft SQL Server: a PostgreSQL result set turned into TDS COLMETADATA and ROW tokens
// with the column types the .NET client expects from SQL Server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Text;
using Npgsql;

namespace SqlServerStandIn
{
    enum RodzajKolumny { Int, BigInt, SmallInt, Bit, Decimal, Float, Real, Tekst, Data, DataCzas, Guid, Binarne }

    class Kolumna
    {
        public string Nazwa;
        public RodzajKolumny Rodzaj;
        public int Precyzja = 38, Skala;
        public bool Max;
    }

    /// <summary>A whole result set read from PostgreSQL (kept in memory so that the metadata fits every row).</summary>
    class Wynik
    {
        public List<Kolumna> Kolumny = new List<Kolumna>();
        public List<object[]> Wiersze = new List<object[]>();

        public static Wynik Czytaj(NpgsqlDataReader czytnik, Func<string, string> pisownia)
        {
            var wynik = new Wynik();
            var schemat = czytnik.GetColumnSchema();
            for (int i = 0; i < czytnik.FieldCount; i++)
            {
                var k = new Kolumna { Nazwa = czytnik.GetName(i) == "?column?" ? "" : pisownia(czytnik.GetName(i)) };
                var opis = schemat[i];
                switch (opis.TypeOID)
                {
                    case 23: case 26: k.Rodzaj = RodzajKolumny.Int; break;
                    case 20: k.Rodzaj = RodzajKolumny.BigInt; break;
                    case 21: k.Rodzaj = RodzajKolumny.SmallInt; break;
                    case 16: k.Rodzaj = RodzajKolumny.Bit; break;
                    case 1700: case 790:
                        k.Rodzaj = RodzajKolumny.Decimal;
                        k.Precyzja = opis.NumericPrecision ?? -1; k.Skala = opis.NumericScale ?? -1;
                        break;
                    case 701: k.Rodzaj = RodzajKolumny.Float; break;
                    case 700: k.Rodzaj = RodzajKolumny.Real; break;
                    case 1082: k.Rodzaj = RodzajKolumny.Data; break;
                    case 1114: case 1184: k.Rodzaj = RodzajKolumny.DataCzas; break;
                    case 2950: k.Rodzaj = RodzajKolumny.Guid; break;
                    case 17: k.Rodzaj = RodzajKolumny.Binarne; break;
                    default: k.Rodzaj = RodzajKolumny.Tekst; break;
                }
                wynik.Kolumny.Add(k);
            }
            while (czytnik.Read())
            {
                var wiersz = new object[czytnik.FieldCount];
                for (int i = 0; i < czytnik.FieldCount; i++)
                {
                    if (czytnik.IsDBNull(i)) { wiersz[i] = null; continue; }
                    var k = wynik.Kolumny[i];
                    switch (k.Rodzaj)
                    {
                        case RodzajKolumny.Int: wiersz[i] = Convert.ToInt32(czytnik.GetValue(i)); break;
                        case RodzajKolumny.Data: case RodzajKolumny.DataCzas: wiersz[i] = czytnik.GetDateTime(i); break;
                        case RodzajKolumny.Decimal: wiersz[i] = czytnik.GetDecimal(i); break;
                        case RodzajKolumny.Tekst:
                            var v = czytnik.GetValue(i);
                            wiersz[i] = v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture);
                            break;
                        default: wiersz[i] = czytnik.GetValue(i); break;
                    }
                }
                wynik.Wiersze.Add(wiersz);
            }
            // sizes the types that PostgreSQL leaves open
            for (int i = 0; i < wynik.Kolumny.Count; i++)
            {
                var k = wynik.Kolumny[i];
                // When PostgreSQL declares no precision or scale, this stub sets precision 38 and
                // takes the scale from the largest scale among the rows, or 0 when there are none.
                // SQL Server declares both from the column or expression type, not from the data.
                if (k.Rodzaj == RodzajKolumny.Decimal && (k.Precyzja <= 0 || k.Skala < 0))
                {
                    k.Precyzja = 38;
                    k.Skala = wynik.Wiersze.Select(x => x[i] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max();
                }
                else if (k.Rodzaj == RodzajKolumny.Tekst)
                    k.Max = wynik.Wiersze.Any(x => x[i] is string t && t.Length > 4000);
                else if (k.Rodzaj == RodzajKolumny.Binarne)
                    k.Max = wynik.Wiersze.Any(x => x[i] is byte[] t && t.Length > 8000);
            }
            return wynik;
        }

        public void ZapiszMetadane(TdsPisarz pisarz)
        {
            pisarz.U8(0x81);
            pisarz.U16(Kolumny.Count);
            foreach (var k in Kolumny)
            {
                pisarz.I32(0);
                // Every column is reported as nullable whatever its definition. SQL Server reports
                // each column's real nullability.
                pisarz.U16(0x0001 | 0x0008); // nullable, updatable unknown
                switch (k.Rodzaj)
                {
                    case RodzajKolumny.Int: pisarz.U8(TdsTyp.INTN); pisarz.U8(4); break;
                    case RodzajKolumny.BigInt: pisarz.U8(TdsTyp.INTN); pisarz.U8(8); break;
                    case RodzajKolumny.SmallInt: pisarz.U8(TdsTyp.INTN); pisarz.U8(2); break;
                    case RodzajKolumny.Bit: pisarz.U8(TdsTyp.BITN); pisarz.U8(1); break;
                    case RodzajKolumny.Decimal: pisarz.U8(TdsTyp.DECIMALN); pisarz.U8(DlugoscDecimal(k.Precyzja)); pisarz.U8((byte)k.Precyzja); pisarz.U8((byte)k.Skala); break;
                    case RodzajKolumny.Float: pisarz.U8(TdsTyp.FLTN); pisarz.U8(8); break;
                    case RodzajKolumny.Real: pisarz.U8(TdsTyp.FLTN); pisarz.U8(4); break;
                    case RodzajKolumny.Data: pisarz.U8(TdsTyp.DATEN); break;
                    case RodzajKolumny.DataCzas: pisarz.U8(TdsTyp.DATETIME2N); pisarz.U8(7); break;
                    case RodzajKolumny.Guid: pisarz.U8(TdsTyp.GUID); pisarz.U8(16); break;
                    case RodzajKolumny.Binarne: pisarz.U8(TdsTyp.BIGVARBIN); pisarz.U16(k.Max ? 0xFFFF : 8000); break;
                    // Every column not matched above goes out as NVARCHAR of 4000 characters or
                    // MAX, with one fixed collation, in place of the declared type and length that
                    // SQL Server sends.
                    default: pisarz.U8(TdsTyp.NVARCHAR); pisarz.U16(k.Max ? 0xFFFF : 8000); pisarz.Bajty(TdsTyp.Kolacja); break;
                }
                pisarz.BVarchar(k.Nazwa);
            }
        }

        static byte DlugoscDecimal(int precyzja) => (byte)(precyzja <= 9 ? 5 : precyzja <= 19 ? 9 : precyzja <= 28 ? 13 : 17);

        public void ZapiszWiersze(TdsPisarz pisarz)
        {
            foreach (var wiersz in Wiersze)
            {
                pisarz.U8(0xD1);
                for (int i = 0; i < Kolumny.Count; i++)
                    ZapiszWartosc(pisarz, Kolumny[i], wiersz[i]);
            }
        }

        static void ZapiszWartosc(TdsPisarz pisarz, Kolumna k, object wartosc)
        {
            if (wartosc == null)
            {
                if (k.Rodzaj == RodzajKolumny.Tekst || k.Rodzaj == RodzajKolumny.Binarne)
                {
                    if (k.Max) pisarz.I64(-1); else pisarz.U16(0xFFFF);
                }
                else pisarz.U8(0);
                return;
            }
            switch (k.Rodzaj)
            {
                case RodzajKolumny.Int: pisarz.U8(4); pisarz.I32((int)wartosc); break;
                case RodzajKolumny.BigInt: pisarz.U8(8); pisarz.I64(Convert.ToInt64(wartosc)); break;
                case RodzajKolumny.SmallInt: pisarz.U8(2); pisarz.U16(Convert.ToInt16(wartosc)); break;
                case RodzajKolumny.Bit: pisarz.U8(1); pisarz.U8((byte)((bool)wartosc ? 1 : 0)); break;
                case RodzajKolumny.Float: pisarz.U8(8); pisarz.Bajty(BitConverter.GetBytes(Convert.ToDouble(wartosc))); break;
                case RodzajKolumny.Real: pisarz.U8(4); pisarz.Bajty(BitConverter.GetBytes(Convert.ToSingle(wartosc))); break;
                case RodzajKolumny.Guid: pisarz.U8(16); pisarz.Bajty(((Guid)wartosc).ToByteArray()); break;
                case RodzajKolumny.Decimal:
                {
                    decimal d = (decimal)wartosc;
                    var tekst = Math.Abs(d).ToString("F" + k.Skala, CultureInfo.InvariantCulture).Replace(".", "");
                    var mag = BigInteger.Parse(tekst).ToByteArray(isUnsigned: true);
                    int dl = DlugoscDecimal(k.Precyzja) - 1;
                    pisarz.U8((byte)(dl + 1)); pisarz.U8((byte)(d < 0 ? 0 : 1));
                    var bajty = new byte[dl];
                    Array.Copy(mag, bajty, Math.Min(mag.Length, dl));
                    pisarz.Bajty(bajty);
                    break;
                }
                case RodzajKolumny.Data:
                {
                    pisarz.U8(3); Dni3(pisarz, (DateTime)wartosc); break;
                }
                case RodzajKolumny.DataCzas:
                {
                    var dt = (DateTime)wartosc;
                    pisarz.U8(8);
                    long t = dt.TimeOfDay.Ticks;
                    for (int i = 0; i < 5; i++) pisarz.U8((byte)(t >> (8 * i)));
                    Dni3(pisarz, dt);
                    break;
                }
                case RodzajKolumny.Binarne:
                {
                    var b = (byte[])wartosc;
                    if (k.Max) Plp(pisarz, b); else { pisarz.U16(b.Length); pisarz.Bajty(b); }
                    break;
                }
                default:
                {
                    var b = Encoding.Unicode.GetBytes((string)wartosc);
                    if (k.Max) Plp(pisarz, b); else { pisarz.U16(b.Length); pisarz.Bajty(b); }
                    break;
                }
            }
        }

        static void Dni3(TdsPisarz pisarz, DateTime dt)
        {
            int dni = (int)(dt.Date - DateTime.MinValue).TotalDays;
            pisarz.U8((byte)dni); pisarz.U8((byte)(dni >> 8)); pisarz.U8((byte)(dni >> 16));
        }

        static void Plp(TdsPisarz pisarz, byte[] b)
        {
            pisarz.I64(b.Length);
            if (b.Length > 0) { pisarz.I32(b.Length); pisarz.Bajty(b); }
            pisarz.I32(0);
        }
    }
}
