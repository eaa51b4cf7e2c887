/*
 * Drives a popup form for shipping a core-charge return: it fills package and service choices from
 * a CoreReturnResponse, checks the user's entries, and asks the shipping-label API to create a
 * label. The constructor wires the commands, sets drop-off as the default pickup, and runs
 * PageLoad, which also derives MaxWeight from the package descriptions. SubmitBtn_Clicked reads
 * the pickup flags that the two tap handlers keep exclusive. It stops on missing fields or excess
 * weight, then sends the current user's profile and the order line from OrderStatusBO. On success
 * it swaps this popup for one showing the tracking number and raises TrackingNumber.
 */
using constants = GARDETRA.Jalvavia.API.constants;
using NortaTro.BOs;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using Rg.Plugins.Popup.Extensions;
using GARDETRA.Jalvavia.API;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using UserProfileD = NortaTro.Tables.UserProfileTable;
using NortaTro.Common;
using NortaTro.Enums;
using Newtonsoft.Json;

namespace NortaTro.ViewModels
{
    public class CoreChargeReturnVM : CoreChargeReturnModel
    {
        #region Properties
        /// <summary>
        /// Raised only after a label has been created and the tracking-number popup pushed;
        /// subscribers receive the whole shipment response.
        /// </summary>
        public event EventHandler<ShipmentResponse> TrackingNumber;
        private ProgressBarView progressBar = new ProgressBarView();
        OrderStatusViewModel orderstatusViewModel;
        OrderStatItemDetViewModel orderStatItemDet;
        /// <summary>
        /// Holds the order line given to the constructor; SubmitBtn_Clicked copies its order, PO
        /// and supplier fields into the label request.
        /// </summary>
        OrderStatusBO orderStatusBO = new OrderStatusBO();
        /// <summary>
        /// Holds the return options given to the constructor; PageLoad reads them to fill the
        /// package and service lists.
        /// </summary>
        CoreReturnResponse coreReturnResponse = new CoreReturnResponse();
        #endregion

        /// <summary>
        /// The entered weight, read with a dot or a comma before its decimals whatever the
        /// device's locale.
        /// </summary>
        public double EnteredWeight() => Convert.ToDouble(Weight.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);


        #region Constructor

