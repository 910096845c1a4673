// Stand-in for Microsoft SQL Server: the TDS 7.4 wire format (packets, tokens, data types) as the
// managed System.Data.SqlClient of Mono speaks it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    static class TdsTyp
    {
        public const byte SqlBatch = 1, Rpc = 3, Wynik = 4, Attention = 6, Tm = 14, Login7 = 16, PreLogin = 18;
        public const byte INT1 = 0x30, BIT = 0x32, INT2 = 0x34, INT4 = 0x38, DATETIM4 = 0x3A, FLT4 = 0x3B, MONEY = 0x3C,
            DATETIME = 0x3D, FLT8 = 0x3E, MONEY4 = 0x7A, INT8 = 0x7F, GUID = 0x24, INTN = 0x26, BITN = 0x68,
            DECIMALN = 0x6A, NUMERICN = 0x6C, FLTN = 0x6D, MONEYN = 0x6E, DATETIMN = 0x6F, DATEN = 0x28, TIMEN = 0x29,
            DATETIME2N = 0x2A, DATETIMEOFFSETN = 0x2B, BIGVARBIN = 0xA5, BIGVARCHR = 0xA7, BIGBINARY = 0xAD,
            BIGCHAR = 0xAF, NVARCHAR = 0xE7, NCHAR = 0xEF, TEXT = 0x23, NTEXT = 0x63, IMAGE = 0x22, XML = 0xF1;
        /// <summary>Latin1_General_CI_AS: code page 1252, case-insensitive</summary>
        public static readonly byte[] Kolacja = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public static readonly DateTime Data1900 = new DateTime(1900, 1, 1);
    }

    /// <summary>Reads the fields of a request message.</summary>
    class TdsCzytnik
    {
        readonly byte[] komunikat;
        public int Poz;
        public TdsCzytnik(byte[] dane, int poz = 0) { komunikat = dane; Poz = poz; }
        public bool Koniec => Poz >= komunikat.Length;
        public byte U8() => komunikat[Poz++];
        public ushort U16() { var v = BitConverter.ToUInt16(komunikat, Poz); Poz += 2; return v; }
        public ushort U16BE() { var v = (ushort)(komunikat[Poz] << 8 | komunikat[Poz + 1]); Poz += 2; return v; }
        public int I32() { var v = BitConverter.ToInt32(komunikat, Poz); Poz += 4; return v; }
        public uint U32() { var v = BitConverter.ToUInt32(komunikat, Poz); Poz += 4; return v; }
        public long I64() { var v = BitConverter.ToInt64(komunikat, Poz); Poz += 8; return v; }
        public byte[] Bajty(int n) { var r = new byte[n]; Array.Copy(komunikat, Poz, r, 0, n); Poz += n; return r; }
        public string Unicode(int znaki) { var s = Encoding.Unicode.GetString(komunikat, Poz, znaki * 2); Poz += znaki * 2; return s; }
        public string BVarchar() => Unicode(U8());
        public string UsVarchar() => Unicode(U16());
        /// <summary>
        /// Skips ALL_HEADERS unread, so the transaction descriptor and outstanding request count
        /// that a client sends there have no effect here, whereas SQL Server reads them.
        /// </summary>
        public void PominAllHeaders() { int dlugosc = BitConverter.ToInt32(komunikat, Poz); Poz += dlugosc; }

        /// <summary>TYPE_INFO of an RPC parameter</summary>
        public TypParametru TypeInfo()
        {
            var t = new TypParametru { Typ = U8() };
            switch (t.Typ)
            {
                case TdsTyp.INTN: case TdsTyp.BITN: case TdsTyp.FLTN: case TdsTyp.MONEYN: case TdsTyp.DATETIMN: case TdsTyp.GUID:
                    t.Dlugosc = U8(); break;
                case TdsTyp.DECIMALN: case TdsTyp.NUMERICN:
                    t.Dlugosc = U8(); t.Precyzja = U8(); t.Skala = U8(); break;
                case TdsTyp.TIMEN: case TdsTyp.DATETIME2N: case TdsTyp.DATETIMEOFFSETN:
                    t.Skala = U8(); break;
                case TdsTyp.DATEN: break;
                case TdsTyp.BIGVARBIN: case TdsTyp.BIGBINARY:
                    t.Dlugosc = U16(); break;
                case TdsTyp.BIGVARCHR: case TdsTyp.BIGCHAR: case TdsTyp.NVARCHAR: case TdsTyp.NCHAR:
                    // The 5-byte collation of a character parameter is skipped and never used, so
                    // every varchar value is decoded the same way whatever collation the client
                    // sent. SQL Server uses the sent collation.
                    t.Dlugosc = U16(); Poz += 5; break;
                case TdsTyp.TEXT: case TdsTyp.NTEXT:
                    t.Dlugosc = (int)U32(); Poz += 5; break;
                case TdsTyp.IMAGE:
                    t.Dlugosc = (int)U32(); break;
                case TdsTyp.XML:
                    if (U8() != 0) { BVarchar(); BVarchar(); UsVarchar(); }
                    t.Dlugosc = 0xFFFF; break;
                case TdsTyp.INT1: case TdsTyp.BIT: case TdsTyp.INT2: case TdsTyp.INT4: case TdsTyp.INT8: case TdsTyp.FLT4:
                case TdsTyp.FLT8: case TdsTyp.MONEY: case TdsTyp.MONEY4: case TdsTyp.DATETIME: case TdsTyp.DATETIM4:
                    break;
                default:
                    // Table-valued, sql_variant and CLR user-defined type parameters all end here
                    // in NotSupportedException, though SQL Server accepts them.
                    throw new NotSupportedException("Typ parametru TDS 0x" + t.Typ.ToString("X2") + " nie jest obsługiwany");
            }
            return t;
        }

        byte[] Plp()
        {
            ulong calosc = BitConverter.ToUInt64(komunikat, Poz); Poz += 8;
            if (calosc == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int n = (int)U32();
                if (n == 0) break;
                ms.Write(komunikat, Poz, n); Poz += n;
            }
            return ms.ToArray();
        }

        /// <summary>Value of an RPC parameter as a .NET object (DBNull for NULL)</summary>
        public object Wartosc(TypParametru t)
        {
            switch (t.Typ)
            {
                case TdsTyp.INT1: return (int)U8();
                case TdsTyp.BIT: return U8() != 0;
                case TdsTyp.INT2: return (int)(short)U16();
                case TdsTyp.INT4: return I32();
                case TdsTyp.INT8: return I64();
                case TdsTyp.FLT4: return (double)BitConverter.ToSingle(Bajty(4), 0);
                case TdsTyp.FLT8: return BitConverter.ToDouble(Bajty(8), 0);
                case TdsTyp.MONEY: return Pieniadze(8);
                case TdsTyp.MONEY4: return Pieniadze(4);
                case TdsTyp.DATETIME: return DataCzas(8);
                case TdsTyp.DATETIM4: return DataCzas(4);
            }
            int n;
            switch (t.Typ)
            {
                case TdsTyp.INTN:
                    n = U8();
                    return n == 0 ? DBNull.Value : n == 1 ? (int)U8() : n == 2 ? (int)(short)U16() : n == 4 ? (object)I32() : I64();
                case TdsTyp.BITN:
                    n = U8(); return n == 0 ? DBNull.Value : (object)(U8() != 0);
                case TdsTyp.FLTN:
                    n = U8(); return n == 0 ? DBNull.Value : n == 4 ? (double)BitConverter.ToSingle(Bajty(4), 0) : (object)BitConverter.ToDouble(Bajty(8), 0);
                case TdsTyp.MONEYN:
                    n = U8(); return n == 0 ? DBNull.Value : Pieniadze(n);
                case TdsTyp.DATETIMN:
                    n = U8(); return n == 0 ? DBNull.Value : DataCzas(n);
                case TdsTyp.GUID:
                    n = U8(); return n == 0 ? DBNull.Value : (object)new Guid(Bajty(16));
                case TdsTyp.DECIMALN: case TdsTyp.NUMERICN:
                {
                    n = U8();
                    if (n == 0) return DBNull.Value;
                    bool plus = U8() == 1;
                    var mag = new BigInteger(Bajty(n - 1), isUnsigned: true);
                    decimal d = (decimal)mag / (decimal)BigInteger.Pow(10, t.Skala);
                    return plus ? d : -d;
                }
                case TdsTyp.DATEN:
                    n = U8(); return n == 0 ? DBNull.Value : (object)DateTime.MinValue.AddDays(Dni3());
                case TdsTyp.TIMEN: case TdsTyp.DATETIME2N: case TdsTyp.DATETIMEOFFSETN:
                {
                    n = U8();
                    if (n == 0) return DBNull.Value;
                    int dlCzasu = t.Skala <= 2 ? 3 : t.Skala <= 4 ? 4 : 5;
                    var czas = Bajty(dlCzasu);
                    long ticks = 0;
                    for (int i = dlCzasu - 1; i >= 0; i--) ticks = ticks << 8 | czas[i];
                    for (int i = t.Skala; i < 7; i++) ticks *= 10;
                    if (t.Typ == TdsTyp.TIMEN) return new TimeSpan(ticks);
                    var dt = DateTime.MinValue.AddDays(Dni3()).AddTicks(ticks);
                    // The offset is added into a plain DateTime and then dropped, whereas SQL
                    // Server keeps a datetimeoffset value together with its offset.
                    if (t.Typ == TdsTyp.DATETIMEOFFSETN) { short przesuniecie = (short)U16(); return dt.AddMinutes(przesuniecie); }
                    return dt;
                }
                case TdsTyp.BIGVARBIN: case TdsTyp.BIGBINARY: case TdsTyp.BIGVARCHR: case TdsTyp.BIGCHAR:
                case TdsTyp.NVARCHAR: case TdsTyp.NCHAR: case TdsTyp.XML:
                {
                    byte[] dane;
                    if (t.Dlugosc == 0xFFFF) dane = Plp();
                    else { n = U16(); dane = n == 0xFFFF ? null : Bajty(n); }
                    if (dane == null) return DBNull.Value;
                    if (t.Typ == TdsTyp.BIGVARBIN || t.Typ == TdsTyp.BIGBINARY) return dane;
                    // Encoding.Latin1 maps bytes 0x80 to 0x9F to control characters, not to the
                    // code page 1252 characters that the collation in Kolacja names, as SQL Server
                    // would.
                    if (t.Typ == TdsTyp.BIGVARCHR || t.Typ == TdsTyp.BIGCHAR) return Encoding.Latin1.GetString(dane);
                    return Encoding.Unicode.GetString(dane);
                }
                case TdsTyp.TEXT: case TdsTyp.NTEXT: case TdsTyp.IMAGE:
                {
                    // in a request the value is a 4-byte length and the data (no text pointer)
                    n = I32();
                    if (n < 0) return DBNull.Value;
                    var dane = Bajty(n);
                    return t.Typ == TdsTyp.IMAGE ? dane : t.Typ == TdsTyp.NTEXT ? Encoding.Unicode.GetString(dane) : (object)Encoding.Latin1.GetString(dane);
                }
            }
            throw new NotSupportedException("Typ 0x" + t.Typ.ToString("X2"));
        }

        int Dni3() { int d = komunikat[Poz] | komunikat[Poz + 1] << 8 | komunikat[Poz + 2] << 16; Poz += 3; return d; }

        decimal Pieniadze(int n)
        {
            long v = n == 4 ? I32() : ((long)I32() << 32) | U32();
            return v / 10000m;
        }

        DateTime DataCzas(int n)
        {
            if (n == 4) { int dni = U16(); int min = U16(); return TdsTyp.Data1900.AddDays(dni).AddMinutes(min); }
            int d = I32(); uint tiki = U32();
            return TdsTyp.Data1900.AddDays(d).AddMilliseconds(Math.Round(tiki * 10 / 3.0));
        }
    }

    class TypParametru
    {
        public byte Typ;
        public int Dlugosc, Precyzja, Skala;
    }

    /// <summary>Builds a response message out of tokens.</summary>
    class TdsPisarz
    {
        public readonly MemoryStream Bufor = new MemoryStream();
        public void U8(byte v) => Bufor.WriteByte(v);
        public void U16(int v) { U8((byte)v); U8((byte)(v >> 8)); }
        public void I32(int v) => Bufor.Write(BitConverter.GetBytes(v));
        public void I64(long v) => Bufor.Write(BitConverter.GetBytes(v));
        public void Bajty(byte[] v) => Bufor.Write(v);
        public void BVarchar(string s) { s ??= ""; U8((byte)s.Length); Bajty(Encoding.Unicode.GetBytes(s)); }
        public void UsVarchar(string s) { s ??= ""; U16(s.Length); Bajty(Encoding.Unicode.GetBytes(s)); }

        /// <summary>Writes a token whose 2-byte length precedes its body.</summary>
        public void ZDlugoscia(byte token, Action<TdsPisarz> tresc)
        {
            var w = new TdsPisarz();
            tresc(w);
            U8(token); U16((int)w.Bufor.Length); Bajty(w.Bufor.ToArray());
        }

        public void Blad(int numer, string tekst, byte klasa = 16, byte stan = 1, byte token = 0xAA) =>
            ZDlugoscia(token, w =>
            {
                w.I32(numer); w.U8(stan); w.U8(klasa);
                w.UsVarchar(tekst.Length > 4000 ? tekst.Substring(0, 4000) : tekst);
                // Every error carries the same fixed server name, an empty procedure name and line
                // number 1, unlike SQL Server, which reports its own name and the failing line of
                // the batch.
                w.BVarchar("SQLSTANDIN"); w.BVarchar(""); w.I32(1);
            });

        public const int DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttn = 0x20;
        public void Done(byte token, int status, int polecenie, long wiersze)
        {
            U8(token); U16(status); U16(polecenie); I64(wiersze);
        }

        public void EnvChange(byte typ, Action<TdsPisarz> tresc) => ZDlugoscia(0xE3, w => { w.U8(typ); tresc(w); });

        public void ZmianaTransakcji(byte typ, long nowa, long stara)
        {
            EnvChange(typ, w =>
            {
                if (nowa != 0) { w.U8(8); w.I64(nowa); } else w.U8(0);
                if (stara != 0) { w.U8(8); w.I64(stara); } else w.U8(0);
            });
        }

        /// <summary>Sends the message as packets of the negotiated size.</summary>
        public void Wyslij(Stream s, int rozmiarPakietu, byte typ = TdsTyp.Wynik)
        {
            var dane = Bufor.ToArray();
            int max = rozmiarPakietu - 8, poz = 0; byte nr = 1;
            do
            {
                int n = Math.Min(max, dane.Length - poz);
                bool ostatni = poz + n >= dane.Length;
                var pakiet = new byte[n + 8];
                pakiet[0] = typ; pakiet[1] = (byte)(ostatni ? 1 : 0);
                pakiet[2] = (byte)((n + 8) >> 8); pakiet[3] = (byte)(n + 8);
                pakiet[4] = 0; pakiet[5] = 51; pakiet[6] = nr++; pakiet[7] = 0;
                Array.Copy(dane, poz, pakiet, 8, n);
                s.Write(pakiet, 0, pakiet.Length);
                poz += n;
            } while (poz < dane.Length);
            s.Flush();
            Bufor.SetLength(0);
        }
    }

    static class TdsPakiety
    {
        /// <summary>Reads one whole message; returns null when the client has gone.</summary>
        public static byte[] Czytaj(Stream s, out byte typ, out byte status)
        {
            typ = 0; status = 0;
            var ms = new MemoryStream();
            var naglowek = new byte[8];
            bool pierwszy = true;
            while (true)
            {
                if (!Pelne(s, naglowek, 8)) return null;
                if (pierwszy) { typ = naglowek[0]; status = naglowek[1]; pierwszy = false; }
                int dlugosc = naglowek[2] << 8 | naglowek[3];
                var dane = new byte[dlugosc - 8];
                if (!Pelne(s, dane, dane.Length)) return null;
                ms.Write(dane);
                if ((naglowek[1] & 1) != 0) return ms.ToArray();
            }
        }

        static bool Pelne(Stream s, byte[] bufor, int n)
        {
            int poz = 0;
            while (poz < n)
            {
                int przeczytane;
                try { przeczytane = s.Read(bufor, poz, n - poz); } catch (IOException) { return false; }
                if (przeczytane <= 0) return false;
                poz += przeczytane;
            }
            return true;
        }
    }
}
