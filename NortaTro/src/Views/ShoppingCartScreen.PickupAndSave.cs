/*
 * Handles the cart page's pickup and HAL choices, work-order entry checks, and saving the cart
 * when the page is left. Checking Pickup or HAL leads to GetCurrentLocation. It checks location
 * permission, gets a position with a 10-second timeout, and hands it to the view model, which
 * finds nearest pickup stores or, after reverse geocoding, HAL locations; without a position it
 * falls back to a ZIP prompt. The fields location and cts carry that position and its cancellation
 * between the handlers and OnDisappearing. On leaving, OnDisappearing writes line items locally,
 * submits the order through placeorder with attachments encoded by convertImageFileToBase64, and
 * stores the order header.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API;
using constants = GARDETRA.Jalvavia.API.constants;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Models;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.ViewModels;
using ZXing.Net.Mobile.Forms;
using ZXing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NortaTro.Enums;
using System.Globalization;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using System.Threading;
using Sharpnado.CollectionView;
using FFImageLoading.Forms;
using System.Collections.ObjectModel;
using Xamarin.Forms.Maps;

namespace NortaTro.Views
{
    public partial class ShoppingCartScreen : ContentPage
    {
        /// <summary>
        /// IsPickup true means the position feeds nearest-store search for pickup; false means HAL,
        /// where the position is reverse-geocoded to a country and postal code. Every failure path
        /// sets location to null, so Pickup_CheckedChanged sees no position and skips showing the
        /// store list.
        /// </summary>
        public async Task GetCurrentLocation(bool IsPickup = true, GroupedOrderLineItem lineItemBO = null)
        {
            IsHal = true;
            string ZipCode = string.Empty;
            string CountryCode = string.Empty;
            // Reset before any ZIP prompt so the check after AskForZipCode reads only what that
            // prompt leaves in this shared field.
            HasEnteredZipCode = true;
            bool IsPermissionGrant = true;

            try
            {

                var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                // For pickup, only a Granted or Unknown status goes on without asking. The HAL
                // path always enters this branch and asks for permission itself below.
                if (status == PermissionStatus.Granted || status == PermissionStatus.Unknown || !IsPickup)
                {
                    // Only the HAL path requests permission here; pickup with a refused status
                    // goes to the outer else instead.
                    if (!IsPickup && status != PermissionStatus.Granted)
                    {
                        var requestStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                        if (requestStatus == PermissionStatus.Granted || status == PermissionStatus.Unknown)
                        {
                            IsPermissionGrant = true;
                        }
                        else if (requestStatus == PermissionStatus.Denied)
                        {
                            // On Denied, IsPermissionGrant becomes false, so after the prompt the
                            // check below returns before any geolocation call.
                            await progressBar.HideProgressBar();
                            IsPermissionGrant = false;
                            location = null;
                            if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.LocationPermissionAlert, AppResources.Yes, AppResources.Cancel))
                            {
                                DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.LocationAccessDenied);
                            }
                        }
                        else
                        {
                            // Any other result of the request, such as Restricted, ends the call
                            // silently after hiding the progress bar.
                            IsPermissionGrant = false;
                            await progressBar.HideProgressBar();
                            return;
                        }
                    }

                    if (!IsPermissionGrant)
                    {
                        return;
                    }
                    // Medium accuracy with a 10-second limit; the token source is kept in the cts
                    // field so OnDisappearing can cancel a lookup still running when the page
                    // closes.
                    var dr = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                    cts = new CancellationTokenSource();
                    location = new Location();
                    location = await Geolocation.GetLocationAsync(dr, cts.Token);

                    if (location != null)
                    {
                        // Stored on the view model so the store searches and the distance shown in
                        // Pickup_CheckedChanged use the same fix.
                        shoppingCartViewModel.CurrentUserLocation = location;
                        if (IsPickup)
                        {
                            await shoppingCartViewModel.CalculateNearestStores(false, lineItemBO);
                        }
                        else
                        {

                            // Only the first placemark is used; if none comes back, CountryCode
                            // stays empty and no HAL country entry can match it.
                            var locations = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                            var locationObj = locations?.FirstOrDefault();
                            if (locationObj != null)
                            {
                                CountryCode = locationObj.CountryCode;
                                ZipCode = locationObj.PostalCode;
                            }
                            var hallist = App.Database.GetHALCountryCode();
                            var IsCountryCodeValid = false;
                            // Scans the stored HAL country codes for an exact, case-sensitive
                            // match on the two-letter code and fetches HAL locations for the first
                            // match only, then stops.
                            foreach (var item in hallist)
                            {
                                if (item.COUNTRY_2CHAR == CountryCode)
                                {
                                    IsCountryCodeValid = true;
                                    await shoppingCartViewModel.GetHallLocation(ZipCode, CountryCode, location);
                                    break;
                                }
                                else
                                {
                                    IsCountryCodeValid = false;
                                }
                            }

                            // Also reached when the HAL country list is empty, since the flag
                            // starts false.
                            if (!IsCountryCodeValid)
                            {
                                await this.DisplayAlert(AppResources.Alert, AppResources.CountryCodeIsNotValid, AppResources.Ok);
                                return;
                            }

                        }
                    }
                    else
                    {
                        if (IsPickup)
                        {
                            // HasEnteredZipCode was set true at the start; returning while it is
                            // still true leaves the pickup state to whatever the ZIP prompt set
                            // up.
                            await shoppingCartViewModel.AskForZipCode(true, true);
                            if (HasEnteredZipCode)
                            {
                                return;
                            }
                            else
                            {
                                location = null;
                                // Pickup stays checked when the cart holds refrigerant items and
                                // the suppliers are the same; otherwise it is unchecked. The same
                                // rule repeats in each failure path below.
                                if (shoppingCartViewModel.CartItemsContains_Refrigerant && !shoppingCartViewModel.SupplierNotSame)
                                {
                                    Pickup.IsChecked = true;
                                }
                                else
                                {
                                    Pickup.IsChecked = false;
                                }
                                return;
                            }
                        }
                        else
                        {
                            // With no fix, hold-at-location asks for a ZIP and country code ("zip+country") instead.
                            var zipAndCountry = (await shoppingCartViewModel.AskForZipCode(false, true)).Split('+');
                            // Runs the HAL lookup only when the reply splits into exactly two
                            // non-blank parts; a cancelled or malformed reply skips it. For
                            // example, "12345 + XX" gives zip "12345" and country "XX" after
                            // trimming.
                            if (zipAndCountry.Length == 2 && !string.IsNullOrWhiteSpace(zipAndCountry[0]) && !string.IsNullOrWhiteSpace(zipAndCountry[1]))
                            {
                                await shoppingCartViewModel.GetHallLocation(zipAndCountry[0].Trim(), zipAndCountry[1].Trim(), null);
                            }
                            location = null;
                            return;
                        }

                    }
                }
                else
                {
                    // Reached for pickup when permission is neither Granted nor Unknown, for
                    // example Denied.
                    await progressBar.HideProgressBar();
                    location = null;
                    if (shoppingCartViewModel.CartItemsContains_Refrigerant && !shoppingCartViewModel.SupplierNotSame)
                    {
                        Pickup.IsChecked = true;
                    }
                    else
                    {
                        Pickup.IsChecked = false;
                    }
                    // Yes opens the app's permission settings; Cancel shows a short
                    // location-denied message.
                    if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.LocationPermissionAlert, AppResources.Yes, AppResources.Cancel))
                    {
                        DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.LocationAccessDenied);
                    }

                    return;
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // The specific location exceptions are caught before the general one. Each catch
                // hides the progress bar, shows its own message, clears location, applies the
                // refrigerant pickup rule, unchecks HAL and logs the exception.
                await progressBar.HideProgressBar();
                // Handle not supported on device exception
                await DisplayAlert(AppResources.Error, AppResources.Featurenotsupportedonthisdevice, AppResources.Ok);
                location = null;
                if (shoppingCartViewModel.CartItemsContains_Refrigerant && !shoppingCartViewModel.SupplierNotSame)
                {
                    Pickup.IsChecked = true;
                }
                else
                {
                    Pickup.IsChecked = false;
                }
                HALcheckbox.IsChecked = false;
                ExceptionHandling.writeExceptionData(fnsEx.ToString());
            }
            catch (FeatureNotEnabledException fneEx)
            {
                await progressBar.HideProgressBar();
                // Handle not enabled on device exception
                await DisplayAlert(AppResources.Error, AppResources.Pleaseturnonlocation, AppResources.Ok);
                location = null;
                if (shoppingCartViewModel.CartItemsContains_Refrigerant && !shoppingCartViewModel.SupplierNotSame)
                {
                    Pickup.IsChecked = true;
                }
                else
                {
                    Pickup.IsChecked = false;
                }
                HALcheckbox.IsChecked = false;
                ExceptionHandling.writeExceptionData(fneEx.ToString());
            }
            catch (PermissionException pEx)
            {
                await progressBar.HideProgressBar();
                // Handle permission exception
                await DisplayAlert(AppResources.Error, AppResources.Locationpermissionisnotgranted, AppResources.Ok);
                location = null;
                if (shoppingCartViewModel.CartItemsContains_Refrigerant && !shoppingCartViewModel.SupplierNotSame)
                {
                    Pickup.IsChecked = true;
                }
                else
                {
                    Pickup.IsChecked = false;
                }
                HALcheckbox.IsChecked = false;
                ExceptionHandling.writeExceptionData(pEx.ToString());
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                // Unable to get location
                await DisplayAlert(AppResources.Error, AppResources.Unabletogetlocation, AppResources.Ok);
                location = null;
                if (shoppingCartViewModel.CartItemsContains_Refrigerant && !shoppingCartViewModel.SupplierNotSame)
                {
                    Pickup.IsChecked = true;
                }
                else
                {
                    Pickup.IsChecked = false;
                }
                HALcheckbox.IsChecked = false;
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Async void override, so every step sits inside the try; an exception escaping it could
        /// not be awaited by the caller.
        /// </summary>
        protected override async void OnDisappearing()
        {
            try
            {
                // Stops a geolocation request started by GetCurrentLocation that has not yet
                // finished.
                if ((cts != null) && !cts.IsCancellationRequested)
                    cts.Cancel();

                base.OnDisappearing();
                // Saving only happens when the local line-item table has rows; an empty cart
                // leaves the order header untouched.
                if (App.Database.GetOrderLineItemsTable().Count > 0)
                {
                    // Line items are written locally first, then placeorder sends them, then the
                    // page data is reloaded. The header is written after the reload.
                    App.Database.UpdateLineItem(shoppingCartViewModel.CurrentOrderDetails.LineItemBOs);
                    await progressBar.ShowProgressBar();
                    await placeorder();
                    await ShoppingCartPageLoadUtility.ShoppingCartPageLoad(progressBar);
                    await progressBar.HideProgressBar();
                    var orderHead = App.Database.GetOrderHeader();
                    if (orderHead != null)
                    {
                        orderHead.Shipto_Saved = shoppingCartViewModel.CurrentOrderDetails.ShipTo;
                        orderHead.EmployeeID = shoppingCartViewModel.CurrentOrderDetails.EmployeeID;
                        orderHead.CustomerNotes = shoppingCartViewModel.CurrentOrderDetails.CustomerNotes;
                        // The machine number is copied only when the app property WOAssetID exists
                        // and is not blank.
                        if (Application.Current.Properties.ContainsKey("WOAssetID") && !string.IsNullOrWhiteSpace(Convert.ToString(Application.Current.Properties["WOAssetID"])))
                        {
                            orderHead.MachineNo = shoppingCartViewModel.CurrentOrderDetails.MachineNo;
                        }
                        // Due date must be month/day/four-digit-year text; any other format throws
                        // here, the outer catch logs it, and the header is not saved.
                        orderHead.DueDate = DateTime.ParseExact(shoppingCartViewModel.CurrentOrderDetails.DueDate, "MM/dd/yyyy", CultureInfo.CurrentCulture);
                        App.Database.InsertWOandShipTo(orderHead);
                    }
                    else
                    {
                        var mahinno = "";
                        if (Application.Current.Properties.ContainsKey("WOAssetID") && !string.IsNullOrWhiteSpace(Convert.ToString(Application.Current.Properties["WOAssetID"])))
                        {
                            mahinno = (shoppingCartViewModel.CurrentOrderDetails.MachineNo);
                        }
                        // With no stored header, a new one is built from the same order fields and
                        // saved through the same insert call.
                        OrderDetailsTable orderHeaderdetails = new OrderDetailsTable() { Shipto_Saved = shoppingCartViewModel.CurrentOrderDetails.ShipTo, EmployeeID = shoppingCartViewModel.CurrentOrderDetails.EmployeeID, CustomerNotes = shoppingCartViewModel.CurrentOrderDetails.CustomerNotes, MachineNo = mahinno, DueDate = DateTime.ParseExact(shoppingCartViewModel.CurrentOrderDetails.DueDate, "MM/dd/yyyy", CultureInfo.CurrentCulture) };
                        App.Database.InsertWOandShipTo(orderHeaderdetails);
                    }
                }
            }
            catch (Exception e)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(e.ToString());
            }

        }

        /// <summary>
        /// Builds base64 attachments for qualifying line items, merges file paths into
        /// ItemImagePath, then posts the whole order to the SubmitOrder API with IsOrderPlaced
        /// false. The API result is not read.
        /// </summary>
        public async Task placeorder()
        {

            // An item qualifies when its FilePath list is empty and either it is a non-catalog
            // item with an image path whose ItemID is blank or contains "noncat", or its image
            // path ends in ".pdf".
            shoppingCartViewModel.CurrentOrderDetails.LineItemBOs.Where(item => (item.ItemType == LineItemType.NonCatItem && ((string.IsNullOrWhiteSpace(item.ItemID) || item.ItemID.ToLower().Contains("noncat")) && !string.IsNullOrWhiteSpace(item.ItemImagePath)) || (!string.IsNullOrWhiteSpace(item.ItemImagePath) && item.ItemImagePath.EndsWith(".pdf"))) && item.FilePath.Count == 0).ToList().ForEach(x =>
            {
                x.HasAttachment = true;
                x.ByteArray = new List<Dictionary<string, string>>();
                // ItemImagePath may hold several paths joined by '|'; each non-blank one becomes
                // one single-entry dictionary of file name to base64 content.
                var PathArray = x?.ItemImagePath?.Split('|');
                if (PathArray != null)
                {
                    PathArray.ForEach(y =>
                    {
                        var fileName = y.Split('/').LastOrDefault();
                        if (!string.IsNullOrWhiteSpace(y))
                        {
                            Dictionary<string, string> fileEntry = new Dictionary<string, string>();


                            // HEIC, HEIF and WEBP names get a jpg extension; for example
                            // "dir/photo.heic" is keyed as "photo.jpg". convertImageFileToBase64
                            // sends these formats to the JPG conversion, so the key matches the
                            // content.
                            if (fileName.ToLower().EndsWith("heic") || fileName.ToLower().EndsWith("heif") || fileName.ToLower().EndsWith("webp"))
                            {
                                var array = fileName.Split('.');
                                array[array.Length - 1] = "jpg";
                                fileName = string.Join(".", array);
                            }
                            // Conversion errors are logged inside convertImageFileToBase64, which
                            // then returns an empty string, so the entry is still added with empty
                            // content.
                            fileEntry.Add(fileName, convertImageFileToBase64(y));
                            x.ByteArray.Add(fileEntry);
                        }
                    });
                }
            });


            // Appends each FilePath entry not already present to ItemImagePath with a '|'
            // separator. This runs after conversion, so appended paths are never base64-encoded in
            // the step above.
            shoppingCartViewModel.CurrentOrderDetails.LineItemBOs.ForEach(x =>
            {
                if (x.FilePath != null && x.FilePath.Count > 0)
                {
                    // Paths already appended by an earlier call are not added again.
                    x.FilePath.ForEach(x.AppendImagePath);
                }
            });

            await APIHelper.CallAPIAsync(constants.moduleNames.Mobile, constants.methodNames.Mobile_SubmitOrder,
                new
                {
                    CurrentOrderDetails = shoppingCartViewModel.CurrentOrderDetails,
                    IsOrderPlaced = false,
                    User = shoppingCartViewModel.user
                }, APIType.GARDETRAMobileSecure);

        }
        /// <summary>
        /// Returns the file content as base64, or an empty string if reading or conversion throws.
        /// jpg, png, jpeg and pdf files go through size-based compression; every other extension
        /// goes to the platform ConvertImgToJpg service.
        /// </summary>
        public static string convertImageFileToBase64(string filepath)
        {
            string base64string = string.Empty;
            try

            {
                byte[] byteArray;
                // The extension is the text after the last '.', lower-cased; a path with no '.'
                // compares the whole lower-cased path and so takes the ConvertImgToJpg branch.
                if (!(filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() == "jpg" || filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() == "png" ||
                    filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() == "jpeg" || filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() == "pdf"))
                {
                    long Imagesize = File.ReadAllBytes(filepath).Length / 1000000;
                    byteArray = File.ReadAllBytes(filepath);
                    base64string = DependencyService.Get<IConvertImage>().ConvertImgToJpg(byteArray);
                }
                else
                {
                    if (Device.RuntimePlatform == "Android")
                    {
                        // Size is whole megabytes by integer division: up to 2 (under 3,000,000
                        // bytes) is sent unchanged, over 10 (11,000,000 bytes or more) is
                        // compressed with 80, anything between with 60. For example, 5,400,000
                        // bytes gives 5 and uses 60.
                        byteArray = File.ReadAllBytes(filepath).Length / 1000000 <= 2 ? File.ReadAllBytes(filepath) : File.ReadAllBytes(filepath).Length / 1000000 > 10 ? DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 80) : DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 60);
                    }
                    else
                    {
                        // Non-Android platforms use the same size bands with 30 for the largest
                        // files and 40 for the middle band.
                        byteArray = File.ReadAllBytes(filepath).Length / 1000000 <= 2 ? File.ReadAllBytes(filepath) : File.ReadAllBytes(filepath).Length / 1000000 > 10 ? DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 30) : DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 40);
                    }

                    base64string = System.Convert.ToBase64String(byteArray);
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
            return base64string;
        }
        /// <summary>
        /// Hides only the pickup label and store drop-down; the view model's pickup flags are left
        /// as they are.
        /// </summary>
        public void HidePickupDropDown()
        {
            PickupLabel.IsVisible = false;
            PickupShopDDown.IsVisible = false;
        }
        /// <summary>
        /// Async void handler, so all work sits in the try. Checking Pickup disables HAL, makes
        /// sure a location exists, and shows the store list. Unchecking hides all pickup controls
        /// and re-enables HAL. The AllItemsLowes and refrigerant overrides then run in either case.
        /// </summary>
        private async void Pickup_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                // A single space rather than an empty string clears the store phone number.
                shoppingCartViewModel.StorePhoneNumber = " ";
                if (Pickup.IsChecked)
                {
                    shoppingCartViewModel.IsHALChecked = false;
                    shoppingCartViewModel.IsHALEnabled = false;
                    await progressBar.ShowProgressBar();
                    orderheader = App.Database.GetOrderHeader();
                    // IsBentonPickupStore is true only when a saved header has a ShipTo that
                    // matches a bentonvilleStoreList entry by StoreId, and that entry's VendorId
                    // equals the current supplier ID.
                    if (orderheader == null || string.IsNullOrWhiteSpace(orderheader.ShipTo) || bentonvilleStoreList.Where(x => x.StoreId == orderheader.ShipTo && x.VendorId == shoppingCartViewModel.SupplierID).Count() == 0)
                        IsBentonPickupStore = false;
                    else
                    {
                        IsBentonPickupStore = true;
                    }
                    // A location is fetched only if none is held yet, which is why CheckHALStores
                    // clears it; for AllItemsLowes carts no lookup happens.
                    if (location == null && !AllItemsLowes)
                    {
                        shoppingCartViewModel.IsCalculatingLocation = true;
                        await GetCurrentLocation();
                        shoppingCartViewModel.IsCalculatingLocation = false;
                    }
                    // Shown again because GetCurrentLocation hides the progress bar on its failure
                    // paths.
                    await progressBar.ShowProgressBar();
                    if (location != null)
                    {
                        if (IsBentonPickupStore)
                        {
                            PickupShopDDown.IsEnabled = false;
                            // The saved address is geocoded and its distance to the user's
                            // position is appended in miles to two decimals. For example, 3.456
                            // miles turns "Store A" into "Store A ~ 3.46 miles".
                            if (userDictionary != null && !string.IsNullOrWhiteSpace(userDictionary.Value))
                            {
                                var positions = await geoCoder.GetPositionsForAddressAsync(userDictionary.Value);
                                if (positions != null)
                                {
                                    var distance = Location.CalculateDistance(positions.FirstOrDefault().Latitude, positions.FirstOrDefault().Longitude, shoppingCartViewModel.CurrentUserLocation, DistanceUnits.Miles);
                                    userDictionary.Value = userDictionary.Value + " ~ " + string.Format("{0:0.00}", distance) + " miles";
                                }
                            }
                            // Falls back to the ShipToCollection display value whose key equals
                            // the header's ShipTo when no address text is held.
                            PickupShopDDown.SelectedText = (userDictionary == null || string.IsNullOrWhiteSpace(userDictionary.Value))
                                ? shoppingCartViewModel.ShipToCollection.Where(x => x.Key == orderheader.ShipTo).FirstOrDefault().Value
                                : userDictionary.Value;
                        }

                        PickupShopDDown.IsVisible = true;
                        shoppingCartViewModel.IsPickupChecked = true;
                        PickupLabel.IsVisible = true;
                        // For supplier ID "w999999999", compared case-insensitively, with the same
                        // supplier, only stores with StoreDistance up to 200 are kept. If none
                        // remain, a message shows for two seconds and pickup is undone.
                        if (!string.IsNullOrWhiteSpace(shoppingCartViewModel.SupplierID) && shoppingCartViewModel.SupplierID.ToLower() == "w999999999" && !shoppingCartViewModel.SupplierNotSame)
                        {
                            shoppingCartViewModel.storeList = new ObservableCollection<StoreList>(shoppingCartViewModel.storeList.Where(x => x.StoreDistance <= 200).ToList());
                            if(shoppingCartViewModel.storeList == null || shoppingCartViewModel.storeList.Count == 0)
                            {
                                DependencyService.Get<IMessage>().ShortAlert("No Pick-Up location available within 200 miles.");
                                await Task.Delay(2000);
                                PickupShopDDown.IsVisible = false;
                                shoppingCartViewModel.IsPickupChecked = false;
                                PickupLabel.IsVisible = false;
                                UncheckPickup();
                            }
                        }
                        shoppingCartViewModel.SelShop = AppResources.Select;
                        shoppingCartViewModel.SelHALShop = AppResources.Select;

                        await progressBar.HideProgressBar();

                        // The Quavarix supplier is recognised by name, case-insensitively, or by
                        // ID W000000036, and gets its own availability check. Other suppliers show
                        // the dots only for a non-Bentonville store and a non-empty store list.
                        if (shoppingCartViewModel.SupplierName.ToLower() == "w w quavarix" || shoppingCartViewModel.SupplierID == "W000000036")
                        {
                            QuavarixAvailDots.IsVisible = true;
                            await shoppingCartViewModel.CheckQuavarixItems();
                        }
                        else
                        {
                            OtherSplrsAvailDots.IsVisible = !IsBentonPickupStore;
                            if (shoppingCartViewModel.storeList == null || shoppingCartViewModel.storeList.Count == 0)
                            {
                                OtherSplrsAvailDots.IsVisible = false;
                            }
                        }
                    }
                }
                else
                {
                    OtherSplrsAvailDots.IsVisible = false;
                    QuavarixAvailDots.IsVisible = false;
                    PickupShopDDown.IsVisible = false;
                    shoppingCartViewModel.IsPickupChecked = false;
                    shoppingCartViewModel.SelShop = AppResources.Select;
                    shoppingCartViewModel.SelHALShop = AppResources.Select;
                    PickupLabel.IsVisible = false;
                    shoppingCartViewModel.IsStorePhNumberVisible = false;
                    shoppingCartViewModel.IsHALEnabled = true;
                }
                // These two checks run after both branches, so their visibility settings override
                // the ones above.
                if(AllItemsLowes)
                {
                    // For AllItemsLowes carts the store drop-down and label are always hidden.
                    PickupShopDDown.IsVisible = PickupLabel.IsVisible = !AllItemsLowes;
                    shoppingCartViewModel.StorePhoneNumber = " ";
                }
                // Checked last, so a refrigerant cart with the same supplier keeps the drop-down
                // and label visible even after the AllItemsLowes override.
                if (shoppingCartViewModel.CartItemsContains_Refrigerant && !shoppingCartViewModel.SupplierNotSame)
                {
                    PickupShopDDown.IsVisible = true;
                    PickupLabel.IsVisible = true;
                }
                await progressBar.HideProgressBar();
            }
            catch(Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }


        /// <summary>
        /// The HAL store list is emptied before either branch, so CheckHALStores counts only stores
        /// loaded by its own SetHALLocation call.
        /// </summary>
        private async void HAL_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            HasEnteredZipCode = true;
            shoppingCartViewModel.halstoreList = new ObservableCollection<HALStoreList>();
            if (checkbox.IsChecked)
            {

                await CheckHALStores();
            }

            else
            {
                // Unchecking restores pickup visibility through the view model and clears HAL
                // details from the order, so no HAL selection remains attached to it.
                shoppingCartViewModel.AssignPickupVisibility();
                HALDDown.IsVisible = false;
                shoppingCartViewModel.IsHALChecked = false;
                shoppingCartViewModel.SelShop = AppResources.Select;
                shoppingCartViewModel.SelHALShop = AppResources.Select;
                HALLabel.IsVisible = false;
                shoppingCartViewModel.HALErrorVisible = false;
                shoppingCartViewModel.CurrentOrderDetails.HALDetailsBOs = null;
                shoppingCartViewModel.IsStorePhNumberVisible = false;
            }
        }

        /// <summary>
        /// Errors from setting the checkbox are logged, not thrown, so callers can use this from
        /// any path.
        /// </summary>
        public void UncheckHal()
        {
            try
            {
                HALcheckbox.IsChecked = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Turns HAL on only when the order's ship-to name matches a ShipToCollection value and at
        /// least one HAL store is found. Otherwise it unchecks HAL and restores pickup visibility
        /// through AssignPickupVisibility.
        /// </summary>
        public async Task CheckHALStores()
        {
            try
            {
                shoppingCartViewModel.IsPickupEnabled = false;
                // The display name is trimmed at both ends before the exact comparison with the
                // collection values.
                if (shoppingCartViewModel.ShipToCollection.Where(x => x.Value == shoppingCartViewModel.CurrentOrderDetails.ShipToDisplayName.TrimStart().TrimEnd()).Count() == 0)

                {
                    await Shell.Current.DisplayAlert(AppResources.Alert + "!", "Please select any valid Ship To.", AppResources.Ok);
                    HALcheckbox.IsChecked = false;
                    return;
                }
                await progressBar.ShowProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.HalLocationToast);
                // The view model fills halstoreList; the count below is read after this call.
                await shoppingCartViewModel.SetHALLocation();
                //show HAL locations
                if (shoppingCartViewModel.halstoreList.Count > 0)
                {
                    HALDDown.IsVisible = true;
                    shoppingCartViewModel.IsHALChecked = true;
                    shoppingCartViewModel.SelShop = AppResources.Select;
                    shoppingCartViewModel.SelHALShop = AppResources.Select;
                    HALLabel.IsVisible = true;
                    // Clearing location makes a later Pickup check fetch a fresh position instead
                    // of reusing this one.
                    location = null;
                }
                else
                {
                    //When hal-locations are not processed successfully
                    shoppingCartViewModel.IsHALChecked = false;
                    HALcheckbox.IsChecked = false;
                    shoppingCartViewModel.AssignPickupVisibility();
                }
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                shoppingCartViewModel.IsHALChecked = false;
                HALcheckbox.IsChecked = false;
                shoppingCartViewModel.AssignPickupVisibility();
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// On losing focus, only a work order of exactly 9 characters is sent to ValidateWO. For
        /// example, "123456789" is validated, while "12345" or a null value shows the error. A
        /// focus-gained event also shows the error.
        /// </summary>
        private void WOTxtUnfocused(object sender, FocusEventArgs e)
        {
            var WorkOrder = shoppingCartViewModel.CurrentOrderDetails.WorkOrder;
            if (!e.IsFocused)
            {
                if (WorkOrder?.Length == 9)
                {
                    shoppingCartViewModel.ValidateWO();
                }
                else
                {
                    shoppingCartViewModel.WorkOrderErrorVisible = true;
                }

            }
            else
            {
                shoppingCartViewModel.WorkOrderErrorVisible = true;
            }
        }

        private void WOEntry_TextChanged(object sender, TextChangedEventArgs e)
        {

            // The error shows only for a blank work order, and not while the page is loading or
            // after the order is placed; any text at all hides it.
            if (string.IsNullOrWhiteSpace(shoppingCartViewModel.CurrentOrderDetails.WorkOrder) && !IsPageload && !shoppingCartViewModel.IsOrderPlaced)
            {
                shoppingCartViewModel.WorkOrderErrorVisible = true;
            }
            else
            {
                shoppingCartViewModel.WorkOrderErrorVisible = false;
            }
        }

        public void updateSearchList()
        {
            // Rebuilds the search set from the ship-to display values; repeated values collapse to
            // one entry, and an empty collection gives an empty set.
            hashSet = shoppingCartViewModel.ShipToCollection.Count > 0 ? new HashSet<string>(shoppingCartViewModel.ShipToCollection.Values) : new HashSet<string>();
        }
    }


}
