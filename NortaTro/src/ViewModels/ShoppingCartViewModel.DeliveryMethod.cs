/*
 * Drives the delivery step of cart checkout: it validates the order, splits its line items into
 * one group per supplier, offers each group its allowed delivery methods, and turns the chosen
 * methods into per-supplier delivery details before order placement. ChooseDeliveryTapped checks
 * the cart, employee ID and ship-to, builds GroupedOrderList, primes the first group through
 * SetDeliveryMethod and opens DeliveryOptionScreen with this view model.
 * DeliveryOptionSubmitTapped reads state shared with that screen, such as SelectedDeliveryMethod
 * and the chosen shop, writes CurrentOrderDetails.DeliveryDetail and calls CheckAndPlaceOrder.
 * Smaller private helpers prepare single line items, build the employee dropdown and navigate
 * home.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using NortaTro.ViewModels;

namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        public async Task ChooseDeliveryTapped()
        {
            try
            {
                // Stops the whole flow when the catalog item check reports that it should not
                // proceed.
                if(!await CheckCatItemAndProceed())
                {
                    return;
                }

                // A null order or null line item list makes the null-conditional comparison false,
                // so only an existing, empty list triggers this alert and pops back.
                if (CurrentOrderDetails?.LineItemBOs?.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Please add any item to cart to submit");
                    await Shell.Current.Navigation.PopAsync();
                    return;
                }

                await CheckDueDateAndWorkOrder("true");
                // A missing or non-numeric company ID leaves id at 0, so it falls into the "< 100"
                // branches below.
                int.TryParse(user.Session_THIRDPARTY_COMP_ID, out int id);
                // Each matching branch calls RemoveNonCatalogItems only when the work order is
                // valid and no field is flagged; a true result ends the flow. Other WOType and id
                // combinations, such as "elroto" with id 100 or more, skip removal entirely.
                if (CurrentOrderDetails.WOType.ToLower() == "jalvavia" && id >= 100)
                {
                    if (IsValidWorkOrder && !FieldRequired)
                    {
                        if (await RemoveNonCatalogItems())
                        {
                            await progressBar.HideProgressBar();
                            return;
                        }
                    }
                }
                else if (CurrentOrderDetails.WOType.ToLower() == "jalvavia" && id < 100)
                {
                    if (IsValidWorkOrder && !FieldRequired)
                    {
                        if (await RemoveNonCatalogItems())
                        {
                            await progressBar.HideProgressBar();
                            return;
                        }
                    }
                }
                else if (CurrentOrderDetails.WOType.ToLower() == "elroto" && id < 100)
                {
                    if (IsValidWorkOrder && !FieldRequired)
                    {
                        if (await RemoveNonCatalogItems())
                        {
                            await progressBar.HideProgressBar();
                            return;
                        }
                    }
                }
                await progressBar.HideProgressBar();

                // A blank employee ID only counts as an error when the work order is valid.
                if (string.IsNullOrWhiteSpace(CurrentOrderDetails.EmployeeID) && IsValidWorkOrder)
                {
                    EmployeeIDErrorVisible = true;
                    FieldRequired = true;
                    await SCScreen.scrollView.ScrollToAsync(0, 150, true);
                }
                else
                    EmployeeIDErrorVisible = false;

                // ShipToCollection is searched by Value against the trimmed display name. A match
                // stores its Key as ShipTo; no match clears the display name, which the next check
                // then flags.
                var item = ShipToCollection.Where(x => x.Value == CurrentOrderDetails?.ShipToDisplayName?.TrimStart().TrimEnd());
                if (item.Count() == 0)
                {
                    CurrentOrderDetails.ShipToDisplayName = "";
                }
                else
                {
                    CurrentOrderDetails.ShipTo = item.First().Key;
                }

                // Because && binds tighter than ||, a blank ShipTo is always flagged, while a
                // blank display name is flagged only when FieldRequired is not already set.
                if (string.IsNullOrWhiteSpace(CurrentOrderDetails.ShipTo) || string.IsNullOrWhiteSpace(CurrentOrderDetails.ShipToDisplayName) && !FieldRequired)
                {
                    await SCScreen.scrollView.ScrollToAsync(0, 150, true);
                    FieldRequired = true;
                    ShipToErrorVisible = true;
                }
                else
                {
                    // FieldRequired is recomputed here from the employee ID check alone, so it is
                    // false whenever ship-to passed and the employee ID is present.
                    FieldRequired = EmployeeIDErrorVisible ? true : false;
                    ShipToErrorVisible = false;
                }

                if (!FieldRequired)
                {
                    // Builds one group per SupplierID. ItemCount leaves out core-charge lines, a
                    // blank supplier name is shown as "Non-Catalog", and a group is marked as a
                    // refrigerant supplier if any of its items is refrigerant.
                    GroupedOrderList = new ObservableCollection<GroupedOrderLineItem>(
                        CurrentOrderDetails.LineItemBOs.GroupBy(x => x.SupplierID).Select(
                            item => new GroupedOrderLineItem(item.ToList())
                            {
                                IsVisible = false,
                                ItemCount = item.Count(x => !x.IsCoreCharge),
                                IsExpanded = false,
                                SupplierName = string.IsNullOrWhiteSpace(item.FirstOrDefault().Supplier)
                                                                    ? "Non-Catalog" : item.FirstOrDefault().Supplier,
                                SupplierID = item.FirstOrDefault().SupplierID,
                                SelectedDeliveryMethod = "",
                                IsRefrigernatItemSupplier = item.Count(x => x.IsRefrigerant) > 0 ? true : false,
                            }).ToList());
                    // Only the first group starts visible, and its delivery methods are loaded
                    // before the option screen opens, so the screen begins on that supplier.
                    GroupedOrderList.FirstOrDefault().IsVisible = true;
                    await SetDeliveryMethod(GroupedOrderList.FirstOrDefault());
                    await Shell.Current.Navigation.PushAsync(new DeliveryOptionScreen(this));
                    CartUpdated = true;
                }
                else
                {
                    // When fields are missing, a zero-quantity line takes precedence and shows its
                    // own alert instead of the generic required-fields message.
                    if (CurrentOrderDetails.LineItemBOs.Where(x => x.QTY == 0).Count() > 0)
                    {
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.EnterValidQty);
                        return;
                    }
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().LongAlert(AppResources.PleaseFillRequiredFields);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async Task SetDeliveryMethod(GroupedOrderLineItem GroupedItem)
        {
            try
            {
                // The list is rebuilt and collapsed on every call, so it always reflects only the
                // group passed in.
                DeliveryMethodList = new ObservableCollection<string>();
                IsDeliveryMethodListVisible = false;
                // This supplier ID is forced to Pick-Up with no other choice and needs no store
                // lookup.
                if (GroupedItem.SupplierID == "W000000091")
                {
                    DeliveryMethodList.Add("Pick-Up");
                    GroupedItem.SelectedDeliveryMethod = "Pick-Up";
                    SelectedDeliveryMethod = "Pick-Up";
                    return;
                }
                else if (GroupedItem.IsRefrigernatItemSupplier)
                {
                    DeliveryMethodList.Add("Pick-Up");
                    GroupedItem.SelectedDeliveryMethod = "Pick-Up";
                    SelectedDeliveryMethod = "Pick-Up";
                    if (CurrentUserLocation == null || GroupedItem.StoreList == null || GroupedItem.StoreList.Count == 0)
                    {
                        await progressBar.ShowProgressBar();
                        await SCScreen.GetCurrentLocation(true, GroupedItem);
                        GroupedItem.StoreList = new ObservableCollection<StoreList>(storeList.ToList());
                    }
                }
                else
                {
                    // Ship-to is always offered here; Pick-Up is added when the supplier appears
                    // in pickupvendorlist, compared case-insensitively.
                    DeliveryMethodList.Add("Ship-to");
                    if (pickupvendorlist.Where(x => x.VendorId.ToLower() == GroupedItem.SupplierID.ToLower()).Count() > 0)
                    {
                        DeliveryMethodList.Add("Pick-Up");
                    }
                    // Keeps an earlier choice for this group and defaults to Ship-to only when
                    // none was made.
                    if (string.IsNullOrWhiteSpace(GroupedItem.SelectedDeliveryMethod))
                    {
                        SelectedDeliveryMethod = "Ship-to";
                    }
                    else
                    {
                        SelectedDeliveryMethod = GroupedItem.SelectedDeliveryMethod;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void DeliveryMethodTapped()
        {
            try
            {
                // Toggles the dropdown of delivery methods open or closed.
                IsDeliveryMethodListVisible = !IsDeliveryMethodListVisible;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void ExpanderDeliveryMethod(GroupedOrderLineItem GroupLineItem)
        {
            try
            {
                // Flips each item's expansion flag and the group's own flag together, so the group
                // and its items switch state as one.
                GroupLineItem.ForEach(x => x.DeliveryOptionIsExpanded = !x.DeliveryOptionIsExpanded);
                GroupLineItem.IsExpanded = !GroupLineItem.IsExpanded;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async Task DeliveryOptionSubmitTapped()
        {
            try
            {
                // The visible group is the supplier currently being configured on the option
                // screen.
                var Temp = GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault();
                if (SelectedDeliveryMethod == "Ship-to" && ShipToCollection.Where(x => x.Value == CurrentOrderDetails.ShipToDisplayName.TrimStart().TrimEnd()).Count() == 0)
                {
                    DeliveryOptionShiptoErrVisible = true;
                    return;
                }
                // Pick-Up needs a shop chosen, still shown as the Select prompt, except for the
                // supplier that never has a store list.
                if (SelectedDeliveryMethod == "Pick-Up" && Temp.SupplierID != "W000000091" && DeliveryOtpionSelShop == AppResources.Select)
                {
                    DeliveryOptionPikcupErrVisible = true;
                    return;
                }
                await Shell.Current.Navigation.PopAsync();

                // Stores the selected shop location on the visible group for pick-up, or a single
                // space for ship-to and the fixed pick-up supplier.
                GroupedOrderList.Where(x => x.IsVisible)
                    .FirstOrDefault().Vendor_Loc = Temp.SelectedDeliveryMethod.ToLower().Contains("pick") && Temp.SupplierID != "W000000091" ? DeliveryOtpionSelShopLoc : " ";
                IsDeliveryOptionSelected = true;
                CurrentOrderDetails.isSplitDelivery = true;
                CurrentOrderDetails.DeliveryDetail = new List<shipToDetails>();
                // One delivery detail per supplier group; blank supplier or location become a
                // single space, and USER_CHAR2 is "PU" for any method containing "pick", otherwise
                // a space.
                foreach (GroupedOrderLineItem TempData in GroupedOrderList)
                {
                    shipToDetails shipTo = new shipToDetails
                    {
                        supplier_ID = string.IsNullOrWhiteSpace(TempData.SupplierID) ? " " : TempData.SupplierID,
                        Location = string.IsNullOrWhiteSpace(TempData.Vendor_Loc) ? " " : TempData.Vendor_Loc,
                        ShipTo = CurrentOrderDetails.ShipTo,
                        USER_CHAR2 = TempData.SelectedDeliveryMethod.ToLower().Contains("pick") ? "PU" : " ",
                    };
                    CurrentOrderDetails.DeliveryDetail.Add(shipTo);
                }


                var EnteredStore = false;
                var store_ship= "";
                foreach (GroupedOrderLineItem TempData in GroupedOrderList)
                {
                    if(!TempData.SelectedDeliveryMethod.ToLower().Contains("pick")) 
                    {
                        if(TempData.Count(x => x.IsRefrigerant) > 0)
                        {
                            EnteredStore = true;
                            store_ship = store_ship +"\n"+ "\u0008" + TempData.SupplierName + "\u0008" +" : ";
                            foreach(OrderLineItemBO vs in TempData.Where(c=> c.IsRefrigerant))
                            {
                                store_ship = store_ship + vs.MfgPartNo + ", ";
                            }
                            store_ship = store_ship.Remove(store_ship.Length - 1, 1);
                            store_ship = store_ship.Substring(0, store_ship.Length-1) + ".";
                        }
                    }
                        
                }
                // The warning is informational only; the order still goes on to placement after it
                // is dismissed.
                if(EnteredStore)
                {
                    await Shell.Current.DisplayAlert(AppResources.Warning, AppResources.RefrigerantItem + store_ship, AppResources.Ok);
                }

                await CheckAndPlaceOrder("true");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


        /// <summary>
        /// Marks the item as having attachments and rebuilds ByteArray as one single-entry
        /// dictionary per image, mapping file name to base64 content.
        /// </summary>
        private void AttachItemImages(OrderLineItemBO x)
        {
            x.HasAttachment = true;
            x.ByteArray = new List<Dictionary<string, string>>();
            // Paths are joined with '|', and the list built in PrepareNonCatalogItem starts with
            // '|', so the blank first segment is skipped by the check below.
            string[] paths = x?.ItemImagePath?.Split('|');
            if (paths != null)
            {
                paths.ForEach(y =>
                {
                    var name = y.Split('/').LastOrDefault();
                    if (!string.IsNullOrWhiteSpace(y))
                    {
                        Dictionary<string, string> NameData = new Dictionary<string, string>();
                        // HEIC, HEIF and WebP names get their second dot segment replaced with
                        // "jpg", for example "IMG_1.heic" becomes "IMG_1.jpg".
                        if (name.ToLower().EndsWith("heic")
                            || name.ToLower().EndsWith("heif")
                            || name.ToLower().EndsWith("webp"))
                        {
                            var arrName = name.Split('.');
                            arrName[1] = "jpg";
                            name = string.Join(".", arrName);
                        }
                        NameData.Add(name, ConvertImageFileToBase64(y));
                        x.ByteArray.Add(NameData);
                    }
                });
            }
        }

        private void SetPickupLocation(OrderLineItemBO x)
        {
            // A Benton pickup store uses the fixed code; otherwise the location comes from the
            // first store whose address equals SelShop.
            x.Location2 = SCScreen.IsBentonPickupStore ? "C0W10" : storeList.Where(a => a.StoreAddress == SelShop).FirstOrDefault().Vendor_Loc;
        }

        private void PrepareNonCatalogItem(OrderLineItemBO x)
        {
            if (x.FilePath != null && x.FilePath.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(x.ItemID))
                {
                    // Catalog items, whose ItemID lacks "noncat", keep only their first two files;
                    // removal runs from the end so lower indexes stay valid.
                    if (!x.ItemID.ToLower().Contains("noncat"))
                    {
                        if (x.FilePath.Count > 2)
                        {
                            for (int i = x.FilePath.Count - 1; i >= 2; i--)
                            {
                                x.FilePath.RemoveAt(i);
                            }
                        }
                    }
                }
                // Each path is appended with a leading '|', so a null ItemImagePath becomes
                // "|path1|path2".
                x.FilePath.ForEach(y => { x.ItemImagePath += "|" + y; });
            }
            x.ItemType = LineItemType.NonCatItem;
            // A blank supplier part number takes the ItemID, except when the ItemID starts with
            // "noncat", where it stays blank.
            x.SupplierPartNumber = string.IsNullOrWhiteSpace(x?.SupplierPartNumber) ?
                                    ((x?.ItemID?.ToLower().StartsWith("noncat") ?? false) ? x?.SupplierPartNumber : x?.ItemID)
                                    :
                                    x?.SupplierPartNumber;
            // When either note exists, the order note is appended after a " ---- " separator, even
            // if one side is empty.
            if (!string.IsNullOrWhiteSpace(x.CustomerNotes) || !string.IsNullOrWhiteSpace(CurrentOrderDetails.CustomerNotes))
            {
                x.CustomerNotes += " ---- " + CurrentOrderDetails.CustomerNotes;
            }

            x.ISA_USER2 = store; // insert store
            // A line marked for pickup is sent to the fixed location code and overrides any
            // earlier Location2.
            x.Location2 = x.LnPickupchecked ? "C0W10" : x.Location2;

            // Fills in the order's employee on every line item of the order, not just this one,
            // that has neither an employee name nor an ID.
            CurrentOrderDetails.LineItemBOs.Where(e => string.IsNullOrWhiteSpace(e.EmployeeName)
           && string.IsNullOrWhiteSpace(e.EmployeeID)).ToList().ForEach(f =>
           {
               f.EmployeeName = CurrentOrderDetails.EmployeeName;
               f.EmployeeID = CurrentOrderDetails.EmployeeID;
           });
        }

        /// <summary>
        /// Event-handler signature; navigates to the absolute home route while the progress bar is
        /// shown.
        /// </summary>
        private async void OnNavigateHome(object s, string e)
        {
            await progressBar.ShowProgressBar();
            await Shell.Current.GoToAsync("///HomePageScreen");
            await progressBar.HideProgressBar();
        }

        private void BuildEmployeeDropdownList()
        {
            EmployeeDropdownList = new ObservableCollection<string>();
            // Keeps one entry per distinct key, using the value of that key's first pair, in order
            // of first appearance.
            foreach (var x in EmployeeListCollection.GroupBy(emp => emp.Key).ToList())
            {
                EmployeeDropdownList.Add(x.FirstOrDefault().Value);
            }
        }

        private bool IsCurrentUser(KeyValuePair<string, string> x)
        {
            // Matches an employee pair whose key is the logged-in user's ID.
            return x.Key == user.UserID;
        }
    }
}
