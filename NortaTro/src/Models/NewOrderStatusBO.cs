/*
 * Holds one set of order status values as properties that sit on a view-model base class, with
 * every value except the cancel command kept in a private field and written through the
 * SetProperty method inherited from BaseViewModel. The class reads, checks and combines none of
 * its own values: callers fill the properties and other code reads them back. Dates and quantities
 * are kept as strings, so parsing and formatting happen outside this type. Flags start false and
 * strings start null until assigned.
 */
using Xamarin.Forms;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    /// <summary>
    /// Every property below except CancelOrder depends on the inherited SetProperty, so a change to
    /// that base method changes how all of these setters behave.
    /// </summary>
    public class NewOrderStatusBO:BaseViewModel
    {
        /// <summary>
        /// An auto-property, so assigning a new Command here does not pass through SetProperty as
        /// the other properties do.
        /// </summary>
        public Command CancelOrder { get; set; }
        string _orderno;
        public string OrderNo
        {
            get { return _orderno; }
            // Pattern shared by every data property: the field is passed by ref so SetProperty can
            // overwrite it in place, and writing _orderno directly skips that call.
            set { SetProperty(ref _orderno, value); }
        }
        string _workorderno;
        public string WorkOrderNo
        {
            get { return _workorderno; }
            set { SetProperty(ref _workorderno, value); }
        }

        bool _isselected;
        public bool IsSelected
        {
            get { return _isselected; }
            // Nothing in the class links this flag to CheckBoxVisible, so hiding the check box
            // leaves the selection unchanged.
            set { SetProperty(ref _isselected, value); }
        }

        string _location;
        public string Location
        {
            get { return _location; }
            set { SetProperty(ref _location, value); }
        }

        string _line;
        public string Line
        {
            get { return _line; }
            set { SetProperty(ref _line, value); }
        }

        string _itemid;
        public string ItemId
        {
            get { return _itemid; }
            set { SetProperty(ref _itemid, value); }
        }

        string _installstore;
        public string InstallStore
        {
            get { return _installstore; }
            set { SetProperty(ref _installstore, value); }
        }

        string _isalinestatus;
        public string ISA_LINE_STATUS
        {
            get { return _isalinestatus; }
            // A property here, while OrderStatusBO declares ISA_LINE_STATUS as a public field;
            // code that copies between the two types uses the same name, but only this side goes
            // through SetProperty.
            set { SetProperty(ref _isalinestatus, value); }
        }

        string _orderenteredby;
        public string OrderEnteredBy
        {
            get { return _orderenteredby; }
            set { SetProperty(ref _orderenteredby, value); }
        }

        string _orderdate;
        public string OrderDate
        {
            get { return _orderdate; }
            // Stored as text, so comparing or sorting on it orders by characters rather than by
            // date.
            set { SetProperty(ref _orderdate, value); }
        }

        string _lineFieldc6;
        public string LineFieldc6
        {
            get { return _lineFieldc6; }
            set { SetProperty(ref _lineFieldc6, value); }
        }

        string _description;
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        string _ordstatus;
        public string OrdStatus
        {
            get { return _ordstatus; }
            set { SetProperty(ref _ordstatus, value); }
        }

        string _imgurl;
        public string ImgUrl
        {
            get { return _imgurl; }
            set { SetProperty(ref _imgurl, value); }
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

        string _trackingshipvia;
        public string TrackingShipVia
        {
            get { return _trackingshipvia; }
            set { SetProperty(ref _trackingshipvia, value); }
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
            // The cancel and buy-again flags are independent booleans; the class does not derive
            // them from OrdStatus or ISA_LINE_STATUS, so whoever sets a status also sets these.
            set { SetProperty(ref _isLineCancelEnabled, value); }
        }

        bool _isOrderCancelEnabled;
        public bool IsOrderCancelEnabled
        {
            get { return _isOrderCancelEnabled; }
            set { SetProperty(ref _isOrderCancelEnabled, value); }
        }

        bool _isBuyAgainEnabled;
        public bool IsBuyAgainEnabled
        {
            get { return _isBuyAgainEnabled; }
            set { SetProperty(ref _isBuyAgainEnabled, value); }
        }

        string _billtostore;
        public string BillToStore
        {
            get { return _billtostore; }
            set { SetProperty(ref _billtostore, value); }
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

        string _statusimg;
        public string StatusImg
        {
            get { return _statusimg; }
            set { SetProperty(ref _statusimg, value); }
        }

        bool _checkboxvisible;
        public bool CheckBoxVisible
        {
            get { return _checkboxvisible; }
            set { SetProperty(ref _checkboxvisible, value); }
        }

        string _orderfor;
        public string OrderFor
        {
            get { return _orderfor; }
            set { SetProperty(ref _orderfor, value); }
        }

        string _supplier;
        public string Supplier
        {
            get { return _supplier; }
            set { SetProperty(ref _supplier, value); }
        }

        
        string _supplierID;
        /// <summary>
        /// Named SUPPLIER_ID here but SupplierID in OrderStatusBO, so mapping that copies by name
        /// will not pair the two.
        /// </summary>
        public string SUPPLIER_ID
        {
            get { return _supplierID; }
            set { SetProperty(ref _supplierID, value); }
        }
        string _user_char2;
        public string User_Char2
        {
            get { return _user_char2; }
            set { SetProperty(ref _user_char2, value); }
        }

        string _shipto;
        public string ShipTo
        {
            get { return _shipto; }
            set { SetProperty(ref _shipto, value); }
        }
        string _po_id;
        public string PO_ID
        {
            get { return _po_id; }
            set { SetProperty(ref _po_id, value); }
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

        string _PO_LINE_NO;
        public string PO_LINE_NO
        {
            get { return _PO_LINE_NO; }
            set { SetProperty(ref _PO_LINE_NO, value); }
        }

        string _QTY_REQ;
        /// <summary>
        /// A quantity held as text; the setter accepts any string, including null or empty, so
        /// arithmetic needs a parse, and an empty value has to be handled first.
        /// </summary>
        public string QTY_REQ
        {
            get { return _QTY_REQ; }
            set { SetProperty(ref _QTY_REQ, value); }
        }

        string _sched_Nbr;
        public string SCHED_NBR
        {
            get { return _sched_Nbr; }
            set { SetProperty(ref _sched_Nbr, value); }
        }
    }
}
