/*
 * Builds the list of pickup stores for the shopping cart and the pickup dropdown.
 * CalculateNearestStores loads vendor pickup addresses from the mobile API into
 * PickupVendorAddressesList on the first call and reuses them after that. It keeps the addresses
 * whose name or vendor ID matches the supplier, geocodes any that lack coordinates, and measures
 * miles from CurrentUserLocation. It then rebuilds storeList, nearest first.
 * DeliveryOptionPickupTapped needs CurrentUserLocation and a non-empty storeList, asking SCScreen
 * for the location when they are missing. It then copies a capped number of the visible cart
 * group's StoreList entries into PickupDDList.
 */
using Microsoft.VisualStudio.Services.Common;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        #region Commands
        /// <summary>
        /// Handler for tapping the pickup delivery option; as async void, exceptions that escape it
        /// cannot be awaited by the caller, so everything is wrapped in the try below.
        /// </summary>
        public async void DeliveryOptionPickupTapped(object obj)
        {
            try
            {
                // Records which dropdown is being shown before any early return, so
                // DropdownValueType is set even when the method gives up below.
                DropdownValueType = DropDownType.DeliveryOptionPicup;
                // Both a user location and at least one computed store are needed; otherwise the
                // location is requested once and the conditions are checked again.
                if (CurrentUserLocation == null || storeList == null || storeList.Count == 0)
                {
                    await progressBar.ShowProgressBar();
                    await SCScreen.GetCurrentLocation();
                    // If SCScreen.GetCurrentLocation still leaves the location or stores missing,
                    // the dropdown is not opened and PickupDDList keeps its previous contents.
                    if (CurrentUserLocation == null || storeList == null || storeList.Count == 0) { return; }
                }
                // Only the first visible group in GroupedOrderList is used; when none is visible,
                // SupplierIteminCart is null and the dropdown opens with an empty list.
                var SupplierIteminCart = GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault();

                // A fresh collection each tap, so entries from an earlier tap never carry over.
                PickupDDList = new ObservableCollection<StoreList>();
                if (SupplierIteminCart != null && SupplierIteminCart.StoreList != null && SupplierIteminCart.StoreList.Count > 0)
                {
                    // This supplier ID gets a longer dropdown than every other supplier.
                    if (CurrentDeliveryOptionItem.SupplierID == "W000000036")
                    {
                        // Caps the entries at 30, for example 45 stores give 30 entries and 4
                        // stores give all 4.
                        int recordsCount = SupplierIteminCart.StoreList.Count > 30 ? 30 : SupplierIteminCart.StoreList.Count;
                        for (int PickupcountindDD = 0; PickupcountindDD < recordsCount; PickupcountindDD++)
                        {
                            PickupDDList.Add(SupplierIteminCart.StoreList[PickupcountindDD]);
                        }
                    }
                    else
                    {
                        // Other suppliers are capped at 10 entries, for example 25 stores give 10;
                        // the count does not change with the sort below, so computing it first is
                        // fine.
                        int recordsCount = SupplierIteminCart.StoreList.Count > 10 ? 10 : SupplierIteminCart.StoreList.Count;
                        // For this supplier ID only, the group's StoreList is replaced by a copy
                        // ordered by CustomSort of each StoreAddress, so the first 10 taken follow
                        // that order instead of the stored one.
                        if (CurrentDeliveryOptionItem.SupplierID == "W999999999")
                        {
                            SupplierIteminCart.StoreList = new ObservableCollection<StoreList>(SupplierIteminCart.StoreList.OrderBy(x => CustomSort(x.StoreAddress)).ToList());
                        }
                        // Copies the first recordsCount stores in their current order; the list is
                        // not re-sorted here for other suppliers.
                        for (int PickupcountindDD = 0; PickupcountindDD < recordsCount; PickupcountindDD++)
                        {
                            PickupDDList.Add(SupplierIteminCart.StoreList[PickupcountindDD]);
                        }
                    }
                }
                // The dropdown is made visible even when no group or stores matched, in which case
                // it shows an empty PickupDDList.
                DeliveryOptionQuavarixDDVisbility = true;
            }
            catch (Exception ex)
            {
                // Failures are only logged; the dropdown visibility is left as it was before the
                // exception.
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }


        /// <summary>
        /// Fills storeList with the supplier's pickup stores sorted by distance. It uses the line
        /// item's supplier when lineItemBO is given and the view model's SupplierName and
        /// SupplierID otherwise. AllowQuavarix makes the call append to storeList instead of
        /// replacing it.
        /// </summary>
        public async Task CalculateNearestStores(bool AllowQuavarix, GroupedOrderLineItem lineItemBO = null)
        {
            try
            {
                // Because the non-short-circuit | binds tighter than ||, this runs when the
                // supplier name lacks "quavarix", when AllowQuavarix is set, or when a line item
                // is given. SupplierName.ToLower() is always evaluated, so SupplierName must not
                // be null.
                if (!SupplierName.ToLower().Contains("quavarix") | AllowQuavarix || lineItemBO != null)
                {
                    // The progress bar is shown only when the condition above passes; when it
                    // fails the method does nothing at all.
                    await progressBar.ShowProgressBar();
                    // An empty cache triggers the API load; a non-empty cache is reused, so the
                    // vendor addresses are fetched at most until one load succeeds.
                    if (PickupVendorAddressesList.Count == 0)
                    {

                        // Calls the Pickup_Vendor method of the mobile module with no parameters
                        // and receives the raw response text.
                        string resultPV = await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.Pickup_Vendor, string.Empty, APIType.GARDETRAMobile, true);
                        // A response containing "Error" is treated as a failure: storeList and the
                        // cache stay untouched, so the next call tries the API again.
                        if (!resultPV.Contains("Error"))
                        {
                            // The response is a JSON string literal whose content is itself JSON,
                            // so it is decoded once to a plain string here and again into a
                            // DataTable below.
                            resultPV = (string)JsonConvert.DeserializeObject(resultPV);
                            if (!string.IsNullOrWhiteSpace(resultPV))
                            {
                                // Column names read below must exist in the returned table, or the
                                // indexer throws and the outer handler shows the error alert.
                                DataTable dt = JsonConvert.DeserializeObject<DataTable>(resultPV);
                                // Maps each row to a PickupVendors. Missing latitude or longitude
                                // becomes an empty string, which later triggers geocoding. Numbers
                                // are written with the invariant culture so they parse back the
                                // same on any device locale.
                                PickupVendorAddressesList = (from dr in dt.Rows.Cast<DataRow>()
                                                             select new PickupVendors
                                                             {
                                                                 // VNDR_LOC is read from the ADDRESS3 column, not
                                                                 // from a column of the same name.
                                                                 VNDR_LOC = dr["ADDRESS3"].ToString(),
                                                                 ADDRESS1 = dr["ADDRESS1"].ToString(),
                                                                 CITY = dr["CITY"].ToString(),
                                                                 STATE = dr["STATE"].ToString(),
                                                                 POSTAL = dr["POSTAL"].ToString(),
                                                                 PHONE = dr["PHONE"].ToString(),
                                                                 NAME1 = dr["NAME1"].ToString(),
                                                                 LATITUDE = Convert.IsDBNull(dr["LATITUDE"]) ? "" : Convert.ToString(dr["LATITUDE"], CultureInfo.InvariantCulture),
                                                                 LONGITUDE = Convert.IsDBNull(dr["LONGITUDE"]) ? "" : Convert.ToString(dr["LONGITUDE"], CultureInfo.InvariantCulture),
                                                                 VENDOR_ID = dr["VENDOR_ID"].ToString()


                                                             }).ToList();

                                // Reused for every store; it is always set by CalculateDistance
                                // before the store that uses it is added.
                                double StoreDistance = 0;
                                // Distinct compares with the default equality of PickupVendors,
                                // and the result is what gets cached for later calls.
                                PickupVendorAddressesList = PickupVendorAddressesList.Distinct().ToList();
                                // With AllowQuavarix set, the stores already in the list are kept
                                // and the new ones are appended to them.
                                if (!AllowQuavarix)
                                    storeList.Clear();
                                // Without a line item, matching uses the view model's own
                                // SupplierName and SupplierID; with one, the line item's values
                                // are used instead.
                                if (lineItemBO == null)
                                {
                                    // A vendor matches on a trimmed, case-insensitive name or
                                    // vendor ID. For example NAME1 " Acme " matches SupplierName
                                    // "ACME". The null-conditional operators let a null on either
                                    // side compare as null without throwing.
                                    foreach (var store1 in PickupVendorAddressesList.Where(x => x.NAME1?.Trim().ToLower() == SupplierName?.Trim().ToLower() || x.VENDOR_ID?.Trim().ToLower() == SupplierID?.Trim().ToLower()).Distinct())
                                    {
                                        // Coordinates found by geocoding are written back into
                                        // this cached object, so later calls reuse them instead of
                                        // geocoding the same address again.
                                        var store = store1;
                                        // Any exception for one store drops only that store,
                                        // including geocoding that finds no location and leaves
                                        // FirstOrDefault null; the loop continues with the next
                                        // vendor.
                                        try
                                        {
                                            //update lat and long
                                            if (String.IsNullOrWhiteSpace(store.LATITUDE) || String.IsNullOrWhiteSpace(store.LONGITUDE))
                                            {
                                                // Geocodes from street, city, state and postal code
                                                // joined with spaces; only the first result is used.
                                                IEnumerable<Location> locations = await Geocoding.GetLocationsAsync(store.ADDRESS1 + " " + store.CITY + " " + store.STATE + " " + store.POSTAL);
                                                store.LATITUDE = locations.FirstOrDefault().Latitude.ToString(CultureInfo.InvariantCulture);
                                                store.LONGITUDE = locations.FirstOrDefault().Longitude.ToString(CultureInfo.InvariantCulture);
                                            }

                                            //find closest store

                                            if (!String.IsNullOrWhiteSpace(store.LATITUDE) && !String.IsNullOrWhiteSpace(store.LONGITUDE))
                                            {
                                                // Distance in miles from the store to
                                                // CurrentUserLocation, which must be set; the stored
                                                // strings are parsed with the invariant culture,
                                                // matching how they were written.
                                                StoreDistance = Location.CalculateDistance(Convert.ToDouble(store.LATITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                                    Convert.ToDouble(store.LONGITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                                    CurrentUserLocation.Latitude, CurrentUserLocation.Longitude, DistanceUnits.Miles);

                                                // StoreAddress shows street, state and distance to
                                                // two decimals. For example "12 Main St", "TX" and
                                                // 3.456 give "12 Main St, TX ~ 3.46 miles".
                                                // IsAllAvailable becomes "Quavarixno" only when the
                                                // supplier name equals "w w quavarix" ignoring case.
                                                // OtherSuppliersVisibility is true only for other
                                                // suppliers on Android.
                                                storeList.Add(new StoreList
                                                {
                                                    StoreAddress = store.ADDRESS1 + ", " + store.STATE + " ~ " + string.Format("{0:0.00}", StoreDistance) + " miles",
                                                    StoreDistance = StoreDistance,
                                                    Vendor_Loc = store.VNDR_LOC,
                                                    Phone_Num = store.PHONE,
                                                    IsAllAvailable = SupplierName.ToLower() == "w w quavarix" ? "Quavarixno" : "OtherSuppliersno",
                                                    OtherSuppliersVisibility = (SupplierName.ToLower() != "w w quavarix" && Device.RuntimePlatform == Device.Android),

                                                });

                                            }
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }

                                }
                                else
                                {
                                    // Same matching as above, but against the line item's supplier
                                    // name and ID.
                                    foreach (var store1 in PickupVendorAddressesList.Where(x => x.NAME1?.Trim().ToLower() == lineItemBO.SupplierName?.Trim().ToLower() || x.VENDOR_ID?.Trim().ToLower() == lineItemBO.SupplierID?.Trim().ToLower()).Distinct())
                                    {
                                        var store = store1;
                                        try
                                        {
                                            //update lat and long
                                            if (String.IsNullOrWhiteSpace(store.LATITUDE) || String.IsNullOrWhiteSpace(store.LONGITUDE))
                                            {
                                                IEnumerable<Location> locations = await Geocoding.GetLocationsAsync(store.ADDRESS1 + " " + store.CITY + " " + store.STATE + " " + store.POSTAL);
                                                store.LATITUDE = locations.FirstOrDefault().Latitude.ToString(CultureInfo.InvariantCulture);
                                                store.LONGITUDE = locations.FirstOrDefault().Longitude.ToString(CultureInfo.InvariantCulture);
                                            }
                                            //find closest store
                                            if (!String.IsNullOrWhiteSpace(store.LATITUDE) && !String.IsNullOrWhiteSpace(store.LONGITUDE))
                                            {
                                                StoreDistance = Location.CalculateDistance(Convert.ToDouble(store.LATITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                                    Convert.ToDouble(store.LONGITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                                    CurrentUserLocation.Latitude, CurrentUserLocation.Longitude, DistanceUnits.Miles);

                                                // The flags here are computed from the line item's
                                                // SupplierName, which must not be null or the store
                                                // is dropped by the catch below.
                                                storeList.Add(new StoreList
                                                {
                                                    StoreAddress = store.ADDRESS1 + ", " + store.STATE + " ~ " + string.Format("{0:0.00}", StoreDistance) + " miles",
                                                    StoreDistance = StoreDistance,
                                                    Vendor_Loc = store.VNDR_LOC,
                                                    Phone_Num = store.PHONE,
                                                    IsAllAvailable = lineItemBO.SupplierName.ToLower() == "w w quavarix" ? "Quavarixno" : "OtherSuppliersno",
                                                    OtherSuppliersVisibility = (lineItemBO.SupplierName.ToLower() != "w w quavarix" && Device.RuntimePlatform == Device.Android),
                                                });
                                            }
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                }

                                // Replaces storeList with a new collection sorted by ascending
                                // distance, rather than sorting in place; stores with equal
                                // distance keep their insertion order.
                                storeList = new ObservableCollection<StoreList>(storeList.OrderBy(x => x.StoreDistance).ToList());

                            }
                        }
                    }
                    else if(AllowQuavarix)
                    {
                        // Branch for a reused cache when appending: storeList is not cleared, so
                        // these stores are added after whatever is already there.
                        double StoreDistance0 = 0;
                        // This branch always matches on the view model's SupplierName and
                        // SupplierID, even when lineItemBO is given, and does not apply Distinct
                        // to the matches.
                        foreach (var store1 in PickupVendorAddressesList.Where(x => x.NAME1?.Trim().ToLower() == SupplierName?.Trim().ToLower() || x.VENDOR_ID?.Trim().ToLower() == SupplierID?.Trim().ToLower()))
                        {
                            var store = store1;
                            try
                            {
                                if (String.IsNullOrWhiteSpace(store.LATITUDE) || String.IsNullOrWhiteSpace(store.LONGITUDE))
                                {
                                    IEnumerable<Location> locations = await Geocoding.GetLocationsAsync(store.ADDRESS1 + " " + store.CITY + " " + store.STATE + " " + store.POSTAL);
                                    store.LATITUDE = locations.FirstOrDefault().Latitude.ToString(CultureInfo.InvariantCulture);
                                    store.LONGITUDE = locations.FirstOrDefault().Longitude.ToString(CultureInfo.InvariantCulture);
                                }

                                //find closest store
                                if (!String.IsNullOrWhiteSpace(store.LATITUDE) && !String.IsNullOrWhiteSpace(store.LONGITUDE))
                                {
                                    StoreDistance0 = Location.CalculateDistance(Convert.ToDouble(store.LATITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                        Convert.ToDouble(store.LONGITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                        CurrentUserLocation.Latitude, CurrentUserLocation.Longitude, DistanceUnits.Miles);

                                    // Here a SupplierName of exactly "DUNS", with case
                                    // significant, is also treated like "w w quavarix", giving
                                    // "Quavarixno" and hiding the other-suppliers option.
                                    storeList.Add(new StoreList
                                    {
                                        StoreAddress = store.ADDRESS1 + ", " + store.STATE + " ~ " + string.Format("{0:0.00}", StoreDistance0) + " miles",
                                        StoreDistance = StoreDistance0,
                                        Vendor_Loc = store.VNDR_LOC,
                                        Phone_Num = store.PHONE,
                                        IsAllAvailable = (SupplierName.ToLower() == "w w quavarix" || SupplierName == "DUNS") ? "Quavarixno" : "OtherSuppliersno",
                                        OtherSuppliersVisibility = (SupplierName.ToLower() != "w w quavarix" && SupplierName != "DUNS" && Device.RuntimePlatform == Device.Android),

                                    });
                                }
                            }
                            catch (Exception ex)
                            {


                            }
                        }
                        // The combined list, old entries and new ones together, is re-sorted by
                        // distance into a new collection.
                        storeList = new ObservableCollection<StoreList>(storeList.OrderBy(x => x.StoreDistance).ToList());

                    }
                    else if (PickupVendorAddressesList.Count > 0)
                    {
                        // Reached with a non-empty cache and AllowQuavarix false, so the list is
                        // always rebuilt from scratch here.
                        double StoreDistance = 0;
                        // Clearing first means a call whose matches all fail to geocode leaves
                        // storeList empty.
                        storeList.Clear();
                        if (lineItemBO == null)
                        {
                            // Matching is the same as in the API branch, but without Distinct on
                            // the filtered matches.
                            foreach (var store1 in PickupVendorAddressesList.Where(x => x.NAME1?.Trim().ToLower() == SupplierName?.Trim().ToLower() || x.VENDOR_ID?.Trim().ToLower() == SupplierID?.Trim().ToLower()))
                            {
                                var store = store1;
                                //update lat and long
                                try
                                {
                                    if (String.IsNullOrWhiteSpace(store.LATITUDE) || String.IsNullOrWhiteSpace(store.LONGITUDE))
                                    {
                                        IEnumerable<Location> locations = await Geocoding.GetLocationsAsync(store.ADDRESS1 + " " + store.CITY + " " + store.STATE + " " + store.POSTAL);
                                        store.LATITUDE = locations.FirstOrDefault().Latitude.ToString(CultureInfo.InvariantCulture);
                                        store.LONGITUDE = locations.FirstOrDefault().Longitude.ToString(CultureInfo.InvariantCulture);
                                    }

                                    //find closest store
                                    if (!String.IsNullOrWhiteSpace(store.LATITUDE) && !String.IsNullOrWhiteSpace(store.LONGITUDE))
                                    {
                                        StoreDistance = Location.CalculateDistance(Convert.ToDouble(store.LATITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                            Convert.ToDouble(store.LONGITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                            CurrentUserLocation.Latitude, CurrentUserLocation.Longitude, DistanceUnits.Miles);

                                        storeList.Add(new StoreList
                                        {
                                            StoreAddress = store.ADDRESS1 + ", " + store.STATE + " ~ " + string.Format("{0:0.00}", StoreDistance) + " miles",
                                            StoreDistance = StoreDistance,
                                            Vendor_Loc = store.VNDR_LOC,
                                            Phone_Num = store.PHONE,
                                            IsAllAvailable = SupplierName.ToLower() == "w w quavarix" ? "Quavarixno" : "OtherSuppliersno",
                                            OtherSuppliersVisibility = (SupplierName.ToLower() != "w w quavarix" && Device.RuntimePlatform == Device.Android),

                                        });
                                    }
                                }
                                catch (Exception ex)
                                {

                                    
                                }

                            }

                        }
                        else
                        {
                            // Line item variant of the same loop, using lineItemBO's supplier name
                            // and ID for matching and for the flags.
                            foreach (var store1 in PickupVendorAddressesList.Where(x => x.NAME1?.Trim().ToLower() == lineItemBO.SupplierName?.Trim().ToLower() || x.VENDOR_ID?.Trim().ToLower() == lineItemBO.SupplierID?.Trim().ToLower()))
                            {
                                var store = store1;
                                try
                                {
                                    //update lat and long
                                    if (String.IsNullOrWhiteSpace(store.LATITUDE) || String.IsNullOrWhiteSpace(store.LONGITUDE))
                                    {
                                        IEnumerable<Location> locations = await Geocoding.GetLocationsAsync(store.ADDRESS1 + " " + store.CITY + " " + store.STATE + " " + store.POSTAL);
                                        store.LATITUDE = locations.FirstOrDefault().Latitude.ToString(CultureInfo.InvariantCulture);
                                        store.LONGITUDE = locations.FirstOrDefault().Longitude.ToString(CultureInfo.InvariantCulture);
                                    }

                                    //find closest store
                                    if (!String.IsNullOrWhiteSpace(store.LATITUDE) && !String.IsNullOrWhiteSpace(store.LONGITUDE))
                                    {
                                        StoreDistance = Location.CalculateDistance(Convert.ToDouble(store.LATITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                            Convert.ToDouble(store.LONGITUDE, CultureInfo.InvariantCulture.NumberFormat),
                                            CurrentUserLocation.Latitude, CurrentUserLocation.Longitude, DistanceUnits.Miles);

                                        storeList.Add(new StoreList
                                        {
                                            StoreAddress = store.ADDRESS1 + ", " + store.STATE + " ~ " + string.Format("{0:0.00}", StoreDistance) + " miles",
                                            StoreDistance = StoreDistance,
                                            Vendor_Loc = store.VNDR_LOC,
                                            Phone_Num = store.PHONE,
                                            IsAllAvailable = lineItemBO.SupplierName.ToLower() == "w w quavarix" ? "Quavarixno" : "OtherSuppliersno",
                                            OtherSuppliersVisibility = (lineItemBO.SupplierName.ToLower() != "w w quavarix" && Device.RuntimePlatform == Device.Android),
                                        });
                                    }
                                }
                                catch (Exception ex)
                                {

                                    
                                }
                            }
                        }
                        //calculate closest stores
                        storeList = new ObservableCollection<StoreList>(storeList.OrderBy(x => x.StoreDistance).ToList());

                    }
                    // Reached on every path through the branches above, including an "Error"
                    // response or no matching stores.
                    await progressBar.HideProgressBar();
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Exceptions raised inside the per-store try blocks are caught there, so this and
                // the handler below only see failures outside those loops, such as the API call or
                // table parsing.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(fnsEx.ToString());
                await Shell.Current.DisplayAlert(NortaTro.Resources.AppResources.Error, NortaTro.Resources.AppResources.FeatureNotSupported,
                    NortaTro.Resources.AppResources.Ok);
            }
            catch (Exception ex)
            {
                // The progress bar is hidden before the toast so the user is not left with a
                // spinner.
                await progressBar.HideProgressBar();
                // Shows a short platform toast through the IMessage dependency service instead of
                // a modal alert, then logs the full exception.
                DependencyService.Get<IMessage>().ShortAlert(NortaTro.Resources.AppResources.NearbyStoresError);

                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        #endregion
    }
}
