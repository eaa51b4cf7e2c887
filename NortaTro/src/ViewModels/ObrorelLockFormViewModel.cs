/*
 * Drives a form for ordering locks for an item that came either from a search result or from an
 * item detail page. The constructor wires up the commands, starts loading the dropdown choices
 * through a service call, and seeds the store number and quantity from the stored order header and
 * the source item. Typing in the lock style box filters the loaded lock codes into a suggestion
 * list, and picking an entry fills the field. Submit checks the fields and asks for confirmation.
 * It then writes the quantity back to the source item, saves that item to the local database and
 * opens a PDF view built from the same field values.
 */
using constants = GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Rg.Plugins.Popup.Services;
using GARDETRA.Jalvavia.API.constants;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.Resources;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// View model for the lock order form. Field values live in a ObrorelLockFormModel and are
    /// exposed through properties that raise change notifications. WhichObject ("SearchList" or
    /// "ItemDetails") decides which source object supplies the supplier, quantity and item details.
    /// </summary>
    public class ObrorelLockFormViewModel : BaseViewModel
    {
        #region Variables

        // Getter and Setter variables for Obrorel Lock Form.
        ObrorelLockFormModel _lockForm;

        // Common Variables
        CatItemDetailsBO ItmDtlsObj;
        SearchListBO SrchObj;
        /// <summary>
        /// Holds "SearchList" or "ItemDetails". The switch statements below pick SrchObj or
        /// ItmDtlsObj by this value; any other value matches no case, so no supplier is looked up
        /// and no item is saved or shown.
        /// </summary>
        String WhichObject;
        int _Quantity;

        // Pop-up page variables - Suggestion and Dropdown.
        bool _lockCodeSuggestionListVisible;
        /// <summary>
        /// Controls the full lock style dropdown, which is separate from the typed-text suggestion
        /// list controlled by _lockCodeSuggestionListVisible.
        /// </summary>
        bool _customDDListVisible;
        bool _LockStyleListVisible;
        int _LockStyleHeight;

        // Collection variables
        ObservableCollection<string> _LockStyleList;
        ObservableCollection<string> _ColorCodeList;
        ObservableCollection<string> _DepartmentList;
        ObservableCollection<string> _LockTypeList;
        /// <summary>
        /// Holds the distinct lock codes built from LockStyleList after loading. FilterList
        /// searches this set, so duplicate codes from the service appear only once among the
        /// suggestions.
        /// </summary>
        public HashSet<string> LockStyleHashList;
        ObservableRangeCollection<string> _LockStyleSuggestionList;

        // Dictionary object to pass details to pdf file.
        public Dictionary<string, string> PropertyValues = new Dictionary<string, string>();
        public Dictionary<string, string> LockStyleCollection;
        /// <summary>
        /// While false, FilterList does nothing. CustomDDItemSelected clears it around its
        /// assignment to LockStyle, so any filtering raised during that assignment cannot reopen
        /// the suggestions.
        /// </summary>
        bool IsSearching = true;

        #endregion
        #region Ctor 
        /// <summary>
        /// Any exception during setup shows an alert, logs the error and pops the page.
        /// GetDropDownValues is async void and is not awaited, so the constructor sets the store
        /// number and quantity while the service call is still running. The store number is ShipTo
        /// with its first two characters removed, for example "AB123" gives "123", and it is blank
        /// when there is no header or no ShipTo.
        /// </summary>
        public ObrorelLockFormViewModel(string WhichObj, CatItemDetailsBO DetailsObj = null, SearchListBO SrcObj = null)
        {
            // Created before the try block and never replaced, because GetDropDownValues adds to
            // this same instance and the open-dropdown check reads its Count. The check therefore
            // works even if loading fails or has not finished.
            LockStyleList = new ObservableCollection<string>();
            try
            {
                // Common Assignment
                WhichObject = WhichObj;
                ItmDtlsObj = DetailsObj;
                SrchObj = SrcObj;
                CustomDDListVisible = false;
                LockStyleListVisible = false;

                _lockForm = new ObrorelLockFormModel();

                // The dropdown opens only after at least one lock code has loaded. Otherwise the
                // user gets a short "no data" message.
                OpenCustomDDCommand = new Command(() =>
                {
                    if (LockStyleList.Count > 0)
                        CustomDDListVisible = true;
                    else
                    {
                        CustomDDListVisible = false;
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Nodata);
                    }
                });

                CloseCustomDDCommand = new Command(() =>
                {
                    CustomDDListVisible = false;
                });

                ViewPDFCommand = new Command(ViewPDF_Clicked);

                // Closes both lists before setting LockStyle, so the chosen code replaces the
                // typed text without leaving a suggestion list open.
                CustomDDItemSelected = new Command<string>((value) =>
                {
                    IsSearching = false;
                    CustomDDListVisible = false;
                    LockCodeSuggestionListVisible = false;
                    LockStyle = value;
                    IsSearching = true;
                });
                // Runs only once the suggestion collections exist, which is after a successful
                // GetDropDownValues. Before that point, typing is ignored.
                FilterList = new Command<object>(NewTextVal =>
                {
                    if (IsSearching && LockStyleHashList != null && LockStyleSuggestionList != null)
                    {
                        // Converting to lower to filter both lower and upper case text which is present in list.
                        string SearchTerm = NewTextVal.ToString().ToLowerInvariant();
                        // A blank or whitespace-only search hides the suggestions instead of
                        // listing every code.
                        if (!String.IsNullOrWhiteSpace(SearchTerm))
                        {
                            // The search is a case-insensitive substring match, so "ab" matches
                            // both "XAB1" and "ab-2". ReplaceRange swaps the whole contents in one
                            // step rather than adding items one at a time.
                            LockStyleSuggestionList.ReplaceRange(LockStyleHashList.Where(item => item.ToLowerInvariant().Contains(SearchTerm)).ToList());
                            // Each row is 27 units tall, capped at 300. For example, 5 matches
                            // give 135, and 12 matches would need 324, so the height is 300.
                            LockStyleHeight = LockStyleSuggestionList.Count * 27 <= 300 ? (LockStyleSuggestionList.Count * 27) : 300;
                            // The list is shown only when at least one code matches.
                            LockCodeSuggestionListVisible = LockStyleSuggestionList.Count < 1 ? false : true;
                        }
                        else
                            LockCodeSuggestionListVisible = false;
                    }
                });


                // Main Button Click Commands
                CancelClickedCommand = new Command(() =>
                {
                    Shell.Current.Navigation.PopAsync();
                });
                SubmitClickedCommand = new Command(SubmitClicked);
                // On Load of the page Service Call
                GetDropDownValues();

                // Setting the Default Store Number Value
                if (String.IsNullOrWhiteSpace(App.Database.GetOrderHeader()?.ShipTo))
                    StoreNumber = "";
                else
                    StoreNumber = App.Database.GetOrderHeader()?.ShipTo.Substring(2);

                // Setting the Default QTY Values
                switch (WhichObj)
                {
                    case "SearchList":
                        // Seeds the quantity field from the search result, so the form opens with
                        // the quantity already chosen there.
                        Quantity = Convert.ToInt32(SrchObj.Quantity);
                        break;

                    case "ItemDetails":
                        // OrderQty is a string here. Convert.ToInt32 turns a null string into 0
                        // and throws on non-numeric text, and that exception is handled by the
                        // catch below.
                        Quantity = Convert.ToInt32(ItmDtlsObj.CatDetailsObj.OrderQty);
                        break;
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError); ExceptionHandling.writeExceptionData(ex.ToString(), false);
                Shell.Current.Navigation.PopAsync();
            }
        }
        #endregion
        #region Command Instances
        public Command FilterList { get; }
        public Command OpenCustomDDCommand { get; }
        public Command CloseCustomDDCommand { get; }
        public Command CustomDDItemSelected { get; }
        public Command CancelClickedCommand { get; }
        public Command SubmitClickedCommand { get; }
        public Command ViewPDFCommand { get; }
        public Command PopulateLockNumber { get; }
        public Command LockStyleCommand { get; }
        #endregion

        #region Validations and Keyboard Focus
        /// <summary>
        /// None of these flags is set anywhere in this class. Validate and SubmitClicked only read
        /// them, so they stay false unless set from outside.
        /// </summary>
        public bool IsStoreNumberValid { get; set; }
        public bool IsKeyNumberValid { get; set; }
        public bool IsLockNumberValid { get; set; }
        public bool IsQuantityValid { get; set; }

        public bool LockCodeSuggestionListVisible
        {
            get => _lockCodeSuggestionListVisible;
            set { SetProperty(ref _lockCodeSuggestionListVisible, value); }
        }

        public bool CustomDDListVisible
        {
            get => _customDDListVisible;
            set { SetProperty(ref _customDDListVisible, value); }
        }
        #endregion

        #region Getter and Setter Methods

        public int Quantity
        {
            get => _Quantity;
            set { SetProperty(ref _Quantity, value); }
        }

        public bool LockStyleListVisible
        {
            get => _LockStyleListVisible;
            set { SetProperty(ref _LockStyleListVisible, value); }
        }

        public int LockStyleHeight
        {
            get => _LockStyleHeight;
            set { SetProperty(ref _LockStyleHeight, value); }
        }

        public ObservableCollection<string> LockStyleList
        {
            get => _LockStyleList;
            set { SetProperty(ref _LockStyleList, value); }
        }

        public ObservableCollection<string> ColorCodeList
        {
            get => _ColorCodeList;
            set { SetProperty(ref _ColorCodeList, value); }
        }

        public ObservableCollection<string> DepartmentList
        {
            get => _DepartmentList;
            set { SetProperty(ref _DepartmentList, value); }
        }

        public ObservableCollection<string> LockTypeList
        {
            get => _LockTypeList;
            set { SetProperty(ref _LockTypeList, value); }
        }

        public ObservableRangeCollection<string> LockStyleSuggestionList
        {
            get => _LockStyleSuggestionList;
            set { SetProperty(ref _LockStyleSuggestionList, value); }
        }

        /// <summary>
        /// Each form field writes straight into a member of _lockForm. Because C# does not allow
        /// ref on a property, SetProperty can only take these because they are fields.
        /// </summary>
        public string StoreNumber
        {
            get => _lockForm.StoreNumber;
            set { SetProperty(ref _lockForm.StoreNumber, value); }
        }

        public string Department
        {
            get => _lockForm.Department;
            set { SetProperty(ref _lockForm.Department, value); }
        }

        public string ColorCode
        {
            get => _lockForm.ColorCode;
            set { SetProperty(ref _lockForm.ColorCode, value); }
        }

        public string RequestedItem
        {
            get => _lockForm.RequestedItem;
            set { SetProperty(ref _lockForm.RequestedItem, value); }
        }

        public string KeyNumber
        {
            get => _lockForm.KeyNumber;
            set { SetProperty(ref _lockForm.KeyNumber, value); }
        }

        public string LockNumber
        {
            get => _lockForm.LockNumber;
            set { SetProperty(ref _lockForm.LockNumber, value); }
        }

        public string JalvaviaKeyNumber
        {
            get => _lockForm.JalvaviaKeyNumber;
            set { SetProperty(ref _lockForm.JalvaviaKeyNumber, value); }
        }

        public string JalvaviaChangeToolNumber
        {
            get => _lockForm.JalvaviaChangeToolNumber;
            set { SetProperty(ref _lockForm.JalvaviaChangeToolNumber, value); }
        }

        public string LockStyle
        {
            get => _lockForm.LockStyle;
            set
            {
                // Any assignment, whether typed or picked, hides the suggestion list.
                SetProperty(ref _lockForm.LockStyle, value);
                LockCodeSuggestionListVisible = false;
            }
        }

        public string LockType
        {
            get => _lockForm.LockType;
            set { SetProperty(ref _lockForm.LockType, value); }
        }


        public string Notes
        {
            get => _lockForm.Notes;
            set { SetProperty(ref _lockForm.Notes, value); }
        }




        #endregion

        #region Public Methods
        /// <summary>
        /// Builds a request for the supplier of the source item, asks for four labelled dropdowns
        /// across two form names, and fills the lists from the reply. On a bad reply or an
        /// exception it shows an alert and pops the page, so the form is never left open without
        /// choices.
        /// </summary>
        public async void GetDropDownValues()
        {
            try
            {
                // Making a service call to get the list of dropdown's
                ObrorelFormDDBO ObrorelLockBO = new ObrorelFormDDBO();
                ObrorelLockBO.Form_Name = new List<string>();
                ObrorelLockBO.Label_Name = new List<string>();
                // With an unknown WhichObject the method returns before any call, and every list
                // keeps its empty or null state.
                switch (WhichObject)
                {
                    case "SearchList":
                        ObrorelLockBO.Supplier_ID = SrchObj.SupplierId;
                        break;

                    case "ItemDetails":
                        ObrorelLockBO.Supplier_ID = ItmDtlsObj.SupplierID;
                        break;

                    default:
                        return;
                }

                ObrorelLockBO.Form_Name.Add("form_obrorel_lock");
                ObrorelLockBO.Form_Name.Add("form_obrorel");
                ObrorelLockBO.Label_Name.Add("Key Band Color");
                ObrorelLockBO.Label_Name.Add("Department");
                ObrorelLockBO.Label_Name.Add("Lock Types");
                ObrorelLockBO.Label_Name.Add("Lock Code");
                // The module and method name constants come from the constants alias, and the call
                // goes to the secure API type.
                String Data = (await APIHelper.CallAPIAsync(constants.moduleNames.ShoppingCart, constants.methodNames.GetFormDropDownValues, ObrorelLockBO, APIType.GARDETRASecure));

                // Validating the reponse from the server.    
                if (!String.IsNullOrWhiteSpace(Data) && !Data.Contains("error") && !Data.ToLower().Contains("empty"))
                {
                    // Parsing the Json Object from JsonStringArray
                    List<ObrorelLockDDResponse> DropDowns = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ObrorelLockDDResponse>>((string)Newtonsoft.Json.JsonConvert.DeserializeObject(Data));
                    // These three lists are replaced on each successful load. LockStyleList is
                    // instead appended to, so a second call would add its codes again.
                    ColorCodeList = new ObservableCollection<string>(); DepartmentList = new ObservableCollection<string>(); LockTypeList = new ObservableCollection<string>();

                    // Labels are compared in lower case, so "Key Band Color" matches whatever case
                    // the server sends. Rows with any other label are dropped.
                    DropDowns.Where(value => value.LABEL_NAME.ToLower() == "key band color").ToList().ForEach(item => ColorCodeList.Add(item.DD_VALUES));
                    DropDowns.Where(value => value.LABEL_NAME.ToLower() == "department").ToList().ForEach(item => DepartmentList.Add(item.DD_VALUES));
                    DropDowns.Where(value => value.LABEL_NAME.ToLower() == "lock types").ToList().ForEach(item => LockTypeList.Add(item.DD_VALUES));
                    DropDowns.Where(value => value.LABEL_NAME.ToLower() == "lock code").ToList().ForEach(item => LockStyleList.Add(item.DD_VALUES));
                    // The hash set removes duplicate codes for searching. The suggestion list
                    // starts with every loaded code, including any duplicates.
                    LockStyleHashList = new HashSet<string>(LockStyleList);
                    LockStyleSuggestionList = new ObservableRangeCollection<string>(LockStyleList);
                }
                else
                {
                    // The response counts as bad when it is blank or contains "error"
                    // (case-sensitive) or "empty" (any case).
                    await Shell.Current.DisplayAlert(AppResources.Error, AppResources.AnExternalErrorOccurred, AppResources.Ok);
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            { await Shell.Current.DisplayAlert(AppResources.Error, AppResources.Anunexpectedinternalerror, AppResources.Ok); ExceptionHandling.writeExceptionData(ex.ToString(), false); await Shell.Current.Navigation.PopAsync(); }
        }

        /// <summary>
        /// The submit path is Validate, then a confirmation dialog, then saving the item and
        /// opening the PDF view. If validation fails, a message is shown and focus moves to the
        /// first invalid control. Exceptions only show a short message and are logged.
        /// </summary>
        private async void SubmitClicked()
        {
            try
            {
                // Check if Required Fields are filled and available in DropDown
                if (Validate())
                {
                    // The store and key numbers appear with a "W" prefix, matching how
                    // ViewPDF_Clicked records them.
                    bool action = await Shell.Current.DisplayAlert(AppResources.Proceed + "?",
                        AppResources.StoreNo + " : W" + StoreNumber + "\n"
                        + AppResources.Department + " : " + Department + "\n"
                        + AppResources.KeyBandColor + " : " + ColorCode + "\n"
                        + AppResources.LockType + ": " + LockType + "\n"
                        + AppResources.LockStyle + " : " + LockStyle + "\n"
                        + $"{AppResources.LockQuantityNeeded}: {Quantity}" + "\n"
                        + AppResources.KeyNo + " : W" + KeyNumber + "\n", AppResources.Ok, AppResources.Cancel);


                    if (action)
                    {
                        switch (WhichObject)
                        {
                            case "ItemDetails":
                                // The chosen quantity is copied back onto the source object before
                                // saving, so the stored item carries the form quantity rather than
                                // the original one.
                                ItmDtlsObj.CatDetailsObj.OrderQty = Quantity.ToString();
                                CatItemDetViewModel.AddItemsToLocalDB(WhichObject, null, ItmDtlsObj);
                                break;
                            case "SearchList":
                                SrchObj.Quantity = Quantity;
                                CatItemDetViewModel.AddItemsToLocalDB(WhichObject, SrchObj);
                                break;
                            default:
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownIntError + ", " + AppResources.CartError);
                                break;
                        }

                        // The PDF view opens only after the save attempt. It also opens when
                        // WhichObject matched no case, but no item is then pushed for display.
                        ViewPDF_Clicked();
                    }
                }
                else
                {
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleasefillallrequiredfields);
                        // Shifting Focus to Invalid Entries for Submission
                        Entry StoreNo_Entry = Shell.Current.CurrentPage.FindByName<Entry>("StoreNo_Entry");
                        // The controls are found by their x:Name on whatever page Shell currently
                        // shows.
                        Picker Department_Picker = Shell.Current.CurrentPage.FindByName<Picker>("Department_Picker");
                        Picker KeyColor_Picker = Shell.Current.CurrentPage.FindByName<Picker>("KeyBandColor_Picker");
                        Entry QTY_Entry = Shell.Current.CurrentPage.FindByName<Entry>("QTY_Entry");
                        Entry KeyNo_Entry = Shell.Current.CurrentPage.FindByName<Entry>("KeyNo_Entry");
                        Entry LockStyle_Entry = Shell.Current.CurrentPage.FindByName<Entry>("LockStyle_Entry");
                        Picker Lock_Type = Shell.Current.CurrentPage.FindByName<Picker>("Lock_Type");

                        // The checks run in a fixed order: store number, department, key band
                        // color, lock type, quantity, key number, then lock style. Only the first
                        // failing control gets focus.
                        if (!IsStoreNumberValid || String.IsNullOrWhiteSpace(StoreNumber))
                            StoreNo_Entry.Focus();
                        else if (String.IsNullOrWhiteSpace(Department))
                            Department_Picker.Focus();
                        else if (String.IsNullOrWhiteSpace(ColorCode))
                            KeyColor_Picker.Focus();
                        else if (String.IsNullOrEmpty(LockType))
                            Lock_Type.Focus();
                        else if (!IsQuantityValid)
                            QTY_Entry.Focus();
                        else if (!IsKeyNumberValid || String.IsNullOrWhiteSpace(KeyNumber))
                            KeyNo_Entry.Focus();
                        else if (String.IsNullOrWhiteSpace(LockStyle) || !LockStyleList.Contains(LockStyle))
                            LockStyle_Entry.Focus();
                    }
                }
            }
            catch (Exception ex) { DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError); ExceptionHandling.writeExceptionData(ex.ToString(), false); }
        }

        /// <summary>
        /// Every check must pass. In particular, LockStyle must exactly equal one of the loaded
        /// codes, with case counting, so free text that only partly matches a code is rejected.
        /// </summary>
        private bool Validate()
        {
            if (IsStoreNumberValid && !String.IsNullOrWhiteSpace(StoreNumber) &&
                IsKeyNumberValid && !String.IsNullOrWhiteSpace(KeyNumber) &&
                IsQuantityValid && !String.IsNullOrWhiteSpace(Department) &&
                !String.IsNullOrWhiteSpace(ColorCode) &&
                !String.IsNullOrWhiteSpace(LockType) &&
                !String.IsNullOrWhiteSpace(LockStyle) &&
                LockStyleList.Contains(LockStyle))
                return true;
            else return false;
        }

        /// <summary>
        /// ViewPDFCommand also calls this method directly, without running Validate, so the PDF
        /// view can be opened with blank fields. Errors here are only logged.
        /// </summary>
        private async void ViewPDF_Clicked()
        {
            try
            {
                // Clearing the previous values if any
                if (PropertyValues.Count != 0)
                    PropertyValues.Clear();
                // Dictionary.Add throws on a repeated key. Clearing the dictionary first lets this
                // method run more than once. The keys are localized labels followed by a colon.
                PropertyValues.Add(AppResources.StoreNo + ":", "W" + StoreNumber);
                PropertyValues.Add(AppResources.Department + ":", Department);
                PropertyValues.Add(AppResources.KeyBandColor + ":", ColorCode);
                PropertyValues.Add(AppResources.LockType + ":", LockType);
                PropertyValues.Add(AppResources.LockStyle + ":", LockStyle);
                PropertyValues.Add(AppResources.LockQuantityNeeded + ":", Quantity.ToString());
                PropertyValues.Add(AppResources.KeyNo + ":", "W" + KeyNumber);

                // Besides the field values, the PDF view gets four identifiers from the source
                // item: item ID, manufacturer part number, manufacturer and supplier part number.
                switch (WhichObject)
                {
                    case "ItemDetails":
                        await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.ObrorelLockForm, new[] { ItmDtlsObj.ItemID, ItmDtlsObj.MFGPartNumber, ItmDtlsObj.Manufacturer, ItmDtlsObj.SupplierPartNumber }));
                        break;

                    case "SearchList":
                        await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.ObrorelLockForm, new[] { SrchObj.ItemId, SrchObj.MFGPartNumber, SrchObj.Manufacturer, SrchObj.SupplierPartNumber }));
                        break;
                }
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData(ex.ToString(), false); }
        }
        #endregion
    }
}
