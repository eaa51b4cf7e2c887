/*
 * Maps a SQLite table of punchout merchants, each row holding a VendorName, LogoUrl,
 * RedirectionUrl, BU and VendorId under an auto-assigned SNo. The class has no access modifier, so
 * it is internal and usable only inside this assembly.
 */
using SQLite;


namespace NortaTro.Tables
{
     class PunchoutMerchantTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("VendorName")]
        public string VendorName { get; set; }

        [SQLite.Column("LogoUrl")]
        public string LogoUrl { get; set; }

        [SQLite.Column("RedirectionUrl")]
        public string RedirectionUrl { get; set; }

        [SQLite.Column("BU")]
        public string BU { get; set; }

        [SQLite.Column("VendorId")]
        public string VendorId { get; set; }

    }
}
