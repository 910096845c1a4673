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

        public static Wynik Czytaj(NpgsqlDataReader r, Func<string, string> pisownia)
        {
            var w = new Wynik();
            var schemat = r.GetColumnSchema();
            for (int i = 0; i < r.FieldCount; i++)
            {
                var k = new Kolumna { Nazwa = r.GetName(i) == "?column?" ? "" : pisownia(r.GetName(i)) };
                var s = schemat[i];
                switch (s.TypeOID)
                {
                    case 23: case 26: k.Rodzaj = RodzajKolumny.Int; break;
                    case 20: k.Rodzaj = RodzajKolumny.BigInt; break;
                    case 21: k.Rodzaj = RodzajKolumny.SmallInt; break;
                    case 16: k.Rodzaj = RodzajKolumny.Bit; break;
                    case 1700: case 790:
                        k.Rodzaj = RodzajKolumny.Decimal;
                        k.Precyzja = s.NumericPrecision ?? -1; k.Skala = s.NumericScale ?? -1;
                        break;
                    case 701: k.Rodzaj = RodzajKolumny.Float; break;
                    case 700: k.Rodzaj = RodzajKolumny.Real; break;
                    case 1082: k.Rodzaj = RodzajKolumny.Data; break;
                    case 1114: case 1184: k.Rodzaj = RodzajKolumny.DataCzas; break;
                    case 2950: k.Rodzaj = RodzajKolumny.Guid; break;
                    case 17: k.Rodzaj = RodzajKolumny.Binarne; break;
                    default: k.Rodzaj = RodzajKolumny.Tekst; break;
                }
                w.Kolumny.Add(k);
            }
            while (r.Read())
            {
                var wiersz = new object[r.FieldCount];
                for (int i = 0; i < r.FieldCount; i++)
                {
                    if (r.IsDBNull(i)) { wiersz[i] = null; continue; }
                    var k = w.Kolumny[i];
                    switch (k.Rodzaj)
                    {
                        case RodzajKolumny.Int: wiersz[i] = Convert.ToInt32(r.GetValue(i)); break;
                        case RodzajKolumny.Data: case RodzajKolumny.DataCzas: wiersz[i] = r.GetDateTime(i); break;
                        case RodzajKolumny.Decimal: wiersz[i] = r.GetDecimal(i); break;
                        case RodzajKolumny.Tekst:
                            var v = r.GetValue(i);
                            wiersz[i] = v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture);
                            break;
                        default: wiersz[i] = r.GetValue(i); break;
                    }
                }
                w.Wiersze.Add(wiersz);
            }
            // sizes the types that PostgreSQL leaves open
            for (int i = 0; i < w.Kolumny.Count; i++)
            {
                var k = w.Kolumny[i];
                if (k.Rodzaj == RodzajKolumny.Decimal && (k.Precyzja <= 0 || k.Skala < 0))
                {
                    k.Precyzja = 38;
                    k.Skala = w.Wiersze.Select(x => x[i] is decimal d ? (int)((decimal.GetBits(d)[3] >> 16) & 0xFF) : 0).DefaultIfEmpty(0).Max();
                }
                else if (k.Rodzaj == RodzajKolumny.Tekst)
                    k.Max = w.Wiersze.Any(x => x[i] is string t && t.Length > 4000);
                else if (k.Rodzaj == RodzajKolumny.Binarne)
                    k.Max = w.Wiersze.Any(x => x[i] is byte[] t && t.Length > 8000);
            }
            return w;
        }

        public void ZapiszMetadane(TdsPisarz p)
        {
            p.U8(0x81);
            p.U16(Kolumny.Count);
            foreach (var k in Kolumny)
            {
                p.I32(0);
                p.U16(0x0001 | 0x0008); // nullable, updatable unknown
                switch (k.Rodzaj)
                {
                    case RodzajKolumny.Int: p.U8(TdsTyp.INTN); p.U8(4); break;
                    case RodzajKolumny.BigInt: p.U8(TdsTyp.INTN); p.U8(8); break;
                    case RodzajKolumny.SmallInt: p.U8(TdsTyp.INTN); p.U8(2); break;
                    case RodzajKolumny.Bit: p.U8(TdsTyp.BITN); p.U8(1); break;
                    case RodzajKolumny.Decimal: p.U8(TdsTyp.DECIMALN); p.U8(DlugoscDecimal(k.Precyzja)); p.U8((byte)k.Precyzja); p.U8((byte)k.Skala); break;
                    case RodzajKolumny.Float: p.U8(TdsTyp.FLTN); p.U8(8); break;
                    case RodzajKolumny.Real: p.U8(TdsTyp.FLTN); p.U8(4); break;
                    case RodzajKolumny.Data: p.U8(TdsTyp.DATEN); break;
                    case RodzajKolumny.DataCzas: p.U8(TdsTyp.DATETIME2N); p.U8(7); break;
                    case RodzajKolumny.Guid: p.U8(TdsTyp.GUID); p.U8(16); break;
                    case RodzajKolumny.Binarne: p.U8(TdsTyp.BIGVARBIN); p.U16(k.Max ? 0xFFFF : 8000); break;
                    default: p.U8(TdsTyp.NVARCHAR); p.U16(k.Max ? 0xFFFF : 8000); p.Bajty(TdsTyp.Kolacja); break;
                }
                p.BVarchar(k.Nazwa);
            }
        }

        static byte DlugoscDecimal(int precyzja) => (byte)(precyzja <= 9 ? 5 : precyzja <= 19 ? 9 : precyzja <= 28 ? 13 : 17);

        public void ZapiszWiersze(TdsPisarz p)
        {
            foreach (var w in Wiersze)
            {
                p.U8(0xD1);
                for (int i = 0; i < Kolumny.Count; i++)
                    ZapiszWartosc(p, Kolumny[i], w[i]);
            }
        }

        static void ZapiszWartosc(TdsPisarz p, Kolumna k, object v)
        {
            if (v == null)
            {
                if ((k.Rodzaj == RodzajKolumny.Tekst || k.Rodzaj == RodzajKolumny.Binarne))
                {
                    if (k.Max) p.I64(-1); else p.U16(0xFFFF);
                }
                else p.U8(0);
                return;
            }
            switch (k.Rodzaj)
            {
                case RodzajKolumny.Int: p.U8(4); p.I32((int)v); break;
                case RodzajKolumny.BigInt: p.U8(8); p.I64(Convert.ToInt64(v)); break;
                case RodzajKolumny.SmallInt: p.U8(2); p.U16(Convert.ToInt16(v)); break;
                case RodzajKolumny.Bit: p.U8(1); p.U8((byte)((bool)v ? 1 : 0)); break;
                case RodzajKolumny.Float: p.U8(8); p.Bajty(BitConverter.GetBytes(Convert.ToDouble(v))); break;
                case RodzajKolumny.Real: p.U8(4); p.Bajty(BitConverter.GetBytes(Convert.ToSingle(v))); break;
                case RodzajKolumny.Guid: p.U8(16); p.Bajty(((Guid)v).ToByteArray()); break;
                case RodzajKolumny.Decimal:
                {
                    decimal d = (decimal)v;
                    var tekst = Math.Abs(d).ToString("F" + k.Skala, CultureInfo.InvariantCulture).Replace(".", "");
                    var mag = BigInteger.Parse(tekst).ToByteArray(isUnsigned: true);
                    int dl = DlugoscDecimal(k.Precyzja) - 1;
                    p.U8((byte)(dl + 1)); p.U8((byte)(d < 0 ? 0 : 1));
                    var bajty = new byte[dl];
                    Array.Copy(mag, bajty, Math.Min(mag.Length, dl));
                    p.Bajty(bajty);
                    break;
                }
                case RodzajKolumny.Data:
                {
                    p.U8(3); Dni3(p, (DateTime)v); break;
                }
                case RodzajKolumny.DataCzas:
                {
                    var dt = (DateTime)v;
                    p.U8(8);
                    long t = dt.TimeOfDay.Ticks;
                    for (int i = 0; i < 5; i++) p.U8((byte)(t >> (8 * i)));
                    Dni3(p, dt);
                    break;
                }
                case RodzajKolumny.Binarne:
                {
                    var b = (byte[])v;
                    if (k.Max) Plp(p, b); else { p.U16(b.Length); p.Bajty(b); }
                    break;
                }
                default:
                {
                    var b = Encoding.Unicode.GetBytes((string)v);
                    if (k.Max) Plp(p, b); else { p.U16(b.Length); p.Bajty(b); }
                    break;
                }
            }
        }

        static void Dni3(TdsPisarz p, DateTime dt)
        {
            int dni = (int)(dt.Date - DateTime.MinValue).TotalDays;
            p.U8((byte)dni); p.U8((byte)(dni >> 8)); p.U8((byte)(dni >> 16));
        }

        static void Plp(TdsPisarz p, byte[] b)
        {
            p.I64(b.Length);
            if (b.Length > 0) { p.I32(b.Length); p.Bajty(b); }
            p.I32(0);
        }
    }
}
