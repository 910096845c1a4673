using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using adBaza;
using adBazaERP;
using adBazaERP.Encje;
using adWspolne;

namespace MontazystaGTv2.Baza.Encje
{
    /// <summary>sposób montażu; w oknie montażu oferowany jest tylko pierwszy</summary>
    public enum RodzajMontazu
    {
        /// <summary>składniki w proporcji do liczby kompletów, jedna para RW/PW</summary>
        Proporcjonalny = 0,
        /// <summary>cała ilość w partiach, para RW/PW na każdą partię</summary>
        Calosciowy = 1
    }

    /// <summary>skąd pochodzi montaż</summary>
    public enum PochodzenieMontazu
    {
        /// <summary>montaż kaskadowy (okno montażu)</summary>
        Kaskada = 0,
        /// <summary>montaż brakującego kompletu przy realizacji WZ</summary>
        MWGT = 1
    }

    /// <summary>
    /// Jeden montaż: komplet, ilość, użytkownik, pochodzenie i jego dokumenty RW (wydanie składników)
    /// i PW (przyjęcie kompletu), zapisany w _montazystaGT_Montaz (pary dokumentów w _montazystaGT_MontazDokument).
    /// </summary>
    public class MontazGT
    {
        public int Id { get; set; }
        public ITowarERP Komplet { get; set; }
        public decimal Ilosc { get; set; }
        public int Uzytkownik_Id { get; set; }
        public PochodzenieMontazu Pochodzenie { get; set; }
        public RodzajMontazu Rodzaj { get; set; }
        public string Uwagi { get; set; }
        public DateTime Data { get; set; }
        /// <summary>RW pierwszej partii</summary>
        public IDokumentERP DokumentRW { get; set; }
        /// <summary>PW pierwszej partii</summary>
        public IDokumentERP DokumentPW { get; set; }
        /// <summary>numery wszystkich RW montażu, po przecinku</summary>
        public string DokumentRW_NrPelny { get; set; }
        /// <summary>numery wszystkich PW montażu, po przecinku</summary>
        public string DokumentPW_NrPelny { get; set; }

        /// <summary>identyfikatory par dokumentów (RW, PW), po jednej na partię</summary>
        internal List<Tuple<int, int>> Dokumenty { get; } = new List<Tuple<int, int>>();

        /// <summary>wstawia montaż i jego pary dokumentów w jednej transakcji; Id dostaje nową tożsamość</summary>
        internal bool Zapisz(out string blad, IBazaERP baza)
        {
            blad = "";
            var odp = new Odpowiedz();
            if (!baza.BazaSQL.Transakcja(new[]
                {
                    new Zapytanie("INSERT INTO _montazystaGT_Montaz (Komplet_Id, Ilosc, Uzytkownik_Id, Pochodzenie, Rodzaj, Uwagi, Data, DokumentRW_NrPelny, DokumentPW_NrPelny) " +
                        "VALUES (@Komplet_Id, @Ilosc, @Uzytkownik_Id, @Pochodzenie, @Rodzaj, @Uwagi, @Data, @RW, @PW)",
                        new[]
                        {
                            new SqlParameter("@Komplet_Id", Komplet.Id),
                            new SqlParameter("@Ilosc", Ilosc),
                            new SqlParameter("@Uzytkownik_Id", Uzytkownik_Id),
                            new SqlParameter("@Pochodzenie", (int)Pochodzenie),
                            new SqlParameter("@Rodzaj", (int)Rodzaj),
                            new SqlParameter("@Uwagi", Uwagi ?? ""),
                            new SqlParameter("@Data", Data),
                            new SqlParameter("@RW", DokumentRW_NrPelny ?? ""),
                            new SqlParameter("@PW", DokumentPW_NrPelny ?? "")
                        }, false, true)
                }, IsolationLevel.Serializable, "MontazystaGT", odp))
            {
                blad = "Nie udało się zapisać montażu";
                return false;
            }
            Id = odp.id;
            if (!baza.BazaSQL.Transakcja(Dokumenty.Select(d => new Zapytanie(
                    "INSERT INTO _montazystaGT_MontazDokument (Montaz_Id, DokumentRW_Id, DokumentPW_Id) VALUES (@Montaz_Id, @RW, @PW)",
                    new[] { new SqlParameter("@Montaz_Id", Id), new SqlParameter("@RW", d.Item1), new SqlParameter("@PW", d.Item2) }, false, false)).ToArray(),
                    IsolationLevel.Serializable, "MontazystaGT", odp))
            {
                Usun(baza);
                blad = "Nie udało się zapisać dokumentów montażu";
                return false;
            }
            return true;
        }

        /// <summary>usuwa wiersze montażu (bez dokumentów ERP)</summary>
        internal bool Usun(IBazaERP baza)
        {
            return baza.BazaSQL.Transakcja(new[]
                {
                    new Zapytanie("DELETE FROM _montazystaGT_MontazDokument WHERE Montaz_Id = @Id", new[] { new SqlParameter("@Id", Id) }, false, false),
                    new Zapytanie("DELETE FROM _montazystaGT_Montaz WHERE Id = @Id", new[] { new SqlParameter("@Id", Id) }, false, false)
                }, IsolationLevel.Serializable, "MontazystaGT", new Odpowiedz());
        }

        /// <summary>montaż o Id z jego parami dokumentów (bez kompletu i encji dokumentów)</summary>
        internal static bool Wczytaj(out MontazGT montaz, out string blad, IBazaERP baza, int id)
        {
            montaz = null;
            blad = "";
            var p = new[] { new SqlParameter("@Id", id) };
            DataTable dane = baza.BazaSQL.Zapytanie("SELECT Id, Komplet_Id, Ilosc, Uzytkownik_Id, Pochodzenie, Rodzaj, Uwagi, Data, DokumentRW_NrPelny, DokumentPW_NrPelny " +
                "FROM _montazystaGT_Montaz WHERE Id = @Id", p);
            DataTable dokumenty = baza.BazaSQL.Zapytanie("SELECT DokumentRW_Id, DokumentPW_Id FROM _montazystaGT_MontazDokument WHERE Montaz_Id = @Id ORDER BY Id",
                new[] { new SqlParameter("@Id", id) });
            if (dane == null || dokumenty == null || dane.Rows.Count != 1)
            {
                blad = "Nie znaleziono montażu " + id;
                return false;
            }
            DataRow r = dane.Rows[0];
            montaz = new MontazGT
            {
                Id = r["Id"].NaInt(),
                Ilosc = Convert.ToDecimal(r["Ilosc"]),
                Uzytkownik_Id = r["Uzytkownik_Id"].NaInt(),
                Pochodzenie = (PochodzenieMontazu)r["Pochodzenie"].NaInt(),
                Rodzaj = (RodzajMontazu)r["Rodzaj"].NaInt(),
                Uwagi = r["Uwagi"].NaString(),
                Data = (DateTime)r["Data"],
                DokumentRW_NrPelny = r["DokumentRW_NrPelny"].NaString(),
                DokumentPW_NrPelny = r["DokumentPW_NrPelny"].NaString()
            };
            foreach (DataRow d in dokumenty.Rows)
                montaz.Dokumenty.Add(Tuple.Create(d["DokumentRW_Id"].NaInt(), d["DokumentPW_Id"].NaInt()));
            return true;
        }
    }
}
