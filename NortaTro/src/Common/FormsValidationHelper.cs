/*
 * Runs as soon as the helper is built. Each constructor stores one source object, either item
 * details or a search row, and starts CheckItemHasForm. That method reads the item's "form"
 * attribute and checks the local order lines for the item. It then adds the item directly, pushes
 * a dedicated form page, or calls GetFormsData for a server-defined form. GetFormsData stores the
 * fetched questions and options in SQLite before opening DynamicForms. When that fetch fails, it
 * pops the current page.
 */
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using NortaTro.BOs;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using NortaTro.Views.FormPages;
using NortaTro.ViewModels;

namespace NortaTro.Common
{
    /// <summary>
    /// Decides whether a catalogue item needs a form before it is added to the order. It either
    /// adds the item at once or opens its form: a special form's own page, else DynamicForms with
    /// the form questions it fetches.
    /// </summary>
    public class FormsValidationHelper
    {
        /// <summary>
        /// Set only by the item-details constructor and null otherwise; SrcListObj is the reverse.
        /// Both are passed together to the form pages, and Whichobj says which one holds data.
        /// </summary>
        CatItemDetailsBO CatItmObj;
        SearchListBO SrcListObj;
        /// <summary>
        /// This class passes the value unchanged to SwingForm_Door and never assigns it.
        /// </summary>
        public DoorTypeFormEnums doorenum { get; set; }
        /// <summary>
        /// Holds "ItemDetails" or "SearchList", so a form page knows which of the two objects is
        /// populated.
        /// </summary>
        string Whichobj;
        /// <summary>
        /// Forwarded unchanged to AddItemsToLocalDB on each path that adds the item without a form.
        /// </summary>
        bool ShouldPop; //Used to determine should we pop dynamic form for conetnover case
        /// <summary>
        /// Shown only inside GetFormsData, after the form name passes its check.
        /// </summary>
        public ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// True only when built from item details; GetFormsData uses it to choose which object goes
        /// to DynamicForms and AddItemsToLocalDB.
        /// </summary>
        bool IsFromCatalogItemDetails;

        /// <summary>
        /// Constructor used to check item has forms in item details
        /// </summary>
        /// <param name="ItemDetailsObj"></param>
        public FormsValidationHelper(CatItemDetailsBO ItemDetailsObj, bool ShouldPop = false)
        {
            // The "FORM" preference is reset to "Nothing" each time a helper is built from either
            // source.
            Preferences.Set("FORM", "Nothing");
            this.ShouldPop = ShouldPop;
            CatItmObj = ItemDetailsObj;
            IsFromCatalogItemDetails = true;
            // CheckItemHasForm is async void, so the constructor returns once it reaches its first
            // await. Its exceptions are handled by its own catch and never reach the caller.
            CheckItemHasForm(FromItemDetails: true);
        }

        /// <summary>
        /// Constructor used to check if item has forms in search list
        /// </summary>
        /// <param name="searchListObj"></param>
        public FormsValidationHelper(SearchListBO searchListObj, bool ShouldPop = false)
        {
            this.ShouldPop = ShouldPop;
            Preferences.Set("FORM", "Nothing");
            SrcListObj = searchListObj;
            // Same start-up as the item-details constructor, except that IsFromCatalogItemDetails
            // stays false.
            CheckItemHasForm(FromItemDetails: false);
        }

