// Stands in for the Nexo automation API (Sfera): a warehouse document (RW, PW) of the session. Zapisz writes the
// document, its positions and the stock changes (StanyMagazynowe, and StanyDostaw for a delivery code) in one
// transaction; when stock would go below zero nothing is written and Zapisz throws with the shortages. Usun
// deletes the document and reverses its stock changes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using InsERT;

namespace NexoSfera
{
    public class DokumentMagazynowy
    {
        internal const int TypPW = 11, TypRW = 12;
        // Status: StatusDokumentuGT.Wykonany
        private const int StatusWykonany = 2;

        private readonly SferaProxy sfera;
        private readonly int typ;
        private readonly int magazynId;
        private readonly List<Pozycja> pozycje = new List<Pozycja>();

        /// <summary>0 until the document is saved.</summary>
        public int Id { get; private set; }
        public string NumerPelny { get; private set; } = "";
        public DateTime DataWystawienia { get; set; } = DateTime.Today;
        public string Uwagi { get; set; } = "";
        /// <summary>0 means no category.</summary>
        public int KategoriaId { get; set; }

        internal DokumentMagazynowy(SferaProxy sfera, int typ, int magazynId)
        {
            if (!sfera.Zainicjowana)
                throw new InvalidOperationException("Sfera nie jest zainicjowana.");
            this.sfera = sfera;
            this.typ = typ;
            this.magazynId = magazynId;
        }

        internal static DokumentMagazynowy Wczytaj(SferaProxy sfera, int id)
        {
            using (var con = Sql.Otworz(sfera.Baza))
            {
                DataTable dokument = Sql.Tabela(con, null, "SELECT Typ, Magazyn_Id, NumerPelny FROM ModelDanychContainer.Dokumenty WHERE Id = @id", "@id", id);
                if (dokument.Rows.Count == 0)
                    throw new ArgumentException("Nie ma dokumentu " + id);
                var dok = new DokumentMagazynowy(sfera, (int)dokument.Rows[0]["Typ"], (int)dokument.Rows[0]["Magazyn_Id"]) { Id = id, NumerPelny = (string)dokument.Rows[0]["NumerPelny"] };
                foreach (DataRow p in Sql.Tabela(con, null, "SELECT p.Asortyment_Id, p.Ilosc, k.KodDostawy FROM ModelDanychContainer.PozycjeDokumentu p " +
                    "LEFT JOIN nxs_Pozycja k ON k.Pozycja_Id = p.Id WHERE p.Dokument_Id = @id ORDER BY p.Lp", "@id", id).Rows)
                    dok.pozycje.Add(new Pozycja((int)p["Asortyment_Id"], Convert.ToDecimal(p["Ilosc"]), p["KodDostawy"] as string));
                return dok;
            }
        }

        /// <summary>Adds a position: assortment item, quantity in the basic unit, delivery code (null = none).</summary>
        public void DodajPozycje(int asortymentId, decimal ilosc, string kodDostawy)
        {
            pozycje.Add(new Pozycja(asortymentId, ilosc, kodDostawy));
        }

        public void Zapisz()
        {
            if (Id != 0)
                throw new InvalidOperationException("Dokument " + NumerPelny + " jest już zapisany.");
            using (var con = Sql.Otworz(sfera.Baza))
            using (var tr = con.BeginTransaction())
            {
                ZmienStany(con, tr, typ == TypPW ? 1m : -1m);
                int nr = Convert.ToInt32(Sql.Wartosc(con, tr, "SELECT COALESCE(MAX(n.Nr), 0) + 1 FROM nxs_Dokument n JOIN ModelDanychContainer.Dokumenty d ON d.Id = n.Dokument_Id " +
                    "WHERE d.Typ = @t AND d.DataWystawienia >= @od AND d.DataWystawienia < @do",
                    "@t", typ, "@od", new DateTime(DataWystawienia.Year, 1, 1), "@do", new DateTime(DataWystawienia.Year + 1, 1, 1)));
                string numer = (typ == TypPW ? "PW" : "RW") + " " + nr + "/" + DataWystawienia.Year;
                int id = Convert.ToInt32(Sql.Wartosc(con, tr, "INSERT INTO ModelDanychContainer.Dokumenty (Typ, Status, NumerPelny, DataWystawienia, Magazyn_Id, Kategoria_Id, Uzytkownik_Id, Wystawil, Uwagi) " +
                    "VALUES (@t, @s, @n, @d, @m, @k, @u, @w, @uw); SELECT CAST(SCOPE_IDENTITY() AS int)",
                    "@t", typ, "@s", StatusWykonany, "@n", numer, "@d", DataWystawienia, "@m", magazynId, "@k", KategoriaId > 0 ? (object)KategoriaId : null,
                    "@u", sfera.OperatorId, "@w", sfera.OperatorNazwa, "@uw", Uwagi ?? ""));
                Sql.Wykonaj(con, tr, "INSERT INTO nxs_Dokument (Dokument_Id, Nr) VALUES (@id, @nr)", "@id", id, "@nr", nr);
                int lp = 0;
                foreach (Pozycja p in pozycje)
                {
                    int pozycjaId = Convert.ToInt32(Sql.Wartosc(con, tr, "INSERT INTO ModelDanychContainer.PozycjeDokumentu (Dokument_Id, Lp, Asortyment_Id, Ilosc) VALUES (@d, @lp, @a, @i); SELECT CAST(SCOPE_IDENTITY() AS int)",
                        "@d", id, "@lp", ++lp, "@a", p.AsortymentId, "@i", p.Ilosc));
                    if (p.Kod != null)
                        Sql.Wykonaj(con, tr, "INSERT INTO nxs_Pozycja (Pozycja_Id, KodDostawy) VALUES (@p, @k)", "@p", pozycjaId, "@k", p.Kod);
                }
                tr.Commit();
                Id = id;
                NumerPelny = numer;
            }
        }

