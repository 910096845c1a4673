/*
 * Two generic holders, one for a pair and one for four values, each filled once by its constructor
 * and read through get-only Item properties; they share the name Tuple2 and differ only by their
 * number of type parameters.
 */
namespace adWspolne
{
    /// <summary>A pair of values.</summary>
    public class Tuple2<T1, T2>
    {
        public T1 Item1 { get; }
        public T2 Item2 { get; }

        public Tuple2(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }
    }

    /// <summary>A group of four values.</summary>
    public class Tuple2<T1, T2, T3, T4>
    {
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }

        public Tuple2(T1 item1, T2 item2, T3 item3, T4 item4)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
        }
    }
}
