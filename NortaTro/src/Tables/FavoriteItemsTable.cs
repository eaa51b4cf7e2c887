/*
 * Describes one favorite item as a sqlite-net row. Each public property becomes a column under the
 * name in its Column attribute, so renaming a property leaves the stored column name unchanged.
 * SNo is an auto-incremented integer key that SQLite assigns on insert, so new rows can leave it
 * at 0. Item, supplier and pricing details are copied in as flat values, with no declared link to
 * other tables.
 */
using NortaTro.BOs;
using SQLite;

namespace NortaTro.Tables
{
    public class FavoriteItemsTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }

        [Column("ItemID")]
        public string ItemID { get; set; }

        [Column("ItemCategory")]
        public string ItemCategory { get; set; }

        [Column("ItemDescription")]
        public string ItemDescription { get; set; }

        [Column("YourCategory")]
        public string YourCategory { get; set; }

        [Column("YourSubCategory")]
        public string YourSubCategory { get; set; }

        [Column("YourDescription")]
        public string YourDescription { get; set; }

        [Column("Manufacturer")]
        public string Manufacturer { get; set; }

        [Column("MFGPartNum")]
        public string MFGPartNum { get; set; }

        [Column("UOM")]
        public string UOM { get; set; }

        [Column("ImageUrl")]
        public string ImageUrl { get; set; }

       [Column("SUPPLIER_ID")]
        public string SUPPLIER_ID { get; set; }

        [Column("SUPPLIER_PART_NUM")]
        public string SUPPLIER_PART_NUM { get; set; }

        /// <summary>
        /// An enum column, so changing the members of LineItemType can change how rows already
        /// saved read back.
        /// </summary>
        [Column("ItemType")]
        public LineItemType ItemType { get; set; }

        /// <summary>
        /// BasePrice and MIN_ORD_QTY are non-nullable doubles, so an unset value is stored as 0
        /// rather than NULL.
        /// </summary>
        [Column("BasePrice")]
        public double BasePrice { get; set; }

        [Column("SAPArticleNumber")]
        public string SAPArticleNumber { get; set; }

        [Column("SUPPLIER_NAME")]
        public string SUPPLIER_NAME { get; set; }

        [Column("MIN_ORD_QTY")]
        public double MIN_ORD_QTY { get; set; }

        [Column("Isa_Catalog_Flag")]
        public string Isa_Catalog_Flag { get; set; }

        [Column("ISA_COMMENTS")]
        public string ISA_COMMENTS { get; set; }

        [Column("ISA_KIT_COMPONENTS")]
        public string ISA_KIT_COMPONENTS { get; set; }

        /// <summary>
        /// sqlite-net stores these bool columns as integers, 0 or 1.
        /// </summary>
        [Column("IS_KIT_ITEM")]
        public bool IS_KIT_ITEM { get; set; }

        [Column("DTIsCoreCharge")]
        public bool DTIsCoreCharge { get; set; }
    }
}