        /// <summary>
        /// Commands are created before PageLoad so the bindings exist even if loading fails.
        /// PageLoad contains no await, so it runs to completion before the constructor returns.
        /// </summary>
        public CoreChargeReturnVM(CoreReturnResponse core, OrderStatusBO bO)
        {
            try
            {
                ClosebtnCmd = new Command(ClosebtnCommand);
                SubmitCommand = new Command(SubmitBtn_Clicked);
                SchedulePickupCmd = new Command(SchedulePkpTapped);
                DropoffAtFdxCmd = new Command(DropofAtFdxTapped);

                // Drop-off starts checked, so a form submitted without a tap sends
                // DROPOFF_AT_FEDEX_LOCATION.
                DropoffFdxChecked = true;
                orderStatusBO = bO;
                coreReturnResponse = core;
                SchdChkd = false;
                // In this class IsLoading is set false only while the label call is in flight and
                // is true otherwise.
                IsLoading = true;
                // An empty ship date makes Submit raise DateError until a date is chosen.
                ShipDate = "";
                PackageTitle = AppResources.Select;
                PageLoad();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Drop-off and scheduled pickup each clear the other, so one of the two flags is true at a
        /// time.
        /// </summary>
        private void DropofAtFdxTapped(object obj)
        {
            try
            {
                DropoffFdxChecked = true;
                SchdChkd = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void SchedulePkpTapped(object obj)
        {
            try
            {
                SchdChkd = true;
                DropoffFdxChecked = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private async void SubmitBtn_Clicked(object obj)
        {
            UserProfileD userProfileD = App.Database.GetCurrentUserDetails();
            try
            {
                // Scheduled pickup wins if both flags were somehow set; if neither is, PickupType
                // keeps its earlier value.
                if (SchdChkd)
                {
                    PickupType = "USE_SCHEDULED_PICKUP";
                }
                else if (DropoffFdxChecked)
                {
                    PickupType = "DROPOFF_AT_FEDEX_LOCATION";
                }

                // Each check sets its error flag both ways, so an error from an earlier submit
                // clears once the field is filled. All four run before the return, so every
                // missing field is flagged at once.
                if (string.IsNullOrWhiteSpace(PackageType))
                {
                    PackageTypeError = true;
                }
                else
                {
                    PackageTypeError = false;
                }

                if (string.IsNullOrWhiteSpace(ServiceType))
                {
                    ServiceTypeError = true;
                }
                else
                {
                    ServiceTypeError = false;
                }

                if (string.IsNullOrWhiteSpace(ShipDate))
                {
                    DateError = true;
                }
                else
                {
                    DateError = false;
                }

                if (string.IsNullOrWhiteSpace(Weight))
                {
                    WeightErrorMsg = AppResources.RequiredField;
                    WeightError = true;
                }
                else
                {
                    WeightError = false;
                }

                if (PackageTypeError || ServiceTypeError || DateError || WeightError)
                {
                    DependencyService.Get<IMessage>().LongAlert(AppResources.FillRequiredFileds);
                    return;
                }


                // EnteredWeight turns a comma into a dot, so "12,5" reads as 12.5 and passes a
                // MaxWeight of 50. Text that isn't a number throws here and lands in the catch,
                // which shows the internal-error alert.
                if (EnteredWeight() > MaxWeight)
                {
                    DependencyService.Get<IMessage>().LongAlert(AppResources.RestrictWeight + " " + Convert.ToString(MaxWeight));
                    return;
                }


                TrackingDetailsRequest trackingDetailsRequest = new TrackingDetailsRequest();
                // Initialize variables to store lines in the address
                string line1 = string.Empty;
                string line2 = string.Empty;
                string line3 = string.Empty;
                string concatenatedAddress = string.Empty;
                // Concatenate address2 and address3
                if (!string.IsNullOrWhiteSpace(userProfileD.Address3) && !string.IsNullOrWhiteSpace(userProfileD.Address2))
                {
                    concatenatedAddress = userProfileD.Address2 + " " + userProfileD.Address3;
                }
                else if (!string.IsNullOrWhiteSpace(userProfileD.Address2))
                {
                    concatenatedAddress = userProfileD.Address2;
                }

                // Split the concatenated address into lines of maximum 30 characters each
                if (!string.IsNullOrWhiteSpace(concatenatedAddress) && concatenatedAddress.Length > 30)
                {
                    string[] words = concatenatedAddress.Split(' ');
                    // Handle addresses with at least 2 words
                    if (words.Length >= 2)
                    {
                        foreach (string word in words)
                        {
                            // Add word to line1 if it fits
                            if (line1.Length + word.Length + 1 <= 30)
                            {
                                line1 += (line1 == "" ? "" : " ") + word;
                            }
                            else if (line2.Length + word.Length + 1 <= 30)
                            {
                                // Add word to line2 if it fits
                                line2 += (line2 == "" ? "" : " ") + word;
                            }
                            else if (line3.Length + word.Length + 1 <= 30)
                            {
                                // Add word to line3 if it fits
                                line3 += (line3 == "" ? "" : " ") + word;
                            }
                        }
                    }
                    else
                    {
                        // A single word longer than 30 characters is kept whole on line1.
                        line1 = concatenatedAddress;
                    }
                }
                else
                {
                    // Addresses of 30 characters or fewer, or empty, go unsplit to line1; line2
                    // and line3 stay empty strings in streetLines.
                    line1 = concatenatedAddress;
                }

                // Create a Shipper object with contact and address information
                Shipper shipper = new Shipper()
                {
                    contact = new Ship_Contact()
                    {
                        personName = userProfileD.LastName + "," + userProfileD.FirstName,
                        phoneNumber = userProfileD.PhoneNo,
                    },
                    address = new Ship_Address()
                    {
                        streetLines = new List<string> { line1, line2, line3 },
                        stateOrProvinceCode = userProfileD.UserState,
                        city = userProfileD.City,
                        countryCode = "US",
                        postalCode = userProfileD.Postal_Code,
                    }
                };

                // Carries the form's package, pickup, service and date choices. The shipper's name
                // is sent as "Last,First" and the country is fixed to US.
                RequestedShipment requestedShipment = new RequestedShipment();
                requestedShipment.shipper = shipper;
                requestedShipment.packagingType = PackageType;
                requestedShipment.pickupType = PickupType;
                requestedShipment.serviceType = ServiceType;
                requestedShipment.shipDatestamp = ShipDate;
                List<RequestedPackageLineItem> requestedPackageLineItemslist = new List<RequestedPackageLineItem>();
                // One package line with its weight in pounds, parsed the same way as EnteredWeight
                // but as a decimal.
                requestedPackageLineItemslist.Add(new RequestedPackageLineItem()
                {
                    weight = new ItmWeight()
                    {
                        units = "LB",
                        value = Convert.ToDecimal(Weight.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture),
                    },
                });
                requestedShipment.requestedPackageLineItems = requestedPackageLineItemslist;

                trackingDetailsRequest.requestedShipment = requestedShipment;

                // Joins the user's unit, ID and email with the order line's identifiers and
                // quantity, plus the shipment, into the body sent to the API.
                CreateShipmentRequest createShipmentRequest = new CreateShipmentRequest()
                {
                    BU = userProfileD.BusinessUnit,
                    User_ID = userProfileD.UserID,
                    User_Email = userProfileD.EmailAddress,
                    UOM = orderStatusBO.UOM,
                    DESCR254 = orderStatusBO.Description,
                    Order_No = orderStatusBO.OrderNo,
                    Line_No = orderStatusBO.Line,
                    PO_ID = orderStatusBO.PO_ID,
                    PO_LINE_NO = orderStatusBO.PO_LINE_NO,
                    SCHED_NBR = orderStatusBO.SCHED_NBR,
                    QTY_REQ = orderStatusBO.QTY_REQ,
                    Supplier_Id = orderStatusBO.SupplierID,
                    SRC = "MOB",
                    requestedShipment = requestedShipment

                };

                // Cleared before the call and set back to true on every outcome below, including
                // exceptions.
                IsLoading = false;

                // A null response leads to the generic error path further down.
                String response = await Common.APIHelper.CallAPIAsync(constants.moduleNames.OrderStatus, constants.methodNames.CreateShippingLabel,
               createShipmentRequest, APIType.GARDETRASecure, true);

                if (response != (String)null)
                {
                    // The response body is a JSON string holding JSON, so the first pass yields
                    // the inner text and the second yields the ShipmentResponse.
                    string @string = (string)JsonConvert.DeserializeObject(response);
                    ShipmentResponse objShipmentResponse = JsonConvert.DeserializeObject<ShipmentResponse>(@string);
                    // Success needs ErrorMsg to equal "success" in any letter case and a non-blank
                    // tracking number. Otherwise ErrorMsg itself is shown to the user.
                    if (objShipmentResponse.ErrorMsg.ToLower() == "success" && !string.IsNullOrWhiteSpace(objShipmentResponse.trackingNumber))
                    {
                        IsLoading = true;

                        // Pops the top popup (this form) before pushing the tracking popup, then
                        // notifies subscribers.
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ShipmentResponsePopup(objShipmentResponse.trackingNumber), true);
                        TrackingNumber.Invoke(this, objShipmentResponse);
                    }
                    else
                    {
                        IsLoading = true;
                        DependencyService.Get<IMessage>().LongAlert(objShipmentResponse.ErrorMsg);
                    }
                }
                else
                {
                    IsLoading = true;
                    // With no response the form is closed as well as the error being shown.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                    DependencyService.Get<IMessage>().LongAlert(AppResources.AnErrorOccured);
                }
            }
            catch (Exception ex)
            {
                // Catches parse failures, API exceptions and deserialization errors alike, logs
                // them and re-enables the form.
                IsLoading = true;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().LongAlert(AppResources.AnInternalError);
            }
        }

        private async void ClosebtnCommand(object obj)
        {
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ez)
            {
                ExceptionHandling.writeExceptionData(ez.ToString(), false);
            }
        }
        /// <summary>
        /// A non-empty ErrorTable shows an alert and leaves both lists unset. Otherwise each list
        /// is filled independently when its source has entries.
        /// </summary>
        async void PageLoad()
        {
            try
            {
                if (coreReturnResponse != null)
                {
                    if (coreReturnResponse.ErrorTable != null && coreReturnResponse.ErrorTable.Count > 0)
                    {
                        DependencyService.Get<IMessage>().LongAlert(AppResources.RetrievingError);
                    }
                    else
                    {
                        if (coreReturnResponse.PackageType != null
                            && coreReturnResponse.PackageType.Count > 0)
                        {
                            // PackageTypeDT keeps the full records and PackageTypeList only the
                            // DESCR texts shown to the user. Both come from the same source in the
                            // same order, so a position in one matches the other.
                            PackageTypeDT = coreReturnResponse.PackageType.ToList();
                            PackageTypeList = coreReturnResponse.PackageType.Select(x => x.DESCR).ToList();

                            // WeightValue is read from DESCR1 only when it contains '/'. "22
                            // lbs/10 kg" splits into "22 lbs" and "10 kg"; the first gives
                            // ["22","lbs"] and sets WeightValue to 22, and the second is skipped.
                            // The number is parsed in the device culture. A part with no space
                            // throws, which ends PageLoad before MaxWeight and the service list
                            // are set.
                            foreach (PackageType ss in PackageTypeDT)
                            {
                                if (ss.DESCR1.ToString().Contains("/"))
                                {
                                    string[] SS = ss.DESCR1.ToString().Split('/');
                                    foreach (string ppp in SS)
                                    {
                                        string[] Weight = ppp.Trim(' ').Split(' ');
                                        if (Weight[1].ToString().ToLower() == "lbs")
                                        {
                                            ss.WeightValue = Convert.ToDouble(Weight[0]);
                                        }
                                    }
                                }
                            }


                            // Takes the largest WeightValue among packages; those without a parsed
                            // weight keep their default. Weights 22, 50 and 10 give a MaxWeight of
                            // 50. The list is non-empty here, so FirstOrDefault returns a record.
                            MaxWeight = (PackageTypeDT.OrderByDescending(x => x.WeightValue).ToList()).FirstOrDefault().WeightValue;

                            
                        }
                        if (coreReturnResponse.ServiceType != null
                            && coreReturnResponse.ServiceType.Count > 0)
                        {
                            // ServiceDT and ServiceTypeList are built like the package lists, with
                            // no weight parsing.
                            ServiceDT = coreReturnResponse.ServiceType.ToList();
                            ServiceTypeList = coreReturnResponse.ServiceType.Select(x => x.DESCR).ToList();
                        }
                    }

                }
            }
            catch (Exception ae)
            {
                // Load failures are only logged; the form stays open with whatever lists were
                // already filled.
                ExceptionHandling.writeExceptionData(ae.ToString(), false);
            }
        }
        #endregion
    }

}
