using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.Resources;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Drives the chase (strip curtain) door form. WhichObject ("SearchList" or "ItemDetails")
    /// selects the source object that goes to the cart; submit confirms the answers, adds the item
    /// and shows the answers as a PDF that is attached to the cart line.
    /// </summary>
    public class ChaseDoorViewModel : ChaseDoorModel
    {
        private readonly string WhichObject;
        private readonly CatItemDetailsBO ItmDtlsObj;
        private readonly SearchListBO SrchObj;
        public Dictionary<string, string> PropertyValues = new Dictionary<string, string>();

        public ChaseDoorViewModel(string WhichObj, CatItemDetailsBO DetailsObj, SearchListBO SrcObj)
        {
            try
            {
                WhichObject = WhichObj;
                ItmDtlsObj = DetailsObj;
                SrchObj = SrcObj;
                ShipLocDD = new Command(() => DD_Visibility = true);
                DD_Disappear = new Command(() => DD_Visibility = false);
                DropDownListCmd = new Command<string>((value) =>
                {
                    Location = value;
                    DD_Visibility = false;
                });
                ClearWorkOrder = new Command(() => WorkOrder = string.Empty);
                ClearReplacementStrips = new Command(() => SixInch = EightInch = TwelveInch = Fifty = Hundred = false);
                CancelClickedCommand = new Command(async () => await Shell.Current.Navigation.PopAsync());
                SubmitClickedCommand = new Command(SubmitClicked);
                ViewPDFCommand = new Command(ViewPDF);
                ShipLoc = new ObservableCollection<string>(App.Database.GetShipToRecords("").Values.Distinct());
                var orderHeader = App.Database.GetOrderHeader();
                WorkOrder = orderHeader?.WorkOrder ?? string.Empty;
                Location = App.Database.GetShipToRecords("").FirstOrDefault(x => x.Key == orderHeader?.ShipTo).Value;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Each question must have an answer: a work order, a location, the door size, and one
        /// choice in each group of options.
        /// </summary>
        public bool Validate()
        {
            return !string.IsNullOrWhiteSpace(WorkOrder) && !string.IsNullOrWhiteSpace(Location)
                && !string.IsNullOrWhiteSpace(Width) && !string.IsNullOrWhiteSpace(Height)
                && (JambMount || WallMount || Hook || Econotrack || FastMount)
                && (SixInch || EightInch || TwelveInch)
                && (Cooler || Freezer)
                && (Yes1 || No1) && (Yes2 || No2);
        }

        private async void SubmitClicked()
        {
            try
            {
                if (!Validate())
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleasefillallrequiredfields);
                    return;
                }
                if (!await Shell.Current.DisplayAlert(AppResources.Proceed, AppResources.WorkOrder + " : " + WorkOrder + "\n" + AppResources.Store + " : " + Location, AppResources.Ok, AppResources.Cancel))
                {
                    return;
                }
                switch (WhichObject)
                {
                    case "ItemDetails":
                        CatItemDetViewModel.AddItemsToLocalDB(WhichObject, null, ItmDtlsObj, false);
                        break;
                    case "SearchList":
                        CatItemDetViewModel.AddItemsToLocalDB(WhichObject, SrchObj, null, false);
                        break;
                }
                ViewPDF();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private async void ViewPDF()
        {
            try
            {
                PropertyValues.Clear();
                PropertyValues.Add($"{AppResources.WorkOrder}:", WorkOrder);
                PropertyValues.Add($"{AppResources.Store}:", Location);
                PropertyValues.Add($"{AppResources.DoorSize}:", Width + " x " + Height);
                PropertyValues.Add($"{AppResources.ChaseDoorMount}:", string.Join(", ", new[] { (JambMount, AppResources.JambMount), (WallMount, AppResources.WallMount), (Hook, AppResources.Hook), (Econotrack, AppResources.Econotrack), (FastMount, AppResources.FastMount) }.Where(x => x.Item1).Select(x => x.Item2)));
                PropertyValues.Add($"{AppResources.ReplacementStrips}:", string.Join(", ", new[] { (SixInch, "6\""), (EightInch, "8\""), (TwelveInch, "12\""), (Fifty, "50'"), (Hundred, "100'") }.Where(x => x.Item1).Select(x => x.Item2)));
                PropertyValues.Add($"{AppResources.Cooler} / {AppResources.Freezer}:", string.Join(", ", new[] { (Cooler, AppResources.Cooler), (Freezer, AppResources.Freezer) }.Where(x => x.Item1).Select(x => x.Item2)));
                PropertyValues.Add($"{AppResources.ChaseDoorQuestion1}:", Yes1 ? AppResources.Yes : AppResources.No);
                PropertyValues.Add($"{AppResources.ChaseDoorQuestion2}:", Yes2 ? AppResources.Yes : AppResources.No);
                PropertyValues.Add($"{AppResources.Color}:", Color ?? "");
                PropertyValues.Add($"{AppResources.Number}:", Number ?? "");
                PropertyValues.Add($"{AppResources.Contact}:", Contact ?? "");
                PropertyValues.Add($"{AppResources.BillNo}:", BillNo ?? "");
                switch (WhichObject)
                {
                    case "ItemDetails":
                        await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.ChaseDoorForm,
                            new string[] { ItmDtlsObj.ItemID, ItmDtlsObj.MFGPartNumber, ItmDtlsObj.Manufacturer, ItmDtlsObj.SupplierPartNumber }));
                        break;
                    case "SearchList":
                        await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.ChaseDoorForm,
                            new string[] { SrchObj.ItemId, SrchObj.MFGPartNumber, SrchObj.Manufacturer, SrchObj.SupplierPartNumber }));
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
