/*
 * Holds the data objects that a search feature builds and shows. SearchBO is a flat bag of
 * settable values that groups session fields, query fields, filter lists and Boolean switches for
 * one search request; apart from MfgName, every member starts at its type's default.
 * RecommendedItems and EquivalentParts are row types for lists. The first routes each write
 * through SetProperty so bound views refresh, while the second uses plain auto-properties. Both
 * carry an ICommand beside their data, so a row can be bound to an action as well as displayed.
 */
using System.Collections.Generic;
using System.Windows.Input;
using NortaTro.Models;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xamarin.Forms;

namespace NortaTro.BOs
{
    /// <summary>
    /// Every member is an auto-property with no validation, so callers must fill whichever fields
    /// the chosen search needs before the object is used.
    /// </summary>
    public class SearchBO
    {
        public string SOURCE { get; set; }

        /// <summary>
        /// MfgName defaults to a single space rather than null or empty, so an unset manufacturer
        /// still serializes as a non-empty string.
        /// </summary>
        public string MfgName { get; set; } = " ";
        public string Session_ID { get; set; }
        public string Session_USERID { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string AGENTUSERID { get; set; }
        public string AGENTUSERBU { get; set; }
        public string Session_SDIEMP { get; set; }
        public string Session_UserName { get; set; }
        public string CurrentPage_URL { get; set; }
        public string Session_SDICAT { get; set; }
        public string Session_CplusDB { get; set; }
        public string Session_CplusDbSQL { get; set; }
        public string Session_SEARCH3M { get; set; }
        public string Session_SEARCHORONASCO { get; set; }
        public string Session_SEARCHCAPP { get; set; }
        public string Session_SEARCHMSC { get; set; }
        public string Session_SEARCHIMP { get; set; }
        public string Session_SEARCHSTAUFFER { get; set; }
        public string Session_CARTTAXEXMPTFLAG { get; set; }
        public string Session_SearchQuery { get; set; }
        public string Session_AMAZONSEARCH { get; set; }
        public string SearchValue { get; set; }
        public string Query_SITE { get; set; }
        public string Query_USERID { get; set; }
        public string Query_Key { get; set; }
        public string Query_Opt { get; set; }

        public string chbCat { get; set; }
        public string Session_USESOLRSEARCH { get; set; }
        public string chbNonCat { get; set; }
        public string mfgpartno { get; set; }
        public string mfg { get; set; }
        public string SupplierID { get; set; }
        public string Quantity { get; set; }
        /// <summary>
        /// These lists start as null, not empty, so code that adds to them must create the list
        /// first, and code that reads them must check for null.
        /// </summary>
        public List<string> Catagorylist { get; set; }
        public List<string> SupplierIdList { get; set; }
        public List<string> ManufacturerList { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string AssetId { get; set; }
        public string UserId { get; set; }
        public string WorkOrder { get; set; }
        public string ShipToID { get; set; }
        /// <summary>
        /// ItemIdList follows the same rule as the other lists: it is null until assigned.
        /// </summary>
        public List<string> ItemIdList { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// The Is* flags select the search kind. With IsImageSearch, the image is carried in
        /// ImgByteCode, with ImageName as its name.
        /// </summary>
        public bool IsSupplierSearch { get; set; }
        /// <summary>
        /// The Boolean flags default to false, so a new SearchBO selects no special search kind
        /// until one is set, and nothing here stops two flags from being true at once.
        /// </summary>
        public bool IsNonCatalogSearch { get; set; }
        public string ImageUrl { get; set; }
        public string ItemID { get; set; }
        public string category { get; set; }
        public string priority_cd { get; set; }
        public bool suppliersuggestion { get; set; }
        /// <summary>
        /// ALtPartsList holds FavItemListBO entries and is null until assigned.
        /// </summary>
        public List<FavItemListBO> ALtPartsList { get; set; }
        public string kitItem { get; set; }
        public bool IsKitSearch { get; set; }
        public bool IsOnlyTruckstock { get; set; }
        public bool IsPickupSupplier { get; set; }
        public bool IsImageSearch { get; set; }
        public string ImageName { get; set; }
        public string ImgByteCode { get; set; }
    }

    /// <summary>
    /// Inherits BaseViewModel so changes raise notifications for bound views. _mfgName is public
    /// and skips those notifications when written directly.
    /// </summary>
    public class RecommendedItems : BaseViewModel
    {
        /// <summary>
        /// Apart from _mfgName, these fields are private, so outside code can change them only
        /// through the properties, which notify bound views.
        /// </summary>
        string _vendorId;
        string _itemId;
        string _shortDesc;
        string _imgUrl;
        string _mfgPartNum;
        public string _mfgName;
        ICommand _gotocatitemviewcmd;
        public string VendorID { get { return _vendorId; }set {SetProperty(ref _vendorId, value); } }
        public string ItemID { get { return _itemId; } set {SetProperty(ref _itemId, value); } }
        public string ShortDesc { get { return _shortDesc; }set {SetProperty(ref _shortDesc, value); } }
        public string ImgURL { get { return _imgUrl; }set {SetProperty(ref _imgUrl, value); } }
        public string MfgPartNum { get { return _mfgPartNum; }set {SetProperty(ref _mfgPartNum, value); } }
        public string MfgName { get { return _mfgName; } set{ SetProperty(ref _mfgName, value); } }
        /// <summary>
        /// The command is stored through SetProperty like the data fields, so replacing it also
        /// raises a notification and a bound control picks up the new action.
        /// </summary>
        public ICommand GoToCatItemViewCmd { get { return _gotocatitemviewcmd; } set { SetProperty(ref _gotocatitemviewcmd, value); } }

    }

    /// <summary>
    /// EquivalentPartsCmd is an ICommand for the view to bind; it is not a data value and is
    /// expected to be assigned after the data is loaded.
    /// </summary>
    public class EquivalentParts
    {
        /// <summary>
        /// Unlike RecommendedItems, these properties raise no change notifications, so a bound view
        /// shows the values present when it binds and misses later writes.
        /// </summary>
        public string Supplier_Part_Num { get; set; }
        public string MANUFACTURER { get; set; }
        public string MFG_PART_NUM { get; set; }
        public string Supplier { get; set; }
        public string Desc { get; set; }
        public string Vendor_Id { get; set; }
        public ICommand EquivalentPartsCmd { get; set; }

    }
}
