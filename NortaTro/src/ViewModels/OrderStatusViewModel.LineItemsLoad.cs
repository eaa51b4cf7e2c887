/*
 * Loads the line items of one order through a line-level order status API call and turns the
 * returned data set into the line objects the order status screen binds to. The request carries
 * the order number and the user's business unit. The reply is read as five positional tables: line
 * rows, shipment tracking rows, and three comma-separated status lists that decide when the
 * cancel, item-picked and ready-for-pickup controls apply. Each line row becomes an OrderStatusBO
 * whose flags are set once per row, then adjusted in a second pass by warehouse, Lowe's,
 * core-charge and supplier-ID rules. Lines from warehouse suppliers are collected for a follow-up
 * availability call, and the finished list ends up in OrderStatusObj.OdrList and ItemLevelList.
 * The progress bar shown before the call is hidden on every exit path, including the catch block.
 */
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NortaTro.BOs;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using NortaTro.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.Resources;
using NortaTro.Common;
using Newtonsoft.Json;
using ZXing;
using System.Globalization;
using System.Net.Mail;


namespace NortaTro.ViewModels
{
    public partial class OrderStatusViewModel : OrderStatusModel
    {
        /// <summary>
        /// Because the method is async void, callers cannot await it and resume at its first
        /// yielding await. ItemLevelList and statusBOsInLine are only assigned after the API call
        /// and any warehouse call finish. The lineitems list supplies PO_LINE_NO, SCHED_NBR and
        /// QTY_REQ for rows that match on order number and line number.
        /// </summary>
        public async void LineItemsPageload(NewOrderStatusBO obj, List<NewOrderStatusBO> lineitems)
        {
            // An exception from the API call, parsing or column access lands in the catch block,
            // which hides the progress bar and logs it, so the screen is not left blocked.
            try
            {
                
                bool isnoncat = false;
                List<OrdList> ordlist = new List<OrdList>();
                List<OrderStatusBO> OrderStatusLineBO = new List<OrderStatusBO>();
                OrderStatusResponseBO orderStatusResponseBO = new OrderStatusResponseBO();
                List<NewOrderStatusBO> NewOrderStatuslist = lineitems;
                List<OrderStatusBO> itemlist = new List<OrderStatusBO>();
                // cancelBtnFlags starts empty, so the Contains checks below are false when table 2
                // has no usable row.
                string[] cancelBtnFlags = new string[] { };
                // itmPickedStatus and ReadyForPickupStatus are class members that are reset here,
                // so statuses from a previously loaded order do not carry over into this one.
                itmPickedStatus = new string[] { };
                ReadyForPickupStatus = new string[] { };

                List<OrderStatusBO> coreitemlist = new List<OrderStatusBO>();
                DataTable cancelFlagTable = new DataTable();
                DataTable ItmPickTable = new DataTable();
                DataTable ReadyPickupTable = new DataTable();
                string itm;
                LineDetailsBO objLineDetails = new LineDetailsBO();
                // The request names exactly one order: Order_No is a one-entry list built from
                // obj.OrderNo, and the business unit comes from the locally stored current user.
                ordlist.Add(new OrdList { OrderId = obj.OrderNo });
                objLineDetails.Order_No = ordlist;
                var userdetails = App.Database.GetCurrentUserDetails();
                objLineDetails.Bus_Unit = userdetails.BusinessUnit;
                await progressBar.ShowProgressBar();
                var jsonString = await APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.OrderStatus_LineLevelSP, objLineDetails, APIType.GARDETRASecure, true);

                // The API helper reports failures as these three literal strings rather than JSON.
                // On any of them the else branch only hides the progress bar, with no alert.
                if (jsonString != "Server Error" && jsonString != "Internet Error" && jsonString != "Error")
                {
                    // asnResultBOs is rebuilt on each load so tracking rows from an earlier order
                    // cannot match these lines.
                    asnResultBOs = new List<AsnResultBO>();
                    // The body is a JSON string literal whose content is itself JSON, so it is
                    // decoded twice: first to the inner string, then into a DataSet.
                    var apiresult = JsonConvert.DeserializeObject<string>(jsonString);
                    var dataSet = JsonConvert.DeserializeObject<DataSet>(apiresult);
                    // The code below reads tables 0 to 4 by position, so it expects at least five
                    // tables. A reply with fewer tables throws on indexing and ends in the catch
                    // block.
                    if (dataSet.Tables.Count > 0)
                    {

                        // Table 1 holds shipment tracking rows. Each row becomes an AsnResultBO
                        // keyed by ORDER_NUMBER and LINE_NO, which the line loop uses to decide
                        // whether a line shows "Track".
                        DataTable tblTrackResult = dataSet.Tables[1];
                        if (tblTrackResult != null && tblTrackResult.Rows.Count > 0)
                        {
                            foreach (DataRow TrackResult in tblTrackResult.Rows)
                            {
                                // Blank display fields become "-" and the two key fields become
                                // "". A tracking row with no order or line number therefore never
                                // matches a real line.
                                asnResultBOs.Add(new AsnResultBO
                                {
                                    TRACKING_NUMBER = !Convert.IsDBNull(TrackResult["TRACKING_NUMBER"].ToString()) && !string.IsNullOrEmpty(TrackResult["TRACKING_NUMBER"].ToString()) ? TrackResult["TRACKING_NUMBER"].ToString() : "-",
                                    ORDER_NUMBER = !Convert.IsDBNull(TrackResult["ORDER_NUMBER"].ToString()) && !string.IsNullOrEmpty(TrackResult["ORDER_NUMBER"].ToString()) ? TrackResult["ORDER_NUMBER"].ToString() : "",
                                    LINE_NO = !Convert.IsDBNull(TrackResult["LINE_NO"].ToString()) && !string.IsNullOrEmpty(TrackResult["LINE_NO"].ToString()) ? TrackResult["LINE_NO"].ToString() : "",
                                    TRACKING_URL = !Convert.IsDBNull(TrackResult["TRACKING_URL"].ToString()) && !string.IsNullOrEmpty(TrackResult["TRACKING_URL"].ToString()) ? TrackResult["TRACKING_URL"].ToString() : "-",
                                    SHIP_DATE = !Convert.IsDBNull(TrackResult["SHIP_DATE"].ToString()) && !string.IsNullOrEmpty(TrackResult["SHIP_DATE"].ToString()) ? TrackResult["SHIP_DATE"].ToString() : "-",
                                    SHIP_STATUS = !Convert.IsDBNull(TrackResult["SHIP_STATUS"].ToString()) && !string.IsNullOrEmpty(TrackResult["SHIP_STATUS"].ToString()) ? TrackResult["SHIP_STATUS"].ToString() : "-",
                                    SHIP_QTY = !Convert.IsDBNull(TrackResult["SHIP_QTY"].ToString()) && !string.IsNullOrEmpty(TrackResult["SHIP_QTY"].ToString()) ? TrackResult["SHIP_QTY"].ToString() : "-",
                                    PO_ID = !Convert.IsDBNull(TrackResult["PO_ID"].ToString()) && !string.IsNullOrEmpty(TrackResult["PO_ID"].ToString()) ? TrackResult["PO_ID"].ToString() : "-"
                                });


                            }
                        }



                        DataTable tbl = dataSet.Tables[0];


                        // Each flag table yields a comma-separated list of ISA_LINE_STATUS codes.
                        // The loop overwrites on every non-blank row, so only the last such row
                        // counts. Split does not trim: "A,B" gives {"A","B"}, but "A, B" gives
                        // {"A"," B"}, and " B" will not equal a status of "B".
                        cancelFlagTable = dataSet.Tables[2];
                        if (cancelFlagTable != null && cancelFlagTable.Rows.Count != 0)
                        {
                            foreach (DataRow dr in cancelFlagTable.Rows)
                            {
                                if (!string.IsNullOrWhiteSpace(dr["CancelBtnRow"]?.ToString()))
                                    cancelBtnFlags = dr["CancelBtnRow"].ToString().Split(',');
                            }
                        }

                        // Table 3 lists statuses at which the item-picked control applies, but
                        // only for lines that isPickOrder marks as pickups.
                        ItmPickTable = dataSet.Tables[3];
                        if (ItmPickTable != null && ItmPickTable.Rows.Count != 0)
                        {
                            foreach (DataRow dr in ItmPickTable.Rows)
                            {
                                if (!string.IsNullOrWhiteSpace(dr["ItmPickedBtnRow"]?.ToString()))
                                    itmPickedStatus = dr["ItmPickedBtnRow"].ToString().Split(',');
                            }
                        }

                        // Table 4 lists ready-for-pickup statuses. Because of how the conditions
                        // below group, a match here turns on the item-picked control and checkbox
                        // even for lines that are not pickups.
                        ReadyPickupTable = dataSet.Tables[4];
                        if (ReadyPickupTable != null && ReadyPickupTable.Rows.Count != 0)
                        {
                            foreach (DataRow dr in ReadyPickupTable.Rows)
                            {
                                if (!string.IsNullOrWhiteSpace(dr["ReadyForPickupBtnRow"]?.ToString()))
                                    ReadyForPickupStatus = dr["ReadyForPickupBtnRow"].ToString().Split(',');
                            }
                        }

                        // Lines are built only after all three status arrays are filled, because
                        // CheckBoxVisible, IsLineCancelEnabled and IsItemPickedVisible test
                        // membership in them. An empty or missing table 0 leads to the
                        // external-error alert instead.
                        if (tbl != null && tbl.Rows.Count != 0)
                        {
                            // dc lets the USER1 property check that the column exists before
                            // reading it.
                            DataColumnCollection dc = tbl.Columns;
                            foreach (DataRow dr in tbl.Rows)
                            {
                                // A line is a pickup when USER1 is "p" in any case. Otherwise it
                                // is still a pickup when the header's User_Char2 is "PU" in any
                                // case, or when the row's SupplierID equals the fixed ID tested
                                // here. Examples: USER1 "P" gives true directly; USER1 blank with
                                // User_Char2 "pu" also gives true.
                                bool isPickOrder = false;

                                if (string.IsNullOrWhiteSpace(Convert.ToString(dr["USER1"])) || dr["USER1"].ToString().ToLower() != "p")
                                    isPickOrder = (!string.IsNullOrWhiteSpace(obj.User_Char2) && obj.User_Char2.ToUpper() == "PU") || (!Convert.IsDBNull(dr["SupplierID"].ToString()) && dr["SupplierID"].ToString() == "W000000091") ? true : false;
                                else
                                    isPickOrder = true;


                                itm = dr["ITEM_ID"].ToString();

                                // isnoncat is true only when ITEM_ID is non-blank, does not
                                // contain "noncat" in any case, and IMAGE_URL splits on '|' into
                                // more than one part. For example, IMAGE_URL "x|y" gives true,
                                // which switches off IsBuyAgain and the code-based half of
                                // CheckBoxVisible; IMAGE_URL "x" gives false.
                                isnoncat = !string.IsNullOrWhiteSpace(dr["ITEM_ID"].ToString())
                                                    && !itm.ToLower().Contains("noncat")
                                                    && !string.IsNullOrWhiteSpace(dr["IMAGE_URL"].ToString())
                                                    && dr["IMAGE_URL"].ToString().Split('|').Count() > 1;


                                // IsBuyAgain needs LINE_FIELD_C6 in the six listed codes, no "core
                                // charge" in DESCR254, and isnoncat false. CheckBoxVisible repeats
                                // that test without WNST, or accepts a status match; since &&
                                // binds tighter than ||, a ReadyForPickupStatus match alone is
                                // enough, while an itmPickedStatus match needs isPickOrder.
                                // IsItemPickedVisible uses the same grouping. Prices are parsed
                                // with the invariant culture and default to 0 when blank.
                                // TrackingNum is "Track" when a tracking row with a real number
                                // matches both order and line. PO_LINE_NO, SCHED_NBR and QTY_REQ
                                // fall back to "-" when no matching lineitems entry exists.
                                OrderStatusLineBO.Add(new OrderStatusBO
                                {
                                    OrderNo = !Convert.IsDBNull(dr["ORDER_NO"].ToString()) ? dr["ORDER_NO"].ToString() : "",
                                    Line = !Convert.IsDBNull(dr["LINE_NBR"].ToString()) ? dr["LINE_NBR"].ToString() : "",
                                    ItemId = !Convert.IsDBNull(dr["ITEM_ID"].ToString()) ? dr["ITEM_ID"].ToString() : "",
                                    Inv_Itm_Id = !Convert.IsDBNull(dr["INV_ITEM_ID"].ToString()) ? dr["INV_ITEM_ID"].ToString() : "",
                                    ISA_LINE_STATUS = !Convert.IsDBNull(dr["ISA_LINE_STATUS"].ToString()) ? dr["ISA_LINE_STATUS"].ToString() : "",
                                    Quantity = !Convert.IsDBNull(dr["QTY_REQ"].ToString()) ? dr["QTY_REQ"].ToString() : "",
                                    SAP_ARTICLE_NUMBER = !Convert.IsDBNull(dr["SAP_ARTICLE_NO"].ToString()) ? dr["SAP_ARTICLE_NO"].ToString() : "",
                                    Description = !Convert.IsDBNull(dr["DESCR254"].ToString()) ? dr["DESCR254"].ToString() : "",
                                    QTY_Recv = !Convert.IsDBNull(dr["QTY_RECEIVED"].ToString()) ? dr["QTY_RECEIVED"].ToString() : "",
                                    OrderFor = !Convert.IsDBNull(dr["EMPNAME"].ToString()) ? dr["EMPNAME"].ToString() : "",
                                    Status = !Convert.IsDBNull(dr["LINE_STATUS"].ToString()) ? dr["LINE_STATUS"].ToString() : "",
                                    Priority = !Convert.IsDBNull(dr["LINE_PRIOR"].ToString()) ? dr["LINE_PRIOR"].ToString() : "",
                                    IsBuyAgain = (dr["LINE_FIELD_C6"].ToString() == "STK" || dr["LINE_FIELD_C6"].ToString() == "ZENRILIN"
                                        || dr["LINE_FIELD_C6"].ToString() == "PCH" || dr["LINE_FIELD_C6"].ToString() == "RFQ"
                                        || dr["LINE_FIELD_C6"].ToString() == "NSTK" || dr["LINE_FIELD_C6"].ToString() == "WNST")
                                        && !dr["DESCR254"].ToString().ToLower().Contains("core charge")
                                        && !isnoncat ? true : false,
                                    CheckBoxVisible = ((dr["LINE_FIELD_C6"].ToString() == "STK" || dr["LINE_FIELD_C6"].ToString() == "ZENRILIN"
                                        || dr["LINE_FIELD_C6"].ToString() == "PCH" || dr["LINE_FIELD_C6"].ToString() == "RFQ"
                                        || dr["LINE_FIELD_C6"].ToString() == "NSTK") && !dr["DESCR254"].ToString().ToLower().Contains("core charge")
                                        && !isnoncat) || (isPickOrder && itmPickedStatus.Contains(dr["ISA_LINE_STATUS"].ToString())
                                            || ReadyForPickupStatus.Contains(dr["ISA_LINE_STATUS"].ToString())) ? true : false,
                                    ShipTo = !Convert.IsDBNull(dr["SHIPTO_ID"].ToString()) ? dr["SHIPTO_ID"].ToString() : "",
                                    ImgUrl = !Convert.IsDBNull(dr["IMAGE_URL"].ToString()) ? dr["IMAGE_URL"].ToString() : "",
                                    Supplier = !Convert.IsDBNull(dr["SUPPLIER"].ToString()) ? dr["SUPPLIER"].ToString() : "",
                                    SupplierID = !Convert.IsDBNull(dr["SUPPLIERID"].ToString()) ? dr["SUPPLIERID"].ToString() : "",
                                    NextApproverID = !Convert.IsDBNull(dr["NEXT_APPR"].ToString()) ? dr["NEXT_APPR"].ToString() : "",
                                    Location = !Convert.IsDBNull(dr["LOCATION2"].ToString()) ? dr["LOCATION2"].ToString() : "",
                                    MachNum = !Convert.IsDBNull(dr["ISA_MACHINE_NO"].ToString()) ? dr["ISA_MACHINE_NO"].ToString() : "",
                                    ApprovedBy = !Convert.IsDBNull(dr["OPRID_APPROVED_BY"].ToString()) ? dr["OPRID_APPROVED_BY"].ToString() : "",
                                    BU = !Convert.IsDBNull(dr["BUSINESS_UNIT_OM"].ToString()) ? dr["BUSINESS_UNIT_OM"].ToString() : "",
                                    ISA_WBS_ELMNT = !Convert.IsDBNull(dr["ISA_WBS_ELMNT"].ToString()) ? dr["ISA_WBS_ELMNT"].ToString() : "",
                                    AssetType = !Convert.IsDBNull(dr["ISA_ASSET_TYPE"].ToString()) ? dr["ISA_ASSET_TYPE"].ToString() : "",
                                    OrderEnteredBy = !Convert.IsDBNull(dr["ENTEREDEMPNAME"].ToString()) ? dr["ENTEREDEMPNAME"].ToString() : "",
                                    UnitPrice = !Convert.IsDBNull(dr["PRICE_VNDR"]) && !string.IsNullOrWhiteSpace(Convert.ToString(dr["PRICE_VNDR"])) ? Convert.ToDouble(dr["PRICE_VNDR"], CultureInfo.InvariantCulture.NumberFormat) : 0,
                                    NeedByDate = Convert.ToString(dr["REQ_DATE"]) == "" || Convert.ToString(dr["REQ_DATE"]) == null ? "-" : Convert.ToString(dr["REQ_DATE"]).Replace("-", "/"),
                                    LineFieldc6 = !Convert.IsDBNull(dr["LINE_FIELD_C6"].ToString()) ? dr["LINE_FIELD_C6"].ToString() : "",
                                    Manufacturer = !Convert.IsDBNull(dr["ISA_MFG_FREEFORM"].ToString()) ? dr["ISA_MFG_FREEFORM"].ToString() : "",
                                    MFGPartNo = !Convert.IsDBNull(dr["MFG_ITM_ID"].ToString()) ? dr["MFG_ITM_ID"].ToString() : "",
                                    ItemCat = !Convert.IsDBNull(dr["ITEM_CAT"].ToString()) ? dr["ITEM_CAT"].ToString() : "",
                                    Currence = !Convert.IsDBNull(dr["CURRENCY"].ToString()) ? dr["CURRENCY"].ToString() : "",
                                    UOM = !Convert.IsDBNull(dr["UNIT_OF_MEASURE"].ToString()) ? dr["UNIT_OF_MEASURE"].ToString() : "",
                                    PO_ID = !Convert.IsDBNull(dr["PO_ID1"].ToString()) ? dr["PO_ID1"].ToString() : "",
                                    RevDueDate = !Convert.IsDBNull(dr["REV_DUE_DT1"].ToString()) ? dr["REV_DUE_DT1"].ToString() : "",
                                    CancelledPO = !Convert.IsDBNull(dr["CANCELLED_PO"].ToString()) ? dr["CANCELLED_PO"].ToString() : "",
                                    BillToStore = obj.InstallStore,
                                    WorkOrderNo = obj.WorkOrderNo,
                                    IsLineCancelEnabled = (dr["ISA_LINE_STATUS"].ToString() != "CNC" && dr["ISA_LINE_STATUS"].ToString() != "PNC"
                                    && !cancelBtnFlags.Contains(dr["ISA_LINE_STATUS"].ToString()) && !obj.Description.ToLower().StartsWith("core")) ? true : false,
                                    IsItemPickedVisible = (isPickOrder && itmPickedStatus.Contains(dr["ISA_LINE_STATUS"].ToString()) ||
                                    ReadyForPickupStatus.Contains(dr["ISA_LINE_STATUS"].ToString())) ? true : false,
                                    IsCoreReturnStatus = (StatusViewModel.CoreReturnStatusList.Contains(dr["ISA_LINE_STATUS"].ToString())) ? true : false,
                                    IsBuyAgainEnabled = true,
                                    TrackingNum = (asnResultBOs?.Where(x => x.ORDER_NUMBER == dr["ORDER_NO"].ToString() && x.LINE_NO == dr["LINE_NBR"].ToString()
                                    && !string.IsNullOrWhiteSpace(x.TRACKING_NUMBER) && x.TRACKING_NUMBER != "-").Count() > 0) ? "Track" : "-",
                                    OrderDate = obj.OrderDate.Replace('-', '/'),
                                    QtyAvailable = 0,
                                    HAL_LOC_ID = obj.HAL_LOC_ID,
                                    HAL_Location = obj.HAL_Location,
                                    PurChPrice = (!Convert.IsDBNull(dr["PURCH_PRICE1"])
                                             && !string.IsNullOrWhiteSpace(Convert.ToString(dr["PURCH_PRICE1"]))) ? Convert.ToDouble(dr["PURCH_PRICE1"],
                                             CultureInfo.InvariantCulture.NumberFormat) : 0,

                                    USER1 = (dc.Contains("USER1") && !Convert.IsDBNull(dr["USER1"])
                                             && !string.IsNullOrWhiteSpace(Convert.ToString(dr["USER1"]))) ? Convert.ToString(dr["USER1"]) : string.Empty,
                                    IsPickup = isPickOrder,
                                    PO_LINE_NO = NewOrderStatuslist.Where(x => x.OrderNo == dr["ORDER_NO"].ToString()
                                     && x.Line == dr["LINE_NBR"].ToString()).FirstOrDefault()?.PO_LINE_NO != null ? NewOrderStatuslist.Where(x => x.OrderNo == dr["ORDER_NO"].ToString()
                                     && x.Line == dr["LINE_NBR"].ToString()).FirstOrDefault().PO_LINE_NO : "-",
                                    Core_ShipDate = !Convert.IsDBNull(dr["Core_ShipDate"].ToString()) ? dr["Core_ShipDate"].ToString() : "",
                                    Core_TrackingURL = !Convert.IsDBNull(dr["Core_TrackingURL"].ToString()) ? dr["Core_TrackingURL"].ToString() : "",
                                    Core_Track_No = !Convert.IsDBNull(dr["Core_Track_No"].ToString()) ? dr["Core_Track_No"].ToString() : "",
                                    SCHED_NBR = NewOrderStatuslist.Where(x => x.OrderNo == dr["ORDER_NO"].ToString()
                                        && x.Line == dr["LINE_NBR"].ToString()).FirstOrDefault()?.SCHED_NBR != null ? NewOrderStatuslist.Where(x => x.OrderNo == dr["ORDER_NO"].ToString()
                                        && x.Line == dr["LINE_NBR"].ToString()).FirstOrDefault().SCHED_NBR : "-",
                                    QTY_REQ = NewOrderStatuslist.Where(x => x.OrderNo == dr["ORDER_NO"].ToString()
                                        && x.Line == dr["LINE_NBR"].ToString()).FirstOrDefault()?.QTY_REQ != null ? NewOrderStatuslist.Where(x => x.OrderNo == dr["ORDER_NO"].ToString()
                                        && x.Line == dr["LINE_NBR"].ToString()).FirstOrDefault().QTY_REQ : "-",

                                });

                            }
                            // Lines are sorted by the Line text, not numerically, so "10" sorts
                            // before "2". The second pass runs its blocks in order, and later
                            // blocks can overwrite flags set by earlier ones and by the
                            // initializer.
                            orderStatusResponseBO.OdrList = (OrderStatusLineBO.OrderBy(x => x.Line)).ToList();
                            // warehouseAvailBO gathers the ItemIds of warehouse-sourced lines. The
                            // availability call further down runs only if at least one is added.
                            var warehouseAvailBO = new WarehouseAvailBO();
                            warehouseAvailBO.supplier_part_number = new List<string>();
                            orderStatusResponseBO.OdrList.ForEach(x =>
                            {
                                // CheckBoxEnable starts true for every line. Only the Lowe's block
                                // and the fixed-supplier-ID block below set it to false.
                                x.CheckBoxEnable = true;
                                // A warehouse line is matched by supplier name (cbreinv, inventory
                                // or central warehouse, any case) or by the single supplier ID
                                // compared here in lower case. It loses buy-again, item-picked and
                                // the checkbox, and shows the warehouse logo.
                                if ((!string.IsNullOrWhiteSpace(x.Supplier) && (x.Supplier.ToLower() == "cbreinv" ||
                                x.Supplier.ToLower() == "inventory" || x.Supplier.ToLower() == "central warehouse"))
                                || (!string.IsNullOrWhiteSpace(x.SupplierID) && x.SupplierID.ToLower() == "w999999999"))
                                {

                                    warehouseAvailBO.supplier_part_number.Add(x.ItemId);
                                    x.WarehouseLogoVisible = true;
                                    x.IsBuyAgainEnabled = false;
                                    x.IsItemPickedVisible = false;
                                    x.CheckBoxVisible = false;
                                }
                                // Lowe's lines show the order date as their need-by date and lose
                                // buy-again. The checkbox stays enabled only for a non-warehouse
                                // line whose item-picked control is still visible; otherwise it is
                                // disabled and hidden.
                                if (x.Supplier.ToLower().Contains("lowe's"))
                                {
                                    x.NeedByDate = x.OrderDate;
                                    x.IsBuyAgainEnabled = false;
                                    if (!x.WarehouseLogoVisible && x.IsItemPickedVisible)
                                    {
                                        x.CheckBoxEnable = true;
                                    }
                                    else
                                    {
                                        x.CheckBoxEnable = false;
                                        x.CheckBoxVisible = false;
                                    }
                                }
                                // Core-charge lines have a description starting with "core charge"
                                // and a LineFieldc6 other than "NSTK". They never show picking,
                                // checkbox or cancel controls. With a core return status,
                                // return-core shows when all three core tracking fields are blank,
                                // and reprint shows otherwise; for example, only Core_Track_No set
                                // gives reprint.
                                if (x.Description.ToLower().StartsWith("core charge") && x.LineFieldc6.ToUpper() != "NSTK")
                                {
                                    coreitemlist.Add(x);
                                    x.IsItemPickedVisible = false;
                                    x.CheckBoxVisible = false;
                                    x.IsLineCancelEnabled = false;

                                    if (x.IsCoreReturnStatus)
                                    {
                                        if (string.IsNullOrWhiteSpace(x.Core_Track_No) && string.IsNullOrWhiteSpace(x.Core_TrackingURL) && string.IsNullOrWhiteSpace(x.Core_ShipDate))
                                        {
                                            x.IsReturnCoreVisible = true;
                                        }
                                        else
                                        {
                                            x.IsReprintCoreVisible = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Non-core lines go into itemlist, which the core matching
                                    // below scans. NSTK core-charge lines also land here but are
                                    // excluded by that scan's description filter.
                                    itemlist.Add(x);
                                }
                                // This runs for every element over the core and normal lines
                                // gathered so far, so a pair is linked whichever one comes first,
                                // and the last element checks all pairs. A normal line takes the
                                // UnitPrice of a core line with equal manufacturer, part number,
                                // supplier ID and supplier name. If several core lines match, the
                                // last one in coreitemlist wins. UnitPrice 25.5 becomes CoreCharge
                                // "25.5", formatted with the current culture.
                                if (coreitemlist.Count > 0)
                                {
                                    foreach (var ci in coreitemlist)
                                    {
                                        foreach (var li in itemlist.Where(m => !m.Description.ToLower().StartsWith("core charge")))
                                        {
                                            if (li.Manufacturer == ci.Manufacturer && li.MFGPartNo == ci.MFGPartNo && li.SupplierID == ci.SupplierID
                                                && li.Supplier == ci.Supplier)
                                            {
                                                li.CoreCharge = ci.UnitPrice.ToString();
                                                li.IsCoreChrg = true;
                                            }
                                        }
                                    }
                                }
                                // Lines with this supplier ID lose buy-again. The return ends only
                                // this element's lambda call, keeping the checkbox enabled for a
                                // non-warehouse line with a visible item-picked control. Otherwise
                                // the checkbox is disabled and hidden.
                                if (x.SupplierID == "W000000154")
                                {
                                    x.IsBuyAgainEnabled = false;
                                    if (!x.WarehouseLogoVisible && x.IsItemPickedVisible)
                                    {
                                        x.CheckBoxEnable = true;
                                        return;
                                    }
                                    x.CheckBoxEnable = false;
                                    x.CheckBoxVisible = false;
                                }
                            });

                            // The processed list is stored on OrderStatusObj before the warehouse
                            // call, and that same list instance is passed to CallWarehouseAPI.
                            OrderStatusObj.OdrList = orderStatusResponseBO.OdrList;

                            var SelectedOrder = App.Database.GetOrderHeader();
                            user = App.Database.GetCurrentUserDetails();
                            // The availability request uses the stored HomeStore value as its
                            // ship-to, or an empty string when the entry is missing or blank. The
                            // call is awaited, so it completes before ItemLevelList is assigned.
                            if (warehouseAvailBO.supplier_part_number.Count > 0)
                            {
                                var HomeStore = App.Database.GetUserDictionary("HomeStore");
                                if(HomeStore==null || string.IsNullOrEmpty(HomeStore.Value) || string.IsNullOrWhiteSpace(HomeStore.Value))
                                {
                                    warehouseAvailBO.shipto_id = "";
                                }
                                else
                                {
                                    warehouseAvailBO.shipto_id = HomeStore.Value;
                                }
                                warehouseAvailBO.User_Id = userdetails.UserID;
                                await CallWarehouseAPI(warehouseAvailBO, OrderStatusObj.OdrList, false);
                            }

                            // ItemLevelList and statusBOsInLine are assigned only on this success
                            // path. Every failure branch leaves them holding whatever the previous
                            // load set.
                            ItemLevelList = OrderStatusObj.OdrList;

                            statusBOsInLine = obj;
                            // The progress bar is hidden before the early return, matching every
                            // other exit from this method.
                            await progressBar.HideProgressBar();
                            return;
                        }

                        else
                        {
                            // The reply parsed, but table 0 is missing or empty, so the user sees
                            // the generic external-error alert.
                            await progressBar.HideProgressBar();

                            DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerroroccurredpleasetryagainlater);

                        }
                    }
                    else
                    {
                        // The reply parsed to a data set with no tables, so the same generic alert
                        // is shown.
                        await progressBar.HideProgressBar();

                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerroroccurredpleasetryagainlater);
                    }
                }
                else
                {
                    await progressBar.HideProgressBar();
                }

            }
            catch (Exception ex)
            {
                // The progress bar is hidden first so it cannot stay up after a failure, and then
                // the full exception text is logged.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);

            }
        }
    }
}
