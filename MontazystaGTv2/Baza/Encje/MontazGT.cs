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
    /// <summary>The assembly method. The assembly window offers only the first one.</summary>
    public enum RodzajMontazu
    {
        /// <summary>Components in proportion to the number of kits, with one RW/PW pair.</summary>
        Proporcjonalny = 0,
        /// <summary>The whole quantity in batches, with one RW/PW pair for each batch.</summary>
        Calosciowy = 1
    }

    /// <summary>Where the assembly comes from.</summary>
    public enum PochodzenieMontazu
    {
        /// <summary>A cascade assembly (the assembly window).</summary>
        Kaskada = 0,
        /// <summary>The assembly of a missing kit while a WZ is being fulfilled.</summary>
        MWGT = 1
    }

    /// <summary>
    /// One assembly: the kit, quantity, user, origin and its RW (components issued) and PW (kit received)
    /// documents, stored in _montazystaGT_Montaz (the document pairs in _montazystaGT_MontazDokument).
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
        /// <summary>The RW of the first batch.</summary>
        public IDokumentERP DokumentRW { get; set; }
        /// <summary>The PW of the first batch.</summary>
        public IDokumentERP DokumentPW { get; set; }
        /// <summary>The numbers of all the assembly's RW documents, separated by commas.</summary>
        public string DokumentRW_NrPelny { get; set; }
        /// <summary>The numbers of all the assembly's PW documents, separated by commas.</summary>
        public string DokumentPW_NrPelny { get; set; }

        /// <summary>The ids of the document pairs (RW, PW), one pair for each batch.</summary>
        internal List<Tuple<int, int>> Dokumenty { get; } = new List<Tuple<int, int>>();

        /// <summary>
        /// Inserts the assembly, then its document pairs; Id gets the new identity. When the pairs cannot be saved the
        /// assembly's row is deleted again.
        /// </summary>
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

        /// <summary>Deletes the assembly's rows (not its ERP documents).</summary>
        internal bool Usun(IBazaERP baza)
        {
            return baza.BazaSQL.Transakcja(new[]
                {
                    new Zapytanie("DELETE FROM _montazystaGT_MontazDokument WHERE Montaz_Id = @Id", new[] { new SqlParameter("@Id", Id) }, false, false),
                    new Zapytanie("DELETE FROM _montazystaGT_Montaz WHERE Id = @Id", new[] { new SqlParameter("@Id", Id) }, false, false)
                }, IsolationLevel.Serializable, "MontazystaGT", new Odpowiedz());
        }

        /// <summary>
        /// Reads the assembly with the given Id and its document pairs (without the kit and the document entities).
        /// </summary>
        internal static bool Wczytaj(out MontazGT montaz, out string blad, IBazaERP baza, int id)
        {
            montaz = null;
            blad = "";
            DataTable dane = baza.BazaSQL.Zapytanie("SELECT Id, Komplet_Id, Ilosc, Uzytkownik_Id, Pochodzenie, Rodzaj, Uwagi, Data, DokumentRW_NrPelny, DokumentPW_NrPelny " +
                "FROM _montazystaGT_Montaz WHERE Id = @Id", new[] { new SqlParameter("@Id", id) });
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
