/*
 * Loads the saved cart into the shopping-cart view model and prepares its lines and order-level
 * fields for display. It takes the current cart order from the local database, or an empty order
 * that keeps the header's work order. When lines exist, it looks up catalog item details, gives
 * non-catalog lines synthetic IDs, and flags form, punchout, refrigerant and warehouse lines. It
 * then sorts and groups the lines by supplier and fills the work order, trade, machine number and
 * due date. Ship-to and home-store settings are applied either way, warehouse stock is requested
 * for qualifying lines, and a last pass settles favourite-icon and availability flags.
 */
namespace NortaTro.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using NortaTro.Common;
    using NortaTro.BOs;
    using App = NortaTro.App;
    using Xamarin.Essentials;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using System.IO;
    using NortaTro.Tables;
    using Plugin.Fingerprint.Abstractions;
    using Rg.Plugins.Popup.Extensions;
    using Plugin.Fingerprint;
    using System.Diagnostics;
    using NortaTro.Resources;
    using Xamarin.Forms.Internals;
    using NortaTro.Models;

    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        /// <summary>
        /// Runs the whole load inside one try block. On success the progress bar is hidden unless a
        /// location calculation is running. On any exception the bar is hidden and the error is
        /// logged without rethrowing, so fields set before the failure keep their new values.
        /// </summary>
        public async Task OrderLineItemBOsLoad()
        {
            // Measures the whole load; the elapsed seconds are written to the console at the end,
            // on both the success and the failure path.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                await progressBar.ShowProgressBar();
                // The progress bar is shown before the page-load utility runs, and that utility
                // receives the same bar instance.
                await ShoppingCartPageLoadUtility.ShoppingCartPageLoad(progressBar);
                OrderDetailsTable orderDetails = App.Database.GetOrderHeader();
                // An empty cart is an order with no lines that keeps its header's work order.
                CurrentOrderDetails = App.Database.GetCurrentCartOrder() ?? new OrderDetailsBO { WorkOrder = orderDetails?.WorkOrder, LineItemBOs = new ObservableCollection<OrderLineItemBO>() };
                IsOrderPlaced = false;
                App.Database.GetBentanvilleStores();
                if (orderDetails != null && !(string.IsNullOrWhiteSpace(orderDetails.Wo_Country)))
                    this.wo_country = orderDetails.Wo_Country;
                PickupVisible = true;
                // Line numbers start at 1 and are given in cart order before the supplier sort, so
                // a line's ISA_INTFC_LN reflects where it sat in the stored cart.
                int orderLineIndex = 1;
                // Collects the item IDs of warehouse lines during the main loop; the warehouse
                // service is called with it near the end.
                var warehouseAvailBO = new WarehouseAvailBO();
                warehouseAvailBO.supplier_part_number = new List<string>();
                // Set when any line receives a synthetic NONCAT ID, so the renamed lines are
                // written back to the database after grouping.
                bool isNonCat = false;
                IsRefrigerantSubmitEnabled = true;
                // Every step up to the else branch runs only for a cart with at least one line; an
                // empty cart just raises the no-records flags.
                if (CurrentOrderDetails.LineItemBOs.Count > 0)
                {
                    EmployeeListCollection = App.Database.GetEmployeeRecords();
                    // Groups the employee records by key and keeps the first value of each group.
                    // An employee ID that appears twice therefore shows only once in the dropdown.
                    await Task.Run(() =>
                    {
                        EmployeeDropdownList = new ObservableCollection<string>();
                        foreach (var cat in EmployeeListCollection.GroupBy(emp => emp.Key).ToList())
                        {
                            EmployeeDropdownList.Add(cat.FirstOrDefault().Value);
                        }
                    });
                    List<string> itemLookuplIst = new List<string>();
                    SupplierNotSame = false;
                    SupplierNameNotSame = false;
                    SupplierIDNotSame = false;
                    // The supplier-difference flags are reset and the first line's supplier ID and
                    // name stored before CheckForSameSupplierAndSupplierID runs for each line
                    // below.
                    SupplierID = CurrentOrderDetails?.LineItemBOs?.FirstOrDefault()?.SupplierID;
                    SupplierName = CurrentOrderDetails?.LineItemBOs?.FirstOrDefault()?.Supplier;
                    // Starts a fresh Quavarix request list, filled in the main loop from lines
                    // whose supplier name contains "quavarix".
                    QuavarixAPIInputItems.quavarixItems = new List<QuavarixItems>();

                    // A user whose ID matches an employee record gets that record's name and ID on
                    // the order. A user with a blank or unmatched ID gets empty strings. With no
                    // user, the order's existing values stay.
                    if (user != null)
                    {
                        if (!string.IsNullOrWhiteSpace(user.UserID))
                        {
                            var record = EmployeeListCollection.Where(x => x.Key == user.UserID);
                            if (record != null && record.Count() > 0)
                            {
                                CurrentOrderDetails.EmployeeName = record.FirstOrDefault().Value;
                                CurrentOrderDetails.EmployeeID = record.FirstOrDefault().Key;
                            }
                            else
                            {
                                CurrentOrderDetails.EmployeeName = "";
                                CurrentOrderDetails.EmployeeID = "";
                            }
                        }

                        else
                        {
                            CurrentOrderDetails.EmployeeName = "";
                            CurrentOrderDetails.EmployeeID = "";
                        }
                    }

                    // Finds how many calendar days ahead lie five weekdays. Each weekend day met
                    // raises the loop bound by one. Example starting on a Monday: Tuesday to
                    // Friday are i=1..4, Saturday at i=5 raises counter to 6 and Sunday at i=6
                    // raises it to 7, so i=7 lands on the next Monday and counter ends at 7.
                    int counter = 5;
                    for (int i = 1; i <= counter; i++)
                    {
                        // Weekdays are read from UTC, the same clock the offset is later added
                        // to, so both refer to the same day.
                        DateTime date = DateTime.UtcNow;
                        date = date.AddDays(i);
                        if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                        {
                            counter++;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    EmployeeIDErrorVisible = false;
                    // Splits the lines before the item lookup. Only non-blank IDs without "noncat"
                    // are looked up. All others are marked non-catalog, and a null supplier ID
                    // becomes "" so later string checks on it do not meet null.
                    foreach (var item in CurrentOrderDetails.LineItemBOs)
                    {
                        if (!string.IsNullOrWhiteSpace(item.ItemID) && !item.ItemID.ToLower().Contains("noncat"))
                        {
                            itemLookuplIst.Add(item.ItemID);
                        }
                        else
                        {
                            item.ItemType = LineItemType.NonCatItem;
                            item.SupplierID = string.IsNullOrWhiteSpace(item.SupplierID) ? "" : item.SupplierID;
                        }
                        item.IsExpanded = false;
                    }
                    if (itemLookuplIst != null && itemLookuplIst.Count > 0)
                        await GetItemDetails(itemLookuplIst);
                    foreach (var item in CurrentOrderDetails.LineItemBOs)
                    {
                        item.FormAvailable = true;
                        // Both cart-content flags are only ever set to true in this method, never
                        // cleared.
                        if (item.SupplierID == "W000000091")
                        {
                            CartItemsContains_Lowes = true;
                        }
                        if (item.IsRefrigerant == true)
                        {
                            CartItemsContains_Refrigerant = true;
                        }
                        CheckForSameSupplierAndSupplierID(item);
                        if (!string.IsNullOrWhiteSpace(item.RcmdSupplier))
                        {
                            item.RcmdSupplier = item.RcmdSupplier.Replace("'", "");
                        }

                        // A line counts as a form item when it has an image or attached file with
                        // a file name and an ID that does not start with "noncat". The image path
                        // is checked first; file paths are checked only when there is no image
                        // path.
                        if (item.ItemImagePath != null)
                        {
                            if (!string.IsNullOrWhiteSpace(System.IO.Path.GetFileName(item?.ItemImagePath)) && !String.IsNullOrEmpty(item.ItemID) && !string.IsNullOrWhiteSpace(item.ItemID) &&
                             !item.ItemID.ToLower().StartsWith("noncat"))
                                OrderHasFormItem = true;
                        }
                        else if (item.FilePath != null)
                        {
                            // FilePath is a collection. Its entries are joined with "|" first, so
                            // the file-name check sees only the text after the last directory
                            // separator in the joined string.
                            if (!string.IsNullOrWhiteSpace(System.IO.Path.GetFileName(string.Join("|", item?.FilePath))) && !String.IsNullOrEmpty(item.ItemID) && !string.IsNullOrWhiteSpace(item.ItemID) &&
                            !item.ItemID.ToLower().StartsWith("noncat"))
                                OrderHasFormItem = true;
                        }
                        if (!string.IsNullOrWhiteSpace(item.AttributeName) && item.AttributeName.ToLower().Contains("form"))
                        {
                            OrderHasFormItem = true;
                            item.IsFavIconVisible = false;
                        }
                        // A catalog line that needs a form attribute, has no files attached and is
                        // available from the catalog is marked as lacking its form; the final pass
                        // hides its favourite icon.
                        if (item.ItemType == LineItemType.CatalogItem && !string.IsNullOrWhiteSpace(item.FormAttribute) && (item.FilePath?.Count ?? 0) == 0 && item.IsAvailFromCatalog)
                        {
                            item.FormAvailable = false;
                        }

                        // Because && binds tighter than ||, this is two alternatives: the
                        // form-missing case above, or a catalog line with a form attribute whose
                        // attribute name contains "form".
                        if (item.ItemType == LineItemType.CatalogItem && !string.IsNullOrWhiteSpace(item.FormAttribute) && (item.FilePath?.Count ?? 0) == 0 && item.IsAvailFromCatalog || item.ItemType == LineItemType.CatalogItem && !string.IsNullOrWhiteSpace(item.FormAttribute) && item.AttributeName?.ToLower().Contains("form") == true)
                        {
                            item.IsFavIconVisible = false;
                        }
                        item.QuantPickerEnabled = item.ItemType == LineItemType.NonCatItem || String.IsNullOrEmpty(item.ItemID) || string.IsNullOrWhiteSpace(item.ItemID) || item.ItemID.ToLower().Contains("noncat");

                        // After this block the quantity picker is disabled only when the attribute
                        // value names a charger or battery and also contains "form"; every other
                        // path sets it enabled.
                        if (!string.IsNullOrWhiteSpace(item.AttributeValue))
                        {
                            if (item.AttributeValue.ToLower().Contains("charger") || item.AttributeValue.ToLower().Contains("battery"))
                            {
                                if (item.AttributeValue.ToLower().Contains("form"))
                                {
                                    item.QuantPickerEnabled = false;
                                }
                                else
                                {
                                    item.QuantPickerEnabled = true;
                                }
                            }
                            else
                            {
                                item.QuantPickerEnabled = true;
                            }
                        }
                        else
                        {
                            item.QuantPickerEnabled = true;
                        }

                        // Caps the quantity of catalog charger or battery form lines at 2; for
                        // example a QTY of 5 becomes 2, while 1 or 2 stay as they are.
                        if (item.QTY > 2 && !string.IsNullOrWhiteSpace(item.ItemID) && !string.IsNullOrWhiteSpace(item.ItemID) &&
                          !item.ItemID.ToLower().Contains("noncatalog") && item.ItemType == LineItemType.CatalogItem && !string.IsNullOrWhiteSpace(item.AttributeValue))
                        {
                            if (item.AttributeValue.ToLower().Contains("charger") || item.AttributeValue.ToLower().Contains("battery"))
                            {
                                if (item.AttributeValue.ToLower().Contains("form"))
                                {
                                    item.QTY = 2;
                                }
                            }
                        }
                        item.ISA_INTFC_LN = orderLineIndex++;
                        item.Location2 = " ";
                        // A blank supplier name is filled from the pickup vendor whose VendorId
                        // equals the line's supplier ID, or set to "" when none matches. This
                        // leaves Supplier non-null for the ToLower call further down.
                        item.Supplier = string.IsNullOrWhiteSpace(item.Supplier) ? (pickupvendorlist.Where(pickup => pickup.VendorId == item.SupplierID).Count() > 0 ? pickupvendorlist.Where(pickup => pickup.VendorId == item.SupplierID).
                            FirstOrDefault().VendorName : "") : item.Supplier;
                        // Warehouse lines are recognised by that supplier ID or by one of the
                        // listed supplier names, compared case-insensitively; their current item
                        // IDs go into the stock request.
                        if ((!string.IsNullOrWhiteSpace(item.SupplierID) && item.SupplierID.ToLower()=="w999999999") || (!string.IsNullOrWhiteSpace(item.Supplier) && (item.Supplier.ToLower() == "cbreinv" || item.Supplier.ToLower() == "inventory" || item.Supplier.ToLower() == "central warehouse")))
                        {
                            warehouseAvailBO.supplier_part_number.Add(item.ItemID);
                        }
                        // Favourite state is looked up by manufacturer name, manufacturer part
                        // number, supplier ID and item ID together.
                        item.FavIcon = App.Database.IsFavItem(item.MfgName, item.MfgPartNo, item.SupplierID, item.ItemID) ? "filled_heart" : "empty_heart";

                        // A non-catalog line gets the ID "NONCAT-" plus its line number, such as
                        // "NONCAT-3" for the third line. The new ID still contains "noncat" when
                        // lowered, so later checks and the next load still treat it as
                        // non-catalog.
                        if (string.IsNullOrWhiteSpace(item.ItemID) || item.ItemID.ToLower().Contains("noncat"))
                        {
                            if (!string.IsNullOrWhiteSpace(item.SupplierPartNum))
                            {
                                item.NonCatSupplierPartNum = item.SupplierPartNum;
                                item.IsNonCatSupplierPartNumAvailable = true;
                            }
                            item.ItemID = "NONCAT-" + item.ISA_INTFC_LN.ToString();
                            isNonCat = true;
                        }
                        // A line is a punchout if already flagged, or if it is non-catalog, has a
                        // unit or base price above zero, and is not flagged as sourced
                        // non-catalog. ContainsPunchoutItems is only ever set to true here.
                        if (item.IsPunchout || ((item.UnitPrice > 0 || item.ITEM_BASE_PRICE > 0) && (string.IsNullOrWhiteSpace(item.ItemID) || item.ItemID.ToLower().Contains("noncat")) && (!item.IsSrcNonCatalog)))
                        {
                            ContainsPunchoutItems = true;
                            item.IsPunchout = true;
                        }
                        if (!string.IsNullOrWhiteSpace(item.EmployeeName) && !string.IsNullOrWhiteSpace(item.EmployeeID))
                        {
                            item.EmployeeName = string.Empty;
                            item.EmployeeID = string.Empty;
                        }

                        // For non-catalog form lines, the non-catalog section is shown unless the
                        // line is a punchout.
                        if (item.ItemType == LineItemType.NonCatItem && item.IsNonCatForm)
                            item.NonCatlogVisiblity = !item.IsPunchout;
                        // noncatCount counts non-catalog lines that are not punchouts; this method
                        // only increments it, and the header due date is shown only when it is
                        // above zero.
                        if (item.ItemType == LineItemType.NonCatItem && !item.IsPunchout)
                        {
                            item.DueDateVisibliy = true;
                            noncatCount = noncatCount + 1;
                        }
                        // The due date ends up visible on non-catalog lines and hidden on all
                        // others.
                        item.DueDateVisibliy = true;
                        if (item.ItemType != LineItemType.NonCatItem)
                        {
                            item.DueDateVisibliy = false;
                            // Catalog lines keep an existing due date, or get today's UTC date
                            // plus counter days as MM/dd/yyyy.
                            item.DueDate = !string.IsNullOrWhiteSpace(item.DueDate) ? item.DueDate : DateTime.UtcNow.AddDays(counter).Date.ToString("MM/dd/yyyy");
                        }
                        if (string.IsNullOrWhiteSpace(item.ImageURL))
                        {
                            item.ImageURL = "zenrilin_default";
                        }
                        if (item.Supplier.ToLower().Contains("quavarix"))
                            QuavarixAPIInputItems.quavarixItems.Add(new QuavarixItems() { QuavarixItemID = item.SupplierPartNum?.Trim(), QuavarixQuantity = item.QTY.ToString() });
                        // Resets a quantity that is not a multiple of the minimum order quantity
                        // to that minimum: with a minimum of 4, a QTY of 6 becomes 4 and 8 stays
                        // 8. The zero check keeps the modulo from running with a zero divisor.
                        if (item.min_order_qty != 0 && item.QTY % item.min_order_qty != 0)
                        {
                            item.QTY = item.min_order_qty;
                        }
                    }

                    // The sort keeps the original order of lines within each supplier, and blank
                    // supplier IDs come first. The collection is replaced with a new
                    // ObservableCollection instead of being reordered in place.
                    CurrentOrderDetails.LineItemBOs = new ObservableCollection<OrderLineItemBO>(CurrentOrderDetails.LineItemBOs.OrderBy(x => x.SupplierID).ToList());
                    // SupplierCount counts distinct supplier IDs, with the blank ID as one group
                    // of its own.
                    var Suppliers = CurrentOrderDetails.LineItemBOs.GroupBy(x => x.SupplierID).ToList();
                    SupplierCount = Suppliers.Count().ToString();
                    // Marks the first line of each supplier group as the visible group header.
                    // Groups are visited in sorted order, so a blank-key pass comes first. It
                    // labels every non-catalog line "Non-Catalog (n)" with the blank group's size,
                    // and a named group's later pass relabels its own lines. Example: two blank-ID
                    // lines and three from one supplier give "Non-Catalog (2)" and "Name (3)".
                    foreach (var item in Suppliers)
                    {
                        if (!string.IsNullOrWhiteSpace(item.Key))
                        {
                            CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == item.Key).FirstOrDefault().IsSupplierVisible = true;
                        }
                        else
                        {
                            CurrentOrderDetails.LineItemBOs.Where(x => string.IsNullOrWhiteSpace(x.SupplierID)).FirstOrDefault().IsSupplierVisible = true;
                        }
                        CurrentOrderDetails.LineItemBOs.ForEach(x =>
                        {
                            if (!string.IsNullOrWhiteSpace(item.Key))
                            {
                                if (x.SupplierID == item.Key)
                                {
                                    x.SupplierCount = item.Count();
                                    x.ExpanderName = x.Supplier + " (" + x.SupplierCount + ")";
                                }
                            }
                            if (string.IsNullOrWhiteSpace(item.Key) && (x.ItemType == LineItemType.NonCatItem))
                            {
                                x.SupplierCount = item.Count();
                                x.ExpanderName = "Non-Catalog" + " (" + x.SupplierCount + ")";
                            }
                        });
                    }

                    // Persists the synthetic NONCAT IDs and the other line changes only when at
                    // least one line was renamed.
                    if (isNonCat)
                    {
                        App.Database.UpdateLineItem(CurrentOrderDetails.LineItemBOs);
                    }

                    // The header is read again here. A blank work order leaves the field editable
                    // with no history button. A present one locks the field, becomes the order
                    // title, and shows history only when saved work-order part rows exist.
                    OrderDetailsTable orderTable = App.Database.GetOrderHeader();
                    string workOrder = string.Empty;
                    CurrentOrderDetails.OrderTitle = "";
                    if (orderTable != null && !string.IsNullOrWhiteSpace(orderTable.WorkOrder))
                        workOrder = orderTable.WorkOrder;
                    if (string.IsNullOrWhiteSpace(workOrder))
                    {
                        CurrentOrderDetails.WorkOrder = string.Empty;
                        IsWorkOrderReadOnly = false;
                        ShowHistoryBTnVisible = false;
                    }
                    else
                    {
                        var wopartstable = App.Database.GetWOParts();
                        if (wopartstable != null && wopartstable.Count > 0)
                        {
                            ShowHistoryBTnVisible = true;
                        }
                        else
                        {
                            ShowHistoryBTnVisible = false;
                        }
                        IsWorkOrderReadOnly = true;
                        CurrentOrderDetails.WorkOrder = workOrder;
                        CurrentOrderDetails.OrderTitle = workOrder;
                    }
                    EmployeeIDListVisible = false;
                    NoRecordsError = false;
                    NoItemsMsg = false;
                    // The order-level due date uses the same five-weekday offset as the catalog
                    // lines.
                    CurrentOrderDetails.DueDate = DateTime.UtcNow.AddDays(counter).Date.ToString("MM/dd/yyyy");
                    if (noncatCount == 0) { CurrentOrderDetails.DueDateVisibilty = false; } else { CurrentOrderDetails.DueDateVisibilty = true; }
                    Xamarin.Forms.Application.Current.Properties["IsLowes"] = false;
                    // A stored trade is appended to the title after " - ". With work order "WO1"
                    // and trade "HVAC" the title is "WO1 - HVAC", and with no work order it is " -
                    // HVAC". Without a trade, Trade becomes a single space.
                    var userDictionaryTable = App.Database.GetUserDictionary("Trade");
                    if (userDictionaryTable != null && !String.IsNullOrWhiteSpace(userDictionaryTable.Value))
                    {
                        CurrentOrderDetails.OrderTitle = CurrentOrderDetails.OrderTitle + " - " + userDictionaryTable.Value;
                    }
                    if (userDictionaryTable != null && !String.IsNullOrWhiteSpace(userDictionaryTable.Value))
                        CurrentOrderDetails.Trade = userDictionaryTable.Value;
                    else
                        CurrentOrderDetails.Trade = " ";
                    // Machine number comes from the asset details first, then from the order
                    // header, where the dropdown flag is also set; otherwise it is "".
                    var AssetDescriptionTable = App.Database.GetAssetDetails();
                    if (AssetDescriptionTable != null && !String.IsNullOrWhiteSpace(AssetDescriptionTable.AssetID))
                    {
                        CurrentOrderDetails.MachineNo = AssetDescriptionTable.AssetID;
                    }
                    else if (orderTable != null && !(string.IsNullOrWhiteSpace(orderTable.MachineNo)))
                    {
                        CurrentOrderDetails.MachineNo = orderTable.MachineNo;
                        IsMachineNoDropdown = true;
                    }
                    else
                    {
                        CurrentOrderDetails.MachineNo = "";
                    }

                    // The delivery option is evaluated after the pickup options are set and shows
                    // only when the hall is not visible and the lines have different suppliers.
                    await SetPickUpOptions(true);
                    IsDeliveryOptionVisible = (!IsHallVisible && SupplierNotSame) ? true : false;
                    var iterateLineItemBO = IterateLineItemBO();
                    // The reworked list replaces the cart lines only when it is non-empty.
                    CurrentOrderDetails.LineItemBOs = iterateLineItemBO.Count > 0 ? iterateLineItemBO : CurrentOrderDetails.LineItemBOs;
                    // Totals and recommended items are computed last, after the line list has its
                    // final order and contents.
                    UpdateLineTotals();
                    await PopulateRecommendedItems();
                }
                else
                {
                    NoRecordsError = true;
                    NoItemsMsg = true;
                }
                ShipToListVisible = false;
                IsDeliveryOptionShipToListVisible = false;
                // The header is read a third time; the ship-to list is bound only when there is a
                // work order, otherwise ship-to is disabled.
                var orderdetail = App.Database.GetOrderHeader();
                if (string.IsNullOrWhiteSpace(orderdetail?.WorkOrder))
                {
                    IsShiptoEnabled = false;
                }
                else
                {
                    BindShipto();
                }
                var home_store = App.Database.GetUserDictionary("HomeStore");
                // The request's ship-to ID is the stored home store, or "" when none is stored.
                if (home_store == null || String.IsNullOrEmpty(home_store?.Value) || String.IsNullOrWhiteSpace(home_store?.Value))
                {
                    warehouseAvailBO.shipto_id = "";
                }
                else
                {
                    warehouseAvailBO.shipto_id = home_store.Value;
                }

                // The warehouse service is called only when at least one line qualified. The
                // company warehouse's lines come first, so a stock row goes to the warehouse line
                // of its item ID rather than to another supplier's line of the same item.
                if (warehouseAvailBO.supplier_part_number.Count > 0)
                {
                    await CallWarehouseAPI(warehouseAvailBO, CurrentOrderDetails.LineItemBOs.OrderBy(x => x.SupplierID?.ToLower() != "w999999999").ToList(),false);
                }

                InfoIconColor = "Gray";
                // Last pass over every line: it sets favourite-icon visibility from non-catalog,
                // attached-file, core-charge and form checks, then hides the icon where a form is
                // missing.
                CurrentOrderDetails?.LineItemBOs?.ForEach(x =>
                {
                    if (string.IsNullOrWhiteSpace(x.ItemID) || x.ItemID.ToLower().Contains("noncat") || x.FilePath?.Count > 0 || x.IsCoreCharge || (!string.IsNullOrWhiteSpace(x.AttributeName) && x.AttributeName.ToLower().Contains("form")))
                    {
                        x.IsFavIconVisible = false;

                    }
                    else
                    {
                        x.IsFavIconVisible = true;
                    }
                    // A blank attribute name becomes a single space so the ToLower call below has
                    // a non-null string; ItemID is non-null here because blank IDs were replaced
                    // in the main loop.
                    if(string.IsNullOrWhiteSpace(x.AttributeName))
                        x.AttributeName = " ";
                    if (!x.FormAvailable)
                    {
                        x.IsFavIconVisible = false;
                    }

                    // For catalog lines that are not forms or core charges, catalog availability
                    // decides the picker, the unavailable flag and the favourite icon. This block
                    // runs last, so its values replace the ones set above for these lines.
                    if (!x.AttributeName.ToLower().Contains("form") && !x.ItemID.ToLower().Contains("noncat") && !x.IsCoreCharge)
                    {
                        if (!x.IsAvailFromCatalog)
                        {
                            x.QuantPickerEnabled = false;
                            x.IsUnavailableItem = true;
                            x.IsFavIconVisible = false;
                        }
                        else
                        {
                            x.IsUnavailableItem = false;
                            x.QuantPickerEnabled = true;
                            x.IsFavIconVisible = true;
                        }
                    }
                });
                // While a location calculation is running, the progress bar stays shown when this
                // method returns.
                if (!IsCalculatingLocation)
                {
                    await progressBar.HideProgressBar();
                }
                warehouseAvailBO = null;
            }
            catch (Exception ex)
            {
                // Hides the bar even if a location calculation is running, then logs the
                // exception; the method returns normally.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            // Cleared after the try/catch, so the page-load flag is reset whether the load
            // succeeded or failed.
            SCScreen.IsPageload = false;
            Console.WriteLine("----------------" + stopwatch.Elapsed.TotalSeconds);
        }
    }
}