        public void Usun()
        {
            if (Id == 0)
                return;
            using (var con = Sql.Otworz(sfera.Baza))
            using (var tr = con.BeginTransaction())
            {
                ZmienStany(con, tr, typ == TypPW ? -1m : 1m);
                Sql.Wykonaj(con, tr, "DELETE FROM nxs_Pozycja WHERE Pozycja_Id IN (SELECT Id FROM ModelDanychContainer.PozycjeDokumentu WHERE Dokument_Id = @id)", "@id", Id);
                Sql.Wykonaj(con, tr, "DELETE FROM ModelDanychContainer.PozycjeDokumentu WHERE Dokument_Id = @id", "@id", Id);
                Sql.Wykonaj(con, tr, "DELETE FROM nxs_Dokument WHERE Dokument_Id = @id", "@id", Id);
                Sql.Wykonaj(con, tr, "DELETE FROM ModelDanychContainer.Dokumenty WHERE Id = @id", "@id", Id);
                tr.Commit();
                Id = 0;
            }
        }

        /// <summary>
        /// Changes the stock by the positions' quantities times znak (services have no stock); stock below zero
        /// throws with the shortages.
        /// </summary>
        private void ZmienStany(SqlConnection con, SqlTransaction tr, decimal znak)
        {
            var braki = new List<string>();
            foreach (var g in pozycje.GroupBy(p => new { p.AsortymentId, p.Kod }))
            {
                DataTable asortyment = Sql.Tabela(con, tr, "SELECT Symbol, Rodzaj FROM ModelDanychContainer.Asortymenty WHERE Id = @a", "@a", g.Key.AsortymentId);
                if (asortyment.Rows.Count == 0)
                    throw new ArgumentException("Nie ma asortymentu " + g.Key.AsortymentId);
                if ((int)asortyment.Rows[0]["Rodzaj"] == 2)
                    continue;
                decimal zmiana = znak * g.Sum(p => p.Ilosc);
                decimal stan = Convert.ToDecimal(Sql.Wartosc(con, tr, "SELECT SUM(Stan) FROM ModelDanychContainer.StanyMagazynowe WHERE Asortyment_Id = @a AND Magazyn_Id = @m",
                    "@a", g.Key.AsortymentId, "@m", magazynId) ?? 0m);
                if (g.Key.Kod != null)
                    stan = Math.Min(stan, Convert.ToDecimal(Sql.Wartosc(con, tr, "SELECT SUM(Stan) FROM ModelDanychContainer.StanyDostaw WHERE Asortyment_Id = @a AND Magazyn_Id = @m AND KodDostawy = @k",
                        "@a", g.Key.AsortymentId, "@m", magazynId, "@k", g.Key.Kod) ?? 0m));
                if (stan + zmiana < 0)
                {
                    braki.Add(asortyment.Rows[0]["Symbol"] + " - brakuje " + (-(stan + zmiana)).ToString("0.####"));
                    continue;
                }
                if (Sql.Wykonaj(con, tr, "UPDATE ModelDanychContainer.StanyMagazynowe SET Stan = Stan + @z WHERE Asortyment_Id = @a AND Magazyn_Id = @m",
                        "@z", zmiana, "@a", g.Key.AsortymentId, "@m", magazynId) == 0)
                    Sql.Wykonaj(con, tr, "INSERT INTO ModelDanychContainer.StanyMagazynowe (Asortyment_Id, Magazyn_Id, Stan, Rezerwacja) VALUES (@a, @m, @z, 0)",
                        "@z", zmiana, "@a", g.Key.AsortymentId, "@m", magazynId);
                if (g.Key.Kod != null && Sql.Wykonaj(con, tr, "UPDATE ModelDanychContainer.StanyDostaw SET Stan = Stan + @z WHERE Asortyment_Id = @a AND Magazyn_Id = @m AND KodDostawy = @k",
                        "@z", zmiana, "@a", g.Key.AsortymentId, "@m", magazynId, "@k", g.Key.Kod) == 0)
                    Sql.Wykonaj(con, tr, "INSERT INTO ModelDanychContainer.StanyDostaw (Asortyment_Id, Magazyn_Id, KodDostawy, Stan) VALUES (@a, @m, @k, @z)",
                        "@z", zmiana, "@a", g.Key.AsortymentId, "@m", magazynId, "@k", g.Key.Kod);
            }
            if (braki.Count > 0)
                throw new InvalidOperationException("Brak towaru w magazynie:" + Environment.NewLine + string.Join(Environment.NewLine, braki));
        }

        private class Pozycja
        {
            public readonly int AsortymentId;
            public readonly decimal Ilosc;
            public readonly string Kod;

            public Pozycja(int asortymentId, decimal ilosc, string kod)
            {
                AsortymentId = asortymentId;
                Ilosc = ilosc;
                Kod = kod;
            }
        }
    }
}
