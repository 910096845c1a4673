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
    /// <summary>
    /// Serves one TDS client connection by reading packets in a loop and dispatching pre-login,
    /// login, SQL batches, RPCs and transaction manager requests. Each request runs on a background
    /// task while the connection is polled for an attention packet, which cancels the running
    /// statement. Result tokens build up in the shared writer, and the most recent DONE is held
    /// back until the session knows whether more tokens follow, so that it can be marked as final
    /// or as followed by more.
    /// </summary>
    class Sesja : IOdbiorca
    {
        public const string Uzytkownik = "sa", Haslo = "StandIn1";
        readonly TcpClient klient;
        NetworkStream strumien;
        int rozmiarPakietu = 4096;
        Wykonawca wykonawca;
        readonly TdsPisarz pisarz = new TdsPisarz();
        byte tokenDone = 0xFD;
        bool czekaDone;
        int czekaPolecenie, czekaStatus;
        long czekaWiersze;

        public Sesja(TcpClient klient) { this.klient = klient; }

        public void Obsluz()
        {
            try
            {
                strumien = klient.GetStream();
                while (true)
                {
                    var dane = TdsPakiety.Czytaj(strumien, out byte typ, out byte status);
                    if (dane == null) break;
                    if ((status & 0x08) != 0) wykonawca?.Resetuj();
                    switch (typ)
                    {
                        case TdsTyp.PreLogin: PreLogin(); break;
                        case TdsTyp.Login7: if (!Login(dane)) return; break;
                        case TdsTyp.SqlBatch: Zadanie(() => Partia(dane)); break;
                        case TdsTyp.Rpc: Zadanie(() => Rpc(dane)); break;
                        case TdsTyp.Tm: Zadanie(() => Tm(dane)); break;
                        case TdsTyp.Attention: pisarz.Done(0xFD, TdsPisarz.DoneAttn, 0, 0); pisarz.Wyslij(strumien, rozmiarPakietu); break;
                        default: return;
                    }
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is SocketException || e is ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("SqlServerStandIn: " + e); }
            finally
            {
                try { wykonawca?.Resetuj(); wykonawca?.Zwolnij(); } catch (Exception) { }
                klient.Close();
            }
        }

        /// <summary>Runs a request while watching for the client's attention (cancel): the running statement is
        /// cancelled and the answer is only a DONE with the attention flag.</summary>
        void Zadanie(Action akcja)
        {
            var zadanie = System.Threading.Tasks.Task.Run(akcja);
            bool przerwane = false;
            while (!zadanie.Wait(2))
            {
                if (klient.Available == 0) continue;
                var dane = TdsPakiety.Czytaj(strumien, out byte typ, out _);
                if (dane == null) { wykonawca.Anuluj(); zadanie.Wait(); throw new System.IO.IOException("klient rozłączony"); }
                if (typ == TdsTyp.Attention) { przerwane = true; wykonawca.Anuluj(); }
            }
            if (przerwane)
            {
                pisarz.Bufor.SetLength(0);
                pisarz.Done(0xFD, TdsPisarz.DoneAttn, 0, 0);
            }
            pisarz.Wyslij(strumien, rozmiarPakietu);
        }

        void PreLogin()
        {
            // VERSION, ENCRYPTION (2 = not supported), INSTOPT, MARS
            byte[][] opcje = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] tokeny = { 0, 1, 2, 4 };
            int poz = opcje.Length * 5 + 1;
            for (int i = 0; i < opcje.Length; i++)
            {
                pisarz.U8(tokeny[i]); pisarz.U8((byte)(poz >> 8)); pisarz.U8((byte)poz); pisarz.U8(0); pisarz.U8((byte)opcje[i].Length);
                poz += opcje[i].Length;
            }
            pisarz.U8(0xFF);
            foreach (var opcja in opcje) pisarz.Bajty(opcja);
            pisarz.Wyslij(strumien, rozmiarPakietu);
        }

        bool Login(byte[] dane)
        {
            string Pole(int pozycja, bool haslo = false)
            {
                int poczatek = BitConverter.ToUInt16(dane, pozycja), znaki = BitConverter.ToUInt16(dane, pozycja + 2);
                var bajty = new byte[znaki * 2];
                Array.Copy(dane, poczatek, bajty, 0, bajty.Length);
                if (haslo)
                    for (int i = 0; i < bajty.Length; i++) { int x = bajty[i] ^ 0xA5; bajty[i] = (byte)((x << 4 | x >> 4) & 0xFF); }
                return Encoding.Unicode.GetString(bajty);
            }
            int rozmiar = BitConverter.ToInt32(dane, 8);
            if (rozmiar >= 512 && rozmiar <= 32767) rozmiarPakietu = rozmiar;
            string uzytkownik = Pole(40), haslo = Pole(44, true), katalog = Pole(68);
            if (string.IsNullOrEmpty(katalog)) katalog = "master";
            // Only the one built-in login is accepted, whereas real SQL Server checks the name and
            // password against its own set of logins.
            if (!string.Equals(uzytkownik, Uzytkownik, StringComparison.OrdinalIgnoreCase) || haslo != Haslo)
            {
                pisarz.Blad(18456, "Login failed for user '" + uzytkownik + "'.", 14);
                pisarz.Done(0xFD, TdsPisarz.DoneError, 0, 0);
                pisarz.Wyslij(strumien, rozmiarPakietu);
                return false;
            }
            if (!Bazy.Istnieje(katalog))
            {
                pisarz.Blad(4060, "Cannot open database \"" + katalog + "\" requested by the login. The login failed.", 11);
                pisarz.Done(0xFD, TdsPisarz.DoneError, 0, 0);
                pisarz.Wyslij(strumien, rozmiarPakietu);
                return false;
            }
            Bazy.Przygotuj(katalog);
            wykonawca = new Wykonawca(null, katalog);

            pisarz.EnvChange(1, x => { x.BVarchar(katalog); x.BVarchar("master"); });
            pisarz.EnvChange(7, x => { x.U8(5); x.Bajty(TdsTyp.Kolacja); x.U8(0); });
            pisarz.EnvChange(2, x => { x.BVarchar("us_english"); x.BVarchar(""); });
            pisarz.ZDlugoscia(0xAD, x =>
            {
                x.U8(1); x.U8(0x74); x.U8(0); x.U8(0); x.U8(4);
                x.BVarchar("Microsoft SQL Server");
                x.U8(15); x.U8(0); x.U8(0x07); x.U8(0xD0);
            });
            pisarz.EnvChange(4, x => { x.BVarchar(rozmiarPakietu.ToString()); x.BVarchar("4096"); });
            pisarz.Done(0xFD, 0, 0, 0);
            pisarz.Wyslij(strumien, rozmiarPakietu);
            return true;
        }

        // ------------------------------------------------------------ requests
        void Partia(byte[] dane)
        {
            var czytnik = new TdsCzytnik(dane);
            czytnik.PominAllHeaders();
            string sql = czytnik.Unicode((dane.Length - czytnik.Poz) / 2);
            Wykonaj(false, () => wykonawca.Wykonaj(sql, null, this));
        }

        void Rpc(byte[] dane)
        {
            var czytnik = new TdsCzytnik(dane);
            czytnik.PominAllHeaders();
            int dlugosc = czytnik.U16();
            string proc = dlugosc == 0xFFFF ? (czytnik.U16() == 10 ? "sp_executesql" : "?") : czytnik.Unicode(dlugosc);
            czytnik.U16();
            var nazwy = new List<string>();
            var wartosci = new List<object>();
            while (!czytnik.Koniec)
            {
                string nazwa = czytnik.BVarchar();
                bool domyslna = (czytnik.U8() & 0x02) != 0;
                var typ = czytnik.TypeInfo();
                var wartosc = czytnik.Wartosc(typ);
                if (domyslna) continue; // no value: as "not supplied"
                nazwy.Add(nazwa);
                wartosci.Add(wartosc);
                if (!czytnik.Koniec && (dane[czytnik.Poz] == 0xFF || dane[czytnik.Poz] == 0x80 || dane[czytnik.Poz] == 0xFE)) break;
            }
            Wykonaj(true, () =>
            {
                // Only sp_executesql, sent either by name or by procedure ID 10, is run here. Any
                // other procedure fails with error 2812, including the other numbered system
                // procedures such as sp_prepare, which real SQL Server executes.
                if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    throw new BladTsql(2812, "Could not find stored procedure '" + proc + "'.");
                string sql = wartosci[0] as string ?? "";
                string deklaracje = wartosci.Count > 1 && (nazwy[1] == "" || nazwy[1].Equals("@params", StringComparison.OrdinalIgnoreCase)) ? wartosci[1] as string : null;
                var parametry = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = deklaracje == null ? 1 : 2; i < nazwy.Count; i++)
                    parametry[nazwy[i].StartsWith("@") ? nazwy[i] : "@" + nazwy[i]] = wartosci[i];
                foreach (var parametr in Przepisywacz.Deklaracje(deklaracje))
                    if (!parametry.ContainsKey(parametr))
                        throw new BladTsql(8178, "The parameterized query '(" + deklaracje + ")" + sql + "' expects the parameter '" + parametr + "', which was not supplied.");
                wykonawca.Wykonaj(sql, parametry, this);
            });
        }

        void Tm(byte[] dane)
        {
            var czytnik = new TdsCzytnik(dane);
            czytnik.PominAllHeaders();
            int typ = czytnik.U16();
            Wykonaj(false, () =>
            {
                switch (typ)
                {
                    case 5: Rozpocznij(czytnik.U8()); break;
                    case 7: case 8:
                        czytnik.Poz += czytnik.U8(); // name, length in bytes
                        wykonawca.Zakoncz(typ == 7, this);
                        if (!czytnik.Koniec && (czytnik.U8() & 1) != 0) Rozpocznij(czytnik.U8());
                        break;
                    // Request 9 (save transaction) is acknowledged without creating a savepoint,
                    // unlike SQL Server, which records one that a later rollback can return to.
                    case 9: break;
                    default: throw new BladTsql(50000, "Transaction manager request " + typ + " is not supported.");
                }
            });
        }

        void Rozpocznij(byte poziom)
        {
            // In TDS, isolation level 5 means snapshot isolation, but this stub begins a
            // repeatable-read transaction for it instead.
            var izolacja = poziom switch
            {
                1 => IsolationLevel.ReadUncommitted,
                3 => IsolationLevel.RepeatableRead,
                4 => IsolationLevel.Serializable,
                5 => IsolationLevel.RepeatableRead,
                _ => IsolationLevel.ReadCommitted,
            };
            wykonawca.Rozpocznij(izolacja, this);
        }

        /// <summary>Runs a request and writes its tokens: DONE (batch) or DONEINPROC…DONEPROC (RPC), errors as ERROR tokens.</summary>
        void Wykonaj(bool rpc, Action akcja)
        {
            tokenDone = (byte)(rpc ? 0xFF : 0xFD);
            czekaDone = false;
            int status = 0;
            try { wykonawca.Otworz(); akcja(); }
            catch (Exception e)
            {
                int numer = e is BladTsql blad ? blad.Numer : 50000;
                if (!(e is BladTsql)) Console.Error.WriteLine("SqlServerStandIn: " + e);
                Odloz();
                pisarz.Blad(numer, e.Message);
                status = TdsPisarz.DoneError;
            }
            try { wykonawca.Zwolnij(); } catch (Exception) { }
            if (rpc)
            {
                Odloz();
                pisarz.U8(0x79); pisarz.I32(status == 0 ? 0 : -6);
                pisarz.Done(0xFE, status, 0, 0);
            }
            else if (czekaDone && status == 0) { pisarz.Done(0xFD, czekaStatus, czekaPolecenie, czekaWiersze); czekaDone = false; }
            else { Odloz(); pisarz.Done(0xFD, status, 0, 0); }
        }

        /// <summary>Writes the DONE kept back, marked as followed by more.</summary>
        void Odloz()
        {
            if (!czekaDone) return;
            pisarz.Done(tokenDone, czekaStatus | TdsPisarz.DoneMore, czekaPolecenie, czekaWiersze);
            czekaDone = false;
        }

        public void Wynik(Wynik wynik)
        {
            Odloz();
            wynik.ZapiszMetadane(pisarz);
            wynik.ZapiszWiersze(pisarz);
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
            pisarz.ZmianaTransakcji(typ, nowa, stara);
        }
    }
}
