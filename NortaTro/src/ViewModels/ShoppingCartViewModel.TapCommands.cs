/*
 * Handles the shopping cart screen's tap actions: lowering a line's quantity, copying or dialing a
 * store phone number, toggling favorites, closing dropdowns and applying a chosen dropdown value.
 * The methods change the shared CurrentOrderDetails, its LineItemBOs and many visibility flags
 * that the view binds to. Quantity changes end with UpdateLineTotals so that totals follow the new
 * quantities. Favorites are checked in App.Database first; the code then either opens
 * AddFavItemScreen or calls the remote delete and refreshes the heart icons. Errors are caught
 * inside each method and mostly logged through ExceptionHandling.writeExceptionData instead of
 * being rethrown.
 */
#region Using clause
using constants = GARDETRA.Jalvavia.API.constants;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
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
#endregion


namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        /// <summary>
        /// Lowers one line's quantity by a step that depends on the item: non-catalog items and
        /// items with no minimum drop by 1, and other items drop by min_order_qty. It also resets
        /// pickup state for the "quavarix" supplier and copies the new quantity to matching
        /// duplicate lines.
        /// </summary>
        public void DecrementQtyTapped(OrderLineItemBO obj)
        {
            try
            {
                // Non-catalog items skip the delivery reset and the minimum-quantity rule.
                if (obj.ItemType == LineItemType.NonCatItem)
                {
                    // The quantity never goes below 1; for example, QTY 1 gives 1 - 1 = 0, which
                    // is not above 0, so nothing changes.
                    if (obj.QTY - 1 > 0)
                    {
                        // The change is written through the list element found by IndexOf; if obj
                        // is not in the list, IndexOf returns -1, the indexer throws, and the
                        // catch logs it.
                        CurrentOrderDetails.LineItemBOs[CurrentOrderDetails.LineItemBOs.IndexOf(obj)].QTY -= 1;
                    }
                }
                else if (obj.min_order_qty == 0)
                {
                    // If the current delivery option's supplier name contains "quavarix"
                    // (case-insensitive), delivery falls back to "Ship-to", and the first visible
                    // group loses its pickup shop and store list.
                    if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix"))
                    {
                        SelectedDeliveryMethod = "Ship-to";
                        GroupedOrderList.Where(x => x.IsVisible == true).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                        GroupedOrderList.Where(x => x.IsVisible == true).FirstOrDefault().Pickup_SelShop = "";
                        DeliveryOtpionSelShop = AppResources.Select;
                        DeliveryOptionIsStorePhNumberVisible = false;
                        DeliveryOptionPhoneNumber = "";
                        GroupedOrderList.Where(x => x.IsVisible == true).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                        // The view model's own storeList is cleared as well, so later pickup
                        // lookups start empty.
                        storeList = new ObservableCollection<StoreList>();
                    }
                    else if (obj.Supplier.ToLower().Contains("quavarix"))
                    {
                        // Otherwise, if the line's own supplier matches, the screen clears the
                        // pickup option instead.
                        SCScreen.UncheckPickup();
                    }
                    // With no minimum order quantity, the step is 1 and the floor is 1, the same
                    // as for non-catalog items.
                    if (obj.QTY - 1 > 0)
                    {
                        CurrentOrderDetails.LineItemBOs[CurrentOrderDetails.LineItemBOs.IndexOf(obj)].QTY -= 1;
                    }
                }
                else
                {
                    if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix"))
                    {
                        SelectedDeliveryMethod = "Ship-to";
                        GroupedOrderList.Where(x => x.IsVisible == true).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                        GroupedOrderList.Where(x => x.IsVisible == true).FirstOrDefault().Pickup_SelShop = "";
                        DeliveryOptionIsStorePhNumberVisible = false;
                        DeliveryOptionPhoneNumber = "";
                        DeliveryOtpionSelShop = AppResources.Select;
                        GroupedOrderList.Where(x => x.IsVisible == true).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                        storeList = new ObservableCollection<StoreList>();
                    }
                    else if (obj.Supplier.ToLower().Contains("quavarix"))
                    {
                        SCScreen.UncheckPickup();
                    }
                    // The step equals min_order_qty and the quantity cannot drop below one
                    // minimum. For min 5: QTY 10 gives 10 - 5 = 5 >= 5, so QTY becomes 5; QTY 5
                    // gives 0 >= 5, which is false, so it stays 5.
                    if (obj.QTY - Convert.ToDouble(obj.min_order_qty) >= Convert.ToDouble(obj.min_order_qty) && obj.QTY > 0)
                    {
                        CurrentOrderDetails.LineItemBOs[CurrentOrderDetails.LineItemBOs.IndexOf(obj)].QTY -= Convert.ToDouble(obj.min_order_qty);
                    }
                }
                // Catalog lines count as the same product when part number, manufacturer and item
                // ID match, with a leading "core-" removed and case ignored, so "CORE-123" matches
                // "123"; all such lines get obj's quantity.
                if (CurrentOrderDetails.LineItemBOs.Where(x => x.MfgPartNo == obj.MfgPartNo && x.MfgName == obj.MfgName && x.ItemID.ToLower().Replace("core-", "") == obj.ItemID.ToLower().Replace("core-", "") && x.ItemType != LineItemType.NonCatItem).Count() > 1)
                {
                    CurrentOrderDetails.LineItemBOs.Where(x => x.MfgPartNo == obj.MfgPartNo && x.MfgName == obj.MfgName && x.ItemID.ToLower().Replace("core-", "") == obj.ItemID.ToLower().Replace("core-", "") && x.ItemType != LineItemType.NonCatItem).ForEach(x => { x.QTY = obj.QTY; });
                }
                // Totals are recomputed after every quantity path, including the ones where
                // nothing changed.
                UpdateLineTotals();
            }
            catch (Exception ds)
            {
                ExceptionHandling.writeExceptionData(ds.ToString(), false);
            }
        }
        /// <summary>
        /// As an async void handler, it cannot be awaited by the caller, so any failure is caught
        /// and logged here.
        /// </summary>
        public async void OnCopyToClipboardTapped()
        {
            try
            {
                // StorePhoneNumber comes from the pickup shop selection in DropDownListTapped.
                await Clipboard.SetTextAsync(StorePhoneNumber);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.PhoneNoCopied);
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }
        /// <summary>
        /// Opens the device dialer with the selected store's number. A device without a dialer gets
        /// an error dialog, and any other failure gets an invalid-number toast.
        /// </summary>
        public async void OnPhoneNoTapped()
        {
            try
            {
                PhoneDialer.Open(StorePhoneNumber);
            }
            catch (FeatureNotSupportedException)
            {
                // Phone Dialer is not supported on this device.
                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.FeatureNotSupported, AppResources.Ok);
            }
            catch (Exception Ex)
            {
                // Other error has occurred.
                DependencyService.Get<IMessage>().ShortAlert(AppResources.InvalidPhoneNo);
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }
        /// <summary>
        /// Toggles a line's favorite state. If the item is not yet a favorite, the add-favorite
        /// page opens; if it is one, the user confirms and the remote delete runs.
        /// </summary>
        public async void OnFavIconTapped(OrderLineItemBO CatItemDetObj)
        {
            try
            {
                // The favorite lookup uses the local database keyed by manufacturer, part number,
                // supplier ID and item ID.
                bool isFav = App.Database.IsFavItem(CatItemDetObj.MfgName, CatItemDetObj.MfgPartNo, CatItemDetObj.SupplierID, CatItemDetObj.ItemID);
                if (!isFav)
                {
                    // The add page receives a catalog-item object copied from the cart line;
                    // kit_components is left empty.
                    CartBO = new CatItemDetailsBO()
                    {
                        ItemID_Without_Prefix = CatItemDetObj.ItemID,
                        ExtDescription = CatItemDetObj.ItemDesc,
                        UNSPSC = CatItemDetObj.UNSPSC,
                        Manufacturer = CatItemDetObj.MfgName,
                        MFGPartNumber = CatItemDetObj.MfgPartNo,
                        UOM = CatItemDetObj.UOM,
                        LineItemType = CatItemDetObj.ItemType,
                        ItemImage = CatItemDetObj.ImageURL,
                        kit_components = "",
                        SupplierPartNumber = CatItemDetObj.SupplierPartNum,
                        SupplierID = CatItemDetObj.SupplierID,
                        SupplierName = CatItemDetObj.Supplier,
                        SAP_Article_Number = CatItemDetObj.SAP_ARTCILE_NUMBER,
                        CoreCharges = CatItemDetObj.CoreCharge,

                    };
                    // IsPageReload is flagged before navigating away so the cart screen knows to
                    // reload when the user returns.
                    SCScreen.IsPageReload = true;
                    AddFavItemObj = new AddFavItemScreen(CartBO);
                    // After a save, every cart line's heart icon is set again from the database,
                    // not just the tapped line's.
                    AddFavItemObj.Save += (e, text) =>
                    {
                        CurrentOrderDetails.LineItemBOs.ForEach(x =>
                        {
                            if (App.Database.IsFavItem(x.MfgName, x.MfgPartNo, x.SupplierID, x.ItemID))
                            {
                                x.FavIcon = "filled_heart";
                            }
                            else
                            {
                                x.FavIcon = "empty_heart";
                            }
                        });
                    };
                    // The lines after this run once the page has been pushed, not after the user
                    // saves; the Save handler covers the later changes.
                    await Shell.Current.Navigation.PushAsync(AddFavItemObj);
                    var obj = IterateLineItemBO();
                    // An empty result from IterateLineItemBO leaves the existing line list in
                    // place.
                    CurrentOrderDetails.LineItemBOs = obj.Count > 0 ? obj : CurrentOrderDetails.LineItemBOs;
                }
                else if (isFav)
                {
                    // Removal happens only if the user answers Yes.
                    var confirmationResult = await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.RemoveFavPageAlert, AppResources.Yes, AppResources.No);
                    if (confirmationResult == true)
                    {
                        await DeleteFavItem(CatItemDetObj);
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }
        /// <summary>
        /// Removes a favorite on the server and, only if that succeeds, also from the local
        /// database and the cart icons. The progress bar is hidden on each exit path, including
        /// exceptions.
        /// </summary>
        public async Task DeleteFavItem(OrderLineItemBO obj)
        {
            try
            {
                if (obj.ItemType == LineItemType.NonCatItem)
                {
                    App.Database.GetNonCatFavItemID(obj.MfgPartNo);
                }
                var userObj = App.Database.GetCurrentUserDetails();
                // The payload lists every locally stored favorite row that matches the four keys,
                // so one request deletes all matching entries.
                var DeleteFavItemRequestParams = new
                {
                    userprofileid = userObj.UserID,
                    organization = userObj.BusinessUnit,
                    payload = App.Database.GetFavoriteItems(obj.MfgName, obj.MfgPartNo, obj.SupplierID, obj.ItemID).Select(x => new DeleteFavItemIBO { MFG = x.Manufacturer, MFGpartnum = x.MFGPartNum, ItemId = x.ItemID, SupplierId = x.SUPPLIER_ID, ISA_COMMENTS = x.ISA_COMMENTS, ISA_CATALOG_FLAG = x.Isa_Catalog_Flag }).ToList()
                };
                await progressBar.ShowProgressBar();
                // The response is treated as a JSON string; if it is not one, the string cast
                // throws and the catch hides the progress bar.
                var favOutput = JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(constants.moduleNames.FavItemMaintenance, constants.methodNames.DeleteMultipleFavItems, DeleteFavItemRequestParams, APIType.GARDETRASecure, true));
                var favOutputObj = ((string)favOutput).ToLower();
                // Success is judged by a case-insensitive "success" substring anywhere in the
                // response text.
                if (favOutputObj.Contains("success"))
                {
                    App.Database.RemoveFavItem(obj.MfgPartNo, obj.MfgName, obj.SupplierID, obj.ItemID);
                    // Only lines that match all four keys get the empty heart.
                    CurrentOrderDetails.LineItemBOs.ForEach(x =>
                    {
                        if (x.MfgPartNo == obj.MfgPartNo && x.MfgName == obj.MfgName && x.SupplierID == obj.SupplierID && x.ItemID == obj.ItemID)
                        {
                            x.FavIcon = "empty_heart";
                        }
                    });
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Itemremovedfromfavorites);
                }
                else
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);

                }
            }
            catch (Exception Ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }
        /// <summary>
        /// Hides the general, Quavarix, HAL and delivery-option Quavarix dropdowns at once, for
        /// example when the user taps outside them.
        /// </summary>
        public void CloseDDownListTapped(object obj)
        {
            try
            {
                DropdownVisibility = false;
                QuavarixDDVisbility = false;
                HALDDVisbility = false;
                DeliveryOptionQuavarixDDVisbility = false;
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }
        /// <summary>
        /// Hides only the country code dropdown list.
        /// </summary>
        public void CountryCodeListTapped(object obj)
        {
            try
            {
                CountryCodeDDListVisible = false;
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }
        /// <summary>
        /// Applies a value picked in whichever dropdown is open. DropdownValueType must already
        /// name that dropdown, and obj is the displayed text, which is mapped back to keys where
        /// needed.
        /// </summary>
        public async void DropDownListTapped(string obj)
        {
            try
            {
                switch (DropdownValueType)
                {
                    case DropDownType.EmployeeID:
                        CurrentOrderDetails.EmployeeName = obj;
                        // The display name maps back to its key through the first entry whose
                        // Value equals it, so duplicate names resolve to the first employee.
                        CurrentOrderDetails.EmployeeID = EmployeeListCollection.FirstOrDefault(x => x.Value == obj).Key;
                        EmployeeIDListVisible = false;
                        EmployeeIDErrorVisible = false;
                        break;
                    case DropDownType.CountryCode:
                        SelectedCountryCode = obj;
                        CountryCodeListVisible = false;
                        CountryCodeDDListVisible = false;
                        EmployeeIDErrorVisible = false;
                        break;
                    case DropDownType.ShipTo:
                        string id = ShipToCollection.FirstOrDefault(x => x.Value == obj).Key;
                        // A ship-to that fails CheckDistance is still allowed, but only after the
                        // user confirms the alert.
                        if (CheckDistance(id) == true)
                        {
                            CurrentOrderDetails.ShipTo = id;
                            CurrentOrderDetails.ShipToDisplayName = obj;
                            IsDeliveryOptionShipToListVisible = false;
                            ShipToListVisible = false;
                            DropdownVisibility = false;
                            QuavarixDDVisbility = false;
                            ShipToErrorVisible = false;
                            DeliveryOptionShiptoErrVisible = false;
                            // When HAL is checked, HAL stores are checked again for the new
                            // ship-to.
                            if (IsHALChecked)
                            {

                                await SCScreen.CheckHALStores();
                            }
                        }
                        else
                        {
                            // Cancel leaves the previous ship-to and the list's visibility
                            // unchanged.
                            if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.ShipToStoreAlert + "?", AppResources.Ok, AppResources.Cancel) == true)
                            {
                                CurrentOrderDetails.ShipTo = id;
                                CurrentOrderDetails.ShipToDisplayName = obj;
                                DeliveryOptionShiptoErrVisible = false;
                                ShipToListVisible = false;
                                IsDeliveryOptionShipToListVisible = false;
                                DropdownVisibility = false;
                                QuavarixDDVisbility = false;
                                ShipToErrorVisible = false;
                                if (IsHALChecked)
                                {
                                    await SCScreen.CheckHALStores();
                                }
                            }
                        }
                        break;
                    case DropDownType.LinelevelEmp:
                        // Only the line that equals selectedLineItem gets the employee ID and
                        // name.
                        CurrentOrderDetails.LineItemBOs.Where(x => x == selectedLineItem).ToList().ForEach(x => { x.EmployeeID = EmployeeListCollection.FirstOrDefault(y => y.Value == obj).Key; });
                        CurrentOrderDetails.LineItemBOs.Where(x => x == selectedLineItem).ToList().ForEach(x => { x.EmployeeName = obj; });
                        SCScreen.lineitem.Lineitem_EmployeeIDListVisible = false;
                        break;
                    case DropDownType.Type:
                        CurrentOrderDetails.Type = obj;
                        break;
                    case DropDownType.MachineNo:
                        CurrentOrderDetails.MachineNo = obj;
                        break;
                    case DropDownType.HAL:
                        SelHALShop = obj;
                        // The HAL details come from the first store in halstoreList whose
                        // StoreAddress equals the selected text.
                        CurrentOrderDetails.HALDetailsBOs = new HALDetailsBO
                        {
                            Address1 = halstoreList.Where(x => x.StoreAddress == SelHALShop).FirstOrDefault().streetLines1,
                            Address2 = halstoreList?.Where(x => x.StoreAddress == SelHALShop).FirstOrDefault().streetLines2,
                            City = halstoreList.Where(x => x.StoreAddress == SelHALShop).FirstOrDefault().city,
                            State = halstoreList.Where(x => x.StoreAddress == SelHALShop).FirstOrDefault().stateCode,
                            Country = halstoreList.Where(x => x.StoreAddress == SelHALShop).FirstOrDefault().countryCode,
                            Postal = halstoreList.Where(x => x.StoreAddress == SelHALShop).FirstOrDefault().postalCode,
                            Location2 = halstoreList.Where(x => x.StoreAddress == SelHALShop).FirstOrDefault().locationId,
                            Store_Loc = halstoreList.Where(x => x.StoreAddress == SelHALShop).FirstOrDefault().storeName
                        };
                        HALErrorVisible = false;
                        IsStorePhNumberVisible = false;

                        break;
                    case DropDownType.PickupShop:
                        SelShop = obj;
                        StorePhoneNumber = storeList.Where(x => x.StoreAddress == SelShop).FirstOrDefault().Phone_Num;
                        // The phone row is shown only when the number has a character that is not
                        // whitespace.
                        IsStorePhNumberVisible = string.IsNullOrEmpty(StorePhoneNumber) || string.IsNullOrWhiteSpace(StorePhoneNumber) ? false : true;
                        // DefaultBranch takes the selected store's vendor location for regular
                        // pickup.
                        DefaultBranch = storeList.Where(x => x.StoreAddress == SelShop).FirstOrDefault().Vendor_Loc;
                        PickupShopErrorVisible = false;
                        // The false argument marks the regular pickup flow; the delivery-option
                        // flow below passes true.
                        AssignPickupAvailabilityMessage(false);
                        break;
                    case DropDownType.DeliveryOptionPicup:

                        DeliveryOtpionSelShop = obj;
                        // Unlike the regular pickup case, the phone lookup tolerates no match and
                        // leaves the number null; the branch lookups after it still expect a
                        // match.
                        DeliveryOptionPhoneNumber = storeList.Where(x => x.StoreAddress == DeliveryOtpionSelShop)?.FirstOrDefault()?.Phone_Num;
                        DeliveryOptionIsStorePhNumberVisible = !string.IsNullOrEmpty(DeliveryOptionPhoneNumber) && !string.IsNullOrWhiteSpace(DeliveryOptionPhoneNumber);
                        DefaultBranch = storeList.Where(x => x.StoreAddress == DeliveryOtpionSelShop).FirstOrDefault().Vendor_Loc;
                        // The delivery-option flow records the same vendor location in two fields:
                        // DefaultBranch and DeliveryOtpionSelShopLoc.
                        DeliveryOtpionSelShopLoc = storeList.Where(x => x.StoreAddress == DeliveryOtpionSelShop).FirstOrDefault().Vendor_Loc;
                        DeliveryOptionQuavarixDDVisbility = false;
                        DeliveryOptionPikcupErrVisible = false;
                        AssignPickupAvailabilityMessage(true);
                        break;
                }
                // After the switch, the general, Quavarix and HAL dropdown overlays are hidden.
                if (DropdownValueType != DropDownType.ShipTo || DropdownValueType != DropDownType.DeliveryOptionPicup)
                {
                    DropdownVisibility = false;
                    QuavarixDDVisbility = false;
                    HALDDVisbility = false;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }
    }
}
