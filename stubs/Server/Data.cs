// Stand-in for the company's backend database: the records of seed.json (beside the server), loaded into memory at
// start and changed there by the handlers. Nothing is written back to the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace NortaTro.Server
{
    public class Data
    {
        public Config Config { get; set; }
        public List<Site> Sites { get; set; } = new List<Site>();
        public List<User> Users { get; set; } = new List<User>();
        public List<ShipTo> ShipTos { get; set; } = new List<ShipTo>();
        public List<Employee> Employees { get; set; } = new List<Employee>();
        public List<Supplier> Suppliers { get; set; } = new List<Supplier>();
        public List<Manufacturer> Manufacturers { get; set; } = new List<Manufacturer>();
        public List<Unit> Units { get; set; } = new List<Unit>();
        public List<Item> Items { get; set; } = new List<Item>();
        public List<Order> Orders { get; set; } = new List<Order>();
        public List<Notification> Notifications { get; set; } = new List<Notification>();
        public List<CartLine> CartLines { get; set; } = new List<CartLine>();
        /// <summary>The carrier's services and packages for core return labels.</summary>
        public List<ShipService> ShipServices { get; set; } = new List<ShipService>();
        public List<ShipPackage> ShipPackages { get; set; } = new List<ShipPackage>();

        // Work orders, their trades and the assets they name.
        public List<WorkOrder> WorkOrders { get; set; } = new List<WorkOrder>();
        public List<Trade> Trades { get; set; } = new List<Trade>();
        public List<Asset> Assets { get; set; } = new List<Asset>();
        /// <summary>The branches suppliers take call-in requests at; the requests and uploaded files (path to bytes) sent.</summary>
        public List<SupplierBranch> SupplierBranches { get; set; } = new List<SupplierBranch>();
        public List<SupplierRequest> SupplierRequests { get; set; } = new List<SupplierRequest>();
        public Dictionary<string, byte[]> Uploads { get; } = new Dictionary<string, byte[]>();
        /// <summary>Purchase orders raised with suppliers for work orders (advanced supplier order entry).</summary>
        public List<PurchaseOrder> PurchaseOrders { get; set; } = new List<PurchaseOrder>();

        // The cart's delivery options and submit: the carrier's hold-at-location sites, the places of the postal
        // codes a locator knows, the reasons a reorder may give, the order survey's questions and the answers given.
        public List<HoldLocation> HoldLocations { get; set; } = new List<HoldLocation>();
        public List<PostalCode> PostalCodes { get; set; } = new List<PostalCode>();
        public List<ReorderReason> ReorderReasons { get; set; } = new List<ReorderReason>();
        public List<SurveyQuestion> SurveyQuestions { get; set; } = new List<SurveyQuestion>();
        public List<SurveyAnswer> SurveyAnswers { get; } = new List<SurveyAnswer>();

        // Item forms: the forms an item's Form attribute names, with their questions; the lock and key forms'
        // drop-down values by supplier; each swing door location's hardware (GetSwingFormDetails' columns, by name).
        public List<Form> Forms { get; set; } = new List<Form>();
        public List<FormDropDown> FormDropDowns { get; set; } = new List<FormDropDown>();
        public List<Dictionary<string, string>> SwingDoors { get; set; } = new List<Dictionary<string, string>>();

        // Non-catalog requests and punch-out: the users' sourced non-catalog carts, kept on the server; the
        // suppliers' web shops and the baskets made in them (by basket ID, which the shop's link back names).
        public List<NonCatalogLine> NonCatalogLines { get; } = new List<NonCatalogLine>();
        public List<PunchoutShop> PunchoutShops { get; set; } = new List<PunchoutShop>();
        public Dictionary<string, PunchoutBasket> PunchoutBaskets { get; } = new Dictionary<string, PunchoutBasket>();

        // Kept while the server runs: signed-in sessions, the devices registered for push, the app's logged errors.
        public Dictionary<string, Session> Sessions { get; } = new Dictionary<string, Session>();
        public List<Device> Devices { get; } = new List<Device>();
        public List<string> Logs { get; } = new List<string>();
        /// <summary>The app's usage events (SendAnalytics), each the App record the app sent.</summary>
        public List<Dictionary<string, string>> Analytics { get; } = new List<Dictionary<string, string>>();

        /// <summary>The data the server last loaded: what a test in the server's process looks at.</summary>
        public static Data Current { get; private set; }

        public static Data Load(string path)
        {
            return Current = JsonSerializer.Deserialize<Data>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });
        }

        public User FindUser(string userId)
        {
            return string.IsNullOrWhiteSpace(userId) ? null : Users.FirstOrDefault(u => string.Equals(u.UserID, userId.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public Site FindSite(string businessUnit)
        {
            return Sites.FirstOrDefault(s => string.Equals(s.BusinessUnit, businessUnit, StringComparison.OrdinalIgnoreCase));
        }

        public Supplier FindSupplier(string supplierId)
        {
            return Suppliers.FirstOrDefault(s => string.Equals(s.SupplierID, supplierId, StringComparison.OrdinalIgnoreCase));
        }

        public Manufacturer FindManufacturer(string manufacturerId)
        {
            return Manufacturers.FirstOrDefault(m => string.Equals(m.ManufacturerID, manufacturerId, StringComparison.OrdinalIgnoreCase));
        }

        public Item FindItem(string itemId)
        {
            return Items.FirstOrDefault(i => string.Equals(i.ItemID, itemId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The user signed in with this access token, while it has not expired.</summary>
        public User UserOfToken(string token)
        {
            if (token != null && Sessions.TryGetValue(token, out Session session) && session.Expires > DateTime.UtcNow)
            {
                return FindUser(session.UserID);
            }
            return null;
        }
    }

    public class Config
    {
        /// <summary>The app version each platform must run (Mobile_GetConfigurations); Android compares 3 characters.</summary>
        public Dictionary<string, string> AppVersions { get; set; } = new Dictionary<string, string>();
        public bool IsPRODDB { get; set; }
        public string Environment { get; set; }
        public string NonCatalogFilePath { get; set; }
        /// <summary>Client_ID and SSO_Domain go out AES-encrypted with this key, as the loading page decrypts them.</summary>
        public string ConfigKey { get; set; }
        public string ClientId { get; set; }
        public string SsoDomain { get; set; }
        public int TokenLifetimeSeconds { get; set; }
        /// <summary>Wrong passwords in a row after which the account is locked until its password is reset.</summary>
        public int LockAfterFailures { get; set; }
        public string ReleaseNotesUrl { get; set; }
        /// <summary>The carrier's tracking page; {0} is the tracking number.</summary>
        public string TrackingUrl { get; set; }
        /// <summary>The help desk's new-incident page (PassThroughAuthe_PassAutheInitialize) and TechVault's address
        /// (GetEncryptedCredentials).</summary>
        public string HelpDeskUrl { get; set; }
        public string TechVaultUrl { get; set; }
        public List<ReleaseNote> ReleaseNotes { get; set; } = new List<ReleaseNote>();
        /// <summary>The reasons an approver may give for declining an order or a line.</summary>
        public List<string> DeclineReasons { get; set; } = new List<string>();
    }

    public class ReleaseNote
    {
        public string Title { get; set; }
        public DateTime Date { get; set; }
    }

    public class Site
    {
        public string BusinessUnit { get; set; }
        public string Name { get; set; }
        /// <summary>Site-wide columns of the sign-in user data (Session_*), by column name.</summary>
        public Dictionary<string, string> Session { get; set; } = new Dictionary<string, string>();
        /// <summary>The home page's feature flags (FrontEndFlags), by flag name.</summary>
        public Dictionary<string, bool> Features { get; set; } = new Dictionary<string, bool>();
        public string SiteContractFlag { get; set; }
        public string ContactVisible { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public List<string> HoldAtLocationCountries { get; set; } = new List<string>();
        public List<string> SortColumns { get; set; } = new List<string>();
        public List<ExternalSite> ExternalSites { get; set; } = new List<ExternalSite>();
    }

    public class ExternalSite
    {
        public string Description { get; set; }
        public string Url { get; set; }
    }

    public class User
    {
        public string UserID { get; set; }
        public string Password { get; set; }
        public string BusinessUnit { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        /// <summary>Session_SDIEMP: "GARDETRA" for the company's own staff, else the customer's.</summary>
        public string Kind { get; set; }
        /// <summary>Session_USERTYPE, e.g. USER or CORPADMIN.</summary>
        public string UserType { get; set; }
        public string EmployeeID { get; set; }
        public string ShipTo { get; set; }
        public string HomeStore { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        /// <summary>Three-letter country (USA, CAN, MEX, ...).</summary>
        public string Location { get; set; }
        public bool TermsAccepted { get; set; }
        /// <summary>Set after a password reset: the next sign-in must change the password first.</summary>
        public bool MustChangePassword { get; set; }
        public bool Locked { get; set; }
        public int FailedAttempts { get; set; }
        /// <summary>Menu entries the user may open (ISA_IDENTIFIER_NAME), e.g. "Order Status Report".</summary>
        public List<string> Menus { get; set; } = new List<string>();
        /// <summary>Rights such as ADDCART.</summary>
        public List<string> Privileges { get; set; } = new List<string>();
        public List<FavPage> FavPages { get; set; } = new List<FavPage>();
        public List<FavItem> FavItems { get; set; } = new List<FavItem>();
        /// <summary>The saved order status filter (OrderStatus_btnSavePrefs_Click), as the SavedPrefTable row; null: none.</summary>
        public Dictionary<string, string> OrderStatusPreference { get; set; }
        /// <summary>The user who approves requests in this user's place (UserID), if any.</summary>
        public string AlternateApprover { get; set; }
        /// <summary>The order statuses this user is e-mailed about (EMAILCRE01 ... EMAILDLF16).</summary>
        public List<string> OrderStatusEmails { get; set; } = new List<string>();
        /// <summary>Columns of the sign-in user data for this user alone, over the site's.</summary>
        public Dictionary<string, string> Session { get; set; } = new Dictionary<string, string>();
        /// <summary>The user's sign-ins to outside sites ("user|password") by kind, L Microsoft, H the equipment portal;
        /// the day of the last refresh.</summary>
        public Dictionary<string, string> SiteLogins { get; set; } = new Dictionary<string, string>();
        public string LastRefresh { get; set; }
    }

    public class FavPage
    {
        public string PageID { get; set; }
        public string Title { get; set; }
    }

    public class FavItem
    {
        public string ItemID { get; set; }
        public string SupplierID { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string Description { get; set; }
        public string Comments { get; set; }
        /// <summary>The user's own picture of it; a non-catalog item's own description, maker, part numbers and unit.</summary>
        public string Image { get; set; }
        public string ItemDescription { get; set; }
        public string Manufacturer { get; set; }
        public string MfgPartNumber { get; set; }
        public string SupplierPartNumber { get; set; }
        public string UOM { get; set; }
    }

    public class ShipTo
    {
        public string CustID { get; set; }
        public string Name { get; set; }
        public string BusinessUnit { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Country { get; set; }
        /// <summary>The company warehouse (a supplier) that serves this store, if any.</summary>
        public string WarehouseSupplierID { get; set; }
    }

    public class Employee
    {
        public string EmployeeID { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string BusinessUnit { get; set; }
    }

    public class Supplier
    {
        public string SupplierID { get; set; }
        public string Name { get; set; }
        public string SetID { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Postal { get; set; }
        public string Phone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>Orders may be picked up at its branches.</summary>
        public bool Pickup { get; set; }
        /// <summary>Ships to a carrier's hold-at-location.</summary>
        public bool HoldAtLocation { get; set; }
        /// <summary>The vendor location of its pickup branch.</summary>
        public string Location { get; set; }
    }

    public class Manufacturer
    {
        public string ManufacturerID { get; set; }
        public string Name { get; set; }
    }

    public class Unit
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    public class Item
    {
        public string ItemID { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string UNSPSC { get; set; }
        public string ManufacturerID { get; set; }
        public string MfgPartNumber { get; set; }
        public string UOM { get; set; }
        public string Image { get; set; }
        public List<Offer> Offers { get; set; } = new List<Offer>();
        /// <summary>Attribute name and value (Size, Material...), which the search result filter offers.</summary>
        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
        /// <summary>More pictures of the item; a picture a user uploads joins them.</summary>
        public List<string> Images { get; set; } = new List<string>();
        /// <summary>A kit's parts, each one supplier's part in a quantity per kit.</summary>
        public List<KitPart> Kit { get; set; } = new List<KitPart>();
        /// <summary>Items that can be ordered in place of this one.</summary>
        public List<string> Alternates { get; set; } = new List<string>();
        /// <summary>The equipment (make, model) the part also fits.</summary>
        public List<AlsoFit> AlsoFits { get; set; } = new List<AlsoFit>();
        /// <summary>The site storeroom's own stock, not the catalogue's (a search row's CatlgOrNotCatlg NA).</summary>
        public bool StoreRoom { get; set; }
    }

    public class KitPart
    {
        public string SupplierID { get; set; }
        public string SupplierPartNumber { get; set; }
        public double Quantity { get; set; } = 1;
    }

    public class AlsoFit
    {
        public string Make { get; set; }
        public string Model { get; set; }
    }

    /// <summary>One supplier's offer of a catalogue item.</summary>
    public class Offer
    {
        public string SupplierID { get; set; }
        public string SupplierPartNumber { get; set; }
        public double Price { get; set; }
        public double MinOrderQty { get; set; } = 1;
        /// <summary>The company warehouse's stock, "quantity^location^flag": t on the user's truck, c in the crib.</summary>
        public string Stock { get; set; }
        /// <summary>The refund for the old part returned, charged until it is.</summary>
        public double? CoreCharge { get; set; }
    }

    public class Order
    {
        public string OrderNo { get; set; }
        public string UserID { get; set; }
        public string BusinessUnit { get; set; }
        public string ShipTo { get; set; }
        public string WorkOrder { get; set; }
        /// <summary>e.g. Waiting Requestor Approval, Approved, Shipped, Delivered, Cancelled.</summary>
        public string Status { get; set; }
        public DateTime OrderDate { get; set; }
        /// <summary>The user whose approval the order waits for.</summary>
        public string ApproverID { get; set; }
        /// <summary>Set when the user keeps the order as a favourite.</summary>
        public string FavCategory { get; set; }
        public string FavSubCategory { get; set; }
        public string FavDescription { get; set; }
        /// <summary>The favourite's picture, and the colleagues (user IDs) it was shared with, who see it among theirs.</summary>
        public string FavImage { get; set; }
        public List<string> FavSharedWith { get; set; } = new List<string>();
        /// <summary>The GUID the app submitted the order with (GetOrderNum); the carrier's site it is held at, if any.</summary>
        public string UniqueGuid { get; set; }
        public string HoldAtLocation { get; set; }
        public List<OrderLine> Lines { get; set; } = new List<OrderLine>();
    }

    public class OrderLine
    {
        public int LineNo { get; set; }
        public string ItemID { get; set; }
        public string SupplierID { get; set; }
        public double Quantity { get; set; }
        public double Price { get; set; }
        public string UOM { get; set; }
        /// <summary>Set for a line that is not the catalogue item's own description (a core charge, a non-catalog item).</summary>
        public string Description { get; set; }
        /// <summary>The line's status code (OrderStatusHandlers.Statuses); null: as the order's status.</summary>
        public string Status { get; set; }
        /// <summary>The supplier's pickup branch (its Location) for a line picked up there.</summary>
        public string Location { get; set; }
        public string TrackingNumber { get; set; }
        /// <summary>The core return label of a core charge line.</summary>
        public string CoreTrackingNumber { get; set; }
        public string CoreShipDate { get; set; }
        /// <summary>The approver's decision on the line (Approved or Declined); null while it waits.</summary>
        public string Approval { get; set; }
        public string DeclineReason { get; set; }
        public string DeclineComments { get; set; }
    }

    public class ShipService
    {
        public string ServiceID { get; set; }
        public string Description { get; set; }
    }

    public class ShipPackage
    {
        public string PackageID { get; set; }
        public string Description { get; set; }
        public double MaxWeightLbs { get; set; }
    }

    public class Notification
    {
        public double NotifyID { get; set; }
        public string UserID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public string Link { get; set; }
        public DateTime Received { get; set; }
        public bool Archived { get; set; }
    }

    /// <summary>A line of a user's cart as the server keeps it.</summary>
    public class CartLine
    {
        public string UniqNum { get; set; }
        public string UserID { get; set; }
        public string ItemID { get; set; }
        public string SupplierID { get; set; }
        public double Quantity { get; set; }
        public string DueDate { get; set; }
        public string Notes { get; set; }
        public string Priority { get; set; }
        public string EmployeeID { get; set; }
        public string ChargeCode { get; set; }
        /// <summary>Set for a line that is not a catalogue item (a non-catalog request).</summary>
        public string Description { get; set; }
        /// <summary>The files attached to the line (a filled form's PDF).</summary>
        public List<string> FilePath { get; set; } = new List<string>();
    }

    public class Session
    {
        public string UserID { get; set; }
        public DateTime Issued { get; set; }
        public DateTime Expires { get; set; }
    }

    public class Device
    {
        public string UserID { get; set; }
        public string BusinessUnit { get; set; }
        public string Platform { get; set; }
        public string FirebaseToken { get; set; }
        public long TokenExpiresIn { get; set; }
    }

    /// <summary>A store's work order (tracking number) from the service-management system.</summary>
    public class WorkOrder
    {
        public string Number { get; set; }
        public string BusinessUnit { get; set; }
        /// <summary>The store (ShipTo CustID) the work is for.</summary>
        public string ShipTo { get; set; }
        public string AssetID { get; set; }
        public string Priority { get; set; }
        public string Trade { get; set; }
        public string Category { get; set; }
        public string NTE { get; set; }
        public string Type { get; set; }
        public string PurchaseNumber { get; set; }
        public string Notes { get; set; }
    }

    /// <summary>A work order trade and the catalogue categories of its parts.</summary>
    public class Trade
    {
        public string Name { get; set; }
        public List<string> Categories { get; set; } = new List<string>();
    }

    /// <summary>A machine at a store; its QR code is its asset ID; Parts are the item IDs of its parts list.</summary>
    public class Asset
    {
        public string AssetID { get; set; }
        public string BusinessUnit { get; set; }
        public string Description { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string SerialNo { get; set; }
        public List<string> Parts { get; set; } = new List<string>();
    }

    /// <summary>A supplier's branch; Location (its address code) is blank where it takes no call-in requests.</summary>
    public class SupplierBranch
    {
        public string SupplierID { get; set; }
        public string Location { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Phone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>Supplier part number and quantity on hand at the branch (real-time availability for pickup).</summary>
        public Dictionary<string, double> Stock { get; set; } = new Dictionary<string, double>();
    }

    /// <summary>A supplier call-in request (InsertSupplier_Entry).</summary>
    public class SupplierRequest
    {
        public string ReqID { get; set; }
        public string UserID { get; set; }
        public string SupplierID { get; set; }
        public string Location { get; set; }
        public string WorkOrder { get; set; }
        public string ShipTo { get; set; }
        public string AssetID { get; set; }
        public string Comments { get; set; }
        public bool Pickup { get; set; }
        public List<string> Files { get; set; } = new List<string>();
    }

    public class PurchaseOrder
    {
        public string POID { get; set; }
        public string OrderNo { get; set; }
        public string UserID { get; set; }
        public string BusinessUnit { get; set; }
        public string SupplierID { get; set; }
        public string WorkOrder { get; set; }
        public DateTime Created { get; set; }
    }

    /// <summary>A carrier's site that holds a parcel for pickup; Opens and Closes (Monday to Saturday), none: open all day.</summary>
    public class HoldLocation
    {
        public string LocationID { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Postal { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Opens { get; set; }
        public string Closes { get; set; }
    }

    public class PostalCode
    {
        public string Code { get; set; }
        public string Country { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class ReorderReason
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }

    public class SurveyQuestion
    {
        public int QuestionNo { get; set; }
        public string Question { get; set; }
    }

    public class SurveyAnswer
    {
        public string UserID { get; set; }
        public int QuestionNo { get; set; }
        public int Score { get; set; }
        public string Comments { get; set; }
    }

    /// <summary>A form an item's Form attribute names (Name lowercase); its questions in order.</summary>
    public class Form
    {
        public string Name { get; set; }
        public List<FormQuestion> Questions { get; set; } = new List<FormQuestion>();
    }

    /// <summary>Type: text, number (Min, Max), textarea, dropdown, choice, check (Options) or attachment; the question's info
    /// icon shows Info, else the picture at Attachment with its label and description.</summary>
    public class FormQuestion
    {
        public int No { get; set; }
        public string Text { get; set; }
        public string Type { get; set; }
        public bool Mandatory { get; set; }
        public double? MaxLength { get; set; }
        public double? Min { get; set; }
        public double? Max { get; set; }
        public string Placeholder { get; set; }
        public string Prefill { get; set; }
        public string Info { get; set; }
        public string Attachment { get; set; }
        public string AttachmentLabel { get; set; }
        public string AttachmentDesc { get; set; }
        public List<string> Options { get; set; } = new List<string>();
    }

    /// <summary>The values a supplier offers for one label (Department, Key Band Color...) of a lock or key form.</summary>
    public class FormDropDown
    {
        public string SupplierID { get; set; }
        public string Form { get; set; }
        public string Label { get; set; }
        public List<string> Values { get; set; } = new List<string>();
    }

    /// <summary>A line of a user's sourced non-catalog cart (JalvaviaNonCatalog_*).</summary>
    public class NonCatalogLine
    {
        public int UniqNum { get; set; }
        public string UserID { get; set; }
        public string ItemID { get; set; }
        public string Description { get; set; }
        public string Manufacturer { get; set; }
        public string MfgPartNumber { get; set; }
        public string UOM { get; set; }
        public double Quantity { get; set; }
        /// <summary>"R" for a rush line, else blank.</summary>
        public string Priority { get; set; }
        public string Supplier { get; set; }
        public string SupplierPartNumber { get; set; }
        /// <summary>The uploaded files, "path|path".</summary>
        public string Files { get; set; }
    }

    /// <summary>A supplier's web shop that the punch-out opens, with the parts it sells.</summary>
    public class PunchoutShop
    {
        public string SupplierID { get; set; }
        public string Name { get; set; }
        public string BusinessUnit { get; set; }
        public List<ShopPart> Parts { get; set; } = new List<ShopPart>();
    }

    public class ShopPart
    {
        public string PartID { get; set; }
        public string Description { get; set; }
        public double Price { get; set; }
        public string UOM { get; set; }
        public string Manufacturer { get; set; }
        public string MfgPartNumber { get; set; }
    }

    /// <summary>A user's basket in a supplier's shop: part ID to quantity.</summary>
    public class PunchoutBasket
    {
        public string ID { get; set; }
        public string UserID { get; set; }
        public string SupplierID { get; set; }
        public Dictionary<string, double> Parts { get; } = new Dictionary<string, double>();
    }
}
