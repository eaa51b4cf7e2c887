/*
 * Holds one order's data for list and detail screens, along with the small item types that sit
 * beside it in the same lists. OrderDetailsBO keeps each value in a backing field and exposes most
 * of them through properties that write via the inherited SetProperty, so bound views follow
 * changes. The copy constructor builds a new order from an existing one. It copies most values
 * through those setters and shares the line-item collection and the details object by reference.
 * FavOrderCategory, FavOrderSubCategory and FavOrderEmptyView all implement
 * ISharpnadoCollectionView along with OrderDetailsBO, so one collection typed by that interface
 * can hold all four. shipToDetails carries one split-delivery destination and raises no
 * notification.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using NortaTro.Common;
using NortaTro.ViewModels;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace NortaTro.BOs
{
    /// <summary>
    /// Class for Order Details Collection
    /// </summary>
    public class OrderDetailsBO : BaseViewModel, ISharpnadoCollectionView
    {
        #region Private Members

        /// <summary>
        /// Backing fields. Several are public, and writing one directly skips change notification,
        /// so screens will not update. Write through the property instead.
        /// </summary>
        private string _WOPriority;
        /// <summary>
        /// Dates are stored as text. Nothing in this class parses them, so any ordering or
        /// comparison done on these values directly is a string comparison.
        /// </summary>
        public string _DueDate;
        public string _WorkOrder;
        public string _OrderTitle;
        /// <summary>
        /// FAV_ORDER_ID and IsFavoriteOrder are kept apart, and nothing here keeps them in step.
        /// Setting IsFavoriteOrder to true leaves FAV_ORDER_ID unchanged, null on a new order.
        /// </summary>
        public string _FAV_ORDER_ID;
        public bool _IsFavoriteOrder;
        public string _EmployeeID;
        public string _MachineNo;
        public string _ShipTo;
        public string _Type;
        public string _Status;
        public string _CustomerNotes;
        public string _CustomerReference;
        public string _LINE_FIELD_C6;

        public string _OrderEnteredBy;
        public string _OrderDate;
        public string _PendingApprover;
        /// <summary>
        /// _OrderSelected, _Checked and _SelectedColor are three separate selection values. Writing
        /// any one of them leaves the other two as they were.
        /// </summary>
        public bool _OrderSelected;
        /// <summary>
        /// Totals are held as strings. No arithmetic or formatting is applied to them in this
        /// class.
        /// </summary>
        public string _OrderTotal;
        public string _ApproveTotal;
        public string _BusinessUnit;
        public string _OrderNo;
        private string _OrderEnteredFor;
        private string _ShipToDisplayName;
        private string _EmployeeName;
        private bool _DueDateVisibilty;
        /// <summary>
        /// Public field with no property wrapper, so a change here never notifies the view.
        /// </summary>
        public string PurchaseNumber;
        /// <summary>
        /// Text rather than a Guid value. The copy constructor copies it, so a copy and its source
        /// carry the same identifier and cannot be told apart by it.
        /// </summary>
        public string _UniqueGuid;
        /// <summary>
        /// Quantity is kept as a string, so a value such as "12" stays text until something
        /// converts it.
        /// </summary>
        private string _qtyAvailable;
        /// <summary>
        /// Several fields are declared on one line. _trade backs Trade, which the copy constructor
        /// does not copy.
        /// </summary>
        private string _OrderCategory, _OrderSubCategory, _trade;
        private string _OrderDescription, _orderimg;
        private bool _Checked;
        private string _InstallStore, _Session_ID, _Source, _OdrEnteredByID, _CurrentApproverID, _NTE, _wotype;
        /// <summary>
        /// _isReqApproval is a different field from _isReqApr. The properties IsReqApproval and
        /// IsReqApr read and write them independently.
        /// </summary>
        private bool _isReqApproval, _isOrderApproval;
        private string _Title;
        /// <summary>
        /// Bool fields start false, so on a new order every visibility flag is off until it is set.
        /// </summary>
        private bool _subCategoryVisible, _SubListVisible, _TotalVisiblity;
        /// <summary>
        /// Public backing field. Replacing the collection through this field does not notify, but
        /// setting LineItemBOs does.
        /// </summary>
        public ObservableCollection<OrderLineItemBO> _LineItemBOs;
        /// <summary>
        /// Holds a single HALDetailsBO rather than a collection, even though its property name ends
        /// in a plural.
        /// </summary>
        private HALDetailsBO _HALDetailBOs;
        public bool _IsPriority;
        private bool _WOBUVisible;
        /// <summary>
        /// _ChkLnNumber is declared with the visibility flags but is copied and exposed on its own
        /// as ChkLnNumber.
        /// </summary>
        private bool _CreatedDateVisiblity, _BusinessUnitVisiblity, _statusVisiblity, _OrderEnteredForVisiblity, _PAVisiblity, _ChkLnNumber;
        private string _category;
        /// <summary>
        /// iscategoryvisible backs IsCategoryvisible, and _category backs WOCategory, not
        /// OrderCategory.
        /// </summary>
        private bool _isReqApr,iscategoryvisible;
        /// <summary>
        /// Color is a struct, so this field always has a value. The constructors set it to white so
        /// it never starts at the struct default.
        /// </summary>
        private Color _SelectedColor;


        #endregion

        #region Constructor

        /// <summary>
        /// New orders start with a white selection colour.
        /// </summary>
        public OrderDetailsBO()
        {
            // This is the only value the parameterless constructor sets. Strings start null, bools
            // start false, and LineItemBOs and HALDetailsBOs start null.
            SelectedColor = Color.White;
        }

        /// <summary>
        /// Copy constructor. A null item leaves a blank order with the white selection colour.
        /// </summary>
        public OrderDetailsBO(OrderDetailsBO item)
        {
            // Set first so a null item still gets the default colour.
            SelectedColor = Color.White;
            // If item is null, every field except SelectedColor keeps its default, and no
            // exception is thrown.
            if (item != null)
            {
                // Goes through the setters, so each copied value also raises change notification.
                WOPriority = item.WOPriority;
                DueDate = item.DueDate;
                WorkOrder = item.WorkOrder;
                OrderTitle = item.OrderTitle;
                FAV_ORDER_ID = item.FAV_ORDER_ID;
                IsFavoriteOrder = item.IsFavoriteOrder;
                EmployeeID = item.EmployeeID;
                MachineNo = item.MachineNo;
                ShipTo = item.ShipTo;
                Type = item.Type;
                Status = item.Status;
                CustomerNotes = item.CustomerNotes;
                CustomerReference = item.CustomerReference;
                LINE_FIELD_C6 = item.LINE_FIELD_C6;
                OrderEnteredBy = item.OrderEnteredBy;
                OrderDate = item.OrderDate;
                PendingApprover = item.PendingApprover;
                // OrderSelected and Checked are copied together with SelectedColor further down,
                // so a copy of a selected order also starts out looking selected.
                OrderSelected = item.OrderSelected;
                OrderTotal = item.OrderTotal;
                ApproveTotal = item.ApproveTotal;
                BusinessUnit = item.BusinessUnit;
                OrderNo = item.OrderNo;
                OrderEnteredFor = item.OrderEnteredFor;
                ShipToDisplayName = item.ShipToDisplayName;
                EmployeeName = item.EmployeeName;
                DueDateVisibilty = item.DueDateVisibilty;
                // PurchaseNumber is a public field, so this is a plain assignment and raises no
                // notification.
                PurchaseNumber = item.PurchaseNumber;
                // The copy keeps the source's UniqueGuid, so the two orders share one identifier.
                UniqueGuid = item.UniqueGuid;
                QtyAvailable = item.QtyAvailable;
                OrderCategory = item.OrderCategory;
                OrderDescription = item.OrderDescription;
                Checked = item.Checked;
                OrderSubCategory = item.OrderSubCategory;
                InstallStore = item.InstallStore;
                Session_ID = item.Session_ID;
                Source = item.Source;
                OdrEnteredByID = item.OdrEnteredByID;
                CurrentApproverID = item.CurrentApproverID;
                NTE = item.NTE;
                IsReqApproval = item.IsReqApproval;
                // Only the image reference in OrdImg is copied. ImageFileName and ImageFileBytes
                // stay null on the copy.
                OrdImg = item.OrdImg;
                // LineItemBOs and HALDetailsBOs copy only the reference. The copy and the source
                // share one collection and one details object, so edits through either show in
                // both.
                LineItemBOs = item.LineItemBOs;
                HALDetailsBOs = item.HALDetailsBOs;
                CreatedDateVisiblity = item.CreatedDateVisiblity;
                BusinessUnitVisiblity = item.BusinessUnitVisiblity;
                PAVisiblity = item.PAVisiblity;
                ChkLnNumber = item.ChkLnNumber;
                StatusVisiblity = item.StatusVisiblity;
                OrderEnteredForVisiblity = item.OrderEnteredForVisiblity;
                Status = item.Status;
                // Overrides the white default with the source's colour.
                SelectedColor = item.SelectedColor;
                // Members not listed here keep their defaults in the copy: IsOrderApproval, Trade,
                // Title, IsReqApr, IsPriority, the SubCategory, SubList, Total, WOBU and category
                // visibility flags, the reorder, image and delivery fields, and isSplitDelivery.
                WOCategory = item.WOCategory;
                // WOCategory and WOType are copied last, after SelectedColor. Nothing here depends
                // on that order, because each setter writes only its own field.
                WOType = item.WOType;
            }
        }

        #endregion

        #region Public Members
        /// <summary>
        /// The properties below route writes through SetProperty so that bound views are notified
        /// of changes.
        /// </summary>
        public string WOPriority
        {
            get
            {
                return _WOPriority;
            }
            set
            {
                SetProperty(ref _WOPriority, value);
            }
        }

        /// <summary>
        /// This flag is separate from IsReqApr further down. The copy constructor copies this one
        /// and leaves IsReqApr false.
        /// </summary>
        public bool IsReqApproval
        {
            get
            {
                return _isReqApproval;
            }
            set
            {
                SetProperty(ref _isReqApproval, value);
            }
        }

        /// <summary>
        /// Not copied by the copy constructor, so a copied order starts with this flag false
        /// whatever the source held.
        /// </summary>
        public bool IsOrderApproval
        {
            get
            {
                return _isOrderApproval;
            }
            set
            {
                SetProperty(ref _isOrderApproval, value);
            }
        }

        public string NTE
        {
            get
            {
                return _NTE;
            }
            set
            {
                SetProperty(ref _NTE, value);
            }
        }

        public string CurrentApproverID
        {
            get
            {
                return _CurrentApproverID;
            }
            set
            {
                SetProperty(ref _CurrentApproverID, value);
            }
        }

        public string OdrEnteredByID
        {
            get
            {
                return _OdrEnteredByID;
            }
            set
            {
                SetProperty(ref _OdrEnteredByID, value);
            }
        }

        /// <summary>
        /// Trade is not copied, so a copied order starts with it null.
        /// </summary>
        public string Trade
        {
            get
            {
                return _trade;
            }
            set
            {
                SetProperty(ref _trade, value);
            }
        }

        /// <summary>
        /// Title has its own field, separate from OrderTitle. Only OrderTitle survives the copy
        /// constructor.
        /// </summary>
        public string Title
        {
            get
            {

                return _Title;
            }
            set
            {
                SetProperty(ref _Title, value);
            }
        }

        public string Source
        {
            get
            {

                return _Source;
            }
            set
            {
                SetProperty(ref _Source, value);
            }
        }

        public string Session_ID
        {
            get
            {

                return _Session_ID;
            }
            set
            {
                SetProperty(ref _Session_ID, value);
            }
        }
        public bool SubCategoryVisible
        {
            get
            {
                return _subCategoryVisible;
            }
            set
            {
                SetProperty(ref _subCategoryVisible, value);
            }
        }
        /// <summary>
        /// Check state of the order in a list. It is independent of OrderSelected, so a view may
        /// bind to either one.
        /// </summary>
        public bool Checked
        {
            get
            {
                return _Checked;
            }
            set
            {
                SetProperty(ref _Checked, value);
            }
        }
       
        /// <summary>
        /// OrdImg backs onto _orderimg. It is the one image value the copy constructor carries
        /// over.
        /// </summary>
        public string OrdImg
        {
            get
            {
                return _orderimg;
            }
            set
            {
                SetProperty(ref _orderimg, value);
            }
        }
        /// <summary>
        /// OrderCategory and OrderSubCategory are two independent values. Setting the category does
        /// not clear or check the subcategory.
        /// </summary>
        public string OrderCategory
        {
            get
            {
                return _OrderCategory;
            }
            set
            {
                SetProperty(ref _OrderCategory, value);
            }
        }
        public string OrderSubCategory
        {
            get
            {
                return _OrderSubCategory;
            }
            set
            {
                SetProperty(ref _OrderSubCategory, value);
            }
        }
        public string InstallStore
        {
            get
            {
                return _InstallStore;
            }
            set
            {
                SetProperty(ref _InstallStore, value);
            }
        }
        public string OrderDescription
        {
            get
            {
                return _OrderDescription;
            }
            set
            {
                SetProperty(ref _OrderDescription, value);
            }
        }
        public string LINE_FIELD_C6
        {
            get
            {
                return _LINE_FIELD_C6;
            }
            set
            {
                SetProperty(ref _LINE_FIELD_C6, value);
            }
        }

        /// <summary>
        /// Available quantity as text. An empty or non-numeric string is stored as given, because
        /// there is no validation here.
        /// </summary>
        public string QtyAvailable
        {
            get
            {
                return _qtyAvailable;
            }
            set
            {
                SetProperty(ref _qtyAvailable, value);
            }
        }
        /// <summary>
        /// Stored as a string, so any text is accepted and there is no check for uniqueness.
        /// </summary>
        public string UniqueGuid
        {
            get
            {
                return _UniqueGuid;
            }
            set
            {
                SetProperty(ref _UniqueGuid, value);
            }
        }
        public bool DueDateVisibilty
        {
            get
            {
                return _DueDateVisibilty;
            }
            set
            {
                SetProperty(ref _DueDateVisibilty, value);
            }
        }
        public bool SubListVisible
        {
            get
            {
                return _SubListVisible;
            }
            set
            {
                SetProperty(ref _SubListVisible, value);
            }
        }
        public bool TotalVisiblity
        {
            get
            {
                return _TotalVisiblity;
            }
            set
            {
                SetProperty(ref _TotalVisiblity, value);
            }
        }
        public string ShipToDisplayName
        {
            get
            {
                return _ShipToDisplayName;
            }
            set
            {
                SetProperty(ref _ShipToDisplayName, value);
            }
        }
        public string EmployeeName
        {
            get
            {
                return _EmployeeName;
            }
            set
            {
                SetProperty(ref _EmployeeName, value);
            }
        }
        /// <summary>
        /// WOCategory reads and writes _category. It is a different value from OrderCategory, and
        /// both are copied by the copy constructor.
        /// </summary>
        public string WOCategory
        {
            get
            {

                return _category;
            }
            set
            {
                SetProperty(ref _category, value);
            }
        }
        /// <summary>
        /// Favourite order id. When IsFavoriteOrder changes, this value is not updated to match.
        /// </summary>
        public string FAV_ORDER_ID
        {
            get
            {
                return _FAV_ORDER_ID;
            }
            set
            {
                SetProperty(ref _FAV_ORDER_ID, value);
            }
        }
        public bool IsFavoriteOrder
        {
            get
            {
                return _IsFavoriteOrder;
            }
            set
            {
                SetProperty(ref _IsFavoriteOrder, value);
            }
        }
        /// <summary>
        /// Copied by the copy constructor, unlike the SubCategory, SubList and Total visibility
        /// flags beside it.
        /// </summary>
        public bool ChkLnNumber
        {
            get
            {
                return _ChkLnNumber;
            }
            set
            {
                SetProperty(ref _ChkLnNumber, value);
            }
        }
        public string OrderEnteredFor
        {
            get
            {
                return _OrderEnteredFor;
            }
            set
            {
                SetProperty(ref _OrderEnteredFor, value);
            }
        }
        /// <summary>
        /// Status text as stored. No set of allowed values is enforced here.
        /// </summary>
        public string Status
        {
            get
            {

                return _Status;
            }
            set
            {
                SetProperty(ref _Status, value);
            }
        }
        /// <summary>
        /// Background colour used to show selection in the list. Both constructors start it at
        /// white.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return _SelectedColor;
            }
            set
            {
                SetProperty(ref _SelectedColor, value);
            }
        }
        /// <summary>
        /// Visibility flags like this one hold view state next to the order data. They start false
        /// and are copied along with the order.
        /// </summary>
        public bool OrderEnteredForVisiblity
        {
            get
            {
                return _OrderEnteredForVisiblity;
            }
            set
            {
                SetProperty(ref _OrderEnteredForVisiblity, value);
            }
        }
        public bool PAVisiblity
        {
            get
            {
                return _PAVisiblity;
            }
            set
            {
                SetProperty(ref _PAVisiblity, value);
            }
        }
        public bool CreatedDateVisiblity
        {
            get
            {
                return _CreatedDateVisiblity;
            }
            set
            {
                SetProperty(ref _CreatedDateVisiblity, value);
            }
        }
        public bool BusinessUnitVisiblity
        {
            get
            {
                return _BusinessUnitVisiblity;
            }
            set
            {
                SetProperty(ref _BusinessUnitVisiblity, value);
            }
        }
        public bool StatusVisiblity
        {
            get
            {
                return _statusVisiblity;
            }
            set
            {
                SetProperty(ref _statusVisiblity, value);
            }
        }
        /// <summary>
        /// WOBUVisible is not copied, so it starts false on a copy even when the source showed it.
        /// </summary>
        public bool WOBUVisible
        {
            get
            {
                return _WOBUVisible;
            }
            set
            {
                SetProperty(ref _WOBUVisible, value);
            }
        }
        public string MachineNo
        {
            get
            {
                return _MachineNo;
            }
            set
            {
                SetProperty(ref _MachineNo, value);
            }
        }
        public string ShipTo
        {
            get
            {
                return _ShipTo;
            }
            set
            {
                SetProperty(ref _ShipTo, value);
            }
        }
        public string Type
        {
            get
            {

                return _Type;
            }
            set
            {
                SetProperty(ref _Type, value);
            }
        }
        /// <summary>
        /// IsReqApr has no link to IsReqApproval. The two can hold different values at the same
        /// time.
        /// </summary>
        public bool IsReqApr
        {
            get
            {
                return _isReqApr;
            }
            set
            {
                SetProperty(ref _isReqApr, value);
            }
        }
        public string CustomerNotes
        {
            get
            {
                return _CustomerNotes;
            }
            set
            {
                SetProperty(ref _CustomerNotes, value);
            }
        }
        public string CustomerReference
        {
            get
            {
                return _CustomerReference;
            }
            set
            {
                SetProperty(ref _CustomerReference, value);
            }
        }
        /// <summary>
        /// This bool is independent of the WOPriority text. It is not copied, so a copy starts as
        /// not priority.
        /// </summary>
        public bool IsPriority
        {
            get
            {
                return _IsPriority;
            }
            set
            {
                SetProperty(ref _IsPriority, value);
            }
        }
        public string OrderEnteredBy
        {
            get
            {

                return _OrderEnteredBy;
            }
            set
            {
                SetProperty(ref _OrderEnteredBy, value);
            }
        }
        /// <summary>
        /// OrderDate is kept as a string, like DueDate and OrderTotal, so its format is whatever
        /// was assigned.
        /// </summary>
        public string OrderDate
        {
            get
            {
                return _OrderDate;
            }
            set
            {
                SetProperty(ref _OrderDate, value);
            }
        }
        public string DueDate
        {
            get
            {

                return _DueDate;
            }
            set
            {
                SetProperty(ref _DueDate, value);
            }
        }
        public string PendingApprover
        {
            get
            {
                return _PendingApprover;
            }
            set
            {
                SetProperty(ref _PendingApprover, value);
            }
        }
        public bool OrderSelected
        {
            get
            {
                return _OrderSelected;
            }
            set
            {
                SetProperty(ref _OrderSelected, value);
            }
        }
        /// <summary>
        /// OrderTotal and ApproveTotal are separate strings. Neither is worked out from
        /// LineItemBOs, so changing line items leaves both unchanged.
        /// </summary>
        public string OrderTotal
        {
            get
            {
                return _OrderTotal;
            }
            set
            {
                SetProperty(ref _OrderTotal, value);
            }
        }
        public string ApproveTotal
        {
            get
            {
                return _ApproveTotal;
            }
            set
            {
                SetProperty(ref _ApproveTotal, value);
            }
        }
        public string BusinessUnit
        {
            get
            {
                return _BusinessUnit;
            }
            set
            {
                SetProperty(ref _BusinessUnit, value);
            }
        }
        public string EmployeeID
        {
            get
            {
                return _EmployeeID;
            }
            set
            {
                SetProperty(ref _EmployeeID, value);
            }
        }
        /// <summary>
        /// Setting this notifies only when the collection itself is replaced. Adding or removing
        /// items is reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<OrderLineItemBO> LineItemBOs
        {
            get
            {
                return _LineItemBOs;
            }
            set
            {
                SetProperty(ref _LineItemBOs, value);
            }
        }
        /// <summary>
        /// Replacing the object here notifies, but edits made inside the shared HALDetailsBO do not
        /// pass through this setter.
        /// </summary>
        public HALDetailsBO HALDetailsBOs
        {
            get
            {
                return _HALDetailBOs;
            }
            set
            {
                SetProperty(ref _HALDetailBOs, value);
            }
        }
        /// <summary>
        /// OrderNo and WorkOrder are separate values, and both are copied.
        /// </summary>
        public string OrderNo
        {
            get
            {
                return _OrderNo;
            }
            set
            {
                SetProperty(ref _OrderNo, value);
            }
        }
        public string WorkOrder
        {
            get
            {
                return _WorkOrder;
            }
            set
            {
                SetProperty(ref _WorkOrder, value);
            }
        }
        public string OrderTitle
        {
            get
            {
                return _OrderTitle;
            }
            set
            {
                SetProperty(ref _OrderTitle, value);
            }
        }
        /// <summary>
        /// Backed by iscategoryvisible. It is not copied, so a copy starts with the category
        /// hidden.
        /// </summary>
        public bool IsCategoryvisible
        {
            get
            {
                return iscategoryvisible;
            }
            set
            {
                SetProperty(ref iscategoryvisible, value);
            }
        }
        /// <summary>
        /// WOType backs onto _wotype. It is copied last by the copy constructor.
        /// </summary>
        public string WOType
        {
            get
            {

                return _wotype;
            }
            set
            {
                SetProperty(ref _wotype, value);
            }
        }
        /// <summary>
        /// Plain auto-properties from here on. Changing them raises no change notification.
        /// </summary>
        public string ReorderReason { get; set; }
        /// <summary>
        /// Reorder text is stored as plain properties and left null on a copy.
        /// </summary>
        public string ReorderNotes { get; set; }
        public string ImageFileName { get; set; }
        /// <summary>
        /// Image content is held as a string. This class does no encoding or decoding, so the text
        /// is kept exactly as assigned.
        /// </summary>
        public string ImageFileBytes { get; set; }
        /// <summary>
        /// Used for split delivery, one entry per ship-to. It is null unless assigned, and the copy
        /// constructor leaves it unset.
        /// </summary>
        public List<shipToDetails> DeliveryDetail { get; set; }
        /// <summary>
        /// This flag is independent of DeliveryDetail. Setting it to true does not create the list,
        /// so DeliveryDetail can still be null.
        /// </summary>
        public bool isSplitDelivery { get; set; }

        #endregion
    }

    /// <summary>
    /// Class for Fav Oder Collection
    /// </summary>
    public class FavOrderCategory : BaseViewModel, ISharpnadoCollectionView
    {
        /// <summary>
        /// Plain auto-property, so renaming a category does not refresh a bound view.
        /// </summary>
        public string OrderCategory { get; set; }
        /// <summary>
        /// _Headerchecher backs Headerchecker, and _ischecked backs Ischecked. Both start false.
        /// </summary>
        private bool _ischecked, _Headerchecher;
        /// <summary>
        /// Header check state, kept separate from Ischecked. Both raise change notification.
        /// </summary>
        public bool Headerchecker
        {
            // Setting the header state does not change Ischecked, and setting Ischecked does not
            // change this.
            get
            {
                return _Headerchecher;
            }
            set
            {
                SetProperty(ref _Headerchecher, value);
            }
        }
        /// <summary>
        /// Per-category check state. Changes notify through SetProperty, unlike changes to
        /// OrderCategory.
        /// </summary>
        public bool Ischecked
        {
            get
            {
                return _ischecked;
            }
            set
            {
                SetProperty(ref _ischecked, value);
            }
        }
    }

    /// <summary>
    /// Subcategory row for favourite-order lists. It derives from BaseViewModel, but its only value
    /// is a plain auto-property, so changes raise no notification.
    /// </summary>
    public class FavOrderSubCategory : BaseViewModel, ISharpnadoCollectionView
    {
        /// <summary>
        /// Row text. It starts null when no value is assigned.
        /// </summary>
        public string SubGroupOrderitem { get; set; }
    }

    /// <summary>
    /// Marker item with no data, so an empty-state entry can sit in the same collection as the
    /// other list items.
    /// </summary>
    public class FavOrderEmptyView : ISharpnadoCollectionView
    {

    }

    /// <summary>
    /// Ship-to entry for split delivery. Every field defaults to a single space, so an unset value
    /// is sent as " " rather than null.
    /// </summary>
    public class shipToDetails
    {
        /// <summary>
        /// Plain auto-properties with no change notification. Changing a value after binding does
        /// not refresh a view.
        /// </summary>
        public string supplier_ID { get; set; } = " ";
        public string ShipTo { get; set; } = " ";
        /// <summary>
        /// Like the other fields, this starts as " ", so a check for null or empty on a new entry
        /// finds neither.
        /// </summary>
        public string USER_CHAR2 { get; set; } = " ";
        /// <summary>
        /// Location also starts as a single space, so all four fields send the same " " until they
        /// are assigned.
        /// </summary>
        public string Location { get; set; } = " ";
    }
}
