/*
 * Represents one order-status line for display: order and line identity, quantities, requester and
 * location data, supplier, prices, tracking details and UI flags for selection, cancellation and
 * buy-again. Each property setter calls the inherited SetProperty helper, while the two
 * Xamarin.Forms commands are auto-properties and one public field stands outside that path. Most
 * values, including quantities and the sell price, are held as strings, so arithmetic or sorting
 * on them needs parsing first.
 */
using System;
using Xamarin.Forms;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class OrderStatusLineBO : BaseViewModel
    {
        /// <summary>
        /// Nearly every line value is a string, including quantities, dates and the sell price, so
        /// numeric meaning is lost until it is parsed.
        /// </summary>
        private string _orderno, _lineno, _itemid, _inv_itm_id, _isa_line_status, _qty_req, _qty_recv,
            _empname, _line_status, _priority, _division, _region, _sub_region, _shipTo_id, _needbydate,
            _orderfor, _supplier, _supplierID, _nextapproverid, _location, _machnum, _approvedby, _bu,
            _assettype, _enteredempname, _suggestedvendor, _reqdate, _lineFieldc6, _mfg_id, _isa_mfg_freeform,
            _isa_sell_price, _mfg_itm_id, _itemcat, _currency, _uom, _po_id,
            _revduedate, _cancelledpo, _BillToStore, _WorkOrderNo,_description,_tracknumurl,
            _trackingnum,_trackingshipvia,_freightprovider,_orderdate,_qtyavailable,_saparticlenumber,_imgurl, _corecharge, _ItemForm, _ISA_WBS_ELMNT;
        /// <summary>
        /// These flags start false, so checkboxes, cancel, buy-again and the warehouse logo all
        /// read as off until set.
        /// </summary>
        private bool _isselected, _checkboxvisible, _checkboxenable, _isBuyAgainEnabled, _istruckstock, _iscrib, _isLineCancelEnabled,_warehouseLogoVisible;
        /// <summary>
        /// Only the purchase and unit prices are doubles, and they start at 0.
        /// </summary>
        private double _purprice, _unitprice;

        /// <summary>
        /// CancelItem and ItemsPickedCommand are auto-properties, so assigning them bypasses
        /// SetProperty.
        /// </summary>
        public Command CancelItem { get; set; }
        public Command ItemsPickedCommand { get; set; }

        public String ISA_WBS_ELMNT
        { get { return _ISA_WBS_ELMNT; } set => SetProperty(ref _ISA_WBS_ELMNT, value); }
        public String ItemForm
        { get { return _ItemForm; } set => SetProperty(ref _ItemForm, value); }
        /// <summary>
        /// _IsFormItem has its own declaration here, apart from the other bool fields.
        /// </summary>
        private bool _IsFormItem;
        public Boolean IsFormItem
        { get { return _IsFormItem; } set => SetProperty(ref _IsFormItem, value); }

        public String CoreCharge
        { get { return _corecharge; } set { SetProperty(ref _corecharge, value); } }
        public String ImgUrl
        { get { return _imgurl; } set { SetProperty(ref _imgurl, value); } }
        /// <summary>
        /// UnitPrice is a double, while ISA_Sell_Price is a string, so the two prices cannot be
        /// compared without conversion.
        /// </summary>
        public double UnitPrice
        { get { return _unitprice; } set { SetProperty(ref _unitprice, value); } }
        public String SAP_ARTICLE_NUMBER
        { get { return _saparticlenumber; } set { SetProperty(ref _saparticlenumber, value); } }
        /// <summary>
        /// QtyAvailable is text; a value such as "5" must be parsed before any arithmetic on it.
        /// </summary>
        public String QtyAvailable
        { get { return _qtyavailable; } set { SetProperty(ref _qtyavailable, value); } }
        public string TrackingShipVia
        { get { return _trackingshipvia; } set { SetProperty(ref _trackingshipvia, value); } }
        public string OrderDate
        { get { return _orderdate; } set { SetProperty(ref _orderdate, value); } }
        public String TrackingNum
        { get { return _trackingnum; } set { SetProperty(ref _trackingnum, value); } }
        /// <summary>
        /// Desc is backed by _description.
        /// </summary>
        public string Desc
        { get { return _description; } set { SetProperty(ref _description, value); } }
        public string NeedByDate
        { get { return _needbydate; } set { SetProperty(ref _needbydate, value); } }
        public String FreightProvider
        { get { return _freightprovider; } set { SetProperty(ref _freightprovider, value); } }
        public Boolean WarehouseLogoVisible
        { get { return _warehouseLogoVisible; } set { SetProperty(ref _warehouseLogoVisible, value); } }
        /// <summary>
        /// IsLineCancelEnabled is independent of Line_Status; nothing here ties the flag to the
        /// status text.
        /// </summary>
        public Boolean IsLineCancelEnabled
        {
            get { return _isLineCancelEnabled; }
            set
            {
                SetProperty(ref _isLineCancelEnabled, value);
            }

        }
        public Boolean IsTruckStock
        {
            get { return _istruckstock; }
            set { SetProperty(ref _istruckstock, value); }

        }
        public Boolean IsCrib
        {
            get { return _iscrib; }
            set { SetProperty(ref _iscrib, value); }

        }
        public Boolean CheckBoxEnable
        {
            get { return _checkboxenable; }
            set { SetProperty(ref _checkboxenable, value); }

        }
        /// <summary>
        /// TrackingNumUrl uses _tracknumurl and TrackingNum uses _trackingnum; the two are set
        /// separately.
        /// </summary>
        public String TrackingNumUrl
        { get { return _tracknumurl; } set { SetProperty(ref _tracknumurl, value); } }
        /// <summary>
        /// CheckBoxVisible, CheckBoxEnable and IsSelected are independent flags, so a checkbox can
        /// be selected while disabled or hidden.
        /// </summary>
        public Boolean CheckBoxVisible
        {
            get { return _checkboxvisible; }
            set { SetProperty(ref _checkboxvisible, value); }

        }
        public String OrderNo
        { get { return _orderno; } set { SetProperty(ref _orderno, value); } }
        public String WorkOrderNo
        { get { return _WorkOrderNo; } set { SetProperty(ref _WorkOrderNo, value); } }
        public Boolean IsSelected
        {
            get { return _isselected; }
            set { SetProperty(ref _isselected, value); }
        }

        public String BillToStore
        { get { return _BillToStore; } set { SetProperty(ref _BillToStore, value); } }
        public String LineNo
        { get { return _lineno; } set { SetProperty(ref _lineno, value); } }
        public String ItemId
        { get { return _itemid; } set { SetProperty(ref _itemid, value); } }
        public String Inv_Itm_Id
        { get { return _inv_itm_id; } set { SetProperty(ref _inv_itm_id, value); } }
        public String ISA_Line_Status
        { get { return _isa_line_status; } set { SetProperty(ref _isa_line_status, value); } }
        /// <summary>
        /// Qty_Req and QTY_Recv are strings, so an ordinal comparison puts "10" before "9"; parse
        /// them before comparing amounts.
        /// </summary>
        public String Qty_Req
        { get { return _qty_req; } set { SetProperty(ref _qty_req, value); } }
        public String QTY_Recv
        { get { return _qty_recv; } set { SetProperty(ref _qty_recv, value); } }
        public String Emp_Name
        { get { return _empname; } set { SetProperty(ref _empname, value); } }
        public String Line_Status
        { get { return _line_status; } set { SetProperty(ref _line_status, value); } }
        public String Priority
        { get { return _priority; } set { SetProperty(ref _priority, value); } }
        public String Division
        { get { return _division; } set { SetProperty(ref _division, value); } }
        public String Region
        { get { return _region; } set { SetProperty(ref _region, value); } }
        public String Sub_Region
        { get { return _sub_region; } set { SetProperty(ref _sub_region, value); } }
        public String ShipTo_Id
        { get { return _shipTo_id; } set { SetProperty(ref _shipTo_id, value); } }
        public String OrderFor
        { get { return _orderfor; } set { SetProperty(ref _orderfor, value); } }
        public String Supplier
        { get { return _supplier; } set { SetProperty(ref _supplier, value); } }
        public String Supplier_ID
        { get { return _supplierID; } set { SetProperty(ref _supplierID, value); } }
        public String NextApproverID
        { get { return _nextapproverid; } set { SetProperty(ref _nextapproverid, value); } }
        public String Location
        { get { return _location; } set { SetProperty(ref _location, value); } }
        public String MachNum
        { get { return _machnum; } set { SetProperty(ref _machnum, value); } }
        public String ApprovedBy
        { get { return _approvedby; } set { SetProperty(ref _approvedby, value); } }
        public String BU
        { get { return _bu; } set { SetProperty(ref _bu, value); } }
        public String AssetType
        { get { return _assettype; } set { SetProperty(ref _assettype, value); } }
        public String EnteredEmpName
        { get { return _enteredempname; } set { SetProperty(ref _enteredempname, value); } }
        public String SuggestedVendor
        { get { return _suggestedvendor; } set { SetProperty(ref _suggestedvendor, value); } }
        public String Req_Date
        { get { return _reqdate; } set { SetProperty(ref _reqdate, value); } }
        public String LineFieldc6
        { get { return _lineFieldc6; } set { SetProperty(ref _lineFieldc6, value); } }
        public String Mfg_Id
        { get { return _mfg_id; } set { SetProperty(ref _mfg_id, value); } }
        /// <summary>
        /// Manufacturer stores _isa_mfg_freeform, not _mfg_id, which is exposed separately as
        /// Mfg_Id.
        /// </summary>
        public String Manufacturer
        { get { return _isa_mfg_freeform; } set { SetProperty(ref _isa_mfg_freeform, value); } }
        public String ISA_Sell_Price
        { get { return _isa_sell_price; } set { SetProperty(ref _isa_sell_price, value); } }
        public String Mfg_ITM_ID
        { get { return _mfg_itm_id; } set { SetProperty(ref _mfg_itm_id, value); } }
        public String ItemCat
        { get { return _itemcat; } set { SetProperty(ref _itemcat, value); } }
        /// <summary>
        /// Currence is backed by _currency.
        /// </summary>
        public String Currence
        { get { return _currency; } set { SetProperty(ref _currency, value); } }
        public String UOM
        { get { return _uom; } set { SetProperty(ref _uom, value); } }
        public String PO_ID
        { get { return _po_id; } set { SetProperty(ref _po_id, value); } }
        public String RevDueDate
        { get { return _revduedate; } set { SetProperty(ref _revduedate, value); } }
        /// <summary>
        /// PurChPrice is backed by _purprice and starts at 0.
        /// </summary>
        public Double PurChPrice
        { get { return _purprice; } set { SetProperty(ref _purprice, value); } }
        public String CancelledPO
        { get { return _cancelledpo; } set { SetProperty(ref _cancelledpo, value); } }
        public Boolean IsBuyAgainEnabled
        {
            get { return _isBuyAgainEnabled; }
            set
            {
                SetProperty(ref _isBuyAgainEnabled, value);
            }
        }
        /// <summary>
        /// This is a public field, not a property, so writing it bypasses SetProperty, and a
        /// Xamarin.Forms binding cannot target it.
        /// </summary>
        public bool _OrderSelected;
    }
}
