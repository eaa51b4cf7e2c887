/*
 * Models one cart or order line as a bindable object: every property except isreorder reads a
 * backing field and writes it through SetProperty inherited from BaseViewModel, passing that field
 * by ref. Prices, quantities and dates are stored as supplied and no property derives another, so
 * callers must keep related values such as QTY, UnitPrice and ExtPrice consistent themselves. The
 * one method, AppendImagePath, grows a '|' separated list of image paths in ItemImagePath and
 * skips a path already in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class OrderLineItemBO : BaseViewModel
    {
        /// <summary>
        /// Starts at 1 rather than 0, so a line whose interface line number is never assigned reads
        /// as 1; the ISA_INTFC_LN property wraps this field.
        /// </summary>
        public int _ISA_INTFC_LN = 1;
        /// <summary>
        /// IsPunchout and SerialNo are plain public fields with no wrapping property, so assigning
        /// them goes through no SetProperty call.
        /// </summary>
        public bool IsPunchout = false;
        public int SerialNo;

        /// <summary>
        /// These backing fields are public: assigning, for example, _QTY directly changes what QTY
        /// returns without the SetProperty call the QTY setter makes.
        /// </summary>
        public string _OrderNo;
        public string _ItemID;
        public string _ImageURL;
        public string _ItemImagePath;
        public string _ItemDesc;
        public string _MfgName;
        public string _MfgPartNo;
        public string _LINE_FIELD_C6;
        public string _UOM;
        public string _RFQ;
        public bool _faviconvisible;
        /// <summary>
        /// Unit price, quantity and extended price are three independent doubles; with QTY 3 and
        /// UnitPrice 2.5, ExtPrice stays whatever was last assigned rather than 7.5 unless the
        /// caller sets it.
        /// </summary>
        public double _unitPrice;
        public double _QTY;
        public double _ExtPrice;
        public string _ChargeCode;
        public string _CustomerNotes;
        public string _EmployeeID;

        /// <summary>
        /// Like IsPunchout, a plain public field with no property around it.
        /// </summary>
        public string Business_unit_om;
        public bool _IsTaxExempt;
        public bool _IsPriority;

        /// <summary>
        /// Dates are kept as unparsed strings, so any format check, comparison or conversion
        /// happens in the code that sets or reads them.
        /// </summary>
        public string _DueDate;
        public string _Req_dt;
        public string _Need_by_Date;
        public bool _isChecked;

        /// <summary>
        /// Some private fields are named differently from their properties: _isNonCatFrom backs
        /// IsNonCatForm, _QuantityVisibile backs QuantityVisible, and the public _faviconvisible
        /// above backs IsFavIconVisible.
        /// </summary>
        private bool _isNonCatFrom = false;
        private bool _DueDateErrorVisible = false;
        private bool _ApprovalDataVisible = false;
        private string _workorder;
        private bool _HasAttachment = false;
        private bool _DueDateVisibliy;
        private bool _IsSrcNonCatalog;
        private bool _QuantityVisibile;
        private bool _IsUnavailableItem;
        private string _AttributeName;
        private string _AttributeValue;
        private string _NonCatSupplierPartNum;
        private bool _IsNonCatSupplierPartNumAvailable;
        private string _chkDelete;
        private bool _quantPickerEnabled;
        /// <summary>
        /// One string-to-string dictionary per entry, with keys chosen by the code that fills it;
        /// FilePath is a separate list, and nothing here keeps the two lists the same length or
        /// order.
        /// </summary>
        private List<Dictionary<string, string>> _bytearray;
        private List<string> _filepath;
        private string _dclReason;
        private bool _checkboxEnabled;
        private bool _warehouseLogoVisible;

        /// <summary>
        /// Backs Lineitem_empIdlist; as an ObservableCollection, adds and removes on the same
        /// instance raise collection-change events, while swapping in a new collection goes through
        /// SetProperty.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<string> _Lineitem_empId;

        /// <summary>
        /// Public backing fields for Lineitem_EmployeeIDListVisible and Lineitem_EmployeeIDHeight;
        /// the height is an int set by callers, not derived from the list's count.
        /// </summary>
        public bool _Lineitem_EmployeeIDListVisible = false;
        public int _Lineitem_EmployeeIDHeight;
        public string _INV_STOCK_TYPE;
        public double _ITEM_BASE_PRICE;
        /// <summary>
        /// Available quantity is a string, unlike the double QTY, so compare the two only after
        /// parsing this one.
        /// </summary>
        private string _qtyAvailable;
        private string _Supplier;
        private string _SupplierID;
        /// <summary>
        /// Supplier part numbers live in four separate fields, _SupplierPartNum, _SupplierPartNo,
        /// _supplierPartNumber and _NonCatSupplierPartNum, each behind its own property; setting
        /// one leaves the others unchanged.
        /// </summary>
        private string _SupplierPartNum;
        private string _SupplierPartNo;
        private string _uNSPSC;
        private string _favIcon;
        private string _EmployeeName;
        private bool _isDeleted;
        private bool _NonCatlogVisiblity;
        /// <summary>
        /// Public backing fields for SelectedColor, ItemType and DisplayMoreDetails; SelectedColor
        /// is a System.Drawing.Color struct, so it holds Color.Empty until assigned.
        /// </summary>
        public System.Drawing.Color _SelectedColor;
        public LineItemType _ItemType;
        public bool _DisplayMoreDetails;
        /// <summary>
        /// package_qty is a string while min_order_qty is a double, so checking a quantity against
        /// either needs a conversion first.
        /// </summary>
        private String _package_qty;
        private String _searchimage;
        private double _min_order_qty;
        private string _location2;
        private string _isauser2;
        private string _userchar2;

        private string _saparticlenumber;
        private string _rcmdsupplier;
        private string _rtaMessage;
        private string _allAvailable;
        private bool _istruckstock;
        private bool _iscrib;
        private string _itemcat;
        private string _corecharge;
        private string _variablepricing;
        private bool _isDelIconVisible;
        private bool _iscorecharge;
        /// <summary>
        /// Backs Supplier_Name and is independent of _Supplier behind Supplier; setting one does
        /// not fill the other.
        /// </summary>
        private string _supplierName;
        private string _supplierPartNumber;
        private bool _lnpickupvisible;
        private bool _lnpickupchecked;
        private bool _isavailfromcatalog;
        private bool _IsRefrigerant;
        private bool _IsSupplierVisible;
        /// <summary>
        /// Stored as set by the caller, not counted from any list here; IsSupplierVisible is a
        /// separate flag that does not follow it.
        /// </summary>
        private int _SupplierCount;
        private bool _IsExpanded;
        private bool _DeliveryOptionIsExpanded;        
        private string _ExpanderName;
        private string _isa_wbs_elmnt;
        private string _formAttribute;
        /// <summary>
        /// A second quantity beside QTY; neither setter updates the other, so the two can differ.
        /// </summary>
        private double _CartTableQTY;
        private string _uniqNum;
        private bool _formAvailable;

        /// <summary>
        /// Holds a string, while isDeleted holds a bool; setting either one leaves the other
        /// unchanged.
        /// </summary>
        public string chkDelete
        {
            get => _chkDelete;
            set => SetProperty(ref _chkDelete, value);
        }

        public bool IsNonCatSupplierPartNumAvailable
        {
            get => _IsNonCatSupplierPartNumAvailable;
            set => SetProperty(ref _IsNonCatSupplierPartNumAvailable, value);
        }

        public string NonCatSupplierPartNum
        {
            get => _NonCatSupplierPartNum;
            set => SetProperty(ref _NonCatSupplierPartNum, value);
        }

        public string AttributeName
        {
            get => _AttributeName;
            set => SetProperty(ref _AttributeName, value);
        }

        public string AttributeValue
        {
            get => _AttributeValue;
            set => SetProperty(ref _AttributeValue, value);
        }

        public bool IsUnavailableItem
        {
            get => _IsUnavailableItem;
            set => SetProperty(ref _IsUnavailableItem, value);
        }

        public bool HasAttachment
        {
            get => _HasAttachment;
            set => SetProperty(ref _HasAttachment, value);
        }

        /// <summary>
        /// Replacing the list goes through SetProperty, but Add or Remove on the same List instance
        /// goes through no setter.
        /// </summary>
        public List<Dictionary<string, string>> ByteArray
        {
            get => _bytearray;
            set => SetProperty(ref _bytearray, value);
        }

        public List<string> FilePath
        {
            get => _filepath;
            set => SetProperty(ref _filepath, value);
        }

        public bool QuantPickerEnabled
        {
            get => _quantPickerEnabled;
            set => SetProperty(ref _quantPickerEnabled, value);
        }

        public string DclReason
        {
            get => _dclReason;
            set => SetProperty(ref _dclReason, value);
        }

        public bool CheckboxEnabled
        {
            get => _checkboxEnabled;
            set => SetProperty(ref _checkboxEnabled, value);
        }
        public bool WarehouseLogoVisible
        {
            get => _warehouseLogoVisible;
            set => SetProperty(ref _warehouseLogoVisible, value);
        }

        public bool DueDateVisibliy
        {
            get => _DueDateVisibliy;
            set => SetProperty(ref _DueDateVisibliy, value);
        }

        public bool IsSrcNonCatalog
        {
            get => _IsSrcNonCatalog;
            set => SetProperty(ref _IsSrcNonCatalog, value);
        }
        public bool IsFavIconVisible
        {
            get => _faviconvisible;
            set => SetProperty(ref _faviconvisible, value);
        }

        public System.Collections.ObjectModel.ObservableCollection<string> Lineitem_empIdlist
        {
            get => _Lineitem_empId;
            set => SetProperty(ref _Lineitem_empId, value);
        }

        public bool Lineitem_EmployeeIDListVisible
        {
            get => _Lineitem_EmployeeIDListVisible;
            set => SetProperty(ref _Lineitem_EmployeeIDListVisible, value);
        }
        public int Lineitem_EmployeeIDHeight
        {
            get => _Lineitem_EmployeeIDHeight;
            set => SetProperty(ref _Lineitem_EmployeeIDHeight, value);
        }
        public string INV_STOCK_TYPE
        {
            get => _INV_STOCK_TYPE;
            set => SetProperty(ref _INV_STOCK_TYPE, value);

        }
        public string QtyAvailable
        {
            get => _qtyAvailable;
            set => SetProperty(ref _qtyAvailable, value);
        }
        /// <summary>
        /// REQ_DT, Need_by_Date and DueDate are three independent strings; no setter copies one
        /// into another.
        /// </summary>
        public string REQ_DT
        {
            get => _Req_dt;
            set => SetProperty(ref _Req_dt, value);

        }
        public string Need_by_Date
        {
            get => _Need_by_Date;
            set => SetProperty(ref _Need_by_Date, value);
        }
        public double ITEM_BASE_PRICE
        {
            get => _ITEM_BASE_PRICE;
            set => SetProperty(ref _ITEM_BASE_PRICE, value);

        }

        /// <summary>
        /// A stored flag only; nothing here sets it when DueDate changes, so the code that
        /// validates the date must set it as well.
        /// </summary>
        public bool DueDateErrorVisible
        {
            get => _DueDateErrorVisible;
            set => SetProperty(ref _DueDateErrorVisible, value);
        }

        public bool ApprovalDataVisible
        {
            get => _ApprovalDataVisible;
            set => SetProperty(ref _ApprovalDataVisible, value);
        }
        public bool IsNonCatForm
        {
            get => _isNonCatFrom;
            set => SetProperty(ref _isNonCatFrom, value);
        }
        public string SupplierID
        {
            get => _SupplierID;
            set => SetProperty(ref _SupplierID, value);
        }
        public string SupplierPartNum
        {
            get => _SupplierPartNum;
            set => SetProperty(ref _SupplierPartNum, value);
        }

        public string UNSPSC
        {
            get => _uNSPSC;
            set => SetProperty(ref _uNSPSC, value);
        }
        public string FavIcon
        {
            get => _favIcon;
            set => SetProperty(ref _favIcon, value);
        }
        /// <summary>
        /// IsNonCatForm, IsSrcNonCatalog and NonCatlogVisiblity are three separate flags with no
        /// link between them here.
        /// </summary>
        public bool NonCatlogVisiblity
        {
            get => _NonCatlogVisiblity;
            set => SetProperty(ref _NonCatlogVisiblity, value);
        }
        public bool isDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }
        public string EmployeeName
        {
            get => _EmployeeName;
            set => SetProperty(ref _EmployeeName, value);
        }

        /// <summary>
        /// Exposes the field that starts at 1; an OSAPIResponseBO ISA_INTFC_LN is a double and
        /// needs an explicit conversion to int before it can be stored here.
        /// </summary>
        public int ISA_INTFC_LN
        {
          get => _ISA_INTFC_LN;
          set => SetProperty(ref _ISA_INTFC_LN, value);
          
        }
        public bool IsChecked {
          get => _isChecked;
          set => SetProperty(ref _isChecked, value);

        }
        public System.Drawing.Color SelectedColor
        {
            get => _SelectedColor;
            set => SetProperty(ref _SelectedColor, value);
        }

        public bool DisplayMoreDetails
        {
            get => _DisplayMoreDetails;
            set => SetProperty(ref _DisplayMoreDetails, value);
        }
        public string DueDate
        {
            get => _DueDate;
            set => SetProperty(ref _DueDate, value);
        }
        public bool IsPriority
        {
            get => _IsPriority;
            set => SetProperty(ref _IsPriority, value);
        }
        public bool IsTaxExempt
        {
            get => _IsTaxExempt;
            set => SetProperty(ref _IsTaxExempt, value);
        }

        public string EmployeeID
        {
            get => _EmployeeID;
            set => SetProperty(ref _EmployeeID, value);
        }
        public string CustomerNotes
        {
            get => _CustomerNotes;
            set => SetProperty(ref _CustomerNotes, value);
        }


        public string ChargeCode
        {
            get => _ChargeCode;
            set => SetProperty(ref _ChargeCode, value);
        }

        public double ExtPrice
        {
            get => _ExtPrice;
            set => SetProperty(ref _ExtPrice, value);
        }

        /// <summary>
        /// A double, so a fractional quantity such as 1.5 is kept as given; nothing here rounds it
        /// or checks it against min_order_qty.
        /// </summary>
        public double QTY
        {
            get => _QTY;
            set => SetProperty(ref _QTY, value);
        }

        public String package_qty
        {
            get => _package_qty;
            set => SetProperty(ref _package_qty, value);
        }

        public string RFQ
        {
            get => _RFQ;
            set => SetProperty(ref _RFQ, value);
        }

        public double UnitPrice
        {
            get => _unitPrice;
            set => SetProperty(ref _unitPrice, value);
        }

        public string UOM
        {
            get => _UOM;
            set => SetProperty(ref _UOM, value);
        }

        public string MfgPartNo
        {
            get => _MfgPartNo;
            set => SetProperty(ref _MfgPartNo, value);
        }

        public string MfgName
        {
            get => _MfgName;
            set => SetProperty(ref _MfgName, value);
        }

        public string LINE_FIELD_C6
        {
            get => _LINE_FIELD_C6;
            set => SetProperty(ref _LINE_FIELD_C6, value);
        }

        public string OrderNo
        {
            get => _OrderNo;
            set => SetProperty(ref _OrderNo, value);
        }

        public string ItemID
        {
            get => _ItemID;
            set => SetProperty(ref _ItemID, value);
        }

        public string ImageURL
        {
            get => _ImageURL;
            set => SetProperty(ref _ImageURL, value);
        }
        public string SearchImage
        {
            get => _searchimage;
            set => SetProperty(ref _searchimage, value);
        }
        public string ItemImagePath
        {
            get => _ItemImagePath;
            set => SetProperty(ref _ItemImagePath, value);
        }

        /// <summary>
        /// Appends a picked file's path to ItemImagePath with a '|' before it, unless the path is
        /// there already (the cart page, the submit and the logout save each append).
        /// </summary>
        public void AppendImagePath(string path)
        {
            // Split yields the stored paths, matched exactly and case-sensitively; with
            // ItemImagePath null and path "a.jpg" the check sees no match and stores "|a.jpg", and
            // a later "b.jpg" gives "|a.jpg|b.jpg". A path that itself contains '|' is split apart
            // on the next check, so it never matches and is appended again on each call.
            if (!(ItemImagePath ?? string.Empty).Split('|').Contains(path))
                ItemImagePath = ItemImagePath + "|" + path;
        }

        public LineItemType ItemType
        {
            get => _ItemType;
            set => SetProperty(ref _ItemType, value);
        }
        public string ItemDesc
        {
            get => _ItemDesc;
            set => SetProperty(ref _ItemDesc, value);
        }

        public string Supplier
        {
            get => _Supplier;
            set => SetProperty(ref _Supplier, value);
        }

        public string SupplierPartNo
        {
            get => _SupplierPartNo;
            set => SetProperty(ref _SupplierPartNo, value);
        }

        /// <summary>
        /// Stored as given; a QTY of 1 against a minimum of 5 is not rejected by this class.
        /// </summary>
        public double min_order_qty
        {
            get => _min_order_qty;
            set => SetProperty(ref _min_order_qty, value);
        }
        public bool QuantityVisible
        {
            get => _QuantityVisibile;
            set => SetProperty(ref _QuantityVisibile, value);
        }

        public string Location2
        {
            get => _location2;
            set => SetProperty(ref _location2, value);
        }
        public string ISA_USER2
        {
            get => _isauser2;
            set => SetProperty(ref _isauser2, value);
        }
        public string USER_CHAR2
        {
            get => _userchar2;
            set => SetProperty(ref _userchar2, value);
        }
        public string WorkOrder
        {
            get => _workorder;
            set => SetProperty(ref _workorder, value);
        }
        public string SAP_ARTCILE_NUMBER
        {
            get => _saparticlenumber;
            set => SetProperty(ref _saparticlenumber, value);
        }
        public string RcmdSupplier
        {
            get => _rcmdsupplier;
            set => SetProperty(ref _rcmdsupplier, value);
        }
        public string RTAMessage
        {
            get => _rtaMessage;
            set => SetProperty(ref _rtaMessage, value);
        }
        public string AllAvailable
        {
            get => _allAvailable;
            set => SetProperty(ref _allAvailable, value);
        }
        public bool IsTruckStock
        {
            get => _istruckstock;
            set => SetProperty(ref _istruckstock, value);
        }
        public bool IsCrib
        {
            get => _iscrib;
            set => SetProperty(ref _iscrib, value);
        }
        public string ItemCat
        {
            get => _itemcat;
            set => SetProperty(ref _itemcat, value);
        }

        public string CoreCharge
        {
            get => _corecharge;
            set => SetProperty(ref _corecharge, value);
        }
        public string VariablePricing
        {
            get => _variablepricing;
            set => SetProperty(ref _variablepricing, value);
        }
        public bool IsDelIconVisible
        {
            get => _isDelIconVisible;
            set => SetProperty(ref _isDelIconVisible, value);
        }

        public bool IsCoreCharge
        {
            get => _iscorecharge;
            set => SetProperty(ref _iscorecharge, value);
        }
        
        public string SupplierPartNumber
        {
            get => _supplierPartNumber;
            set => SetProperty(ref _supplierPartNumber, value);
        }

        public string Supplier_Name
        {
            get => _supplierName;
            set => SetProperty(ref _supplierName, value);
        }
        /// <summary>
        /// The one auto-implemented property: it does not call SetProperty, so setting it skips the
        /// base class helper that every other property uses.
        /// </summary>
        public bool isreorder { get; set; }

        public bool LnPickupVisible
        {
            get => _lnpickupvisible;
            set => SetProperty(ref _lnpickupvisible, value);
        }

        public bool LnPickupchecked
        {
            get => _lnpickupchecked;
            set => SetProperty(ref _lnpickupchecked, value);
        }
        public bool IsAvailFromCatalog
        {
            get => _isavailfromcatalog;
            set => SetProperty(ref _isavailfromcatalog, value);
        }
        public bool IsRefrigerant
        {
            get => _IsRefrigerant;
            set => SetProperty(ref _IsRefrigerant, value);
        }

        public bool IsSupplierVisible
        {
            get => _IsSupplierVisible;
            set => SetProperty(ref _IsSupplierVisible, value);
        }
        public int SupplierCount
        {
            get => _SupplierCount;
            set => SetProperty(ref _SupplierCount, value);
        }
        /// <summary>
        /// IsExpanded and DeliveryOptionIsExpanded are separate expander states, and ExpanderName
        /// is stored apart from both flags.
        /// </summary>
        public bool IsExpanded
        {
            get => _IsExpanded;
            set=> SetProperty(ref _IsExpanded, value);
        }
        public bool DeliveryOptionIsExpanded
        {
            get => _DeliveryOptionIsExpanded;
            set=> SetProperty(ref _DeliveryOptionIsExpanded, value);
        }
        public string ExpanderName
        {
            get => _ExpanderName;
            set=> SetProperty(ref _ExpanderName, value);
        }

        public string ISA_WBS_ELMNT
        {
            get => _isa_wbs_elmnt;
            set => SetProperty(ref _isa_wbs_elmnt, value);
        }

        public string FormAttribute
        {
            get => _formAttribute;
            set => SetProperty(ref _formAttribute, value);
        }

        public double CartTableQTY
        {
            get => _CartTableQTY;
            set => SetProperty(ref _CartTableQTY, value);
        }
        /// <summary>
        /// A string set by the caller; nothing here generates it or checks that it is unique across
        /// lines.
        /// </summary>
        public string UniqNum
        {
            get => _uniqNum;
            set => SetProperty(ref _uniqNum, value);
        }

        /// <summary>
        /// Stored apart from FormAttribute; setting FormAttribute does not set this flag.
        /// </summary>
        public bool FormAvailable
        {
            get => _formAvailable;
            set => SetProperty(ref _formAvailable, value);
        }


    }
}
