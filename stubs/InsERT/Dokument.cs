// Stands in for the ERP's automation API (InsERT): a document of the session (MM, PW, RW written here; WZ, ZK
// and the others loaded and saved with a new status). Saving writes the document, its positions and the stock
// changes (tw_Stan, and tw_StanDostawy for a delivery code) to the stand-in ERP database in one transaction;
// when stock would go below zero nothing is written, Zapisz throws and PozycjeBrakujace lists the shortages.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace InsERT
{
    internal class Dokument : SuDokument
    {
        public const int TypMM = 10, TypPW = 11, TypRW = 12, TypZD = 13;
        // dok_Status: the database's StatusDokumentuGT values.
        private const int StatusWykonany = 2, StatusOdlozony = 4;
        // dok_Typ of the documents that issue goods: FS, WZ, RW.
        private static readonly int[] TypyWydania = { 1, 2, TypRW };

        private readonly Sesja sesja;
        private int? id;
        private readonly int typ;
        private int status = StatusWykonany;
        private string nrPelny = "";
        private readonly List<PozycjaSfery> pozycje = new List<PozycjaSfery>();
        private List<Ruch> zapisaneRuchy = new List<Ruch>();
        private List<BrakSfery> braki = new List<BrakSfery>();

        public int MagazynNadawczyId { get; set; }
        public int MagazynOdbiorczyId { get; set; }
        public object DataWystawienia { get; set; } = DateTime.Today;
        private object dataMagazynowa;
        /// <summary>The warehouse date; without one, the issue date.</summary>
        public object DataMagazynowa
        {
            get { return dataMagazynowa ?? DataWystawienia; }
            set { dataMagazynowa = value; }
        }
        public string Uwagi { get; set; } = "";
        public int KategoriaId { get; set; }
        public int PoziomCen { get; set; }
        public int KontrahentId { get; set; }

        public Dokument(Sesja sesja, int typ)
        {
            this.sesja = sesja;
            this.typ = typ;
            MagazynNadawczyId = sesja.MagazynId;
        }

        public static Dokument Wczytaj(Sesja sesja, int id)
        {
            using (var con = Sql.Otworz(sesja.Baza))
            {
                var dt = Sql.Tabela(con, null, "SELECT d.dok_Typ, d.dok_Status, d.dok_NrPelny, d.dok_DataWyst, d.dok_MagId, d.dok_KatId, d.dok_Uwagi, i.idk_MagOdbId, i.idk_DataMag " +
                    "FROM dok__Dokument d LEFT JOIN ins_Dokument i ON i.idk_DokId = d.dok_Id WHERE d.dok_Id = @id", "@id", id);
                if (dt.Rows.Count == 0)
                    throw new ArgumentException("Nie ma dokumentu " + id);
                DataRow r = dt.Rows[0];
                var dok = new Dokument(sesja, (int)r["dok_Typ"])
                {
                    id = id,
                    status = (int)r["dok_Status"],
                    nrPelny = (string)r["dok_NrPelny"],
                    DataWystawienia = (DateTime)r["dok_DataWyst"],
                    DataMagazynowa = r["idk_DataMag"] as DateTime?,
                    MagazynNadawczyId = (int)r["dok_MagId"],
                    MagazynOdbiorczyId = r["idk_MagOdbId"] as int? ?? 0,
                    KategoriaId = r["dok_KatId"] as int? ?? 0,
                    Uwagi = (string)r["dok_Uwagi"]
                };
                foreach (DataRow p in Sql.Tabela(con, null, "SELECT p.ob_Id, p.ob_TowId, p.ob_IloscMag, p.ob_Jm, p.ob_CenaNetto, i.ipz_KodDostawy, t.tw_Rodzaj, t.tw_Symbol " +
                    "FROM dok_Pozycja p LEFT JOIN ins_Pozycja i ON i.ipz_ObId = p.ob_Id LEFT JOIN tw__Towar t ON t.tw_Id = p.ob_TowId " +
                    "WHERE p.ob_DokHanId = @id ORDER BY p.ob_Id", "@id", id).Rows)
                    dok.pozycje.Add(new PozycjaSfery
                    {
                        ObId = (int)p["ob_Id"],
                        TowarId = p["ob_TowId"] as int? ?? 0,
                        Rodzaj = p["tw_Rodzaj"] as int? ?? 2,
                        Symbol = p["tw_Symbol"] as string ?? "",
                        Jm = (string)p["ob_Jm"],
                        IloscJm = Convert.ToDecimal(p["ob_IloscMag"]),
                        CenaNetto = Convert.ToDecimal(p["ob_CenaNetto"]),
                        KodDostawy = p["ipz_KodDostawy"] as string
                    });
                dok.zapisaneRuchy = dok.Ruchy();
                return dok;
            }
        }

        public SubiektDokumentStatusEnum StatusDokumentu
        {
            get { return status == StatusWykonany ? SubiektDokumentStatusEnum.Wykonany : SubiektDokumentStatusEnum.Odlozony; }
            set { status = value == SubiektDokumentStatusEnum.Wykonany ? StatusWykonany : StatusOdlozony; }
        }

        public object Identyfikator => id;
        public string NumerPelny => nrPelny;
        public SuPozycje Pozycje => Kom.Owin<SuPozycje>(new PozycjeSfery(this));
        public SuBraki PozycjeBrakujace => Kom.Owin<SuBraki>(new BrakiSfery(braki));

        public void Zapisz() => Wykonaj(false, false);
        public void ZapiszSymulacja() => Wykonaj(true, false);
        /// <summary>
        /// The pytaj flag is ignored, so this stub never asks for confirmation and always goes
        /// straight to deleting the saved document. In Subiekt GT's Sfera, true makes the program
        /// ask the user first.
        /// </summary>
        public void Usun(bool pytaj) => Wykonaj(false, true);
        public void Zamknij() { }

        public void Wyswietl(bool tylkoDoOdczytu)
        {
            using (var okno = new OknoDokumentu(this, NazwaTypu(), tylkoDoOdczytu))
                okno.ShowDialog();
        }

        internal IEnumerable<PozycjaSfery> ListaPozycji => pozycje;

        internal string Naglowek => (nrPelny == "" ? NazwaTypu() + " (niezapisany)" : nrPelny) + ", magazyn " + MagazynNadawczyId +
            (typ == TypMM ? " → " + MagazynOdbiorczyId : "") + ", " + ((DateTime)DataWystawienia).ToShortDateString() + (Uwagi == "" ? "" : ", " + Uwagi);

        private string NazwaTypu()
        {
            switch (typ)
            {
                case 1: return "FS";
                case 2: return "WZ";
                case 3: return "ZK";
                case 4: return "RZ";
                case TypMM: return "MM";
                case TypPW: return "PW";
                case TypRW: return "RW";
                case TypZD: return "ZD";
                default: return "DOK";
            }
        }

        internal PozycjaSfery DodajPozycje(int towarId)
        {
            using (var con = Sql.Otworz(sesja.Baza))
            {
                var dt = Sql.Tabela(con, null, "SELECT t.tw_Rodzaj, t.tw_Symbol, t.tw_JednMiary, c.tc_CenaNetto1, c.tc_CenaNetto2, c.tc_CenaNetto3, c.tc_CenaNetto4, c.tc_CenaNetto5, " +
                    "c.tc_CenaNetto6, c.tc_CenaNetto7, c.tc_CenaNetto8, c.tc_CenaNetto9, c.tc_CenaNetto10 FROM tw__Towar t LEFT JOIN tw_Cena c ON c.tc_IdTowar = t.tw_Id WHERE t.tw_Id = @id", "@id", towarId);
                if (dt.Rows.Count == 0)
                    throw new ArgumentException("Nie ma towaru " + towarId);
                DataRow r = dt.Rows[0];
                var p = new PozycjaSfery
                {
                    TowarId = towarId,
                    Rodzaj = (int)r["tw_Rodzaj"],
                    Symbol = (string)r["tw_Symbol"],
                    Jm = (string)r["tw_JednMiary"],
                    CenaNetto = PoziomCen >= 1 && PoziomCen <= 10 && r["tc_CenaNetto" + PoziomCen] != DBNull.Value ? Convert.ToDecimal(r["tc_CenaNetto" + PoziomCen]) : 0m
                };
                pozycje.Add(p);
                return p;
            }
        }

        /// <summary>The document's stock movements in its present state (services have no stock).</summary>
        private List<Ruch> Ruchy()
        {
            var ruchy = new List<Ruch>();
            if (status != StatusWykonany)
                return ruchy;
            foreach (var p in pozycje.Where(x => x.Rodzaj != 2 && x.TowarId > 0))
            {
                if (TypyWydania.Contains(typ) || typ == TypMM)
                    ruchy.Add(new Ruch(p.TowarId, MagazynNadawczyId, p.KodDostawy, -p.IloscJm));
                if (typ == TypPW)
                    ruchy.Add(new Ruch(p.TowarId, MagazynNadawczyId, p.KodDostawy, p.IloscJm));
                if (typ == TypMM)
                    ruchy.Add(new Ruch(p.TowarId, MagazynOdbiorczyId, p.KodDostawy, p.IloscJm));
            }
            return ruchy;
        }

        /// <summary>
        /// Saves (or deletes) in one transaction: the stock changes by the difference between the movements of
        /// the new document and of the saved one. A shortage in stock rolls the transaction back; a simulation
        /// always rolls it back.
        /// </summary>
        private void Wykonaj(bool symulacja, bool usun)
        {
            if (usun && id == null)
                return;
            var nowe = usun ? new List<Ruch>() : Ruchy();
            var zmiany = nowe.Concat(zapisaneRuchy.Select(x => new Ruch(x.TowarId, x.MagazynId, x.Kod, -x.Ilosc)))
                .GroupBy(x => new { x.TowarId, x.MagazynId, x.Kod })
                .Select(g => new Ruch(g.Key.TowarId, g.Key.MagazynId, g.Key.Kod, g.Sum(x => x.Ilosc)))
                .Where(x => x.Ilosc != 0).ToList();
            using (var con = Sql.Otworz(sesja.Baza))
            using (var tr = con.BeginTransaction())
            {
                braki = SprawdzStany(con, tr, zmiany);
                if (symulacja || braki.Count > 0)
                {
                    tr.Rollback();
                    if (braki.Count > 0 && !symulacja)
                        throw new InvalidOperationException("Brak towaru na stanie (pozycji: " + braki.Count + ")");
                    return;
                }
                foreach (var zmiana in zmiany)
                {
                    if (Sql.Wykonaj(con, tr, "UPDATE tw_Stan SET st_Stan = st_Stan + @d WHERE st_TowId = @t AND st_MagId = @m", "@d", zmiana.Ilosc, "@t", zmiana.TowarId, "@m", zmiana.MagazynId) == 0)
                        Sql.Wykonaj(con, tr, "INSERT INTO tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (@t, @m, @d)", "@d", zmiana.Ilosc, "@t", zmiana.TowarId, "@m", zmiana.MagazynId);
                    if (zmiana.Kod != null &&
                        Sql.Wykonaj(con, tr, "UPDATE tw_StanDostawy SET std_Stan = std_Stan + @d WHERE std_TowId = @t AND std_MagId = @m AND std_KodDostawy = @k", "@d", zmiana.Ilosc, "@t", zmiana.TowarId, "@m", zmiana.MagazynId, "@k", zmiana.Kod) == 0)
                        Sql.Wykonaj(con, tr, "INSERT INTO tw_StanDostawy (std_TowId, std_MagId, std_KodDostawy, std_Stan) VALUES (@t, @m, @k, @d)", "@d", zmiana.Ilosc, "@t", zmiana.TowarId, "@m", zmiana.MagazynId, "@k", zmiana.Kod);
                }
                if (usun)
                {
                    Sql.Wykonaj(con, tr, "DELETE FROM ins_Pozycja WHERE ipz_ObId IN (SELECT ob_Id FROM dok_Pozycja WHERE ob_DokHanId = @id)", "@id", id);
                    Sql.Wykonaj(con, tr, "DELETE FROM dok_Pozycja WHERE ob_DokHanId = @id", "@id", id);
                    Sql.Wykonaj(con, tr, "DELETE FROM ins_Dokument WHERE idk_DokId = @id", "@id", id);
                    Sql.Wykonaj(con, tr, "DELETE FROM dok__Dokument WHERE dok_Id = @id", "@id", id);
                }
                else
                    ZapiszDokument(con, tr);
                tr.Commit();
            }
            if (usun)
                id = null;
            zapisaneRuchy = nowe;
        }

        /// <summary>
        /// The shortages: stock below zero after the change, in the warehouse or in the delivery with the given code.
        /// </summary>
        private static List<BrakSfery> SprawdzStany(SqlConnection con, SqlTransaction tr, List<Ruch> zmiany)
        {
            var braki = new List<BrakSfery>();
            foreach (var g in zmiany.GroupBy(x => new { x.TowarId, x.MagazynId }))
            {
                decimal brak = 0m;
                decimal suma = g.Sum(x => x.Ilosc);
                if (suma < 0)
                {
                    object stan = Sql.Wartosc(con, tr, "SELECT st_Stan FROM tw_Stan WHERE st_TowId = @t AND st_MagId = @m", "@t", g.Key.TowarId, "@m", g.Key.MagazynId);
                    brak = Math.Max(0m, -(Convert.ToDecimal(stan ?? 0m) + suma));
                }
                foreach (var ruch in g.Where(x => x.Kod != null && x.Ilosc < 0))
                {
                    object stan = Sql.Wartosc(con, tr, "SELECT std_Stan FROM tw_StanDostawy WHERE std_TowId = @t AND std_MagId = @m AND std_KodDostawy = @k", "@t", ruch.TowarId, "@m", ruch.MagazynId, "@k", ruch.Kod);
                    brak = Math.Max(brak, -(Convert.ToDecimal(stan ?? 0m) + ruch.Ilosc));
                }
                if (brak > 0)
                    braki.Add(new BrakSfery { TowarId = g.Key.TowarId, Brak = brak });
            }
            return braki;
        }

        private void ZapiszDokument(SqlConnection con, SqlTransaction tr)
        {
            DateTime data = (DateTime)DataWystawienia;
            if (id == null)
            {
                object max = Sql.Wartosc(con, tr, "SELECT MAX(dok_Nr) FROM dok__Dokument WHERE dok_Typ = @t AND dok_DataWyst >= @od AND dok_DataWyst < @do",
                    "@t", typ, "@od", new DateTime(data.Year, 1, 1), "@do", new DateTime(data.Year + 1, 1, 1));
                int nr = max == null ? 1 : Convert.ToInt32(max) + 1;
                nrPelny = NazwaTypu() + " " + nr + "/" + data.Year;
                id = Convert.ToInt32(Sql.Wartosc(con, tr, "INSERT INTO dok__Dokument (dok_Typ, dok_Status, dok_Nr, dok_NrPelny, dok_DataWyst, dok_MagId, dok_KatId, dok_PersonelId, dok_Wystawil, dok_Uwagi, dok_PlatnikId, dok_OdbiorcaId) " +
                    "VALUES (@t, @s, @nr, @nrp, @d, @m, @k, @p, @w, @u, @kh, @kh); SELECT CAST(SCOPE_IDENTITY() AS int)",
                    "@t", typ, "@s", status, "@nr", nr, "@nrp", nrPelny, "@d", data, "@m", MagazynNadawczyId, "@k", KategoriaId > 0 ? (object)KategoriaId : null,
                    "@p", sesja.OperatorId, "@w", sesja.OperatorNazwa, "@u", Uwagi ?? "", "@kh", KontrahentId > 0 ? (object)KontrahentId : null));
            }
            else
                Sql.Wykonaj(con, tr, "UPDATE dok__Dokument SET dok_Status = @s, dok_DataWyst = @d, dok_MagId = @m, dok_KatId = @k, dok_Uwagi = @u WHERE dok_Id = @id",
                    "@s", status, "@d", data, "@m", MagazynNadawczyId, "@k", KategoriaId > 0 ? (object)KategoriaId : null, "@u", Uwagi ?? "", "@id", id);
            Sql.Wykonaj(con, tr, "DELETE FROM ins_Dokument WHERE idk_DokId = @id", "@id", id);
            Sql.Wykonaj(con, tr, "INSERT INTO ins_Dokument (idk_DokId, idk_MagOdbId, idk_DataMag) VALUES (@id, @m, @d)",
                "@id", id, "@m", typ == TypMM ? (object)MagazynOdbiorczyId : null, "@d", dataMagazynowa);
            foreach (var p in pozycje)
            {
                if (p.ObId != null)
                {
                    Sql.Wykonaj(con, tr, "UPDATE dok_Pozycja SET ob_Ilosc = @i, ob_IloscMag = @i, ob_CenaNetto = @c WHERE ob_Id = @id", "@i", p.IloscJm, "@c", p.CenaNetto, "@id", p.ObId);
                    continue;
                }
                p.ObId = Convert.ToInt32(Sql.Wartosc(con, tr, "INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Ilosc, ob_IloscMag, ob_Jm, ob_CenaNetto) VALUES (@d, @t, @i, @i, @jm, @c); SELECT CAST(SCOPE_IDENTITY() AS int)",
                    "@d", id, "@t", p.TowarId, "@i", p.IloscJm, "@jm", p.Jm, "@c", p.CenaNetto));
                if (p.KodDostawy != null)
                    Sql.Wykonaj(con, tr, "INSERT INTO ins_Pozycja (ipz_ObId, ipz_KodDostawy) VALUES (@id, @k)", "@id", p.ObId, "@k", p.KodDostawy);
            }
        }

        /// <summary>A change of goods stock in a warehouse (and in the delivery with that code, if any).</summary>
        private class Ruch
        {
            public readonly int TowarId, MagazynId;
            public readonly string Kod;
            public readonly decimal Ilosc;

            public Ruch(int towarId, int magazynId, string kod, decimal ilosc)
            {
                TowarId = towarId;
                MagazynId = magazynId;
                Kod = kod;
                Ilosc = ilosc;
            }
        }
    }

    internal class PozycjaSfery : SuPozycja
    {
        public int? ObId;
        public int Rodzaj;
        public string Symbol, Jm;
        public int TowarId { get; set; }
        public decimal IloscJm { get; set; }
        public decimal CenaNetto { get; set; }
        public string KodDostawy { get; set; }
    }

    internal class PozycjeSfery : SuPozycje
    {
        private readonly Dokument dokument;

        public PozycjeSfery(Dokument dokument)
        {
            this.dokument = dokument;
        }

        public object Dodaj(object towarId) => Kom.Owin<SuPozycja>(dokument.DodajPozycje(Convert.ToInt32(towarId)));
    }

    internal class BrakSfery : SuBrak
    {
        public int TowarId { get; set; }
        public decimal Brak { get; set; }
    }

    internal class BrakiSfery : SuBraki
    {
        private readonly List<BrakSfery> braki;

        public BrakiSfery(List<BrakSfery> braki)
        {
            this.braki = braki;
        }

        public int Liczba => braki.Count;
        public object get_Element(object indeks) => Kom.Owin<SuBrak>(braki[Convert.ToInt32(indeks) - 1]);
    }
}
