/*
 * Collects the details for a core-charge return shipment (service, weight, package type and ship
 * date) and keeps a view model's values and error flags in step with what the user enters. The
 * constructor creates the view model from the core-return response and order data, binds it, and
 * limits the date picker to a window that starts today. It also re-raises the view model's
 * tracking-number event as the popup's own. Weight edits reset the package choice, and leaving the
 * weight field filters the package list by weight. Picker handlers map the chosen description to
 * an ID. Each handler logs any exception through ExceptionHandling and does not rethrow it.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;
using NortaTro.Common;
using NortaTro.BOs;
using Xamarin.Essentials;
using NortaTro.Views;
using NortaTro.Models;
using NortaTro.Resources;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoreChargeReturnPopup : PopupPage
    {
        /// <summary>
        /// Shared state for every handler below. It is assigned in the constructor after the
        /// controls and handlers have been set up.
        /// </summary>
        private CoreChargeReturnVM coreChargeReturn;
        Picker ServicePicker, PackagePicker;
        BorderlessEntry Weight, ShipDate;
        DatePicker dtshipdate;
        /// <summary>
        /// Raised with the ShipmentResponse that the view model reports, with this popup as the
        /// sender.
        /// </summary>
        public event EventHandler<ShipmentResponse> TrackingNumber;
        public CoreChargeReturnPopup(CoreReturnResponse coreReturnResponse, OrderStatusBO bO)
        {
            try
            {
                InitializeComponent();
                coreChargeReturn = new CoreChargeReturnVM(coreReturnResponse, bO);
                BindingContext = coreChargeReturn;
                ShipDate.SetBinding(Entry.TextProperty, "ShipDate", BindingMode.Default);

                // Only today through ten days ahead can be chosen. For example, a popup opened on
                // the 1st allows dates from the 1st to the 11th.
                dtshipdate.MinimumDate = DateTime.Today;
                dtshipdate.MaximumDate = DateTime.Today.AddDays(10);
                // Forwards the view model's event so that subscribers to the popup receive the
                // shipment response.
                coreChargeReturn.TrackingNumber += (object e, ShipmentResponse s) => this.TrackingNumber?.Invoke(this, s);
                // Entry.Text binds two-way by default, so clearing the text here also pushes an
                // empty string into the view model's ShipDate.
                ShipDate.Text = "";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// The popup has no XAML: BuildLayout makes the form, and its entries and pickers get the
        /// handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            BuildLayout();
            Weight.TextChanged += Weight_TextChanged;
            Weight.Unfocused += Weight_Unfocused;
            ServicePicker.SelectedIndexChanged += ServicePicker_SelectedIndexChanged;
            PackagePicker.SelectedIndexChanged += PackagePicker_SelectedIndexChanged;
            dtshipdate.DateSelected += dtshipdate_DateSelected;
            var shipDateTap = new TapGestureRecognizer();
            shipDateTap.Tapped += Date_Tapped;
            ShipDate.GestureRecognizers.Add(shipDateTap);
        }

        void Weight_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Clears the list built from any earlier weight, so package types that no longer
                // fit are not kept.
                if (coreChargeReturn.FilteredPackageTypeList != null && coreChargeReturn.FilteredPackageTypeList.Count() > 0)
                {
                    coreChargeReturn.FilteredPackageTypeList.Clear();
                }
                if (!string.IsNullOrEmpty(coreChargeReturn.Weight) && !string.IsNullOrWhiteSpace(coreChargeReturn.Weight))
                {
                    // A single space stands for "no package chosen". The package handler treats
                    // whitespace as missing and sets PackageTypeError.
                    coreChargeReturn.PackageType = " ";
                    coreChargeReturn.IsPackagePickerEnabled = true;
                    coreChargeReturn.WeightError = false;
                    double weight = coreChargeReturn.EnteredWeight();
                    // Zero, negative and over-maximum weights are rejected. With a MaxWeight of
                    // 150, the values 0 and 151 fail and 150 passes.
                    if (weight <= 0 || weight > coreChargeReturn.MaxWeight)
                    {
                        coreChargeReturn.WeightErrorMsg = "Weights should be between 0 and " + coreChargeReturn.MaxWeight.ToString();
                        coreChargeReturn.WeightError = true;
                        coreChargeReturn.IsPackagePickerEnabled = false;
                        coreChargeReturn.PackageTitle = AppResources.Select;
                        coreChargeReturn.SelectedPackageType = AppResources.Select;
                    }
                    else
                    {
                        // Keeps only the package types whose WeightValue can carry the weight.
                        // With types rated 10, 50 and 150 and a weight of 40, the list holds the
                        // descriptions of the 50 and 150 types. If no type qualifies, the list
                        // stays cleared.
                        if (coreChargeReturn.PackageTypeDT.Where(x => x.WeightValue >= weight).Count() > 0)
                        {
                            coreChargeReturn.FilteredPackageTypeList = coreChargeReturn.PackageTypeDT.Where(x => x.WeightValue >= weight).Select(x => x.DESCR).ToList();
                            coreChargeReturn.WeightError = false;
                        }
                    }
                }
                else
                {
                    // The weight is empty or whitespace, so the field is marked required and the
                    // package picker is disabled.
                    coreChargeReturn.WeightErrorMsg = AppResources.RequiredField;
                    coreChargeReturn.IsPackagePickerEnabled = false;
                    coreChargeReturn.WeightError = true;
                    coreChargeReturn.PackageTitle = AppResources.Select;
                    coreChargeReturn.SelectedPackageType = AppResources.Select;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        void Date_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Shows the picker and at once writes its current date in yyyy-MM-dd form, so the
                // field is filled even if the user keeps the default date.
                dtshipdate.Focus();
                dtshipdate.IsEnabled = true;
                ShipDate.Text = dtshipdate.Date.ToString("yyyy-MM-dd");
                coreChargeReturn.ShipDate = ShipDate.Text;

                // The text is a formatted date at this point, so this branch clears DateError.
                if (string.IsNullOrWhiteSpace(coreChargeReturn.ShipDate)) { coreChargeReturn.DateError = true; }
                else { coreChargeReturn.DateError = false; }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        void ServicePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = (Picker)sender;

                // The first ServiceDT row whose DESCR matches the selection supplies ServiceType.
                // If no row matches, ServiceType keeps its previous value.
                if (coreChargeReturn.ServiceDT.Where(x => x.DESCR == coreChargeReturn.SelectedServiceType).Any())
                { coreChargeReturn.ServiceType = coreChargeReturn.ServiceDT.Where(x => x.DESCR == coreChargeReturn.SelectedServiceType).FirstOrDefault().ISA_CONTAINER_ID; }

                if (string.IsNullOrWhiteSpace(coreChargeReturn.ServiceType)) { coreChargeReturn.ServiceTypeError = true; }
                else { coreChargeReturn.ServiceTypeError = false; }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        void PackagePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = (Picker)sender;
                // The first PackageTypeDT row whose DESCR matches the selection supplies
                // PackageType. If no row matches, the earlier value, possibly the single-space
                // placeholder, remains.
                if (coreChargeReturn.PackageTypeDT.Where(x => x.DESCR == coreChargeReturn.SelectedPackageType).Any())
                { coreChargeReturn.PackageType = coreChargeReturn.PackageTypeDT.Where(x => x.DESCR == coreChargeReturn.SelectedPackageType).FirstOrDefault().PACKAGEID; }

                if (string.IsNullOrWhiteSpace(coreChargeReturn.PackageType)) { coreChargeReturn.PackageTypeError = true; }
                else { coreChargeReturn.PackageTypeError = false; }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Copies a newly chosen date into the entry and the view model in the same way as the tap
        /// handler.
        /// </summary>
        void dtshipdate_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            try
            {
                dtshipdate.Focus();
                dtshipdate.IsEnabled = true;
                ShipDate.Text = dtshipdate.Date.ToString("yyyy-MM-dd");
                coreChargeReturn.ShipDate = ShipDate.Text;

                if (string.IsNullOrWhiteSpace(coreChargeReturn.ShipDate)) { coreChargeReturn.DateError = true; }
                else { coreChargeReturn.DateError = false; }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public void Weight_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Any edit to the weight invalidates the chosen package, because the allowed types
                // depend on the weight. The picker stays disabled until the weight field loses
                // focus and a valid weight re-enables it.
                coreChargeReturn.IsPackagePickerEnabled = false;
                coreChargeReturn.PackageTitle = AppResources.Select;
                coreChargeReturn.SelectedPackageType = AppResources.Select;
                coreChargeReturn.PackageType = " ";

                if (!string.IsNullOrEmpty(coreChargeReturn.Weight) && !string.IsNullOrWhiteSpace(coreChargeReturn.Weight))
                {
                    coreChargeReturn.WeightError = false;
                    double weight = coreChargeReturn.EnteredWeight();
                    // Sets the range message, but the decimal-place check below still runs on the
                    // same text.
                    if (weight <= 0 || weight > coreChargeReturn.MaxWeight)
                    {
                        coreChargeReturn.WeightErrorMsg = "Weights should be between 0 and " + coreChargeReturn.MaxWeight.ToString();
                        coreChargeReturn.WeightError = true;
                        coreChargeReturn.IsPackagePickerEnabled = false;
                        coreChargeReturn.PackageTitle = AppResources.Select;
                        coreChargeReturn.SelectedPackageType = AppResources.Select;
                    }
                    // Allows at most three digits after the point. "12.3456" splits into "12" and
                    // "3456", and four digits is more than three, so Weight reverts to the
                    // previous text, such as "12.345".
                    if (!string.IsNullOrEmpty(coreChargeReturn.Weight) && !string.IsNullOrWhiteSpace(coreChargeReturn.Weight) && coreChargeReturn.Weight.Contains("."))
                    {
                        string[] decimalSplit = coreChargeReturn.Weight.Split('.');
                        if (decimalSplit != null && decimalSplit.Length > 1)
                        {
                            var res = decimalSplit[1];
                            if (res != null && !string.IsNullOrEmpty(res) && !string.IsNullOrWhiteSpace(res) && res?.Length > 3)
                            {
                                coreChargeReturn.Weight = e.OldTextValue;
                            }
                        }

                    }
                }
                else
                {
                    // Empty or whitespace input only sets the required-field error here. The
                    // package picker was already disabled at the top of this handler.
                    coreChargeReturn.WeightErrorMsg = AppResources.RequiredField;
                    coreChargeReturn.WeightError = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


    }
}
