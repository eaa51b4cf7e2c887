/*
 * Loads the order status page. It builds a header request from the filter arguments and the
 * current user, posts it to the order status API, and turns the first returned table into one
 * NewOrderStatusBO per order line. Three further tables set which line statuses block cancelling
 * and supply the cancel and core return status lists, with fixed defaults when they are empty.
 * Lines are then grouped by order number: the first line of each group carries the order-level
 * flags and becomes the row kept, and new install and delivery stores are added to the filter
 * lists. The result is copied into the view model's list properties, with a progress bar shown
 * around the whole call.
 */
#region USING REFERENCES
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.ComponentModel;
using System.Numerics;
using System.Linq;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using System.Data;
using Newtonsoft.Json;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.Tables;
using NortaTro.Resources;
using System.Collections.ObjectModel;
using System.Diagnostics;
#endregion
using GARDETRA.Jalvavia.API;
using AscendantWare.Xamarin.Essentials.Tools;


namespace NortaTro.ViewModels
{
    public partial class OrderStatusViewModel : OrderStatusModel
    {
        /// <summary>
        /// Runs as async void, so callers cannot await it or see its exceptions; every exception
        /// inside is caught below, where it is logged and the progress bar is hidden. When
        /// isSearchPageLoad is true, the stored unfiltered lists are left as they were.
        /// </summary>
        public async void NewPageLoad(string report, string ordertype, string filterorderdate, string ofromdate, string otodate, string filtersearch, string searchcriteria, string searchby, string orderstatus, bool isSearchPageLoad = false)
        {
            try
            {
                // Times the load; only the seconds component of the elapsed time is logged at the
                // end.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                List<NewOrderStatusBO> objOrderstatus = new List<NewOrderStatusBO>();
                NotFoundVisible = false;
                // Reset on each call so rows from an earlier load are not shown again if this load
                // finds nothing.
                objfilteredorderstatus = new List<NewOrderStatusBO>();


                string[] Canceloneitemperrow = new string[] { };

                // The OrderStatusBO collection is replaced only when ispageload is false;
                // ispageload is cleared after a successful load, so later calls reset it.
                if (!ispageload)
                {
                    orderStatusBOs = new ObservableCollection<OrderStatusBO>();
                }

                await progressBar.ShowProgressBar();

                var obj = App.Database.GetCurrentUserDetails();
                // SelectedReport falls back to "99" whenever either date is given. With both dates
                // blank, the report argument is sent; with only a from date set, "99" is sent
                // instead.
                var ObjHeadOfModel = new HeaderDetaislBO()
                {
                    FromDate = ofromdate,
                    ToDate = otodate,
                    SelectedReport = string.IsNullOrWhiteSpace(ofromdate) && string.IsNullOrWhiteSpace(otodate) ? report : "99",
                    OrderType = ordertype,
                    sGroupList = emplist,
                    UserId = obj.UserID,
                    Division = "",
                    Region = "",
                    SubRegion = "",
                    SearchType = searchby,
                    SearchContent = searchcriteria,
                    IsInventory = "",
                    Bus_Unit = obj.BusinessUnit,
                    OrdStatus = orderstatus,
                    OrdCat = ""
                };

                string[] APOINFODelimiter = new string[13];
                string OrderStatus = string.Empty, ItemId = string.Empty, PriorityId = string.Empty;
                DataTable dt = new DataTable();
                DataTable dt1 = new DataTable();
                DataTable dt2 = new DataTable();
                bool isactionableorder = false;



                // The response is either JSON or one of the three plain error strings checked
                // next.
                string response = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.OrderStatus, GARDETRA.Jalvavia.API.constants.methodNames.Retrieve_HeaderData, ObjHeadOfModel, APIType.GARDETRASecure, true);

                if (!response.Equals("Server Error") && !response.Equals("Internet Error") && !response.Equals("Error"))
                {
                    // The payload is a JSON string that itself holds the serialized DataSet, so it
                    // is decoded twice.
                    DataSet deserializedResponse = JsonConvert.DeserializeObject<DataSet>(JsonConvert.DeserializeObject<string>(response));

                    if (deserializedResponse.Tables.Count > 0)
                    {
                        // Once any table is present, four are read by position: line rows, the
                        // statuses that block cancelling, the cancel statuses and the core return
                        // statuses.
                        var dtReport = deserializedResponse.Tables[0];
                        dt1 = deserializedResponse.Tables[1];
                        dt2 = deserializedResponse.Tables[2];
                        dt = deserializedResponse.Tables[3];
                        if (dtReport != null && dtReport.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtReport.Rows)
                            {

                                //  check if DataRow contains APOINFO
                                APOINFODelimiter = new string[] { };
                                // Cleared for each row so values from the previous row never carry
                                // over into this one.
                                ItemId = string.Empty;
                                PriorityId = string.Empty;
                                // array index range 0 - 11
                                if (!string.IsNullOrWhiteSpace(dr["APOINFO"]?.ToString())) {
                                    APOINFODelimiter = dr["APOINFO"].ToString().Split(',');
                                }

                                ItemId = dr["ITEM_ID"].ToString();

                                isactionableorder = !string.IsNullOrWhiteSpace(dr["ITEM_ID"].ToString()) &&
                                                    !ItemId.ToLower().Contains("noncat") &&
                                                    !string.IsNullOrWhiteSpace(dr["IMAGE_URL"].ToString()) &&
                                                    dr["IMAGE_URL"].ToString().Split('|').Count() > 1;
                                                 

                                // From the comma-split APOINFO, field 9 becomes the tracking
                                // number, field 10 the ship-via value and field 11 the tracking
                                // link. With fewer than ten fields the tracking number stays blank
                                // and is shown as "-".
                                if (APOINFODelimiter.Count() > 9 && !string.IsNullOrWhiteSpace(APOINFODelimiter[9]))
                                {
                                    PriorityId = APOINFODelimiter[9];

                                }

                                // ORDER_STATUS is '^'-separated: field 1 is the status text, field
                                // 3 a numeric step and field 4 a color. A blank value gives
                                // "Unknown", "chain0" and "gray". Steps at or below 1 map to
                                // chain0, steps 2 to 5 map to chain1 to chain4, and anything else,
                                // such as 2.5 or 7, maps to chain6.
                                if (!string.IsNullOrWhiteSpace(dr["ORDER_STATUS"]?.ToString()))
                                {
                                    OrderStatus = dr["ORDER_STATUS"].ToString().Split('^')[1];
                                }
                                else
                                {
                                    OrderStatus = "Unknown";
                                }

                                // The checkbox shows for the listed LINEFIELD codes, for
                                // descriptions containing "core charge", or for actionable lines.
                                // ImgUrl takes the first '|' segment only when the URL contains
                                // "http" and does not end in "\N". TextColor weights the status
                                // color's red, green and blue channels by 0.2126, 0.7152 and
                                // 0.0722 and picks Black when the sum exceeds 0.5. Blank supplier,
                                // PO and store fields show "-". The HAL columns are read only when
                                // the table has them.
                                objOrderstatus.Add(new NewOrderStatusBO
                                {
                                    OrderNo = dr["ORDER_NO"].ToString(),
                                    WorkOrderNo = dr["ISA_WORK_ORDER_NO"].ToString(),
                                    Line = dr["ISA_INTFC_LN"].ToString(),
                                    ItemId = dr["ITEM_ID"].ToString(),
                                    InstallStore = string.IsNullOrWhiteSpace(dr["INSTALL_STORE"].ToString()) ? "-" : dr["INSTALL_STORE"].ToString(),
                                    ISA_LINE_STATUS = dr["ISA_LINE_STATUS"].ToString(),
                                    OrderEnteredBy = dr["OPRID_ENTERED_BY"].ToString(),
                                    OrderDate = dr["ORD_DATE"].ToString().Replace('-', '/'),
                                    LineFieldc6 = dr["LINEFIELD"].ToString(),
                                    CheckBoxVisible = dr["LINEFIELD"].ToString() == "STK" || 
                                                        dr["LINEFIELD"].ToString() == "ZENRILIN" || 
                                                        dr["LINEFIELD"].ToString() == "PCH" || 
                                                        dr["LINEFIELD"].ToString() == "RFQ" || 
                                                        dr["LINEFIELD"].ToString() == "NSTK" || 
                                                        dr["LINEFIELD"].ToString() == "WNST" || 
                                                        dr["DESCR254"].ToString().ToLower().Contains("core charge") ||
                                                        isactionableorder,
                                    Description = dr["DESCR254"].ToString(),
                                    OrdStatus = OrderStatus,
                                    StatusImg = string.IsNullOrWhiteSpace(dr["ORDER_STATUS"].ToString()) ? "chain0" :
                                                                Convert.ToDouble(dr["ORDER_STATUS"].ToString().Split('^')[3]) <= 1 ? "chain0" :
                                                                Convert.ToDouble(dr["ORDER_STATUS"].ToString().Split('^')[3]) == 2 ? "chain1" :
                                                                Convert.ToDouble(dr["ORDER_STATUS"].ToString().Split('^')[3]) == 3 ? "chain2" :
                                                                Convert.ToDouble(dr["ORDER_STATUS"].ToString().Split('^')[3]) == 4 ? "chain3" :
                                                                Convert.ToDouble(dr["ORDER_STATUS"].ToString().Split('^')[3]) == 5 ? "chain4" : "chain6",
                                    ImgUrl = !string.IsNullOrWhiteSpace(dr["IMAGE_URL"].ToString()) 
                                             && !dr["IMAGE_URL"].ToString().EndsWith("\\N") 
                                             && dr["IMAGE_URL"].ToString().ToLower().Contains("http") ? dr["IMAGE_URL"].ToString().Split('|')[0].Trim() : "zenrilin_default",
                                    TrackingNumUrl = APOINFODelimiter.Count() > 11 && !string.IsNullOrWhiteSpace(APOINFODelimiter[11]) ? APOINFODelimiter[11] : " ",
                                    TrackingNum = string.IsNullOrWhiteSpace(PriorityId) ? "-" : PriorityId,
                                    TrackingShipVia = APOINFODelimiter.Count() > 10 && !string.IsNullOrWhiteSpace(APOINFODelimiter[10]) ? APOINFODelimiter[10] : "-",
                                    ColorCode = string.IsNullOrWhiteSpace(dr["ORDER_STATUS"].ToString()) ? "gray" : dr["ORDER_STATUS"].ToString().Split('^')[4],
                                    TextColor = !string.IsNullOrWhiteSpace(dr["ORDER_STATUS"].ToString()) ? 0.2126 * ((dr["ORDER_STATUS"].ToString().Split('^')[4].ToColor()).R) + 0.7152 * (dr["ORDER_STATUS"].ToString().Split('^')[4].ToColor()).G + 0.0722 * (dr["ORDER_STATUS"].ToString().Split('^')[4].ToColor()).B > 0.5 ? "Black" : "White" : "white",
                                    IsBuyAgainEnabled = true,
                                    Supplier = string.IsNullOrWhiteSpace(dr["SUPPLIER"].ToString()) ? "-" : dr["SUPPLIER"].ToString(),
                                    SUPPLIER_ID = string.IsNullOrWhiteSpace(dr["SUPPLIER_ID"].ToString()) ? "-" : dr["SUPPLIER_ID"].ToString(),
                                    PO_ID = string.IsNullOrWhiteSpace(dr["PO_ID"].ToString()) ? "-" : dr["PO_ID"].ToString(),
                                    User_Char2 = dr["USER_CHAR2"].ToString(),
                                    Location = dr["LOCATION2"].ToString(),
                                    ShipTo = string.IsNullOrWhiteSpace(dr["SHIPTO_ID"].ToString()) ? "-" : dr["SHIPTO_ID"].ToString(),
                                    HAL_Location = dr.Table.Columns.Contains("HAL_LOCATION") && !string.IsNullOrWhiteSpace(dr["HAL_LOCATION"].ToString()) ? dr["HAL_LOCATION"].ToString() : "-",
                                    HAL_LOC_ID = dr.Table.Columns.Contains("HAL_LOCATION2") && !string.IsNullOrWhiteSpace(dr["HAL_LOCATION2"].ToString()) ? dr["HAL_LOCATION2"].ToString() : " ",
                                    PO_LINE_NO = string.IsNullOrWhiteSpace(dr["PO_LINE_NO"].ToString()) ? "-" : dr["PO_LINE_NO"].ToString(),
                                    QTY_REQ = string.IsNullOrWhiteSpace(dr["QTY_REQ"].ToString()) ? "-" : dr["QTY_REQ"].ToString(),
                                    SCHED_NBR = string.IsNullOrWhiteSpace(dr["SCHED_NBR"].ToString()) ? "-" : dr["SCHED_NBR"].ToString()
                                });
                            }
                        }

                    }
                }
                else {
                    // After the alert, the method carries on with empty tables, so the defaults
                    // below apply and NotFoundVisible ends up true.
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerroroccurredpleasetryagainlater);                                       
                }

