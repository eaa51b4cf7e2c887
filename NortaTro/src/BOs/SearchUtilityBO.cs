/*
 * Holds search criteria. source defaults to APPConstants.Source, Session_SDIEMP to a single space
 * and the search and manufacturer text fields to empty, while Make, Model and AssetId start null.
 */
using System.Collections.Generic;
using NortaTro.Common;

namespace NortaTro.BOs
{
    public class SearchUtilityBO
    {
        public string source { get; set; } = APPConstants.Source;
        public string Session_SDIEMP { get; set; } = " ";
        public string searchvalue { get; set; } = string.Empty;
        public string ManufatureName { get; set; } = string.Empty;
        public string ManufaturePartNO { get; set; } = string.Empty;
        public string Make { get; set; }
        public string Model { get; set; }

        public string AssetId { get; set; }
        public bool IsSupplierSearch { get; set; }
        public bool suppliersuggestion { get; set; }
        public bool IsFromNonCatalog { get; set; }
        public bool IsFilterReq { get; set; }
        public bool IsKitSearch { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them without a null
        /// check.
        /// </summary>
        public List<KitItems> KitItems { get; set; }=new List<KitItems>();
        public List<string> ItemIDList { get; set; } = new List<string>();


    }
}
