/*
 * Describes the header of one order as a sqlite-net row with an auto-incremented SNo key. OrderNo,
 * employee and work order details are plain columns with no declared link to other tables. The
 * dates are non-nullable DateTime values, so an unset OrderDate or DueDate holds DateTime.MinValue
 * rather than NULL.
 */
using SQLite;
using System;

namespace NortaTro.Tables
{
    public class OrderDetailsTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }

        [Column("OrderNo")]
        public string OrderNo { get; set; }
        [Column("BusinessUnit")]
        public string BusinessUnit { get; set; }
        [Column("OrderEnteredBy")]
        public string OrderEnteredBy { get; set; }
        [Column("OrderDate")]
        public DateTime OrderDate { get; set; }
        [Column("PendingApprover")]
        public string PendingApprover { get; set; }
        [Column("ShipTo")]
        public string ShipTo { get; set; }
        [Column("CustomerReference")]
        public string CustomerReference { get; set; }
        [Column("WorkOrder")]
        public string WorkOrder { get; set; }
        [Column("WOPriority")]
        public string WOPriority { get; set; }
        [Column("MachineNo")]
        public string MachineNo { get; set; }
        [Column("NTE")]
        public string NTE { get; set; }
        [Column("IsPriority")]
        public bool IsPriority { get; set; }
        [Column("EmployeeID")]
        public string EmployeeID { get; set; }
        [Column("IsFavoriteOrder")]
        public bool IsFavoriteOrder { get; set; }

        [Column("DueDate")]
        public DateTime DueDate { get; set; }
        [Column("CustomerNotes")]
        public string CustomerNotes { get; set; }
        [Column("WOMake")]
        public string WOMake { get; set; }
        /// <summary>
        /// The column is named WOModl, not WOModel, so hand-written SQL must use the column name,
        /// and renaming the property leaves the stored column as it is.
        /// </summary>
        [Column("WOModl")]
        public string WOModel { get; set; }
        /// <summary>
        /// The column here is WOSerialNO, which differs from the property name in case.
        /// </summary>
        [Column("WOSerialNO")]
        public string WOSerialno { get; set; }

        /// <summary>
        /// Because double cannot hold null, these coordinates are 0 when never set.
        /// </summary>
        [Column("WO_Store_Lat")]
        public double WO_Store_Lat { get; set; }
        [Column("WO_Store_Lon")]
        public double WO_Store_Lon { get; set; }

        [Column("Wo_Country")]
        public string Wo_Country { get; set; }

        [Column("Wo_Category")]
        public string Wo_Category { get; set; }
        [Column("Shipto_Saved")]
        public string Shipto_Saved { get; set; }

        [Column("WO_Type")]
        public string WO_Type { get; set; }
    }
}
