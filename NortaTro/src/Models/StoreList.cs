namespace NortaTro.Models
{
    /// <summary>
    /// A pickup store offered for a supplier's lines, nearest first.
    /// </summary>
    public class StoreList
    {
        /// <summary>
        /// The address and the distance as shown, e.g. "1 Main St, AR ~ 2.50 miles".
        /// </summary>
        public string StoreAddress { get; set; }
        public double StoreDistance { get; set; }
        public string Vendor_Loc { get; set; }
        public string Phone_Num { get; set; }

        /// <summary>
        /// Whether the store holds all the lines ("yes", "partial", or the supplier's "...no").
        /// </summary>
        public string IsAllAvailable { get; set; }
        public bool OtherSuppliersVisibility { get; set; }
    }
}
