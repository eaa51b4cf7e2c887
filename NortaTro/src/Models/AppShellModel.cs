/*
 * Stores the app shell's display state: user name and app version, cart count text, two parallel
 * sets of asset details, an info-icon colour, contact values and many visibility flags for menu
 * entries. Each property setter hands its value to the inherited SetProperty helper. Nothing here
 * computes one value from another, so every flag and text must be set by the code that owns this
 * model.
 */
using System;

namespace NortaTro.Models
{
    public class AppShellModel : ViewModels.BaseViewModel
    {
        #region Variables
        /// <summary>
        /// These string fields are grouped on one line. _WAL_EMAIL backs WAL_EMAIL_ID, so the field
        /// and property names differ.
        /// </summary>
        private String _userdisplayname, _appVersion, _assetid, _make, _model, _serialno,_woassetid,_womake,_womodel,_woserialno,_infoiconcolor,_WAL_PHONE_NUM,_WAL_CONTACT_FLAG,_WAL_EMAIL,_TotalCartItemsCount;
        /// <summary>
        /// As bool fields, every flag here starts false, so each item it governs reads as hidden or
        /// off until a caller sets it true.
        /// </summary>
        private Boolean _orderstatusvisiblity, _approveordervisiblity, _requestorapprovalvisibility, _requestororderstatusvisiblity, _mainmenuvisibility,_NonCatItemVisiblity,_SupplierOrderEntryVisiblity,_AdvanceSupplierOrderEntryVisiblity, _clearbuttonvisible, _TotalCartItemsCountVisible, _ReferencesiteVisibility, _SourcedNoncatVisibility, _NonCatVisibility, _PunchoutVisible;
        private Boolean _IsiOS16V;

        #endregion

        #region Properties
        /// <summary>
        /// IsiOS16V has its own field and, like the other flags, starts false.
        /// </summary>
        public Boolean IsiOS16V
        { get { return _IsiOS16V; } set { SetProperty(ref _IsiOS16V, value); } }
        /// <summary>
        /// The cart count is kept as a String, so any number must be converted to text before it is
        /// assigned. Whether the badge shows is set separately through TotalCartItemsCountVisible.
        /// </summary>
        public String TotalCartItemsCount 
        { get { return _TotalCartItemsCount; } set { SetProperty(ref _TotalCartItemsCount, value); } }
        public Boolean ClearButtonVisible
        { get { return _clearbuttonvisible; } set { SetProperty(ref _clearbuttonvisible, value); } }
        public Boolean TotalCartItemsCountVisible
        { get { return _TotalCartItemsCountVisible; } set { SetProperty(ref _TotalCartItemsCountVisible, value); } }
        /// <summary>
        /// AssetID, Model, Make and Serialno form one asset set.
        /// </summary>
        public String AssetID 
        { get { return _assetid; } set { SetProperty(ref _assetid, value); } }
        public String Model 
        { get { return _model; } set { SetProperty(ref _model, value); } }
        public String Make 
        { get { return _make; } set { SetProperty(ref _make, value); } }
        public String Serialno 
        { get { return _serialno; } set { SetProperty(ref _serialno, value); } }
        /// <summary>
        /// The WO-prefixed properties are a second, independent asset set with their own fields,
        /// and setting one set never changes the other.
        /// </summary>
        public String WOAssetID
        { get { return _woassetid; } set { SetProperty(ref _woassetid, value); } }
        public String WOModel
        { get { return _womodel; } set { SetProperty(ref _womodel, value); } }
        public String WOMake
        { get { return _womake; } set { SetProperty(ref _womake, value); } }
        public String WOSerialno
        { get { return _woserialno; } set { SetProperty(ref _woserialno, value); } }
        /// <summary>
        /// The colour is held as a raw string; no parsing or checking happens here.
        /// </summary>
        public String InfoIconColor
        { get { return _infoiconcolor; } set { SetProperty(ref _infoiconcolor, value); } }

        public Boolean ReferencesiteVisibility
        { get { return _ReferencesiteVisibility; } set { SetProperty(ref _ReferencesiteVisibility, value); } }

        public Boolean SourcedNoncatVisibility
        { get { return _SourcedNoncatVisibility; } set { SetProperty(ref _SourcedNoncatVisibility, value); } }

        public Boolean NonCatVisibility
        { get { return _NonCatVisibility; } set { SetProperty(ref _NonCatVisibility, value); } }

        public Boolean PunchoutVisible
        { get { return _PunchoutVisible; } set { SetProperty(ref _PunchoutVisible, value); } }

        public String AppVersion 
        { get => _appVersion; set => SetProperty(ref _appVersion, value); }
        /// <summary>
        /// These expression-bodied properties behave the same as the block-bodied ones around them.
        /// </summary>
        public Boolean NonCatItemVisiblity { get => _NonCatItemVisiblity; set => SetProperty(ref _NonCatItemVisiblity, value); }
        public Boolean SupplierOrderEntryVisiblity { get => _SupplierOrderEntryVisiblity; set => SetProperty(ref _SupplierOrderEntryVisiblity, value); }
        public Boolean AdvanceSupplierOrderEntryVisiblity { get => _AdvanceSupplierOrderEntryVisiblity; set => SetProperty(ref _AdvanceSupplierOrderEntryVisiblity, value); }
        public String UserDisplayName
        { get { return _userdisplayname; } set { SetProperty(ref _userdisplayname, value); } }
        public Boolean OrderStatusVisiblity
        { get { return _orderstatusvisiblity; } set { SetProperty(ref _orderstatusvisiblity, value); } }
        public Boolean ApproveOrderVisibility
        { get { return _approveordervisiblity; } set { SetProperty(ref _approveordervisiblity, value); } }
        public Boolean RequestorOrderStatusVisibility
        { get { return _requestororderstatusvisiblity; } set { SetProperty(ref _requestororderstatusvisiblity, value); } }
        public Boolean RequestorApprovalVisibility
        { get { return _requestorapprovalvisibility; } set { SetProperty(ref _requestorapprovalvisibility, value); } }
        public Boolean MainMenuVisibility
        { get { return _mainmenuvisibility; } set { SetProperty(ref _mainmenuvisibility, value); } }
        public String WAL_PHONE_NUM
        {
            get { return _WAL_PHONE_NUM; }
            set { SetProperty(ref _WAL_PHONE_NUM, value); }
        }
        public String WAL_CONTACT_FLAG
        {
            get { return _WAL_CONTACT_FLAG; }
            set { SetProperty(ref _WAL_CONTACT_FLAG, value); }
        }
         /// <summary>
         /// WAL_EMAIL_ID reads and writes _WAL_EMAIL.
         /// </summary>
         public String WAL_EMAIL_ID
        {
            get { return _WAL_EMAIL; }
            set { SetProperty(ref _WAL_EMAIL, value); }
        }
        #endregion
    }
}
