namespace adBaza
{
    /// <summary>
    /// The result of a transaction (MSSQL.Transakcja).
    /// </summary>
    public class Odpowiedz
    {
        /// <summary>The id of the inserted row (from a query with ZwrocId).</summary>
        public int id;
    }
}
