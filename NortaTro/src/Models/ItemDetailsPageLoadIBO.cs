/*
 * Carries the request values for loading an item details page. It holds session settings such as
 * user, business unit, language and search options, the item ID, manufacturer and supplier
 * identifiers, and a ship-to value, all as strings. The two bools, IsSupplierSearch and
 * AlternatePartDetail, default to false, so a request that leaves them unset sends false for both.
 */
using NortaTro.BOs;
namespace NortaTro.Models
{
    public class ItemDetailsPageLoadIBO
    {
        #region Get Set Methods
        public string Session_UserID { get; set; }

        public string Session_BUSUNIT { get; set; }

        public string Session_SDIEMP { get; set; }

        public string Session_UserName { get; set; }

        public string ItemID { get; set; }

        public string Manufacture_Part { get; set; }

        public string Manufacture_Name { get; set; }

        public string Supplier_id { get; set; }

        public string Session_SITELANG { get; set; }

        public string Session_SITEPREFIX { get; set; }

        public string Session_ITEMMODE { get; set; }

        public string Session_Noncat { get; set; }

        public string Session_CplusDB { get; set; }

        public string Session_USESOLRSEARCH { get; set; }

        public string Query_ItemAttributeId { get; set; }

        public string Session_SEARCH3M { get; set; }

        public string Session_SEARCHORONASCO { get; set; }

        public string Session_SEARCHCAPP { get; set; }

        public string Session_SEARCHMSC { get; set; }


        public string Session_SEARCHIMP { get; set; }

        public string Session_SEARCHSTAUFFER { get; set; }

        public string Ship_To { get; set; }

        public bool IsSupplierSearch { get; set; }

        public bool AlternatePartDetail { get; set; }
        #endregion


    }
}
