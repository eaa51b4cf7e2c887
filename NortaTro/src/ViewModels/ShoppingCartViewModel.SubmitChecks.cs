/*
 * Holds the shopping cart's submit-time checks: it derives pickup and supplier flags from the cart
 * lines, opens and closes popups, clears the cart on cancel, turns attachments into base64 text
 * and validates the due date, work order, employee and ship-to fields. A submit goes from
 * SubmitOrderCommandClicked through CheckCatItemAndProceed, the Lowes, refrigerant and supplier
 * checks, CheckDueDateAndWorkOrder and RemoveNonCatalogItems, then to CheckAndPlaceOrder, which
 * may show the favourite prompt before ProccedToOrder. These steps share the FieldRequired and
 * IsValidWorkOrder flags and the "UniqueGuid" and "IsSubmittingOrder" application properties, so
 * the order of calls matters. An argument of "false" skips the prompts and most field checks, and
 * "true" also runs the server work-order check.
 */
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
using System.Windows.Input;
using System.Globalization;
using NortaTro.Dependencies;
using System.IO;
using Plugin.Fingerprint;
using Xamarin.Essentials;

namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        //Assigning pickup options visibility
        public async void AssignPickupVisibility()
        {
            try
            {
                // An empty cart leaves every flag as it was and skips SetPickUpOptions.
                if (CurrentOrderDetails.LineItemBOs.Count > 0)
                {                    
                    // The supplier flags are cleared before the loop so that results from an
                    // earlier cart cannot carry over into this one.
                    SupplierNotSame = false;
                    SupplierNameNotSame = false;
                    SupplierIDNotSame = false;
                    PickupVisible = true;

                    // The first line's supplier name and ID form the baseline that the other lines
                    // are compared against.
                    SupplierName = CurrentOrderDetails.LineItemBOs[0].Supplier;
                    SupplierID = CurrentOrderDetails.LineItemBOs[0].SupplierID;

                    foreach (var item in CurrentOrderDetails.LineItemBOs)
                    {
                        // Runs once per line, after the baseline and the flags above are set.
                        CheckForSameSupplierAndSupplierID(item);
                    }
                    if (SCScreen.AllItemsLowes)
                    {
                        IsShiptoEnabled = false;
                    }
                    else
                    {
                        // When every line is from one supplier, ship-to can be changed only while
                        // the work order is read-only; an all-Lowes cart always disables it.
                        IsShiptoEnabled = (!SupplierNotSame) && IsWorkOrderReadOnly;
                    }
                    // True when at least one line carries this fixed supplier ID;
                    // SubmitOrderCommandClicked uses it to block carts that mix those lines with
                    // other lines.
                    CartItemsContains_Lowes = CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == "W000000091").Count() > 0;
                    // On the next line, && binds tighter than ||, so a line counts as punchout
                    // when IsPunchout is set, or when it has a price, is not a source non-catalog
                    // item, and its ItemID is blank or contains "noncat".
                    CartItemsContains_Refrigerant = CurrentOrderDetails.LineItemBOs.Where(x => x.IsRefrigerant == true).Count() > 0;
                    //punchout & noncat count
                    ContainsPunchoutItems = CurrentOrderDetails.LineItemBOs.Where(x => x.IsPunchout == true || (x.UnitPrice > 0 || x.ITEM_BASE_PRICE > 0) && x.IsSrcNonCatalog == false && (string.IsNullOrWhiteSpace(x.ItemID) || x.ItemID.ToLower().Contains("noncat"))).Count() > 0;
                    // The "form" match ignores case, so an AttributeName such as "Order Form" also
                    // sets the flag.
                    OrderHasFormItem = CurrentOrderDetails.LineItemBOs.Count(x => !string.IsNullOrWhiteSpace(x.AttributeName) && x.AttributeName.ToLower().Contains("form")) > 0;
                    // Awaited only after every flag above has been set.
                    await SetPickUpOptions(false);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public async void OnDontRemoveTapped()
        {
            try
            {
                // Closes the topmost popup; a failure, such as an empty popup stack, is only
                // logged.
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData("Exception occurred while popping popup from stack: " + ex);
            }
        }

        public async void EditDescCommandClicked(object obj)
        {
            try
            {
                // The command parameter must be an OrderLineItemBO; any other type throws here and
                // the error is logged instead of opening the popup.
                OrderLineItemBO orderLineItemBO = (OrderLineItemBO)obj;
                await PopupNavigation.Instance.PushAsync(new ShoppingCartEditDescPopup(orderLineItemBO));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        
        private void ShowMoreDetailsCommandClicked(object obj)
        {
            try
            {
                string itemID = (string)obj;
                // Only the first line with a matching ItemID is toggled; when no line matches, the
                // null result throws on the next line and the error is logged.
                OrderLineItemBO orderLineItemBO = CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID == itemID).FirstOrDefault();
                orderLineItemBO.DisplayMoreDetails = !orderLineItemBO.DisplayMoreDetails;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        private async void PickFromFavouritesCommandClicked(object obj)
        {
            try
            {
                await Shell.Current.Navigation.PushAsync(new FavItemScreen());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public async Task CancelOrderCommandClicked(object NotonSleep)
        {
            try
            {
                // The string "false" means the confirmation, the progress bar and the navigation
                // are all skipped. A null argument converts to an empty string, so it is treated
                // like any other value and the user is asked to confirm.
                bool response = (Convert.ToString(NotonSleep) == "false");
                if (!response)
                {
                    response = await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.AreyouSureToCancel, AppResources.Yes, AppResources.No);
                }

                if (response)
                {
                    if (Convert.ToString(NotonSleep) != "false")
                        await progressBar.ShowProgressBar();

                    // Clears the cart on the server before the local tables, using the user's ID,
                    // business unit and website.
                    string clrshoppingcart = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.ShoppingCart, methodNames.ShoppingCart_ClearUserCart,
                        new { userid = user.UserID, buid = user.BusinessUnit, websiteID = user.Session_WEBSITEID }, APIType.GARDETRASecure, true));

                    // The header is read before the cart is cleared so that its work order and
                    // ship-to can be written back at once.
                    OrderDetailsTable existingOrder = App.Database.GetOrderHeader(); //hold existing wo & shipto

                    // Emptying the GUID makes the next submit in CheckAndPlaceOrder create a new
                    // GUID and treat the order as new.
                    Application.Current.Properties["UniqueGuid"] = "";
                    App.Database.ClearShoppingCart(true);

                    if (existingOrder != null)
                    {
                        App.Database.InsertWOandShipTo(existingOrder);
                    }

                    if (Convert.ToString(NotonSleep) != "false")
                        await progressBar.HideProgressBar();

                    if (Convert.ToString(NotonSleep) != "false")
                        await Shell.Current.Navigation.PopToRootAsync();
                }
            }
            catch (Exception ex)
            {
                // Hides the progress bar even if the failure came before it was shown.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public string ConvertImageFileToBase64(string filepath)
        {
            string base64 = string.Empty;
			try
			{
                // The extension is the text after the last dot, compared without regard to case. A
                // path with no dot gives LastIndexOf -1, so the whole path is compared and it goes
                // to the JPEG conversion branch.
                if (filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "jpg" && filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "png" && filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "jpeg" && filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "pdf")
                {
                    byte[] filebytes = File.ReadAllBytes(filepath);
                    // ConvertImgToJpg returns the base64 text itself, so this branch skips
                    // Convert.ToBase64String.
                    base64 = DependencyService.Get<IConvertImage>().ConvertImgToJpg(filebytes);
                }
                else
                {
                    byte[] filebytes = new byte[] { };

                    if (Device.RuntimePlatform == "Android")
                    {
                        // Size is measured in whole megabytes by integer division. 2,900,000 bytes
                        // gives 2 and is sent as is; 5,000,000 gives 5 and is compressed at 60;
                        // 11,000,000 gives 11 and is compressed at 80.
                        filebytes = File.ReadAllBytes(filepath).Length / 1000000 <= 2 ? File.ReadAllBytes(filepath) : File.ReadAllBytes(filepath).Length / 1000000 > 10 ? DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 80) : DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 60);
                    }
                    else
                    {
                        // On other platforms the same size bands use quality 40 for 3 to 10 MB and
                        // 30 above 10 MB.
                        filebytes = File.ReadAllBytes(filepath).Length / 1000000 <= 2 ? File.ReadAllBytes(filepath) : File.ReadAllBytes(filepath).Length / 1000000 > 10 ? DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 30) : DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 40);
                    }

                    base64 = Convert.ToBase64String(filebytes);
                }
            }
			catch (Exception ex)
			{
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
            // On any failure the exception is logged and an empty string is returned, so callers
            // get "" rather than an exception.
            return base64;
        }

        public async Task ValidateRefrigerantItems(string obj)
        {
            try
            {
                // Warns only when the cart has refrigerant lines, the call is not the "false"
                // silent mode and pickup is not chosen.
                if (CartItemsContains_Refrigerant && obj != "false" && !IsPickupChecked)
                {
                    List<OrderLineItemBO> refItems = CurrentOrderDetails.LineItemBOs.Where(x => x.IsRefrigerant == true).ToList();
                    string refitems = "";
                    refItems.ForEach(x =>
                    {
                        // Builds a comma-separated list of manufacturer part numbers; for example,
                        // lines "A1" and "B2" give "A1, B2".
                        refitems = string.IsNullOrWhiteSpace(refitems) ? x.MfgPartNo : refitems + ", " + x.MfgPartNo;
                    });
                    await Shell.Current.DisplayAlert(AppResources.Warning, AppResources.RefrigerantItem + ":\n" + refitems, AppResources.Ok);
                    // Only ends this method; the caller gets no result, so the warning does not by
                    // itself stop a submit.
                    return;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }

        }

        /// <summary>
        /// Updating and Validating header delivery date & WO#
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public async Task CheckDueDateAndWorkOrder(string obj)
        {
            try
            {
                // A blank or past header due date is an error. An unparseable date throws, and the
                // catch then hides the progress bar while IsValidWorkOrder stays false.
                if (string.IsNullOrWhiteSpace(CurrentOrderDetails.DueDate) || Convert.ToDateTime(CurrentOrderDetails.DueDate, CultureInfo.InvariantCulture) < DateTime.Now.Date)
                {
                    // FieldRequired is assigned the visibility value rather than only being set to
                    // true, so when the due date is hidden this leaves FieldRequired false.
                    FieldRequired = CurrentOrderDetails.DueDateVisibilty;
                    DueDateErrorVisible = CurrentOrderDetails.DueDateVisibilty;
                    if (DueDateErrorVisible)
                        await SCScreen.scrollView.ScrollToAsync(0, 150, true);
                }
                else
                {
                    DueDateErrorVisible = false;
                }

                //Updating all line items with header delivery date
                CurrentOrderDetails.LineItemBOs.Where(x => string.IsNullOrWhiteSpace(x.DueDate)).ToList().ForEach(x => { x.DueDate = CurrentOrderDetails.DueDate; });
                string WOnumber = string.Empty;
                // A third-party company ID of "0" gives an empty WOnumber; any other value is
                // copied as is.
                if (App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID == "0")
                {
                    WOnumber = string.Empty;
                }
                else
                {
                    WOnumber = App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID;
                }

                //Checking all non catalog items for delivery date if count > 0
                if (noncatCount > 0)
                {
                    // Runs only when noncatCount is above zero; blank line dates were filled from
                    // the header just above, so a past header date also marks those lines.
                    if (CurrentOrderDetails.LineItemBOs.Where(x => !string.IsNullOrWhiteSpace(x.DueDate) && Convert.ToDateTime(x.DueDate, CultureInfo.InvariantCulture) < DateTime.Now.Date).Count() > 0)
                    {
                        CurrentOrderDetails.LineItemBOs.ForEach(x =>
                        {
                            if (!string.IsNullOrWhiteSpace(x.DueDate))
                            {
                                if (Convert.ToDateTime(x.DueDate, CultureInfo.InvariantCulture) < DateTime.Now.Date)
                                {
                                    x.DueDateErrorVisible = true;
                                    // The scroll is not awaited because ForEach takes a
                                    // synchronous action.
                                    SCScreen.scrollView.ScrollToAsync(0, 150, true);
                                }
                            }
                        }
                        );
                        FieldRequired = true;
                    }
                }
                //Validating WO#
                if (string.IsNullOrWhiteSpace(CurrentOrderDetails.WorkOrder))
                {
                    // A blank work order fails regardless of mode and skips the server check
                    // entirely.
                    FieldRequired = true;
                    WorkOrderErrorVisible = true;
                    await SCScreen.scrollView.ScrollToAsync(SCScreen.Workorder, ScrollToPosition.End, true);
                }
                else
                {
                    WorkOrderErrorVisible = false;
                    // The match ignores case, so "True" also triggers the progress bar and the
                    // server check.
                    if (obj.ToLower().Equals("true"))
                    {
                        //Hitting API only if schedule order or  place order
                        string WO = string.Empty;
                        await progressBar.ShowProgressBar();
                        if (Application.Current.Properties.ContainsKey("PurchaseNumber"))
                            WO = Convert.ToString(Application.Current.Properties["PurchaseNumber"]);
                        // A read-only work order counts as valid without the WorkOrderHelper call,
                        // because || stops at the first true value.
                        bool isValidWorkOrderNumber = IsWorkOrderReadOnly || await WorkOrderHelper.CheckWorkOrder(CurrentOrderDetails.WorkOrder);
                        if (isValidWorkOrderNumber)
                        {
                            OrderDetailsTable existingOrder = App.Database.GetOrderHeader();
                            // A valid work order is accepted only when the stored header also has
                            // a ship-to. The progress bar stays visible on this success path, and
                            // the later steps hide it on their early exits.
                            if (existingOrder != null && !string.IsNullOrWhiteSpace(existingOrder.ShipTo))
                            {
                                Dictionary<string, string> shiptocollection = App.Database.GetShipToRecords("");
                                // Looks up the store name for the header's ship-to key; a missing
                                // key gives null.
                                store = shiptocollection.FirstOrDefault(x => x.Key == existingOrder.ShipTo).Value;
                                CurrentOrderDetails.WOPriority = existingOrder.WOPriority;
                                IsValidWorkOrder = true;
                            }
                            else
                            {
                                WorkOrderErrorVisible = true;
                                await SCScreen.scrollView.ScrollToAsync(SCScreen.Workorder, ScrollToPosition.End, true);
                                await progressBar.HideProgressBar();
                            }
                        }
                        else
                        {
                            await progressBar.HideProgressBar();
                            WorkOrderErrorVisible = true;
                            await SCScreen.scrollView.ScrollToAsync(SCScreen.Workorder, ScrollToPosition.End, true);
                            // Shows the invalid work-order toast after the progress bar is hidden
                            // and the view has scrolled to the field.
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.EnterValidWO);
                        }
                    }
                    else
                    {
                        //skip status api validation while scheduling order
                        IsValidWorkOrder = true;
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        public async void SubmitOrderCommandClicked(string obj)
        {
            #region Catalogvalidation

            // Stops the whole submit when the catalog check returns false.
            if (!await CheckCatItemAndProceed())
            {
				return;

			}
            #endregion


            // Lowes lines may be submitted only when the whole cart is Lowes; a mixed cart is
            // rejected unless the call is the "false" silent mode.
            if (CartItemsContains_Lowes && !SCScreen.AllItemsLowes && obj != "false")
            {
                await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.LowestItem, AppResources.Ok);
                return;
            }
            // An empty cart shows a toast and pops the page instead of submitting.
            if (CurrentOrderDetails?.LineItemBOs?.Count == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Please add any item to cart to submit");
                await Shell.Current.Navigation.PopAsync();
                return;
            }
            // Refrigerant lines require pickup, so delivery is rejected here before any field
            // validation.
            if (CartItemsContains_Refrigerant && obj != "false" && !IsPickupChecked)
            {

                await Shell.Current.DisplayAlert(AppResources.Warning, "Refrigerant items are pickup only.\nEither place by \"EDIT DELIVERY OPTION\" or remove other supplier items.", AppResources.Ok);
                return;
            }
            // Each loop stops at the first line that differs from line zero. Both the name and the
            // ID must differ to prompt, so lines with different names but one shared ID pass
            // without a prompt.
            bool diffSupplierName = false, diffSupplierId = false;
            var suppliername = CurrentOrderDetails.LineItemBOs[0].Supplier;
            var supplierid = CurrentOrderDetails.LineItemBOs[0].SupplierID;
            foreach (var item in CurrentOrderDetails.LineItemBOs)
            {
                if (item.Supplier != suppliername)
                {
                    diffSupplierName = true;
                    break;
                }
            }
            foreach (var item in CurrentOrderDetails.LineItemBOs)
            {
                if (item.SupplierID != supplierid)
                {
                    diffSupplierId = true;
                    break;
                }
            }
            if (diffSupplierId && diffSupplierName && obj != "false")
            {
                // Cancel ends the submit; Ok continues with mixed suppliers.
                bool result = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.DiffSupplierAlert, AppResources.Ok, AppResources.Cancel);
                if (!result)
                    return;
            }

            // The flag is raised before validation, and FieldRequired and IsValidWorkOrder are
            // reset so results from a previous attempt cannot carry over.
            Application.Current.Properties["IsSubmittingOrder"] = true;
            FieldRequired = false;
            IsValidWorkOrder = false;
            try
            {
                await CheckDueDateAndWorkOrder(obj);

                // A non-numeric ID fails the parse and leaves 0, so it falls in the below-100
                // branches.
                int.TryParse(user.Session_THIRDPARTY_COMP_ID, out int suppliercompid);

                // WOType is compared without regard to case. A "jalvavia" work order reaches
                // RemoveNonCatalogItems for any company ID, an "elroto" one only below 100, and
                // all of them only after the validation passed.
                if (CurrentOrderDetails.WOType.ToLower() == "jalvavia" && suppliercompid >= 100 && IsValidWorkOrder && !FieldRequired)
                {
                    // A true result means the submit stops here with the progress bar hidden;
                    // false lets it continue to CheckAndPlaceOrder.
                    var result = await RemoveNonCatalogItems();
                    if (result)
                    {
                        await progressBar.HideProgressBar();
                        return;
                    }
                }
                else if (CurrentOrderDetails.WOType.ToLower() == "jalvavia" && suppliercompid < 100 && IsValidWorkOrder && !FieldRequired)
                {
                    var result = await RemoveNonCatalogItems();
                    if (result)
                    {
                        await progressBar.HideProgressBar();
                        return;
                    }
                }
                else if (CurrentOrderDetails.WOType.ToLower() == "elroto" && suppliercompid < 100 && IsValidWorkOrder && !FieldRequired)
                {
                    var result = await RemoveNonCatalogItems();
                    if (result)
                    {
                        await progressBar.HideProgressBar();
                        return;
                    }
                }

                // After validation the flag holds the work-order result, so a failed check leaves
                // it false.
                Application.Current.Properties["IsSubmittingOrder"] = IsValidWorkOrder;
                await CheckAndPlaceOrder(obj);
            }
            catch (Exception e)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(e.ToString());
            }
        }

        public async Task CheckAndPlaceOrder(string obj)
        {
            // With an invalid work order and any mode other than "false", the method does nothing
            // and no message is shown.
            if (IsValidWorkOrder || obj == "false")
            {
                if (obj != "false")
                {

                    //Checking Employee List and displaying name, validating Employee ID
                    if (string.IsNullOrWhiteSpace(CurrentOrderDetails.EmployeeID) || EmployeeIDListVisible)
                    {
                        // A blank employee ID is an error, and so is an ID typed while the
                        // suggestion list is still open.
                        EmployeeIDErrorVisible = true;
                        FieldRequired = true;
                        await SCScreen.scrollView.ScrollToAsync(0, 150, true);
                    }
                    else if (EmployeeListCollection.Any(x => x.Key == CurrentOrderDetails.EmployeeID))
                    {
                        // The ID counts only when it matches a key in EmployeeListCollection.
                        EmployeeIDErrorVisible = false;

                    }
                    else
                    {
                        EmployeeIDErrorVisible = true;
                        FieldRequired = true;
                        await SCScreen.scrollView.ScrollToAsync(0, 150, true);
                    }
                    //To save ship to display name in BO
                    var result = ShipToCollection.Where(x => x.Key == CurrentOrderDetails.ShipTo);
                    // A ship-to key that is not in ShipToCollection gives an empty display name,
                    // which then fails the ship-to check below.
                    if (result.Count() == 0)
                    {
                        CurrentOrderDetails.ShipToDisplayName = "";
                    }
                    else
                    {
                        CurrentOrderDetails.ShipToDisplayName = result.First().Value;
                    }

                    //validating Ship to store
                    if (string.IsNullOrWhiteSpace(CurrentOrderDetails.ShipTo) || string.IsNullOrWhiteSpace(CurrentOrderDetails.ShipToDisplayName))
                    {
                        await SCScreen.scrollView.ScrollToAsync(0, 150, true);
                        FieldRequired = true;
                        ShipToErrorVisible = true;
                    }
                    else
                    {
                        ShipToErrorVisible = false;
                    }

                    // The pickup shop is required only for pickup that is not all-Lowes, not the
                    // Benton pickup store, and not with a delivery option selected.
                    if (IsPickupChecked && SelShop == AppResources.Select && !SCScreen.AllItemsLowes && !SCScreen.IsBentonPickupStore && !IsDeliveryOptionSelected)
                    {
                        FieldRequired = true;
                        PickupShopErrorVisible = true;
                    }
                    if (IsHALChecked && SelHALShop == AppResources.Select && !IsDeliveryOptionSelected)
                    {
                        FieldRequired = true;
                        HALErrorVisible = true;
                    }
                }
                // FieldRequired may already be true from CheckDueDateAndWorkOrder. The silent mode
                // and a selected delivery option bypass this gate.
                if ((FieldRequired) && obj != "false" && !IsDeliveryOptionSelected)
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().LongAlert(AppResources.PleaseFillRequiredFields);
                    if (PickupShopErrorVisible)
                    {
                        await SCScreen.scrollView.ScrollToAsync(SCScreen.PickupError, ScrollToPosition.Start, true);
                    }
                    if (HALErrorVisible)
                    {
                        await SCScreen.scrollView.ScrollToAsync(SCScreen.PickupError, ScrollToPosition.Start, true);
                    }
                    // Tells listeners to show the order header so that the flagged fields are
                    // visible.
                    MessagingCenter.Send<string>("ShoppingCartViewModel", "ShowOrderHeaderContent");
                    // Clears the submitting flag because this attempt ends here.
                    Application.Current.Properties["IsSubmittingOrder"] = false;
                } 
                else if (CurrentOrderDetails.LineItemBOs.Where(x=> x.QTY == 0).Count() > 0 && !IsDeliveryOptionSelected)
                {
                    // Any line with a quantity of zero blocks the order unless a delivery option
                    // is selected.
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.EnterValidQty);
                }
                else
                {
                    // All error flags are cleared once validation has passed, so no stale error
                    // stays on screen.
                    EmployeeIDErrorVisible = false;
                    FieldRequired = false;
                    WorkOrderErrorVisible = false;
                    ShipToErrorVisible = false;
                    EmployeeIDErrorVisible = false;
                    DueDateErrorVisible = false;
                    PickupShopErrorVisible = false;
                    OrdTitleErrVisible = false;
                    UserProfileTable userRole = App.Database.GetCurrentUserDetails();
                    // A new favourite popup is built on each attempt, so its DoneClick handler
                    // below is attached only once.
                    FavPopup = new CustomDisplayAlertPopup(AppResources.FavPopup);
                    bool isneworder = false;

                    if (obj != "false")
                    {
                        // A missing or blank GUID marks a new order, and the new GUID is stored
                        // both in the application properties and on the order.
                        if (!Application.Current.Properties.ContainsKey("UniqueGuid") || (Application.Current.Properties.ContainsKey("UniqueGuid") && string.IsNullOrWhiteSpace(Application.Current.Properties["UniqueGuid"].ToString())))
                        {
                            Application.Current.Properties["UniqueGuid"] = Guid.NewGuid().ToString();
                            CurrentOrderDetails.UniqueGuid = Application.Current.Properties["UniqueGuid"].ToString();
                            isneworder = true;
                        }
                        else
                        {
                            await progressBar.ShowProgressBar();
                            string ordnum = string.Empty;
                            string guid = Application.Current.Properties["UniqueGuid"].ToString();
                            if (string.IsNullOrWhiteSpace(CurrentOrderDetails.UniqueGuid) || string.IsNullOrEmpty(CurrentOrderDetails.UniqueGuid))
                            {
                                CurrentOrderDetails.UniqueGuid = guid;
                            }

                            // With an existing GUID, the server is asked for the order number
                            // already placed under it, so that a repeated submit cannot place the
                            // same order twice.
                            ordnum = await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.GetOrderNum, guid, APIType.GARDETRAMobile, true);
                            await progressBar.HideProgressBar();
                            //If order is already placed no need to update order header details
                            if (string.IsNullOrWhiteSpace((string)JsonConvert.DeserializeObject(ordnum)))
                            {
                                isneworder = true;
                            }
                            else
                            {
                                // The JSON string's quotes are stripped before the number is
                                // shown.
                                ordnum = ordnum.Replace("\"", string.Empty);
                                if (CurrentOrderDetails.IsFavoriteOrder)
                                {
                                    await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.OrdNum + " " + ordnum + " " + AppResources.FavOrders, AppResources.Ok);
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.OrdNum + " " + ordnum + " " + AppResources.Placed, AppResources.Ok);
                                }
                                // The order is already placed, so the GUID and the local cart are
                                // cleared and the user is sent home without placing it again.
                                Application.Current.Properties["UniqueGuid"] = "";
                                App.Database.ClearShoppingCart(true);
                                isneworder = false;
                                WorkOrderErrorVisible = false;
                                await Shell.Current.GoToAsync("///HomePageScreen");
                            }
                        }
                    }
                    // In "true" mode a new order may get the favourite prompt; an already placed
                    // order reaches this point with isneworder false and nothing more is done.
                    if (obj.ToLower().Equals("true"))
                    {
                        if (isneworder)
                        {
                            // The handler is attached before the popup is pushed. Its bool is true
                            // when the user chose to save the order as a favourite.
                            FavPopup.DoneClick += async (sender, ex) =>
                            {
                                if (ex)
                                {
                                    CurrentOrderDetails.OrderTitle = FavPopup.PopupText;
                                    // Saved as a favourite order: its category, sub-category, description and picture are
                                    // asked for (FavouriteOrderDetail) before it is placed.
                                    CurrentOrderDetails.IsFavoriteOrder = true;
                                    var orderDetail = new FavouriteOrderDetail(CurrentOrderDetails);
                                    orderDetail.Click += async (s, details) =>
                                    {
                                        CurrentOrderDetails.OrderCategory = details.OrderCategory;
                                        CurrentOrderDetails.OrderSubCategory = details.OrderSubCategory;
                                        CurrentOrderDetails.OrderDescription = details.OrderDescription;
                                        CurrentOrderDetails.ImageFileBytes = details.ImageByte;
                                        CurrentOrderDetails.ImageFileName = details.FileName;
                                        await Shell.Current.Navigation.PopAsync();
                                        await ProccedToOrder(obj);
                                    };
                                    // The page is marked for reload before the detail page opens.
                                    SCScreen.IsPageReload = true;
                                    await Shell.Current.Navigation.PushAsync(orderDetail);
                                    // Returns so the order is placed only from the detail page's
                                    // Click handler, not a second time here.
                                    return;
                                }
                                await ProccedToOrder(obj);
                            };
                            // Carts with form or punchout lines skip the favourite prompt and are
                            // placed directly.
                            if(!OrderHasFormItem && !ContainsPunchoutItems)
                            {
                                await PopupNavigation.Instance.PushAsync(FavPopup, true);
                            }
                            else
                            {
                                await ProccedToOrder(obj);
                            }
                            
                        }
                    }
                    else
                    {
                        // Any mode other than "true", including "false", places the order without
                        // the favourite prompt.
                        await ProccedToOrder(obj);
                    }
                }
            }
        }
    }
}
