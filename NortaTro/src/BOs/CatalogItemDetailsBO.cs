
/*
 * Bundles what an item details view needs: the search result row, item, attribute, manufacturer,
 * supplier and part identifiers, a quantity, and flags for where the request came from.
 */
namespace NortaTro.BOs
{
    public class CatalogItemDetailsBO
    {
        /// <summary>
        /// Created eagerly, so SearchList is non-null unless someone assigns null.
        /// </summary>
        public SearchListBO SearchList { get; set; } = new SearchListBO();

        public string ItemId { get; set; }
        public string AttributeValue { get; set; }
        public string Manufacturer { get; set; }
        public string SupplierId { get; set; }
        public string MFGPartNumber { get; set; }
        public int QTY { get; set; }

        /// <summary>
        /// The four source flags are independent; nothing stops more than one from being true.
        /// </summary>
        public bool IsAlternateParts { get; set; }
        public bool IsFromShoppingCart { get; set; }
        public bool IsFromNonCatalog { get; set; }
        public bool IsFromTruckStock { get; set; }
    }
}