        /// <summary>
        /// Checks whether selected item from search or item details has form attribute
        /// </summary>
        /// <param name="FromItemDetails"></param>
        public async void CheckItemHasForm(bool FromItemDetails)
        {
            try
            {
                OrderLineItemsTable localDBItemDetails = new OrderLineItemsTable();
                string formAttributeValue = "";
                string MfgPartNo = "", Manufacturer = "", SuppPartNo = "";

                if (FromItemDetails) //From Item Details
                {
                    // The attribute name is matched after trimming and lowercasing, and the value
                    // is trimmed and lowercased too. With no "form" attribute, the
                    // null-conditional chain leaves the value null, which counts as having no form
                    // further down.
                    formAttributeValue = CatItmObj.Attributes.Where(x => x.AttributeName.ToLower().TrimStart().TrimEnd() == "form")?.FirstOrDefault()?.AttributeValue.Trim().ToLower();
                    var ItemID = CatItmObj.ItemID;
                    MfgPartNo = CatItmObj.MFGPartNumber;
                    Manufacturer = CatItmObj.Manufacturer;
                    SuppPartNo = CatItmObj.SupplierPartNumber;
                }
                else  //From Search Page
                {
                    // AttributeName and Attribute are parallel '|'-separated lists, and the form
                    // value sits at the same position as the "form" name. Example: names
                    // "Color|Form" and values "Red|Obrorel-Key" give index 1 and "obrorel-key".
                    // With no match, IndexOf(null) gives -1 and the value stays "".
                    var index = SrcListObj.AttributeName.Split('|').ToList().IndexOf(((SrcListObj.AttributeName.Split('|')).Where(x => x.ToLower().TrimStart().TrimEnd() == "form")).FirstOrDefault());
                    if (index != -1)
                    {
                        // The index comes from the name list and is used in the value list, so
                        // both lists must have the same order and length.
                        formAttributeValue = (SrcListObj.Attribute.Split('|')[index]).Trim().ToLower();
                    }

                    var ItemID = SrcListObj.ItemId;
                    MfgPartNo = SrcListObj.MFGPartNumber;
                    Manufacturer = SrcListObj.Manufacturer;
                    SuppPartNo = SrcListObj.SupplierPartNumber;
                }

                // Maps the normalized value to a dedicated form. Four spellings of the interior
                // non-fire-rated door all lead to the swing-door form, and "charger" and "battery"
                // share the Enersys form. Null and any other value give DEFAULT, which later asks
                // the server for the form by name.
                FormEnums attributereqdenum = formAttributeValue switch
                {
                    "obrorel-key" => FormEnums.form_obrorel_key,
                    "obrorel-lock" => FormEnums.form_obrorel_lock,
                    "charger" or "battery" => FormEnums.form_enersys_serialno,
                    "doors interior non-fire rated" => FormEnums.form_swing_door,
                    "doors interior non - firerate" => FormEnums.form_swing_door,
                    "doors interior non-firerate" => FormEnums.form_swing_door,
                    "doors interiornon-firerate" => FormEnums.form_swing_door,
                    "chase door" => FormEnums.form_chase_door,
                    _ => FormEnums.DEFAULT
                };

                /*To check whether item already exists in local db and to fetch forms data from api and insert into local db*/
                if (FromItemDetails)
                {
                    // Looks up an existing order line by supplier, manufacturer part number,
                    // manufacturer name and supplier part number.
                    localDBItemDetails = App.Database.GetItem(new OrderLineItemsTable() { SupplierID = CatItmObj.SupplierID, MfgPartNo = MfgPartNo, MfgName = Manufacturer, SupplierPartNum = SuppPartNo }, true);
                }
                else
                {
                    localDBItemDetails = App.Database.GetItem(new OrderLineItemsTable() { SupplierID = SrcListObj.SupplierId, MfgPartNo = MfgPartNo, MfgName = Manufacturer, SupplierPartNum = SuppPartNo }, true);
                }

                // An item already in the local order, or one without a form value, goes straight
                // to AddItemsToLocalDB. For example, a "chase door" item that is already in the
                // order opens no form.
                if (localDBItemDetails != null || string.IsNullOrEmpty(formAttributeValue))
                {
                    if (FromItemDetails)
                    {
                        CatItemDetViewModel.AddItemsToLocalDB("ItemDetails",null, CatItmObj, ShouldPop);
                    }
                    else
                    {
                        CatItemDetViewModel.AddItemsToLocalDB("SearchList", SrcListObj,null, ShouldPop);
                    }
                }
                else
                {
                    if (formAttributeValue != null)
                    {
                        // A special form opens its own page; any other form's questions come from
                        // the server, which is sent the trimmed, lowercased attribute value.
                        Whichobj = FromItemDetails ? "ItemDetails" : "SearchList";
                        switch (attributereqdenum)
                        {
                            case FormEnums.form_obrorel_key:
                                await Shell.Current.Navigation.PushAsync(new ObrorelForm_Key { BindingContext = new ObrorelKeyFormViewModel(Whichobj, CatItmObj, SrcListObj) });
                                break;
                            case FormEnums.form_obrorel_lock:
                                await Shell.Current.Navigation.PushAsync(new ObrorelForm_Lock { BindingContext = new ObrorelLockFormViewModel(Whichobj, CatItmObj, SrcListObj) });
                                break;
                            case FormEnums.form_enersys_serialno:
                                await Shell.Current.Navigation.PushAsync(new EnersysForm(Whichobj, formAttributeValue, CatItmObj, SrcListObj));
                                break;
                            case FormEnums.form_swing_door:
                                // Passes doorenum exactly as it stands on this instance.
                                await Shell.Current.Navigation.PushAsync(new SwingForm_Door(Whichobj, doorenum, CatItmObj, SrcListObj));
                                break;
                            case FormEnums.form_chase_door:
                                await Shell.Current.Navigation.PushAsync(new ChaseDoorForm(Whichobj, CatItmObj, SrcListObj));
                                break;
                            default:
                                // Any value that is not a dedicated form goes to the server;
                                // GetFormsData then opens DynamicForms or adds the item directly.
                                await GetFormsData(formAttributeValue);
                                break;
                        }
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.UnexInternalError);
                    }
                }

            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                // The log entry is also sent to the backend when a user ID and business unit are
                // set.
                ExceptionHandling.writeExceptionData(AppResources.Anerroroccurredwhilefetchingformsdata + ex.ToString());
            }
        }

