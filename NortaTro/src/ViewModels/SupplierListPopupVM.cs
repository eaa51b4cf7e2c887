/*
 * Loads the suppliers that offer one searched item and lets the user adjust quantities, add a
 * supplier's item to the cart and toggle favorites from a popup. The constructor stores the search
 * request, wires the commands and starts PageLoadAPI without awaiting it. PageLoadAPI calls the
 * search page-load API, turns each row of the returned SearchItemTable into a SearchListBO
 * carrying its own commands, and publishes the filtered result through SupplierList. Those per-row
 * commands route back into AddQtyTapped, ReduceQtyTapped, AddtoCartTapped and AddFavTapped, which
 * change the tapped SearchListBO in place. One shared ProgressBarView is shown and hidden by every
 * async path.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GARDETRA.Jalvavia.API.constants;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// SupplierList, LongDesc, IsFav and SetProperty are not declared here and come from
    /// SupplierListPopupModel; this view model fills those members from the API response.
    /// </summary>
    public class SupplierListPopupVM : SupplierListPopupModel
    {
        /// <summary>
        /// The search request passed to the constructor. It is sent to the page-load API as the
        /// request body. Its Quantity, ImageUrl, IsPickupSupplier, SupplierID and ItemID values
        /// also shape the rows built from the response.
        /// </summary>
        public SearchBO PageLoadBO { get; set; }
        public CatItemDetailsBO CatItemDetailsObj { get; set; }
        ItemDetailsResponseBO ResponseObj;
        /// <summary>
        /// Raised with "success" when the add-favorite screen opened by AddFavTapped reports a
        /// save.
        /// </summary>
        public EventHandler<string> AddEvent;
        private bool _issupplierlistvisile;
        /// <summary>
        /// Stays false until PageLoadAPI has built a non-empty list, so the list is only shown once
        /// it holds data.
        /// </summary>
        public bool IsSupplierListVisile { get { return _issupplierlistvisile; } set { SetProperty(ref _issupplierlistvisile, value); } }
        public ICommand AddQuantity { get; set; }
        public ICommand ReduceQuantity { get; set; }
        public ICommand AddtoCartCmd { get; set; }
        public UserProfileTable userdetails { get; set; }
        /// <summary>
        /// Base path that PageLoadAPI puts in front of relative thumbnail file names.
        /// </summary>
        private string itemimgurl = "https://catalog.example/catalogImages/DETAIL_PAGE/";
        /// <summary>
        /// The isfav flag is stored in IsFav and copied into every row's Fromfav.
        /// </summary>
        public SupplierListPopupVM(SearchBO catItemDetailsBO, bool isfav)
        {
            try
            {
                SupplierList = new ObservableCollection<SearchListBO>();
                AddQuantity = new Command<SearchListBO>(AddQtyTapped);
                ReduceQuantity = new Command<SearchListBO>(ReduceQtyTapped);
                AddtoCartCmd = new Command<SearchListBO>(AddtoCartTapped);
                PageLoadBO = catItemDetailsBO;
                LongDesc = string.Empty;
                // The user details must be loaded before PageLoadAPI runs, because the row mapping
                // reads userdetails.UserType for every row.
                userdetails = App.Database.GetCurrentUserDetails();
                IsFav = isfav;
                IsSupplierListVisile = false;
                // PageLoadAPI is async void, so the constructor returns while the request is still
                // running. The list fills in later, and errors in the load are handled inside that
                // method, not here.
                PageLoadAPI();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }
        #region "Events"

        /// <summary>
        /// Entry point for the cart command. Quantities that are not a whole multiple of the
        /// minimum order quantity are rejected with an alert before AddItems runs. For example,
        /// with min_order_qty 6, a quantity of 12 passes and 8 shows the alert.
        /// </summary>
        public void AddtoCartTapped(SearchListBO SearchListObj)
        {
            try
            {
                // Truck-stock rows, flagged by a "t" in the third ^-separated part of actual_qty,
                // cannot be added from here.
                if (SearchListObj.IsTruckStock)
                {
                    return;
                }
                // With min_order_qty 0, the double remainder is NaN, the comparison is false, and
                // the alert is shown instead of adding.
                if (SearchListObj.Quantity % SearchListObj.min_order_qty == 0)
                {
                    AddItems(SearchListObj);
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(string.Format("Quantity should be sequence of {0}. Please adjust quantity", SearchListObj.min_order_qty));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }

        /// <summary>
        /// Shared by AddItems, PageLoadAPI and AddFavTapped, so a hide in one method also hides a
        /// bar shown by another.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Checks the requested quantity against the available quantity and any cart line already
        /// present for this item. It then hands the item to FormsValidationHelper or shows a
        /// maximum-quantity alert.
        /// </summary>
        public async void AddItems(SearchListBO SearchListObj)
        {
            try
            {
                await progressBar.HideProgressBar();
                if (SearchListObj.SupplierId != "W999999999" || (SearchListObj.SupplierId == "W999999999" && SearchListObj.Quantity <= Convert.ToDouble(SearchListObj.ActualQty)))
                {
                    var res = App.Database.GetCurrentCartOrder();
                    OrderLineItemsTable OrderlinetableItemExists = null;
                    // The stored cart is only searched when the current cart order already has
                    // line items. Otherwise OrderlinetableItemExists stays null and the item is
                    // treated as new.
                    if (res != null && res.LineItemBOs != null && res.LineItemBOs.Count > 0)
                    {
                        // An existing cart line is matched by supplier id, manufacturer part
                        // number, manufacturer name and supplier part number together.
                        OrderlinetableItemExists = App.Database.GetItem(new OrderLineItemsTable() { SupplierID = SearchListObj.SupplierId, MfgPartNo = SearchListObj.MFGPartNumber, MfgName = SearchListObj.Manufacturer, SupplierPartNum = SearchListObj.SupplierPartNumber }, true);
                    }
                    // A blank or non-numeric ActualQty leaves parsedqty at 0. The blank case is
                    // let through by the condition below, so it never compares against that 0.
                    double.TryParse(string.IsNullOrWhiteSpace(SearchListObj.ActualQty) ? "" : SearchListObj.ActualQty, out double parsedqty);
                    // The item goes forward when it has no cart line yet, when it has no quantity
                    // cap, or when the cart total stays within the cap. Example: 3 already in the
                    // cart plus 2 requested, with ActualQty "4", gives 5, which is over 4, so the
                    // max-quantity alert is shown instead.
                    if ((OrderlinetableItemExists != null && (string.IsNullOrWhiteSpace(SearchListObj.ActualQty) || (OrderlinetableItemExists.Quantity + SearchListObj.Quantity) <= parsedqty)) || OrderlinetableItemExists == null)
                    {
                        // The object is only constructed here. Whatever this step does with the
                        // item happens inside the FormsValidationHelper constructor, which
                        // receives the row and true.
                        FormsValidationHelper obj = new FormsValidationHelper(SearchListObj, true);
                    }
                    else
                    {
                        await progressBar.HideProgressBar();
                        await Task.Delay(500);
                        // Charger or battery items whose attribute also contains "form" get the
                        // already-in-cart message and return early. All other over-limit items
                        // fall through to the maximum-quantity alert.
                        if (SearchListObj.Attribute.ToLower().Contains("charger") || SearchListObj.Attribute.ToLower().Contains("battery"))
                        {
                            if (SearchListObj.Attribute.ToLower().Contains("form"))
                            {
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.ThisEnersysitemhasalreadybeenaddedtothecart);
                                return;
                            }
                        }
                        DependencyService.Get<IMessage>().ShortAlert($"{AppResources.MaxQty} {SearchListObj.ActualQty}");
                    }
                }
                else
                {
                    await progressBar.HideProgressBar();
                    await Task.Delay(500);
                    DependencyService.Get<IMessage>().ShortAlert($"{AppResources.MaxQty} {SearchListObj.ActualQty}");
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }
        /// <summary>
        /// Raises the quantity to the next multiple of min_order_qty. Examples with min 6: 4
        /// becomes 6, 6 becomes 12, and 8 becomes 6 × Ceiling(8/6) = 12.
        /// </summary>
        public void AddQtyTapped(SearchListBO SearchListObj)
        {
            try
            {
                if (SearchListObj.Quantity < SearchListObj.min_order_qty)
                {
                    SearchListObj.Quantity = SearchListObj.min_order_qty;
                }
                else
                {
                    double newqty;
                    if (SearchListObj.Quantity % SearchListObj.min_order_qty == 0)
                    {
                        newqty = SearchListObj.Quantity + SearchListObj.min_order_qty;
                    }
                    else
                    {
                        newqty = SearchListObj.min_order_qty * Math.Ceiling(SearchListObj.Quantity / SearchListObj.min_order_qty);
                    }
                    // Caps the quantity at five characters of text. With min 6, 99996 is still
                    // accepted, but the step to 100002 is dropped and the quantity stays where it
                    // was.
                    if (newqty.ToString().Length <= 5)
                    {
                        double.TryParse(SearchListObj.package_qty, out double Packageqty);
                        SearchListObj.Quantity = newqty;
                    }
                }

                // Marks the row when its quantity is not a whole multiple of the minimum, for
                // example after a value was typed in directly.
                SearchListObj.ShowQtyErrorMsg = !(SearchListObj.Quantity % SearchListObj.min_order_qty == 0);

            }
            catch (Exception exception)
            {
                ExceptionHandling.writeExceptionData(exception.ToString(),false);
            }
        }
        /// <summary>
        /// Lowers the quantity to the previous multiple of min_order_qty and never goes below the
        /// minimum. Examples with min 6: 12 becomes 6, 6 stays 6 because 6 − 6 = 0 is under the
        /// minimum, 8 becomes 6 × Floor(8/6) = 6, and 4 is raised to 6.
        /// </summary>
        public void ReduceQtyTapped(SearchListBO SearchListObj)
        {
            try
            {
                double.TryParse(SearchListObj.package_qty, out double Packageqty);

                if (SearchListObj.Quantity < SearchListObj.min_order_qty)
                {
                    SearchListObj.Quantity = SearchListObj.min_order_qty;
                }
                else if (SearchListObj.Quantity % SearchListObj.min_order_qty == 0)
                {
                    if ((SearchListObj.Quantity - SearchListObj.min_order_qty) >= SearchListObj.min_order_qty && SearchListObj.Quantity > 0)
                    {
                        SearchListObj.Quantity -= SearchListObj.min_order_qty;
                    }

                }
                else
                {
                    // Both branches compute the same floor-to-multiple value, so package_qty does
                    // not affect the result.
                    if (Packageqty <= 0)
                    {
                        SearchListObj.Quantity = (SearchListObj.min_order_qty * Math.Floor(SearchListObj.Quantity / SearchListObj.min_order_qty));
                    }
                    else
                    {
                        SearchListObj.Quantity = (SearchListObj.min_order_qty * Math.Floor(SearchListObj.Quantity / SearchListObj.min_order_qty));
                    }
                }

                SearchListObj.ShowQtyErrorMsg = !(SearchListObj.Quantity % SearchListObj.min_order_qty == 0);

            }
            catch (Exception exception)
            {
                ExceptionHandling.writeExceptionData(exception.ToString(),false);
            }
        }
        public void HeaderTapped()
        {
        }
        #endregion
        #region "Functions"
        /// <summary>
        /// Returns "-" for null, empty or whitespace values, and otherwise the value's text.
        /// </summary>
        public string CheckNullString(object value)
        {
            if (string.IsNullOrWhiteSpace(value?.ToString()))
            {
                return "-";
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Fetches the supplier rows for PageLoadBO and either fills SupplierList or alerts and
        /// pops the page. It pops when inventory is zero, when no supplier meets the quantity, when
        /// the list is empty, or when the call fails. An expired token wipes the user records and
        /// goes to the login screen instead.
        /// </summary>
        public async void PageLoadAPI()
        {
            try
            {
                await progressBar.ShowProgressBar();
                var IsInvQtyZero = false;
                var IsEnteredGreaterQTY = false;
                DataTable dtTable = new DataTable();
                DataTable updatesession = new DataTable();
                // The helper returns one of three fixed error strings on failure. Those are tested
                // for first, and any other text is treated as a JSON payload.
                var APIresponse = await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.Searchpage_Page_Load, PageLoadBO, APIType.GARDETRASecure, true);
                await progressBar.ShowProgressBar();
                if (APIresponse != "Server Error" && APIresponse != "Internet Error" && APIresponse != "Error")
                {
                    if (APIresponse.Contains("error_description"))
                    {
                        await progressBar.HideProgressBar();
                        var json = JsonConvert.DeserializeObject<JObject>(APIresponse);
                        await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(json["error_description"]), AppResources.Ok);
                    }
                    // On an expired token, the local user records are wiped and navigation jumps
                    // to the login route. The method returns there, so no table parsing happens.
                    if (APIresponse.Contains("Token Expired"))
                    {
                        await progressBar.HideProgressBar();
                        App.Database.WipeUserRecords(true, true, false, true);
                        await Shell.Current.GoToAsync("//LoginScreen");
                        return;
                    }
                    else
                    {
                        // The response is deserialized once and its text deserialized again. This
                        // unwraps one level of JSON encoding before the DataSet converter reads
                        // the table JSON.
                        var json = JsonConvert.DeserializeObject<DataSet>(JsonConvert.DeserializeObject(APIresponse).ToString());
                        if (json.Tables.Contains("SearchItemTable"))
                        {
                            dtTable = json.Tables["SearchItemTable"];
                        }
                        // Only the first Update_Session row is read. IsEnteredGreaterQTY is only
                        // consulted when IsInvQtyZero is absent or null, so a present IsInvQtyZero
                        // column decides on its own.
                        if (json.Tables.Contains("Update_Session"))
                        {
                            updatesession = json.Tables["Update_Session"];
                            if (updatesession != null && updatesession.Rows.Count > 0)
                            {
                                var sessionRow = updatesession.Rows[0];
                                if ((updatesession.Columns.Contains("IsInvQtyZero") && !Convert.IsDBNull(sessionRow["IsInvQtyZero"])))
                                {
                                    // Compares case-insensitively with "true", so "True" and
                                    // "TRUE" both set the flag and any other text clears it.
                                    IsInvQtyZero = sessionRow["IsInvQtyZero"].ToString().ToLower() == "true" ? true : false;
                                }
                                else if ((updatesession.Columns.Contains("IsEnteredGreaterQTY") && !Convert.IsDBNull(sessionRow["IsEnteredGreaterQTY"])))
                                {
                                    IsEnteredGreaterQTY = sessionRow["IsEnteredGreaterQTY"].ToString().ToLower() == "true" ? true : false;
                                }
                            }
                        }
                        if (IsInvQtyZero)
                        {
                            DependencyService.Get<IMessage>().ShortAlert("No Item Quantity Available");
                            await Task.Delay(500);
                            await Shell.Current.Navigation.PopAsync();
                        }
                        else if (IsEnteredGreaterQTY)
                        {
                            DependencyService.Get<IMessage>().LongAlert("No Suppliers available for the Entered Quantity");
                            await Task.Delay(500);
                            await Shell.Current.Navigation.PopAsync();
                        }
                        else
                        {
                            // The list is rebuilt from scratch on every load, so rows from an
                            // earlier response never remain.
                            SupplierList = new ObservableCollection<SearchListBO>();
                            dtTable.AsEnumerable().ForEach(drow =>
                            {
                                string[] CustomcolData = { "", "" };
                                var IsTruckStock = false;
                                var IsCribsupplier = false;
                                var IsPickupTruckStock = false;
                                IsTruckStock = false;
                                IsPickupTruckStock = false;
                                CustomcolData = null;
                                if (!Convert.IsDBNull(drow["actual_qty"]) && !string.IsNullOrWhiteSpace(drow["actual_qty"].ToString()))
                                {
                                    // actual_qty holds up to three ^-separated parts: quantity on
                                    // hand, item location, and a flag where "t" means truck stock
                                    // and "c" means crib. For example, "12^B4^t" gives quantity on
                                    // hand 12, location B4 and IsTruckStock true.
                                    var split = drow["actual_qty"].ToString().Split('^');
                                    CustomcolData = split;
                                    if (split.Count() > 0)
                                    {
                                        // Part zero is written back into the row's CustomColQOH
                                        // column. This must happen before the SearchListBO is
                                        // built, because QuantityonHand and IsInfo read that
                                        // column.
                                        drow["CustomColQOH"] = split[0];
                                        IsTruckStock = split.Count() > 2 && split[2].ToLower() == "t" ? true : false;
                                        IsCribsupplier = split.Count() > 2 && split[2].ToLower() == "c" ? true : false;
                                    }
                                }
                                IsPickupTruckStock = false;
                                if (!Convert.IsDBNull(drow["vendor_id"]))
                                {
                                    // Rows from vendor "W999999999" are treated as pickup truck
                                    // stock. That drives WarehouseLogoVisible and the add-to-cart
                                    // rule below, and it matches the quantity cap in AddItems.
                                    IsPickupTruckStock = drow["vendor_id"].ToString() == "W999999999" ? true : false;
                                }
                                // Each row becomes one SearchListBO that carries its own command
                                // instances bound to this view model. Text columns containing a
                                // literal \N are shown as "None", and "+" characters are removed
                                // from descriptions.
                                SupplierList.Add(new SearchListBO
                                {
                                    ImgUrl =
                                    drow["ThumbnailImagefile"].ToString().Trim() == "" ? "zenrilin_default" :
                                    !drow["ThumbnailImagefile"].ToString().Contains("http") ?
                                    Uri.IsWellFormedUriString(itemimgurl + drow["ThumbnailImagefile"].ToString().Replace("\\", "/"), UriKind.Absolute) ?
                                    $"{itemimgurl}{drow["ThumbnailImagefile"].ToString().Replace("\\", "/")}" : $"zenrilin_default" :
                                    !drow["ThumbnailImagefile"].ToString().Contains("?") ?
                                    drow["ThumbnailImagefile"].ToString() :
                                    drow["ThumbnailImagefile"].ToString().Substring(0, drow["ThumbnailImagefile"].ToString().IndexOf("?")),

                                    VendorLogo = "https://catalog.example/Images/SupplierLogo/" + drow["vendor_id"] + ".png",
                                    SupplierId = Convert.ToString(drow["vendor_id"]),
                                    BasePrice = drow["ItemPrice"] == null ? 0 : !double.TryParse(drow["ItemPrice"].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out double res) ? 0 : double.Parse(drow["ItemPrice"].ToString(), CultureInfo.InvariantCulture.NumberFormat),
                                    VendorLogoVisible = userdetails.UserType.Contains("GARDETRA") && drow["CatlgOrNotCatlg"].ToString() != "NA" ? true : false,
                                    AddToCartBtnEnabled = (!IsPickupTruckStock || IsTruckStock) ? true : CustomcolData != null && CustomcolData.Count() > 1 && !string.IsNullOrWhiteSpace(CustomcolData[0]) ? Convert.ToDouble(CustomcolData[0]) > 0 : false,
                                    ItemId = drow["customerPartnumber"].ToString(),                                    
                                    WarehouseLogoVisible = IsPickupTruckStock,
                                    ItemAttributeId = drow["clientPartNumber"].ToString(),
                                    CatalogDesc = !drow["ExtndDesc"].ToString().Contains("\\N") ? drow["ExtndDesc"].ToString().Replace("+", "") : "None" ,
                                    ShortDesc = !drow["Description"].ToString().Contains(@"\N") ? drow["Description"].ToString().Replace("+", "") : "None",
                                    ExtDesc = !drow["ExtndDesc"].ToString().Contains(@"\N") ? drow["ExtndDesc"].ToString().Replace("+", "") : "None",

                                    UNSPSCCat = drow["UNSPSCCategory"].ToString(),
                                    UNSPSC= drow["UNSPSC"].ToString(),
                                    Supplier = drow["supplierName"].ToString(),
                                    min_order_qty = Convert.ToDouble(drow["min_order_qty"]),
                                    package_qty = drow["package_qty"].ToString(),
                                    Core_Charge = drow["core_charges"].ToString(),
                                    Variable_Pricing = drow["variable_pricing"].ToString(),
                                    Form = drow["form"].ToString(),
                                    Category = drow["CategoryName"].ToString(),                                    
                                    QuantityonHand = !Convert.IsDBNull(drow["CustomColQOH"]) ? Convert.ToDouble(drow["CustomColQOH"]) : 0,
                                    Quantity = !double.TryParse(PageLoadBO.Quantity, out double res2) ? 1 : Convert.ToDouble(PageLoadBO.Quantity),
                                    UOM = !Convert.IsDBNull(drow["UOM"]) ? drow["UOM"].ToString() : "-",
                                    MFGPartNumber = string.IsNullOrWhiteSpace(drow["manfPartNumber"].ToString()) ? drow["CustomColItemID"].ToString() : drow["manfPartNumber"].ToString(),
                                    Manufacturer = drow["manufacturer"].ToString(),
                                    IsFav = App.Database.IsFavItem(
                                        string.IsNullOrWhiteSpace(drow["manfPartNumber"].ToString()) ? drow["CustomColItemID"].ToString() : drow["manfPartNumber"].ToString(),
                                        drow["vendor_id"] == null ? "" : Convert.ToString(drow["vendor_id"]),
                                        (drow["manufacturer"] == null || string.IsNullOrWhiteSpace(drow["manufacturer"].ToString()) ? "" : drow["manufacturer"].ToString())),
                                    Fromfav = IsFav,
                                    Favicon = App.Database.IsFavItem(
                                        string.IsNullOrWhiteSpace(drow["manfPartNumber"].ToString()) ? drow["CustomColItemID"].ToString() : drow["manfPartNumber"].ToString(),
                                        drow["vendor_id"] == null ? "" : Convert.ToString(drow["vendor_id"]),
                                        (drow["manufacturer"] == null || string.IsNullOrWhiteSpace(drow["manufacturer"].ToString()) ? "" : drow["manufacturer"].ToString())) ? "filled_heart" : "empty_heart",
                                    IsCatDesc = true,
                                    IsClientDesc = false,
                                    IsStoreRoomItem = !Convert.IsDBNull(drow["CatlgOrNotCatlg"]) ? drow["CatlgOrNotCatlg"].ToString() == "NA" ? true : false : false,
                                    IsInfo = !Convert.IsDBNull(drow["CustomColQOH"]) && drow["CustomColQOH"].ToString() == "0" ? false : true,
                                    Attribute = drow["AttributeValue"].ToString(),
                                    AttributeName = drow["AttributeName"].ToString(),
                                    FavIconVisible = (!Convert.IsDBNull(drow["AttributeName"]) && !string.IsNullOrWhiteSpace(drow["AttributeName"].ToString())) ? !drow["AttributeName"].ToString().ToLower().Contains("form") : true,
                                    ShippingSpecs = !Convert.IsDBNull(drow["ships_within"]) ? !drow["ships_within"].ToString().Contains(@"N") ? DateTime.Now.AddDays(CalculateDays(Convert.ToString(drow["ships_within"]))).ToString("MM/dd/yyyy") : DateTime.Now.AddDays(5).ToString("MM/dd/yyyy") : "",
                                    ClientDesc = !drow["clientDesc"].ToString().Contains(@"\N") ? string.IsNullOrWhiteSpace(Convert.ToString(drow["clientDesc"])) ? "NA" : drow["clientDesc"].ToString().Replace("+", "") : "None",
                                    SAP_Article_Number = !drow["customer_part_number_woprefix"].ToString().Contains(@"\N") && !string.IsNullOrWhiteSpace(Convert.ToString(drow["customer_part_number_woprefix"])) ? drow["customer_part_number_woprefix"].ToString() : "-",
                                    AddFavCmd = new Command<SearchListBO>(AddFavTapped),
                                    AddQuantity = new Command<SearchListBO>(AddQtyTapped),
                                    ReduceQuantity = new Command<SearchListBO>(ReduceQtyTapped),
                                    AddtoCartCmd = new Command<SearchListBO>(AddtoCartTapped),
                                    SupplierPartNumber = !Convert.IsDBNull(drow["supplier_part_number"]) ? drow["supplier_part_number"].ToString() : "",
                                    ActualQty = (drow["AttributeValue"].ToString().ToLower().Contains("charger") || (drow["AttributeValue"].ToString().ToLower().Contains("battery")))
                                    ? !double.TryParse(drow["min_order_qty"].ToString(), out double Stockquantity) ? "2" : Stockquantity.ToString() : CustomcolData != null && CustomcolData.Count() > 1 ? CustomcolData[0] : "",
                                    ItemLocation = CustomcolData != null && CustomcolData.Count() > 1 ? CustomcolData[1] : "",
                                    IsTruckStock = IsTruckStock,
                                    IsCrib = IsCribsupplier,
                                    DeliversBy = !Convert.IsDBNull(drow["ships_within"]) ? !drow["ships_within"].ToString().Contains(@"N") ? DateTime.Now.AddDays(CalculateDays(Convert.ToString(drow["ships_within"]))).ToString("MM/dd/yyyy") : DateTime.Now.AddDays(5).ToString("MM/dd/yyyy") : "-",
                                    QuantPickerEnabled = (drow["AttributeValue"].ToString().ToLower().Contains("charger") || (drow["AttributeValue"].ToString().ToLower().Contains("battery"))) ? !drow["AttributeValue"].ToString().ToLower().Contains("form") : true
                                });
                            });
                            if (SupplierList == null || SupplierList.Count > 0)
                            {
                                // Rows whose supplier name is "kit vendor", in any casing, are
                                // removed before a row is chosen for expansion.
                                SupplierList = new ObservableCollection<SearchListBO>(SupplierList.Where(x => x.Supplier.ToLower() != "kit vendor"));
                                if (PageLoadBO.IsPickupSupplier)
                                {
                                    if (SupplierList.Where(x => x.SupplierId.ToLower() == PageLoadBO.SupplierID.ToLower() && x.ItemId.ToLower() == PageLoadBO.ItemID.ToLower()).Count() > 0)
                                    {
                                        SupplierList.Where(x => x.SupplierId.ToLower() == PageLoadBO.SupplierID.ToLower() && x.ItemId.ToLower() == PageLoadBO.ItemID.ToLower()).FirstOrDefault().IsExpanded = true;
                                    }
                                    else
                                    {
                                        SupplierList.FirstOrDefault().IsExpanded = true;
                                    }
                                }
                                else
                                {
                                    SupplierList.FirstOrDefault().IsExpanded = true;
                                }
                                // Rows whose own thumbnail fell back to zenrilin_default borrow the
                                // image passed in by the caller.
                                if (!string.IsNullOrWhiteSpace(PageLoadBO.ImageUrl))
                                {
                                    SupplierList.ForEach(x =>
                                    {
                                        if (x.ImgUrl == "zenrilin_default")
                                        {
                                            x.ImgUrl = PageLoadBO.ImageUrl;
                                        }
                                    });
                                }
                                // The popup's long description comes from the first remaining
                                // row's extended description.
                                LongDesc = SupplierList[0].ExtDesc;
                                IsSupplierListVisile = true;
                            }
                            else
                            {
                                // Leaves the popup when the response produced no rows.
                                DependencyService.Get<IMessage>().ShortAlert("No suppliers found");
                                await Task.Delay(500);
                                await Shell.Current.Navigation.PopAsync();
                            }
                        }
                    
                    }
                    // Reached after every parse path except the token-expired return, so the bar
                    // shown at the start is cleared.
                    await progressBar.HideProgressBar();
                }
                else
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception during the load is logged, the user is alerted and the popup is
                // popped, so a half-built list is never shown.
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                await Shell.Current.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// For a row that is not yet a favorite, opens the add-favorite screen. For a favorite row,
        /// asks for confirmation and then deletes the favorite on the server and in the local
        /// database.
        /// </summary>
        public async void AddFavTapped(SearchListBO SearchListObj)
        {
            try
            {
                if (!SearchListObj.IsFav)
                {
                    var page = new AddFavItemScreen(SearchListObj);
                    // A save on the add screen is only reported outward through AddEvent. The
                    // row's IsFav and Favicon are not changed here.
                    page.Save += (s, str) => { AddEvent.Invoke(this, "success"); };
                    await Shell.Current.Navigation.PushAsync(page);
                }
                else if (SearchListObj.IsFav)
                {
                    if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.Doyouwanttoremovethisitemfromfavorites, AppResources.Yes, AppResources.No))
                    {
                        await progressBar.ShowProgressBar();
                        var user = App.Database.GetCurrentUserDetails();
                        // Store-room rows use their own ItemId. Other rows look up the favorite's
                        // item id in the local database by manufacturer part number.
                        string ItemId = SearchListObj.IsStoreRoomItem ? SearchListObj.ItemId : App.Database.GetNonCatFavItemID(SearchListObj.MFGPartNumber);
                        DeleteFavItemIBO DeleteFavItemIBOObj = new DeleteFavItemIBO
                        {
                            Session_USERID = user.UserID,
                            Session_BUSUNIT = user.BusinessUnit,
                            Session_AGENTUSERBU = "",
                            Session_AGENTUSERID = "",
                            ItemId = ItemId,
                            MFG = SearchListObj.Manufacturer,
                            MFGpartnum = SearchListObj.MFGPartNumber,
                            SupplierId = SearchListObj.SupplierId
                        };

                        var deleteItem = JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.FavItemMaintenance, methodNames.FavItemMaintenance_DeleteFavItem, DeleteFavItemIBOObj, APIType.SDIAPI, true)).ToString();
                        // Success is judged by the deserialized response text containing "True".
                        // Only then are the local record and the row's heart icon cleared.
                        if (deleteItem.Contains("True"))
                        {
                            await progressBar.HideProgressBar();
                            App.Database.RemoveFavItem(SearchListObj.MFGPartNumber, SearchListObj.Manufacturer, SearchListObj.SupplierId, SearchListObj.ItemId);
                            SearchListObj.IsFav = false;
                            SearchListObj.Favicon = "empty_heart";
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.RemovefromFavpage);
                        }
                        else
                        {
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
            // Runs after both branches and the catch, so no path leaves the progress bar showing.
            await progressBar.HideProgressBar();
        }
        #endregion

        /// <summary>
        /// Turns a ships_within value into calendar days. Each Saturday or Sunday met while
        /// counting extends the count by one, so the number of weekdays matches the requested
        /// business days. A value that is not numeric counts as 5.
        /// </summary>
        public int CalculateDays(string num1)
        {
            var totalnumberofdays = 0;
            try
            {
                if (!double.TryParse(num1, out double result))
                {
                    result = 5;
                }
                // Zero or negative values skip the loop and are returned as they are, so "0" gives
                // 0 days.
                if (result > 0)
                {
                    // The bound grows as weekend days are found. Example: 2 days starting on a
                    // Friday meets Saturday (bound 3), then Sunday (bound 4), then Monday and
                    // Tuesday, so the result is 4.
                    for (int i = 1; i <= result; i++)
                    {
                        var tempday = DateTime.Now;
                        tempday = tempday.AddDays(i);

                        if (tempday.DayOfWeek != DayOfWeek.Saturday)
                        {
                            tempday = DateTime.Now;
                            tempday = tempday.AddDays(i);
                            if (tempday.DayOfWeek != DayOfWeek.Sunday)
                            {
                                continue;
                            }
                        }
                        result++;
                    }

                }

                // A fractional input is rounded by Convert.ToInt32 after the loop. The loop itself
                // only visits whole days up to the bound, so 2.5 checks days 1 and 2.
                totalnumberofdays = Convert.ToInt32(result);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
            return totalnumberofdays;
        }
    }
}
