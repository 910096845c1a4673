namespace adBaza
{
    /// <summary>
    /// Wynik transakcji (MSSQL.Transakcja)
    /// </summary>
    public class Odpowiedz
    {
        /// <summary>identyfikator wstawionego wiersza (z zapytania z ZwrocId)</summary>
        public int id;
    }
}
