using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Resources;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Drives the battery and charger (Enersys) form: the page checks the store number and the
    /// battery serial number; submit puts the item in the cart (from the cart, the line is already
    /// there) and shows the answers as a PDF that is attached to the cart line.
    /// </summary>
    public class EnersysFormViewModel : BaseViewModel
    {
        private readonly string WhichObject;
        private readonly CatItemDetailsBO ItmDtlsObj;
        private readonly SearchListBO SrchObj;
        private readonly OrderLineItemBO CartLineObj;
        public Dictionary<string, string> PropertyValues = new Dictionary<string, string>();

        private string _FormTitle;
        private string _StoreNumber;
        private string _SerialNumber;
        private string _ErrorLabel;
        private bool _ShowBackButton;
        private bool _IsWONotAvailable;
        private bool _IsStoreNumberValid;
        private bool _IsError;
        private bool _IsChargerForm;
        private bool _IsWithinDateLimit;

        public string FormTitle { get => _FormTitle; set => SetProperty(ref _FormTitle, value); }
        public string StoreNumber { get => _StoreNumber; set => SetProperty(ref _StoreNumber, value); }
        public string SerialNumber { get => _SerialNumber; set => SetProperty(ref _SerialNumber, value); }
        public string ErrorLabel { get => _ErrorLabel; set => SetProperty(ref _ErrorLabel, value); }
        public bool ShowBackButton { get => _ShowBackButton; set => SetProperty(ref _ShowBackButton, value); }
        public bool IsWONotAvailable { get => _IsWONotAvailable; set => SetProperty(ref _IsWONotAvailable, value); }
        public bool IsStoreNumberValid { get => _IsStoreNumberValid; set => SetProperty(ref _IsStoreNumberValid, value); }
        public bool IsError { get => _IsError; set => SetProperty(ref _IsError, value); }
        public bool IsChargerForm { get => _IsChargerForm; set => SetProperty(ref _IsChargerForm, value); }
        /// <summary>
        /// Set by the page once a complete serial number decodes to a build date no more than three
        /// years back.
        /// </summary>
        public bool IsWithinDateLimit { get => _IsWithinDateLimit; set => SetProperty(ref _IsWithinDateLimit, value); }

        public ICommand SubmiClick { get; }

        public EnersysFormViewModel(string WhichObj, string FormAttr, CatItemDetailsBO DetailsObj, SearchListBO SrcObj, OrderLineItemBO ShoppingCartBO)
        {
            try
            {
                WhichObject = WhichObj;
                ItmDtlsObj = DetailsObj;
                SrchObj = SrcObj;
                CartLineObj = ShoppingCartBO;
                SubmiClick = new Command(SubmitClicked);
                ShowBackButton = true;
                FormTitle = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(FormAttr.ToLower()) + " Form";
                IsChargerForm = FormAttr.ToLower().Contains("charger");
                // As in the other store forms, the work order's ship-to gives the store number
                // without its first two characters; with no work order the user types it.
                var shipTo = App.Database.GetOrderHeader()?.ShipTo;
                IsWONotAvailable = string.IsNullOrWhiteSpace(shipTo);
                StoreNumber = IsWONotAvailable ? "" : shipTo.Substring(2);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private async void SubmitClicked()
        {
            try
            {
                if (!IsStoreNumberValid || string.IsNullOrWhiteSpace(StoreNumber) || string.IsNullOrWhiteSpace(SerialNumber) || IsError || !IsWithinDateLimit)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleasefillallrequiredfields);
                    return;
                }
                if (!await Shell.Current.DisplayAlert(AppResources.Proceed,
                    AppResources.StoreNo + " : W" + StoreNumber + "\n" + AppResources.SerialNumber + " : " + SerialNumber,
                    AppResources.Ok, AppResources.Cancel))
                {
                    return;
                }
                PropertyValues.Clear();
                PropertyValues.Add($"{AppResources.StoreNo}:", "W" + StoreNumber);
                PropertyValues.Add($"{AppResources.SerialNumber}:", SerialNumber);
                string[] itemDetails;
                switch (WhichObject)
                {
                    case "ItemDetails":
                        CatItemDetViewModel.AddItemsToLocalDB(WhichObject, null, ItmDtlsObj, false);
                        itemDetails = new[] { ItmDtlsObj.ItemID, ItmDtlsObj.MFGPartNumber, ItmDtlsObj.Manufacturer, ItmDtlsObj.SupplierPartNumber };
                        break;
                    case "SearchList":
                        CatItemDetViewModel.AddItemsToLocalDB(WhichObject, SrchObj, null, false);
                        itemDetails = new[] { SrchObj.ItemId, SrchObj.MFGPartNumber, SrchObj.Manufacturer, SrchObj.SupplierPartNumber };
                        break;
                    default:
                        itemDetails = new[] { CartLineObj.ItemID, CartLineObj.MfgPartNo, CartLineObj.MfgName, CartLineObj.SupplierPartNum };
                        break;
                }
                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, FormTitle, itemDetails));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
