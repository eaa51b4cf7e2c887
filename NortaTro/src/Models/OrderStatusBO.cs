/*
 * Holds the values of one order status line as properties on BaseViewModel, covering order,
 * shipping, pricing, supplier, core return and shipment-result data. Most values sit in a private
 * field and are written through the inherited SetProperty; CancelOrder, DeliveryCode and
 * ISA_LINE_STATUS are written without it, as is the public _itemspickedCmd field when assigned
 * directly. Callers fill an instance and read it back, and the class computes nothing from its
 * values. It also enforces no link between related values, so pairs such as IsCoreChrg and
 * CoreCharge, or the visible and enabled flags, stay consistent only through the code that sets
 * them.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    /// <summary>
    /// Shares many property names with NewOrderStatusBO, but not all match in name or kind:
    /// SupplierID against SUPPLIER_ID, and ISA_LINE_STATUS as a field here against a property
    /// there.
    /// </summary>
    public class OrderStatusBO: BaseViewModel
    {
        /// <summary>
        /// A plain auto-property, so it bypasses SetProperty; unlike ItemsPickedCommand it is typed
        /// as the Xamarin.Forms Command class rather than ICommand, so only a Command or a subclass
        /// can be assigned.
        /// </summary>
        public Command CancelOrder { get; set; }
        /// <summary>
        /// Public backing field for ItemsPickedCommand; assigning it directly changes what that
        /// property returns without calling SetProperty, so the property is the route that passes
        /// through the base class.
        /// </summary>
        public ICommand _itemspickedCmd;

        string _orderno;
        public string OrderNo
        {
            get { return _orderno; }
            set { SetProperty(ref _orderno, value); }
        }
        string _user_char2;
        public string User_Char2
        {
            get { return _user_char2; }
            set { SetProperty(ref _user_char2, value); }
        }

        string _itemid;
        public string ItemId
        {
            get { return _itemid; }
            set { SetProperty(ref _itemid, value); }
        }

        string _quantity;
        /// <summary>
        /// Quantity is text while QtyAvailable is a double, so a comparison needs a parse first:
        /// "5" must become 5.0 before it can be checked against a QtyAvailable of 3.0, and a null
        /// or non-numeric string has to be handled before that.
        /// </summary>
        public string Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        double _qtyavailable;
        /// <summary>
        /// Starts at 0.0, and because a double has no null state, an unset value cannot be told
        /// apart from a real zero once read.
        /// </summary>
        public double QtyAvailable
        {
            get { return _qtyavailable; }
            set { SetProperty(ref _qtyavailable, value); }
        }

        string _status;
        public string Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }

        string _ordstatus;
        public string OrdStatus
        {
            get { return _ordstatus; }
            set { SetProperty(ref _ordstatus, value); }
        }

        string _line;
        public string Line
        {
            get { return _line; }
            set { SetProperty(ref _line, value); }
        }

        string _bu;
        public string BU
        {
            get { return _bu; }
            set { SetProperty(ref _bu, value); }
        }

        string _priority;
        public string Priority
        {
            get { return _priority; }
            set { SetProperty(ref _priority, value); }
        }

        string _orderenteredby;
        public string OrderEnteredBy
        {
            get { return _orderenteredby; }
            set { SetProperty(ref _orderenteredby, value); }
        }

        string _orderfor;
        public string OrderFor
        {
            get { return _orderfor; }
            set { SetProperty(ref _orderfor, value); }
        }

        string _po_id;
        public string PO_ID
        {
            get { return _po_id; }
            set { SetProperty(ref _po_id, value); }
        }

        string _orderdate;
        public string OrderDate
        {
            get { return _orderdate; }
            set { SetProperty(ref _orderdate, value); }
        }
        string _qty_recv;
        public string QTY_Recv
        {
            get { return _qty_recv; }
            set { SetProperty(ref _qty_recv, value); }
        }

        string _needbydate;
        public string NeedByDate
        {
            get { return _needbydate; }
            set { SetProperty(ref _needbydate, value); }
        }

        string _revduedate;
        public string RevDueDate
        {
            get { return _revduedate; }
            set { SetProperty(ref _revduedate, value); }
        }

        string _shipto;
        public string ShipTo
        {
            get { return _shipto; }
            set { SetProperty(ref _shipto, value); }
        }

        string _assignto;
        public string AssignTo
        {
            get { return _assignto; }
            set { SetProperty(ref _assignto, value); }
        }

        string _approvedby;
        public string ApprovedBy
        {
            get { return _approvedby; }
            set { SetProperty(ref _approvedby, value); }
        }

        string _currency;
        /// <summary>
        /// Bindings and any copying by name must use Currence; the backing field carries a
        /// different name, _currency.
        /// </summary>
        public string Currence
        {
            get { return _currency; }
            set { SetProperty(ref _currency, value); }
        }

        string _description;
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        string _machnum;
        public string MachNum
        {
            get { return _machnum; }
            set { SetProperty(ref _machnum, value); }
        }

        string _shipdocurl;
        public string ShipDocUrl
        {
            get { return _shipdocurl; }
            set { SetProperty(ref _shipdocurl, value); }
        }

        string _tracknumurl;
        public string TrackingNumUrl
        {
            get { return _tracknumurl; }
            set { SetProperty(ref _tracknumurl, value); }
        }

        string _trackingnum;
        public string TrackingNum
        {
            get { return _trackingnum; }
            set { SetProperty(ref _trackingnum, value); }
        }

        string _uom;
        public string UOM
        {
            get { return _uom; }
            set { SetProperty(ref _uom, value); }
        }

        bool _isselected;
        public bool IsSelected
        {
            get { return _isselected; }
            set { SetProperty(ref _isselected, value); }
        }

        string _workorderno;
        public string WorkOrderNo
        {
            get { return _workorderno; }
            set { SetProperty(ref _workorderno, value); }
        }

        string _manufacturer;
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { SetProperty(ref _manufacturer, value); }
        }

        string _mfgpartno;
        public string MFGPartNo
        {
            get { return _mfgpartno; }
            set { SetProperty(ref _mfgpartno, value); }
        }

        bool _checkboxvisible;
        public bool CheckBoxVisible
        {
            get { return _checkboxvisible; }
            set { SetProperty(ref _checkboxvisible, value); }
        }

        double _purprice;
        /// <summary>
        /// Prices are doubles, so sums over several lines can pick up binary rounding, for example
        /// 0.1 + 0.2 giving 0.30000000000000004 rather than 0.3.
        /// </summary>
        public double PurChPrice
        {
            get { return _purprice; }
            set { SetProperty(ref _purprice, value); }
        }

        string _trackingshipvia;
        public string TrackingShipVia
        {
            get { return _trackingshipvia; }
            set { SetProperty(ref _trackingshipvia, value); }
        }


        string _supplier;
        public string Supplier
        {
            get { return _supplier; }
            set { SetProperty(ref _supplier, value); }
        }

        string _supplierID;
        public string SupplierID
        {
            get { return _supplierID; }
            set { SetProperty(ref _supplierID, value); }
        }

        string _freightprovider;
        public string FreightProvider
        {
            get { return _freightprovider; }
            set { SetProperty(ref _freightprovider, value); }
        }

        string _billtostore;
        public string BillToStore
        {
            get { return _billtostore; }
            set { SetProperty(ref _billtostore, value); }
        }

        string _signedby;
        public string SignedBy
        {
            get { return _signedby; }
            set { SetProperty(ref _signedby, value); }
        }

        string _saparticlenumber;
        public string SAP_ARTICLE_NUMBER
        {
            get { return _saparticlenumber; }
            set { SetProperty(ref _saparticlenumber, value); }
        }

        string _assettype;
        public string AssetType
        {
            get { return _assettype; }
            set { SetProperty(ref _assettype, value); }
        }

        string _imgurl;
        public string ImgUrl
        {
            get { return _imgurl; }
            set { SetProperty(ref _imgurl, value); }
        }

        string _location;
        public string Location
        {
            get { return _location; }
            set { SetProperty(ref _location, value); }
        }

        string _pickupaddr;
        public string PickupAddr
        {
            get { return _pickupaddr; }
            set { SetProperty(ref _pickupaddr, value); }
        }

        string _statusimg;
        public string StatusImg
        {
            get { return _statusimg; }
            set { SetProperty(ref _statusimg, value); }
        }

        string _colorcode;
        public string ColorCode
        {
            get { return _colorcode; }
            set { SetProperty(ref _colorcode, value); }
        }

        string _textcolor;
        public string TextColor
        {
            get { return _textcolor; }
            set { SetProperty(ref _textcolor, value); }
        }

        bool _checkboxenable;
        public bool CheckBoxEnable
        {
            get { return _checkboxenable; }
            // CheckBoxEnable and CheckBoxVisible are independent, so a check box can be shown yet
            // disabled, and IsSelected is left as it is when either one changes.
            set { SetProperty(ref _checkboxenable, value); }
        }

        bool _warehouseLogoVisible;
        public bool WarehouseLogoVisible
        {
            get { return _warehouseLogoVisible; }
            set { SetProperty(ref _warehouseLogoVisible, value); }
        }

        bool _istruckstock;
        public bool IsTruckStock
        {
            get { return _istruckstock; }
            // IsTruckStock and IsCrib are separate booleans; the class does not make them
            // exclusive, so both can be true at once.
            set { SetProperty(ref _istruckstock, value); }
        }

        bool _iscrib;
        public bool IsCrib
        {
            get { return _iscrib; }
            set { SetProperty(ref _iscrib, value); }
        }


        double _unitprice;
        /// <summary>
        /// UnitPrice and PurChPrice are stored separately; the class derives neither one from the
        /// other or from Quantity.
        /// </summary>
        public double UnitPrice
        {
            get { return _unitprice; }
            set { SetProperty(ref _unitprice, value); }
        }


        string _itemcat;
        public string ItemCat
        {
            get { return _itemcat; }
            set { SetProperty(ref _itemcat, value); }
        }

        string _nextapproverid;
        public string NextApproverID
        {
            get { return _nextapproverid; }
            set { SetProperty(ref _nextapproverid, value); }
        }

        bool _isLineCancelEnabled;
        public bool IsLineCancelEnabled
        {
            get { return _isLineCancelEnabled; }
            set { SetProperty(ref _isLineCancelEnabled, value); }
        }
        /// <summary>
        /// A public field rather than a property, so writes to it skip SetProperty.
        /// </summary>
        public string ISA_LINE_STATUS;

        bool _isItemPickedVisible;
        public bool IsItemPickedVisible
        {
            get { return _isItemPickedVisible; }
            set { SetProperty(ref _isItemPickedVisible, value); }
        }
        bool _isCoreReturnStatus;
        public bool IsCoreReturnStatus
        {
            get { return _isCoreReturnStatus; }
            set { SetProperty(ref _isCoreReturnStatus, value); }
        }
        bool _isItemPickedEnabled;
        public bool IsItemPickedEnabled
        {
            get { return _isItemPickedEnabled; }
            set { SetProperty(ref _isItemPickedEnabled, value); }
        }
        /// <summary>
        /// Goes through SetProperty, unlike CancelOrder; because _itemspickedCmd is also public,
        /// the same value can be changed by two routes, and only this one calls the base method.
        /// </summary>
        public ICommand ItemsPickedCommand
        {
            get { return _itemspickedCmd; }
            set { SetProperty(ref _itemspickedCmd, value); }
        }


        bool _isOrderCancelEnabled;
        public bool IsOrderCancelEnabled
        {
            get { return _isOrderCancelEnabled; }
            set { SetProperty(ref _isOrderCancelEnabled, value); }
        }

        bool _isBuyAgain;
        /// <summary>
        /// IsBuyAgain and IsBuyAgainEnabled are two separate flags; nothing links them, so each is
        /// set on its own.
        /// </summary>
        public bool IsBuyAgain
        {
            get { return _isBuyAgain; }
            set { SetProperty(ref _isBuyAgain, value); }
        }

        bool _isBuyAgainEnabled;
        public bool IsBuyAgainEnabled
        {
            get { return _isBuyAgainEnabled; }
            set { SetProperty(ref _isBuyAgainEnabled, value); }
        }

        bool _isPickup;
        public bool IsPickup
        {
            get { return _isPickup; }
            // IsPickup and PickupAddr are set independently, so a false flag can still sit next to
            // an address.
            set { SetProperty(ref _isPickup, value); }
        }

        string _lineFieldc6;
        public string LineFieldc6
        {
            get { return _lineFieldc6; }
            set { SetProperty(ref _lineFieldc6, value); }
        }

        string _cancelledpo;
        public string CancelledPO
        {
            get { return _cancelledpo; }
            set { SetProperty(ref _cancelledpo, value); }
        }
       


        string _inv_itm_id;
        public string Inv_Itm_Id
        {
            get { return _inv_itm_id; }
            set { SetProperty(ref _inv_itm_id, value); }
        }

        string _HAL_LOC_ID;
        public string HAL_LOC_ID
        {
            get { return _HAL_LOC_ID; }
            set { SetProperty(ref _HAL_LOC_ID, value); }
        }
        string _HAL_Location;
        public string HAL_Location
        {
            get { return _HAL_Location; }
            set { SetProperty(ref _HAL_Location, value); }
        }

        string _user1;
        public string USER1
        {
            get { return _user1; }
            set { SetProperty(ref _user1, value); }
        }

        string _core_Track_No;
        public string Core_Track_No
        {
            get { return _core_Track_No; }
            set { SetProperty(ref _core_Track_No, value); }
        }

        string _core_TrackingURL;
        public string Core_TrackingURL
        {
            get { return _core_TrackingURL; }
            set { SetProperty(ref _core_TrackingURL, value); }
        }

        string _core_ShipDate;
        /// <summary>
        /// Held as text, like OrderDate, NeedByDate and RevDueDate, so the class does no date
        /// parsing or ordering of its own.
        /// </summary>
        public string Core_ShipDate
        {
            get { return _core_ShipDate; }
            set { SetProperty(ref _core_ShipDate, value); }
        }

        List<AsnResultBO> asnResultBO;
        /// <summary>
        /// Only replacing the whole list passes through SetProperty; adding to or removing from the
        /// current list changes it in place without calling the setter. It is null until assigned,
        /// so readers have to check before iterating.
        /// </summary>
        public List<AsnResultBO> AsnResultBO
        {
            get { return asnResultBO; }
            set { SetProperty(ref asnResultBO, value); }
        }

        /// <summary>
        /// The delivery the line belongs to; its shipment results match on it when it is set.
        /// </summary>
        public string DeliveryCode { get; set; }

        string _PO_LINE_NO;
        public string PO_LINE_NO
        {
            get { return _PO_LINE_NO; }
            set { SetProperty(ref _PO_LINE_NO, value); }
        }


        bool _isReturnCoreVisible;
        /// <summary>
        /// The return and reprint core visibility flags start false and are not tied to
        /// IsCoreReturnStatus or to the Core_ tracking fields; the code that loads the line sets
        /// each one.
        /// </summary>
        public bool IsReturnCoreVisible
        {
            get { return _isReturnCoreVisible; }
            set { SetProperty(ref _isReturnCoreVisible, value); }
        }

        bool _isReprintCoreVisible;
        public bool IsReprintCoreVisible
        {
            get { return _isReprintCoreVisible; }
            set { SetProperty(ref _isReprintCoreVisible, value); }
        }

        string _SCHED_NBR;
        public string SCHED_NBR
        {
            get { return _SCHED_NBR; }
            set { SetProperty(ref _SCHED_NBR, value); }
        }

        string _QTY_REQ;
        public string QTY_REQ
        {
            get { return _QTY_REQ; }
            // A second quantity held as text next to Quantity; the class does not check that the
            // two agree.
            set { SetProperty(ref _QTY_REQ, value); }
        }

        string _ISA_WBS_ELMNT;
        public string ISA_WBS_ELMNT
        {
            get { return _ISA_WBS_ELMNT; }
            set { SetProperty(ref _ISA_WBS_ELMNT, value); }
        }

        bool _iscorechrg;
        public bool IsCoreChrg
        {
            get { return _iscorechrg; }
            // IsCoreChrg is a flag and CoreCharge a text amount; setting one does not update the
            // other, so a true flag with a null charge, or the reverse, can occur.
            set { SetProperty(ref _iscorechrg, value); }
        }

        string _corechrg;
        public string CoreCharge
        {
            get { return _corechrg; }
            set { SetProperty(ref _corechrg, value); }
        }


    }



}
