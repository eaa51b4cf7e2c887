/*
 * Applies the order-status filters and moves checked orders toward the cart. FilterTapped opens a
 * filter screen and reloads orders through NewPageLoad with coded arguments. FilterDateTapped
 * opens a date and store screen and filters TotalItemList locally by date, store and ordered type.
 * ValidateWarehouseItems checks warehouse availability before calling AddItemsToCart.
 * BuyCheckItemsTapped sends the checked order numbers to AddLineItems. The filter methods share
 * ordStatFilterModel, emplist, the store lists and OrderStatusObj.ItemList, so each screen opens
 * with the values the other last set.
 */
using NortaTro.BOs;
using NortaTro.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using NortaTro.Views;
using System.Threading.Tasks;
using NortaTro.Common;
using NortaTro.Tables;
using NortaTro.PopupScreens;
using System.Xml.Serialization;
using Acr.UserDialogs;
using System.Linq;
using NortaTro.Resources;
using Rg.Plugins.Popup.Extensions;
using System.Globalization;

namespace NortaTro.ViewModels
{
    public partial class OrderStatusViewModel : OrderStatusModel
    {
        /// <summary>
        /// Opens the general filter screen; the reload happens later, when that screen raises
        /// SendSelFilter, not when this method returns.
        /// </summary>
        public void FilterTapped()
        {
            try
            {
                OrdStatFilterScreen ordStatFilterScreen = new OrdStatFilterScreen(oSAPIResponseBO, ordStatFilterModel, OrderStatusList);
                ordStatFilterScreen.SendSelFilter += (s, filter) =>
                {
                    OrderStatusObj.ItemList = new List<NewOrderStatusBO>();
                    ordStatFilterModel = new OrdStatFilterModel();
                    ordStatFilterModel = filter;

                    // This path reloads from the server, so the post-order date range and the
                    // store and ordered-type selections that belong to the date screen are cleared
                    // back to empty or Select.
                    ordStatFilterModel.PostOFromDate = ordStatFilterModel.PostOToDate = string.Empty;
                    ordStatFilterModel.InstallStore = Resources.AppResources.Select;
                    ordStatFilterModel.DeliveryStore = Resources.AppResources.Select;
                    ordStatFilterModel.OrderedType = Resources.AppResources.Select;

                    emplist = new List<EmpList>();
                    Installstorelist = new ObservableCollection<OrdStatStoreList>();
                    Deliverstorelist = new ObservableCollection<OrdStatStoreList>();
                    SearchTxt = string.Empty;
                    // EmployeeId holds pipe-separated ids; each is trimmed and added to a fresh
                    // emplist, so " 12 | 34" gives "12" and "34".
                    ordStatFilterModel.EmployeeId.Split('|').ForEach(x => emplist.Add(new EmpList { EmpId = x.TrimStart().TrimEnd() }));

                    // The report text is mapped to a day code: "Last Month" gives "-1", "This…"
                    // gives "0", and otherwise "7", "15", "30" or "90" by the first matching
                    // number; Select or no match gives "X". Order type becomes My, Open, Group or
                    // All. The date flag is "True" only when both order dates are non-blank. A
                    // status of Select is sent as "".
                    NewPageLoad
(ordStatFilterModel.Report != AppResources.Select ? ordStatFilterModel.Report.Contains("Last Month") ? "-1" : ordStatFilterModel.Report.Contains("This") ? "0" :
ordStatFilterModel.Report.Contains("7") ? "7" : ordStatFilterModel.Report.Contains("15") ? "15" : ordStatFilterModel.Report.Contains("30") ? "30" : ordStatFilterModel.Report.Contains("90") ? "90" : "X" : "X",
ordStatFilterModel.OrderType.Contains("My") ? "My" : ordStatFilterModel.OrderType.Contains("Open") ? "Open" : ordStatFilterModel.OrderType.Contains("Group") ? "Group" : "All",
string.IsNullOrWhiteSpace(ordStatFilterModel.OFromDate) || string.IsNullOrWhiteSpace(ordStatFilterModel.OToDate) ? "False" : "True", ordStatFilterModel.OFromDate, ordStatFilterModel.OToDate, "False", "", "",
ordStatFilterModel.OrderStatus == AppResources.Select ? "" : ordStatFilterModel.OrderStatus, false);
                };
                Shell.Current.Navigation.PushAsync(ordStatFilterScreen);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public async void FilterDateTapped()
        {
            try
            {
                await progressBar.ShowProgressBar();
                // Passes the current store lists and the order date range, so the screen opens
                // with the last choices.
                FilterbyDateScreen filterbyDateScreen = new FilterbyDateScreen(oSAPIResponseBO, ordStatFilterModel, Installstorelist, Deliverstorelist, new { OrderFromDate, OrderToDate });
                filterbyDateScreen.ApplyDateFilter += async (s, filter) =>
                {
                    await progressBar.ShowProgressBar();
                    // Filtering always starts from a copy of TotalItemList, so each new filter
                    // replaces the previous one and does not narrow it further.
                    var filteredlist = TotalItemList.ToList();
                    OrderStatusObj.ItemList = new List<NewOrderStatusBO>();
                    ordStatFilterModel = new OrdStatFilterModel();
                    ordStatFilterModel = filter;
                    Installstorelist = ordStatFilterModel.InstallStoreList;
                    Deliverstorelist = ordStatFilterModel.DeliveryStoreList;
                    // Ids are added to the existing emplist untrimmed and without clearing it
                    // first.
                    ordStatFilterModel.EmployeeId.Split('|').ForEach(x => emplist.Add(new EmpList { EmpId = x }));
                    SearchTxt = string.Empty;

                    try
                    {
                        DateTime FromDate, ToDate;
                        // The date filter runs only when both post-order dates are set and both
                        // parse with APPConstants.formats in the invariant culture; otherwise
                        // every date is kept.
                        if (ordStatFilterModel != null && !string.IsNullOrEmpty(ordStatFilterModel.PostOFromDate) && !string.IsNullOrEmpty(ordStatFilterModel.PostOToDate) && DateTime.TryParseExact(
ordStatFilterModel.PostOFromDate, Common.APPConstants.formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out FromDate) && DateTime.TryParseExact(ordStatFilterModel.PostOToDate, Common.APPConstants.formats,
CultureInfo.InvariantCulture, DateTimeStyles.None, out ToDate))
                        {
                            // Keeps orders dated inclusively between FromDate and ToDate. If any
                            // OrderDate fails to parse, ParseExact throws before the assignment,
                            // so filteredlist keeps the unfiltered copy and the catch below shows
                            // an alert.
                            filteredlist = new List<NewOrderStatusBO>((filteredlist.Where(x => DateTime.Compare(
DateTime.ParseExact(x.OrderDate, Common.APPConstants.formats, CultureInfo.InvariantCulture, DateTimeStyles.None), FromDate) >= 0 && DateTime.Compare
(DateTime.ParseExact(x.OrderDate, Common.APPConstants.formats,
CultureInfo.InvariantCulture, DateTimeStyles.None), ToDate) <= 0)).ToList());
                        }
                    }
                    catch (Exception dex)
                    {
                        ExceptionHandling.writeExceptionData("Failed to filter by date: " + dex.ToString());
                        DependencyService.Get<IMessage>().ShortAlert("Failed to filter by date");
                    }

                    if (ordStatFilterModel != null && !string.IsNullOrWhiteSpace(ordStatFilterModel.InstallStore) && ordStatFilterModel.InstallStore != AppResources.Select)
                    {
                        // InstallStore may list several stores separated by '|'. With "101 | 205",
                        // an order whose InstallStore is "205 " matches after trimming and is
                        // kept.
                        filteredlist = new List<NewOrderStatusBO>(filteredlist.Where(x => ordStatFilterModel.InstallStore.Split('|').Where(z => z.Trim() == x.InstallStore.Trim()).Count() > 0));
                    }
                    if (ordStatFilterModel != null && !string.IsNullOrWhiteSpace(ordStatFilterModel.DeliveryStore) && ordStatFilterModel.DeliveryStore != AppResources.Select)
                    {
                        // Same pipe-separated matching, compared against each order's ShipTo.
                        filteredlist = new List<NewOrderStatusBO>(filteredlist.Where(x => ordStatFilterModel.DeliveryStore.Split('|').Where(z => z.Trim() == x.ShipTo.Trim()).Count() > 0));
                    }
                    if (ordStatFilterModel != null && !string.IsNullOrWhiteSpace(ordStatFilterModel.OrderedType) && ordStatFilterModel.OrderedType != AppResources.Select)
                    {
                        // All four lists start as one shared empty list. Each one is replaced only
                        // when its type is selected, so types that are not selected add nothing.
                        objlist1 = objlist2 = objlist3 = objlist4 = new List<NewOrderStatusBO>();
                        if (ordStatFilterModel.OrderedTypeList.Where(x => x.IsSelected && x.StoreName == AppResources.Shipments).Count() > 0)
                        {
                            // Shipments are orders with no "pu" in User_Char2, a blank Location, a
                            // Supplier that does not contain "lowe's", LineFieldc6 not "vc" or
                            // "ve", and a blank HAL_LOC_ID.
                            objlist1 = new List<NewOrderStatusBO>(filteredlist.Where(x =>
                            {
                                if ((string.IsNullOrWhiteSpace(x.User_Char2) || !x.User_Char2.ToLower().Contains("pu")) && (string.IsNullOrWhiteSpace(x.Location) && !x.Supplier.ToLower().Contains("lowe's")
                                && !(x.LineFieldc6 ?? string.Empty).ToLower().Equals("vc") && !(x.LineFieldc6 ?? string.Empty).ToLower().Equals("ve") && string.IsNullOrWhiteSpace(x.HAL_LOC_ID)))
                                    return true;
                                else
                                    return false;
                            }));
                        }
                        if (ordStatFilterModel.OrderedTypeList.Where(x => x.IsSelected && x.StoreName == AppResources.Pick_Up).Count() > 0)
                        {
                            // Pick-up keeps any order whose User_Char2 contains "pu". Otherwise it
                            // keeps the order only when Location is non-blank or Supplier contains
                            // "lowe's".
                            objlist2 = new List<NewOrderStatusBO>(filteredlist.ToList().Where(x =>
                            {
                                if (!(!string.IsNullOrWhiteSpace(x.User_Char2) && x.User_Char2.ToLower().Contains("pu")))
                                {
                                    if (!(string.IsNullOrWhiteSpace(x.Location) && !x.Supplier.ToLower().Contains("lowe's")))
                                        return true;
                                    else
                                        return false;
                                }
                                return true;
                            }));
                        }
                        if (ordStatFilterModel.OrderedTypeList.Where(x => x.IsSelected && x.StoreName == AppResources.SupplierCall).Count() > 0)
                        {
                            // Supplier-call orders are those whose LineFieldc6 contains "ve" in
                            // any case.
                            objlist3 = new List<NewOrderStatusBO>(filteredlist.ToList().Where(x => x.LineFieldc6 != null && !string.IsNullOrWhiteSpace
                            (x.LineFieldc6) && x.LineFieldc6.ToLower().Contains("ve")));
                        }
                        if (ordStatFilterModel.OrderedTypeList.Where(x => x.IsSelected && x.StoreName == AppResources.HAL).Count() > 0)
                        {
                            // HAL orders need a HAL_LOC_ID that is neither blank nor "-".
                            objlist4 = new List<NewOrderStatusBO>(filteredlist.ToList().Where(x => !string.IsNullOrWhiteSpace(x.HAL_LOC_ID) && x.HAL_LOC_ID != "-"));
                        }
                        filteredlist.Clear();
                        // The selected type lists are concatenated without removing duplicates. An
                        // order that matches two selected types appears twice, and when no type in
                        // OrderedTypeList is selected the result is empty.
                        List<NewOrderStatusBO> sampleslist = new List<NewOrderStatusBO>();
                        if (objlist1.Count() > 0)
                        {
                            sampleslist.AddRange(objlist1.ToList());
                        }
                        if (objlist2.Count() > 0)
                        {
                            sampleslist.AddRange(objlist2.ToList());
                        }
                        if (objlist3.Count() > 0)
                        {
                            sampleslist.AddRange(objlist3.ToList());
                        }
                        if (objlist4.Count() > 0)
                        {
                            sampleslist.AddRange(objlist4.ToList());
                        }
                        filteredlist = new List<NewOrderStatusBO>(sampleslist);
                    }
                    // Results are shown newest order number first, and OrderList1 and
                    // OrderStatusObj.ItemList receive the same sorted list. NotFoundVisible is
                    // true only when nothing remains.
                    orderStatusResponseBO.ItemList = filteredlist.OrderByDescending(x => x.OrderNo).ToList();
                    OrderStatusObj.ItemList = new List<NewOrderStatusBO>();
                    OrderList1 = new List<NewOrderStatusBO>();
                    OrderList1 = orderStatusResponseBO.ItemList;
                    OrderStatusObj.ItemList = orderStatusResponseBO.ItemList;
                    NotFoundVisible = (orderStatusResponseBO.ItemList.Count() > 0 ? false : true);
                    await progressBar.HideProgressBar();
                };
                await Shell.Current.Navigation.PushAsync(filterbyDateScreen);
                // The bar is hidden once the screen is pushed; the Apply handler shows it again
                // while it filters.
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Returns true once the items are passed to AddItemsToCart, and false on an API error, a
        /// declined prompt, an exception, or when there are no supplier part numbers to check.
        /// </summary>
        public async Task<bool> ValidateWarehouseItems(List<OrderStatusBO> ordstatlist, List<OrderStatusBO> warehouseitemlist, List<OrderStatusBO> nonwarhouseitemlist, WarehouseAvailBO warehouseAvailBO, string unavailableitems, string availableitems, bool IsCore = false)
        {
            bool issucess = false;
            try
            {
                OrderDetailsTable orderheader = App.Database.GetOrderHeader();
                // When every item is a non-warehouse item, no availability check is needed and
                // everything goes straight to the cart.
                if (ordstatlist.Count == nonwarhouseitemlist.Count)
                {
                    AddItemsToCart(ordstatlist);
                    return true;
                }
                if (warehouseAvailBO.supplier_part_number.Count > 0)
                {
                    await progressBar.ShowProgressBar();
                    UserDictionaryTable storenumber = App.Database.GetUserDictionary("HomeStore");
                    // The home store from the user dictionary becomes the ship-to. A missing or
                    // blank value is sent as an empty ship-to.
                    if (storenumber == null || string.IsNullOrEmpty(storenumber.Value) || string.IsNullOrWhiteSpace(storenumber.Value))
                        warehouseAvailBO.shipto_id = "";
                    else
                        warehouseAvailBO.shipto_id = storenumber.Value;
                    var result = await CallWarehouseAPI(warehouseAvailBO, ordstatlist, true);
                    // CallWarehouseAPI reports failure with the literal "error". Any other result
                    // is shown to the user inside parentheses in the alerts below.
                    if (result != "error")
                    {
                        // ordstatlist is read again after the API call. An empty list here means
                        // nothing can be added; the title is NoStore when the order header has no
                        // ShipTo, and QtyUnavailable otherwise.
                        if (ordstatlist.Count == 0)
                        {
                            if (orderheader == null || string.IsNullOrWhiteSpace(orderheader.ShipTo))
                            {
                                await Shell.Current.DisplayAlert(AppResources.NoStore + "!", AppResources.UnabletoaddWarehouse + " (" + result + ").", AppResources.Ok);
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(AppResources.QtyUnavailable, AppResources.UnabletoaddWarehouse + " (" + result + ").", AppResources.Ok);
                            }
                        }
                        else if (ordstatlist.Count > 0 && (nonwarhouseitemlist.Count + warehouseitemlist.Count != ordstatlist.Count))
                        {
                            string availitems = "";
                            string message = AppResources.QtyUnavailable;
                            // Builds the item list for the prompt with " , " between ids, for
                            // example "A1 , B2".
                            ordstatlist.ForEach(x => availitems = string.IsNullOrWhiteSpace(availitems) ? x.ItemId : availitems + " , " + x.ItemId);
                            if (orderheader == null || string.IsNullOrWhiteSpace(orderheader.ShipTo))
                            {
                                message = AppResources.NoStore + "!";
                            }
                            if (await Shell.Current.DisplayAlert(message, AppResources.UnabletoaddWarehouse + " (" + result + ").\n" + AppResources.Doyouwanttoadd + " (" + availitems + ") " + AppResources.items + "?", AppResources.Yes, AppResources.No))
                            {
                                AddItemsToCart(ordstatlist);
                                return true;
                            }
                            await progressBar.HideProgressBar();
                        }
                        else
                        {
                            AddItemsToCart(ordstatlist);
                            return true;
                        }
                    }
                    else
                    {
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
            return issucess;
        }

        /// <summary>
        /// Gathers the order numbers of every checked row into a LineDetailsBO with the current
        /// user's business unit and hands it to AddLineItems. When no row is checked, an empty
        /// order list is sent.
        /// </summary>
        public void BuyCheckItemsTapped()
        {
            List<OrdList> ordList = new List<OrdList>();
            List<NewOrderStatusBO> selOrdList = new List<NewOrderStatusBO>();
            try
            {
                LineDetailsBO lineDetailsBO = new LineDetailsBO();
                selOrdList = OrderStatusObj.ItemList.Where(items => items.IsSelected).ToList();
                foreach (var i in selOrdList.ToList())
                {
                    ordList.Add(new OrdList { OrderId = i.OrderNo });
                }
                lineDetailsBO.Order_No = ordList;
                UserProfileTable userProfile = App.Database.GetCurrentUserDetails();
                lineDetailsBO.Bus_Unit = userProfile.BusinessUnit;
                AddLineItems(lineDetailsBO);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
    }
}
