// Stand-in for Microsoft SQL Server: one client connection speaking TDS 7.4 (pre-login without encryption,
// SQL login, SQL batches, sp_executesql RPC, transaction manager requests, attention).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServerStandIn
{
    class Sesja : IOdbiorca
    {
        public const string Uzytkownik = "sa", Haslo = "StandIn1";
        readonly TcpClient klient;
        NetworkStream s;
        int pakiet = 4096;
        Wykonawca w;
        readonly TdsPisarz p = new TdsPisarz();
        byte tokenDone = 0xFD;
        bool czekaDone;
        int czekaPolecenie, czekaStatus;
        long czekaWiersze;

        public Sesja(TcpClient k) { klient = k; }

        public void Obsluz()
        {
            try
            {
                s = klient.GetStream();
                while (true)
                {
                    var dane = TdsPakiety.Czytaj(s, out byte typ, out byte status);
                    if (dane == null) break;
                    if ((status & 0x08) != 0) w?.Resetuj();
                    switch (typ)
                    {
                        case TdsTyp.PreLogin: PreLogin(); break;
                        case TdsTyp.Login7: if (!Login(dane)) return; break;
                        case TdsTyp.SqlBatch: Zadanie(() => Partia(dane)); break;
                        case TdsTyp.Rpc: Zadanie(() => Rpc(dane)); break;
                        case TdsTyp.Tm: Zadanie(() => Tm(dane)); break;
                        case TdsTyp.Attention: p.Done(0xFD, TdsPisarz.DoneAttn, 0, 0); p.Wyslij(s, pakiet); break;
                        default: return;
                    }
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is SocketException || e is ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("SqlServerStandIn: " + e); }
            finally
            {
                try { w?.Resetuj(); w?.Zwolnij(); } catch (Exception) { }
                klient.Close();
            }
        }

        /// <summary>Runs a request while watching for the client's attention (cancel): the running statement is
        /// cancelled and the answer is only a DONE with the attention flag.</summary>
        void Zadanie(Action akcja)
        {
            var zad = System.Threading.Tasks.Task.Run(akcja);
            bool przerwane = false;
            while (!zad.Wait(2))
            {
                if (klient.Available == 0) continue;
                var dane = TdsPakiety.Czytaj(s, out byte typ, out _);
                if (dane == null) { w.Anuluj(); zad.Wait(); throw new System.IO.IOException("klient rozłączony"); }
                if (typ == TdsTyp.Attention) { przerwane = true; w.Anuluj(); }
            }
            if (przerwane)
            {
                p.Bufor.SetLength(0);
                p.Done(0xFD, TdsPisarz.DoneAttn, 0, 0);
            }
            p.Wyslij(s, pakiet);
        }

        void PreLogin()
        {
            // VERSION, ENCRYPTION (2 = not supported), INSTOPT, MARS
            byte[][] opcje = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] tokeny = { 0, 1, 2, 4 };
            int poz = opcje.Length * 5 + 1;
            for (int i = 0; i < opcje.Length; i++)
            {
                p.U8(tokeny[i]); p.U8((byte)(poz >> 8)); p.U8((byte)poz); p.U8(0); p.U8((byte)opcje[i].Length);
                poz += opcje[i].Length;
            }
            p.U8(0xFF);
            foreach (var o in opcje) p.Bajty(o);
            p.Wyslij(s, pakiet);
        }

        bool Login(byte[] d)
        {
            string Pole(int przes, bool haslo = false)
            {
                int off = BitConverter.ToUInt16(d, przes), dl = BitConverter.ToUInt16(d, przes + 2);
                var b = new byte[dl * 2];
                Array.Copy(d, off, b, 0, b.Length);
                if (haslo)
                    for (int i = 0; i < b.Length; i++) { int x = b[i] ^ 0xA5; b[i] = (byte)((x << 4 | x >> 4) & 0xFF); }
                return Encoding.Unicode.GetString(b);
            }
            int rozmiar = BitConverter.ToInt32(d, 8);
            if (rozmiar >= 512 && rozmiar <= 32767) pakiet = rozmiar;
            string user = Pole(40), haslo = Pole(44, true), katalog = Pole(68);
            if (string.IsNullOrEmpty(katalog)) katalog = "master";
            if (!string.Equals(user, Uzytkownik, StringComparison.OrdinalIgnoreCase) || haslo != Haslo)
            {
                p.Blad(18456, "Login failed for user '" + user + "'.", 14);
                p.Done(0xFD, TdsPisarz.DoneError, 0, 0);
                p.Wyslij(s, pakiet);
                return false;
            }
            if (!Bazy.Istnieje(katalog))
            {
                p.Blad(4060, "Cannot open database \"" + katalog + "\" requested by the login. The login failed.", 11);
                p.Done(0xFD, TdsPisarz.DoneError, 0, 0);
                p.Wyslij(s, pakiet);
                return false;
            }
            Bazy.Przygotuj(katalog);
            w = new Wykonawca(null, katalog);

            p.EnvChange(1, x => { x.BVarchar(katalog); x.BVarchar("master"); });
            p.EnvChange(7, x => { x.U8(5); x.Bajty(TdsTyp.Kolacja); x.U8(0); });
            p.EnvChange(2, x => { x.BVarchar("us_english"); x.BVarchar(""); });
            p.ZDlugoscia(0xAD, x =>
            {
                x.U8(1); x.U8(0x74); x.U8(0); x.U8(0); x.U8(4);
                x.BVarchar("Microsoft SQL Server");
                x.U8(15); x.U8(0); x.U8(0x07); x.U8(0xD0);
            });
            p.EnvChange(4, x => { x.BVarchar(pakiet.ToString()); x.BVarchar("4096"); });
            p.Done(0xFD, 0, 0, 0);
            p.Wyslij(s, pakiet);
            return true;
        }

        // ------------------------------------------------------------ requests
        void Partia(byte[] d)
        {
            var r = new TdsCzytnik(d);
            r.PominAllHeaders();
            string sql = r.Unicode((d.Length - r.Poz) / 2);
            Wykonaj(false, () => w.Wykonaj(sql, null, this));
        }

        void Rpc(byte[] d)
        {
            var r = new TdsCzytnik(d);
            r.PominAllHeaders();
            int dl = r.U16();
            string proc = dl == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Unicode(dl);
            r.U16();
            var nazwy = new List<string>();
            var wartosci = new List<object>();
            while (!r.Koniec)
            {
                string nazwa = r.BVarchar();
                bool domyslna = (r.U8() & 0x02) != 0;
                var typ = r.TypeInfo();
                var wartosc = r.Wartosc(typ);
                if (domyslna) continue; // no value: as "not supplied"
                nazwy.Add(nazwa);
                wartosci.Add(wartosc);
                if (!r.Koniec && (d[r.Poz] == 0xFF || d[r.Poz] == 0x80 || d[r.Poz] == 0xFE)) break;
            }
            Wykonaj(true, () =>
            {
                if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    throw new BladTsql(2812, "Could not find stored procedure '" + proc + "'.");
                string sql = wartosci[0] as string ?? "";
                string deklaracje = wartosci.Count > 1 && (nazwy[1] == "" || nazwy[1].Equals("@params", StringComparison.OrdinalIgnoreCase)) ? wartosci[1] as string : null;
                var par = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = deklaracje == null ? 1 : 2; i < nazwy.Count; i++)
                    par[nazwy[i].StartsWith("@") ? nazwy[i] : "@" + nazwy[i]] = wartosci[i];
                foreach (var dek in Przepisywacz.Deklaracje(deklaracje))
                    if (!par.ContainsKey(dek))
                        throw new BladTsql(8178, "The parameterized query '(" + deklaracje + ")" + sql + "' expects the parameter '" + dek + "', which was not supplied.");
                w.Wykonaj(sql, par, this);
            });
        }

        void Tm(byte[] d)
        {
            var r = new TdsCzytnik(d);
            r.PominAllHeaders();
            int typ = r.U16();
            Wykonaj(false, () =>
            {
                switch (typ)
                {
                    case 5: Rozpocznij(r.U8()); break;
                    case 7: case 8:
                        r.Poz += r.U8(); // name, length in bytes
                        w.Zakoncz(typ == 7, this);
                        if (!r.Koniec && (r.U8() & 1) != 0) Rozpocznij(r.U8());
                        break;
                    case 9: break;
                    default: throw new BladTsql(50000, "Transaction manager request " + typ + " is not supported.");
                }
            });
        }

        void Rozpocznij(byte poziom)
        {
            var iso = poziom switch
            {
                1 => IsolationLevel.ReadUncommitted,
                3 => IsolationLevel.RepeatableRead,
                4 => IsolationLevel.Serializable,
                5 => IsolationLevel.RepeatableRead,
                _ => IsolationLevel.ReadCommitted,
            };
            w.Rozpocznij(iso, this);
        }

        /// <summary>Runs a request and writes its tokens: DONE (batch) or DONEINPROC…DONEPROC (RPC), errors as ERROR tokens.</summary>
        void Wykonaj(bool rpc, Action akcja)
        {
            tokenDone = (byte)(rpc ? 0xFF : 0xFD);
            czekaDone = false;
            int status = 0;
            try { w.Otworz(); akcja(); }
            catch (Exception e)
            {
                int numer = e is BladTsql b ? b.Numer : 50000;
                if (!(e is BladTsql)) Console.Error.WriteLine("SqlServerStandIn: " + e);
                Odloz();
                p.Blad(numer, e.Message);
                status = TdsPisarz.DoneError;
            }
            try { w.Zwolnij(); } catch (Exception) { }
            if (rpc)
            {
                Odloz();
                p.U8(0x79); p.I32(status == 0 ? 0 : -6);
                p.Done(0xFE, status, 0, 0);
            }
            else if (czekaDone && status == 0) { p.Done(0xFD, czekaStatus, czekaPolecenie, czekaWiersze); czekaDone = false; }
            else { Odloz(); p.Done(0xFD, status, 0, 0); }
        }

        /// <summary>Writes the DONE kept back, marked as followed by more.</summary>
        void Odloz()
        {
            if (!czekaDone) return;
            p.Done(tokenDone, czekaStatus | TdsPisarz.DoneMore, czekaPolecenie, czekaWiersze);
            czekaDone = false;
        }

        public void Wynik(Wynik wynik)
        {
            Odloz();
            wynik.ZapiszMetadane(p);
            wynik.ZapiszWiersze(p);
        }

        public void Gotowe(int polecenie, long wiersze, bool liczba)
        {
            Odloz();
            czekaDone = true;
            czekaPolecenie = polecenie;
            czekaWiersze = wiersze;
            czekaStatus = liczba ? TdsPisarz.DoneCount : 0;
        }

        public void Transakcja(byte typ, long nowa, long stara)
        {
            Odloz();
            p.ZmianaTransakcji(typ, nowa, stara);
        }
    }
}
