/*
 * Drives a key-request form opened from either a search list or an item-details page, chosen by
 * the WhichObj string "SearchList" or "ItemDetails". On construction it wires the commands and
 * starts an unawaited load of the Key Band Color and Department drop-down options for the item's
 * supplier. It also prefills the store number from the order header and the quantity from the
 * source object. Submit first runs Validate; when that passes and the user confirms a summary, the
 * quantity is written back to the source object, the item is stored in the local cart through
 * CatItemDetViewModel, and a PDF view of the entered values is pushed. When validation fails,
 * focus moves to the first failing field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API.constants;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.Resources;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    public class ObrorelKeyFormViewModel : BaseViewModel
    {
        #region Declared Variables

        /// <summary>
        /// Holds the values of the form fields; the string and object properties at the end of the
        /// class read and write its members directly.
        /// </summary>
        ObrorelLockFormModel _lockForm = new ObrorelLockFormModel();
        private int _Quantity;
        private ObservableCollection<string> _ColorCodeList, _DepartmentList;
        private CatItemDetailsBO ItmDtlsObj;
        private SearchListBO SrchObj;
        /// <summary>
        /// Either "SearchList" or "ItemDetails"; it decides which of SrchObj and ItmDtlsObj is read
        /// and written. Any other value makes the drop-down load return early and makes submit show
        /// a cart error instead of adding the item.
        /// </summary>
        private string WhichObject;
        private bool _lockCodeSuggestionListVisible;
        private bool _customDDListVisible;

        #endregion

        #region Properties

        /// <summary>
        /// Fixed choices for the requested item.
        /// </summary>
        public IList<string> RequestedItemList { get; } = new List<string>(new string[] { "KEY", "CHANGE TOOL" });
        /// <summary>
        /// Label-to-value pairs handed to the PDF view; ViewPDF_Clicked rebuilds it on each call.
        /// </summary>
        public Dictionary<string, string> PropertyValues = new Dictionary<string, string>();

        #region Non-Static

        public int Quantity
        {
            get { return _Quantity; }
            set { SetProperty(ref _Quantity, value); }
        }

        public ObservableCollection<string> ColorCodeList
        {
            get { return _ColorCodeList; }
            set { SetProperty(ref _ColorCodeList, value); }
        }

        public ObservableCollection<string> DepartmentList
        {
            get { return _DepartmentList; }
            set { SetProperty(ref _DepartmentList, value); }
        }
        public string Supplier_ID { get; set; }

        public string Form_Name { get; set; }

        public string Label_Name { get; set; }

        public string DD_Values { get; set; }

        public Command FilterList { get; }

        public Command OpenCustomDDCommand { get; }

        public Command CloseCustomDDCommand { get; }

        public Command CustomDDItemSelected { get; }

        public Command CancelClickedCommand { get; }

        public Command SubmitClickedCommand { get; }

        public Command ViewPDFCommand { get; }

        public Command HideKeyboard { get; }

        #endregion

        #endregion


        #region Constructor

        /// <summary>
        /// Only the object that matches WhichObj needs to be given; the other may stay null. Any
        /// exception during setup is logged and reported, and the page is popped.
        /// </summary>
        public ObrorelKeyFormViewModel(string WhichObj, CatItemDetailsBO DetailsObj = null, SearchListBO SrcObj = null)
        {
            try
            {
                WhichObject = WhichObj;
                ItmDtlsObj = DetailsObj;
                SrchObj = SrcObj;

                CustomDDListVisible = false;
                LockCodeSuggestionListVisible = false;

                // The custom list opens only when both lists have entries; while they are still
                // loading, or if the load failed, they are null and the no-data alert shows.
                OpenCustomDDCommand = new Command(() =>
                {
                    if (ColorCodeList?.Count > 0 && DepartmentList?.Count > 0)
                        CustomDDListVisible = true;
                    else
                    {
                        CustomDDListVisible = false;
                        DependencyService.Get<IMessage>().ShortAlert(NortaTro.Resources.AppResources.Nodata);
                    }
                });

                CloseCustomDDCommand = new Command(() => CustomDDListVisible = false);

                ViewPDFCommand = new Command(ViewPDF_Clicked);

                // The list is closed first, then the chosen value is written to both Department
                // and ColorCode.
                CustomDDItemSelected = new Command<string>((value) =>
                {
                    CustomDDListVisible = false;
                    Department = value;
                    ColorCode = value;
                });

                // Hides the soft keyboard once the entered text reaches exactly five characters;
                // shorter or longer text leaves it open.
                HideKeyboard = new Command<object>((NewTextVal) =>
                {
                    if (NewTextVal.ToString().Length == 5)
                    {
                        DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                    }
                });

                CancelClickedCommand = new Command(() => Shell.Current.Navigation.PopAsync());

                SubmitClickedCommand = new Command(SubmitClicked);

                // Not awaited: the constructor carries on while the request runs, so ColorCodeList
                // and DepartmentList stay null until the reply is processed.
                GetDropDownValues();

                if (!string.IsNullOrWhiteSpace(App.Database.GetOrderHeader()?.ShipTo))
                {
                    // Drops the first two characters of ShipTo, e.g. "AB1234" becomes "1234"; the
                    // submit summary and the PDF put "W" in front of the stored value.
                    StoreNumber = App.Database.GetOrderHeader()?.ShipTo.Substring(2);
                }
                else
                {
                    StoreNumber = "";
                }

                #region Code for Getting ItemDetails & SearchList objects

                // The initial quantity comes from whichever source object WhichObj names; for any
                // other value Quantity stays 0.
                switch (WhichObj)
                {

                    case "SearchList":
                        Quantity = Convert.ToInt32(SrchObj.Quantity);
                        break;

                    case "ItemDetails":

                        // OrderQty is text here; a value that is not a whole number makes
                        // Convert.ToInt32 throw, so the catch block pops the page.
                        Quantity = Convert.ToInt32(ItmDtlsObj.CatDetailsObj.OrderQty);
                        break;

                }

                #endregion

            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                Shell.Current.Navigation.PopAsync();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Asks the server for both the "Key Band Color" and "Department" options of the two
        /// Obrorel forms in one call, then splits the reply by label.
        /// </summary>
        public async void GetDropDownValues()
        {
            try
            {
                // One request covers both forms and both labels; the supplier ID comes from the
                // source object.
                ObrorelFormDDBO obj = new ObrorelFormDDBO();
                obj.Form_Name = new List<string>();
                obj.Label_Name = new List<string>();
                switch (WhichObject)
                {
                    case "SearchList":
                        obj.Supplier_ID = SrchObj.SupplierId;
                        break;

                    case "ItemDetails":
                        obj.Supplier_ID = ItmDtlsObj.SupplierID;
                        break;

                    default:
                        // Without a known source there is no supplier ID, so no request is made
                        // and both lists stay null.
                        return;
                }
                obj.Form_Name.Add("form_obrorel_key");
                obj.Form_Name.Add("form_obrorel");
                obj.Label_Name.Add("Key Band Color");
                obj.Label_Name.Add("Department");
                var result = await APIHelper.CallAPIAsync(moduleNames.ShoppingCart, methodNames.GetFormDropDownValues, obj, APIType.GARDETRASecure, true);

                // A blank reply, or any reply that contains "error" anywhere, is treated as a
                // failure.
                if (!string.IsNullOrWhiteSpace(result) && !result.Contains("error"))
                {
                    // The body is a JSON string that itself holds JSON, so it is decoded twice:
                    // first to a string, then to the list of label/value rows.
                    var results = (string)JsonConvert.DeserializeObject(result);
                    var obrorelResult = JsonConvert.DeserializeObject<List<ObrorelKeyDDResponse>>(results);
                    // Fresh collections are assigned and then filled; rows are sorted into them by
                    // label, compared in lower case, and rows with any other label are dropped.
                    ColorCodeList = new ObservableCollection<string>();
                    DepartmentList = new ObservableCollection<string>();
                    (from value in obrorelResult where value.LABEL_NAME.ToLower() == "key band color" select value)
                                            .ToList()
                                            .ForEach(item =>
                                            {
                                                ColorCodeList.Add(item.DD_VALUES);
                                            });
                    (from value in obrorelResult where value.LABEL_NAME.ToLower() == "department" select value)
                                            .ToList()
                                            .ForEach(item =>
                                            {
                                                DepartmentList.Add(item.DD_VALUES);
                                            });
                }
                else
                {
                    // On failure the user is told and the form page is popped.
                    await Shell.Current.DisplayAlert(AppResources.Error, AppResources.AnExternalErrorOccurred, AppResources.Ok);
                    await Shell.Current.Navigation.PopAsync();
                    return;
                }

            }
            catch (Exception ex)
            {
                // Exceptions, including a reply that does not decode to the expected shape, take
                // the same route: alert, log, pop the page.
                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.Anunexpectedinternalerror, AppResources.Ok);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// SubmitButton
        /// </summary>
        private async void SubmitClicked()
        {
            try
            {
                // Validation runs before any prompt; only a valid form reaches the confirmation
                // alert, and choosing Cancel there changes nothing.
                if (Validate())
                {
                    // Store and key numbers are shown with a "W" prefix, matching what the PDF
                    // shows.
                    if (await Shell.Current.DisplayAlert(
                        AppResources.Proceed,
                        AppResources.StoreNo + " : W" + StoreNumber + "\n" +
                        AppResources.Department + " : " + Department + "\n" +
                        AppResources.KeyBandColor + ": " + ColorCode + "\n" +
                        AppResources.KeyNo + " : W" + KeyNumber + "\n"
                        + $"{AppResources.KeyorChangeTool}: {KeyOrChangeTool}\n"
                        + $"{AppResources.QuantityNeeded} : {Quantity}",
                        AppResources.Ok, AppResources.Cancel))
                    {
                        switch (WhichObject)
                        {
                            case "ItemDetails":
                                // The edited quantity is copied back into the source object before
                                // it is added to the local cart, so the stored entry carries the
                                // form's quantity.
                                ItmDtlsObj.CatDetailsObj.OrderQty = Quantity.ToString();
                                CatItemDetViewModel.AddItemsToLocalDB(WhichObject, null, ItmDtlsObj, false);
                                break;

                            case "SearchList":
                                SrchObj.Quantity = Quantity;
                                CatItemDetViewModel.AddItemsToLocalDB(WhichObject, SrchObj, null, false);
                                break;
                            default:
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownIntError + ", " + AppResources.CartError);
                                break;
                        }

                        // Runs after the switch, so it is reached even when the source was
                        // unknown; ViewPDF_Clicked then only fills PropertyValues and pushes no
                        // page.
                        ViewPDF_Clicked();
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleasefillallrequiredfields);

                    // Controls are looked up by name on the current page; a name that is not
                    // found, or a control of another type, gives null.
                    var storeNoEntry = (Shell.Current.CurrentPage.FindByName("StoreNo_Entry") as Entry);
                    var departmentNoEntry = (Shell.Current.CurrentPage.FindByName("Department_Picker") as Picker);
                    var keyBandColorNoEntry = (Shell.Current.CurrentPage.FindByName("KeyBandColor_Picker") as Picker);
                    var quantityEntry = (Shell.Current.CurrentPage.FindByName("QTY_Entry") as Entry);
                    var keyNoEntry = (Shell.Current.CurrentPage.FindByName("KeyNo_Entry") as Entry);
                    //Check if the store number is valid and notempty
                    if (!IsStoreNumberValid || string.IsNullOrEmpty(StoreNumber))
                    {
                        storeNoEntry.Focus();
                        return;
                    }
                    //Check if the Department number is empty
                    else if (string.IsNullOrWhiteSpace(Department))
                    {
                        departmentNoEntry.Focus();
                        return;
                    }
                    //Check if the Key band number is empty
                    else if (string.IsNullOrWhiteSpace(ColorCode))
                    {
                        keyBandColorNoEntry.Focus();
                        return;
                    }
                    //Check if the Quantity number is valid
                    else if (!IsQuantityValid)
                    {
                        quantityEntry.Focus();
                        return;
                    }
                    //Check if the Key number is valid
                    else if (!IsKeyNumberValid || string.IsNullOrWhiteSpace(KeyNumber))
                    {
                        keyNoEntry.Focus();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Validating all the Mandatory fields, to Navigate to Display PDF Page
        /// </summary>
        public bool Validate()
        {
            // Every flag and value listed here must hold. The Is*Valid flags are taken as they
            // stand, so whatever sets them decides what counts as a valid store number, key number
            // or quantity. KeyOrChangeTool must be non-null and not blank once converted to text.
            if (IsStoreNumberValid && !string.IsNullOrWhiteSpace(StoreNumber)
                                    && IsKeyNumberValid && !string.IsNullOrWhiteSpace(KeyNumber)
                                    && IsQuantityValid
                                    && !string.IsNullOrWhiteSpace(Department)
                                    && KeyOrChangeTool != null && !string.IsNullOrWhiteSpace(KeyOrChangeTool.ToString())
                                    && !string.IsNullOrWhiteSpace(ColorCode)
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// View PDF
        /// </summary>
        private async void ViewPDF_Clicked()
        {
            try
            {
                // Dictionary.Add throws on a key that is already present, so earlier entries are
                // removed before the pairs are added again.
                if (PropertyValues.Count > 0)
                    PropertyValues.Clear();

                // Keys are the localized labels with a trailing colon; values are the form's
                // current values, with "W" in front of the store and key numbers.
                PropertyValues.Add($"{AppResources.StoreNo}:", "W" + StoreNumber);
                PropertyValues.Add($"{AppResources.Department}:", Department);
                PropertyValues.Add($"{AppResources.KeyBandColor}:", ColorCode);
                // A null KeyOrChangeTool throws here; the exception is only logged and no page
                // opens.
                PropertyValues.Add($"{AppResources.KeyorChangeTool}:", KeyOrChangeTool.ToString());
                PropertyValues.Add($"{AppResources.KeyNo}:", "W" + KeyNumber);
                PropertyValues.Add($"{AppResources.QuantityNeeded}:", Quantity.ToString());

                switch (WhichObject)
                {
                    case "ItemDetails":
                        // The PDF view also gets the source item's ID, manufacturer part number,
                        // manufacturer and supplier part number, in that order.
                        await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.ObrorelKeyForm,
                            new string[] { ItmDtlsObj.ItemID, ItmDtlsObj.MFGPartNumber, ItmDtlsObj.Manufacturer, ItmDtlsObj.SupplierPartNumber }));
                        break;

                    case "SearchList":
                        await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.ObrorelKeyForm,
                            new string[] { SrchObj.ItemId, SrchObj.MFGPartNumber, SrchObj.Manufacturer, SrchObj.SupplierPartNumber }));
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion

        #region Non-Static Properties

        /// <summary>
        /// Plain properties without change notification; Validate and SubmitClicked read them, but
        /// nothing in this class sets them.
        /// </summary>
        public bool IsStoreNumberValid { get; set; }
        public bool IsKeyNumberValid { get; set; }
        public bool IsLockNumberValid { get; set; }
        public bool IsQuantityValid { get; set; }
        public bool LockCodeSuggestionListVisible
        {
            get { return _lockCodeSuggestionListVisible; }
            set { SetProperty(ref _lockCodeSuggestionListVisible, value); }
        }

        public bool CustomDDListVisible
        {
            get { return _customDDListVisible; }
            set { SetProperty(ref _customDDListVisible, value); }
        }
        /// <summary>
        /// Each of these properties passes a reference to the matching member of _lockForm to
        /// SetProperty, so the model always holds the current bound value.
        /// </summary>
        public object KeyOrChangeTool
        {
            get { return _lockForm.KeyOrChangeTool; }
            set { SetProperty(ref _lockForm.KeyOrChangeTool, value); }
        }
        public string StoreNumber
        {
            get { return _lockForm.StoreNumber; }
            set { SetProperty(ref _lockForm.StoreNumber, value); }
        }

        public string Department
        {
            get { return _lockForm.Department; }
            set { SetProperty(ref _lockForm.Department, value); }
        }

        public string ColorCode
        {
            get { return _lockForm.ColorCode; }
            set { SetProperty(ref _lockForm.ColorCode, value); }
        }

        public string RequestedItem
        {
            get { return _lockForm.RequestedItem; }
            set { SetProperty(ref _lockForm.RequestedItem, value); }
        }

        public string KeyNumber
        {
            get { return _lockForm.KeyNumber; }
            set { SetProperty(ref _lockForm.KeyNumber, value); }
        }

        public string LockNumber
        {
            get { return _lockForm.LockNumber; }
            set { SetProperty(ref _lockForm.LockNumber, value); }
        }

        public string JalvaviaKeyNumber
        {
            get { return _lockForm.JalvaviaKeyNumber; }
            set { SetProperty(ref _lockForm.JalvaviaKeyNumber, value); }
        }

        public string JalvaviaChangeToolNumber
        {
            get { return _lockForm.JalvaviaChangeToolNumber; }
            set { SetProperty(ref _lockForm.JalvaviaChangeToolNumber, value); }
        }

        public string LockCode
        {
            get { return _lockForm.LockCode; }
            set { SetProperty(ref _lockForm.LockCode, value); }
        }

        public string Notes
        {
            get { return _lockForm.Notes; }
            set { SetProperty(ref _lockForm.Notes, value); }
        }

        #endregion
    }
}
