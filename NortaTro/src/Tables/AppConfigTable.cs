using System;

namespace NortaTro.Tables
{
    /// <summary>
    /// The app's configuration row: the server's values from Mobile_GetConfigurations and the
    /// local cache state of the UOM list.
    /// </summary>
    public class AppConfigTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("AppVersion")]
        public string AppVersion { get; set; }

        [SQLite.Column("IsPRODDB")]
        public bool IsPRODDB { get; set; }

        [SQLite.Column("NonCatalogFilePath")]
        public string NonCatalogFilePath { get; set; }

        /// <summary>
        /// The identity provider's client ID and domain, encrypted as the server sends them.
        /// </summary>
        [SQLite.Column("Client_ID")]
        public string Client_ID { get; set; }

        [SQLite.Column("SSO_Domain")]
        public string SSO_Domain { get; set; }

        /// <summary>
        /// Days the downloaded UOM list stays valid after UOMDownloadDate.
        /// </summary>
        [SQLite.Column("CacheValidity")]
        public int CacheValidity { get; set; }

        [SQLite.Column("UOMDownloadDate")]
        public DateTime UOMDownloadDate { get; set; }
    }
}
