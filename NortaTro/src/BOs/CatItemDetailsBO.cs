/*
 * Defines the objects that hold one catalog item's details for display. CatItemDetailsBO is the
 * root: it carries the item's scalar fields, document links with their visibility flags, attribute
 * and part collections, and one instance each of the detail, usage, issues, other-site, bin,
 * purchase-history and transaction objects. The root and CatDetailsBO, ItemDetBO and ItemDetListBO
 * store most values in private backing fields through the SetProperty helper inherited from
 * BaseViewModel. The remaining classes are plain auto-property holders with no base class. No
 * member computes or validates a value; each getter returns the stored field or auto-property as
 * it was set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    /// <summary>
    /// Root object for one item. Callers fill it field by field and may replace any nested object
    /// or collection later, since each of those also has a setter.
    /// </summary>
    public class CatItemDetailsBO : BaseViewModel
    {
        /// <summary>
        /// These two are public fields, not properties, so assigning them never goes through
        /// SetProperty and they cannot be reached through a property getter.
        /// </summary>
        public double BasePrice;
        public string SupplierID;
        /// <summary>
        /// Each private field below backs the property of the matching name further down. Assign
        /// through the property, not the field, so the write goes through SetProperty.
        /// </summary>
        private string _itemLocation;
        private string _sap_Article_Number;
        private int _OrderQty;
        private string _ShippingSpecs;
        private bool _IsShipsByVisible;
        /// <summary>
        /// The numeric minimum and its text form are separate fields. Setting one does not update
        /// the other, so a caller that changes the number must also set the text if both are shown.
        /// </summary>
        private double _min_order_qty;
        private string _min_order_qty_text;
        private string _packageQty;
        private string _supplierName;
        private string _itemID;
        private string _itemID_Without_Prefix;
        private string _itemImage;
        private string _noun;
        private string _manufacturer;
        private string _description;
        private string _mfg_part_edesc;
        private string _extDescription;
        private string _client;
        private string _itemGroup;
        private string _catalogPath;
        private string _uom;
        private string _rfq;
        private string _category;
        private string _modifiers;
        private string _mfgPartNumber;
        private string _unspsc;
        private string _itemType;
        private string _currQuantityTotal;
        private string _preQuantityTotal;
        private string _SpecificationsLink;
        /// <summary>
        /// Each link string is paired with its own visibility flag. Nothing here derives the flag
        /// from the link, so an empty link stays "visible" until the caller sets the flag to false.
        /// </summary>
        private bool _IsSpecfLinkVisible;
        private string _DatasheetLink;
        private bool _IsDataSheetLinkVisible;
        private string _InstallationLink;
        private bool _IsInstallationLinkVisible;
        private string _MSDSLink;
        private bool _IsMSDSLinkVisible;
        private string _PartsDiagramLink;
        private bool _IsPartsDiagLinkVisible;
        private string _CADDrawingLink;
        private bool _IsCADDrawingLinkVisible;
        private string _alt_part_number;
        /// <summary>
        /// Collection fields start as null. Consumers must allow for null until a caller assigns a
        /// collection.
        /// </summary>
        private ObservableCollection<AttributeNameValuePair> _attributes;
        private ObservableCollection<RecommendedItems> _AlternateParts;
        private ObservableCollection<EquivalentParts> _EquivalentParts;
        /// <summary>
        /// References to nested detail objects; like the collections, they are null until assigned.
        /// </summary>
        private CatDetailsBO _catDetailsBO;
        private ItemDetBO _itemDetObj;
        private UsageBO _usageObj;
        private IssuesBO _issuesObj;
        private SearchOtherSitesBO _searchOtherSitesObj;
        private BinLocationBO _binLocationObj;
        private PurchaseHistoryBO _purchaseHistoryObj;
        private TransactionsBO _transactionsObj;
        private string _variablepricing;
        private string _corecharges;
        /// <summary>
        /// The string field _kit_Item backs the string property KitItem, and the list field
        /// _KitItem backs the list property kit_Item. The names differ only in case and
        /// underscores, so check the type before using either one.
        /// </summary>
        private string _kit_Item;
        private List<KitItems> _KitItem;
        private bool _IsKit;
        /// <summary>
        /// Auto-property with no SetProperty call, unlike most neighbours.
        /// </summary>
        public string SupplierPartNumber { get; set; }
        /// <summary>
        /// Each setter passes its backing field by ref, so SetProperty can write the new value
        /// straight into the field. The nameof argument stays correct if the property is renamed.
        /// </summary>
        public string ItemLocation { get { return _itemLocation; } set { SetProperty(ref _itemLocation, value, nameof(ItemLocation)); } }
        public string SAP_Article_Number { get { return _sap_Article_Number; } set { SetProperty(ref _sap_Article_Number, value, nameof(SAP_Article_Number)); } }
        public int OrderQty { get { return _OrderQty; } set { SetProperty(ref _OrderQty, value, nameof(OrderQty)); } }
        public string ShippingSpecs { get { return _ShippingSpecs; } set { SetProperty(ref _ShippingSpecs, value, nameof(ShippingSpecs)); } }
        public bool IsShipsByVisible { get { return _IsShipsByVisible; } set { SetProperty(ref _IsShipsByVisible, value, nameof(IsShipsByVisible)); } }
        public double min_order_qty { get { return _min_order_qty; } set { SetProperty(ref _min_order_qty, value, nameof(min_order_qty)); } }
        public string min_order_qty_text { get { return _min_order_qty_text; } set { SetProperty(ref _min_order_qty_text, value, nameof(min_order_qty_text)); } }
        public string PackageQty { get { return _packageQty; } set { SetProperty(ref _packageQty, value, nameof(PackageQty)); } }
        public string SupplierName { get { return _supplierName; } set { SetProperty(ref _supplierName, value, nameof(SupplierName)); } }
        public string ItemID { get { return _itemID;} set {SetProperty(ref _itemID, value, nameof(ItemID)); } }
        public string ItemID_Without_Prefix { get { return _itemID_Without_Prefix; } set { SetProperty(ref _itemID_Without_Prefix, value, nameof(ItemID_Without_Prefix)); } }
        /// <summary>
        /// These setters pass the property name as a string literal. Renaming the property without
        /// editing the literal leaves a stale name, which nameof would have avoided.
        /// </summary>
        public string ItemImage { get { return _itemImage; } set { SetProperty(ref _itemImage, value, "ItemImage"); } }
        public string Noun { get { return _noun; } set { SetProperty(ref _noun, value, "Noun"); } }
        public string Manufacturer { get { return _manufacturer; } set { SetProperty(ref _manufacturer, value, "Manufacturer"); } }
        /// <summary>
        /// From here on, many setters pass no name argument, so the name SetProperty receives comes
        /// from its own parameter default.
        /// </summary>
        public string Description { get { return _description;} set { SetProperty(ref _description, value); } }
        /// <summary>
        /// Property Mg_part_edesc wraps the field _mfg_part_edesc; the property and field names do
        /// not match.
        /// </summary>
        public string Mg_part_edesc { get { return _mfg_part_edesc; } set { SetProperty(ref _mfg_part_edesc, value); } }
        public string ExtDescription { get { return _extDescription;} set { SetProperty(ref _extDescription, value); } }
        public string Client { get { return _client; }  set { SetProperty(ref _client, value);  } }
        public string ItemGroup { get { return _itemGroup; } set { SetProperty(ref _itemGroup, value);} }
        public string CatalogPath { get { return _catalogPath; } set { SetProperty(ref _catalogPath, value); } }
        public string UOM { get { return _uom; } set { SetProperty(ref _uom, value); } }
        public string RFQ { get { return _rfq; } set { SetProperty(ref _rfq, value); } }
        public string Category { get { return _category; } set { SetProperty(ref _category, value); } }
        public string Modifiers { get { return _modifiers; } set { SetProperty(ref _modifiers, value); } }
        public string MFGPartNumber { get { return _mfgPartNumber; } set { SetProperty(ref _mfgPartNumber, value); } }
        public string UNSPSC { get { return _unspsc; } set { SetProperty(ref _unspsc, value); } }
        public string ItemType { get { return _itemType; } set { SetProperty(ref _itemType, value, nameof(ItemType)); } }
        /// <summary>
        /// The enum and its string form are two independent auto-properties. Neither goes through
        /// SetProperty, and nothing keeps the two in agreement.
        /// </summary>
        public LineItemType LineItemType { get; set; }
        public string LineItemTypeString { get; set; }
        /// <summary>
        /// Quantity totals are kept as strings on the root. They are separate from UsageObj's
        /// CurrQuantity and PreQuantity, so updating one does not change the other.
        /// </summary>
        public string CurrQuantityTotal { get { return _currQuantityTotal; } set { SetProperty(ref _currQuantityTotal, value, nameof(CurrQuantityTotal)); } }
        public string PreQuantityTotal { get { return _preQuantityTotal; } set { SetProperty(ref _preQuantityTotal, value, nameof(PreQuantityTotal)); } }
        public string SpecificationsLink { get { return _SpecificationsLink; } set { SetProperty(ref _SpecificationsLink, value); } }
        /// <summary>
        /// The visibility setter stores only the flag. To hide a link, set this flag to false;
        /// clearing the link string alone does not change it.
        /// </summary>
        public bool IsSpecfLinkVisible { get { return _IsSpecfLinkVisible; } set { SetProperty(ref _IsSpecfLinkVisible, value); } }
        public string DatasheetLink { get { return _DatasheetLink; } set { SetProperty(ref _DatasheetLink, value); } }
        public bool IsDataSheetLinkVisible { get { return _IsDataSheetLinkVisible; } set { SetProperty(ref _IsDataSheetLinkVisible, value); } }
        public string InstallationLink { get { return _InstallationLink; } set { SetProperty(ref _InstallationLink, value); } }
        public bool IsInstallationLinkVisible { get { return _IsInstallationLinkVisible; } set { SetProperty(ref _IsInstallationLinkVisible, value); } }
        public string MSDSLink { get { return _MSDSLink; } set { SetProperty(ref _MSDSLink, value); } }
        public bool IsMSDSLinkVisible { get { return _IsMSDSLinkVisible; } set { SetProperty(ref _IsMSDSLinkVisible, value); } }
        public string PartsDiagramLink { get { return _PartsDiagramLink; } set { SetProperty(ref _PartsDiagramLink, value); } }
        public bool IsPartsDiagLinkVisible { get { return _IsPartsDiagLinkVisible; } set { SetProperty(ref _IsPartsDiagLinkVisible, value); } }
        public string CADDrawingLink { get { return _CADDrawingLink; } set { SetProperty(ref _CADDrawingLink, value); } }
        public bool IsCADDrawingLinkVisible { get { return _IsCADDrawingLinkVisible; } set { SetProperty(ref _IsCADDrawingLinkVisible, value); } }
        public string alt_part_number { get { return _alt_part_number; } set { SetProperty(ref _alt_part_number, value); } }
        /// <summary>
        /// Adding to or removing from an ObservableCollection raises its own CollectionChanged
        /// event. Assigning a whole new collection goes through SetProperty on this object instead.
        /// </summary>
        public ObservableCollection<AttributeNameValuePair> Attributes { get { return _attributes; } set { SetProperty(ref _attributes, value); } }
        public ObservableCollection<RecommendedItems> AlternateParts { get { return _AlternateParts; } set { SetProperty(ref _AlternateParts, value); } }
        public ObservableCollection<EquivalentParts> EquivalentParts { get { return _EquivalentParts; } set { SetProperty(ref _EquivalentParts, value); } }
        /// <summary>
        /// Each nested object is replaced as a whole through SetProperty. Changing a property
        /// inside UsageBO, IssuesBO and the other plain classes does not touch this setter.
        /// </summary>
        public CatDetailsBO CatDetailsObj { get { return _catDetailsBO; } set { SetProperty(ref _catDetailsBO, value); } }
        public ItemDetBO ItemDetObj { get { return _itemDetObj; } set { SetProperty(ref _itemDetObj, value); } }
        public UsageBO UsageObj { get { return _usageObj; } set { SetProperty(ref _usageObj, value); } }
        public IssuesBO IssuesObj { get { return _issuesObj; } set { SetProperty(ref _issuesObj, value); } }
        public SearchOtherSitesBO SearchOtherSitesObj { get { return _searchOtherSitesObj; } set { SetProperty(ref _searchOtherSitesObj, value); } }
        public BinLocationBO BinLocationObj { get { return _binLocationObj; } set { SetProperty(ref _binLocationObj, value); } }
        public PurchaseHistoryBO PurchaseHistoryObj { get { return _purchaseHistoryObj; } set { SetProperty(ref _purchaseHistoryObj, value); } }
        public TransactionsBO TransactionsObj { get { return _transactionsObj; } set { SetProperty(ref _transactionsObj, value); } }
        public string VariablePricing { get { return _variablepricing; } set { SetProperty(ref _variablepricing, value); } }
        public string CoreCharges { get { return _corecharges; } set { SetProperty(ref _corecharges, value); } }
        /// <summary>
        /// String kit value; see the note on _kit_Item above about its list-typed near-namesake
        /// kit_Item.
        /// </summary>
        public string KitItem { get { return _kit_Item; } set { SetProperty(ref _kit_Item, value); } }
        /// <summary>
        /// List of kit components, backed by _KitItem.
        /// </summary>
        public List<KitItems> kit_Item { get { return _KitItem; } set { SetProperty(ref _KitItem, value); } }
        /// <summary>
        /// Flag stored independently; it is not computed from KitItem or kit_Item.
        /// </summary>
        public bool IsKit { get { return _IsKit; } set { SetProperty(ref _IsKit, value); } }
        /// <summary>
        /// Auto-property with no SetProperty call; ItemDetBO has its own separate kit_components
        /// value.
        /// </summary>
        public string kit_components { get; set; }
    }

    /// <summary>
    /// One name/value pair shown in CatItemDetailsBO.Attributes. It has no base class, so edits to
    /// a pair do not go through SetProperty.
    /// </summary>
    public class AttributeNameValuePair
    {
        public string AttributeName { get ; set ; }
        public string AttributeValue { get; set; }
    }

    /// <summary>
    /// Catalog description block held by CatItemDetailsBO.CatDetailsObj, using the same
    /// backing-field and SetProperty pattern as the root.
    /// </summary>
    public class CatDetailsBO : BaseViewModel
    {
        private string _productDescription;
        private string _features;
        private string _itemID;
        private string _mfgPartNo;
        private string _mfgName;
        private string _qtyAvailable;
        private string _itemqtyavailable;
        /// <summary>
        /// Here OrderQty is a string, while CatItemDetailsBO.OrderQty is an int. Moving a value
        /// between them needs a conversion.
        /// </summary>
        private string _orderQty;
        public string ProductDescription { get { return _productDescription; } set { SetProperty(ref _productDescription, value); } }
        public string Features { get { return _features; } set { SetProperty(ref _features, value); } }
        public string ItemID { get { return _itemID; } set { SetProperty(ref _itemID, value); } }
        public string MfgPartNo { get { return _mfgPartNo; } set { SetProperty(ref _mfgPartNo, value); } }
        public string MfgName { get { return _mfgName; } set { SetProperty(ref _mfgName, value); } }
        public string QtyAvailable { get { return _qtyAvailable; } set { SetProperty(ref _qtyAvailable, value); } }
        /// <summary>
        /// ItemQtyAvailable and QtyAvailable have separate backing fields; setting one leaves the
        /// other unchanged.
        /// </summary>
        public string ItemQtyAvailable { get { return _itemqtyavailable; } set { SetProperty(ref _itemqtyavailable, value); } }
        public string OrderQty { get { return _orderQty; } set { SetProperty(ref _orderQty, value); } }                

    }

    /// <summary>
    /// One row of ItemDetBO.BUItems, holding per-storeroom stock settings. Every value is a string,
    /// so any numeric comparison of reorder point, maximum or available quantity needs parsing
    /// first.
    /// </summary>
    public class ItemDetListBO : BaseViewModel
    {
        private string _ownedBy;
        private string _storeRoom;
        private string _storeRoomDescription;
        private string _replenish;
        private string _reorderPoint;
        private string _maximum;
        private string _qtyAvailable;
        public string OwnedBy { get { return _ownedBy; } set { SetProperty(ref _ownedBy, value); } }        
        public string StoreRoom { get { return _storeRoom; } set { SetProperty(ref _storeRoom, value); } }
        public string StoreRoomDescription { get { return _storeRoomDescription; } set { SetProperty(ref _storeRoomDescription, value); } }
        public string Replenish { get { return _replenish; } set { SetProperty(ref _replenish, value); } }
        public string ReorderPoint { get { return _reorderPoint; } set { SetProperty(ref _reorderPoint, value); } }
        public string Maximum { get { return _maximum; } set { SetProperty(ref _maximum, value); } }
        public string QtyAvailable { get { return _qtyAvailable; } set { SetProperty(ref _qtyAvailable, value); } }
    }

    /// <summary>
    /// Item detail block held by CatItemDetailsBO.ItemDetObj. It pairs a collection of per-unit
    /// stock rows with single-valued item attributes.
    /// </summary>
    public class ItemDetBO : BaseViewModel
    {
        private ObservableCollection<ItemDetListBO> _buItems;
        private string _hazardCode;
        private string _equipmentTag;
        private string _purchasingDeptSpec;
        private string _drawingCode;
        private string _standardLeadTime;
        private string _inspectionRequired;
        private string _regrind;
        private string _machineControlNum;
        private string _machineNum;
        private string _criticalSpare;
        /// <summary>
        /// Auto-property without SetProperty, independent of the root's kit_components.
        /// </summary>
        public string kit_components { get; set; }

        public ObservableCollection<ItemDetListBO> BUItems { get { return _buItems; } set { SetProperty(ref _buItems, value); } }        
        public string HazardCode { get { return _hazardCode; } set { SetProperty(ref _hazardCode, value); } }
        public string EquipmentTag { get { return _equipmentTag; } set { SetProperty(ref _equipmentTag, value); } }
        public string PurchasingDeptSpec { get { return _purchasingDeptSpec; } set { SetProperty(ref _purchasingDeptSpec, value); } }
        public string DrawingCode { get { return _drawingCode; } set { SetProperty(ref _drawingCode, value); } }
        public string StandardLeadTime { get { return _standardLeadTime; } set { SetProperty(ref _standardLeadTime, value); } }
        public string InspectionRequired { get { return _inspectionRequired; } set { SetProperty(ref _inspectionRequired, value); } }
        public string Regrind { get { return _regrind; } set { SetProperty(ref _regrind, value); } }
        public string MachineControlNum { get { return _machineControlNum; } set { SetProperty(ref _machineControlNum, value); } }
        public string MachineNum { get { return _machineNum; } set { SetProperty(ref _machineNum, value); } }
        public string CriticalSpare { get { return _criticalSpare; } set { SetProperty(ref _criticalSpare, value); } }
    }

    /// <summary>
    /// Plain usage snapshot with no base class. It holds two year/quantity pairs as strings, with
    /// no parsing or validation here.
    /// </summary>
    public class UsageBO
    {
        public string CurrentYear { get; set; }
        public string CurrQuantity { get; set; }
        public string PreviousYear { get; set; }
        public string PreQuantity { get; set; }        
    }

    /// <summary>
    /// Plain record of one issue transaction. The date and quantity stay strings as received.
    /// </summary>
    public class IssuesBO    
    {
        public string TransactionDate { get; set; }
        public string Type { get; set; }
        public string Quantity { get; set; }
        public string EmpID { get; set; }
        public string WorkOrder { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Plain record of the item's stock at another site.
    /// </summary>
    public class SearchOtherSitesBO 
    {
        public string ItemID { get; set; }
        public string Description { get; set; }
        public string UOM { get; set; }
        public string QuantityAvailable { get; set; }
        public string SiteName { get; set; }
    }

    /// <summary>
    /// Plain bin-location record. The quantity fields are strings, so nothing here checks that
    /// reserved quantities fit within on-hand quantities.
    /// </summary>
    public class BinLocationBO    
    {
        public string Owner { get; set; }
        public string QtyOnHand { get; set; }
        public string QtyAvailable { get; set; }
        public string TotalQtyReserved { get; set; }
        public string Crib { get; set; }
        public string Aisle { get; set; }
        public string Row { get; set; }
        public string Shelf { get; set; }
        public string Bin { get; set; }
        public string DefaultLoc { get; set; }            
        public string QtyBin { get; set; }
        public string QtyReserved { get; set; }
    }

    /// <summary>
    /// Plain purchase-order history line for the item.
    /// </summary>
    public class PurchaseHistoryBO    
    {
        public string ItemID { get; set; }
        public string POID { get; set; }
        public string LineNBR { get; set; }
        public string CancelStatus { get; set; }
        public string PODate { get; set; }
        public string Quantity { get; set; }
        public string NetReceivedQty { get; set; }
    }

    /// <summary>
    /// Plain inventory transaction record. All fields, including date and quantity, are strings.
    /// </summary>
    public class TransactionsBO
    {
        public string TransDate { get; set; }
        public string UOM { get; set; }
        public string Qty { get; set; }
        public string Group { get; set; }
        public string OrderNo { get; set; }
        public string LineNo { get; set; }
        public string PONo { get; set; }
        public string WorkOrder { get; set; }
        public string OprEntBy { get; set; }
        public string TransOperId { get; set; }
        public string StoreRoom { get; set; }
        public string Description { get; set; }
        public string ReceivedID { get; set; }
        public string ReceiverLine { get; set; }
    }
}