        /// <summary>
        /// Fetches forms data and move to dynamic form page
        /// </summary>
        /// <param name="formAttribute"></param>
        /// <returns></returns>
        public async Task GetFormsData(string formAttribute)
        {
            DynamicResponseBO responseBOs = new DynamicResponseBO();
            List<OptionsDataDt> OptionDataDTs = new List<OptionsDataDt>();
            List<FormDataDt> FormDataDTs = new List<FormDataDt>();
            var objData = new SQLiteDataAccess();

            try
            {
                // A blank form name hides the progress bar, shows an internal-error toast and pops
                // the current page without calling the API.
                if (!string.IsNullOrEmpty(formAttribute) && !string.IsNullOrWhiteSpace(formAttribute))
                {
                    dynamicFormBO dynamicFormsBO = new dynamicFormBO
                    {
                        formName = formAttribute,
                    };
                    await progressBar.ShowProgressBar();
                    //API CALL
                    var responsejson = await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.Searchpage_dynamicFormClick, dynamicFormsBO, APIType.GARDETRASecure, true);

                    // Transport failures come back as these exact strings, not as exceptions; any
                    // of them leads to the external-error toast and a pop.
                    if (responsejson != "Server Error" && responsejson != "Internet Error" && responsejson != "Error")
                    {
                        // The body is a JSON string that holds JSON, so it is unwrapped once
                        // before being read into DynamicResponseBO.
                        responseBOs = JsonConvert.DeserializeObject<DynamicResponseBO>((string)JsonConvert.DeserializeObject(responsejson));

                        // A non-empty error table takes priority, even when form rows are present
                        // in the same response.
                        if (responseBOs != null && responseBOs.ErrorMessageDT != null && responseBOs.ErrorMessageDT.Count > 0)
                        {
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                            await Shell.Current.Navigation.PopAsync();
                        }
                        else if (responseBOs != null && responseBOs.FormDataDt != null && responseBOs.FormDataDt.Count > 0)
                        {
                            FormDataDTs = responseBOs.FormDataDt;

                            if (FormDataDTs.Count > 0)
                            {
                                List<FormsTable> formsTable = new List<FormsTable>();
                                // Each server row is copied field by field into a FormsTable row
                                // for the local database.
                                FormDataDTs.ForEach(pickup => formsTable.Add(new FormsTable()
                                {
                                    FORMNAME = pickup.FORMNAME,
                                    QUESTIONNO = pickup.QUESTIONNO,
                                    QUESTIONS = pickup.QUESTIONS,
                                    MANDATORY = pickup.MANDATORY,
                                    TYPE = pickup.TYPE,
                                    MAXLENGTH = pickup.MAXLENGTH,
                                    ISACTIVE = pickup.ISACTIVE,
                                    PREFILLTEXT = pickup.PREFILLTEXT,
                                    ADDITIONALINFO = pickup.ADDITIONALINFO,
                                    MINNUMBER = pickup.MINNUMBER,
                                    MAXNUMBER = pickup.MAXNUMBER,
                                    PLACEHOLDERTEXT = pickup.PLACEHOLDERTEXT,
                                    ATTACHMENT = pickup.ATTACHMENT,
                                    ATTACHMENT_LABEL = pickup.ATTACHMENT_LABEL,
                                    ATTACHMENT_DESC = pickup.ATTACHMENT_DESC,
                                    ATTACHMENT_FILE_NAME = pickup.ATTACHMENT_FILE_NAME

                                }));
                                // Questions are stored before objData.GetFormsQuestions is called.
                                App.Database.InsertFormQuestions(formsTable);
                                objData.GetFormsQuestions();
                            }
                            // Options are optional, so a form with questions but no options still
                            // opens.
                            if (responseBOs.OptionsDataDt != null && responseBOs.OptionsDataDt.Count > 0)
                            {
                                OptionDataDTs = responseBOs.OptionsDataDt;
                                if (OptionDataDTs != null && OptionDataDTs.Count > 0)
                                {
                                    List<FormsOptionsTable> formsOptionsTableTable = new List<FormsOptionsTable>();
                                    OptionDataDTs.ForEach(x => formsOptionsTableTable.Add(new FormsOptionsTable()
                                    {
                                        FORMNAME = x.FORMNAME,
                                        QUESTIONNO = x.QUESTIONNO,
                                        OPTIONS = x.OPTIONS,
                                    }));
                                    App.Database.InsertFormOptions(formsOptionsTableTable);
                                    objData.GetFormsOptions();
                                }
                            }

                            //After successfull sqlinsert
                            await progressBar.HideProgressBar();
                            //Navigating into Forms List page
                            if (IsFromCatalogItemDetails)
                                await Shell.Current.Navigation.PushAsync(new DynamicForms(CatItmObj, formAttribute)); //Push into dynamic form from catalog item details
                            else
                                await Shell.Current.Navigation.PushAsync(new DynamicForms(SrcListObj, formAttribute)); //Push into dynamic form from search list
                        }
                        else /*If there are no formdatadt count which means form is not there, then call the add item to local db*/
                        {
                            // A response with neither errors nor question rows means the server
                            // has no such form, so the item is added just as if it had no form
                            // attribute.
                            await progressBar.HideProgressBar();
                            if (IsFromCatalogItemDetails)
                            {
                                CatItemDetViewModel.AddItemsToLocalDB("ItemDetails",null, CatItmObj, ShouldPop);
                            }
                            else
                            {
                                CatItemDetViewModel.AddItemsToLocalDB("SearchList", SrcListObj,null, ShouldPop);
                            }
                        }
                    }
                    else
                    {
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                        // The pop removes whatever page is on top of the Shell navigation stack.
                        await Shell.Current.Navigation.PopAsync();
                    }
                }
                else
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception hides the progress bar, logs the error (and sends it when
                // possible) and pops the page, without showing a toast.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
                await Shell.Current.Navigation.PopAsync();
            }
        }
    }
}