                var sd = Installstorelist.Count;
                var sd1 = Deliverstorelist.Count;

                // Holds every line, while the filtered lists built below keep one row per order.
                objNewOrderStatusBO = objOrderstatus;


                // For OrderCancel Button ENABLE / DISABLE
                if (dt1 != null && dt1.Rows.Count > 0)
                {
                    // Each non-blank CancelBtnRow overwrites the array, so the last such row
                    // decides which line statuses block cancelling. With none, the array stays
                    // empty and no status blocks cancelling.
                    foreach (DataRow drcaction in dt1.Rows)
                    {
                        if (drcaction["CancelBtnRow"] != null && !string.IsNullOrWhiteSpace(drcaction["CancelBtnRow"].ToString()))
                        {
                            Canceloneitemperrow = drcaction["CancelBtnRow"].ToString().Split(',');
                        }

                    }
                }

                if (dt2 != null && dt2.Rows.Count > 0)
                {
                    // Every row overwrites CancelStatList, so the last row wins; if that row is
                    // blank, the default list replaces any earlier value.
                    foreach (DataRow drstat in dt2.Rows)
                    {
                        if (drstat["CancelStatusRow"] != null && !string.IsNullOrWhiteSpace(drstat["CancelStatusRow"].ToString()))
                        {
                            CancelStatList = new string[] { };
                            CancelStatList = drstat["CancelStatusRow"].ToString().Split(',');
                        }
                        else
                        {
                            CancelStatList = new string[] { "QTS", "QTW", "CRE", "NEW" };
                        }
                    }
                }
                else {
                    CancelStatList = new string[] { "QTS", "QTW", "CRE", "NEW" };
                }
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Same last-row-wins rule as the cancel statuses, with its own default list.
                    foreach (DataRow drstat in dt.Rows)
                    {
                        if (drstat["coreReturnStatus"] != null && !string.IsNullOrWhiteSpace(drstat["coreReturnStatus"].ToString()))
                        {
                            CoreReturnStatusList = new string[] { };
                            CoreReturnStatusList = drstat["coreReturnStatus"].ToString().Split(',');
                        }
                        else
                        {
                            CoreReturnStatusList = new string[] { "PUR", "RPU", "ASN", "DSP", "DLF" };
                        }
                    }
                }
                else
                {
                    CoreReturnStatusList = new string[] { "PUR", "RPU", "ASN", "DSP", "DLF" };
                }

                if (objNewOrderStatusBO.Count > 0)
                {
                    // Each OrderNo group holds all lines of one order, and order-level flags are
                    // stored on the first line of the group, which is the row kept for display.
                    List<IGrouping<string, NewOrderStatusBO>> ordergroup = objOrderstatus.GroupBy(x => x.OrderNo).ToList();
                    foreach (IGrouping<string, NewOrderStatusBO> x in ordergroup)
                    {
                        x.FirstOrDefault().IsOrderCancelEnabled = false;
                        // Cancelling ends up enabled only if no line's ISA_LINE_STATUS is in
                        // Canceloneitemperrow; a match after earlier passing lines sets it back to
                        // false and stops the loop. The cancel command stays attached once any
                        // line has passed.
                        foreach (var item in x)
                        {
                            if (Canceloneitemperrow.Contains(item.ISA_LINE_STATUS))
                            {
                                x.FirstOrDefault().IsOrderCancelEnabled = false;
                                break;
                            }
                            else {
                                x.FirstOrDefault().IsOrderCancelEnabled = true;
                                x.FirstOrDefault().CancelOrder = new Xamarin.Forms.Command<NewOrderStatusBO>(OrderCanel);
                            }
                        }
                        // Buy again is turned off only when every line's supplier contains "lowe"
                        // in any case; a single other supplier keeps it on.
                        int suppliersum = x.Where(o => o.Supplier.ToLower().Contains("lowe")).Count();
                        int listcount = x.Count();
                        if (suppliersum == listcount)
                        {
                            x.FirstOrDefault().IsBuyAgainEnabled = false;
                        }
                    }

                    // Collects one row per order, the first line of each group.
                    objfilteredorderstatus = new List<NewOrderStatusBO>();
                    objfilteredorderstatus = new List<NewOrderStatusBO>();
                    ordergroup.ForEach(x =>
                    {
                        objfilteredorderstatus.Add(x.FirstOrDefault());
                        // Stores are compared after trimming, and "-" placeholders are skipped. A
                        // new store starts selected when there is no saved filter or when the
                        // saved filter had it selected.
                        if (Installstorelist.Where(y => y.StoreName.Trim() == x.FirstOrDefault().InstallStore.Trim()).Count() == 0 && x.FirstOrDefault().InstallStore.Trim() != "-")
                        {
                            Installstorelist.Add(new OrdStatStoreList
                            {
                                StoreName = x.FirstOrDefault().InstallStore,
                                IsSelected = ordStatFilterModel == null || ordStatFilterModel.InstallStoreList == null || ordStatFilterModel.InstallStoreList.Where(y => y.StoreName == x.FirstOrDefault().InstallStore && y.IsSelected).Count() > 0 ? true : false
                            });
                        }
                        if (Deliverstorelist.Where(y => y.StoreName.Trim() == x.FirstOrDefault().ShipTo.Trim()).Count() == 0 && x.FirstOrDefault().ShipTo.Trim() != "-")
                        {
                            Deliverstorelist.Add(new OrdStatStoreList
                            {
                                StoreName = x.FirstOrDefault().ShipTo,
                                IsSelected = ordStatFilterModel == null || ordStatFilterModel.DeliveryStoreList == null || ordStatFilterModel.DeliveryStoreList.Where(y => y.StoreName == x.FirstOrDefault().ShipTo && y.IsSelected).Count() > 0 ? true : false
                            });
                        }
                    });

                }

                objsearchorderstatus = objfilteredorderstatus;

                if (orderStatusResponseBO == null)
                {
                    orderStatusResponseBO = new OrderStatusResponseBO();
                }

                // With search text in ordno, the rows kept are those whose order, work order,
                // install store or tracking number contain it, ignoring case, in their grouped
                // order. Otherwise all rows are sorted by OrderNo descending as strings, so "9"
                // comes before "10".
                orderStatusResponseBO.ItemList = !string.IsNullOrWhiteSpace(ordno) ?
                    new List<NewOrderStatusBO>(objsearchorderstatus.Where(order => order.OrderNo.ToLower().Contains(ordno.ToLower()) ||
                                                                                   order.WorkOrderNo.ToLower().Contains(ordno.ToLower()) ||
                                                                                   order.InstallStore.ToLower().Contains(ordno.ToLower()) ||
                                                                                   order.TrackingNum.ToLower().Contains(ordno.ToLower())).ToList()) :
                    objfilteredorderstatus.OrderByDescending(x => x.OrderNo).ToList();

                orderStatusResponseBO.ItemList = orderStatusResponseBO.ItemList;
                OrderStatusObj.ItemList = new List<NewOrderStatusBO>();
                OrderList1 = new List<NewOrderStatusBO>();
                OrderList1 = orderStatusResponseBO.ItemList;
                // The same list instance is shared by OrderStatusObj, TotalItemList and
                // OrderList1.
                OrderStatusObj.ItemList = TotalItemList = orderStatusResponseBO.ItemList;

                if (OrderStatusObj.ItemList.Count() > 0)
                {
                    // OrderDate had '-' replaced by '/' above and must parse as MM/dd/yyyy; any
                    // other shape throws FormatException, which the catch block handles.
                    OrderFromDate = OrderStatusObj.ItemList.Min(x => DateTime.ParseExact(x.OrderDate, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)).ToString("MM/dd/yyyy");
                    OrderToDate = OrderStatusObj.ItemList.Max(x => DateTime.ParseExact(x.OrderDate, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)).ToString("MM/dd/yyyy");
                }
                // Shows the not-found state when the search or the load left no rows.
                NotFoundVisible = orderStatusResponseBO.ItemList.Count() > 0 ? false : true;


                // Search loads skip this step, so the stored lists keep the result of the last
                // full load for later searches to work from.
                if (!isSearchPageLoad)
                {
                    OdrStatusResponseBO = new OrderStatusResponseBO();
                    OdrStatusResponseBO = orderStatusResponseBO;
                    OdrList = objNewOrderStatusBO;
                    OrderList = objfilteredorderstatus.OrderByDescending(x => x.OrderNo).ToList();
                }

                // Cleared so that the next call replaces orderStatusBOs.
                ispageload = false;
                IsRefreshing = false;
                await progressBar.HideProgressBar();
                System.Console.WriteLine(string.Format("Order Status takes {0}", stopwatch.Elapsed.Seconds));


                dt = null;
                dt1 = null;
                dt2 = null;
            }
            catch (Exception ex)
            {
                // Clears the refresh indicator and hides the progress bar even when the load fails
                // partway.
                IsRefreshing = false;
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
                await progressBar.HideProgressBar();
            }
        }
    }
}
