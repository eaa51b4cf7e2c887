/*
 * Drives a swing-door form page. The constructor sets the door type's title and visible options,
 * then starts a background load of per-location hardware rows from the shopping-cart API into
 * SwingDoorBo. Checkbox taps reach SelectedItem as string keys and flip the matching IsChecked
 * flags inherited from SwingDoorFormModel, keeping the four hand choices exclusive. Submitting
 * requires one hand choice, collects the checked parts into items and opens DoorFormPopup with
 * this view model. ViewPdf matches Title against each loaded row's Location, builds PropertyValues
 * for that door type and pushes a FormsPDFView carrying four identifiers from the search or
 * details object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Title and the IsXxxVisible and IsCheckedXxx flags live in SwingDoorFormModel; this class
    /// only reads and writes them. The Title strings set in CheckVisibility are the same ones
    /// ViewPdf switches on and compares with each row's Location.
    /// </summary>
    public class SwingDoorViewModel : SwingDoorFormModel
    {
        /// <summary>
        /// Supplies the four item identifiers when WhichObject is "ItemDetails". The constructor
        /// parameter defaults to null, and ViewPdf dereferences this only in that case.
        /// </summary>
        public CatItemDetailsBO detailsObj { get; set; }
        /// <summary>
        /// Bound to CancelFormAsync in the constructor.
        /// </summary>
        public Command CancelClickedCmd { get; set; }
        public Command Additmcartcmd { get; set; }
        /// <summary>
        /// Runs SubmitDoorForm; the command parameter is not used.
        /// </summary>
        public Command SubmitClickedCmd { get; set; }
        /// <summary>
        /// Read only by CheckVisibility, which the constructor runs once, right after setting this.
        /// </summary>
        public Enums.DoorTypeFormEnums DoorEnum { get; set; }
        /// <summary>
        /// Null until BindData has parsed the API response. ViewPdf iterates it, so a call made
        /// before then throws, and ViewPdf's catch block logs the exception.
        /// </summary>
        private ObservableCollection<SwingForm_DoorBO> SwingDoorBo { get; set; }
        /// <summary>
        /// Localized names of the checked parts, rebuilt by CheckPopup on each submit in that
        /// method's fixed order. The constructor creates an empty one only when WhichObject has
        /// text.
        /// </summary>
        public ObservableCollection<string> items { get; set; }
        /// <summary>
        /// Each read of this property builds a new Command. Its string parameter goes to
        /// Launcher.OpenAsync, which opens it with whatever the platform handles that URI with.
        /// </summary>
        public ICommand DoorRefferenceCmd
        {
            get => new Command<string>(async (url) =>
            {
                await Launcher.OpenAsync(url);
            });
        }
        /// <summary>
        /// Holds the last hand option text passed to SelectedItem. It keeps that text even after
        /// the same option is toggled off.
        /// </summary>
        public string CheckedItem { get; set; }
        /// <summary>
        /// Chooses the identifier source in ViewPdf: "SearchList" uses searObj, "ItemDetails" uses
        /// detailsObj, and any other value pushes no PDF view.
        /// </summary>
        public string WhichObject { get; set; }
        /// <summary>
        /// Supplies the four item identifiers when WhichObject is "SearchList". It may be null,
        /// since the constructor parameter defaults to null.
        /// </summary>
        public SearchListBO searObj { get; set; }
        /// <summary>
        /// Label-to-value pairs for the PDF. ViewPdf clears and refills this one instance on each
        /// call, so every FormsPDFView pushed receives the same dictionary object.
        /// </summary>
        public Dictionary<string, string> PropertyValues = new Dictionary<string, string>();
        /// <summary>
        /// These localized texts are read once when the instance is built. ViewPdf uses them as
        /// values, so the hand, shutter and plate rows show fixed wording rather than data from
        /// SwingDoorBo.
        /// </summary>
        string Right_hand = AppResources.RightHand;
        string RightHand_Reverse = AppResources.RightHandReverse;
        string Left_hand = AppResources.LeftHand;
        string LeftHand_Reverse = AppResources.LeftHandReverse;
        string shutter = AppResources.SHUTTERCUTOUT;
        string pull = AppResources.PullPlate;
        string push = AppResources.PushPlate;
        /// <summary>
        /// Shown and hidden around the API call in BindData, on both the success path and the
        /// failure path.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// WhichObj and the optional objects decide where ViewPdf gets item identifiers; doorenum
        /// decides Title and the visible options. BindData is async void, so the constructor
        /// returns while the API call is still pending, and SwingDoorBo stays null until that call
        /// completes.
        /// </summary>
        public SwingDoorViewModel(string WhichObj, Enums.DoorTypeFormEnums doorenum, CatItemDetailsBO DetailsObj = null, SearchListBO SrcObj = null)
        {
            try
            {
                WhichObject = WhichObj;
                detailsObj = DetailsObj;
                searObj = SrcObj;
                // IsSubmitclicked starts true, and CheckPopup shows the popup only while it is
                // true.
                CheckedItem = ""; IsSubmitclicked = true;
                // A blank WhichObject leaves items null until the first submit, when CheckPopup
                // creates it.
                if (!string.IsNullOrWhiteSpace(WhichObject))
                {
                    items = new ObservableCollection<string>();
                }
                DoorEnum = doorenum;
                // IsSelectedCmd comes from the base class; every checkbox routes through
                // SelectedItem with its key string.
                IsSelectedCmd = new Command<string>(SelectedItem);
                SubmitClickedCmd = new Command(SubmitDoorForm);
                CancelClickedCmd = new Command(CancelFormAsync);
                // Must run before any ViewPdf call, because it sets the Title that ViewPdf matches
                // against rows and case labels.
                CheckVisibility();
                BindData();

            }
            catch (Exception ex)
            {
                // Failures here are only logged, which can leave a partly set-up view model.
                // BindData catches its own asynchronous errors separately.
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        /// <summary>
        /// Sets Title and the options each door type offers. Besides the SFIC and closer flags, it
        /// only sets flags to true and does not clear others first. A DoorEnum outside these seven
        /// cases leaves Title at its base-class value, and ViewPdf then matches no case.
        /// </summary>
        public void CheckVisibility()
        {
            switch (DoorEnum)
            {
                case Enums.DoorTypeFormEnums.RestRoom:
                    // These titles must equal the case labels in ViewPdf, and the DOOR_LOCATION
                    // values from the API, for a data row to be found.
                    Title = "RESTROOM";
                    IsPushPlateVisible = true;
                    IsPullPlateVisible = true;
                    IsKickplateVisible = true;
                    // The restroom hides SFIC, and ViewPdf's RESTROOM case reads no SFIC flag.
                    IsSFICVisible = false;
                    IsCloserVisible = true;
                    break;
                // The family restroom adds leverset, deadbolt and SFIC, which its ViewPdf case
                // turns into rows.
                case Enums.DoorTypeFormEnums.Family_RestRoom:
                    Title = "FAMILY RESTROOM";
                    IsLeversetVisible = true;
                    IsKickplateVisible = true;
                    IsDeadboltVisible = true;
                    IsSFICVisible = true;
                    IsCloserVisible = true;
                    break;
                // Break room and office turn on the same options; only the title differs.
                case Enums.DoorTypeFormEnums.BreakRoom:
                    Title = "BREAK ROOM";
                    IsOfficeBrkRoomVisible = true;
                    IsLightkitVisible = true;
                    IsLeversetVisible = true;
                    IsSFICVisible = true;
                    IsCloserVisible = true;
                    break;
                case Enums.DoorTypeFormEnums.Office:
                    Title = "OFFICE";
                    IsOfficeBrkRoomVisible = true;
                    IsLightkitVisible = true;
                    IsLeversetVisible = true;
                    IsSFICVisible = true;
                    IsCloserVisible = true;
                    break;
                // Cash office also sets PharmacylableVisible, as the pharmacy case does, and adds
                // the door viewer.
                case Enums.DoorTypeFormEnums.Cash_Office:
                    Title = "CASH OFFICE (MORTISE)";
                    IsOfficeVisible = true;
                    IsDoorViewerVisible = true;
                    IsLeversetVisible = true;
                    IsSFICVisible = true;
                    IsKickplateVisible = true;
                    IsCloserVisible = true;
                    PharmacylableVisible = true;
                    break;
                // Pharmacy is the only type that shows the shutter option.
                case Enums.DoorTypeFormEnums.Pharmacy:
                    Title = "PHARMACY (MORTISE)";
                    PharmacyVisible = true;
                    IsLeversetVisible = true;
                    IsSFICVisible = true;
                    IsKickplateVisible = true;
                    IsShutterVisible = true;
                    IsCloserVisible = true;
                    PharmacylableVisible = true;
                    break;
                case Enums.DoorTypeFormEnums.OGP_SingleDoor:
                    Title = "OGP";
                    OGPSigRoomVisible = true;
                    // OGP hides the closer, and its ViewPdf case has no closer row. Its Door
                    // option maps to two PDF rows there.
                    IsCloserVisible = false;
                    IsLightkitVisible = true;
                    IsExitDeviceVisible = true;
                    IsExitTrimVisible = true;
                    IsKickplateVisible = true;
                    IsSFICVisible = true;
                    IsWeatherSealVisible = true;
                    IsThresholdVisible = true;
                    IsEleStrikeVisible = true;
                    IsCardReaderVisible = true;
                    IsDoorVisible = true;
                    IsTimeDelayVisible = true;
                    break;
                // Unlisted values change neither Title nor any flag.
                default:
                    break;
            }
        }
        /// <summary>
        /// Pops the current page off Shell's navigation stack without touching any selection.
        /// </summary>
        private async void CancelFormAsync(object obj)
        {
            await Shell.Current.Navigation.PopAsync();
        }
        /// <summary>
        /// Keys are fixed English strings from the view, not localized text. The four hand keys
        /// form one exclusive group: picking one toggles it and clears the other three, so at most
        /// one hand flag is set. ViewPdf relies on that when it adds a single DoorSwing key. Every
        /// other key toggles its own flag independently. A null key throws at ToLower, and this
        /// method has no try block.
        /// </summary>
        public void SelectedItem(string checkeditem)
        {
            // The test is case-insensitive. For example, "Left Hand Reverse" lowers to "left hand
            // reverse", which contains "hand", so it becomes CheckedItem even when the switch
            // below turns that option off.
            if (checkeditem.ToLower().Contains("hand"))
            {
                CheckedItem = checkeditem;
            }
            switch (checkeditem)
            {
                // Example: with Right Hand set, tapping Left Hand makes Left Hand true and Right
                // Hand false. Tapping Left Hand again leaves all four hand flags false.
                case "Right Hand":
                    IsCheckedRightHand = !IsCheckedRightHand;
                    IsCheckedRightHandReverse = false;
                    IsCheckedLeftHand = false;
                    IsCheckedLeftHandReverse = false;
                    break;
                case "Right Hand Reverse":
                    IsCheckedRightHandReverse = !IsCheckedRightHandReverse;
                    IsCheckedRightHand = false;
                    IsCheckedLeftHand = false;
                    IsCheckedLeftHandReverse = false;
                    break;
                case "Left Hand":
                    IsCheckedLeftHand = !IsCheckedLeftHand;
                    IsCheckedRightHand = false;
                    IsCheckedRightHandReverse = false;
                    IsCheckedLeftHandReverse = false;
                    break;
                case "Left Hand Reverse":
                    IsCheckedLeftHandReverse = !IsCheckedLeftHandReverse;
                    IsCheckedRightHand = false;
                    IsCheckedRightHandReverse = false;
                    IsCheckedLeftHand = false;
                    break;
                // Non-hand keys toggle only their own flag, so any mix of parts can be checked
                // together.
                case "Hinge":
                    IsCheckedHinge = !IsCheckedHinge;
                    break;
                case "Lightkit":
                    IsCheckedLightkit = !IsCheckedLightkit;
                    break;
                case "Shutter":
                    IsCheckedShutter = !IsCheckedShutter;
                    break;
                case "Door_Viewer":
                    IsCheckedDoorViewer = !IsCheckedDoorViewer;
                    break;
                case "Push_Plate":
                    IsCheckedPushplate = !IsCheckedPushplate;
                    break;
                case "Pull_Plate":
                    IsCheckedPullplate = !IsCheckedPullplate;
                    break;
                case "Leverset":
                    IsCheckedLeverset = !IsCheckedLeverset;
                    break;
                case "Deadbolt":
                    IsCheckedDeadbolt = !IsCheckedDeadbolt;
                    break;
                case "SFIC":
                    IsCheckedSFIC = !IsCheckedSFIC;
                    break;
                case "Closer":
                    IsCheckedCloser = !IsCheckedCloser;
                    break;
                case "Kickplate":
                    IsCheckedKickplate = !IsCheckedKickplate;
                    break;
                case "Exit_Device":
                    IsCheckedExitDevice = !IsCheckedExitDevice;
                    break;
                case "Exit_Trim":
                    IsCheckedExitTrim = !IsCheckedExitTrim;
                    break;
                case "Weather_Seal":
                    IsCheckedWeatherSeal = !IsCheckedWeatherSeal;
                    break;
                case "Threshold":
                    IsCheckedThreshold = !IsCheckedThreshold;
                    break;
                // Keys are compared exactly as spelled here, so the view must send this same text.
                case "Electric_Strick":
                    IsCheckedElcStrike = !IsCheckedElcStrike;
                    break;
                case "Card_Reader":
                    IsCheckedCardReader = !IsCheckedCardReader;
                    break;
                case "Door":
                    IsCheckedDoor = !IsCheckedDoor;
                    break;
                case "Time_Delay_Module":
                    IsCheckedTimeDelay = !IsCheckedTimeDelay;
                    break;
                // Any unmatched key toggles IsCheckedRightHand on its own and leaves the other
                // three hand flags as they were.
                default:
                    IsCheckedRightHand = !IsCheckedRightHand;
                    break;
            }
        }
        /// <summary>
        /// Loads all swing-form rows once per view model; each row becomes a SwingForm_DoorBO
        /// carrying its DOOR_LOCATION text, and ViewPdf later picks the row whose location equals
        /// Title. As async void, callers cannot await it or observe its errors, so failures are
        /// logged here.
        /// </summary>
        public async void BindData()
        {
            try
            {
                await progressBar.ShowProgressBar();
                // No request body is sent (null); the module, method and API type select the
                // endpoint.
                var results = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.ShoppingCart, GARDETRA.Jalvavia.API.constants.methodNames.GetSwingFormDetails, null, Enums.APIType.GARDETRASecure, true);
                // The first parse yields a JToken, or for a JSON string literal the inner text.
                // Either way ToString gives JSON text that the second parse turns into a
                // DataTable, so the table may arrive nested inside a string or directly.
                var deser = JsonConvert.DeserializeObject(results);
                var dt = JsonConvert.DeserializeObject<DataTable>(deser.ToString());
                // Assigned before the loop, so a failure partway through still leaves the rows
                // added up to that point.
                SwingDoorBo = new ObservableCollection<SwingForm_DoorBO>();
                // Each column is read by name. A missing column throws and aborts the loop; the
                // catch below logs it and hides the progress bar.
                foreach (DataRow dr in dt.Rows)
                {
                    var obj = new SwingForm_DoorBO();
                    // Convert.ToString turns a DBNull cell into an empty string, which is what
                    // ViewPdf's SFIC checks compare against.
                    obj.Location = Convert.ToString(dr["DOOR_LOCATION"]);
                    obj.Door_Size = Convert.ToString(dr["DOOR_SIZE"]);
                    obj.Hing = Convert.ToString(dr["HINGE"]);
                    obj.LightKit = Convert.ToString(dr["LIGHTKIT"]);
                    obj.DoorViewer = Convert.ToString(dr["DOOR_VIEWER"]);
                    obj.Panic_ExitDevice = Convert.ToString(dr["EXIT_DEVICE"]);
                    obj.ExitTrim = Convert.ToString(dr["EXIT_TRIM"]);
                    obj.LeverSet = Convert.ToString(dr["LEVERSET"]);
                    obj.SFIC_LeverSet = Convert.ToString(dr["SFIC_LEVERSET"]);
                    obj.Deadbolt = Convert.ToString(dr["DEADBOLT"]);
                    obj.SFIC_Deadbolt = Convert.ToString(dr["SFIC_DEADBOLT"]);
                    obj.Closer = Convert.ToString(dr["CLOSER"]);
                    obj.KickPlate = Convert.ToString(dr["KICKPLATE"]);
                    obj.DoorSweep = Convert.ToString(dr["DOOR_SWEEP"]);
                    obj.WeatherSeal = Convert.ToString(dr["WEATHER_SEAL"]);
                    obj.Threshold = Convert.ToString(dr["THRESHOLD"]);
                    obj.Electric_Strike = Convert.ToString(dr["ELECTRIC_STRIKE"]);
                    obj.Card_Reader = Convert.ToString(dr["CARD_READER"]);
                    obj.Time_Delay_Module = Convert.ToString(dr["TIME_DELAY_MODULE"]);
                    obj.Door_Operator = Convert.ToString(dr["DOOR_OPERATOR"]);
                    obj.SFIC_Housing = Convert.ToString(dr["SFIC_HOUSING"]);
                    SwingDoorBo.Add(obj);
                }

                // Reached only when every row has been read.
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                // Hidden here too, so a failed load does not leave the overlay showing.
                await progressBar.HideProgressBar();
            }
        }
        /// <summary>
        /// Acts as the gate for the popup: at least one hand option must be set. Otherwise an alert
        /// states the requirement and nothing else changes.
        /// </summary>
        async void SubmitDoorForm(object obj)
        {
            try
            {
                if (IsCheckedRightHand || IsCheckedLeftHand || IsCheckedLeftHandReverse || IsCheckedRightHandReverse)
                {
                    // CheckPopup is async void and not awaited, so this method finishes before the
                    // popup appears. Errors from CheckPopup are logged inside that method, not
                    // here.
                    CheckPopup();
                }
                else
                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.Youmustbeselectaswingdoor, AppResources.Ok);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        /// <summary>
        /// Collects the localized names of every checked part into a new items collection, in the
        /// order of the tests below rather than on-screen order. It then shows DoorFormPopup with
        /// this instance. Flags are read regardless of which options CheckVisibility made visible.
        /// </summary>
        public async void CheckPopup()
        {
            try
            {
                // A new collection rather than a cleared one, so each submit starts empty and the
                // constructor's collection, if any, is replaced.
                items = new ObservableCollection<string>();
                if (IsCheckedHinge)
                {
                    items.Add(AppResources.Hinge);
                }
                if (IsCheckedKickplate)
                {
                    items.Add(AppResources.Kickplate);
                }
                if (IsCheckedPullplate)
                {
                    items.Add(AppResources.PullPlate);
                }
                if (IsCheckedPushplate)
                {
                    items.Add(AppResources.PushPlate);
                }
                if (IsCheckedCloser)
                {
                    items.Add(AppResources.Closer);
                }
                if (IsCheckedLeverset)
                {
                    items.Add(AppResources.Leverset);
                }
                if (IsCheckedDeadbolt)
                {
                    items.Add(AppResources.Deadbolt);
                }
                if (IsCheckedDoorViewer)
                {
                    items.Add(AppResources.DoorViewer);
                }
                if (IsCheckedShutter)
                {
                    items.Add(AppResources.Shutter);
                }
                if (IsCheckedLightkit)
                {
                    items.Add(AppResources.LightKit);
                }
                if (IsCheckedExitDevice)
                {
                    items.Add(AppResources.ExitDevice);
                }
                if (IsCheckedExitTrim)
                {
                    items.Add(AppResources.ExitTrim);
                }
                if (IsCheckedWeatherSeal)
                {
                    items.Add(AppResources.WeatherSeal);
                }
                if (IsCheckedThreshold)
                {
                    items.Add(AppResources.Threshold);
                }
                if (IsCheckedTimeDelay)
                {
                    items.Add(AppResources.TimeDelayModule);
                }
                if (IsCheckedCardReader)
                {
                    items.Add(AppResources.CardReader);
                }
                if (IsCheckedElcStrike)
                {
                    items.Add(AppResources.ElectricStrike);
                }
                // Adds one SFIC entry here, while ViewPdf may turn that flag into up to two rows
                // (leverset and deadbolt), or into SFIC housing for OGP.
                if (IsCheckedSFIC)
                {
                    items.Add(AppResources.SFIC);
                }
                if (IsCheckedDoor)
                {
                    items.Add(AppResources.Door);
                }
                // The popup receives this view model, which gives it items and the checked flags.
                if (IsSubmitclicked)
                    await Shell.Current.Navigation.ShowPopupAsync(new DoorFormPopup(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        /// <summary>
        /// Builds the PDF field list for the current door type and opens the PDF page. It needs
        /// BindData to have filled SwingDoorBo and CheckVisibility to have set Title; with an
        /// unknown Title nothing is pushed. Each case adds Location and DoorSize first, then the
        /// single DoorSwing entry, then only the parts that door type offers, so checked flags
        /// outside that set are ignored.
        /// </summary>
        public async void ViewPdf()
        {
            try
            {
                // Serves as the fallback when no row's Location equals Title: an empty
                // SwingForm_DoorBO whose values are that type's defaults.
                var ItemDetails = new SwingForm_DoorBO();
                var searchObj = SwingDoorBo;
                // Scans every row and keeps the last match. For example, with two rows whose
                // location is "OFFICE", the second one supplies the values.
                foreach (var item in searchObj)
                {
                    if (item.Location == this.Title)
                    {
                        ItemDetails = item;
                    }
                }
                // Cleared rather than replaced, so this field keeps the same dictionary instance
                // across calls.
                if(PropertyValues.Count != 0)
                {
                    PropertyValues.Clear();
                }
                // Case labels are the exact Title strings from CheckVisibility, including the
                // parenthesised mortise suffixes.
                switch (this.Title)
                {
                    case "RESTROOM":
                        PropertyValues.Add(AppResources.Location, ItemDetails.Location);
                        PropertyValues.Add(AppResources.DoorSize, ItemDetails.Door_Size);
                        // At most one of these four fires, since SelectedItem clears the other
                        // hand flags. Dictionary.Add throws on a repeated key, and the outer catch
                        // would log that.
                        if (IsCheckedRightHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Right_hand);
                        }
                        if (IsCheckedRightHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, RightHand_Reverse);
                        }
                        if (IsCheckedLeftHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Left_hand);
                        }
                        if (IsCheckedLeftHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, LeftHand_Reverse);
                        }
                        if (IsCheckedHinge)
                        {
                            PropertyValues.Add(AppResources.Hinge, ItemDetails.Hing);
                        }
                        if (IsCheckedKickplate)
                        {
                            PropertyValues.Add(AppResources.Kickplate, ItemDetails.KickPlate);
                        }
                        // Pull and push plates take fixed localized text, not a column from the
                        // row.
                        if (IsCheckedPullplate)
                        {
                            PropertyValues.Add(AppResources.PullPlate, pull);
                        }
                        if (IsCheckedPushplate)
                        {
                            PropertyValues.Add(AppResources.PushPlate, push);
                        }
                        if (IsCheckedCloser)
                        {
                            PropertyValues.Add(AppResources.Closer, ItemDetails.Closer);
                        }
                        // WhichObject chooses which object supplies the item ID, MFGPartNumber,
                        // Manufacturer and SupplierPartNumber, in that order. The chosen object
                        // must be non-null; otherwise the outer catch logs the exception and no
                        // page opens.
                        switch (WhichObject)
                        {
                            case "SearchList":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { searObj.ItemId, searObj.MFGPartNumber, searObj.Manufacturer, searObj.SupplierPartNumber }));
                                break;
                            case "ItemDetails":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { detailsObj.ItemID, detailsObj.MFGPartNumber, detailsObj.Manufacturer, detailsObj.SupplierPartNumber }));
                                break;
                            default:
                                break;
                        }
                        break;
                    // Adds leverset, deadbolt and an SFIC section to the restroom's hinge,
                    // kickplate and closer, and drops the plates.
                    case "FAMILY RESTROOM":
                        PropertyValues.Add(AppResources.Location, ItemDetails.Location);
                        PropertyValues.Add(AppResources.DoorSize, ItemDetails.Door_Size);
                        if (IsCheckedRightHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Right_hand);
                        }
                        if (IsCheckedRightHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, RightHand_Reverse);
                        }
                        if (IsCheckedLeftHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Left_hand);
                        }
                        if (IsCheckedLeftHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, LeftHand_Reverse);
                        }
                        if (IsCheckedHinge)
                        {
                            PropertyValues.Add(AppResources.Hinge, ItemDetails.Hing);
                        }
                        if (IsCheckedLeverset)
                        {
                            PropertyValues.Add(AppResources.Leverset, ItemDetails.LeverSet);
                        }
                        if (IsCheckedDeadbolt)
                        {
                            PropertyValues.Add(AppResources.Deadbolt, ItemDetails.Deadbolt);
                        }
                        if (IsCheckedKickplate)
                        {
                            PropertyValues.Add(AppResources.Kickplate, ItemDetails.KickPlate);
                        }
                        if (IsCheckedCloser)
                        {
                            PropertyValues.Add(AppResources.Closer, ItemDetails.Closer);
                        }
                        // SFIC adds up to two rows, keyed by "SFIC" joined directly to the
                        // localized label. A column that was empty or DBNull (read as "") is
                        // skipped. For example, an empty SFIC_LeverSet with a filled SFIC_Deadbolt
                        // gives one SFIC deadbolt row.
                        if (IsCheckedSFIC)
                        {
                            if (ItemDetails.SFIC_LeverSet != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Leverset, ItemDetails.SFIC_LeverSet);
                            }
                            if (ItemDetails.SFIC_Deadbolt != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Deadbolt, ItemDetails.SFIC_Deadbolt);
                            }
                        }
                        switch (WhichObject)
                        {
                            case "SearchList":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { searObj.ItemId, searObj.MFGPartNumber, searObj.Manufacturer, searObj.SupplierPartNumber }));
                                break;
                            case "ItemDetails":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { detailsObj.ItemID, detailsObj.MFGPartNumber, detailsObj.Manufacturer, detailsObj.SupplierPartNumber }));
                                break;
                            default:
                                break;
                        }
                        break;
                    // Break room uses light kit instead of kickplate and deadbolt. Its SFIC
                    // section can still add an SFIC deadbolt row from the data, although this case
                    // has no plain deadbolt row.
                    case "BREAK ROOM":
                        PropertyValues.Add(AppResources.Location, ItemDetails.Location);
                        PropertyValues.Add(AppResources.DoorSize, ItemDetails.Door_Size);
                        if (IsCheckedRightHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Right_hand);
                        }
                        if (IsCheckedRightHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, RightHand_Reverse);
                        }
                        if (IsCheckedLeftHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Left_hand);
                        }
                        if (IsCheckedLeftHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, LeftHand_Reverse);
                        }
                        if (IsCheckedHinge)
                        {
                            PropertyValues.Add(AppResources.Hinge, ItemDetails.Hing);
                        }
                        if (IsCheckedLightkit)
                        {
                            PropertyValues.Add(AppResources.LightKit, ItemDetails.LightKit);
                        }
                        if (IsCheckedLeverset)
                        {
                            PropertyValues.Add(AppResources.Leverset, ItemDetails.LeverSet);
                        }
                        if (IsCheckedCloser)
                        {
                            PropertyValues.Add(AppResources.Closer, ItemDetails.Closer);
                        }
                        if (IsCheckedSFIC)
                        {
                            if (ItemDetails.SFIC_LeverSet != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Leverset, ItemDetails.SFIC_LeverSet);
                            }
                            if (ItemDetails.SFIC_Deadbolt != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Deadbolt, ItemDetails.SFIC_Deadbolt);
                            }
                        }
                        switch (WhichObject)
                        {
                            case "SearchList":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { searObj.ItemId, searObj.MFGPartNumber, searObj.Manufacturer, searObj.SupplierPartNumber }));
                                break;
                            case "ItemDetails":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { detailsObj.ItemID, detailsObj.MFGPartNumber, detailsObj.Manufacturer, detailsObj.SupplierPartNumber }));
                                break;
                            default:
                                break;
                        }
                        break;
                    // Same parts in the same order as BREAK ROOM; only the Title, and so the
                    // matched row, differs.
                    case "OFFICE":
                        PropertyValues.Add(AppResources.Location, ItemDetails.Location);
                        PropertyValues.Add(AppResources.DoorSize, ItemDetails.Door_Size);
                        if (IsCheckedRightHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Right_hand);
                        }
                        if (IsCheckedRightHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, RightHand_Reverse);
                        }
                        if (IsCheckedLeftHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Left_hand);
                        }
                        if (IsCheckedLeftHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, LeftHand_Reverse);
                        }
                        if (IsCheckedHinge)
                        {
                            PropertyValues.Add(AppResources.Hinge, ItemDetails.Hing);
                        }
                        if (IsCheckedLightkit)
                        {
                            PropertyValues.Add(AppResources.LightKit, ItemDetails.LightKit);
                        }
                        if (IsCheckedLeverset)
                        {
                            PropertyValues.Add(AppResources.Leverset, ItemDetails.LeverSet);
                        }
                        if (IsCheckedCloser)
                        {
                            PropertyValues.Add(AppResources.Closer, ItemDetails.Closer);
                        }
                        if (IsCheckedSFIC)
                        {
                            if (ItemDetails.SFIC_LeverSet != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Leverset, ItemDetails.SFIC_LeverSet);
                            }
                            if (ItemDetails.SFIC_Deadbolt != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Deadbolt, ItemDetails.SFIC_Deadbolt);
                            }
                        }
                        switch (WhichObject)
                        {
                            case "SearchList":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { searObj.ItemId, searObj.MFGPartNumber, searObj.Manufacturer, searObj.SupplierPartNumber }));
                                break;
                            case "ItemDetails":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { detailsObj.ItemID, detailsObj.MFGPartNumber, detailsObj.Manufacturer, detailsObj.SupplierPartNumber }));
                                break;
                            default:
                                break;
                        }
                        break;
                    // Cash office adds kickplate and door viewer to the leverset, closer and SFIC
                    // set.
                    case "CASH OFFICE (MORTISE)":
                        PropertyValues.Add(AppResources.Location, ItemDetails.Location);
                        PropertyValues.Add(AppResources.DoorSize, ItemDetails.Door_Size);
                        if (IsCheckedRightHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Right_hand);
                        }
                        if (IsCheckedRightHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, RightHand_Reverse);
                        }
                        if (IsCheckedLeftHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Left_hand);
                        }
                        if (IsCheckedLeftHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, LeftHand_Reverse);
                        }
                        if (IsCheckedHinge)
                        {
                            PropertyValues.Add(AppResources.Hinge, ItemDetails.Hing);
                        }
                        if (IsCheckedLeverset)
                        {
                            PropertyValues.Add(AppResources.Leverset, ItemDetails.LeverSet);
                        }
                        if (IsCheckedKickplate)
                        {
                            PropertyValues.Add(AppResources.Kickplate, ItemDetails.KickPlate);
                        }
                        if (IsCheckedDoorViewer)
                        {
                            PropertyValues.Add(AppResources.DoorViewer, ItemDetails.DoorViewer);
                        }
                        if (IsCheckedCloser)
                        {
                            PropertyValues.Add(AppResources.Closer, ItemDetails.Closer);
                        }
                        if (IsCheckedSFIC)
                        {
                            if (ItemDetails.SFIC_LeverSet != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Leverset, ItemDetails.SFIC_LeverSet);
                            }
                            if (ItemDetails.SFIC_Deadbolt != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Deadbolt, ItemDetails.SFIC_Deadbolt);
                            }
                        }
                        switch (WhichObject)
                        {
                            case "SearchList":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { searObj.ItemId, searObj.MFGPartNumber, searObj.Manufacturer, searObj.SupplierPartNumber }));
                                break;
                            case "ItemDetails":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { detailsObj.ItemID, detailsObj.MFGPartNumber, detailsObj.Manufacturer, detailsObj.SupplierPartNumber }));
                                break;
                            default:
                                break;
                        }
                        break;
                    // Pharmacy adds the shutter, whose value is fixed localized text, like the
                    // plates.
                    case "PHARMACY (MORTISE)":
                        PropertyValues.Add(AppResources.Location, ItemDetails.Location);
                        PropertyValues.Add(AppResources.DoorSize, ItemDetails.Door_Size);
                        if (IsCheckedRightHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Right_hand);
                        }
                        if (IsCheckedRightHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, RightHand_Reverse);
                        }
                        if (IsCheckedLeftHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Left_hand);
                        }
                        if (IsCheckedLeftHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, LeftHand_Reverse);
                        }
                        if (IsCheckedHinge)
                        {
                            PropertyValues.Add(AppResources.Hinge, ItemDetails.Hing);
                        }
                        if (IsCheckedLeverset)
                        {
                            PropertyValues.Add(AppResources.Leverset, ItemDetails.LeverSet);
                        }
                        if (IsCheckedKickplate)
                        {
                            PropertyValues.Add(AppResources.Kickplate, ItemDetails.KickPlate);
                        }
                        if (IsCheckedShutter)
                        {
                            PropertyValues.Add(AppResources.Shutter, shutter);
                        }
                        if (IsCheckedCloser)
                        {
                            PropertyValues.Add(AppResources.Closer, ItemDetails.Closer);
                        }
                        if (IsCheckedSFIC)
                        {
                            if (ItemDetails.SFIC_LeverSet != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Leverset, ItemDetails.SFIC_LeverSet);
                            }
                            if (ItemDetails.SFIC_Deadbolt != "")
                            {
                                PropertyValues.Add("SFIC" + AppResources.Deadbolt, ItemDetails.SFIC_Deadbolt);
                            }
                        }
                        switch (WhichObject)
                        {
                            case "SearchList":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { searObj.ItemId, searObj.MFGPartNumber, searObj.Manufacturer, searObj.SupplierPartNumber }));
                                break;
                            case "ItemDetails":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { detailsObj.ItemID, detailsObj.MFGPartNumber, detailsObj.Manufacturer, detailsObj.SupplierPartNumber }));
                                break;
                            default:
                                break;
                        }
                        break;
                    // OGP omits the closer and lists exit hardware, access control and sealing
                    // parts.
                    case "OGP":
                        PropertyValues.Add(AppResources.Location, ItemDetails.Location);
                        PropertyValues.Add(AppResources.DoorSize, ItemDetails.Door_Size);
                        if (IsCheckedRightHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Right_hand);
                        }
                        if (IsCheckedRightHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, RightHand_Reverse);
                        }
                        if (IsCheckedLeftHand)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, Left_hand);
                        }
                        if (IsCheckedLeftHandReverse)
                        {
                            PropertyValues.Add(AppResources.DoorSwing, LeftHand_Reverse);
                        }
                        if (IsCheckedHinge)
                        {
                            PropertyValues.Add(AppResources.Hinge, ItemDetails.Hing);
                        }
                        if (IsCheckedLightkit)
                        {
                            PropertyValues.Add(AppResources.LightKit, ItemDetails.LightKit);
                        }
                        if (IsCheckedExitDevice)
                        {
                            PropertyValues.Add(AppResources.ExitDevice, ItemDetails.Panic_ExitDevice);
                        }
                        if (IsCheckedExitTrim)
                        {
                            PropertyValues.Add(AppResources.ExitTrim, ItemDetails.ExitTrim);
                        }
                        if (IsCheckedLeverset)
                        {
                            PropertyValues.Add(AppResources.Leverset, ItemDetails.LeverSet);
                        }
                        // Here SFIC maps to the SFIC housing column, with no empty-value check,
                        // unlike the other cases.
                        if (IsCheckedSFIC)
                        {
                            PropertyValues.Add(AppResources.SFICHousing, ItemDetails.SFIC_Housing);
                        }
                        if (IsCheckedKickplate)
                        {
                            PropertyValues.Add(AppResources.Kickplate, ItemDetails.KickPlate);
                        }
                        if (IsCheckedWeatherSeal)
                        {
                            PropertyValues.Add(AppResources.WeatherSeal, ItemDetails.WeatherSeal);
                        }
                        if (IsCheckedThreshold)
                        {
                            PropertyValues.Add(AppResources.Threshold, ItemDetails.Threshold);
                        }
                        if (IsCheckedTimeDelay)
                        {
                            PropertyValues.Add(AppResources.TimeDelayModule, ItemDetails.Time_Delay_Module);
                        }
                        if (IsCheckedCardReader)
                        {
                            PropertyValues.Add(AppResources.CardReader, ItemDetails.Card_Reader);
                        }
                        if (IsCheckedElcStrike)
                        {
                            PropertyValues.Add(AppResources.ElectricStrike, ItemDetails.Electric_Strike);
                        }
                        // One Door checkbox produces two rows, door sweep and door operator, each
                        // from its own column.
                        if (IsCheckedDoor)
                        {
                            PropertyValues.Add(AppResources.DoorSweep, ItemDetails.DoorSweep);
                            PropertyValues.Add(AppResources.DoorOperator, ItemDetails.Door_Operator);
                        }
                        // Same identifier selection as the other cases; an unmatched WhichObject
                        // leaves the filled dictionary unused.
                        switch (WhichObject)
                        {
                            case "SearchList":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { searObj.ItemId, searObj.MFGPartNumber, searObj.Manufacturer, searObj.SupplierPartNumber }));
                                break;
                            case "ItemDetails":
                                await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, AppResources.SwingDoorForm, new string[] { detailsObj.ItemID, detailsObj.MFGPartNumber, detailsObj.Manufacturer, detailsObj.SupplierPartNumber }));
                                break;
                            default:
                                break;
                        }
                        break;
                    // Titles not listed, such as an unchanged base-class value, leave
                    // PropertyValues empty and open nothing.
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                // Logs any exception, whether from a null SwingDoorBo, a null source object or a
                // repeated key; the current page stays in place.
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
    }
}
