/*
 * Describes the shape of an item details response. ItemDetailsResponseBO groups separate lists of
 * prices, available quantities, item data, line item data, header details, catalog paths and
 * session update values, and the small classes here define the entries. Nearly every value is a
 * string, so prices, quantities and flags arrive as text that callers must parse. Any list that
 * was never assigned is null, not empty.
 */
using System.Collections.Generic;
using NortaTro.BOs;
using NortaTro.ViewModels;
namespace NortaTro.Models
{
    /// <summary>
    /// PRICE and QTY_ONHAND are strings, so a price such as "12.50" has to be parsed before any
    /// arithmetic, and empty text fails to parse.
    /// </summary>
    public class ItemPrice
    {
        public string INV_ITEM_ID { get; set; }
        public string PRICE { get; set; }
        public string QTY_ONHAND { get; set; }
        public string CURRENCY_CD { get; set; }
        public string FIRM_PRICE_FLG { get; set; }
        public string SOURCE_FLAG { get; set; }
    }

    public class QuantityAvailObj
    {
        public string QuantityAvail { get; set; }
    }

    public class ItemData
    {
        public string ItemAttributeId { get; set; }
        public string clientPartNumber { get; set; }
        public string brand { get; set; }
        public string description { get; set; }
        public string alternate_parts { get; set; }
        public string longdescriptionone { get; set; }
        public string clientDesc { get; set; }
        public string ExtndDesc { get; set; }
        public string customerPartnumber_CatalogZero { get; set; }
        public string manfPartnumber { get; set; }
        public string manufacturer { get; set; }
        public string customerPartnumber { get; set; }
        public string UOM { get; set; }
        public string ThumbnailImagefile { get; set; }
        public string UNSPSC { get; set; }
        public string CategoryID { get; set; }
        public string CategoryName { get; set; }

        public string customer_part_number_woprefix { get; set; }

        public string supplier_part_number { get; set; }

        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
        public string UNSPSCCategory { get; set; }

        public string supplierName { get; set; }
        public string SupplierPartAuxiliaryID { get; set; }
        public string notInCatalogPrice { get; set; }
        public string CatlgOrNotCatlog { get; set; }
        /// <summary>
        /// Typed object, unlike the values around it, so it accepts any assigned value, and readers
        /// must check its runtime type before treating it as a number.
        /// </summary>
        public object actual_qty { get; set; }
        public string qty_on_hand { get; set; }
        public string alt_part_number { get; set; }
        public string alsoFits { get; set; }
        public string Equivalent_Part_Number_Lookback { get; set; }
        public string Equvialent_partno { get; set; }
        public string qty { get; set; }
        public string shipping_specs { get; set; }
        public string ships_within { get; set; }
        public string vendor_id { get; set; }
        public string package_qty { get; set; }
        /// <summary>
        /// The only double here: if never assigned it reads 0, which cannot be told apart from an
        /// explicit zero minimum.
        /// </summary>
        public double min_order_qty { get; set; }
        public string mfg_part_std { get; set; }
        public string mfg_part_edesc { get; set; }
        public string CORE_CHARGE { get; set; }
        public string variable_pricing { get; set; }
        public string form { get; set; }
        public string SpecificationsLink { get; set; }
        public string DatasheetLink { get; set; }
        public string InstallationLink { get; set; }
        public string MSDSLink { get; set; }
        public string PartsDiagramLink { get; set; }
        public string CADDrawingLink { get; set; }
        /// <summary>
        /// A single string rather than a list, so any separate image names must be split out of it
        /// by the reader.
        /// </summary>
        public string ThumbImageList { get; set; }

        /// <summary>
        /// Defaults to false; kit_Items and kit_comp are plain strings, and nothing here ties them
        /// to IsKit.
        /// </summary>
        public bool IsKit { get; set; }
        public string kit_Items { get; set; }
        public string kit_comp { get; set; }

    }

    public class HeaderDetail
    {
        public string IM_MODIFIER { get; set; }
        public string IM_NOUN { get; set; }
        public string CATEGORY_ID { get; set; }
        public string INV_ITEM_GROUP { get; set; }
        public string INV_ITEM_TYPE { get; set; }
    }

    public class ItemCatalogPathClass
    {
        public string ItemCatalogPath { get; set; }
    }

    public class DtCM
    {
        public string CategoryID { get; set; }
        public string CategoryName { get; set; }
        public string UNSPSCCategory { get; set; }
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
        public string CatlgOrNotCatlg { get; set; }
    }

    public class UpdateSession
    {
        public string UnilogSearch { get; set; }
        /// <summary>
        /// dtCM is a string, not a DtCM object, so the reader must turn it into DtCM fields.
        /// </summary>
        public string dtCM { get; set; }
        public string Cosigned { get; set; }
    }

    public class ItemDetailsResponseBO
    {
        #region Get Set Methods
        /// <summary>
        /// The property and its element type share the name ItemPrice, which C# allows; the
        /// compiler chooses the type or the property from context.
        /// </summary>
        public IList<ItemPrice> ItemPrice { get; set; }

        public IList<QuantityAvailObj> QuantityAvail { get; set; }

        public IList<ItemData> ItemData { get; set; }

        public IList<LineItemData> LineItemData { get; set; }

        public IList<HeaderDetail> HeaderDetails { get; set; }

        /// <summary>
        /// Holds ItemCatalogPathClass wrappers, each carrying one path string, rather than bare
        /// strings.
        /// </summary>
        public IList<ItemCatalogPathClass> ItemCatalogPath { get; set; }

        public IList<UpdateSession> Update_Session { get; set; }
        #endregion


    }
}
