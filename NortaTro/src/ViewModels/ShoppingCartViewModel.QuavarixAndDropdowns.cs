/*
 * Checks whether the cart's Quavarix items can be picked up nearby, and drives the cart's
 * dropdowns. CheckQuavarixItems gathers the matching line items and gets a postal code, either
 * from reverse-geocoding CurrentUserLocation or from AskForZipCode. It then calls the availability
 * API and fills the shared storeList with branches that stock every item. PickupTapped later reads
 * storeList to build a capped PickupDDList. The other handlers set DropdownValueType,
 * DropdownVisibility and the dropdown's contents. Whenever the availability check gives no usable
 * branch, the same block resets the delivery choice to "Ship-to" and calls SCScreen.UncheckPickup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using NortaTro.BOs; using NortaTro.Common; using NortaTro.Enums; using NortaTro.Models; using NortaTro.PopupScreens; using NortaTro.Resources; using NortaTro.Tables; using NortaTro.Views; using NortaTro.Dependencies;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;

namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        /// <summary>
        /// Runs the whole pickup check: build the request, resolve a postal code, call the API,
        /// then fill storeList or fall back to shipping. It shows the progress bar first, and each
        /// exit path hides it, either directly or through AskForZipCode. IsQuavarixAPISuccess and
        /// EnteredZipCode are left set for later use.
        /// </summary>
        public async Task CheckQuavarixItems()
        {
            try
            {
                await progressBar.ShowProgressBar();

                var geoCoder = new Xamarin.Forms.Maps.Geocoder();
                // The item list is rebuilt on every call so that repeated checks do not send items
                // from an earlier run.
                QuavarixAPIInputItems.quavarixItems = new List<QuavarixItems>();
                CurrentOrderDetails.LineItemBOs.ForEach(x =>
                {
                    // A line item counts when its supplier contains "quavarix" in any letter case,
                    // or when the supplier is exactly "DUNS". The part number is trimmed and the
                    // quantity is sent as a string.
                    if (x.Supplier.ToLower().Contains("quavarix") || x.Supplier == "DUNS")
                    {
                        QuavarixAPIInputItems.quavarixItems.Add(new QuavarixItems { QuavarixItemID = x.SupplierPartNum.Trim(), QuavarixQuantity = x.QTY.ToString() });
                    }
                });

                string responseZenrilin = "";

                try
                {
                    // Takes the first address string returned for the user's coordinates, or null
                    // when none comes back.
                    var possibleAddresses = (await geoCoder.GetAddressesForPositionAsync(new Xamarin.Forms.Maps.Position(CurrentUserLocation.Latitude, CurrentUserLocation.Longitude))).FirstOrDefault();
                    // Looks for whitespace followed by five digits and an optional "-dddd" suffix.
                    // For text ending in " 12345-6789", matches[0] is " 12345-6789" and Trim
                    // leaves "12345-6789".
                    Regex regex = new Regex(@"\b\s+\d{5}(-\d{4})?\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    // A null address makes Matches throw, which lands in the catch below, so the
                    // user is asked for a zip code there as well.
                    var matches = regex.Matches(possibleAddresses);
                    if (matches.Count > 0)
                    {
                        QuavarixAPIInputItems.postalCode = matches[0].ToString().Trim();
                    }
                    else 
                    {
                        // No postal code could be read from the address, so the popup asks for
                        // one. AskForZipCode hides the progress bar itself when the answer is
                        // blank.
                        var res = await AskForZipCode(true);
                        if (string.IsNullOrWhiteSpace(res))
                        {
                            // This is the fallback repeated on every failure path. Delivery is
                            // reset to "Ship-to" and the first visible group's shop, phone and
                            // store lists are cleared, but only when the current delivery option's
                            // supplier name contains "quavarix". UncheckPickup runs in every case.
                            if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix"))
                            {
                                SelectedDeliveryMethod = "Ship-to";
                                GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                                GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().Pickup_SelShop = "";
                                DeliveryOtpionSelShop = AppResources.Select;
                                DeliveryOptionIsStorePhNumberVisible = false;
                                DeliveryOptionPhoneNumber = "";
                                GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                                storeList = new ObservableCollection<StoreList>();
                            }
                            SCScreen.UncheckPickup();
                            return;
                        }
                        else
                        {
                            // Marks that the location came from a typed zip, so later distances
                            // are taken from the server rather than computed from GPS.
                            EnteredZipCode = true;
                            QuavarixAPIInputItems.postalCode = res.Trim();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reverse-geocoding failures are logged and then handled exactly like an
                    // address without a postal code.
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                    var res = await AskForZipCode(true);
                    if (string.IsNullOrWhiteSpace(res))
                    {
                        if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix"))
                        {
                            SelectedDeliveryMethod = "Ship-to";
                            GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                            GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().Pickup_SelShop = "";
                            DeliveryOtpionSelShop = AppResources.Select;
                            DeliveryOptionIsStorePhNumberVisible = false;
                            DeliveryOptionPhoneNumber = "";
                            GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                            storeList = new ObservableCollection<StoreList>();
                        }
                        SCScreen.UncheckPickup();
                        return;
                    }
                    else
                    {
                        EnteredZipCode = true;
                        QuavarixAPIInputItems.postalCode = res.Trim();
                    }
                }
                // On iOS the request goes through the platform's IBackgroundThreadAPICall service.
                // Other platforms call APIHelper directly, with the same module, method and input.
                if (Device.RuntimePlatform == Device.iOS)
                    responseZenrilin = await DependencyService.Get<IBackgroundThreadAPICall>().BackgroundAPICall(GARDETRA.Jalvavia.API.constants.moduleNames.Mobile, GARDETRA.Jalvavia.API.constants.methodNames.GetQuavarixAvailability, QuavarixAPIInputItems, APIType.GARDETRAMobile);
                else
                    responseZenrilin = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Mobile, GARDETRA.Jalvavia.API.constants.methodNames.GetQuavarixAvailability, QuavarixAPIInputItems, APIType.GARDETRAMobile, true);
                // Any response that does not contain "bad request" in any letter case is treated
                // as a reply to parse.
                if (!responseZenrilin.ToLower().Contains("bad request"))
                {
                    // Set here before parsing. Every failure branch below clears it, so it stays
                    // true only when storeList ends up non-empty.
                    IsQuavarixAPISuccess = true;
                    // The payload arrives as a JSON string that itself encodes a JSON string, so
                    // it is unwrapped twice before being parsed as QuavarixRTAResponseBO at the
                    // next step.
                    var response = (string)JsonConvert.DeserializeObject((string)JsonConvert.DeserializeObject(responseZenrilin));
                    // An empty unwrapped payload means no availability data. It gets a modal
                    // alert, unlike the short toasts used elsewhere.
                    if (string.IsNullOrWhiteSpace(response))
                    {
                        IsQuavarixAPISuccess = false;
                        if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix"))
                        {
                            SelectedDeliveryMethod = "Ship-to";
                            GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                            GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().Pickup_SelShop = "";
                            DeliveryOtpionSelShop = AppResources.Select;
                            DeliveryOptionIsStorePhNumberVisible = false;
                            DeliveryOptionPhoneNumber = "";
                            GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                            storeList = new ObservableCollection<StoreList>();
                        }
                        SCScreen.UncheckPickup();

                        await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PickupQuantity, AppResources.Ok);
                        await progressBar.HideProgressBar();
                        return;
                    }
                    else
                    {
                        // A malformed payload throws here and is handled by the outer catch, which
                        // shows the generic error toast.
                        QuavarixResponse = JsonConvert.DeserializeObject<QuavarixRTAResponseBO>(response);
                        if (QuavarixResponse.Pickup != null)
                        {
                            // The list is cleared before refilling, so branches from an earlier
                            // postal code do not linger.
                            storeList.Clear();
                            // Keeps only branches where every item has quantityAvailable above
                            // zero. A branch listing 3 items with 2 in stock gives 3 != 2 and is
                            // dropped. A branch with no items gives 0 == 0 and is kept.
                            QuavarixResponse.Pickup.Where(x => x.items.Count == x.items.Count(y => y.quantityAvailable > 0)).ForEach(z =>
                            {
                                // A branch whose data throws while being read, such as a missing
                                // address part, is skipped silently and the rest are still added.
                                try
                                {
                                    // With a typed zip the server's distance is used. Otherwise
                                    // the distance in miles is computed from the branch
                                    // coordinates to the user's GPS position.
                                    var Distance = EnteredZipCode ? z.branch.distance : Location.CalculateDistance(z.branch.latitude,z.branch.longitude, CurrentUserLocation.Latitude, CurrentUserLocation.Longitude, DistanceUnits.Miles);
                                    // The label joins address1, ", ", then address2 and state with
                                    // no separator, followed by " ~ " and the distance to two
                                    // decimals. A distance of 3.5 shows as "3.50 miles".
                                    // IsAllAvailable maps "y" in any letter case to "yes" and any
                                    // other value to "partial".
                                    storeList.Add(new StoreList
                                    {
                                        StoreAddress = $"{z.branch.branchAddress.address1 + ", " + z.branch.branchAddress.address2 + z.branch.branchAddress.state} ~ {string.Format("{0:0.00}", Distance)} miles",
                                        StoreDistance = Distance,
                                        Vendor_Loc = z.branch.defaultBranch,
                                        Phone_Num = z.branch.telephone,
                                        IsAllAvailable = z.allAvailable.ToLower() == "y" ? "yes" : "partial",
                                        OtherSuppliersVisibility = false
                                    });
                                }
                                catch (Exception)
                                {
                                }
                            });
                            // The progress bar is hidden before the empty check, so the toast
                            // below appears without it.
                            await progressBar.HideProgressBar();
                            // Every branch was filtered out or skipped, so pickup is unavailable
                            // and the shipping fallback applies.
                            if (storeList.Count == 0)
                            {
                                if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix"))
                                {
                                    SelectedDeliveryMethod = "Ship-to";
                                    GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                                    GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().Pickup_SelShop = "";
                                    DeliveryOtpionSelShop = AppResources.Select;
                                    DeliveryOptionIsStorePhNumberVisible = false;
                                    DeliveryOptionPhoneNumber = "";
                                    GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                                    storeList = new ObservableCollection<StoreList>();
                                }
                                SCScreen.UncheckPickup();
                                IsQuavarixAPISuccess = false;
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.Itemnotavailableforpickupnearbysorryfortheinconvenience);
                            }
                        }
                        else
                        {
                            // The response had no Pickup section at all, so the user is told to
                            // try another zip code.
                            if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix"))
                            {
                                SelectedDeliveryMethod = "Ship-to";
                                GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                                GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().Pickup_SelShop = "";
                                DeliveryOtpionSelShop = AppResources.Select;
                                DeliveryOptionIsStorePhNumberVisible = false;
                                DeliveryOptionPhoneNumber = "";
                                GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                                storeList = new ObservableCollection<StoreList>();
                            }
                            SCScreen.UncheckPickup();
                            IsQuavarixAPISuccess = false;
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.TrywithanotherZipcode);
                        }
                    }
                }
                else
                {
                    // The server answered with "bad request", so no availability was read.
                    if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix"))
                    {
                        SelectedDeliveryMethod = "Ship-to";
                        GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                        GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().Pickup_SelShop = "";
                        DeliveryOtpionSelShop = AppResources.Select;
                        DeliveryOptionIsStorePhNumberVisible = false;
                        DeliveryOptionPhoneNumber = "";
                        GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                        storeList = new ObservableCollection<StoreList>();
                    }
                    SCScreen.UncheckPickup();
                    IsQuavarixAPISuccess = false;
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.PickupQuantity);
                }
            }
            catch (Exception ex)
            { 
                // Catches anything thrown above, including parsing, the API call or a missing
                // visible group. It applies the same fallback and logs the exception.
                await progressBar.HideProgressBar();
                if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix"))
                {
                    SelectedDeliveryMethod = "Ship-to";
                    GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                    GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().Pickup_SelShop = "";
                    DeliveryOtpionSelShop = AppResources.Select;
                    DeliveryOptionIsStorePhNumberVisible = false;
                    DeliveryOptionPhoneNumber = "";
                    GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                    storeList = new ObservableCollection<StoreList>();
                }
                SCScreen.UncheckPickup();
                IsQuavarixAPISuccess = false;
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Shows ZipcodePoupup and returns its raw result as a string. On any exception it returns
        /// an empty string. For pickup the result is a bare zip. Otherwise it is "zip+country", and
        /// callers do their own parsing. Whatever the branch, the popup result itself is returned,
        /// not the parsed parts.
        /// </summary>
        public async Task<string> AskForZipCode(bool IsPickup = true, bool IsLocationRetrieved = false)
        {
            try
            {
                // The progress bar is hidden so the popup can be used, then shown again once it
                // closes.
                await progressBar.HideProgressBar();
                if (IsLocationRetrieved)
                {
                    // The location-failure toast appears only when IsLocationRetrieved is true.
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Couldnotretrievecurrentlocation);
                }
                var res = await Shell.Current.Navigation.ShowPopupAsync(new ZipcodePoupup(IsPickup, this));
                // On a non-empty pickup answer the progress bar stays visible, because
                // CheckQuavarixItems goes straight on to the API call.
                await progressBar.ShowProgressBar();
                // A blank pickup answer clears HasEnteredZipCode, hides the progress bar and
                // explains that a zip is required. The caller then sees the blank string and falls
                // back to shipping.
                if (string.IsNullOrWhiteSpace(res.ToString()) & IsPickup)
                {
                    SCScreen.HasEnteredZipCode = false;
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Pincoderequiredforfindingnearbystores);
                }
                else if (string.IsNullOrWhiteSpace(res.ToString()) && !IsPickup)
                {
                    SCScreen.HasEnteredZipCode = false;
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().LongAlert(AppResources.PincodeandCountryCoderequiredforfindingnearbystores);
                }
                else if (res.ToString().ToLower() == "cancel" && !IsPickup)
                {
                    SCScreen.HasEnteredZipCode = false;
                    await progressBar.HideProgressBar();
                }
                else if (!string.IsNullOrWhiteSpace(res.ToString()) && !IsPickup)
                {
                    string CountryCode = string.Empty;
                    string ZipCode = string.Empty;
                    // Splits on '+', so "12345+US" gives ZipCode "12345" and CountryCode "US".
                    var values = res.ToString().Split('+');
                    if (values.Length > 0)
                    {
                        CountryCode = values[1];
                        ZipCode = values[0];
                    }
                    // A missing country is reported before a missing zip. Either case clears
                    // HasEnteredZipCode and uses a long toast.
                    if (string.IsNullOrWhiteSpace(CountryCode))
                    {
                        SCScreen.HasEnteredZipCode = false;

                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().LongAlert(AppResources.CountryCoderequiredforfindingnearbystores);
                    }
                    else if (string.IsNullOrWhiteSpace(ZipCode))
                    {
                        SCScreen.HasEnteredZipCode = false;
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().LongAlert(AppResources.Pincoderequiredforfindingnearbylockers);
                    }
                }
                return res.ToString();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return string.Empty;
            }
        }
        public async void OnFavPageTapped()
        {
            try
            {
                // FavoritesHelper receives the current state and returns the new one. The heart
                // icon name then follows that returned state.
                IsFavPage = await new FavoritesHelper().HandleFavPageChange(IsFavPage, "Shopping Cart", "Shopping Cart", "ShoppingCartScreen", "/shoppingcart", user);
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Opens the shared dropdown in ship-to mode, listing the values of shiptoDt in dictionary
        /// order. The keyboard is hidden first.
        /// </summary>
        async void ShipToCommandClicked(object obj)
        {
            try
            {
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                DropdownValueType = DropDownType.ShipTo;
                DropdownVisibility = true;
                DropdownList = new ObservableCollection<string>(shiptoDt.Values.ToList());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Opens the shared dropdown in type mode.
        /// </summary>
        void TypeCommandClicked(object obj)
        {
            try
            {
                DropdownValueType = DropDownType.Type;
                DropdownVisibility = true;

                DropdownList = new ObservableCollection<string>();
                // Adds each distinct value of TypeCollection once, in first-seen order. Values {A,
                // B, A} give [A, B].
                foreach (var val in TypeCollection)
                {
                    if (!DropdownList.Contains(val.Value))
                    {
                        DropdownList.Add(val.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Shows the dropdown and resets DropDownValueCollection to an empty dictionary. It leaves
        /// DropdownValueType and DropdownList as they are.
        /// </summary>
        void MachineNoClicked(object obj)
        {
            try { 
                DropdownVisibility = true;
                DropDownValueCollection = new Dictionary<string, string>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Fills PickupDDList from storeList and opens the Quavarix pickup dropdown.
        /// </summary>
        public async void PickupTapped(object obj)
        {
            try
            {
                DropdownValueType = DropDownType.PickupShop;
                // With no location or no stores yet, the location lookup is run, which can fill
                // storeList. If the lookup still leaves the list empty, the dropdown does not
                // open.
                if (CurrentUserLocation == null || storeList == null || storeList.Count == 0)
                {
                    await progressBar.ShowProgressBar();
                    await SCScreen.GetCurrentLocation(true);
                    if (CurrentUserLocation == null || storeList == null || storeList.Count == 0)
                    {
                        return;
                    }
                }
                PickupDDList = new ObservableCollection<StoreList>();

                // Supplier "W000000036" shows up to 30 stores. Every other supplier shows up to
                // 10, so 45 stores become 30 or 10, and 4 stores stay 4.
                if (SupplierID == "W000000036")
                {
                    int Count = storeList.Count > 30 ? 30 : storeList.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        PickupDDList.Add(storeList[i]);
                    }
                }
                else
                {
                    int Count = storeList.Count > 10 ? 10 : storeList.Count;
                    // For "W999999999", storeList is replaced by a reordered copy that puts "go
                    // local" stores first. OrderBy keeps the existing order within each group, and
                    // the new order persists for later taps.
                    if (SupplierID == "W999999999")
                    {
                        storeList = new ObservableCollection<StoreList>(storeList.OrderBy(x => CustomSort(x.StoreAddress)).ToList());
                    }
                    for (int i = 0; i < Count; i++)
                    {
                        PickupDDList.Add(storeList[i]);
                    }
                }
                QuavarixDDVisbility = true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Gives the sort key used above: 0 for text starting with "go local" in any letter case,
        /// otherwise 1, so ascending order puts those stores first.
        /// </summary>
        static int CustomSort(string text)
        {
            if (text.ToLower().StartsWith("go local"))
                return 0; // highest sort order
            else
                return 1; // default sort order
        }
    }
}
