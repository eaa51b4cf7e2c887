/*
 * Keeps the app's local data in one encrypted SQLite database, through a single static sqlite-net
 * connection that the constructor opens once with a key read from secure storage. Most methods
 * follow one pattern: TableExists queries sqlite_master, the table is created when missing, the
 * read or write goes through sqlite-net, and any exception is logged through ExceptionHandling
 * instead of being rethrown. Reference lists such as machine numbers, types, ship-to sites and
 * employees are replaced wholesale, by dropping or clearing the table and then bulk inserting. The
 * cart is an OrderDetailsTable header row plus OrderLineItemsTable rows, and InsertItemToCart
 * merges a repeated item into the quantity of its existing line. WipeUserRecords drops user tables
 * and can delete the database file, after which a new instance reopens it through App.Database.
 */
using constants = GARDETRA.Jalvavia.API.constants;
using GARDETRA.Jalvavia.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Tables;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Instances hold no state of their own: every instance works on the static connection below,
    /// so App.Database and a new SQLiteDataAccess() read and write the same data.
    /// </summary>
    public class SQLiteDataAccess
    {
        /// <summary>
        /// Re-read from secure storage on each construction. When it is null or whitespace no
        /// connection is opened, and database keeps whatever value it already had.
        /// </summary>
        static string DBKey;
        /// <summary>
        /// Shared by all instances and opened at most once until WipeUserRecords disposes it and
        /// sets it to null. Methods that use it while it is null throw; most of them catch the
        /// error and log it.
        /// </summary>
        public static SQLite.SQLiteConnection database;
        public SQLiteDataAccess()
        {
            try
            {
                // Blocks the calling thread until the asynchronous secure-storage read completes,
                // because a constructor cannot await.
                DBKey = SecureStorage.GetAsync("DBKey").Result;
                // Opening only when no connection exists lets later instances reuse the open
                // connection instead of creating another handle on the same file.
                if (database == null && !string.IsNullOrWhiteSpace(DBKey))
                {
                    // The key is passed as the encryption key of the connection string. Create
                    // makes the file on first use. FullMutex serializes use of the one connection
                    // across threads. The third argument stores DateTime values as ticks, and
                    // TimeSpans are stored as ticks as well.
                    database = new SQLite.SQLiteConnection(new SQLite.SQLiteConnectionString(APPConstants.DatabasePath, SQLite.SQLiteOpenFlags.SharedCache | SQLite.SQLiteOpenFlags.Create | SQLite.SQLiteOpenFlags.ReadWrite | SQLite.SQLiteOpenFlags.FullMutex | SQLite.SQLiteOpenFlags.ProtectionComplete, true, DBKey, dateTimeStringFormat: "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff", storeTimeSpanAsTicks: true));
                }

                // A new connection has no table mappings until a table is touched through it, so
                // write-ahead logging is switched on only once, right after the connection is
                // opened.
                if (database != null && database?.TableMappings.Count() == 0)
                {
                    database.EnableWriteAheadLogging();
                }
            }
            catch (Exception ex)
            {
                // The constructor does not rethrow. A failed open leaves database as it was, often
                // null, and only logs the error.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #region Common Functions

        /// <summary>
        /// Returns true only when sqlite_master holds exactly one table with T's mapped name. Zero
        /// rows gives false, and the duplicate case throws into its own catch, so it also gives
        /// false after logging. The parameter is the connection to query; a null connection also
        /// ends in the catch and returns false.
        /// </summary>
        public bool TableExists<T>(SQLite.SQLiteConnection Databasepath)
        {
            try
            {
                // The mapped name is the table name that sqlite-net uses for T, taken from its
                // Table attribute when one is present and otherwise from the class name.
                string tableName = new SQLite.TableMapping(typeof(T)).TableName;
                // The rows are mapped onto T's mapping but only their count is used; the name is
                // compared literally and is case-sensitive in this query.
                var tableInfo = Databasepath.Query(new SQLite.TableMapping(typeof(T)), "SELECT * FROM sqlite_master where type='table' AND name='" + tableName + "'");
                if (tableInfo.Count == 0)
                    return false;
                if (tableInfo.Count == 1)
                    return true;
                // Thrown inside the try on purpose, so the duplicate case is logged and reported
                // as false instead of reaching the caller.
                throw new Exception("More than one table by the name of " + tableName + " exists in the database.");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return false;
            }
        }

        #endregion Common Functions

        #region User Profile Functions

        /// <summary>
        /// Adds a profile row without removing earlier ones. GetCurrentUserDetails reads only the
        /// first row the table returns, so a second insert does not change which profile the app
        /// sees.
        /// </summary>
        public void InsertUserDetails(UserProfileTable userProfile)
        {
            try
            {
                if (!TableExists<UserProfileTable>(database))
                    database.CreateTable<UserProfileTable>();
                database.Insert(userProfile);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion User Profile Functions

        #region Shared Services

        /// <summary>
        /// Full refresh: the table is dropped and recreated before the new rows go in, so the
        /// stored list always equals the last list passed. A null list throws at Count after the
        /// drop, which leaves an empty table and a log entry.
        /// </summary>
        public void InsertMachineNOs(List<MachineNosTable> MachineNos)
        {
            try
            {
                // Dropping, rather than deleting rows, also rebuilds the table from the current
                // MachineNosTable class on the next CreateTable.
                DeleteTable<MachineNosTable>();
                if (!TableExists<MachineNosTable>(database))
                    database.CreateTable<MachineNosTable>();
                // The true argument runs every insert in one transaction, so a row that fails
                // rolls back the whole batch. An empty list leaves the new table empty.
                if (MachineNos.Count > 0)
                    database.InsertAll(MachineNos, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Clears existing rows instead of dropping the table, so the stored schema is kept. An
        /// empty list leaves the table empty, and a null list throws after the rows are already
        /// deleted.
        /// </summary>
        public void InsertAlternateApprovor(List<AlternateApprovorTable> AlternateApprovorlist)
        {
            try
            {
                if (!TableExists<AlternateApprovorTable>(database))
                    database.CreateTable<AlternateApprovorTable>();
                else
                    database.DeleteAll<AlternateApprovorTable>();
                database.InsertAll(AlternateApprovorlist, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Has no existence check: when the table is missing the query throws, and the empty list
        /// created first is returned after logging.
        /// </summary>
        public List<AlternateApprovorTable> GetAlternateApprovortable()
        {
            var alternateApprovorlist = new List<AlternateApprovorTable>();
            try
            {
                alternateApprovorlist = database.Table<AlternateApprovorTable>().ToList();
                return alternateApprovorlist;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return alternateApprovorlist;
            }
        }

        /// <summary>
        /// Same replace pattern as InsertAlternateApprovor: create the table when missing,
        /// otherwise delete every row, then insert the new list in one transaction.
        /// </summary>
        public void InsertExistApprovor(List<ExistApprovorTbl> existReqApprovers)
        {
            try
            {
                if (!TableExists<ExistApprovorTbl>(database))
                    database.CreateTable<ExistApprovorTbl>();
                else
                    database.DeleteAll<ExistApprovorTbl>();
                database.InsertAll(existReqApprovers, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Creates the table on first read, so callers get an empty list instead of an error before
        /// any approver has been stored.
        /// </summary>
        public List<ExistApprovorTbl> GetExistApprovor()
        {
            var existApprovortable = new List<ExistApprovorTbl>();
            try
            {
                if (!TableExists<ExistApprovorTbl>(database))
                    database.CreateTable<ExistApprovorTbl>();
                existApprovortable = database.Table<ExistApprovorTbl>().ToList();
                return existApprovortable;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return existApprovortable;
            }
        }

        /// <summary>
        /// Full refresh of the type list by drop, recreate and insert. The Count check means an
        /// empty list only leaves an empty table behind.
        /// </summary>
        public void InsertTypes(List<TypeTable> typeTables)
        {
            try
            {
                DeleteTable<TypeTable>();
                if (!TableExists<TypeTable>(database))
                    database.CreateTable<TypeTable>();
                if (typeTables.Count > 0)
                    database.InsertAll(typeTables, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Builds an EmpId to FirstName map. The existence check sits outside the try, so a null
        /// connection makes CreateTable throw straight to the caller.
        /// </summary>
        public Dictionary<string, string> GetEmployeeRecords()
        {
            if (!TableExists<EmployeesTable>(database))
                database.CreateTable<EmployeesTable>();
            Dictionary<string, string> Employees = new Dictionary<string, string>();
            try
            {
                // ToDictionary throws on a duplicate or null EmpId; the catch then returns the
                // empty dictionary created above, not a partial one. Two rows with EmpId E1
                // therefore give zero entries.
                Employees = database.Table<EmployeesTable>().ToList().ToDictionary(x => x.EmpId, x => x.FirstName);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

            return Employees;
        }

        /// <summary>
        /// Keys are the SNo numbers turned into strings, so row SNo 7 becomes key "7" mapped to its
        /// MachineNos text.
        /// </summary>
        public Dictionary<string, string> GetMachineNoRecords()
        {
            Dictionary<string, string> Machines = new Dictionary<string, string>();
            try
            {
                if (!TableExists<MachineNosTable>(database))
                    database.CreateTable<MachineNosTable>();
                // Key collisions cannot come from duplicate text values here, only from duplicate
                // SNo values; a collision throws and the empty dictionary is returned.
                Machines = database.Table<MachineNosTable>().ToList().ToDictionary(x => x.SNo.ToString(), x => x.MachineNos);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return Machines;
        }

        /// <summary>
        /// Deletes cart lines that match the item, with the comparisons translated to lower() in
        /// SQL so letter case does not matter. Every field compared on item must be non-null,
        /// otherwise building the query throws and nothing is deleted.
        /// </summary>
        public void RemoveCartItem(OrderLineItemBO item)
        {
            try
            {

                // Non-catalog lines have no item id to key on, so they are matched by part number,
                // manufacturer name and description.
                if (item.ItemType == LineItemType.NonCatItem)
                {
                    database.Table<OrderLineItemsTable>().Delete(x => x.MfgPartNo.ToLower().Equals(item.MfgPartNo.ToLower()) && x.MfgName.ToLower() == item.MfgName.ToLower() && x.ItemDesc.ToLower() == item.ItemDesc.ToLower());
                }
                else
                {
                    // Other lines are matched by item id and part number, case-insensitively, plus
                    // an exact supplier id. Their stored interactive-diagram entry is removed as
                    // well.
                    database.Table<OrderLineItemsTable>().Delete(x => x.ItemID.ToLower() == item.ItemID.ToLower() && x.MfgPartNo.ToLower() == item.MfgPartNo.ToLower()&& x.SupplierID == item.SupplierID);
                    DeleteInteractiveDiagramitem(item.MfgPartNo, item.MfgName);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Finds the first non-catalog cart line by part number, manufacturer and the current
        /// description, then rewrites that description. Because the description is part of the
        /// match key, later lookups of the line must use NewDesc.
        /// </summary>
        public void UpdateNonCatItemDesc(OrderLineItemBO item, string NewDesc)
        {
            try
            {
                if (!TableExists<OrderLineItemsTable>(database))
                    database.CreateTable<OrderLineItemsTable>();
                OrderLineItemsTable line = database.Table<OrderLineItemsTable>().FirstOrDefault(x => x.MfgPartNo.ToLower().Equals(item.MfgPartNo.ToLower()) && x.MfgName.ToLower() == item.MfgName.ToLower() && x.ItemDesc.ToLower() == item.ItemDesc.ToLower());
                if (line != null)
                {
                    line.ItemDesc = NewDesc;
                    // Update writes the whole row back by its primary key, so the row read above
                    // must not be replaced by another instance in between.
                    database.Update(line);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns the first profile row, or null when there is none. An error also returns null
        /// and, unlike most methods here, is not logged.
        /// </summary>
        public UserProfileTable GetCurrentUserDetails()
        {
            try
            {
                if (!TableExists<UserProfileTable>(database))
                    database.CreateTable<UserProfileTable>();

                return database.Table<UserProfileTable>().FirstOrDefault();
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Full refresh of punch-out merchants; WipeUserRecords later reads this table to find
        /// preference keys to remove.
        /// </summary>
        internal void InsertorUpdatePunchoutURL(List<PunchoutMerchantTable> vendor)
        {
            try
            {
                DeleteTable<PunchoutMerchantTable>();
                if (!TableExists<PunchoutMerchantTable>(database))
                    database.CreateTable<PunchoutMerchantTable>();
                if (vendor.Count > 0)
                    database.InsertAll(vendor, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Turns each employee row into an id plus a display name. With no try block, a database
        /// error reaches the caller.
        /// </summary>
        public List<EmployeeDetailsBO> GetAllUserDeatils()
        {
            if (!TableExists<EmployeesTable>(database))
                database.CreateTable<EmployeesTable>();
            var employees = database.Table<EmployeesTable>().ToList();
            List<EmployeeDetailsBO> listobj = new List<EmployeeDetailsBO>();
            foreach (EmployeesTable employee in employees)
            {
                // FullName joins the first name and email with " - ", so first name A and email B
                // give "A - B"; a null part becomes an empty string in the concatenation.
                listobj.Add(new EmployeeDetailsBO()
                {
                    EmployeeID = employee.EmpId,
                    FullName = employee.FirstName + " - " + employee.Email,
                });
            }
            return listobj;
        }

        /// <summary>
        /// Full refresh with no Count check; an empty list still drops the table and leaves it
        /// empty.
        /// </summary>
        public void insertEmployeeDetails(List<EmployeesTable> employeesTable)
        {
            try
            {
                DeleteTable<EmployeesTable>();
                if (!TableExists<EmployeesTable>(database))
                    database.CreateTable<EmployeesTable>();
                database.InsertAll(employeesTable, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Drop, recreate and insert, so only the notes from the latest call remain.
        /// </summary>
        public void InsertReleaseNotes(List<VersionTable> releaseNotes)
        {
            try
            {
                DeleteTable<VersionTable>();
                if (!TableExists<VersionTable>(database))
                    database.CreateTable<VersionTable>();
                database.InsertAll(releaseNotes, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Ends with no VersionTable table at all, because the table is dropped right after the
        /// existence check. The next GetCurrentReleaseNotes recreates it empty.
        /// </summary>
        public void DeleteReleaseNotes()
        {
            try
            {
                if (!TableExists<VersionTable>(database))
                    database.CreateTable<VersionTable>();
                DeleteTable<VersionTable>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns every stored note, or the empty list created first when the read fails.
        /// </summary>
        public List<VersionTable> GetCurrentReleaseNotes()
        {
            List<VersionTable> Notes = new List<VersionTable>();
            try
            {
                if (!TableExists<VersionTable>(database))
                    database.CreateTable<VersionTable>();
                Notes = database.Table<VersionTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return Notes;
        }

        /// <summary>
        /// Unlike GetAllUserDeatils, this does not create the table: it returns null both when the
        /// table is missing and on error, so callers must check for null.
        /// </summary>
        public List<EmployeesTable> FetchEmployeeRegionalDetails()
        {
            try
            {
                if (TableExists<EmployeesTable>(database))
                    return database.Table<EmployeesTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

            return null;
        }

        /// <summary>
        /// Full refresh of ship-to sites by drop, recreate and insert. GetShipToRecords and
        /// GetShiptoTable read what this stores.
        /// </summary>
        internal void InsertShiptoDetails(List<ShipToTable> shipToTables)
        {
            try
            {
                DeleteTable<ShipToTable>();
                if (!TableExists<ShipToTable>(database))
                    database.CreateTable<ShipToTable>();
                database.InsertAll(shipToTables, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Update matches on the primary key. A profile that was never inserted changes no row and
        /// raises no error here.
        /// </summary>
        public void UpdateUserDetails(UserProfileTable userProfile)
        {
            try
            {
                if (!TableExists<UserProfileTable>(database))
                    database.CreateTable<UserProfileTable>();
                database.Update(userProfile);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Maps order_type to Order_desc. A duplicate or null order_type makes ToDictionary throw,
        /// and the empty dictionary is returned.
        /// </summary>
        public Dictionary<string, string> GetTypeRecords()
        {
            Dictionary<string, string> Types = new Dictionary<string, string>();
            try
            {
                if (!TableExists<TypeTable>(database))
                    database.CreateTable<TypeTable>();
                Types = database.Table<TypeTable>().ToList().ToDictionary(x => x.order_type, x => x.Order_desc);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return Types;
        }

        /// <summary>
        /// Appends rows without clearing the table, so calling it twice with the same list stores
        /// each preference twice.
        /// </summary>
        public void InsertCategoryPreference(List<CategoryPreferenceTable> categoryPreference)
        {
            try
            {
                if (!TableExists<CategoryPreferenceTable>(database))
                    database.CreateTable<CategoryPreferenceTable>();
                database.InsertAll(categoryPreference, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Creates the table on first read so callers get an empty list instead of an error.
        /// </summary>
        public List<ShipToTable> GetShiptoTable()
        {
            List<ShipToTable> ShipToTable = new List<ShipToTable>();
            try
            {
                if (!TableExists<ShipToTable>(database))
                    database.CreateTable<ShipToTable>();

                ShipToTable = database.Table<ShipToTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return ShipToTable;
        }

        /// <summary>
        /// Returns all stored store rows, or an empty list when the table is new or the read fails.
        /// </summary>
        public List<BentonvilleStoreListTable> GetBentanvilleStores()
        {
            var bentonvilleStoreLists = new List<BentonvilleStoreListTable>();
            try
            {
                if (!TableExists<BentonvilleStoreListTable>(database))
                    database.CreateTable<BentonvilleStoreListTable>();

                bentonvilleStoreLists = database.Table<BentonvilleStoreListTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return bentonvilleStoreLists;
        }

        /// <summary>
        /// Replaces the stored store list in one pass: the table is created when missing and
        /// cleared otherwise, then the new rows are inserted in one transaction.
        /// </summary>
        public void InsertOrUpdateBentonStores(List<BentonvilleStoreListTable> bentonvilleStoreLists)
        {
            var BentonvilleStoreListLocal = new List<ShipToTable>();
            try
            {
                if (!TableExists<BentonvilleStoreListTable>(database))
                    database.CreateTable<BentonvilleStoreListTable>();
                // ToList returns a list even for an empty table, so this condition holds and the
                // rows are cleared on every call that reaches it.
                if (database.Table<BentonvilleStoreListTable>().ToList() != null)
                {
                    database.DeleteAll<BentonvilleStoreListTable>();
                }
                database.InsertAll(bentonvilleStoreLists, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Maps CUSTID to LOCNAME. A non-blank WO_Country keeps only rows whose COUNTRY equals it
        /// exactly. There is no existence check, so a missing table, like a duplicate CUSTID,
        /// yields the empty dictionary.
        /// </summary>
        public Dictionary<string, string> GetShipToRecords(string WO_Country = "")
        {
            Dictionary<string, string> Types = new Dictionary<string, string>();
            try
            {
                if (string.IsNullOrWhiteSpace(WO_Country))
                    Types = database.Table<ShipToTable>().ToList().ToDictionary(x => x.CUSTID, x => x.LOCNAME);
                else
                    Types = database.Table<ShipToTable>().Where(shipto => shipto.COUNTRY == WO_Country).ToList().ToDictionary(x => x.CUSTID, x => x.LOCNAME);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return Types;
        }

        /// <summary>
        /// Removes user data in a fixed order. First it captures what is needed from tables about
        /// to be dropped, then drops them, then resets two cache fields of the config row. When
        /// shouldremoveuser is set it also rewrites secure storage and can delete and reopen the
        /// database file.
        /// </summary>
        public void WipeUserRecords(bool shouldremoveuser, bool shouldRemoveTokenfromServer, bool authuser = false, bool ShouldDeleteSC = true)
        {
            try
            {
                bool HasEnrolledForBioAuth = false;
                // Read before UserDictionaryTable is dropped below; afterwards the flag survives
                // only as the preference set near the end. Only the exact value "Yes" counts as
                // enrolled.
                HasEnrolledForBioAuth = App.Database.GetUserDictionary("IsBiometricAuthEnrolled")?.Value == "Yes" ? true : false;
                // Goes through App.Database, which works on the same static connection. The
                // merchant list must be read before PunchoutMerchantTable is dropped.
                var punchOutUrlofAlluser = App.Database.GetPunchoutURL();
                if (punchOutUrlofAlluser.Count > 0)
                {
                    foreach (var obj in punchOutUrlofAlluser)
                    {
                        // Each merchant's LogoUrl is used as a Preferences key, so these entries
                        // would outlive the wipe without this loop.
                        Preferences.Remove(obj.LogoUrl);
                    }
                }

                // Dropping removes the rows together with the table. The getters here create each
                // table again, empty, on their next call.
                DeleteTable<CategoryPreferenceTable>();
                DeleteTable<EmployeesTable>();
                DeleteTable<FavoriteItemsTable>();
                DeleteTable<FavoritePagesTable>();
                DeleteTable<FilterPreferencesTable>();
                DeleteTable<NotificationTable>();
                DeleteTable<NotificationCountTable>();
                DeleteTable<PunchoutMerchantTable>();
                DeleteTable<UOMTable>();
                DeleteTable<UOMInfoVisibility>();
                DeleteTable<MachineNosTable>();
                DeleteTable<ShipToTable>();
                DeleteTable<ManufacturerTable>();
                DeleteTable<SupplierTable>();
                DeleteTable<BOMTable>();
                DeleteTable<UserDictionaryTable>();
                DeleteTable<VendorAddressTable>();
                DeleteTable<OrderDetailsTable>();
                DeleteTable<InteractiveDiagramItemsTable>();
                DeleteTable<ItemWithoutFormTable>();
                DeleteTable<OrderLineItemsTable>();
                // DeleteTable already skips a missing table, so this check does not change the
                // outcome.
                if (TableExists<AssetDetailsTable>(database))
                    DeleteTable<AssetDetailsTable>();
                // The config row survives the wipe; only its cache validity and UOM download date
                // are reset, to 0 and DateTime.MinValue.
                var appConfig = GetAppConfigTable();
                if (appConfig != null)
                {
                    appConfig.CacheValidity = 0;
                    appConfig.UOMDownloadDate = DateTime.MinValue;
                    database.Update(appConfig);
                }
                // Everything below runs only when the user is being removed, not only their cached
                // data. UpdateSchema calls this with false, so its path stops above.
                if (shouldremoveuser)
                {
                    // DeleteFirebaseToken is async void, so this call returns at its first await
                    // and the rest of this method does not wait for the server call.
                    DeleteFirebaseToken(shouldRemoveTokenfromServer);
                    DeleteTable<UserProfileTable>();
                    // These start empty. Any value not read below, or not stored, is written back as an
                    // empty string.
                    string FCMToken = "";
                    string UserID = "";
                    string Email = "";
                    string Something = "";
                    string AuthId = "";

                    // The secure-storage awaits run on a pool thread with no captured UI context,
                    // so blocking on myTask below does not depend on the blocked thread.
                    var myTask = Task.Run(async () =>
                    {
                        // SecureStorage.SetAsync rejects a null value, so every read here is
                        // turned into a non-null string before it is written back.
                        FCMToken = await SecureStorage.GetAsync("firebase_token") ?? "";
                        // When authuser is true the stored UserID is not read, and the SetAsync
                        // below writes it back as an empty string, which clears it.
                        if (!authuser)
                            UserID = await SecureStorage.GetAsync("UserID") ?? "";
                        Email = await SecureStorage.GetAsync("Email") ?? "";
                        Something = await SecureStorage.GetAsync("Something") ?? "";
                        AuthId = await SecureStorage.GetAsync("auth0identitytoken");
                        // A missing or blank identity token is written back as a single space, not
                        // as an empty string.
                        AuthId = !string.IsNullOrWhiteSpace(AuthId) ? AuthId : " ";
                        await SecureStorage.SetAsync("UserID", UserID);
                        await SecureStorage.SetAsync("Email", Email);
                        await SecureStorage.SetAsync("Something", Something);
                        await SecureStorage.SetAsync("auth0identitytoken", AuthId);
                        await SecureStorage.SetAsync("firebase_token", FCMToken);
                        // Keeps the biometric enrollment state captured at the start as a
                        // preference, because its dictionary row has already been dropped.
                        Preferences.Set("IsBiometricAuthEnrolled", HasEnrolledForBioAuth);
                    });
                    // Waiting on a single task works like waiting on myTask itself. GetResult
                    // rethrows the original exception rather than an AggregateException, and the
                    // catch below logs it.
                    Task.WhenAll(myTask).GetAwaiter().GetResult();
                    if (ShouldDeleteSC)
                    {
                        // The connection must be disposed before the file is deleted. It is
                        // nulled so the next SQLiteDataAccess constructor opens a new database,
                        // which App.Database holds for the pages still alive.
                        database.Dispose();
                        if (File.Exists(APPConstants.DatabasePath))
                            File.Delete(APPConstants.DatabasePath);
                        database = null;
                        // The new instance reads the key again. If the key is still stored, it
                        // opens a fresh, empty database file; if not, database stays null.
                        App.Database = new SQLiteDataAccess();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Asks the server to delete the stored push token only when shouldRemoveFromServer is true
        /// and a token exists. The local token is left in place, and WipeUserRecords writes it back
        /// itself.
        /// </summary>
        async void DeleteFirebaseToken(bool shouldRemoveFromServer = true)
        {
            try
            {
                var token = await SecureStorage.GetAsync("firebase_token");

                if (shouldRemoveFromServer && !string.IsNullOrWhiteSpace(token))
                {
                    // Sends the token to the Token_Delete method of the Mobile module. An error is
                    // logged here because nothing awaits this method.
                    await APIHelper.CallAPIAsync(constants.moduleNames.Mobile, constants.methodNames.Token_Delete, token, APIType.GARDETRAMobile, true);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Drops the whole table, schema included, and does nothing when it does not exist. Getters
        /// that create missing tables bring it back empty.
        /// </summary>
        public void DeleteTable<T>()
        {
            try
            {
                if (TableExists<T>(database))
                    database.DropTable<T>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns an empty list right after creating a missing table and reads the rows only when
        /// the table already existed.
        /// </summary>
        public List<CategoryPreferenceTable> GetPreference()
        {
            List<CategoryPreferenceTable> categoryPreferences = new List<CategoryPreferenceTable>();
            try
            {
                if (!TableExists<CategoryPreferenceTable>(database))
                    database.CreateTable<CategoryPreferenceTable>();
                else
                    categoryPreferences = database.Table<CategoryPreferenceTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return categoryPreferences;
        }

        /// <summary>
        /// The IsSelected filter runs in SQL; a new table yields an empty list, and an error falls
        /// through to the empty list after the catch.
        /// </summary>
        public List<CategoryPreferenceTable> GetSelectedCategoryList()
        {
            try
            {
                if (!TableExists<CategoryPreferenceTable>(database))
                    database.CreateTable<CategoryPreferenceTable>();
                return database.Table<CategoryPreferenceTable>().Where(category => category.IsSelected == true).ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return new List<CategoryPreferenceTable>();
        }

        /// <summary>
        /// Drops the cart line tables and, unless RemoveHeadertable is false, the order header too.
        /// Keeping the header keeps the work order and ship-to data stored on it. Subscribers to
        /// UpdateCartCount from a string sender are then told to refresh the count.
        /// </summary>
        public void ClearShoppingCart(bool RemoveHeadertable=true)
        {
            try
            {
                if (RemoveHeadertable)
                {
                    DeleteTable<OrderDetailsTable>();
                }
                DeleteTable<OrderLineItemsTable>();
                DeleteTable<InteractiveDiagramItemsTable>();
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Creating the table just before dropping it still ends with no OrderDetailsTable table;
        /// GetOrderHeader recreates it empty.
        /// </summary>
        public void clearOrderHeaderTable()
        {
            try
            {
                if (!TableExists<OrderDetailsTable>(database))
                    database.CreateTable<OrderDetailsTable>();
                DeleteTable<OrderDetailsTable>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns every stored category preference, selected or not, and creates the table first
        /// when missing.
        /// </summary>
        public List<CategoryPreferenceTable> GetAllCategories()
        {
            List<CategoryPreferenceTable> categoryPreferences = new List<CategoryPreferenceTable>();
            try
            {
                if (!TableExists<CategoryPreferenceTable>(database))
                    database.CreateTable<CategoryPreferenceTable>();
                categoryPreferences = database.Table<CategoryPreferenceTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return categoryPreferences;
        }

        /// <summary>
        /// Updates by primary key, so the object must come from a read of this table.
        /// </summary>
        public void UpdatePreference(CategoryPreferenceTable categoryPreference)
        {
            try
            {
                if (!TableExists<CategoryPreferenceTable>(database))
                    database.CreateTable<CategoryPreferenceTable>();
                database.Update(categoryPreference);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Matches all four fields without regard to letter case, using lower() in SQL. A null
        /// argument throws while the query is built, and the method returns false after logging.
        /// </summary>
        public bool IsFavItem(string MFG, string MFGPartNum,string SupplierId,string ItemID)
        {
            try
            {
                if (!TableExists<FavoriteItemsTable>(database))
                    database.CreateTable<FavoriteItemsTable>();
                if (database.Table<FavoriteItemsTable>().Where(item => item.Manufacturer.ToLower() == MFG.ToLower() && item.MFGPartNum.ToLower() == MFGPartNum.ToLower() && item.SUPPLIER_ID.ToLower() == SupplierId.ToLower() && item.ItemID.ToLower() == ItemID.ToLower()).FirstOrDefault() != null)
                    return true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

            return false;
        }

        /// <summary>
        /// Unlike the overload above, this compares exactly, so stored manufacturer "ABC" does not
        /// match "abc". Item id is not part of the match.
        /// </summary>
        public bool IsFavItem(string MFGPartNum, string SupplierId, string Manufacturer)
        {
            try
            {
                if (!TableExists<FavoriteItemsTable>(database))
                    database.CreateTable<FavoriteItemsTable>();
                if (database.Table<FavoriteItemsTable>().Where(item => item.MFGPartNum == MFGPartNum && item.SUPPLIER_ID == SupplierId && item.Manufacturer == Manufacturer).FirstOrDefault() != null)
                    return true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

            return false;
        }

        /// <summary>
        /// Returns null on error rather than an empty list; GetFavoriteItemCategory and
        /// GetFavoriteItemSubCategory depend on this result.
        /// </summary>
        public List<FavoriteItemsTable> GetFavoriteItems()
        {
            try
            {
                if (!TableExists<FavoriteItemsTable>(database))
                    database.CreateTable<FavoriteItemsTable>();

                return database.Table<FavoriteItemsTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }
        /// <summary>
        /// Loads every favourite and filters in memory, case-insensitively. A stored row with a
        /// null value in any compared field throws, and an empty list is returned.
        /// </summary>
        public List<FavoriteItemsTable> GetFavoriteItems(string MFG, string MFGPartNumber,string SupplierID,string ItemID)
        {
            try
            {
                if (!TableExists<FavoriteItemsTable>(database))
                    database.CreateTable<FavoriteItemsTable>();

                return database.Table<FavoriteItemsTable>().ToList().Where(x=>x.Manufacturer.ToLower()== MFG.ToLower() && x.MFGPartNum.ToLower() == MFGPartNumber.ToLower() && x.SUPPLIER_ID.ToLower()==SupplierID.ToLower() && x.ItemID.ToLower()== ItemID.ToLower()).ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return new List<FavoriteItemsTable>();
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on part number and manufacturer only, filtered in memory
        /// after loading all rows.
        /// </summary>
        public List<FavoriteItemsTable> GetFavoriteItems(string MFGPartNum, string Manufacturer)
        {
            try
            {
                if (!TableExists<FavoriteItemsTable>(database))
                    database.CreateTable<FavoriteItemsTable>();

                return database.Table<FavoriteItemsTable>().ToList().Where(x => x.MFGPartNum == MFGPartNum && x.Manufacturer == Manufacturer).ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return new List<FavoriteItemsTable>();
            }
        }

        /// <summary>
        /// Asset details are kept as a single row in practice: the first row is returned, or null
        /// when the table is empty or the read fails.
        /// </summary>
        public AssetDetailsTable GetAssetDetails()
        {
            try
            {
                if (!TableExists<AssetDetailsTable>(database))
                    database.CreateTable<AssetDetailsTable>();

                return database.Table<AssetDetailsTable>().FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Plain insert; GetAssetDetails later reads only the first row, so inserting again does
        /// not replace what it returns.
        /// </summary>
        public void InsertAssetDetails(AssetDetailsTable assetDetails)
        {
            try
            {
                if (!TableExists<AssetDetailsTable>(database))
                    database.CreateTable<AssetDetailsTable>();
                database.Insert(assetDetails);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Update by primary key, so assetDetails should be the row returned by GetAssetDetails.
        /// </summary>
        public void UpdaeAssetDetails(AssetDetailsTable assetDetails)
        {
            try
            {
                if (!TableExists<AssetDetailsTable>(database))
                    database.CreateTable<AssetDetailsTable>();
                database.Update(assetDetails);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Deletes by primary key and skips a null argument instead of throwing.
        /// </summary>
        public void DeleteAssertDetails(AssetDetailsTable assetDetails)
        {
            try
            {
                if (!TableExists<AssetDetailsTable>(database))
                    database.CreateTable<AssetDetailsTable>();

                if (assetDetails != null)
                    database.Delete(assetDetails);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// GroupBy keys give each category once, which OrderBy then sorts: favourites in Tools,
        /// Filters and Tools give ["Filters", "Tools"]. A null category appears as its own entry.
        /// When GetFavoriteItems returns null, the GroupBy throws and null is returned.
        /// </summary>
        public List<string> GetFavoriteItemCategory()
        {
            try
            {
                return new List<string>(GetFavoriteItems().GroupBy(x => x.YourCategory).Select(y => y.Key).ToList().OrderBy(s => s));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Same distinct-and-sorted result as above, but for the subcategory field across all
        /// favourites.
        /// </summary>
        public List<string> GetFavoriteItemSubCategory()
        {
            try
            {
                return new List<string>(GetFavoriteItems().GroupBy(x => x.YourSubCategory).Select(y => y.Key).ToList().OrderBy(s => s));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Returns one subcategory per matching favourite, with no de-duplication or sorting, so
        /// two favourites in the same subcategory give that name twice. The category is compared
        /// without regard to letter case.
        /// </summary>
        public List<string> GetFavoriteItemSubCategory(string Category)
        {
            try
            {
                return GetFavoriteItems().Where(x => x.YourCategory.ToLower() == Category.ToLower()).Select(y => y.YourSubCategory).ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData("Fav Item Subcategory not found: " + ex.ToString(), false);
            }
            return new List<string>();
        }

        /// <summary>
        /// Inserts without a duplicate check; GetFavouriteUserPages keeps one row per display name
        /// when reading.
        /// </summary>
        public void AddFavPage(FavoritePagesTable obj)
        {
            try
            {
                if (!TableExists<FavoritePagesTable>(database))
                    database.CreateTable<FavoritePagesTable>();
                database.Insert(obj);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Removes every favourite page by dropping the table; the getters recreate it.
        /// </summary>
        public void DeleteFavpage()
        {
            try
            {
                if (!TableExists<FavoritePagesTable>(database))
                    database.CreateTable<FavoritePagesTable>();
                DeleteTable<FavoritePagesTable>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Equals is translated to an exact SQL comparison, so the page name must match in letter
        /// case as well.
        /// </summary>
        public void RemoveFavPage(string PageClassName)
        {
            try
            {
                if (!TableExists<FavoritePagesTable>(database))
                    database.CreateTable<FavoritePagesTable>();
                database.Table<FavoritePagesTable>().Delete(x => x.PageName.Equals(PageClassName));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// True when at least one stored row has exactly this page name.
        /// </summary>
        public bool IsFavPage(string PageClassName)
        {
            try
            {
                if (!TableExists<FavoritePagesTable>(database))
                    database.CreateTable<FavoritePagesTable>();
                var Item = (database.Table<FavoritePagesTable>().Where(x => x.PageName.Equals(PageClassName)).FirstOrDefault());
                if (Item != null)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return false;
        }

        /// <summary>
        /// Returns an empty list when the table is missing and null on error. When rows exist it
        /// keeps only the first row for each DisplayPageName, in table order.
        /// </summary>
        public List<FavoritePagesTable> GetFavouriteUserPages()
        {
            List<FavoritePagesTable> ResultSet = new List<FavoritePagesTable>();
            try
            {
                if (TableExists<FavoritePagesTable>(database))
                    ResultSet = database.Table<FavoritePagesTable>().Distinct().ToList();
                if (ResultSet != null && ResultSet.Count > 0)
                    ResultSet = ResultSet.GroupBy(x => x.DisplayPageName).Select(y=>y.FirstOrDefault()).ToList();
                return ResultSet;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return null;
        }

        /// <summary>
        /// The local favourite of a page, found by its display name, else by its page (screen) name;
        /// null when neither matches.
        /// </summary>
        public FavoritePagesTable GetFavPage(string displayPageName, string pageName)
        {
            // Searches every page by display name before trying the page name, so a display-name
            // match wins even when another row matches pageName. A null result from
            // GetFavouriteUserPages makes FirstOrDefault throw to the caller.
            var pages = GetFavouriteUserPages();
            return pages.FirstOrDefault(x => x.DisplayPageName == displayPageName) ?? pages.FirstOrDefault(x => x.PageName == pageName);
        }

        /// <summary>
        /// Plain insert with no duplicate check; IsFavItem and GetFavoriteItems will then see every
        /// copy.
        /// </summary>
        public void AddFavItem(FavoriteItemsTable FavItemObj)
        {
            try
            {
                if (!TableExists<FavoriteItemsTable>(database))
                    database.CreateTable<FavoriteItemsTable>();
                database.Insert(FavItemObj);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Deletes favourites matching all four fields without regard to letter case; a null
        /// argument throws while the query is built and nothing is deleted.
        /// </summary>
        public void RemoveFavItem(string MFGPartNum, string Manufacturer,string SupplierID,string ItemID)
        {
            try
            {
                if (!TableExists<FavoriteItemsTable>(database))
                    database.CreateTable<FavoriteItemsTable>();
                database.Table<FavoriteItemsTable>().Delete(obj => obj.MFGPartNum.ToLower() == MFGPartNum.ToLower() && obj.SUPPLIER_ID.ToLower() == SupplierID.ToLower() && obj.ItemID.ToLower() == ItemID.ToLower() && obj.Manufacturer.ToLower() == Manufacturer.ToLower());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Deletes every favourite with exactly this part number, whatever its supplier,
        /// manufacturer or item id.
        /// </summary>
        public void RemoveFavItem(string MFGPartNum)
        {
            try
            {
                if (!TableExists<FavoriteItemsTable>(database))
                    database.CreateTable<FavoriteItemsTable>();
                database.Table<FavoriteItemsTable>().Delete(obj => obj.MFGPartNum == MFGPartNum);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Drops the whole favourites table after making sure it exists; later reads recreate it
        /// empty.
        /// </summary>
        public void RemoveFavItems()
        {
            try
            {
                if (!TableExists<FavoriteItemsTable>(database))
                    database.CreateTable<FavoriteItemsTable>();
                DeleteTable<FavoriteItemsTable>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns the item id of the first favourite with this exact part number. No match, a
        /// missing table or any other error all return the string "Invalid", which callers must
        /// test for.
        /// </summary>
        public string GetNonCatFavItemID(string MFGPartNum)
        {
            try
            {
                return database.Table<FavoriteItemsTable>().Where(x => x.MFGPartNum.Equals(MFGPartNum)).FirstOrDefault().ItemID.ToString();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return "Invalid";
            }
        }

        /// <summary>
        /// Finds the favourite by an exact match on part number, supplier, item id and
        /// manufacturer. UpdateCatalogFlag picks which fields are copied from obj. No match throws
        /// on the null row and is only logged.
        /// </summary>
        public void UpdateFavItem(FavItemListBO obj, bool UpdateCatalogFlag = false)
        {
            try
            {
                var FavItem = database.Table<FavoriteItemsTable>().Where(i => i.MFGPartNum == obj.MFGPartNum && i.SUPPLIER_ID == obj.SupplierID && i.ItemID == obj.ItemID && i.Manufacturer == obj.Manufacturer).FirstOrDefault();
                if (!UpdateCatalogFlag)
                {
                    // User-facing fields only; the catalog flag and comments stay as stored.
                    FavItem.YourCategory = obj.YourCategory;
                    FavItem.YourSubCategory = obj.YourSubCategory;
                    FavItem.YourDescription = obj.YourDescription;
                    FavItem.ImageUrl = obj.ImageUrl;
                }
                else
                {
                    // Catalog fields only; the user's category, subcategory, description and image
                    // stay as stored.
                    FavItem.Isa_Catalog_Flag = obj.Isa_Catalog_Flag;
                    FavItem.ISA_COMMENTS = obj.ISA_COMMENTS;
                }

                database.Update(FavItem);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Finds the first cart line whose item id, part number, manufacturer and supplier part
        /// number match after trimming and lower-casing. A stored " AB12 " matches "ab12". A null
        /// field equals only a null, so null does not match "". Returns null when the table is
        /// missing.
        /// </summary>
        public OrderLineItemsTable GetItem(OrderLineItemsTable Item)
        {
            try
            {
                if (TableExists<OrderLineItemsTable>(database))
                {
                    var abc = database.Table<OrderLineItemsTable>().ToList();
                    // Rows are loaded into memory first, because the null-conditional Trim and
                    // ToLower calls are evaluated in C#, not translated to SQL.
                    var result = database.Table<OrderLineItemsTable>().ToList().Where(obj =>
                        ((obj.ItemID)?.Trim().ToLower()) == ((Item.ItemID)?.Trim().ToLower()) &&
                        (obj.MfgPartNo)?.Trim().ToLower() == (Item.MfgPartNo)?.Trim().ToLower() &&
                        (obj.MfgName)?.Trim().ToLower() == (Item.MfgName)?.Trim().ToLower() &&
                        (obj.SupplierPartNum)?.Trim().ToLower() == (Item.SupplierPartNum)?.Trim().ToLower()
                        ).FirstOrDefault();

                    return result;
                }
                return null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return null;
        }

        /// <summary>
        /// Same trimmed, case-insensitive comparison as GetItem, but on supplier id, part number
        /// and manufacturer only.
        /// </summary>
        public OrderLineItemsTable GetItems(OrderLineItemsTable Item)
        {
            try
            {
                if (TableExists<OrderLineItemsTable>(database))
                {
                    return database.Table<OrderLineItemsTable>().ToList().Where(obj => 
                    (obj.SupplierID)?.Trim().ToLower() == (Item.SupplierID)?.Trim().ToLower() &&
                        (obj.MfgPartNo)?.Trim().ToLower() == (Item.MfgPartNo)?.Trim().ToLower() &&
                        (obj.MfgName)?.Trim().ToLower() == (Item.MfgName)?.Trim().ToLower()
                        ).FirstOrDefault();
                }
                return null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return null;
        }

        /// <summary>
        /// Matches on supplier id in place of item id, together with part number, manufacturer and
        /// supplier part number. InsertItemToCart selects this overload when the incoming line has
        /// a supplier id.
        /// </summary>
        public OrderLineItemsTable GetItem(OrderLineItemsTable Item, bool Check)
        {
            try
            {
                if (TableExists<OrderLineItemsTable>(database))
                {
                    return database.Table<OrderLineItemsTable>().ToList().Where(obj =>
                       (obj.SupplierID)?.Trim().ToLower() == (Item.SupplierID)?.Trim().ToLower() &&
                       (obj.MfgPartNo)?.Trim().ToLower() == (Item.MfgPartNo)?.Trim().ToLower() &&
                       (obj.MfgName)?.Trim().ToLower() == (Item.MfgName)?.Trim().ToLower() &&
                       (obj.SupplierPartNum)?.Trim().ToLower() == (Item.SupplierPartNum)?.Trim().ToLower()
                       ).FirstOrDefault();
                }
                return null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return null;
        }

        /// <summary>
        /// Matches on part number alone, trimmed and lower-cased, so different suppliers' lines
        /// with the same part number are not told apart; the first one wins.
        /// </summary>
        public OrderLineItemsTable GetItemdetails(OrderLineItemsTable Item)
        {
            try
            {
                if (TableExists<OrderLineItemsTable>(database))
                {
                    return database.Table<OrderLineItemsTable>().ToList().Where(obj =>
                        ((obj.MfgPartNo)?.Trim().ToLower()) == ((Item.MfgPartNo)?.Trim().ToLower())
                        ).FirstOrDefault();
                }
                return null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return null;
        }

        /// <summary>
        /// Returns 0 when there is no connection, no line table or an error. Otherwise it returns
        /// the number of stored line rows, whatever their OrderNo.
        /// </summary>
        public int getCartItemCount()
        {
            try
            {
                if (database != null && TableExists<OrderLineItemsTable>(database))
                {
                    var records = database.Table<OrderLineItemsTable>().ToList();
                    return database.Table<OrderLineItemsTable>().Count();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return 0;
        }


        /// <summary>
        /// Builds the open cart from the header and lines whose OrderNo is blank. Returns null when
        /// either table is missing, when no such line exists, or on error; a missing header with
        /// lines present throws on the null header and also returns null.
        /// </summary>
        public OrderDetailsBO GetCurrentCartOrder()
        {
            try
            {
                OrderDetailsBO orderdetails = new OrderDetailsBO();
                if (TableExists<OrderDetailsTable>(database) && TableExists<OrderLineItemsTable>(database))
                {
                    // AsEnumerable moves the blank-OrderNo test into memory, because
                    // string.IsNullOrWhiteSpace is evaluated in C# here.
                    OrderDetailsTable orderHeader = database.Table<OrderDetailsTable>().AsEnumerable().Where(x => string.IsNullOrWhiteSpace(x.OrderNo)).FirstOrDefault();
                    var line = database.Table<OrderLineItemsTable>().AsEnumerable().Where(x => string.IsNullOrWhiteSpace(x.OrderNo)).ToList();
                    if (line.Count > 0)
                    {
                        orderdetails.BusinessUnit = orderHeader.BusinessUnit;
                        orderdetails.CustomerNotes = orderHeader.CustomerNotes;
                        orderdetails.CustomerReference = orderHeader.CustomerReference;
                        // In a custom format, "/" is replaced by the current culture's date
                        // separator. An unset DateTime.MinValue therefore gives "01/01/0001" or,
                        // under a culture using dots, "01.01.0001".
                        orderdetails.DueDate = orderHeader.DueDate.ToString("MM/dd/yyyy");
                        orderdetails.EmployeeID = orderHeader.EmployeeID;
                        orderdetails.IsPriority = orderHeader.IsPriority;
                        orderdetails.MachineNo = orderHeader.MachineNo;
                        orderdetails.OrderDate = orderHeader.OrderDate.ToString("MM/dd/yyyy");
                        orderdetails.OrderEnteredBy = orderHeader.OrderEnteredBy;
                        orderdetails.OrderNo = orderHeader.OrderNo;
                        orderdetails.PendingApprover = orderHeader.PendingApprover;
                        orderdetails.ShipTo = orderHeader.ShipTo;
                        orderdetails.WorkOrder = orderHeader.WorkOrder;
                        orderdetails.WOType = orderHeader.WO_Type ?? string.Empty;
                        orderdetails.LineItemBOs = new ObservableCollection<OrderLineItemBO>();
                        line.ForEach(lineitem =>
                        {
                            // Mostly a field copy. WarehouseLogoVisible is true when the supplier
                            // name is one of three fixed names or the supplier or vendor id equals
                            // one fixed code, all compared without letter case. Blank QtyAvailable
                            // becomes "0", and blank ItemCat and WBS element become a single
                            // space. FilePath is split on '|', the reverse of the join in
                            // UpdateLineItem. IsAvailFromCatalog holds only for catalog items
                            // marked available.
                            var lineItemBO = new OrderLineItemBO()
                            {
                                ChargeCode = lineitem.ChargeCode,
                                CustomerNotes = lineitem.CustomerNotes,
                                DueDate = lineitem.DueDate,
                                EmployeeID = lineitem.EmployeeID,
                                ImageURL = lineitem.ImageURL,
                                IsPriority = lineitem.IsPriority,
                                IsTaxExempt = lineitem.IsTaxExempt,
                                ItemDesc = lineitem.ItemDesc,
                                ItemID = lineitem.ItemID,
                                ItemImagePath = lineitem.ItemImagePath,
                                ItemType = lineitem.ItemType,
                                MfgName = lineitem.MfgName,
                                MfgPartNo = lineitem.MfgPartNo,
                                OrderNo = lineitem.OrderNo,
                                QTY = lineitem.Quantity,
                                package_qty = lineitem.package_qty,
                                min_order_qty = lineitem.min_order_qty,
                                RFQ = lineitem.RFQ,
                                UOM = lineitem.UOM,
                                IsNonCatForm = lineitem.IsNonCatForm,
                                UnitPrice = lineitem.UnitPrice,
                                Supplier = lineitem.Supplier,
                                SupplierID = lineitem.SupplierID,
                                WarehouseLogoVisible = (!string.IsNullOrWhiteSpace(lineitem.Supplier) && (lineitem.Supplier.ToLower() == "cbreinv" || lineitem.Supplier.ToLower() == "inventory" || lineitem.Supplier.ToLower() == "central warehourse") || !string.IsNullOrWhiteSpace(lineitem.SupplierID) && lineitem.SupplierID.ToLower() == "w999999999" || !string.IsNullOrWhiteSpace(lineitem.VendorID) && lineitem.VendorID.ToLower() == "w999999999"),
                                SupplierPartNum = lineitem.SupplierPartNum,
                                SupplierPartNo = lineitem.SupplierPartNo,
                                SAP_ARTCILE_NUMBER = lineitem.SAPArticleNumber,
                                IsPunchout = lineitem.IsPunchoutItem,
                                SerialNo = lineitem.SNo,
                                IsSrcNonCatalog = lineitem.IsSrcNonCatalog,
                                RcmdSupplier = lineitem.RcmdSupplierName,
                                QtyAvailable = string.IsNullOrWhiteSpace(lineitem.QtyAvailable) ? "0" : lineitem.QtyAvailable,
                                ItemCat = string.IsNullOrWhiteSpace(lineitem.ItemCat) ? " " : lineitem.ItemCat,
                                CoreCharge = lineitem.CoreCharge,
                                LINE_FIELD_C6=lineitem.LINE_FIELD_C6,
                                VariablePricing = lineitem.VariablePricing,
                                IsDelIconVisible = true,
                                FilePath = string.IsNullOrEmpty(lineitem.FilePath) ? new List<string>() : lineitem.FilePath.Split('|').ToList(),
                                ByteArray = new List<Dictionary<string,string>>(),
                                ISA_WBS_ELMNT = !string.IsNullOrWhiteSpace(lineitem.ISA_WBS_ELMT) ? lineitem.ISA_WBS_ELMT : " ",
                                IsAvailFromCatalog = ((lineitem.ItemType == LineItemType.CatalogItem) && lineitem.CatalogAvailable),
                                IsRefrigerant = lineitem.IsRefrigerant,
                                CartTableQTY = lineitem.CartTableQTY,
                                FormAttribute = lineitem.FormAttribute,
                                UniqNum = lineitem.UniqNum,
                                chkDelete=lineitem.chkDelete,

                            };
                            // Drops blank entries and repeats left by the split: "a.jpg||a.jpg"
                            // splits into ["a.jpg", "", "a.jpg"] and ends as ["a.jpg"].
                            if (lineItemBO.FilePath.Count > 0)
                                lineItemBO.FilePath = lineItemBO.FilePath.Where(s => !String.IsNullOrWhiteSpace(s)).Distinct().ToList();
                            orderdetails.LineItemBOs.Add(lineItemBO);

                            if (!string.IsNullOrWhiteSpace(lineitem.SupplierID) && lineitem.SupplierID == "W000000088" || ( !string.IsNullOrWhiteSpace(lineitem.SupplierID) && lineitem.SupplierID == "W000000088"))
                            {
                                ExceptionHandling.writeExceptionData(string.Join(lineitem.FilePath, "|"), false);
                            }
                        });
                        return orderdetails;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return null;
        }

        /// <summary>
        /// Ensures both cart tables exist and creates a header from the user profile when none
        /// exists. It then merges the item through InsertItemToCart and tells listeners to refresh
        /// the cart count. Without a stored profile, building the header throws, and the item is
        /// not added.
        /// </summary>
        public void AddToCart(OrderLineItemsTable ItemObj, bool FromLocal = true)
        {
            try
            {
                if (!TableExists<OrderLineItemsTable>(database))
                    database.CreateTable<OrderLineItemsTable>();
                if (!TableExists<OrderDetailsTable>(database))
                    database.CreateTable<OrderDetailsTable>();
                //Populating the OrderHeadertable
                if (GetOrderHeader() == null)
                {
                    var userProfile = GetCurrentUserDetails();
                    // Only BusinessUnit and OrderEnteredBy come from the profile. Dates are set to
                    // DateTime.MinValue and text fields to empty. OrderNo keeps its default, so
                    // GetCurrentCartOrder treats this header as the open cart.
                    database.Insert(new OrderDetailsTable() { BusinessUnit = userProfile.BusinessUnit, CustomerNotes = string.Empty, CustomerReference = string.Empty, DueDate = DateTime.MinValue, EmployeeID = string.Empty, IsFavoriteOrder = false, IsPriority = false, MachineNo = string.Empty, OrderDate = DateTime.MinValue, OrderEnteredBy = userProfile.UserID });
                }

                InsertItemToCart(ItemObj, FromLocal);
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns the first header row or null. Unlike GetOrderHeader, an error here also gives
        /// null.
        /// </summary>
        public OrderDetailsTable GetOrderDetailsTable()
        {
            try
            {
                if (!TableExists<OrderDetailsTable>(database))
                    database.CreateTable<OrderDetailsTable>();
                return database.Table<OrderDetailsTable>().FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Removes at most one diagram entry: the first match found by GetInteractiveDiagramItem.
        /// </summary>
        public void DeleteInteractiveDiagramitem(string mfgPartNo, string mfgName)
        {
            try
            {
                if (!TableExists<InteractiveDiagramItemsTable>(database))
                    database.CreateTable<InteractiveDiagramItemsTable>();
                var interactiveDiagramItemsTable = GetInteractiveDiagramItem(mfgPartNo, mfgName);
                if(interactiveDiagramItemsTable != null)
                database.Delete(interactiveDiagramItemsTable);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);

            }



        }

        /// <summary>
        /// Plain insert with no duplicate check; InsertItemToCart and RemoveCartItem remove entries
        /// by part number and manufacturer.
        /// </summary>
        public void InsertIteractiveDiagrams(InteractiveDiagramItemsTable item)
        {
            try
            {
                if (!TableExists<InteractiveDiagramItemsTable>(database))
                    database.CreateTable<InteractiveDiagramItemsTable>();

                database.Insert(item);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// mfgName is compared with MfgPartName and mfgPartNo with MfgPartNO, both in lower case in
        /// SQL; a null argument throws and null is returned after logging.
        /// </summary>
        public InteractiveDiagramItemsTable GetInteractiveDiagramItem(string mfgPartNo, string mfgName)
        {
            try
            {
                if (!TableExists<InteractiveDiagramItemsTable>(database))
                    database.CreateTable<InteractiveDiagramItemsTable>();

                return database.Table<InteractiveDiagramItemsTable>().FirstOrDefault(x => x.MfgPartName.ToLower() == mfgName.ToLower() && x.MfgPartNO.ToLower() == mfgPartNo.ToLower());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Returns all stored diagram entries, an empty list for a new table, or null on error.
        /// </summary>
        public List<InteractiveDiagramItemsTable> GetAllInteractiveItems()
        {
            try
            {
                if (!TableExists<InteractiveDiagramItemsTable>(database))
                    database.CreateTable<InteractiveDiagramItemsTable>();


                return database.Table<InteractiveDiagramItemsTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);

                return null;
            }
        }

        /// <summary>
        /// Loads all lines and returns the first with non-blank part number and manufacturer that
        /// match the arguments without regard to letter case. A null argument throws and null is
        /// returned.
        /// </summary>
        public OrderLineItemsTable GetOrderLineItemsTable(string mfgPartNo, string mfgName)
        {
            try
            {
                if (!TableExists<OrderLineItemsTable>(database))
                    database.CreateTable<OrderLineItemsTable>();

                return database.Table<OrderLineItemsTable>().ToList().FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.MfgPartNo) && !string.IsNullOrWhiteSpace(x.MfgName) && x.MfgName.ToLower() == mfgName.ToLower() && x.MfgPartNo.ToLower() == mfgPartNo.ToLower());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Returns every stored line, including ones with an OrderNo, or null on error.
        /// </summary>
        public List<OrderLineItemsTable> GetOrderLineItemsTable()
        {
            try
            {
                if (!TableExists<OrderLineItemsTable>(database))
                    database.CreateTable<OrderLineItemsTable>();


                return database.Table<OrderLineItemsTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Plain insert: several header rows can build up, and GetOrderHeader and
        /// GetOrderDetailsTable return only the first.
        /// </summary>
        public void InsertOrderDetails(OrderDetailsTable OrderHeader)
        {
            try
            {
                if (!TableExists<OrderDetailsTable>(database))
                    database.CreateTable<OrderDetailsTable>();
                database.Insert(OrderHeader);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Merges each line through InsertItemToCart with FromLocal left true, so repeated items
        /// add their quantities. Unlike AddToCart it creates no header and sends no count update.
        /// </summary>
        public void InsertOrderLineItems(List<OrderLineItemsTable> OrderLineItems)
        {
            try
            {
                if (!TableExists<OrderLineItemsTable>(database))
                    database.CreateTable<OrderLineItemsTable>();
                foreach (OrderLineItemsTable obj in OrderLineItems)
                {
                    InsertItemToCart(obj);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// List form of AddToCart: one header check and one count message for the whole batch. Each
        /// line is merged on its own, so a line that fails inside InsertItemToCart is logged and
        /// the rest still go in.
        /// </summary>
        public void AddToCart(List<OrderLineItemsTable> obj, bool FromLocal = true)
        {
            try
            {
                if (!TableExists<OrderLineItemsTable>(database))
                    database.CreateTable<OrderLineItemsTable>();
                if (!TableExists<OrderDetailsTable>(database))
                    database.CreateTable<OrderDetailsTable>();
                //Populating the OrderHeadertable
                if (GetOrderHeader() == null)
                {
                    var userProfile = GetCurrentUserDetails();
                    database.Insert(new OrderDetailsTable() { BusinessUnit = userProfile.BusinessUnit, CustomerNotes = string.Empty, CustomerReference = string.Empty, DueDate = DateTime.MinValue, EmployeeID = string.Empty, IsFavoriteOrder = false, IsPriority = false, MachineNo = string.Empty, OrderDate = DateTime.MinValue, OrderEnteredBy = userProfile.UserID });
                }
                foreach (var ItemObj in obj)
                {
                    InsertItemToCart(ItemObj, FromLocal);
                }
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Looks for an existing cart line for the item; inserts it when none exists and otherwise
        /// merges its quantity into that line. After either path it tries to send an analytics
        /// event. FromLocal picks between adding the quantity and treating it as the new total
        /// since the last sync.
        /// </summary>
        public void InsertItemToCart(OrderLineItemsTable ItemObj, bool FromLocal = true)
        {
            try
            {
                // Read up front for the analytics event. A missing profile only fails the inner
                // analytics block, after the cart change is already saved.
                var userProfile = GetCurrentUserDetails();
                OrderLineItemsTable item = new OrderLineItemsTable();
                // Non-catalog lines are matched case-insensitively in SQL by part number and
                // description, plus manufacturer when one is given. Other lines use GetItem, with
                // or without supplier id depending on whether one is present.
                if (ItemObj.ItemType == LineItemType.NonCatItem)
                {
                    if (!string.IsNullOrWhiteSpace(ItemObj.MfgName))
                        item = database.Table<OrderLineItemsTable>().Where(x => x.MfgPartNo.ToLower().Equals(ItemObj.MfgPartNo.ToLower()) && x.MfgName.ToLower() == ItemObj.MfgName.ToLower() && x.ItemDesc.ToLower() == ItemObj.ItemDesc.ToLower()).FirstOrDefault();
                    else
                        item = database.Table<OrderLineItemsTable>().Where(x => x.MfgPartNo.ToLower().Equals(ItemObj.MfgPartNo.ToLower()) && x.ItemDesc.ToLower() == ItemObj.ItemDesc.ToLower()).FirstOrDefault();
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(ItemObj.SupplierID))
                        item = GetItem(ItemObj);
                    else
                        item = GetItem(ItemObj, true);
                }


                if (item == null)
                {
                    // Inserted as passed, including its own CartTableQTY.
                    database.Insert(ItemObj);
                    if (!string.IsNullOrWhiteSpace(ItemObj.MfgPartNo) && !string.IsNullOrWhiteSpace(ItemObj.MfgName))
                    {
                        // Once the part is in the cart, its interactive-diagram entry with the
                        // same part number and manufacturer is removed.
                        DeleteInteractiveDiagramitem(ItemObj.MfgPartNo, ItemObj.MfgName);
                    }
                }
                else
                {
                    // && binds tighter than ||: the branch runs when the part number is not "0000"
                    // and the types agree, or when a quick entry is added onto an existing catalog
                    // line. A "0000" line of the same type reaches neither branch, so its quantity
                    // is unchanged while the fields below are still updated.
                    if (!ItemObj.MfgPartNo.Equals("0000") && item.ItemType == ItemObj.ItemType || (item.ItemType == LineItemType.CatalogItem && ItemObj.ItemType == LineItemType.QuickItemEntry))
                    {
                        // Local additions accumulate: existing quantity 3 plus incoming 2 gives 5.
                        if (FromLocal)
                            item.Quantity = item.Quantity + Convert.ToDouble(ItemObj.Quantity);
                        else
                        {
                            // For non-local input the incoming quantity counts as the new synced
                            // total. The change since CartTableQTY is applied: quantity 5,
                            // CartTableQTY 3 and incoming 4 give 5 + (4 - 3) = 6, and an incoming
                            // 3 leaves 5.
                            if (item.CartTableQTY == ItemObj.Quantity)
                                item.Quantity = item.Quantity;
                            else
                            {
                                var QTY = ItemObj.Quantity - item.CartTableQTY;
                                item.Quantity = item.Quantity + QTY;
                            }
                        }

                    }
                    else if (item.ItemType == LineItemType.QuickItemEntry && ItemObj.ItemType == LineItemType.CatalogItem)
                    {
                        // A catalog item added onto a quick-entry line turns the line into a
                        // catalog line, then merges the quantity by the same local or synced rule.
                        item.ItemType = LineItemType.CatalogItem;
                        if (FromLocal)
                            item.Quantity = item.Quantity + Convert.ToDouble(ItemObj.Quantity);
                        else
                        {
                            if (item.CartTableQTY == ItemObj.Quantity)
                                item.Quantity = item.Quantity;
                            else
                            {
                                var QTY = ItemObj.Quantity - item.CartTableQTY;
                                item.Quantity = item.Quantity + QTY;
                            }
                        }

                    }
                    // Records the merged quantity as the new sync baseline, so the next non-local
                    // merge measures its change from here.
                    item.CartTableQTY = item.Quantity;
                    if (!FromLocal)
                    {
                        // Only synced input carries the identifier; local additions keep the
                        // line's existing one.
                        item.UniqNum = ItemObj.UniqNum;
                    }
                    // Replaces the stored attachment list with the incoming one, even when that
                    // one is empty.
                    item.FilePath = ItemObj.FilePath;
                    database.Update(item);
                    // Lines with a UniqNum are also passed to
                    // ShoppingCartPageLoadUtility.UpdateItemQTY, along with a new ProgressBarView.
                    if (item != null && !string.IsNullOrWhiteSpace(item.UniqNum))
                    {
                        ShoppingCartPageLoadUtility.UpdateItemQTY(new ProgressBarView(), item);
                    }
                }
                // Kept in its own try so an analytics failure is logged without undoing the cart
                // change above. It runs for both new and merged lines.
                try
                {
                    AppAnalyticsBO analyticsBO = new AppAnalyticsBO
                    {
                        args = new List<Arg>() {
                            new Arg(){
                                App =  new BOs.App()
                                {
                                    USER_ID = userProfile.UserID,
                                    SOURCE = APPConstants.Source,
                                    SESSION_ID =  Application.Current.Properties.ContainsKey("SESSION_ID")?Application.Current.Properties["SESSION_ID"].ToString():" ",
                                    USER_ACTIVITY = "ADDED TO CART",
                                    VENDOR_ID = ItemObj.SupplierID,
                                    VENDOR_ITEM_ID = ItemObj.SupplierPartNum,
                                    ORDER_NO="",
                                    ISA_WORK_ORDER_NO= " ",  
                                } } },
                    };

                    // RunSynchronously runs the async lambda on this thread only up to its first
                    // await; the task then counts as complete while the API call carries on.
                    // Analyticsapi logs its own errors.
                    Task task = new Task(async () => await Analyticsapi(analyticsBO));
                    task.RunSynchronously();
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Plain insert into the item-without-form list; deleteItemWithoutFormTables removes
        /// entries again.
        /// </summary>
        public void InsertItemWithoutForms(ItemWithoutFormTable item)
        {
            try
            {
                if (!TableExists<ItemWithoutFormTable>(database))
                    database.CreateTable<ItemWithoutFormTable>();

                database.Insert(item);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        /// <summary>
        /// Returns all stored entries, an empty list for a new table, or null on error.
        /// </summary>
        public List<ItemWithoutFormTable> GetItemWithoutFormTables()
        {
            try
            {
                if (!TableExists<ItemWithoutFormTable>(database))
                    database.CreateTable<ItemWithoutFormTable>();

                return database.Table<ItemWithoutFormTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Compares ItemID with the stored SupplierPartNO and MFGPartNO with the stored part
        /// number, both without regard to letter case. Only the first match is deleted, even when
        /// several rows match.
        /// </summary>
        public void deleteItemWithoutFormTables(string ItemID, string MFGPartNO)
        {
            try
            {
                if (!TableExists<ItemWithoutFormTable>(database))
                    database.CreateTable<ItemWithoutFormTable>();
                var ItemWithoutFormTables = GetItemWithoutFormTables();
                if (ItemWithoutFormTables != null)
                {
                    if (ItemWithoutFormTables.Count(x => x.MFGPartNO.ToLower() == MFGPartNO.ToLower() && x.SupplierPartNO.ToLower() == ItemID.ToLower()) > 0)
                    {
                        var item = ItemWithoutFormTables.FirstOrDefault(x => x.MFGPartNO.ToLower() == MFGPartNO.ToLower() && x.SupplierPartNO.ToLower() == ItemID.ToLower());
                        database.Delete(item);
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Sends the event to the SendAnalytics method of the UserAnalytics module, and logs any
        /// failure instead of rethrowing.
        /// </summary>
        public async Task Analyticsapi(AppAnalyticsBO appAnalytics)
        {
            try
            {

                APIHelper call = new APIHelper();

                await call.CallAnalyticsAPIAsync(constants.moduleNames.UserAnalytics, constants.methodNames.SendAnalytics, appAnalytics, APIType.GARDETRASecure);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Adds a non-catalog request line and creates a header from the user profile when none
        /// exists. There is no try block, so errors, including a missing profile, reach the caller.
        /// </summary>
        public void InsertNonCatReqToCart(OrderLineItemsTable NonCatReqObj)
        {
            if (!TableExists<OrderDetailsTable>(database))
                database.CreateTable<OrderDetailsTable>();
            if (database.Table<OrderDetailsTable>().FirstOrDefault() == null)
            {
                var userProfile = GetCurrentUserDetails();
                // CreateTable on an existing table only adds missing columns, so this call leaves
                // the rows alone.
                database.CreateTable<OrderDetailsTable>();
                database.Insert(new OrderDetailsTable() { BusinessUnit = userProfile.BusinessUnit, CustomerNotes = string.Empty, CustomerReference = string.Empty, DueDate = DateTime.MinValue, EmployeeID = string.Empty, IsFavoriteOrder = false, IsPriority = false, MachineNo = string.Empty, OrderDate = DateTime.MinValue, OrderEnteredBy = userProfile.UserID });
            }

            if (!TableExists<OrderLineItemsTable>(database))
                database.CreateTable<OrderLineItemsTable>();
            // Match is by trimmed, lower-cased part number, description and manufacturer plus an
            // equal IsSrcNonCatalog flag. Any of these strings being null on a stored row or on
            // the argument throws.
            var line = database.Table<OrderLineItemsTable>().ToList().Where(obj => obj.MfgPartNo.ToLower().Trim() == NonCatReqObj.MfgPartNo.ToLower().Trim() && obj.ItemDesc.ToLower().Trim() == NonCatReqObj.ItemDesc.ToLower().Trim() && obj.MfgName.ToLower().Trim() == NonCatReqObj.MfgName.ToLower().Trim() && obj.IsSrcNonCatalog == NonCatReqObj.IsSrcNonCatalog).FirstOrDefault();
            if (line == null)
            {
                database.Insert(NonCatReqObj);
            }
            else
            {
                // Adds the quantities and leaves CartTableQTY unchanged, unlike the merge in
                // InsertItemToCart.
                line.Quantity = line.Quantity + NonCatReqObj.Quantity;
                database.Update(line);
            }
            MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
        }

        /// <summary>
        /// True when every character is '0', so "000" gives true, "0a0" gives false and the empty
        /// string gives true. A null argument throws.
        /// </summary>
        public bool HasOnlyZeros(string number)
        {
            foreach (var c in number)
            {
                if (c != '0')
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the table when missing, otherwise clears its rows through DeleteUOMList, then
        /// inserts the new list in one transaction.
        /// </summary>
        public void InsertUOMList(List<UOMTable> obj)
        {
            try
            {
                if (!TableExists<UOMTable>(database))
                    database.CreateTable<UOMTable>();
                else
                    DeleteUOMList();
                database.InsertAll(obj, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// No try block and no clearing: each call adds one more row, and GetUOMVisibleValue reads
        /// only the first.
        /// </summary>
        public void InsertUOMVisibleValue(UOMInfoVisibility obj)
        {
            if (!TableExists<UOMInfoVisibility>(database))
                database.CreateTable<UOMInfoVisibility>();
            database.Insert(obj);
        }

        /// <summary>
        /// Returns the first visibility row, or null when none is stored or the read fails.
        /// </summary>
        public UOMInfoVisibility GetUOMVisibleValue()
        {
            try
            {
                if (!TableExists<UOMInfoVisibility>(database))
                    database.CreateTable<UOMInfoVisibility>();
                return database.Table<UOMInfoVisibility>().FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Returns all units, an empty list for a new table, and also an empty list after a logged
        /// error.
        /// </summary>
        public List<UOMTable> GetUOMList()
        {
            try
            {
                if (!TableExists<UOMTable>(database))
                    database.CreateTable<UOMTable>();
                return database.Table<UOMTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return new List<UOMTable>();
        }

        /// <summary>
        /// DeleteAll needs the table to exist; when it does not, the error is logged and nothing
        /// else happens.
        /// </summary>
        public void DeleteUOMList()
        {
            try
            {
                database.DeleteAll<UOMTable>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// FavOrder_CategoryBO is used directly as a table mapping. The list replaces the stored
        /// rows by clearing them first, or by creating the table when missing.
        /// </summary>
        public void InsertFavCategory(List<FavOrder_CategoryBO> obj)
        {
            try
            {
                if (!TableExists<FavOrder_CategoryBO>(database))
                    database.CreateTable<FavOrder_CategoryBO>();
                else
                    DeleteFavCategory();
                database.InsertAll(obj, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns null after a logged error, not an empty list.
        /// </summary>
        public List<FavOrder_CategoryBO> GetFavOrderCategory()
        {
            try
            {
                if (!TableExists<FavOrder_CategoryBO>(database))
                    database.CreateTable<FavOrder_CategoryBO>();
                return database.Table<FavOrder_CategoryBO>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return null;
        }

        public void DeleteFavCategory()
        {
            try
            {
                // Throws and logs when the table has not been created yet.
                database.DeleteAll<FavOrder_CategoryBO>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns the first config row, or null when none exists or the read fails.
        /// </summary>
        public AppConfigTable GetAppConfigTable()
        {
            try
            {
                if (!TableExists<AppConfigTable>(database))
                    database.CreateTable<AppConfigTable>();
                return database.Table<AppConfigTable>().FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Updates by primary key, so obj should be the row read through GetAppConfigTable.
        /// </summary>
        public void UpdateAppConfigTable(AppConfigTable obj)
        {
            try
            {
                database.Update(obj);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// A list of category preferences that also carries a category name and id, shaped for
        /// grouped display. The constructor copies the given entries into the list.
        /// </summary>
        public class GroupdedCategory : List<CategoryPreferenceTable>
        {
            public string CategoryName { get; set; }
            public string CategoryId { get; set; }

            public GroupdedCategory(List<CategoryPreferenceTable> categoryPreferenceTables)
            {
                this.AddRange(categoryPreferenceTables);
            }
        }

        /// <summary>
        /// Replaces every stored cart line with the given lines. Lines whose item id starts with
        /// "core", in any letter case, are removed from the caller's collection and not stored.
        /// Rows are cleared before the collection is read, so a null ItemID throws after the delete
        /// and leaves the cart empty.
        /// </summary>
        public void UpdateLineItem(ObservableCollection<OrderLineItemBO> obj)
        {
            try
            {
                if (TableExists<OrderLineItemsTable>(database))
                {

                    var abc = database.Table<OrderLineItemsTable>().ToList();
                    // Raw SQL clears the rows but keeps the table; the literal name must match
                    // OrderLineItemsTable's mapped table name.
                    database.Execute("DELETE FROM OrderLineItemsTable");
                }

                List<OrderLineItemsTable> LineItemBOs = new List<OrderLineItemsTable>(); ObservableCollection<OrderLineItemBO> OrderLineItemBOs = new ObservableCollection<OrderLineItemBO>();
                var CoreCharge = obj.Where(x => x.ItemID.ToLower().StartsWith("core")).ToList();
                if (CoreCharge != null && CoreCharge.Count > 0)
                {
                    foreach (var item in CoreCharge)
                    {
                        // The collection passed in is changed in place. Being an
                        // ObservableCollection, it raises change notifications, so anything bound
                        // to it loses these lines as well.
                        obj.Remove(item);
                    }
                }
                obj.ForEach(lineitem =>
                {
                    // Reverse of the mapping in GetCurrentCartOrder: FilePath entries are joined
                    // with '|' and CartTableQTY is set to the current quantity. Fields not listed,
                    // such as the stored available quantity or catalog availability, keep their
                    // defaults on the new rows.
                    var line = new OrderLineItemsTable
                    {
                        ChargeCode = lineitem.ChargeCode,
                        CustomerNotes = lineitem.CustomerNotes,
                        DueDate = lineitem.DueDate,
                        EmployeeID = lineitem.EmployeeID,
                        ImageURL = lineitem.ImageURL,
                        IsPriority = lineitem.IsPriority,
                        IsTaxExempt = lineitem.IsTaxExempt,
                        ItemDesc = lineitem.ItemDesc,
                        ItemID = lineitem.ItemID,
                        ItemImagePath = lineitem.ItemImagePath,
                        ItemType = lineitem.ItemType,
                        MfgName = lineitem.MfgName,
                        MfgPartNo = lineitem.MfgPartNo,
                        OrderNo = lineitem.OrderNo,
                        Quantity = lineitem.QTY,
                        RFQ = lineitem.RFQ,
                        UOM = lineitem.UOM,
                        IsNonCatForm = lineitem.IsNonCatForm,
                        UnitPrice = lineitem.UnitPrice,
                        BasePrice = lineitem.ITEM_BASE_PRICE,
                        SAPArticleNumber = lineitem.SAP_ARTCILE_NUMBER,
                        SupplierID = lineitem.SupplierID,
                        RcmdSupplierName = lineitem.RcmdSupplier,
                        SupplierPartNum = lineitem.SupplierPartNum,
                        SupplierPartNo = lineitem.SupplierPartNo,
                        Supplier = lineitem.Supplier,
                        IsSrcNonCatalog = lineitem.IsSrcNonCatalog,
                        package_qty = lineitem.package_qty,
                        min_order_qty = lineitem.min_order_qty,
                        CoreCharge = lineitem.CoreCharge,
                        VariablePricing = lineitem.VariablePricing,
                        ItemCat = lineitem.ItemCat,
                        IsPunchoutItem = lineitem.IsPunchout,
                        FilePath = lineitem.FilePath.Count > 0 ? string.Join("|", lineitem.FilePath) : string.Empty,
                        ISA_WBS_ELMT = lineitem.ISA_WBS_ELMNT,
                        IsRefrigerant = lineitem.IsRefrigerant,
                        CartTableQTY=lineitem.QTY,
                        UniqNum=lineitem.UniqNum,
                        FormAttribute=lineitem.FormAttribute,
                        chkDelete=lineitem.chkDelete,
                    };

                    LineItemBOs.Add(line);
                });

                // All lines go in one transaction, so one bad row rolls back the whole batch after
                // the old lines are already gone.
                database.InsertAll(LineItemBOs, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Updates by primary key with no table check; the row must come from the line table.
        /// </summary>
        public void UpdateCartItem(OrderLineItemsTable obj)
        {
            try
            {
                database.Update(obj);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Replaces the config row but keeps its UOM download date and cache validity from the old
        /// row, so refreshing the config does not reset those two values. The table is dropped and
        /// created again, so it matches the current AppConfigTable class.
        /// </summary>
        public void InsertConfigurations(AppConfigTable appconfig)
        {
            try
            {
                if (TableExists<AppConfigTable>(database))
                {
                    AppConfigTable config = GetAppConfigTable();
                    DeleteTable<AppConfigTable>();
                    if (config != null)
                    {
                        appconfig.UOMDownloadDate = config.UOMDownloadDate;
                        appconfig.CacheValidity = config.CacheValidity;
                    }
                }
                database.CreateTable<AppConfigTable>();
                database.Insert(appconfig);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Rebuilds the config and profile tables from their current classes and reinserts only the
        /// first row of each. The user and database file stay, because WipeUserRecords is called
        /// with shouldremoveuser false. That call still resets the preserved config's cache fields.
        /// </summary>
        public void UpdateSchema()
        {
            try
            {
                if (TableExists<AppConfigTable>(database))
                {
                    var Config = database.Table<AppConfigTable>().FirstOrDefault();
                    DeleteTable<AppConfigTable>();
                    database.CreateTable<AppConfigTable>();
                    if (Config != null)
                        database.Insert(Config);
                }
                if (TableExists<UserProfileTable>(database))
                {
                    var User = database.Table<UserProfileTable>().FirstOrDefault();
                    DeleteTable<UserProfileTable>();
                    database.CreateTable<UserProfileTable>();
                    if (User != null)
                        database.Insert(User);
                }
                // With shouldremoveuser false, the token and secure-storage steps are skipped, so
                // the second argument has no effect here.
                WipeUserRecords(false, true, false, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Plain insert; GetFilterPreference returns only the first row, so later inserts are not
        /// seen there.
        /// </summary>
        public void InsertFilterPreference(FilterPreferencesTable filterPreferences)
        {
            try
            {
                if (!TableExists<FilterPreferencesTable>(database))
                    database.CreateTable<FilterPreferencesTable>();
                database.Insert(filterPreferences);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns null when the table is empty, because FirstOrDefault replaces the new instance.
        /// A new empty instance is returned only after a logged error.
        /// </summary>
        public FilterPreferencesTable GetFilterPreference()
        {
            var filterPreferences = new FilterPreferencesTable();
            try
            {
                if (!TableExists<FilterPreferencesTable>(database))
                    database.CreateTable<FilterPreferencesTable>();
                filterPreferences = database.Table<FilterPreferencesTable>().FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return filterPreferences;
        }

        /// <summary>
        /// Updates by primary key, so the object should be the one returned by GetFilterPreference.
        /// </summary>
        public void UpdatetFilterPreference(FilterPreferencesTable filterPreferences)
        {
            try
            {
                if (!TableExists<FilterPreferencesTable>(database))
                    database.CreateTable<FilterPreferencesTable>();
                database.Update(filterPreferences);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// isInserted is true only when InsertAll reports exactly one inserted row.
        /// </summary>
        public bool InsertNotificationId(List<NotificationTable> notificationTable)
        {
            var isInserted = false;

            try
            {
                if (!TableExists<NotificationTable>(database))
                    database.CreateTable<NotificationTable>();
                isInserted = database.InsertAll(notificationTable, true) == 1 ? true : false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return isInserted;
        }

        /// <summary>
        /// Returns all stored notification rows, an empty list for a new table, or null on error.
        /// </summary>
        public List<NotificationTable> GetNotificationId()
        {
            try
            {
                if (!TableExists<NotificationTable>(database))
                    database.CreateTable<NotificationTable>();
                return database.Table<NotificationTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Updates one notification row by primary key; a row that was never inserted is not
        /// changed.
        /// </summary>
        public void UpdateNotificationId(NotificationTable notificationTable)
        {
            try
            {
                if (!TableExists<NotificationTable>(database))
                    database.CreateTable<NotificationTable>();
                database.Update(notificationTable);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// InsertOrReplace overwrites a row with the same primary key.
        /// GetUnArchiveNotificationCount reads only SNo 1, so the saved row must use that key to be
        /// read back.
        /// </summary>
        public void SaveUnArchiveNotificationCount(NotificationCountTable notificationCountTable)
        {
            try
            {
                if (!TableExists<NotificationCountTable>(database))
                    database.CreateTable<NotificationCountTable>();
                database.InsertOrReplace(notificationCountTable);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns the row with SNo 1, or null when it is missing or the read fails.
        /// </summary>
        public NotificationCountTable GetUnArchiveNotificationCount()
        {
            try
            {
                if (!TableExists<NotificationCountTable>(database))
                    database.CreateTable<NotificationCountTable>();
                return database.Table<NotificationCountTable>().Where(x => x.SNo == 1).FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Updates by primary key; SaveUnArchiveNotificationCount is the call that creates the row.
        /// </summary>
        public void UpdateUnArchiveNotificationCount(NotificationCountTable notificationTable)
        {
            try
            {
                if (!TableExists<NotificationCountTable>(database))
                    database.CreateTable<NotificationCountTable>();
                database.Update(notificationTable);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// When no header exists, the given header is filled with defaults from the stored profile
        /// and inserted; any values the caller set on those fields are overwritten. Otherwise the
        /// given object replaces, by primary key, whichever stored row shares its key. A missing
        /// profile throws on the insert path and is logged.
        /// </summary>
        public void InsertWOandShipTo(OrderDetailsTable orderDetailsTable)
        {
            try
            {
                if (!TableExists<OrderDetailsTable>(database))
                    database.CreateTable<OrderDetailsTable>();
                var getData = database.Table<OrderDetailsTable>().FirstOrDefault();
                var userProfile = database.Table<UserProfileTable>().FirstOrDefault();
                if (getData == null)
                {
                    orderDetailsTable.OrderEnteredBy = userProfile.UserID;
                    orderDetailsTable.BusinessUnit = userProfile.BusinessUnit;
                    orderDetailsTable.CustomerNotes = string.Empty;
                    orderDetailsTable.CustomerReference = string.Empty;
                    orderDetailsTable.DueDate = DateTime.MinValue;
                    orderDetailsTable.EmployeeID = string.Empty;
                    orderDetailsTable.IsFavoriteOrder = false;
                    orderDetailsTable.IsPriority = false;
                    orderDetailsTable.OrderDate = DateTime.MinValue;
                    database.Insert(orderDetailsTable);
                }
                else
                {
                    database.Update(orderDetailsTable);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns the first header row, or null when there is none. After an error it returns a
        /// new empty OrderDetailsTable, not null, which AddToCart counts as an existing header.
        /// </summary>
        public OrderDetailsTable GetOrderHeader()
        {
            var orderDetailsTable = new OrderDetailsTable();
            try
            {
                if (!TableExists<OrderDetailsTable>(database))
                    database.CreateTable<OrderDetailsTable>();
                orderDetailsTable = database.Table<OrderDetailsTable>().FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return orderDetailsTable;
        }

        /// <summary>
        /// Replaces the pickup vendor list: create the table when missing, otherwise clear it, then
        /// insert in one transaction.
        /// </summary>
        public void InsertPickupVendors(List<PickupVendorListTable> pickupVendorList)
        {
            try
            {
                if (!TableExists<PickupVendorListTable>(database))
                    database.CreateTable<PickupVendorListTable>();
                else
                    database.DeleteAll<PickupVendorListTable>();
                database.InsertAll(pickupVendorList, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Same replace pattern for the vendor list stored in HALVendorListTable.
        /// </summary>
        public void InsertHALVendors(List<HALVendorListTable> pickupVendorList)
        {
            try
            {
                if (!TableExists<HALVendorListTable>(database))
                    database.CreateTable<HALVendorListTable>();
                else
                    database.DeleteAll<HALVendorListTable>();
                database.InsertAll(pickupVendorList, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns all stored work-order parts, an empty list for a new table, or null on error.
        /// </summary>
        public List<WOPartsTable> GetWOParts()
        {
            try
            {
                if (!TableExists<WOPartsTable>(database))
                    database.CreateTable<WOPartsTable>();
                return database.Table<WOPartsTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Full refresh by drop, recreate and insert with no Count check; an empty list leaves an
        /// empty table.
        /// </summary>
        public void InsertWOParts(List<WOPartsTable> WOPartsTable)
        {
            try
            {
                DeleteTable<WOPartsTable>();
                if (!TableExists<WOPartsTable>(database))
                    database.CreateTable<WOPartsTable>();
                database.InsertAll(WOPartsTable, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Replaces the stored country codes with the given list: create the table or clear it,
        /// then insert in one transaction.
        /// </summary>
        public void InsertHALCountryCodes(List<HALCountryCodeTable> countryCodeList)
        {
            try
            {
                if (!TableExists<HALCountryCodeTable>(database))
                    database.CreateTable<HALCountryCodeTable>();
                else
                    database.DeleteAll<HALCountryCodeTable>();
                database.InsertAll(countryCodeList, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns the stored pickup vendors, or an empty list for a new table or after a logged
        /// error.
        /// </summary>
        public List<PickupVendorListTable> GetPickupVendors()
        {
            var pickupVendorList = new List<PickupVendorListTable>();
            try
            {
                if (!TableExists<PickupVendorListTable>(database))
                    database.CreateTable<PickupVendorListTable>();
                pickupVendorList = database.Table<PickupVendorListTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return pickupVendorList;
        }

        /// <summary>
        /// Returns the stored vendors from HALVendorListTable, or an empty list for a new table or
        /// after a logged error.
        /// </summary>
        public List<HALVendorListTable> GetHALVendors()
        {
            var halVendorList = new List<HALVendorListTable>();
            try
            {
                if (!TableExists<HALVendorListTable>(database))
                    database.CreateTable<HALVendorListTable>();
                halVendorList = database.Table<HALVendorListTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return halVendorList;
        }
        /// <summary>
        /// Returns the stored country codes, or an empty list for a new table or after a logged
        /// error.
        /// </summary>
        public List<HALCountryCodeTable> GetHALCountryCode()
        {
            var CountryCodeList = new List<HALCountryCodeTable>();
            try
            {
                if (!TableExists<HALCountryCodeTable>(database))
                    database.CreateTable<HALCountryCodeTable>();
                CountryCodeList = database.Table<HALCountryCodeTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return CountryCodeList;
        }

        /// <summary>
        /// Returns all suppliers, an empty list for a new table, or null on error.
        /// </summary>
        public List<SupplierTable> GetSupplierList()
        {
            try
            {
                if (!TableExists<SupplierTable>(database))
                    database.CreateTable<SupplierTable>();
                return database.Table<SupplierTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// An empty table gets the whole list inserted. Otherwise every entry is updated by primary
        /// key, so entries that are not stored yet are not added.
        /// </summary>
        public void InsertorUpdateSuppliers(List<SupplierTable> supplierTable)
        {
            try
            {
                if (!TableExists<SupplierTable>(database))
                    database.CreateTable<SupplierTable>();

                if (database.Table<SupplierTable>().Count() == 0)
                    database.InsertAll(supplierTable, true);
                else
                    database.UpdateAll(supplierTable, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns all manufacturers, an empty list for a new table, or null on error.
        /// </summary>
        public List<ManufacturerTable> GetManufacturerList()
        {
            try
            {
                if (!TableExists<ManufacturerTable>(database))
                    database.CreateTable<ManufacturerTable>();
                return database.Table<ManufacturerTable>().ToList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Syncs by Description. A stored manufacturer that arrives with IsSelected false is
        /// deleted, and one that arrives selected is left unchanged. An unknown one is inserted
        /// whatever its IsSelected value. Passing known A unselected and new B gives: A removed, B
        /// added.
        /// </summary>
        public void InsertorUpdateManufacturers(List<ManufacturerTable> manufacturerTable)
        {
            try
            {
                if (!TableExists<ManufacturerTable>(database))
                    database.CreateTable<ManufacturerTable>();

                var manufacturerlist = GetManufacturerList();

                foreach (var manufacture in manufacturerTable)
                {
                    if (manufacturerlist.Where(x => x.Description == manufacture.Description).Count() > 0)
                    {
                        if (!manufacture.IsSelected)
                        {
                            database.Delete(manufacturerlist.Where(x => x.Description == manufacture.Description).FirstOrDefault());
                        }
                    }
                    else
                    {
                        database.Insert(manufacture);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Drops the manufacturer table when present; GetManufacturerList recreates it empty.
        /// </summary>
        public void clearManufactureTable()
        {
            try
            {
                if (TableExists<ManufacturerTable>(database))
                    DeleteTable<ManufacturerTable>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns the single stored BOM row, or null when the table is missing, empty or the read
        /// fails.
        /// </summary>
        public BOMTable GetBOM()
        {

            try
            {
                if (TableExists<BOMTable>(database))
                    return database.Table<BOMTable>().FirstOrDefault();
                return null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Keeps one BOM row: the first call inserts bom, and later calls copy only AssetID, Make
        /// and Model onto the stored row.
        /// </summary>
        public void InserOrUpdateBOM(BOMTable bom)
        {
            try
            {
                if (!TableExists<BOMTable>(database))
                    database.CreateTable<BOMTable>();
                var ObjBom = GetBOM();
                if (ObjBom == null)
                    database.Insert(bom);
                else
                {
                    ObjBom.AssetID = bom.AssetID;
                    ObjBom.Make = bom.Make;
                    ObjBom.Model = bom.Model;
                    database.Update(ObjBom);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Drops the BOM table; GetBOM returns null until InserOrUpdateBOM stores a row again.
        /// </summary>
        public void ClearBOM()
        {
            try
            {
                if (TableExists<BOMTable>(database))
                    DeleteTable<BOMTable>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Key-value upsert on Key. A blank key always inserts, so repeated saves with a blank key
        /// add new rows instead of updating one.
        /// </summary>
        public void InsertorUpdateUserDictionary(UserDictionaryTable UserDictionary)
        {
            try
            {
                if (!TableExists<UserDictionaryTable>(database))
                    database.CreateTable<UserDictionaryTable>();
                var Dictionary = GetUserDictionary(UserDictionary.Key);
                if (Dictionary != null && !string.IsNullOrWhiteSpace(UserDictionary.Key))
                {
                    Dictionary.Value = UserDictionary.Value;
                    database.Update(Dictionary);
                }
                else
                    database.Insert(UserDictionary);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Exact, case-sensitive key match; returns the first row or null.
        /// </summary>
        public UserDictionaryTable GetUserDictionary(string key)
        {
            try
            {
                if (!TableExists<UserDictionaryTable>(database))
                    database.CreateTable<UserDictionaryTable>();
                return database.Table<UserDictionaryTable>().Where(x => x.Key == key).FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
        }

        /// <summary>
        /// Deletes the first row with this exact key. Rows whose stored key is blank are left in
        /// place.
        /// </summary>
        public void RemoveUserDictionary(string key)
        {
            try
            {
                if (!TableExists<UserDictionaryTable>(database))
                    database.CreateTable<UserDictionaryTable>();
                var Dictionary = database.Table<UserDictionaryTable>().Where(x => x.Key == key).FirstOrDefault();
                if (Dictionary != null && !string.IsNullOrWhiteSpace(Dictionary.Key))
                {
                    database.Delete(Dictionary);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Appends addresses with no clearing and no try block, so repeated calls store duplicates
        /// and errors reach the caller.
        /// </summary>
        public void StoreVendorAddresses(List<VendorAddressTable> fullAddresses)
        {
            if (!TableExists<VendorAddressTable>(database))
                database.CreateTable<VendorAddressTable>();
            database.InsertAll(fullAddresses, true);
        }

        /// <summary>
        /// No try block, so a database error reaches the caller; WipeUserRecords calls this before
        /// dropping the table.
        /// </summary>
        internal List<PunchoutMerchantTable> GetPunchoutURL()
        {
            if (!TableExists<PunchoutMerchantTable>(database))
                database.CreateTable<PunchoutMerchantTable>();
            return database.Table<PunchoutMerchantTable>().ToList();
        }

        /// <summary>
        /// No try block; returns every stored address, or an empty list for a new table.
        /// </summary>
        public List<VendorAddressTable> GetVendorAddresses()
        {
            if (!TableExists<VendorAddressTable>(database))
                database.CreateTable<VendorAddressTable>();
            return database.Table<VendorAddressTable>().ToList();
        }

        /// <summary>
        /// Full refresh of form questions: drop, recreate and insert in one transaction.
        /// </summary>
        public void InsertFormQuestions(List<FormsTable> formQuestionList)
        {
            try
            {
                if (TableExists<FormsTable>(database))
                {
                    database.DropTable<FormsTable>();
                }
                database.CreateTable<FormsTable>();
                database.InsertAll(formQuestionList, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// DropTable here runs without a prior check, so the table is created again from the
        /// current class before the insert.
        /// </summary>
        public void InsertFormOptions(List<FormsOptionsTable> formOptionsList)
        {
            try
            {
                database.DropTable<FormsOptionsTable>();
                if (!TableExists<FormsOptionsTable>(database))
                    database.CreateTable<FormsOptionsTable>();
                database.InsertAll(formOptionsList, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Errors go to the console, not to the exception log used by the other methods, and the
        /// empty list is returned.
        /// </summary>
        public List<FormsTable> GetFormsQuestions()
        {

            List<FormsTable> formQuestionList = new List<FormsTable>();

            try
            {
                if (!TableExists<FormsTable>(database))
                {
                    database.CreateTable<FormsTable>();
                }

                formQuestionList = database.Table<FormsTable>().ToList();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return formQuestionList;
        }

        /// <summary>
        /// Same as GetFormsQuestions for the options table: it creates the table when missing,
        /// returns all rows, and writes errors to the console.
        /// </summary>
        public List<FormsOptionsTable> GetFormsOptions()
        {
            List<FormsOptionsTable> formOptionsList = new List<FormsOptionsTable>();


            try
            {
                if (!TableExists<FormsOptionsTable>(database))
                {
                    database.CreateTable<FormsOptionsTable>();
                }
                formOptionsList = database.Table<FormsOptionsTable>().ToList();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return formOptionsList;
        }

        #endregion Shared Services
    }
}
