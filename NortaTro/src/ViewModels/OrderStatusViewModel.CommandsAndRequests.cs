/*
 * Wires up the order status page's commands and the handlers behind them. Tapping an order or a
 * line opens a detail screen, refresh reloads the saved filter preference from the server, and
 * helper calls cancel orders and check warehouse stock. GetSavePreference is the load path: it
 * fetches page-load data, writes the saved preference into the local FilterPreferencesTable, and
 * reads that row back to choose the report, type, status and employee filters before calling
 * NewPageLoad or SearchByOrderNum. The tap and selection methods share OrderStatusObj and
 * SelectionMode, and while SelectionMode is on, taps do not navigate. InitialiseCommands creates
 * OrderStatusObj and every command, so it has to run before they are bound or used.
 */
namespace NortaTro.ViewModels
{
    #region Namespaces

    using Newtonsoft.Json;
    using GARDETRA.Jalvavia.API.constants;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using NortaTro.BOs;
    using App = NortaTro.App;
    using NortaTro.Common;
    using NortaTro.Enums;
    using NortaTro.Models;
    using NortaTro.PopupScreens;
    using NortaTro.Resources;
    using NortaTro.Tables;
    using NortaTro.Views;

    #endregion Namespaces

    /// <summary>
    /// View Model for Order status page
    /// </summary>
    public partial class OrderStatusViewModel : OrderStatusModel
    {
        /// <summary>
        /// To initialise all commands
        /// </summary>
        private void InitialiseCommands()
        {
            try
            {
                // Starts with an empty ItemList so SelectOrderTapped can query it before any data
                // has loaded; OdrList is not set here.
                OrderStatusObj = new OrderStatusResponseBO
                {
                    ItemList = new List<NewOrderStatusBO>()
                };

                ItemTapCmd = new Command<OrderStatusBO>(ItemTapped);
                OrderTapCmd = new Command<NewOrderStatusBO>(OrderTapped);
                IncidentOrderCmd = new Command<NewOrderStatusBO>(IncidentOrderTapped);
                FilterTapCmd = new Command(FilterTapped);
                FilterDateCmd = new Command(FilterDateTapped);
                BuyAgainCmd = new Command<NewOrderStatusBO>(BuyAgainTapped);
                BuyCheckItemsCmd = new Command(BuyCheckItemsTapped);
                AddFavPageCmd = new Command(AddFavPageTapped);
                SearchOrderCmd = new Command(SearchByOrderNum);
                CancelItem = new Command<OrderStatusBO>(LineCancel);
                // Favourite state is looked up under the fixed page key "OrderStatusScreen", and
                // the heart icon below is chosen from it.
                IsFavPage = App.Database.IsFavPage("OrderStatusScreen");
                GotoPickupCmd = new Command<NewOrderStatusBO>(GoToPickupTapped);
                // Refresh clears the search box and reruns the whole preference and page load.
                RefreshCmd = new Command(() =>
                {
                    try
                    {
                        IsRefreshing = true;
                        // Clearing the search text makes GetSavePreference take its NewPageLoad
                        // branch instead of SearchByOrderNum.
                        SearchTxt = string.Empty;
                        GetSavePreference();
                        // GetSavePreference is async void, so control returns here at its first
                        // await and the flag is cleared while the page-load request may still be
                        // running.
                        IsRefreshing = false;
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandling.writeExceptionData(ex.ToString());
                        IsRefreshing = false;
                    }
                });

                HeartIcon = IsFavPage == true ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                // A failure here leaves the page without working commands, so the user gets a
                // short alert and the page is popped; the PopAsync task is not awaited.
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData($"Exception occured while initialising commands in orderstatus: {ex}");
                Shell.Current.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// To show Order Status line details
        /// </summary>
        private async void ItemTapped(OrderStatusBO order)
        {
            // Stays a blank object when no matching core charge line is found, so the details
            // screen then receives that object's default Line.
            OrderStatusBO core = new OrderStatusBO();
            try
            {
                OrderStatusBO obj = new OrderStatusBO();
                // Attaches the ASN rows for this line on every tap, even in selection mode. When
                // the line has no delivery code, every ASN row with the same line number is kept;
                // otherwise only rows with the same delivery code are kept. If asnResultBOs is
                // null, the whole chain yields null.
                order.AsnResultBO = asnResultBOs?.Where(x => x.LINE_NO == order.Line && (string.IsNullOrWhiteSpace(order.DeliveryCode)
                || x.DeliveryCode == order.DeliveryCode)).ToList();

                // While lines are being selected for a bulk action, a tap does not open the
                // details screen.
                if (!SelectionMode)
                {
                    // A core charge line matches when its description starts with "core charge"
                    // (any case), its LineFieldc6 is not "NSTK", and its manufacturer, part
                    // number, supplier ID and supplier all equal the tapped line's; the loop does
                    // not stop early, so with several matches the last one wins.
                    if (order.IsCoreChrg)
                    {
                        List<OrderStatusBO> lst = OrderStatusObj.OdrList.Where(x => x.Description.ToLower().StartsWith("core charge")
                        && x.LineFieldc6.ToUpper() != "NSTK").ToList();
                        if (lst.Count > 0)
                        {
                            foreach (OrderStatusBO item in lst)
                            {
                                if (order.Manufacturer == item.Manufacturer && order.MFGPartNo == item.MFGPartNo
                                    && order.SupplierID == item.SupplierID && order.Supplier == item.Supplier)
                                {
                                    core = item;
                                }
                            }
                        }
                    }

                    OrdStatItemDetailsScreen ordStatItemDetailsScreen = new OrdStatItemDetailsScreen(order, core.Line, this);
                    int count = 0;
                    // The details screen raises ItemPicked with the string "Itempicked" as sender
                    // and the picked line number; the handler pops that screen and hides the
                    // picked indicator on every list line with that number.
                    ordStatItemDetailsScreen.ItemPicked += (object sender, string line) =>
                    {
                        if (sender.ToString() == "Itempicked")
                        {
                            Device.BeginInvokeOnMainThread(() => //Added this since when you press backbutton sometime, it navigates back to ordstatitemdetailsscreen and crash
                            {
                                Shell.Current.Navigation.PopAsync();
                                foreach (OrderStatusBO item in OrderStatusObj.OdrList)
                                {
                                    if (item.Line == line)
                                    {
                                        item.IsItemPickedVisible = false;
                                    }
                                    count++;
                                }
                            });
                        }
                    };
                    await Shell.Current.Navigation.PushAsync(ordStatItemDetailsScreen);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// To show Order Status order details
        /// </summary>
        public void OrderTapped(NewOrderStatusBO obj)
        {
            try
            {
                if (!SelectionMode)
                {
                    // Ignored in selection mode, like ItemTapped; otherwise the order's item list
                    // opens with this view model passed along, and the push is not awaited.
                    Shell.Current.Navigation.PushAsync(new OrderStatusItemListScreen(obj, this));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// To Update status in server
        /// </summary>
        private async Task<CancelOrderResponseBO> MakeCancelRequest(CancelReq CancelReqObj)
        {
            // The failure paths return this object with IsSuccess set to false.
            CancelOrderResponseBO responseBO = new CancelOrderResponseBO();
            try
            {
                // The bar is hidden straight after the call, before the reply is examined.
                await progressBar.ShowProgressBar();
                string response = await APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.CancelRequest, CancelReqObj, APIType.GARDETRASecure);
                await progressBar.HideProgressBar();
                if (!string.IsNullOrWhiteSpace(response))
                {
                    // The reply is a JSON-encoded string, so the first deserialisation yields the
                    // inner JSON text, which is then tested and parsed again.
                    string cancelResponseJson = (string)JsonConvert.DeserializeObject(response);
                    // Success is detected by a case-insensitive substring test for "success"
                    // anywhere in the inner text; only then is it parsed as a list, and its first
                    // element becomes the result.
                    if (cancelResponseJson.ToLower().Contains("success"))
                    {
                        List<CancelOrderResponseBO> cancelResponses = JsonConvert.DeserializeObject<List<CancelOrderResponseBO>>(cancelResponseJson);
                        responseBO = cancelResponses.FirstOrDefault();
                        responseBO.IsSuccess = true;

                        // On success the cancel disclaimer is shown and awaited before the result
                        // is returned.
                        await Shell.Current.DisplayAlert(AppResources.Disclaimer, AppResources.CancelOrderDisclaimer, AppResources.Ok);
                        return responseBO;
                    }
                    else
                    {
                        // A non-success reply and a blank reply produce the same alert and result.
                        responseBO.IsSuccess = false;

                        await Shell.Current.DisplayAlert(AppResources.Alert, $"{AppResources.ExternalError}, {AppResources.YourOrderNotCanc}, {AppResources.PleaseTryAgainLater}", AppResources.Ok);
                        return responseBO;
                    }
                }
                else
                {
                    responseBO.IsSuccess = false;

                    await Shell.Current.DisplayAlert(AppResources.Alert, $"{AppResources.ExternalError}, {AppResources.YourOrderNotCanc}, {AppResources.PleaseTryAgainLater}", AppResources.Ok);
                    return responseBO;
                }
            }
            catch (Exception ex)
            {
                // The log names only the first order number in OrderNoList.
                ExceptionHandling.writeExceptionData($"Exception occured while cancelling an order: Order number: {CancelReqObj.OrderNoList[0]}\n{ex}");
                DependencyService.Get<IMessage>().ShortAlert(AppResources.ExternalError);
                responseBO.IsSuccess = false;
                return responseBO;
            }
        }

        /// <summary>
        /// To call warehouse Availability API
        /// </summary>
        public async Task<string> CallWarehouseAPI(WarehouseAvailBO warhouseobj, List<OrderStatusBO> orderstatuslist, bool removeunavail)
        {
            // Holds the comma-joined IDs of items that cannot be supplied. It ends as an empty
            // string when none are short, and as "error" when the reply is blank or anything
            // throws.
            string unavailitems = "";
            try
            {
                bool IsSet = false;
                string[] Qtytruckcrb = { "", "" };
                // The current user's ID is written into the caller's request object before it is
                // sent.
                warhouseobj.User_Id = App.Database.GetCurrentUserDetails().UserID;
                // The reply is double encoded like the cancel reply: the outer JSON string is
                // unwrapped, then parsed as a DataSet whose first table holds one row per item.
                string response = (string)JsonConvert.DeserializeObject
                        (await APIHelper.CallAPIAsync(moduleNames.WarehouseAvailability, methodNames.GetWarehouseAvailablity,
                        warhouseobj, APIType.SDIAPI));
                if (!string.IsNullOrWhiteSpace(response))
                {
                    foreach (DataRow dr in JsonConvert.DeserializeObject<DataSet>(response).Tables[0].Rows)
                    {
                        IsSet = false;
                        // Rows whose item ID (column 0) is not in the list are skipped; for a
                        // matching ID, only the first list entry with that ID is changed or
                        // removed.
                        if (orderstatuslist.Where(x => x.ItemId == Convert.ToString(dr[0])).Count() > 0)
                        {
                            if (!Convert.IsDBNull(dr[1]) && !string.IsNullOrWhiteSpace(Convert.ToString(dr[1])))
                            {
                                // Column 1 holds caret-separated fields: quantity first, and an
                                // optional third field where "t" marks truck stock and "c" marks a
                                // crib. Split returns at least one element, so this branch is
                                // taken for any non-blank value.
                                if (dr[1].ToString().Split('^').Count() > 0)
                                {
                                    Qtytruckcrb = dr[1].ToString().Split('^');
                                    if (Qtytruckcrb.Count() > 2 && Qtytruckcrb[2].ToLower() == "t")
                                    {
                                        orderstatuslist.Where(x => x.ItemId == Convert.ToString(dr[0])).FirstOrDefault().IsTruckStock = true;
                                    }

                                    if (Qtytruckcrb.Count() > 2 && Qtytruckcrb[2].ToLower() == "c")
                                    {
                                        orderstatuslist.Where(x => x.ItemId == Convert.ToString(dr[0])).FirstOrDefault().IsCrib = true;
                                    }

                                    // Example: for "5^x^t" and an entry with QtyAvailable 3, 5 >=
                                    // 3, so the entry is flagged as truck stock, its checkbox is
                                    // enabled and QtyAvailable becomes 5. For "2^x^c" the entry is
                                    // flagged as crib, but 2 < 3, so it is reported unavailable. A
                                    // non-numeric quantity throws, and the method returns "error"
                                    // while keeping changes already made to earlier entries.
                                    if (Convert.ToDouble(Qtytruckcrb[0]) >= Convert.ToDouble(orderstatuslist.Where(x => x.ItemId == Convert.ToString(dr[0])).FirstOrDefault().QtyAvailable))
                                    {
                                        orderstatuslist.Where(x => x.ItemId == Convert.ToString(dr[0])).FirstOrDefault().CheckBoxEnable = true;
                                        orderstatuslist.Where(x => x.ItemId == Convert.ToString(dr[0])).FirstOrDefault().QtyAvailable =
                                            Convert.ToDouble(dr[1].ToString().Split('^')[0]);
                                    }
                                    else
                                    {
                                        IsSet = true;
                                    }
                                }
                                else
                                {
                                    IsSet = true;
                                }
                            }
                            else
                            {
                                IsSet = true;
                            }

                            // An unavailable entry has its quantity set to 0, and its ID is
                            // appended with " , " as separator, giving for example "A1 , B2".
                            if (IsSet)
                            {
                                unavailitems = string.IsNullOrWhiteSpace(unavailitems) ? Convert.ToString(dr[0]) :
                                        unavailitems + " , " + Convert.ToString(dr[0]);
                                orderstatuslist.Where(x => x.ItemId == Convert.ToString(dr[0])).FirstOrDefault().QtyAvailable = 0;

                                // With removeunavail, the entry is taken out of the caller's list,
                                // which is edited in place.
                                if (removeunavail)
                                {
                                    orderstatuslist.Remove(orderstatuslist.Where(x => x.ItemId == Convert.ToString(dr[0])).FirstOrDefault());
                                }
                            }
                        }
                    }
                }
                else
                {
                    unavailitems = "error";
                }
                // The progress bar is hidden here and in the catch, but this method does not show
                // it.
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                unavailitems = "error";
                await progressBar.HideProgressBar();
            }
            return unavailitems;
        }

        /// <summary>
        /// To get Employee List
        /// </summary>
        public async void GetSavePreference()
        {
            try
            {
                UserProfileTable userdetails = App.Database.GetCurrentUserDetails();
                // Resets the not-found message and both store lists, and clears
                // ordStatFilterModel, before anything is fetched.
                NotFoundVisible = false;                
                Installstorelist = new ObservableCollection<OrdStatStoreList>();
                Deliverstorelist = new ObservableCollection<OrdStatStoreList>();
                await progressBar.ShowProgressBar();
                ordStatFilterModel = null;

                // Awaits the page-load call through Task.Run; a cancelled token throws here and
                // falls into the catch below.
                string response1 = await Task.Run(() =>
                {
                    tokensource.Token.ThrowIfCancellationRequested();
                    return APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.OrderStatus_PageLoad,
                        new
                        {
                            UserId = userdetails.UserID,
                            ISA_USER_BUSUNID = userdetails.BusinessUnit,
                            ISA_SESSION_AGENTUSERID = userdetails.Session_AGENTUSERID,
                            ISA_SESSION_AGENTUSERBU = userdetails.Session_AGENTUSERBU,
                            ISA_SESSION_SDIEMP = userdetails.Session_SDIEMP,
                            ISA_WO_NUMBER = "",
                        }, APIType.SDIAPI);
                }, tokensource.Token);
                // These three strings are the helper's error replies, and on any of them the
                // method hides the progress bar and shows a short error message.
                if (response1 != "Server Error" && response1 != "Internet Error" && response1 != "Error")
                {
                    // An expired token wipes the stored user records and sends the user to the
                    // login route instead of loading data.
                    if (response1.Contains("Token Expired"))
                    {
                        await progressBar.HideProgressBar();
                        App.Database.WipeUserRecords(true, true, false, true);
                        await Shell.Current.GoToAsync("//LoginScreen");
                    }
                    else
                    {
                        // Double encoded: the outer JSON string is unwrapped before the page-load
                        // object is parsed.
                        string response = (string)JsonConvert.DeserializeObject(response1);
                        oSAPIResponseBO = JsonConvert.DeserializeObject<OSPgLoadResponseBO>(response);

                        // Read before the saved row is applied, to choose between inserting a new
                        // local row and updating the existing one.
                        FilterPreferencesTable tbl = App.Database.GetFilterPreference();

                        // Only the first saved preference row is used; with no saved row, the
                        // local preference is left as it was.
                        if (oSAPIResponseBO.SavedPrefTable.Count > 0)
                        {
                            string tempemployeename = "";
                            string employeeid = "";
                            // Matches employees whose EMP_ID occurs as a substring of the saved
                            // comma list and joins their names with " | ". For a saved list
                            // "E1,E2", the ID string becomes "E1|E2" and the names become "N1 |
                            // N2".
                            foreach (EmpListTable employee in oSAPIResponseBO.EmpListTable.Where(employee =>
                                    oSAPIResponseBO.SavedPrefTable[0].ISA_LIST_EMPL_ID.Contains(employee.EMP_ID)))
                            {
                                if (!string.IsNullOrWhiteSpace(employee.EMP_ID))
                                {
                                    tempemployeename = (tempemployeename == "") ? employee.ISA_EMPLOYEE_NAME :
                                        tempemployeename + " | " + employee.ISA_EMPLOYEE_NAME;
                                }
                            }
                            employeeid = !string.IsNullOrWhiteSpace(oSAPIResponseBO.SavedPrefTable[0].ISA_LIST_EMPL_ID) ?
                                            oSAPIResponseBO.SavedPrefTable[0].ISA_LIST_EMPL_ID.Replace(',', '|') : "";

                            if (tbl == null)
                            {
                                // A saved report value containing "90" is stored as "30". A blank
                                // category or status is stored as a single space, which later
                                // reads back as blank.
                                FilterPreferencesTable FilterTbl = new FilterPreferencesTable()
                                {
                                    Report = oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL1.Contains("90") ? "30" : oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL1,
                                    OrderType = oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL3,
                                    ReportType = oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL5,
                                    SiteBU = oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL6,
                                    OrderCategory = string.IsNullOrWhiteSpace(oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRLBL10) ? " " : oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRLBL10,
                                    OrderStatus = string.IsNullOrWhiteSpace(oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL11) ? " " : oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL11,
                                    EmployeeID = employeeid,
                                    EmployeeName = tempemployeename
                                };
                                App.Database.InsertFilterPreference(FilterTbl);
                            }
                            else
                            {
                                // Same mapping as the insert branch, applied to the existing local
                                // row.
                                tbl.EmployeeID = employeeid;
                                tbl.OrderType = oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL3;
                                tbl.Report = oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL1.Contains("90") ? "30" : oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL1;
                                tbl.ReportType = oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL5;
                                tbl.OrderCategory = string.IsNullOrWhiteSpace(oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRLBL10) ? " " : oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRLBL10;
                                tbl.SiteBU = oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL6;
                                tbl.OrderStatus = string.IsNullOrWhiteSpace(oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL11) ? " " : oSAPIResponseBO.SavedPrefTable[0].ISA_ATTRVAL11;
                                tbl.EmployeeName = tempemployeename;
                                App.Database.UpdatetFilterPreference(tbl);
                            }
                        }

                        if (oSAPIResponseBO.FilterTable != null && oSAPIResponseBO.FilterTable.Count > 0)
                        {
                            // Status choices come from the filter table's MAIN_STATUS values, with
                            // the Select text inserted at index 0; when the table is missing or
                            // empty, the existing list is kept.
                            OrderStatusList = new ObservableCollection<string>(oSAPIResponseBO.FilterTable.Select(x => x.MAIN_STATUS).ToList());
                            OrderStatusList.Insert(0, AppResources.Select);
                        }

                        await progressBar.HideProgressBar();

                        // The row is read back so that the values written above, or left from an
                        // earlier load, drive this load. The defaults "X", "My" and "" apply when
                        // no row exists or a field is blank; a status stored as " " counts as
                        // blank, so orderstatus stays "".
                        tbl = App.Database.GetFilterPreference();
                        string report = "X";
                        string ordertype = "My";
                        string orderstatus = "";
                        if (tbl != null)
                        {
                            report = !string.IsNullOrWhiteSpace(tbl.Report) ? tbl.Report : report;
                            ordertype = !string.IsNullOrWhiteSpace(tbl.OrderType) ? tbl.OrderType : ordertype;
                            orderstatus = !string.IsNullOrWhiteSpace(tbl.OrderStatus) ? tbl.OrderStatus : orderstatus;

                            // The employee filter is rebuilt from the '|'-separated IDs, each
                            // trimmed, so "E1|E2" gives two entries; with no row, emplist keeps
                            // its previous value.
                            emplist = new List<EmpList>();
                            if (!string.IsNullOrWhiteSpace(tbl.EmployeeID))
                            {
                                tbl.EmployeeID.Split('|').ForEach(x =>
                                {
                                    emplist.Add(new EmpList { EmpId = x.TrimStart().TrimEnd() });
                                });
                            }
                        }

                        OrderDetailsTable order = App.Database.GetOrderHeader();

                        // Loads the full page when the search box is empty, when it holds the
                        // stored order header's work order, or when IsWO is set and the search
                        // text is not null; any other text is run as an order number search.
                        if (string.IsNullOrWhiteSpace(SearchTxt) ||
                            (order != null && !string.IsNullOrWhiteSpace(order.WorkOrder)
                            && order.WorkOrder == SearchTxt) || (SearchTxt != null && IsWO))
                        {
                            // Passes the chosen report, type and status, with "False" for both the
                            // order-date and the search filter flags.
                            NewPageLoad(report, ordertype, filterorderdate: "False", "", "", filtersearch: "False", "", "", orderstatus);
                        }
                        else
                        {
                            SearchByOrderNum();
                        }
                    }
                }
                else
                {
                    // The ExternalError alert is shown for all three helper error replies.
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ExternalError);
                }
            }
            catch (Exception ex)
            {
                // Also reached when tokensource is cancelled, so the refresh flag and progress bar
                // are reset here too.
                IsRefreshing = false;
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Turns selection mode on when any order in ItemList is selected, and off when none is.
        /// </summary>
        public void SelectOrderTapped()
        {
            try
            {
                if (OrderStatusObj.ItemList.Where(item => item.IsSelected).Count() > 0)
                {
                    SelectionMode = true;
                }
                else
                {
                    SelectionMode = false; 
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps selection mode and the per-line picked indicators in step with which lines of
        /// OdrList are selected.
        /// </summary>
        public void SelectItemTapped()
        {
            try
            {
                if (OrderStatusObj.OdrList.Where(item => item.IsSelected).Count() > 0)
                {
                    bool iscore = OrderStatusObj.OdrList.Any(x =>
                      x.Description.ToLower().StartsWith("core charge") && x.LineFieldc6.ToUpper() != "NSTK");
                    List<OrderStatusBO> orderlinelst = OrderStatusObj.OdrList.Where(item => item.IsSelected).ToList();
                    // The buy-checked action is offered when any selected line is both buy-again
                    // and buy-again-enabled.
                    IsBuyCheckedVisible = orderlinelst.Any(x => x.IsBuyAgain == true && x.IsBuyAgainEnabled == true);
                    // Because && binds tighter than ||, a line qualifies when it is either a
                    // pickup line in a picked status or a line in a ready-for-pickup status, and
                    // in both cases only when no warehouse logo is shown. One such selected line
                    // is enough.
                    IsAllItemsPickedup = orderlinelst.Any(x => (x.IsPickup && itmPickedStatus.Contains(x.ISA_LINE_STATUS?.ToString())
                    || ReadyForPickupStatus.Contains(x.ISA_LINE_STATUS?.ToString())) && x.WarehouseLogoVisible == false);
                    // While lines are selected, every picked indicator is hidden.
                    foreach (OrderStatusBO item in OrderStatusObj.OdrList)
                    {
                        if (item.IsItemPickedVisible == true)
                        {
                            item.IsItemPickedVisible = false;
                        }
                    }
                    // Selection mode stays on only if at least one bulk action applies to the
                    // selection; otherwise it is switched off even though lines remain selected.
                    SelectionMode = IsBuyCheckedVisible || IsAllItemsPickedup;
                }
                else
                {
                    // With nothing selected, picked indicators are shown again for pickup lines in
                    // a picked status and for ready-for-pickup lines, as long as no warehouse logo
                    // is shown. Lines that don't match keep their current indicator state.
                    foreach (OrderStatusBO item in OrderStatusObj.OdrList)
                    {
                        if ((itmPickedStatus.Contains(item.ISA_LINE_STATUS?.ToString()) && item.IsPickup)
                                    || ReadyForPickupStatus.Contains(item.ISA_LINE_STATUS?.ToString()))
                        {
                            if(item.WarehouseLogoVisible == false)
                            {
                                item.IsItemPickedVisible = true;

                                // Core charge lines other than "NSTK" ones are switched back off,
                                // so they never show the picked indicator here.
                                if (item.Description.ToLower().StartsWith("core charge") && item.LineFieldc6.ToUpper() != "NSTK")
                                {
                                    item.IsItemPickedVisible = false;
                                }
                            }                            
                        }
                    }

                    SelectionMode = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
    }
}
