/*
 * Holds one search result item as a bindable object. SearchListBO inherits BaseViewModel, and
 * nearly every property stores its value in a private backing field through SetProperty; views can
 * bind to these for item details, stock flags, quantities, document links and commands. The class
 * holds state only: it creates no commands or collections and sets no defaults, so each ICommand,
 * list and string starts null, each bool false and each double zero. KitItems describes one kit
 * component and is used both by SearchListBO.KitItems and by the SearchUtilityBO request. Related
 * values, such as a link and its visibility flag, are independent fields that callers must set
 * together.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    /// <summary>
    /// BaseViewModel supplies SetProperty. Setters pass their backing field to it by ref, so the
    /// store happens inside SetProperty rather than in the setter itself.
    /// </summary>
    public class SearchListBO : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the properties below; each is written only through its property's
        /// SetProperty call, so assigning a field directly would skip whatever SetProperty does on
        /// change.
        /// </summary>
        private string _imgurl;
        private string _itemid;
        private double _baseprice;
        private string _itemattributeid;
        private bool _iscatdesc;
        private bool _isclientdesc;
        private string _catalogdesc;
        private string _shortdesc;
        private string _clientdesc;
        private string _extdesc;
        private string _unspsccat;
        private string _unspsc;
        private string _supplier;
        private string _manufacturer;
        private string _mfgpartnumber;
        private double _quantityonhand;
        private double _quantity;
        private string _category;
        private string _attribute;
        private string _attributename;
        private string _uom;
        private bool _isfav;
        private bool _isstoreroomitem;
        private string _favicon;
        private ICommand _addtocartcmd;
        private ICommand _gotocatitemviewcmd;
        private ICommand  _addquantity;
        private ICommand _reducequantity;
        private ICommand _addfavcmd;
        private ICommand _showinfocmd;
        private bool _isinfo;
        private string _shipmentspec;
        private string _vendorlogo;
        private bool _vendorlogovisible;
        private string _supplierid;
        private string _mfg_std;
        private string _mfg_part_std;
        private string _mfg_part_edesc;
        private double _min_order_qty;
        private string _package_qty;
        private string _core_charge;
        private string _variable_pricing;
        private string _form;
        private bool _favIconVisible;
        private bool _isexpanded;
        private string _alt_part_number;
        private List<string> _Equivalent_Part_Number_Lookback;
        private List<KitItems> _KitItems;
        /// <summary>
        /// LongPressCommand reads _LongPressCommand, which is declared below; field order does not
        /// matter in C#.
        /// </summary>
        public ICommand LongPressCommand { get { return _LongPressCommand; } set { SetProperty(ref _LongPressCommand, value); } }
        /// <summary>
        /// This is a List, not an observable collection, so adding or removing strings in place
        /// raises nothing. Assign a new list to have the change pass through SetProperty.
        /// </summary>
        public List<string> Equivalent_Part_Number_Lookback { get { return _Equivalent_Part_Number_Lookback; } set { SetProperty(ref _Equivalent_Part_Number_Lookback, value); } }

        ICommand _LongPressCommand;
        private ObservableCollection<RecommendedItems> _AlternateParts;
        /// <summary>
        /// ObservableCollection raises its own collection-changed events on add and remove, so
        /// bound views can follow in-place changes, unlike the List properties in this class.
        /// </summary>
        public ObservableCollection<RecommendedItems> AlternateParts { get { return _AlternateParts; } set { SetProperty(ref _AlternateParts, value); } }

        private ObservableCollection<EquivalentParts> _EquivalentParts;
       
        /// <summary>
        /// EquivalentPart, in the singular, is the public name for the _EquivalentParts collection;
        /// bindings must use the property name.
        /// </summary>
        public ObservableCollection<EquivalentParts> EquivalentPart { get { return _EquivalentParts; } set { SetProperty(ref _EquivalentParts, value); } }


        public string alt_part_number
        {
            get { return _alt_part_number; }
            set { SetProperty(ref _alt_part_number, value); }
        }
        public bool IsExpanded
        {
            get { return _isexpanded; }
            set { SetProperty(ref _isexpanded, value); }
        }

        public bool FavIconVisible
        {
            get { return _favIconVisible; }
            set { SetProperty(ref _favIconVisible, value); }
        }

        private bool _quantPickerEnabled;
        /// <summary>
        /// QuantPickerEnabled and AddToCartBtnEnabled are stored flags, not computed from quantity
        /// or stock, so callers must set them when those values change.
        /// </summary>
        public bool QuantPickerEnabled
        {
            get { return _quantPickerEnabled; }
            set { SetProperty(ref _quantPickerEnabled, value); }
        }

        /// <summary>
        /// min_order_qty is a double while package_qty is a string, so comparing a quantity against
        /// the package size needs a parse first.
        /// </summary>
        public double min_order_qty
        {
            get { return _min_order_qty; }
            set { SetProperty(ref _min_order_qty, value); }
        }
        public string package_qty
        {
            get { return _package_qty; }
            set { SetProperty(ref _package_qty, value); }
        }
        /// <summary>
        /// SupplierPartNumber and ItemLocation are plain auto-properties, so they do not go through
        /// SetProperty, and a change to them is not routed through the base class.
        /// </summary>
        public string SupplierPartNumber { get; set; }
        public string ItemLocation { get; set; }

        private bool _addToCartBtnEnabled;
        public bool AddToCartBtnEnabled
        {
            get { return _addToCartBtnEnabled; }
            set { SetProperty(ref _addToCartBtnEnabled, value); }
        }

        private string _qtyonhand;
        /// <summary>
        /// Stock is held twice: qtyonhand keeps it as text and QuantityonHand as a double. They are
        /// separate fields, and setting one leaves the other unchanged.
        /// </summary>
        public string qtyonhand
        {
            get { return _qtyonhand; }
            set { SetProperty(ref _qtyonhand, value); }
        }
        private string _actualQty;
        /// <summary>
        /// ActualQty is text, unlike the numeric quantity properties, and nothing here derives it
        /// from them.
        /// </summary>
        public string ActualQty
        {
            get { return _actualQty; }
            set { SetProperty(ref _actualQty, value); }
        }
        private double _Qty;
        /// <summary>
        /// Qty, Quantity and Addqty are three separate doubles and none updates another, so a
        /// caller changing the amount shown must set the one the view binds to.
        /// </summary>
        public double Qty
        {
            get { return _Qty; }
            set { SetProperty(ref _Qty, value); }
        }

        private bool _warehouseLogoVisible;
        /// <summary>
        /// WarehouseLogoVisible is independent of IsWarehouse; setting IsWarehouse to true does not
        /// show the logo.
        /// </summary>
        public bool WarehouseLogoVisible
        {
            get { return _warehouseLogoVisible; }
            set { SetProperty(ref _warehouseLogoVisible, value); }
        }


        private bool _istruckstock;
        /// <summary>
        /// IsTruckStock, IsCrib and IsWarehouse are separate flags, and nothing stops more than one
        /// of them from being true at once.
        /// </summary>
        public bool IsTruckStock
        {
            get { return _istruckstock; }
            set { SetProperty(ref _istruckstock, value); }
        }

        private bool _iscrib;
        public bool IsCrib
        {
            get { return _iscrib; }
            set { SetProperty(ref _iscrib, value); }
        }

        private bool _iswarehouse;
        public bool IsWarehouse
        {
            get { return _iswarehouse; }
            set { SetProperty(ref _iswarehouse, value); }
        }
        private string _sap_Article_Number;
        public string SAP_Article_Number
        {
            get { return _sap_Article_Number; }
            set { SetProperty(ref _sap_Article_Number, value); }
        }

        public string ImgUrl
        {
            get { return _imgurl; }
            set { SetProperty(ref _imgurl, value); }
        }
        public string ItemId
        {
            get { return _itemid; }
            set { SetProperty(ref _itemid, value); }
        }

        /// <summary>
        /// BasePrice is a double that reads zero when unset, so a zero price can't be told apart
        /// from a missing one by value alone.
        /// </summary>
        public double BasePrice
        {
            get { return _baseprice; }
            set { SetProperty(ref _baseprice, value); }
        }

        public string  ItemAttributeId
        {
            get { return _itemattributeid; }
            set { SetProperty(ref _itemattributeid, value); }
        }

        /// <summary>
        /// IsCatDesc and IsClientDesc are stored apart from CatalogDesc and ClientDesc. The class
        /// does not pick a description, so the caller decides which text to show.
        /// </summary>
        public bool IsCatDesc
        {
            get { return _iscatdesc; }
            set { SetProperty(ref _iscatdesc, value); }
        }

        public bool  IsClientDesc
        {
            get { return _isclientdesc; }
            set { SetProperty(ref _isclientdesc, value); }
        }

        public string CatalogDesc
        {
            get { return _catalogdesc; }
            set { SetProperty(ref _catalogdesc, value); }
        }
        public string  ShortDesc
        {
            get { return _shortdesc; }
            set { SetProperty(ref _shortdesc, value); }
        }

        public string ClientDesc
        {
            get { return _clientdesc; }
            set { SetProperty(ref _clientdesc, value); }
        }

        public string ExtDesc
        {
            get { return _extdesc; }
            set { SetProperty(ref _extdesc, value); }
        }

        public string UNSPSCCat
        {
            get { return _unspsccat; }
            set { SetProperty(ref _unspsccat, value); }
        }

        public string UNSPSC
        {
            get { return _unspsc; }
            set { SetProperty(ref _unspsc, value); }
        }

        public string Supplier
        {
            get { return _supplier; }
            set { SetProperty(ref _supplier, value); }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set { SetProperty(ref _manufacturer, value); }
        }

        public string MFGPartNumber
        {
            get { return _mfgpartnumber; }
            set { SetProperty(ref _mfgpartnumber, value); }
        }

        public double QuantityonHand
        {
            get { return _quantityonhand; }
            set { SetProperty(ref _quantityonhand, value); }
        }

        public double Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        private double _Addqty;
        public double Addqty
        {
            get { return _Addqty; }
            set { SetProperty(ref _Addqty, value); }
        }

        public string Category
        {
            get { return _category; }
            set { SetProperty(ref _category, value); }
        }

        public string Attribute
        {
            get { return _attribute; }
            set { SetProperty(ref _attribute, value); }
        }

        public string AttributeName
        {
            get { return _attributename; }
            set { SetProperty(ref _attributename, value); }
        }

        public string UOM
        {
            get { return _uom; }
            set { SetProperty(ref _uom, value); }
        }
        /// <summary>
        /// IsFav, Favicon and FavIconVisible are stored apart; changing IsFav neither swaps the
        /// icon nor changes its visibility.
        /// </summary>
        public bool IsFav
        {
            get { return _isfav; }
            set { SetProperty(ref _isfav, value); }
        }
        
        public bool IsStoreRoomItem
        {
            get { return _isstoreroomitem; }
            set { SetProperty(ref _isstoreroomitem, value); }
        }

        public string Favicon
        {
            get { return _favicon; }
            set { SetProperty(ref _favicon, value); }
        }

        /// <summary>
        /// Commands are not created here, so each ICommand property stays null until a view model
        /// assigns it, and a binding to an unassigned one has nothing to execute.
        /// </summary>
        public ICommand AddtoCartCmd
        {
            get { return _addtocartcmd; }
            set { SetProperty(ref _addtocartcmd, value); }
        }

        public ICommand GoToCatItemViewCmd
        {
            get { return _gotocatitemviewcmd; }
            set { SetProperty(ref _gotocatitemviewcmd, value); }
        }
        
        public ICommand AddQuantity
        {
            get { return _addquantity; }
            set { SetProperty(ref _addquantity, value); }
        }
        public ICommand ReduceQuantity
        {
            get { return _reducequantity; }
            set { SetProperty(ref _reducequantity, value); }
        }

        public ICommand AddFavCmd
        {
            get { return _addfavcmd; }
            set { SetProperty(ref _addfavcmd, value); }
        }

        public ICommand ShowInfoCmd
        {
            get {  return _showinfocmd; }
            set {  SetProperty(ref _showinfocmd,value);  }
        }

        /// <summary>
        /// Within this class, IsInfo is a stored flag with no tie to ShowInfoCmd.
        /// </summary>
        public bool IsInfo
        {
            get { return _isinfo; }
            set { SetProperty(ref _isinfo, value); }
        }

        public string ShippingSpecs
        {
            get { return _shipmentspec; }
            set { SetProperty(ref _shipmentspec, value); }
        }

        public string VendorLogo
        {
            get { return _vendorlogo; }
            set { SetProperty(ref _vendorlogo, value); }
        }

        /// <summary>
        /// VendorLogoVisible is not derived from VendorLogo, so a missing logo still counts as
        /// visible unless the caller clears the flag.
        /// </summary>
        public bool VendorLogoVisible
        {
            get { return _vendorlogovisible; }
            set { SetProperty(ref _vendorlogovisible, value); }
        }

        public string SupplierId
        {
            get { return _supplierid; }
            set { SetProperty(ref _supplierid, value); }
        }

        public string Mfg_std
        {
            get { return _mfg_std; }
            set { SetProperty(ref _mfg_std, value); }
        }

        public string mfg_part_std
        {
            get { return _mfg_part_std; }
            set { SetProperty(ref _mfg_part_std, value); }
        }

        public string mfg_part_edesc
        {
            get { return _mfg_part_edesc; }
            set { SetProperty(ref _mfg_part_edesc, value); }
        }
        
        /// <summary>
        /// Core_Charge and Variable_Pricing are held as strings, so any numeric use needs parsing
        /// by the caller.
        /// </summary>
        public string Core_Charge
        {
            get { return _core_charge; }
            set { SetProperty(ref _core_charge, value); }
        }

        public string Variable_Pricing
        {
            get { return _variable_pricing; }
            set { SetProperty(ref _variable_pricing, value); }
        }

        public string Form
        {
            get { return _form; }
            set { SetProperty(ref _form, value); }
        }

        private string _deliversby;
        public string DeliversBy
        {
            get { return _deliversby; }
            set { SetProperty(ref _deliversby, value); }
        }

        private bool _fromfav;
        /// <summary>
        /// Fromfav is a flag set by callers; nothing in the class reads it.
        /// </summary>
        public bool Fromfav
        {
            get { return _fromfav; }
            set { SetProperty(ref _fromfav, value); }
        }

        private string _SpecificationsLink;
        /// <summary>
        /// Each document link has its own visibility flag: specifications, datasheet, installation,
        /// MSDS, parts diagram and CAD drawing. Setting a link does not set its flag, so both must
        /// be assigned. For example, a non-null DatasheetLink with IsDataSheetLinkVisible left
        /// false stays hidden.
        /// </summary>
        public string SpecificationsLink
        {
            get { return _SpecificationsLink; }
            set { SetProperty(ref _SpecificationsLink, value); }
        }
        private bool _IsSpecfLinkVisible;
        public bool IsSpecfLinkVisible
        {
            get { return _IsSpecfLinkVisible; }
            set { SetProperty(ref _IsSpecfLinkVisible, value); }
        }

        private string _DatasheetLink;
        public string DatasheetLink
        {
            get { return _DatasheetLink; }
            set { SetProperty(ref _DatasheetLink, value); }
        }
        private bool _IsDataSheetLinkVisible;
        public bool IsDataSheetLinkVisible
        {
            get { return _IsDataSheetLinkVisible; }
            set { SetProperty(ref _IsDataSheetLinkVisible, value); }
        }

        private string _InstallationLink;
        public string InstallationLink
        {
            get { return _InstallationLink; }
            set { SetProperty(ref _InstallationLink, value); }
        }
        private bool _IsInstallationLinkVisible;
        public bool IsInstallationLinkVisible
        {
            get { return _IsInstallationLinkVisible; }
            set { SetProperty(ref _IsInstallationLinkVisible, value); }
        }

        private string _MSDSLink;
        public string MSDSLink
        {
            get { return _MSDSLink; }
            set { SetProperty(ref _MSDSLink, value); }
        }
        private bool _IsMSDSLinkVisible;
        public bool IsMSDSLinkVisible
        {
            get { return _IsMSDSLinkVisible; }
            set { SetProperty(ref _IsMSDSLinkVisible, value); }
        }

        private string _PartsDiagramLink;
        public string PartsDiagramLink
        {
            get { return _PartsDiagramLink; }
            set { SetProperty(ref _PartsDiagramLink, value); }
        }
        private bool _IsPartsDiagLinkVisible;
        public bool IsPartsDiagLinkVisible
        {
            get { return _IsPartsDiagLinkVisible; }
            set { SetProperty(ref _IsPartsDiagLinkVisible, value); }
        }

        private string _CADDrawingLink;
        public string CADDrawingLink
        {
            get { return _CADDrawingLink; }
            set { SetProperty(ref _CADDrawingLink, value); }
        }
        private bool _IsCADDrawingLinkVisible;
        public bool IsCADDrawingLinkVisible
        {
            get { return _IsCADDrawingLinkVisible; }
            set { SetProperty(ref _IsCADDrawingLinkVisible, value); }
        }

        private string _AlternateItemID;
        /// <summary>
        /// AlternateItemID holds a single id and AlternateItemIDList holds a list; neither fills
        /// the other.
        /// </summary>
        public string AlternateItemID
        {
            get { return _AlternateItemID; }
            set { SetProperty(ref _AlternateItemID, value); }
        }

        private List<string> _AlternateItemIDList;
        public List<string> AlternateItemIDList
        {
            get { return _AlternateItemIDList; }
            set { SetProperty(ref _AlternateItemIDList, value); }
        }

        private bool _IsKit;
        /// <summary>
        /// IsKit is not derived from KitItems, so an item flagged as a kit can still have a null
        /// KitItems list unless the caller fills both.
        /// </summary>
        public bool IsKit
        {
            get { return _IsKit; }
            set { SetProperty(ref _IsKit, value); }
        }
        public List<KitItems> KitItems
        {
            get { return _KitItems; }
            set { SetProperty(ref _KitItems, value); }
        }

        /// <summary>
        /// kit_components is a plain auto-property that holds kit data as a string next to the
        /// typed KitItems list; nothing converts between the two.
        /// </summary>
        public string kit_components { get; set; }
        private bool _showQtyErroMsg;

        /// <summary>
        /// ShowQtyErrorMsg is a stored flag; no quantity check in this class sets it.
        /// </summary>
        public bool ShowQtyErrorMsg
        {
            get { return _showQtyErroMsg; }
            set { SetProperty(ref _showQtyErroMsg, value); }
        }

    }

    /// <summary>
    /// One kit component, made of plain auto-properties that do not go through SetProperty.
    /// </summary>
    public class KitItems
    {
        public string SupplierPartNumber { get; set; }
        /// <summary>
        /// Core defaults to a single space rather than null or empty, so a null-or-empty check on
        /// an unset Core returns false. IsCore is a separate bool and is not derived from this
        /// text.
        /// </summary>
        public string Core { get; set; } = " ";
        public string SupplierID { get; set; }
        public string MiniumOrderQty { get; set; }
        public bool IsCore { get; set; }
    }
}
