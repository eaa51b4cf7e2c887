/*
 * Handles several shopping-cart jobs: opening the employee-ID dropdown, deciding whether the HAL
 * option is shown, expanding cart lines with core-charge rows, finding hold-at-location stores and
 * checking warehouse availability. CheckForHalVisible and IterateLineItemBO both read
 * CurrentOrderDetails.LineItemBOs. GetHallLocation fills HALResponse and halstoreList.
 * CallWarehouseAPI changes the item list it is given in place. GetHallLocation only hides the
 * shared progressBar and never shows it. CallWarehouseAPI shows the progressBar but hides it only
 * on an exception, so after a normal run it stays shown until the caller hides it.
 */
using FFImageLoading;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;

namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        #region Command Events

        /// <summary>
        /// Method Used to open the Employee ID dropdown
        /// </summary>
        void EmployeeIDCommandClicked(object obj)
        {
            try
            {
                // The keyboard is hidden before the dropdown is shown.
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                // DropdownValueType marks that the shared dropdown is now listing employee IDs.
                DropdownValueType = DropDownType.EmployeeID;
                // A new collection is built from EmployeeDropdownList, so adding or removing
                // entries in DropdownList does not change the source list.
                DropdownList = new ObservableCollection<string>(EmployeeDropdownList);
                DropdownVisibility = true;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failure leaves the dropdown in whatever
                // state the earlier lines reached.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion
        #region PublicMethods
        /// <summary>
        /// HAL is visible only if every cart line matches a HAL vendor and the cart holds no
        /// refrigerant. For example, with two lines where only the first matches a vendor, the
        /// result is false. With an empty vendor list or no cart lines, the loops never assign
        /// IsHallVisible, so it keeps its previous value.
        /// </summary>
        public void CheckForHalVisible()
        {
            try
            {
                var vendorlist = App.Database.GetHALVendors();
                foreach (var lineitem in CurrentOrderDetails.LineItemBOs)
                {
                    foreach (var vendor in vendorlist)
                    {
                        // A line matches a vendor by equal supplier ID or by supplier name,
                        // compared after trimming and lower-casing, so " Acme" and "acme" match.
                        if (lineitem.SupplierID == vendor.VendorId || lineitem.Supplier_Name?.Trim().ToLower() == vendor.VendorName?.Trim().ToLower())
                        {
                            // A refrigerant item in the cart forces false even when the vendor
                            // matches, which then ends the outer loop at the check below.
                            IsHallVisible = CartItemsContains_Refrigerant ? false : true;
                            IsHALEnabled = IsHallVisible && IsWorkOrderReadOnly;
                            break;
                        }
                        else
                        {
                            // This is overwritten when a later vendor matches, because that match
                            // breaks out with true. So after the inner loop the flag reflects
                            // whether any vendor matched.
                            IsHallVisible = false;
                        }
                    }
                    // The first line with no HAL vendor stops the scan, leaving IsHallVisible
                    // false.
                    if (!IsHallVisible)
                    {
                        IsHallVisible = false;
                        break;
                    }
                }
                // This is recomputed here because the break above skips the assignment inside the
                // inner loop.
                IsHALEnabled = IsHallVisible && IsWorkOrderReadOnly;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// This Method is iterate the line item and add the core charge parts to the liste. the condition should check here only.
        /// </summary>
        public ObservableCollection<OrderLineItemBO> IterateLineItemBO()
        {
            // Each original line is followed directly by its core-charge line, if it has one. For
            // example, item ABC with CoreCharge "15.50" gives [ABC, Core-ABC] with UnitPrice 15.5.
            var withcorelines = new ObservableCollection<OrderLineItemBO>();
            var withoutcorelines = new ObservableCollection<OrderLineItemBO>();

            try
            {
                CurrentOrderDetails.LineItemBOs.ForEach(x =>
                {
                    withoutcorelines.Add(x);
                    withcorelines.Add(x);
                    // A CoreCharge that is null, empty or not numeric fails TryParse (which uses
                    // the current culture), so no extra row is added for that line.
                    if (Double.TryParse(x.CoreCharge, out double coreValue))
                    {
                        // The core-charge row copies most fields from the original line, including
                        // QTY and ExtPrice. It changes the ID and description prefixes, takes
                        // UnitPrice from the parsed charge, sets IsCoreCharge, hides the delete
                        // icon and shows "-" for a blank recommended supplier.
                        withcorelines.Add(new OrderLineItemBO
                        {
                            IsAvailFromCatalog = true,
                            AllAvailable = x.AllAvailable,
                            ApprovalDataVisible = x.ApprovalDataVisible,
                            ChargeCode = x.ChargeCode,
                            Cart_Click = x.Cart_Click,
                            Business_unit_om = x.Business_unit_om,
                            CheckboxEnabled = x.CheckboxEnabled,
                            CoreCharge = x.CoreCharge,
                            CustomerNotes = x.CustomerNotes,
                            DclReason = x.DclReason,
                            DisplayMoreDetails = x.DisplayMoreDetails,
                            DueDate = x.DueDate,
                            DueDateErrorVisible = x.DueDateErrorVisible,
                            DueDateVisibliy = x.DueDateVisibliy,
                            EmployeeID = x.EmployeeID,
                            EmployeeName = x.EmployeeName,
                            ExtPrice = x.ExtPrice,
                            FavIcon = x.FavIcon,
                            ImageURL = x.ImageURL,
                            INV_STOCK_TYPE = x.INV_STOCK_TYPE,
                            ISA_INTFC_LN = x.ISA_INTFC_LN,
                            ISA_USER2 = x.ISA_USER2,
                            IsBadgeIcon = x.IsBadgeIcon,
                            IsBusy = x.IsBusy,
                            IsChecked = x.IsChecked,
                            isDeleted = x.isDeleted,
                            IsNonCatForm = x.IsNonCatForm,
                            IsPriority = x.IsPriority,
                            IsPunchout = x.IsPunchout,
                            IsTaxExempt = x.IsTaxExempt,
                            IsTruckStock = x.IsTruckStock,
                            ItemCat = x.ItemCat,
                            ItemDesc = "Core Charge-" + x.ItemDesc,
                            ItemID = "Core-" + x.ItemID,
                            ItemImagePath = x.ItemImagePath,
                            FormAvailable = true,
                            FormAttribute = " ",
                            ItemType = x.ItemType,
                            ITEM_BASE_PRICE = x.ITEM_BASE_PRICE,
                            Lineitem_empIdlist = x.Lineitem_empIdlist,
                            Lineitem_EmployeeIDHeight = x.Lineitem_EmployeeIDHeight,
                            Lineitem_EmployeeIDListVisible = x.Lineitem_EmployeeIDListVisible,
                            LINE_FIELD_C6 = x.LINE_FIELD_C6,
                            Location2 = x.Location2,
                            Logo_Click = x.Logo_Click,
                            MfgName = x.MfgName,
                            MfgPartNo = x.MfgPartNo,
                            min_order_qty = x.min_order_qty,
                            Need_by_Date = x.Need_by_Date,
                            NonCatlogVisiblity = x.NonCatlogVisiblity,
                            Notification_Click = x.Notification_Click,
                            OrderNo = x.OrderNo,
                            package_qty = x.package_qty,
                            QTY = x.QTY,
                            QtyAvailable = x.QtyAvailable,
                            QuantityVisible = x.QuantityVisible,
                            RcmdSupplier = !string.IsNullOrWhiteSpace(x.RcmdSupplier)? x.RcmdSupplier : "-",
                            REQ_DT = x.REQ_DT,
                            RFQ = x.RFQ,
                            RTAMessage = x.RTAMessage,
                            SAP_ARTCILE_NUMBER = x.SAP_ARTCILE_NUMBER,
                            SelectedColor = x.SelectedColor,
                            SerialNo = x.SerialNo,
                            Supplier = x.Supplier,
                            SupplierID = x.SupplierID,
                            SupplierPartNo = x.SupplierPartNo,
                            SupplierPartNum = x.SupplierPartNum,
                            Title = x.Title,
                            TotalCartItemsCount = x.TotalCartItemsCount,
                            UnitPrice = coreValue,
                            UNSPSC = x.UNSPSC,
                            UOM = x.UOM,
                            USER_CHAR2 = x.USER_CHAR2,
                            VariablePricing = x.VariablePricing,
                            WarehouseLogoVisible = x.WarehouseLogoVisible,
                            WorkOrder = x.WorkOrder,
                            IsDelIconVisible = false,
                            IsCoreCharge = true,
                            IsExpanded = x.IsExpanded,
                            ISA_WBS_ELMNT = x.ISA_WBS_ELMNT,
                            chkDelete = x.chkDelete

                        });
                    }


                });
            }
            catch (Exception ex)
            {
                // On an exception, the lines built up to the failing item are returned.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return withcorelines;
            }
            return withcorelines;


        }

		/// <summary>
		/// Uses the geographic-coordinates search when a location is given and the postal-code
		/// search otherwise. In both cases the API reply is deserialized as a JSON string before
		/// being parsed as HALockerResponse.
		/// </summary>
		public async Task GetHallLocation(string zipCode,string countryCode,Location location)
		{
		   HALRequestUsingCoordinates rlocation = new HALRequestUsingCoordinates();
			try
			{
				string result;
				if (location != null)
				{
						// The coordinate request is sent with a distance value of 0 and a blank
						// units string.
						LocationsSummaryRequestControlParameters parameters = new LocationsSummaryRequestControlParameters
						{
							 distance = new HALDistance() { units = " ", value = 0 }
						};
						HALLocation halLocation = new HALLocation
						{
							address = new HALAddress() { countryCode = countryCode },
							longLat = new LongLat() { latitude = location.Latitude, longitude = location.Longitude }
						};

						rlocation.locationsSummaryRequestControlParameters = parameters;
					rlocation.location = halLocation;
					rlocation.locationSearchCriterion = "GEOGRAPHIC_COORDINATES";
					result = JsonConvert.DeserializeObject<string>(await APIHelper.CallAPIAsync(moduleNames.ShoppingCart, methodNames.GetHallLocations, rlocation, APIType.GARDETRASecure, true));
				}
				else
				{
					// IsUsingZipCode is only ever set to true in this method, never reset.
					IsUsingZipCode = true;
					PostalLocation postalLocation = new PostalLocation()
					{
						address = new PostalAddress() { countryCode = countryCode, postalCode = zipCode }
					};
					var postalLocationBO = new PostalHALBO();
					postalLocationBO.location = postalLocation;
					result = JsonConvert.DeserializeObject<string>(await APIHelper.CallAPIAsync(moduleNames.ShoppingCart, methodNames.GetPostalHallLocations, postalLocationBO, APIType.GARDETRASecure, true));
				}

				// The response and store list are reset before parsing, so a failed call leaves
				// them empty rather than holding the previous search.
				HALResponse = new HALockerResponse();
				halstoreList = new ObservableCollection<HALStoreList>();

                // These are text checks on the reply. The "error" check is a case-sensitive
                // substring match, so any reply containing "error" is treated as a failure.
                if (result != "Server Error" && result != "Internet Error" && !result.Contains("error") && result != "Error")
				{
					HALResponse = JsonConvert.DeserializeObject<HALockerResponse>(result);
                    List<LocationDetailList> tempHal = HALResponse.output.locationDetailList.ToList();
                    HALResponse.output.locationDetailList = tempHal.ToList();
					foreach (var x in HALResponse.output.locationDetailList)
					{
						x.locationCapabilities.ForEach(capability =>
						{
							// Only capabilities whose possession type is hold_at_location, in any
							// letter case, produce a store. A location with several such
							// capabilities is added once per capability, which the grouping below
							// removes.
							if (capability.transferOfPossessionType.ToLower()== "hold_at_location")
							{ 
								ObservableCollection<storeHours> storehours = new ObservableCollection<storeHours>();
								// Each day's hours are copied with the building name, or "NOT
								// AVAILABLE" when the building is blank.
								foreach (var y in x.storeHours)
								{
									storehours.Add(new storeHours()
									{
										daysOfWeek = y.dayOfWeek,
										operationalHoursType = y.operationalHoursType,
										operationalHours = y.operationalHours,
                                        storeName = !string.IsNullOrWhiteSpace(x.contactAndAddress.addressAncillaryDetail.building) ? x.contactAndAddress.addressAncillaryDetail.building : "NOT AVAILABLE"


                                    });
								}


								halstoreList.Add(new HALStoreList()
								{

									StoreHours = storehours,
									city = (x.contactAndAddress.address.city),
									countryCode = x.contactAndAddress.address.countryCode,
									postalCode = x.contactAndAddress.address.postalCode,
									residential = x.contactAndAddress.address.residential,
									stateCode = x.contactAndAddress.address.stateOrProvinceCode,
									units = x.distance.units,
                                    storePhNumber = x.contactAndAddress.contact.phoneNumber,
									value = x.distance.value,
                                    locationId = x.locationId,
                                    streetLines1 = x.contactAndAddress.address.streetLines[0],
                                    storeName = !string.IsNullOrWhiteSpace(x.contactAndAddress.addressAncillaryDetail.building) ? x.contactAndAddress.addressAncillaryDetail.building : "NOT AVAILABLE",
                                    StoreAddress = $"{x.contactAndAddress.address.streetLines[0]}, {x.contactAndAddress.address.stateOrProvinceCode} ~ {$"{x.distance.value:0.00}"} miles"
								});
							}
						});
					}

					// Stores that share a StoreAddress keep only the first one in response order,
					// and at most five distinct stores are kept.
					halstoreList = new ObservableCollection<HALStoreList>(halstoreList.GroupBy(stores => stores.StoreAddress).Select(stores => stores.FirstOrDefault()).Take(5));
					await progressBar.HideProgressBar();
				}
				else
				{
					// A reply containing "400" is reported as no HAL lockers found. Any other
					// failure is logged and shown as a general external error.
					if (result.Contains("400"))
					{  
						await progressBar.HideProgressBar();
						DependencyService.Get<IMessage>().LongAlert(AppResources.NoHALLockers);

					}
					else
					{ 
						ExceptionHandling.writeExceptionData(result, true);
						await progressBar.HideProgressBar();
						DependencyService.Get<IMessage>().LongAlert(AppResources.Anexternalerroroccurredpleasetryagainlater);
					}

				}
			}
			catch (Exception ex)
			{
				await progressBar.HideProgressBar();
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
			}
		}

		/// <summary>
		/// Returns the IDs of unavailable items joined with " , ", for example "A1 , B2". It
		/// returns an empty string when every returned item is available and "error" when the reply
		/// is empty or an exception occurs. QtyAvailable, IsTruckStock and IsCrib are set on the
		/// items in itemlist itself.
		/// </summary>
		public async Task<string> CallWarehouseAPI(WarehouseAvailBO warhouseobj, List<OrderLineItemBO> itemlist, bool removeunavail)
        {

            string unavailitems = "";
            bool eachitemvalid = false;
            try
            {
                DataTable dtresult;
                await progressBar.ShowProgressBar();
                var itemsarray = new string[] { "", "" };
                // The current user's ID is written into the caller's request object before it is
                // sent.
                warhouseobj.User_Id = App.Database.GetCurrentUserDetails().UserID;
                // The reply is a JSON string that itself holds a serialized DataSet, so it is
                // deserialized twice.
                string objstr = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.WarehouseAvailability, methodNames.GetWarehouseAvailablity, warhouseobj, APIType.SDIAPI, true));
                if (!string.IsNullOrWhiteSpace(objstr))
                {
                    // Only the first table is read. Column 0 holds the item ID and column 1 holds
                    // '^'-separated availability text.
                    dtresult = JsonConvert.DeserializeObject<DataSet>(objstr).Tables[0];
                    foreach (DataRow dr in dtresult.Rows)
                    {
                        eachitemvalid = false;
                        // Rows whose ID is not in itemlist are ignored. When IDs are duplicated,
                        // each lookup below updates only the first matching item.
                        if (itemlist.Where(x => x.ItemID == Convert.ToString(dr[0])).Count() > 0)
                        {
                            // A null or blank availability value marks the item unavailable with
                            // quantity "0".
                            if (!Convert.IsDBNull(dr[1]) && !string.IsNullOrWhiteSpace(Convert.ToString(dr[1])))
                            {
                                if (dr[1].ToString().Split('^').Count() > 0)
                                {
                                    // The first segment is the available quantity, and a third
                                    // segment of "t" or "c" marks truck stock or crib. For
                                    // example, "12^X^t" gives QtyAvailable "12" and IsTruckStock
                                    // true.
                                    itemsarray = dr[1].ToString().Split('^');
                                    if (itemsarray.Count() > 2 && itemsarray[2].ToLower() == "t")
                                        itemlist.FirstOrDefault(x => x.ItemID == Convert.ToString(dr[0])).IsTruckStock = true;
                                    if (itemsarray.Count() > 2 && itemsarray[2].ToLower() == "c")
                                        itemlist.FirstOrDefault(x => x.ItemID == Convert.ToString(dr[0])).IsCrib = true;
                                    itemlist.FirstOrDefault(x => x.ItemID == Convert.ToString(dr[0])).QtyAvailable = Convert.ToString((dr[1].ToString().Split('^'))[0]);
                                }
                                else
                                {
                                    itemlist.FirstOrDefault(x => x.ItemID == Convert.ToString(dr[0])).QtyAvailable = "0";
                                    eachitemvalid = true;
                                }
                            }
                            else
                            {
                                itemlist.FirstOrDefault(x => x.ItemID == Convert.ToString(dr[0])).QtyAvailable = "0";
                                eachitemvalid = true;
                            }

                            if (eachitemvalid)
                            {
                                // The first unavailable ID is stored alone, and later IDs are
                                // appended after " , ".
                                unavailitems = (string.IsNullOrWhiteSpace(unavailitems)) ? Convert.ToString(dr[0]) : (unavailitems + " , " + Convert.ToString(dr[0]));
                                itemlist.FirstOrDefault(x => x.ItemID == Convert.ToString(dr[0])).QtyAvailable = "0";
                                // When removeunavail is set, the unavailable item is removed from
                                // the caller's list, so the caller sees the shortened list.
                                if (removeunavail)
                                {
                                    itemlist.Remove(itemlist.FirstOrDefault(x => x.ItemID == Convert.ToString(dr[0])));
                                }
                            }
                        }
                    }
                }
                else
                    unavailitems = "error";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                unavailitems = "error";
                // Only this exception path hides the progress bar that was shown at the start.
                await progressBar.HideProgressBar();
            }
            return unavailitems;
        }



            #endregion

        
    }
}
