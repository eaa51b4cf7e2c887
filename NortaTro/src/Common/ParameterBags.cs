namespace NortaTro.Common
{
    /// <summary>
    /// An API request of two values, sent as Item1 and Item2.
    /// </summary>
    public class ParameterBag<T1, T2>
    {
        public ParameterBag(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
    }

    /// <summary>
    /// An API request of three values, sent as Item1 to Item3.
    /// </summary>
    public class ParameterBag<T1, T2, T3>
    {
        public ParameterBag(T1 item1, T2 item2, T3 item3)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
        }

        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
        public T3 Item3 { get; set; }
    }

    /// <summary>
    /// An API request of fourteen values, sent as Item1 to Item14.
    /// </summary>
    public class ParameterBag<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
    {
        public ParameterBag(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6, T7 item7, T8 item8, T9 item9, T10 item10, T11 item11, T12 item12, T13 item13, T14 item14)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
            Item5 = item5;
            Item6 = item6;
            Item7 = item7;
            Item8 = item8;
            Item9 = item9;
            Item10 = item10;
            Item11 = item11;
            Item12 = item12;
            Item13 = item13;
            Item14 = item14;
        }

        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
        public T3 Item3 { get; set; }
        public T4 Item4 { get; set; }
        public T5 Item5 { get; set; }
        public T6 Item6 { get; set; }
        public T7 Item7 { get; set; }
        public T8 Item8 { get; set; }
        public T9 Item9 { get; set; }
        public T10 Item10 { get; set; }
        public T11 Item11 { get; set; }
        public T12 Item12 { get; set; }
        public T13 Item13 { get; set; }
        public T14 Item14 { get; set; }
    }
}
