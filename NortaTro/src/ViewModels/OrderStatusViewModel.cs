/*
 * Backs the order status screens. It keeps the loaded order lines, working copies of them for
 * search and filter, status-name arrays and the current user, and wires commands to handlers for
 * each line. The constructors differ by where their data comes from. The parameterless one reads
 * the saved order header and any "orderid" app property. Two others take a prepared collection.
 * The line-item one filters a parent view model's loaded lines by order number. The core return
 * and reprint handlers call the OrderStatus API while a progress bar shows, then open a popup with
 * the result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using Application = Xamarin.Forms.Application;

namespace NortaTro.ViewModels
{
    public partial class OrderStatusViewModel : OrderStatusModel
    {
        OSPgLoadResponseBO oSAPIResponseBO = new OSPgLoadResponseBO();
        ProgressBarView progressBar = new ProgressBarView();
        List<NewOrderStatusBO> objNewOrderStatusBO = new List<NewOrderStatusBO>();
        OSNewListAPIResponseBO oSNewListAPIResponseBO = new OSNewListAPIResponseBO();
        ObservableCollection<OrderStatusBO> orderStatusBOs = new ObservableCollection<OrderStatusBO>();
        /// <summary>
        /// Parent view model, set only by the line-item constructor; its objNewOrderStatusBO list
        /// supplies the lines shown for one order.
        /// </summary>
        OrderStatusViewModel StatusViewModel;
        ObservableCollection<OrderStatusBO> filteredorderstatus = new ObservableCollection<OrderStatusBO>();
        ObservableCollection<OrderStatusBO> searchorderstatus = new ObservableCollection<OrderStatusBO>();
        OrdStatFilterModel ordStatFilterModel;
        List<NewOrderStatusBO> objsearchorderstatus = new List<NewOrderStatusBO>();
        List<NewOrderStatusBO> objfilteredorderstatus = new List<NewOrderStatusBO>();
        List<NewOrderStatusBO> objlist1 = new List<NewOrderStatusBO>();
        List<NewOrderStatusBO> objlist2 = new List<NewOrderStatusBO>();
        List<NewOrderStatusBO> objlist3 = new List<NewOrderStatusBO>();
        List<NewOrderStatusBO> objlist4 = new List<NewOrderStatusBO>();
        bool IsPageLoadAfterSearch = false;
        public bool IsFavPage = false;
        bool ispageload = true;
        public bool IsWO;
        ObservableCollection<OrderStatusBO> allorderlist = new ObservableCollection<OrderStatusBO>();
        public OrderStatusResponseBO orderStatusResponseBO = new OrderStatusResponseBO();
        /// <summary>
        /// Work order number, taken from the stored order header's WorkOrder or from a constructor
        /// argument; it stays "" when neither supplies one.
        /// </summary>
        string ordno = "";
        string OrderFromDate = "";
        string OrderToDate = "";
        UserProfileTable user;
        ObservableCollection<OrdStatStoreList> Installstorelist = new ObservableCollection<OrdStatStoreList>();
        ObservableCollection<OrdStatStoreList> Deliverstorelist = new ObservableCollection<OrdStatStoreList>();
        List<NewOrderStatusBO> TotalItemList = new List<NewOrderStatusBO>();
        /// <summary>
        /// These status arrays start empty, so any membership check against them is false until
        /// they are filled.
        /// </summary>
        public string[] CancelStatList = { };
        public string[] CoreReturnStatusList = { };
        string[] itmPickedStatus = { };
        string[] ReadyForPickupStatus = { };
        IList<EmpList> emplist = new List<EmpList>();
        private NewOrderStatusBO statusBOsInLine = new NewOrderStatusBO();
        public CancellationTokenSource tokensource = new CancellationTokenSource();
        private ObservableCollection<string> OrderStatusList = new ObservableCollection<string>();
        public Command CancelItem { get; set; }
        /// <summary>
        /// Backing field for IsRefreshing; the property writes it only through SetProperty, never
        /// directly.
        /// </summary>
        bool _isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                SetProperty(ref _isRefreshing, value);
            }
        }
        public Command RefreshCmd { get; set; }
        /// <summary>
        /// Default entry point, which seeds state from local storage before loading saved
        /// preferences.
        /// </summary>
        public OrderStatusViewModel()
        {
            try
            {
                InitialiseCommands();

                // A missing header, or one with a blank or whitespace WorkOrder, leaves ordno at
                // its empty default.
                OrderDetailsTable orderDetailsTable = App.Database.GetOrderHeader();
                if (orderDetailsTable != null)
                {
                    if (!string.IsNullOrWhiteSpace(orderDetailsTable.WorkOrder))
                    {
                        ordno = orderDetailsTable.WorkOrder;
                    }
                }
                //check if an order id is passed
                if (Application.Current.Properties.ContainsKey("orderid"))
                {
                    // An "orderid" app property pre-fills the search box. Convert.ToString turns a
                    // null stored value into an empty string rather than throwing.
                    SearchTxt = Convert.ToString(Application.Current.Properties["orderid"]);
                }
                user = App.Database.GetCurrentUserDetails();
                // Runs last, after ordno, SearchTxt and user have been set.
                GetSavePreference();
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown, so the object can still be built with only
                // part of its state set.
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Uses a caller-supplied list of orders and hides the not-found indicator before loading
        /// preferences.
        /// </summary>
        public OrderStatusViewModel(ObservableCollection<OrderStatusBO> Woorderstatuslist)
        {
            try
            {
                InitialiseCommands();
                // Stores the caller's collection reference, so changes made through either side
                // are seen by both.
                orderStatusBOs = Woorderstatuslist;
                NotFoundVisible = false;
                user = App.Database.GetCurrentUserDetails();
                GetSavePreference();
            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Same as the list constructor, but also records the order number and whether it is a work
        /// order.
        /// </summary>
        public OrderStatusViewModel(ObservableCollection<OrderStatusBO> Woorderstatuslist, string orderno, bool IsWorkOrder)
        {
            try
            {
                NotFoundVisible = false;
                InitialiseCommands();
                orderStatusBOs = Woorderstatuslist;
                user = App.Database.GetCurrentUserDetails();
                IsWO = IsWorkOrder;
                
                // GetSavePreference runs before ordno is assigned on the next line, so during that
                // call ordno still holds its empty default.
                GetSavePreference();
                ordno = orderno;
            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Builds a view model for the lines of a single order, using the lines already loaded by
        /// the parent view model passed in.
        /// </summary>
        public OrderStatusViewModel(NewOrderStatusBO obj, OrderStatusViewModel orderStatusViewModel)
        {
            try
            {
                InitialiseCommands();
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                try
                {
                    // These commands are assigned after InitialiseCommands, so for this instance
                    // they are the handlers bound to the line-item actions.
                    BuyAgainCmd = new Command<OrderStatusBO>(BuyItemAgainTapped);
                    ItemsPickedCommand = new Command<OrderStatusBO>(pick_unpick_slider_DragCompleted);
                    BuyCheckItemsCmd = new Command(BuyCheckedLineItemsTapped);
                    CheckedItemPickupCmd = new Command(CheckedItemPickupTapped);
                    ItemTapCmd = new Command<OrderStatusBO>(ItemTapped);
                    CancelItem = new Command<OrderStatusBO>(LineCancel);
                    TrackingNumCommand = new Command<OrderStatusBO>(TrackingNumTapped);
                    ReturnCoreCmd = new Command<OrderStatusBO>(ReturnCoreItemTapped);
                    ReprintCoreCmd = new Command<OrderStatusBO>(ReprintCoreItemtapped);
                    // A pull-to-refresh clears the search text and reloads through
                    // GetSavePreference. IsRefreshing is reset on both the success path and the
                    // failure path, so the spinner never stays on.
                    RefreshCmd = new Command(() =>
                    {
                        try
                        {
                            IsRefreshing = true;

                            SearchTxt = string.Empty;
                            GetSavePreference();
                            IsRefreshing = false;
                        }
                        catch (Exception ex)
                        {
                            Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
                            IsRefreshing = false;
                        }
                    });
                    StatusViewModel = orderStatusViewModel;
                    // This local shadows the field of the same name. If the parent holds lines for
                    // orders A, A and B and obj.OrderNo is A, two lines are passed on.
                    List<NewOrderStatusBO> filteredorderstatus = StatusViewModel.objNewOrderStatusBO.Where(x => x.OrderNo == obj.OrderNo).ToList();
                    // The tapped order and its matching lines go to LineItemsPageload together.
                    LineItemsPageload(obj, filteredorderstatus);
                }
                catch (Exception ex)
                {
                    Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Starts a core return for one line. It requires a home store, fetches the return details,
        /// then opens the return popup and updates the line when a shipment comes back.
        /// </summary>
        public async void ReturnCoreItemTapped(OrderStatusBO bO)
        {
            try
            {
                // The home store counts as missing when the entry is null or its value is empty or
                // whitespace; in that case no API call is made.
                if (App.Database.GetUserDictionary("HomeStore") == null || string.IsNullOrEmpty(App.Database.GetUserDictionary("HomeStore").Value) || string.IsNullOrWhiteSpace(App.Database.GetUserDictionary("HomeStore").Value))
                {
                    // Only the "gardetra" session employee or a "corpadmin" user sees the admin
                    // wording. Everyone else is told a manager sets the home store.
                    if (user.Session_SDIEMP.ToLower() == "gardetra" || user.Type.ToLower() == "corpadmin")
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.HomeStoreUpdateByAdmin);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.HomeStoreUpdateByManager);
                    }
                    return;
                }
                await progressBar.ShowProgressBar();
                // The API returns a JSON string whose content is itself JSON, so it is
                // deserialized once to a string and then again into CoreReturnResponse.
                var strResponse = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.GetCoreRetunDetails, string.Empty, NortaTro.Enums.APIType.GARDETRASecure));
                CoreReturnResponse coreReturnResponse = JsonConvert.DeserializeObject<CoreReturnResponse>(strResponse);
                // The progress bar is hidden before the popup opens, so it does not sit over the
                // popup.
                await progressBar.HideProgressBar();
                var page = new CoreChargeReturnPopup(coreReturnResponse, bO);
                // Runs when the popup reports a shipment. It does nothing unless the response is
                // non-null and asnResultBOs has entries.
                page.TrackingNumber += async (object s, NortaTro.BOs.ShipmentResponse response) =>
                {
                    if (response != null && asnResultBOs != null && asnResultBOs.Count > 0)
                    {
                        foreach (AsnResultBO asn in asnResultBOs)
                        {
                            // Each ASN row with the same line number takes the new tracking
                            // number, and its ship quantity is set to the requested quantity.
                            if (asn.LINE_NO == bO.Line)
                            {
                                asn.TRACKING_NUMBER = response.trackingNumber;
                                asn.SHIP_QTY = bO.QTY_REQ;
                            }
                        }
                        try
                        {
                            if (OrderStatusObj.OdrList != null && OrderStatusObj.OdrList.Count > 0)
                            {
                                foreach (OrderStatusBO status in OrderStatusObj.OdrList)
                                {
                                    // A matching line stops offering Return and offers Reprint
                                    // instead, and it keeps the core tracking URL, number and ship
                                    // date for a later reprint.
                                    if (status.Line == bO.Line)
                                    {
                                        // obj refers to the same list item, so these writes change
                                        // the displayed line directly.
                                        OrderStatusBO obj = status;
                                        obj.IsReturnCoreVisible = false;
                                        obj.IsReprintCoreVisible = true;
                                        obj.Core_TrackingURL = response.trackingURL;
                                        obj.Core_Track_No = response.trackingNumber;
                                        obj.Core_ShipDate = response.ship_Date;
                                        obj.TrackingNum = "Track";
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
                        }
                    }
                };
                await PopupNavigation.Instance.PushAsync(page);
            }
            catch (Exception ex)
            {
                // On failure the progress bar is hidden here as well, so it does not stay on
                // screen.
                await progressBar.HideProgressBar();
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Asks the API to resend the core return details for one line, using the tracking data
        /// saved by the core return flow.
        /// </summary>
        public async void ReprintCoreItemtapped(OrderStatusBO bO)
        {
            try
            {
                await progressBar.ShowProgressBar();
                // This local shadows the user field and is reloaded from the database so the
                // current email address is used.
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                CoreReturn_EmailBO coreReturn_EmailBO = new CoreReturn_EmailBO
                {
                    ORDER_NO = bO.OrderNo,
                    LINE_NBR = bO.Line,
                    Session_Email = user.EmailAddress,
                    PO_ID = bO.PO_ID,
                    TrackingURL = bO.Core_TrackingURL,
                    Track_No = bO.Core_Track_No
                };
                string APIResponse = await APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.Reprint, coreReturn_EmailBO, NortaTro.Enums.APIType.GARDETRASecure);
                await progressBar.HideProgressBar();
                // The response is a JSON-encoded string. Only "success", in any letter case,
                // counts as success; anything else shows the retry alert.
                string apiResultResponse = (string)JsonConvert.DeserializeObject(APIResponse);
                if (!string.IsNullOrWhiteSpace(apiResultResponse) && string.Equals(apiResultResponse.ToLower(), "success"))
                {
                    var page = new ShipmentResponsePopup(" ");
                    await PopupNavigation.Instance.PushAsync(page);

                }
                else
                {
                    DependencyService.Get<IMessage>().LongAlert(AppResources.AnErrorOccured + ", " + AppResources.PleaseTryAgain);
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including from the API call or deserialization, hide the bar and are
                // logged without any alert to the user.
                await progressBar.HideProgressBar();
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
