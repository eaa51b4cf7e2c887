/*
 * Handles user actions on the order status screen: reordering items into the cart, toggling the
 * page as a favorite, filtering and searching the loaded orders, and opening links or apps for an
 * order. The full order list lives in objNewOrderStatusBO and the server response in
 * orderStatusResponseBO. The rows shown to the user live in OrderStatusObj.ItemList, which each
 * filter or search replaces. SearchByOrderNum and SearchOrder work as a pair: the first sets
 * IsPageLoadAfterSearch and starts a server load, and the next SearchOrder call takes the loaded
 * lists into the working fields and clears the flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using GARDETRA.Jalvavia.API.constants;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.Tables;
using NortaTro.Views;
using NortaTro.Resources;
using NortaTro.PopupScreens;

namespace NortaTro.ViewModels
{
    public partial class OrderStatusViewModel : OrderStatusModel
    {
        #region Methods

        /// <summary>
        /// Builds one cart line per order row and checks stock for some suppliers. Saves all
        /// accepted lines in a single AddToCart call, then opens the shopping cart. Because it is
        /// async void, callers cannot await it, so every error is caught and logged here.
        /// </summary>
        public async void AddItemsToCart(List<OrderStatusBO> orderstatuslist)
        {
            try
            {
                // Collects the IDs of rejected rows, each followed by a comma; the trailing comma
                // is cut before the alert, so "A1,B2," becomes "A1,B2".
                string ItemIdList = "";
                List<OrderLineItemsTable> orderlineitemList = new List<OrderLineItemsTable>();
                foreach (OrderStatusBO orderStatus in orderstatuslist)
                {
                    // Turns a "-" NeedByDate into null on the caller's own row object, so the
                    // change is visible outside this method.
                    orderStatus.NeedByDate = orderStatus.NeedByDate != "-" ? orderStatus.NeedByDate : null;
                    // Rows whose LineFieldc6 is "NSTK" get an empty ItemID, Supplier and
                    // SupplierPartNum and zero prices. A row is a CatalogItem only when ItemId is
                    // not blank, does not contain "noncat" in any case, and is not "NSTK";
                    // otherwise it is a SpecialItem. UnitPrice is written with the invariant
                    // culture and parsed back, and falls back to 0 if the parse fails.
                    OrderLineItemsTable orderlineitem = new OrderLineItemsTable
                    {
                        ChargeCode = "",
                        CustomerNotes = "",
                        DueDate = "",
                        ItemDesc = orderStatus.Description,
                        OrderNo = "",
                        ItemID = orderStatus.LineFieldc6 == "NSTK" ? "" : orderStatus.ItemId,
                        Quantity = Convert.ToDouble(orderStatus.Quantity),
                        UOM = orderStatus.UOM,
                        ItemType = !string.IsNullOrWhiteSpace(orderStatus.ItemId.Trim()) && !orderStatus.ItemId.ToLower().Contains("noncat") &&
                                    orderStatus.LineFieldc6 != "NSTK" ? LineItemType.CatalogItem : LineItemType.SpecialItem,
                        IsPriority = false,
                        IsTaxExempt = false,
                        MfgName = !string.IsNullOrWhiteSpace(orderStatus.Manufacturer) ? orderStatus.Manufacturer : "-",
                        MfgPartNo = !string.IsNullOrWhiteSpace(orderStatus.MFGPartNo) ? orderStatus.MFGPartNo : "-",
                        BasePrice = orderStatus.LineFieldc6 == "NSTK" ? 0 : orderStatus.PurChPrice,
                        Supplier = orderStatus.LineFieldc6 == "NSTK" ? "" : orderStatus.Supplier,
                        SupplierID = !string.IsNullOrWhiteSpace(orderStatus.SupplierID) ? orderStatus.SupplierID : "",
                        SupplierPartNum = orderStatus.LineFieldc6 == "NSTK" ? "" : orderStatus.ItemId,
                        SAPArticleNumber = orderStatus.SAP_ARTICLE_NUMBER,
                        ImageURL = orderStatus.ImgUrl,
                        ISA_WBS_ELMT = orderStatus.ISA_WBS_ELMNT,
                        QtyAvailable = Convert.ToString(orderStatus.QtyAvailable),
                        UnitPrice = orderStatus.LineFieldc6 == "NSTK" ? 0 : double.TryParse(orderStatus.UnitPrice.ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any,
                                    System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double DefaultPrice) ? DefaultPrice : 0,
                        ItemCat = orderStatus.ItemCat,
                        CoreCharge = orderStatus.CoreCharge,
                        LINE_FIELD_C6 = orderStatus.LineFieldc6
                    };
                    // The stock check runs only when the supplier name matches one of the three
                    // listed values in any case, or when SupplierID matches the listed ID. Rows
                    // from every other supplier are added without a check.
                    if ((!string.IsNullOrWhiteSpace(orderStatus.Supplier) &&
                        ((orderStatus.Supplier.ToLower() == "cbreinv") ||
                        orderStatus.Supplier.ToLower() == "inventory" ||
                        orderStatus.Supplier.ToLower() == "central warehouse")) ||
                        (!string.IsNullOrWhiteSpace(orderStatus.SupplierID) && orderStatus.SupplierID.ToLower() == "w999999999"))
                    {
                        // The check compares against what is already in the current cart. If there
                        // is no cart, or it has no lines, there is nothing to add up, so the row
                        // is accepted.
                        OrderDetailsBO CurrentCarditem = App.Database.GetCurrentCartOrder();
                        if (CurrentCarditem != null && CurrentCarditem.LineItemBOs != null && CurrentCarditem.LineItemBOs.Count > 0)
                        {
                            var proditemobj = App.Database.GetItem(orderlineitem);
                            // && binds tighter than ||, so this reads as "found and the combined
                            // quantity fits, or not found". Example: the cart holds 3, the row
                            // adds 2 and QtyAvailable is 4, so 5 > 4 and the ID goes into
                            // ItemIdList. A row not yet in the cart is accepted whatever its own
                            // quantity.
                            if (proditemobj != null && (proditemobj.Quantity + orderlineitem.Quantity) <= orderStatus.QtyAvailable ||
                                proditemobj == null)
                            {
                                orderlineitemList.Add(orderlineitem);
                                // Only accepted rows are unselected here; rejected rows stay
                                // selected until the sweep below.
                                orderStatus.IsSelected = false;
                            }
                            else
                                ItemIdList += orderStatus.ItemId + ",";
                        }
                        else
                        {
                            orderlineitemList.Add(orderlineitem);
                            orderStatus.IsSelected = false;
                        }
                    }
                    else
                    {
                        orderlineitemList.Add(orderlineitem);
                        orderStatus.IsSelected = false;
                    }
                }
                // The alert is shown before anything is saved, and the accepted rows are still
                // added afterwards.
                if (ItemIdList != "")
                {
                    ItemIdList = ItemIdList.Substring(0, ItemIdList.Length - 1);
                    await Shell.Current.DisplayAlert(AppResources.QtyUnavailable, AppResources.QtyunavailItems + "\n " + ItemIdList, AppResources.Ok);
                }
                // When every row was rejected, there is no progress bar, no save and no
                // navigation.
                if (orderlineitemList.Count > 0)
                {
                    await progressBar.ShowProgressBar();
                    App.Database.AddToCart(orderlineitemList, true);
                    // Sets the "LocalOrder" flag in the application property store once the lines
                    // are saved.
                    Application.Current.Properties["LocalOrder"] = true;
                    await Shell.Current.Navigation.PushAsync(new ShoppingCartScreen());
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
                }
                // Clears any selection still left on the screen's list and leaves selection mode.
                // This runs whether or not anything was added.
                foreach (var item in orderStatusBOs.Where(x => x.IsSelected))
                {
                    item.IsSelected = false;
                }
                SelectionMode = false;
            }
            catch (Exception ex)
            {
                // A failure part way through keeps any lines already saved; only the progress bar
                // is hidden.
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Passes the current favorite state, the page titles, the screen name and its route to
        /// FavoritesHelper, which returns the new state. The heart icon is then read back from the
        /// database, so it shows what was stored rather than the returned value.
        /// </summary>
        public async void AddFavPageTapped()
        {
            try
            {
                var userdetails = App.Database.GetCurrentUserDetails();
                IsFavPage = await new FavoritesHelper().HandleFavPageChange(IsFavPage, "Check Order Status", "Check Order Status", nameof(OrderStatusScreen),
                    "/orderstatus2", userdetails);
                HeartIcon = App.Database.IsFavPage(nameof(OrderStatusScreen)) ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Filters objNewOrderStatusBO in three stages: a date window from filter.Report, then
        /// filter.OrderType, then one row per order number. The result is written to
        /// OrderStatusObj.ItemList and objsearchorderstatus and is also returned.
        /// </summary>
        public List<NewOrderStatusBO> FilterOrderStatus(OrdStatFilterModel filter)
        {
            List<NewOrderStatusBO> orderStatusBos = new List<NewOrderStatusBO>();
            try
            {
                // Keeps the applied filter so AddGroupWithStores can restore the store ticks from
                // it.
                ordStatFilterModel = new OrdStatFilterModel();
                ordStatFilterModel = filter;
                var userdetails = App.Database.GetCurrentUserDetails();
                DateTime Datetobefiltered;
                // Report is matched by substring in this order: "7", "15", exact "0", "30", then
                // anything else. Formatting the date as "MM/dd/yyyy" and parsing it back drops the
                // time, so the cutoff is midnight. Example: run at 15:30, a Report containing "15"
                // keeps orders dated 15 days back and later.
                if (filter.Report.Contains("7"))
                {
                    DateTime Day7Before = DateTime.Now;
                    Day7Before = Day7Before.AddDays(-7);
                    Datetobefiltered = DateTime.ParseExact(Day7Before.ToString("MM/dd/yyyy"), "MM/dd/yyyy",
                        System.Globalization.CultureInfo.CurrentCulture);
                }
                else if (filter.Report.Contains("15"))
                {
                    DateTime Day15Before = DateTime.Now;
                    Day15Before = Day15Before.AddDays(-15);
                    Datetobefiltered = DateTime.ParseExact(Day15Before.ToString("MM/dd/yyyy"), "MM/dd/yyyy",
                        System.Globalization.CultureInfo.CurrentCulture);
                }
                else if (filter.Report == "0")
                {
                    // "0" is This Month: the cutoff is the first of the month.
                    DateTime todaydate = DateTime.Now;
                    // Built from year and month alone, so it is already midnight and needs no
                    // round trip.
                    Datetobefiltered = new DateTime(todaydate.Year, todaydate.Month, 1);
                }
                else if (filter.Report.Contains("30"))
                {
                    DateTime Day30Before = DateTime.Now;
                    Day30Before = Day30Before.AddDays(-30);
                    Datetobefiltered = DateTime.ParseExact(Day30Before.ToString("MM/dd/yyyy"), "MM/dd/yyyy",
                        System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    // This branch makes sure Datetobefiltered is always assigned before the lambda
                    // below captures it. The Report values that reach it are filtered by calendar
                    // month further down, not by this cutoff.
                    DateTime lastMonth = DateTime.Now;
                    lastMonth = lastMonth.AddMonths(-1);
                    Datetobefiltered = DateTime.ParseExact(lastMonth.ToString("MM/dd/yyyy"), "MM/dd/yyyy",
                        System.Globalization.CultureInfo.CurrentCulture);
                }
                OrderStatusObj.ItemList = new List<NewOrderStatusBO>();
                // An empty Report skips the date stage and uses the full list as it is.
                if (filter.Report != "")
                {
                    // Every OrderDate must parse as "MM/dd/yyyy". One bad date throws, and the
                    // catch then returns the empty list set just above.
                    if (filter.Report.Contains("7") || filter.Report.Contains("15") || filter.Report.Contains("30") || filter.Report == "0")
                        OrderStatusObj.ItemList = new List<NewOrderStatusBO>(objNewOrderStatusBO.Where(item =>
                                        DateTime.ParseExact(item.OrderDate, "MM/dd/yyyy", System.Globalization.CultureInfo.CurrentCulture)
                                        >= Datetobefiltered).ToList());
                    else if (filter.Report.Contains("This"))
                    {
                        // Keeps orders in today's calendar month and year.
                        OrderStatusObj.ItemList = new List<NewOrderStatusBO>(objNewOrderStatusBO.Where(item =>
                                        DateTime.ParseExact(item.OrderDate, "MM/dd/yyyy",
                                        System.Globalization.CultureInfo.CurrentCulture).Month == DateTime.Now.Month &&
                                        DateTime.ParseExact(item.OrderDate, "MM/dd/yyyy", System.Globalization.CultureInfo.CurrentCulture)
                                        .Year == DateTime.Now.Year).ToList());
                    }
                    else
                    {
                        // AddMonths(-1) in January gives December of the year before, so the month
                        // and year test still selects the previous calendar month.
                        DateTime lastMonth = DateTime.Now;
                        lastMonth = lastMonth.AddMonths(-1);
                        OrderStatusObj.ItemList = new List<NewOrderStatusBO>(objNewOrderStatusBO.Where(item =>
                                        DateTime.ParseExact(item.OrderDate, "MM/dd/yyyy", System.Globalization.CultureInfo.CurrentCulture)
                                        .Month == lastMonth.Month &&
                                        DateTime.ParseExact(item.OrderDate, "MM/dd/yyyy", System.Globalization.CultureInfo.CurrentCulture)
                                        .Year == lastMonth.Year).ToList());
                    }
                }
                else
                {
                    OrderStatusObj.ItemList = objNewOrderStatusBO;
                }
                // Takes the date-filtered rows as the input to the order-type stage.
                objfilteredorderstatus = OrderStatusObj.ItemList;
                if (filter.ReportType.Contains("Site"))
                {
                    objfilteredorderstatus = OrderStatusObj.ItemList;
                }

                objfilteredorderstatus = OrderStatusObj.ItemList;
                // An OrderType containing "All" leaves the rows as they are. Values that match
                // none of the branches below also leave them unchanged.
                if (!filter.OrderType.Contains("All"))
                {
                    if (filter.OrderType.Contains("My"))
                    {
                        // Keeps orders entered by the signed-in user, matched on UserID.
                        OrderStatusObj.ItemList = new List<NewOrderStatusBO>(objfilteredorderstatus.Where(item => item.OrderEnteredBy == userdetails.UserID).ToList());
                    }
                    else if (filter.OrderType.Contains("Group"))
                    {
                        // A "Group" filter with an empty EmployeeId keeps every row.
                        if (filter.EmployeeId != "")
                        {
                            // Keeps orders whose OrderFor is contained in filter.EmployeeName.
                            OrderStatusObj.ItemList = new List<NewOrderStatusBO>(objfilteredorderstatus.Where(item => filter.EmployeeName.Contains(item.OrderFor)).ToList());
                        }
                    }
                    else if (filter.OrderType == "Open Orders")
                    {
                        // Only an exact "Open Orders" value reaches this branch; it keeps rows
                        // whose OrdStatus is "OPN".
                        OrderStatusObj.ItemList = new List<NewOrderStatusBO>(objfilteredorderstatus.Where(Item => Item.OrdStatus == "OPN").ToList());
                    }
                }
                objfilteredorderstatus = OrderStatusObj.ItemList;
                objfilteredorderstatus = OrderStatusObj.ItemList;

                if (OrderStatusObj.ItemList.Count > 0)
                {
                    var filterby_ordno_list = OrderStatusObj.ItemList.GroupBy(x => x.OrderNo).ToList();
                    OrderStatusObj.ItemList = new List<NewOrderStatusBO>();
                    filterby_ordno_list.ForEach(x =>
                    {
                        OrderStatusObj.ItemList.Add(x.FirstOrDefault());
                    });
                }
                // Shows the empty-state view when no rows remain.
                NotFoundVisible = OrderStatusObj.ItemList.Count() <= 0;
                orderStatusBos = OrderStatusObj.ItemList;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
                // On failure, returns whatever the displayed list held when the error was thrown.
                orderStatusBos = OrderStatusObj.ItemList;
            }
            // Keeps the last filter result in objsearchorderstatus.
            objsearchorderstatus = orderStatusBos;
            return orderStatusBos;
        }

        /// <summary>
        /// Works in two modes. Normally it filters the loaded response list by case-insensitive
        /// text across four fields, and blank text restores the full list. Right after
        /// SearchByOrderNum, it instead takes the freshly loaded lists into the working fields.
        /// </summary>
        public void SearchOrder(string searchtext)
        {
            try
            {
                // Stores the trimmed text in ordno for MatchesSearchedOrder.
                ordno = searchtext.Trim();
                if (orderStatusResponseBO != null && orderStatusResponseBO.ItemList != null && orderStatusResponseBO.ItemList.Count > 0 &&
                                !IsPageLoadAfterSearch)
                {
                    if (!string.IsNullOrEmpty(searchtext) && !string.IsNullOrWhiteSpace(searchtext))
                    {
                        // Filters the server response list, not the result of FilterOrderStatus. A
                        // null in any of the four fields throws, and the catch handles it.
                        OrderStatusObj.ItemList = new List<NewOrderStatusBO>(orderStatusResponseBO.ItemList.Where(order =>
                        {
                            return order.OrderNo.ToLower().Contains(searchtext.ToLower().Trim()) || order.WorkOrderNo.ToLower().Contains(searchtext.ToLower().Trim()) ||
                                order.InstallStore.ToLower().Contains(searchtext.ToLower().Trim()) || order.TrackingNum.ToLower().Contains(searchtext.ToLower().Trim());
                        }).ToList());
                        // Keeps selection mode on while any matched row is still selected.
                        if (OrderStatusObj.ItemList.Where(x => x.IsSelected).Count() > 0)
                            SelectionMode = true;
                        else
                            SelectionMode = false;
                    }
                    else
                    {
                        OrderStatusObj.ItemList = orderStatusResponseBO.ItemList;
                    }
                    NotFoundVisible = OrderStatusObj.ItemList.Count() <= 0;
                }
                else if (IsPageLoadAfterSearch)
                {
                    // Copies OdrStatusResponseBO, OrderList and OdrList into the working fields.
                    // Clearing IsPageLoadAfterSearch afterwards makes the next call filter
                    // normally.
                    orderStatusResponseBO = OdrStatusResponseBO;
                    orderStatusResponseBO.ItemList = OrderList;
                    OrderStatusObj.ItemList = TotalItemList = OrderList;
                    objNewOrderStatusBO = OdrList;
                    IsPageLoadAfterSearch = false;
                    NotFoundVisible = OrderStatusObj.ItemList.Count() <= 0;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
                // Even after a failure, the empty-state view matches whatever list is shown.
                NotFoundVisible = OrderStatusObj.ItemList.Count() <= 0;
            }
        }

        /// <summary>
        /// Sends the user and order details, plus an "order_number" custom field, to the
        /// PassThroughAuthe API and opens the returned URL in the browser. The response is parsed
        /// twice: the first pass yields a JSON string, and the second parses that string's content
        /// into the final value, which must be a string.
        /// </summary>
        public async void IncidentOrderTapped(NewOrderStatusBO orderStatusBO)
        {
            try
            {
                await progressBar.ShowProgressBar();
                var userdetails = App.Database.GetCurrentUserDetails();
                string[] emailsplit = userdetails.EmailAddress.Split('@');
                // IsThirdParty is true only when a third-party company ID exists and is not "0".
                PassThroughAuthe orderJoin = new PassThroughAuthe
                {
                    UserID = userdetails.UserID,
                    UserBu = userdetails.BusinessUnit,
                    IsThirdParty = !string.IsNullOrWhiteSpace(userdetails.Session_THIRDPARTY_COMP_ID) && userdetails.Session_THIRDPARTY_COMP_ID != "0",
                    EmailID = userdetails.EmailAddress,
                    PassWord = "",
                    OrderNumber = orderStatusBO.OrderNo,
                    PONumber = "",
                    WorkOrder = orderStatusBO.WorkOrderNo,
                    HomepageRequest = false,
                    customFields = new List<customFields> { new customFields { customFieldName = "order_number", customFieldValue = orderStatusBO.OrderNo } }
                };

                string APIResponse = await APIHelper.CallAPIAsync(moduleNames.PassThroughAuthe, methodNames.PassThroughAuthe_PassAutheInitialize, orderJoin, APIType.GARDETRASecure, true);
                // The progress bar is hidden before parsing, so a parse failure does not leave it
                // on screen; the catch hides it again.
                await progressBar.HideProgressBar();
                var URL = JsonConvert.DeserializeObject(APIResponse);
                URL = JsonConvert.DeserializeObject(Convert.ToString(URL));
                if (!string.IsNullOrWhiteSpace((string)URL))
                    await Browser.OpenAsync((string)URL);
                else
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrOccuredinServer + ", " + AppResources.PleaseTryAgain + "!");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// A "-" or blank TrackingNum means there is nothing to show. Otherwise the ASN rows for
        /// this order number and line are shown in a popup. The popup call is not awaited, so
        /// errors inside that task do not reach this catch.
        /// </summary>
        public void TrackingNumTapped(OrderStatusBO obj)
        {
            try
            {
                if (obj.TrackingNum != "-" && !string.IsNullOrWhiteSpace(obj.TrackingNum))
                {
                    List<AsnResultBO> asnResult2BO = new List<AsnResultBO>();
                    asnResult2BO = asnResultBOs.Where(x => x.ORDER_NUMBER == obj.OrderNo && x.LINE_NO == obj.Line).ToList();
                    Shell.Current.Navigation.ShowPopupAsync(new ASNPopup(asnResult2BO));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }

        /// <summary>
        /// Acts only when the status contains "ready to pick" in any case. It opens the external
        /// app through its URL scheme, and if no app handles the URL, TryOpenAsync returns false
        /// and the user is told to install or update it.
        /// </summary>
        public async void GoToPickupTapped(NewOrderStatusBO obj)
        {
            try
            {
                if (obj.OrdStatus.ToLower().Contains("ready to pick"))
                {
                    string url = "zeusmaterialmanagement://";
                    var orderheader = App.Database.GetOrderHeader();
                    // The work order comes from the locally stored order header, not from the
                    // tapped row. Example: WorkOrder "WO1" appends "workorder?trackingnumber=WO1"
                    // to the scheme URL.
                    if (orderheader != null && !string.IsNullOrWhiteSpace(orderheader.WorkOrder))
                    {
                        url += "workorder?trackingnumber=" + orderheader.WorkOrder;
                    }
                    var result = await Launcher.TryOpenAsync(url);
                    if (!result)
                        await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.InstallUpdate, AppResources.Ok);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }

        /// <summary>
        /// Falls back to a server search only when the displayed list is empty, meaning the local
        /// search found nothing. It sets IsPageLoadAfterSearch so the next SearchOrder adopts the
        /// loaded results, and sends the search text in upper case.
        /// </summary>
        public void SearchByOrderNum()
        {
            try
            {
                if (OrderStatusObj != null && OrderStatusObj.ItemList != null && OrderStatusObj.ItemList.Count == 0)
                {
                    IsPageLoadAfterSearch = true;
                    if (!string.IsNullOrWhiteSpace(SearchTxt))
                    {
                        NewPageLoad("X", "All", "False", "", "", "True", SearchTxt.ToUpper(), "All", "", true);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }

        /// <summary>
        /// Adds the first row of one order group to objfilteredorderstatus. It registers that row's
        /// InstallStore and ShipTo in the store lists unless the name is already listed (compared
        /// trimmed) or is "-". IsSelected is restored from the last applied filter, so a store
        /// ticked there comes back ticked.
        /// </summary>
        private void AddGroupWithStores(IGrouping<string, NewOrderStatusBO> x)
        {
            objfilteredorderstatus.Add(x.FirstOrDefault());
            if (Installstorelist.Where(y => y.StoreName.Trim() == x.FirstOrDefault().InstallStore.Trim())
              .Count() == 0 && x.FirstOrDefault().InstallStore.Trim() != "-")
                Installstorelist.Add(new OrdStatStoreList
                {
                    StoreName = x.FirstOrDefault().InstallStore,
                    IsSelected = ordStatFilterModel != null && ordStatFilterModel.InstallStoreList != null &&
                            ordStatFilterModel.InstallStoreList.Where(y => y.StoreName == x.FirstOrDefault().InstallStore && y.IsSelected).Count() > 0
                });
            if (Deliverstorelist.Where(y => y.StoreName.Trim() == x.FirstOrDefault().ShipTo.Trim())
                .Count() == 0 && x.FirstOrDefault().ShipTo.Trim() != "-")
                Deliverstorelist.Add(new OrdStatStoreList
                {
                    StoreName = x.FirstOrDefault().ShipTo,
                    IsSelected = ordStatFilterModel != null && ordStatFilterModel.DeliveryStoreList != null &&
                    ordStatFilterModel.DeliveryStoreList.Where(y => y.StoreName == x.FirstOrDefault().ShipTo && y.IsSelected).Count() > 0
                });
        }

        /// <summary>
        /// Uses the same four-field, case-insensitive test as SearchOrder, but reads the stored
        /// ordno. An empty ordno matches every order, since Contains("") is always true.
        /// </summary>
        private bool MatchesSearchedOrder(NewOrderStatusBO order)
        {
            return order.OrderNo.ToLower().Contains(ordno.ToLower()) || order.WorkOrderNo.ToLower().Contains(ordno.ToLower()) ||
                order.InstallStore.ToLower().Contains(ordno.ToLower()) || order.TrackingNum.ToLower().Contains(ordno.ToLower());
        }
        #endregion
    }
}
