/*
 * Carries the values for adding a catalogue item to favourites: user and business unit, the item's
 * own description and category, user-entered description and category, manufacturer and supplier
 * details, price, image data, and a set of search-flag strings. It holds data only.
 */
namespace NortaTro.BOs
{
    public class InsertCatFavItemIBO
    {
        public string Session_USERID { get; set; }
        public string Session_BUSUNIT { get; set; }

        /// <summary>
        /// The GARDETRA_ description and category sit beside YourDesc and YourCat, and each field
        /// is set independently.
        /// </summary>
        public string GARDETRA_Catagory { get; set; }
        public string GARDETRA_Description { get; set; }
        public string ItemId { get; set; }

        public string YourDesc { get; set; }
        public string YourCat { get; set; }
        public string YourSubCat { get; set; }
        public string Item_MFG { get; set; }

        /// <summary>
        /// Manufacturer values appear in several independent fields: txtMFGHide, Manufacturer,
        /// Item_MFG, txtMfgItemidHide and ManufacturerPartNo. Nothing here keeps them consistent.
        /// </summary>
        public string txtMfgItemidHide { get; set; }
        public string txtMFGHide { get; set; }
        public string Manufacturer { get; set; }

        public string Session_SDIEMP { get; set; }
        public string Session_CplusDbSQL { get; set; }

        public string Session_MobIssuing { get; set; }
        public string Session_ITEMMODE { get; set; }
        public string Session_SITEPREFIX { get; set; }
        public string Session_USESOLRSEARCH { get; set; }
        public string Session_CplusDB { get; set; }
        public string Session_SDICAT { get; set; }
        public string Session_SEARCH3M { get; set; }
        public string Session_SEARCHORONASCO { get; set; }
        public string Session_SEARCHCAPP { get; set; }
        public string Session_SEARCHMSC { get; set; }
        public string Session_SEARCHIMP { get; set; }
        public string Session_SEARCHSTAUFFER { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string Session_AGENTUSERID { get; set; }

        public string SAP { get; set; }
        /// <summary>
        /// The image is held as text in ImgByteCode, with its file name in FileNameCode.
        /// </summary>
        public string ImgByteCode { get; set; }
        public string FileNameCode { get; set; }

        public string ImageUrlShare { get; set; }
        public string Price { get; set; }
        public string ManufacturerPartNo { get; set; }
        public string UOM { get; set; }
        public string SupplierID { get; set; }
        public string SupplierPartNo { get; set; }
        public string Isa_Catalog_Flag { get; set; }
        public string ISA_COMMENTS { get; set; }
        public string Kit_Components { get; set; }
        /// <summary>
        /// ISCoreCharge is the only bool in the class and defaults to false.
        /// </summary>
        public bool ISCoreCharge { get; set; }

    }
}
