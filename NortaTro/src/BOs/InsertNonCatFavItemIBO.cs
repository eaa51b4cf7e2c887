/*
 * Carries the values for adding a non-catalogue item to favourites, all held as strings.
 */
namespace NortaTro.BOs
{
    public class InsertNonCatFavItemIBO
    {
        /// <summary>
        /// Spelled Session_UserID here, unlike Session_USERID in InsertCatFavItemIBO, so the two
        /// classes do not share this property name.
        /// </summary>
        public string Session_UserID { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string ItemIdType { get; set; }
        public string YourDesc { get; set; }
        public string YourCat { get; set; }
        public string YourSubCat { get; set; }
        public string Item_Description { get; set; }
        public string Item_MFG { get; set; }
        public string MFG_PartNumber { get; set; }
        public string img_name { get; set; }
        public string UOM { get; set; }
        public string supplierId { get; set; }
        public string supplierPartNo { get; set; }
        public string SAP { get; set; }
    }
}
