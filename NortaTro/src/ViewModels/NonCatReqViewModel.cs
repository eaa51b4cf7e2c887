/*
 * Drives two item-request forms, the plain non-catalog request and the sourced non-catalog entry.
 * Both forms share this view model and are told apart by IsSourcedNoncatalog, which each
 * constructor sets. The plain-form constructor loads the unit-of-measure list from the local
 * database, or from the page-load API when the cached list is missing or stale, and defaults to
 * "EA" when that unit is present. Commands and text-changed handlers set the error flags the
 * screens bind to, and Validate checks the fields and scrolls to the first bad one. OnSaveTapped
 * then calls storeinDB, which calls SaveInDB to upload attachments and add the line to the local
 * cart. Attachments are held twice, with MD5 hashes in uploadFileList for duplicate and limit
 * checks and without hashes in FileNameList for display, and SaveFilePath and
 * OnRemoveAttachmentTapped keep the two in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.VisualStudio.Services.Common;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API.constants;
using SQLite;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using NortaTro.Views;
using Application = Xamarin.Forms.Application;
using Path = System.IO.Path;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// View model for both request screens; the bindable fields and error flags it assigns but does
    /// not declare, such as MFGName, Quantity, UOM and PriceError, are members of NonCatReqModel.
    /// Each constructor sets only one of NCRScreen and SourcedNCRScreen, and Validate and
    /// OnResetTapped reach into the one that matches IsSourcedNoncatalog.
    /// </summary>
    public class NonCatReqViewModel : NonCatReqModel
    {
        /// <summary>
        /// Current user's row, read once in the constructor; its business unit, user id and session
        /// values fill the API requests built in this class.
        /// </summary>
        UserProfileTable UserObj;
        public NonCatalogRequestScreen NCRScreen { get; set; }
        public SourcedNoncatEntry SourcedNCRScreen { get; set; }
        /// <summary>
        /// Cached UOM rows from the database, replaced by StoreUOMList after a download; UOMList is
        /// the bindable copy built from these rows.
        /// </summary>
        List<UOMTable> UOMListObj;
        List<SupplierTable> SuppliersListObj;
        /// <summary>
        /// App config row holding UOMDownloadDate and CacheValidity, counted in days, which
        /// together decide whether the UOM list is downloaded again.
        /// </summary>
        AppConfigTable AppConfigObj;

        /// <summary>
        /// True when this screen is in the user's favorites; it drives HeartIcon and is passed to
        /// FavoritesHelper, which returns the toggled state.
        /// </summary>
        public bool IsFavPage = false;
        /// <summary>
        /// Set when the UOM list has an "EA" entry, with EAIndex holding its position, so
        /// OnResetTapped can restore the same default; otherwise reset falls back to index 0.
        /// </summary>
        public bool ContainsEA = false;
        /// <summary>
        /// Set by Validate when Quantity fails int.TryParse; OnSaveTapped reads it to choose which
        /// quantity message to show.
        /// </summary>
        public bool IsDecimal = false;
        public int CameraPicOrder;
        public int EAIndex;
        /// <summary>
        /// Gate for OnCheckQuickItemTapped: while false, the quick-item lookup returns without
        /// doing anything, including when OnCheckCatalogTapped calls it.
        /// </summary>
        public bool IsCatCheck { get; set; }

        SourceNonCatEntryViewModel sourceNonCat;

        private bool _tabbarvisible;
        /// <summary>
        /// Read by CheckWorkOrderNumber to choose between a plain push of the sourced screen and a
        /// push that also removes the page beneath it.
        /// </summary>
        public bool Tabbarvisible { get { return _tabbarvisible; } set { SetProperty(ref _tabbarvisible, value); } }

        /// <summary>
        /// Progress overlay shown around network calls and attachment uploads.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Solr search client used by MFGUnfocused to look for an existing catalog item matching
        /// the manufacturer fields.
        /// </summary>
        SolrSearchUtility searchUtility = new SolrSearchUtility();

        private string _wo;
        /// <summary>
        /// Work order number bound to the screen; CheckWorkOrderNumber sends this property, not its
        /// own argument, to WorkOrderHelper.
        /// </summary>
        public string WO { get { return  _wo;} set { SetProperty(ref _wo, value); } }


        private UOMData _selectedUOMItem;

        /// <summary>
        /// Selection sink for the UOM list: a non-null value is applied through DDListSelectedCmd,
        /// then the field is set back to null and a change is raised, so the list is left with no
        /// selection.
        /// </summary>
        public UOMData SelectedUOMItem
        {
            get { return _selectedUOMItem; }

            set
            {
                _selectedUOMItem = value;
                if (_selectedUOMItem != null)
                {

                    DDListSelectedCmd.Execute(_selectedUOMItem);
                    _selectedUOMItem = null;
                    OnPropertyChanged("SelectedUOMItem");
                }

            }
        }

        private string _selectedSupplierItem;

        /// <summary>
        /// Same pattern for the supplier list: a name is passed to DDSuppListSelectedCmd, which
        /// looks up its vendor id, and the field is then cleared. Assigning null, as OnResetTapped
        /// does, only stores null and runs no command.
        /// </summary>
        public string selectedSupplierItem
        {
            get { return _selectedSupplierItem; }

            set
            {
                _selectedSupplierItem = value;
                if (_selectedSupplierItem != null)
                {

                    DDSuppListSelectedCmd.Execute(_selectedSupplierItem);
                    _selectedSupplierItem = null;
                    OnPropertyChanged("selectedSupplierItem");
                }

            }
        }
        /// <summary>
        /// Limits the attachment-size alert to one per pick: SaveFilePath shows the alert only
        /// while this is false, and each attach path clears it before adding files.
        /// </summary>
        public bool AlertShown { get; set; }

        /// <summary>
        /// Set by Validate when Quantity parses to zero or below; cleared by a successful
        /// validation and by the failure branch's quantity check.
        /// </summary>
        public bool ZeroOrLesser
        {
            get;
            private set;
        }

        /// <summary>
        /// Pipe-joined attachment paths assembled by SaveInDB; emptied after the upload and on
        /// reset.
        /// </summary>
        public string AllFilePaths = "";

        /// <summary>
        /// MD5 hash of the most recently hashed file; SaveFilePath copies it into the
        /// uploadFileList entry it adds, and later picks are compared against those copies.
        /// </summary>
        public byte[] bytes { get; set; }

        /// <summary>
        /// Code (UOMString) of the chosen unit, saved on the cart line, while UOM holds the
        /// description shown on screen.
        /// </summary>
        public string SelectedUOMCode = "";

        /// <summary>
        /// Local path of the file being added. LoadPhotoAsync and SaveFilePathsAsync set it and
        /// SaveFilePath reads it, so each assignment has to be followed by a SaveFilePath call
        /// before the next file is handled.
        /// </summary>
        public string FilePath = "";

        /// <summary>
        /// Vendor id of the chosen supplier, set by OnDDsuppListSelected and stored on the sourced
        /// cart line.
        /// </summary>
        public string VendorID = string.Empty;

        /// <summary>
        /// Working attachment list with hashes, used for the five-file limit, the duplicate checks
        /// and the name-length check; FileNameList is the displayed copy without hashes.
        /// </summary>
        ObservableCollection<FileNameListBO> uploadFileList = new ObservableCollection<FileNameListBO>();


        /// <summary>
        /// File types offered by the storage picker, PDF and images, given as uniform type
        /// identifiers on iOS and as MIME types on Android.
        /// </summary>
        readonly FilePickerFileType CustomFileType =
                   new FilePickerFileType(
                       new Dictionary<DevicePlatform, IEnumerable<string>>
                       {
                       { DevicePlatform.iOS, new[] {"com.adobe.pdf", "public.image" } },
                       { DevicePlatform.Android, new[] { "application/pdf", "image/jpeg", "image/png", "image/heif", "image/heic", "image/webp" } },
                       });

        /// <summary>
        /// Builds the plain request form. It creates the quick-item and check-catalog commands but
        /// none of the supplier commands or txtChangedCmd, then loads the UOM list. The list comes
        /// from the cache unless it is null or empty, there is no config row, or the download is
        /// older than CacheValidity days. In those cases GetFromAPI runs without being awaited, so
        /// UOMList fills after the constructor has returned.
        /// </summary>
        public NonCatReqViewModel(NonCatalogRequestScreen nonCatalogRequestScreen)
        {
            Tabbarvisible = true;
            AlertShown = false;
            IsSourcedNoncatalog = false;
            UserObj = App.Database.GetCurrentUserDetails();
            IsFavPage = App.Database.IsFavPage("NonCatalogRequestScreen");
            NCRScreen = nonCatalogRequestScreen;
            CheckQuickItemCmd = new Command(OnCheckQuickItemTapped);
            CheckCatalogCmd = new Command(OnCheckCatalogTapped);
            SaveCmd = new Command<string>(OnSaveTapped);
            ResetCmd = new Command(OnResetTapped);
            AttachFileCmd = new Command(OnAttachFileTapped);
            UOMDDTappedCmd = new Command(OnUOMDDTapped);
            DDListSelectedCmd = new Command<UOMData>(OnDDListSelected);
            CancelCmd = new Command(OnCancelTapped);
            UOMInfoTapped = new Command(OnUOMInfoTapped);
            CloseListCmd = new Command(OnCloselistTapped);
            FavPageCmd = new Command(OnFavPageTapped);

            FileNameList = new ObservableCollection<FileNameListBO>();
            UOMList = new ObservableCollection<UOMData>();

            UOMDDVisible = false;
            UOMInfoVisible = false;
            UOMInfoTextVisible = false;
            HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            UOMWarningText = Resources.AppResources.Warning + "! " + Resources.AppResources.UOMError;
            InvalidVendorError = false;

            UOMListObj = App.Database.GetUOMList();

            UOMInfoVisibility isVisible = App.Database.GetUOMVisibleValue();

            AppConfigObj = App.Database.GetAppConfigTable();

            // Example: with CacheValidity 15, a download 16 days ago gives Days 16 > 15 and a
            // fresh download, while one 15 days ago keeps the cache; TimeSpan.Days counts only
            // whole days.
            if (UOMListObj == null || UOMListObj.Count == 0 || AppConfigObj == null || (DateTime.Now - AppConfigObj.UOMDownloadDate).Days > AppConfigObj.CacheValidity)
            {
                GetFromAPI();              
            }
            else
            {
                foreach (var UOMObj in UOMListObj)
                {
                    UOMList.Add(new UOMData { UOMString = UOMObj.UnitofMeasure, Desc = UOMObj.Description });
                }


                // The default unit is "EA" when the list has it and the first entry otherwise; the
                // index is kept so that reset restores the same default.
                var FilteredList = UOMList.Where(x => x.UOMString.Equals("EA")).FirstOrDefault();

                if (FilteredList != null )
                {
                    ContainsEA = true;
                    EAIndex = UOMList.IndexOf(FilteredList);
                    UOM = UOMList[EAIndex].Desc;
                    SelectedUOMCode = UOMList[EAIndex].UOMString;
                }

                else
                {
                    // The cached list is non-empty here, because an empty list takes the download
                    // branch above.
                    UOM = UOMList[0].Desc;
                    SelectedUOMCode = UOMList[0].UOMString;
                }
                // On this path the info-label flag comes from the database; the download path sets
                // it from the response instead.
                UOMInfoVisible = isVisible.IsUOMInfoVisible;
            }
        }

        /// <summary>
        /// Builds the sourced entry form. It adds the supplier dropdown commands and txtChangedCmd,
        /// and sets IsSourcedNoncatalog so that Validate, save and reset take their sourced
        /// branches. It reads the UOM rows, the visibility flag and the config row into fields. Any
        /// exception is written to the console only.
        /// </summary>
        public NonCatReqViewModel(SourcedNoncatEntry sourcednonCatalogRequestScreen)
        {
            try
            {
                Tabbarvisible = true;
                AlertShown = false;

                UserObj = App.Database.GetCurrentUserDetails();

                IsFavPage = App.Database.IsFavPage("SourcedNoncatEntry");

                SourcedNCRScreen = sourcednonCatalogRequestScreen;

                IsSourcedNoncatalog = true;

                SaveCmd = new Command<string>(OnSaveTapped);
                ResetCmd = new Command(OnResetTapped);
                AttachFileCmd = new Command(OnAttachFileTapped);
                UOMDDTappedCmd = new Command(OnUOMDDTapped);
                SuppDDTappedCmd = new Command(OnSuppDDTapped);
                SupplistDDTappedCmd = new Command(OnSupplistDDTapped);
                DDListSelectedCmd = new Command<UOMData>(OnDDListSelected);
                DDSuppListSelectedCmd = new Command<string>(OnDDsuppListSelected);
                CancelCmd = new Command(OnCancelTapped);
                UOMInfoTapped = new Command(OnUOMInfoTapped);
                CloseListCmd = new Command(OnCloselistTapped);
                FavPageCmd = new Command(OnFavPageTapped);

                FileNameList = new ObservableCollection<FileNameListBO>();
                UOMList = new ObservableCollection<UOMData>();
                SupplierList = new ObservableCollection<SupplierTable>();
                txtChangedCmd = new Command<string>(ontxtchangedCmd);

                UOMDDVisible = false;
                UOMInfoVisible = false;
                UOMInfoTextVisible = false;
                SupplierDDVisible = false;
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                UOMWarningText = Resources.AppResources.Warning + "! " + Resources.AppResources.UOMError;
                InvalidVendorError = false;
                UOMListObj = App.Database.GetUOMList();

                UOMInfoVisibility isVisible = App.Database.GetUOMVisibleValue();
                AppConfigObj = App.Database.GetAppConfigTable();
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs the work-order check, then decides which form stays on screen. For a non-blank
        /// argument the WO property is checked, and on failure the WO popup is awaited, after a
        /// one-second wait on iOS. Then, if an order header exists, a third-party company id of at
        /// least 100 combined with one particular WO_Type value keeps this form's main grid. Any
        /// other header hides the grid and moves to SourceNonCatEntryScreen. With no header,
        /// nothing further changes.
        /// </summary>
        public async void CheckWorkOrderNumber(string Workorder)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Workorder))
                {
                    bool isWO  = await WorkOrderHelper.CheckWorkOrder(WO, true);
                    if (!isWO)
                    {
                        if (Device.RuntimePlatform == "iOS")
                        {
                            await Task.Delay(1000);
                        }

                        await AskForWorkOrder();
                    }
                }

                OrderDetailsTable orderHeader = App.Database.GetOrderHeader();

                if (orderHeader != null)
                {
                    // int.TryParse leaves the id at 0 when the value is missing or not numeric,
                    // which fails the >= 100 test and takes the navigation branch.
                    int.TryParse(App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID, out int thrdPtyId);

                    if (thrdPtyId >= 100 && orderHeader.WO_Type.ToLower() == "samsclub")
                    {
                        SkeletonVisibility = false;
                         MaingridVisible = true;

                    }
                    else
                    {
                        SkeletonVisibility = false;
                        MaingridVisible = false;

                        // With the tab bar visible the sourced screen is simply pushed. Otherwise
                        // it is pushed behind the progress bar, and the page that was on top
                        // before the push is removed from the stack, so Back skips it.
                        if (Tabbarvisible)
                        {
                            await ((NavigableElement)Shell.Current).Navigation.PushAsync(new SourceNonCatEntryScreen());
                        }

                        else
                        {
                            await progressBar.ShowProgressBar();
                            await Task.Delay(1000);
                            await ((NavigableElement)Shell.Current).Navigation.PushAsync(new SourceNonCatEntryScreen());

                            await progressBar.HideProgressBar();
                            // Count - 2 is the page just under the newly pushed one, which needs
                            // at least two pages on the stack.
                            Page page = (Shell.Current).Navigation.NavigationStack[(Shell.Current).Navigation.NavigationStack.Count - 2];
                            ((NavigableElement)Shell.Current).Navigation.RemovePage(page);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.AnErrorOccurred);

                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }
        /// <summary>
        /// Shows WO_Popup, passing this view model, and waits until the popup closes; errors are
        /// logged and not rethrown.
        /// </summary>
        public async Task AskForWorkOrder()
        {
            try
            {
                await ((NavigableElement)Shell.Current).Navigation.ShowPopupAsync(new WO_Popup(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Text-changed handler for the sourced form: the parameter names the field that changed,
        /// and only that field's error flag is set, from whether the field is blank. For a blank
        /// price, both PriceEmptyError and PriceError become true, while a non-blank price clears
        /// only PriceEmptyError. Any other parameter clears every field flag and sets PriceError to
        /// true, the value Validate treats as an accepted price.
        /// </summary>
        public void ontxtchangedCmd(string obj)
        {

            try
            {
                if (obj == "MfgParameter")
                {
                    if (!string.IsNullOrWhiteSpace(MFGNumber))
                    {
                        MFGNumError = false;
                    }
                    else
                    {
                        MFGNumError = true;
                    }
                }

                else if (obj == "MfgnameParameter")
                {

                    if (!string.IsNullOrWhiteSpace(MFGName))

                    {
                        MFGNameError = false;
                    }
                    else
                    {
                        MFGNameError = true;
                    }
                }

                else if (obj == "SupplierPartNoParameter")
                {
                    if (!string.IsNullOrWhiteSpace(SupplierPartNumber))
                    {
                        SupplierPartNoError = false;
                    }
                    else
                    {
                        SupplierPartNoError = true;
                    }
                }

                else if (obj == "DescParameter")
                {
                    if (!string.IsNullOrWhiteSpace(Description))
                    {
                        DescError = false;
                    }
                    else
                    {
                        DescError = true;
                    }
                }

                else if (obj == "QtyParameter")
                {
                    if (!string.IsNullOrWhiteSpace(Quantity))
                    {
                        QtyError = false;
                    }
                    else
                    {

                        QtyError = true;
                    }
                }

                else if (obj == "PriceParameter")
                {
                    if (!string.IsNullOrWhiteSpace(UnitPrice))
                    {
                        PriceEmptyError = false;
                    }
                    else
                    {
                        PriceEmptyError = true;
                        // PriceEmptyError was set to true on the line before, so PriceError always
                        // ends up true here.
                        PriceError = PriceEmptyError ? true : false;
                    }
                }
                else
                {
                    PriceEmptyError = false;
                    PriceError = true;
                    QtyError = false;
                    DescError = false;
                    SupplierPartNoError = false;
                    MFGNumError = false;
                    MFGNameError = false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Adds or removes this screen from favorites through FavoritesHelper, with the title, key
        /// and route chosen by form type, and then redraws the heart icon from the returned state.
        /// </summary>
        public async void OnFavPageTapped()
        {
            try
            {
            	if (!IsSourcedNoncatalog)
                {
                    IsFavPage = await new FavoritesHelper().HandleFavPageChange(IsFavPage, "Non-Catalog Request", "Non Catalog Request", "NonCatalogRequestScreen", "/rfqentry", UserObj);
                    HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                }
                else
                {
                    IsFavPage = await new FavoritesHelper().HandleFavPageChange(IsFavPage, "Sourced Non-Catalog Entry", "Sourced Non-Catalog Entry", "SourcedNoncatEntry", "/rfqentry", UserObj);
                    HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();

                DependencyService.Get<IMessage>().ShortAlert(NortaTro.Resources.AppResources.UnknownError);

                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }


        /// <summary>
        /// Looks up the entered manufacturer name and part number in Solr. When both are filled and
        /// at least one hit comes back, it opens the catalog detail screen for the first result
        /// with IsFromNonCatalog set. If either field is blank or there are no hits, it only hides
        /// the progress bar.
        /// </summary>
        public async void MFGUnfocused()
        {
            try
            {
                ObservableCollection<SearchListBO> SearchList = new ObservableCollection<SearchListBO>();

                if (!string.IsNullOrWhiteSpace(MFGNumber) && !string.IsNullOrWhiteSpace(MFGName))
                {
                    await progressBar.ShowProgressBar();

                    SearchUtilityBO solrsearch = new SearchUtilityBO()
                    {
                        searchvalue = MFGNumber,
                        ManufaturePartNO = MFGNumber,
                        IsFromNonCatalog = true,
                        IsSupplierSearch = true,
                        suppliersuggestion = false,
                        ManufatureName = MFGName
                        
                    };
                    SearchList = await searchUtility.GetSolrSearchResults(solrsearch);

                    // Only the first result is used; any further results are ignored.
                    if (SearchList.Count > 0)
                    {
                        SearchListBO searchListBO = SearchList.FirstOrDefault();
                        CatalogItemDetailsBO CatalogItemDetails = new CatalogItemDetailsBO
                        {
                            ItemId = searchListBO.ItemId,
                            Manufacturer = searchListBO.Manufacturer,
                            SupplierId = searchListBO?.SupplierId,
                            MFGPartNumber = searchListBO.MFGPartNumber,
                            IsFromNonCatalog = true,
                            SearchList = searchListBO
                        };

                        await progressBar.HideProgressBar();

                        await ((NavigableElement)Shell.Current).Navigation.PushAsync(new CatalogItemDetailsScreen(CatalogItemDetails));
                    }
                    else
                    {
                        await progressBar.HideProgressBar();
                    }
                }
                else
                {
                    await progressBar.HideProgressBar();
                }
            }
            catch(Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Downloads the UOM list and the info-label flag, stores both locally and sets the
        /// defaults. async void: exceptions are caught and logged here.
        /// </summary>
        public async void GetFromAPI()
        {
            // The agent fields are sent empty, and the user name is sent as last name, a comma,
            // then first name.
            NonCatReqIBO NonCatReq = new NonCatReqIBO
            {
                Session_BUSUNIT = UserObj.BusinessUnit,
                Session_USERID = UserObj.UserID,
                Session_AGENTUSERBU = "",
                Session_AGENTUSERID = "",
                Session_USERNAME = UserObj.LastName + "," + UserObj.FirstName,
                Session_SDIEMP = UserObj.Session_SDIEMP,
            };


            try
            {
                string pageLoadResponse = await APIHelper.CallAPIAsync(moduleNames.NonCatalog, methodNames.NonCatalog_PageLoad, NonCatReq, APIType.GARDETRASecure, true);

                // The response is a JSON string that itself holds JSON, so it is decoded twice,
                // first to a string and then to NonCatResponseBO; the other API calls in this
                // class decode their responses the same way.
                string JSON = JsonConvert.DeserializeObject<string>(pageLoadResponse);

                NonCatResponseBO responseBO = JsonConvert.DeserializeObject<NonCatResponseBO>(JSON);

                // Any flag value other than "false", compared case-insensitively, shows the info
                // label; an empty FlagData list throws and is logged by the catch below.
                UOMInfoVisible = responseBO.FlagData[0].islblInfo1Visible.ToLower() == "false" ? false : true;

                UOMInfoVisibility uomInfo = new UOMInfoVisibility();

                uomInfo.IsUOMInfoVisible = UOMInfoVisible;

                App.Database.InsertUOMVisibleValue(uomInfo);

                // StoreUOMList caches the downloaded rows, fills UOMList and picks the default
                // unit.
                StoreUOMList(responseBO);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Downloads the business unit's suppliers, stores them through InsertorUpdateSuppliers and
        /// rebuilds SupplierList sorted by description. When the first result table has no rows,
        /// the database and SupplierList are left as they were. Errors are logged and not rethrown,
        /// so callers cannot tell a failed download from an empty one.
        /// </summary>
        public async Task getSupplierfromAPI()
        {
            try
            {
                string dataJSON = JsonConvert.DeserializeObject<string>(await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.GetSupplierManufacture, new { Type = "SUPPLIER", Id = "", BusinessUnit = UserObj.BusinessUnit }, APIType.GARDETRAMobile, true));

                DataSet JSON = JsonConvert.DeserializeObject<DataSet>(dataJSON);

                if (!string.IsNullOrWhiteSpace(dataJSON) && JSON.Tables[0].Rows.Count > 0)
                {
                    List<SupplierTable> ObjPR1 = new List<SupplierTable>();

                    foreach (DataRow DR in JSON.Tables[0].Rows)
                    {
                        ObjPR1.Add(new SupplierTable
                        {
                            BussinessUnit = UserObj.BusinessUnit,
                            Description = DR["NAME1"].ToString(),
                            VendorId = DR["VENDOR_ID"].ToString(),
                            IsSelected = false
                        });
                    }

                    if (ObjPR1 != null && ObjPR1.Count > 0)
                    {
                        App.Database.InsertorUpdateSuppliers(ObjPR1);

                        SupplierList.Clear();

                        foreach (var supplier in ObjPR1)
                        {
                            // The displayed copies carry only the vendor id and description, while
                            // the rows written to the database also hold the business unit and
                            // IsSelected.
                            SupplierList.Add(new SupplierTable
                            {
                                VendorId = supplier.VendorId,
                                Description = supplier.Description
                            });
                        }
                    }

                    SupplierList = new ObservableCollection<SupplierTable>(SupplierList.OrderBy(supplier => supplier.Description).ToList());
                }


            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Turns the downloaded rows into UOMTable records, writes them to the database and appends
        /// them to UOMList. It then stamps the config row with a 15-day validity and the current
        /// time, so the plain-form constructor reuses the cache until that period passes. Finally
        /// it picks "EA", or the first unit, as the default; with no rows the [0] lookup throws
        /// back to GetFromAPI, which logs it.
        /// </summary>
        public void StoreUOMList(NonCatResponseBO obj)
        {
            UOMListObj = new List<UOMTable>();

            foreach (var record in obj.Data)
            {
                UOMListObj.Add(new UOMTable { UnitofMeasure = record.UNIT_OF_MEASURE, Description = record.DESCR });
            }

            App.Database.InsertUOMList(UOMListObj);

            foreach (var UOMObj in UOMListObj)
            {
                UOMList.Add(new UOMData { UOMString = UOMObj.UnitofMeasure, Desc = UOMObj.Description });
            }

            AppConfigObj = App.Database.GetAppConfigTable();

            if (AppConfigObj == null)
            {
                // With no config row yet, a new row object is created and passed to
                // UpdateAppConfigTable.
                AppConfigObj = new AppConfigTable();
            }

            AppConfigObj.CacheValidity = 15;

            AppConfigObj.UOMDownloadDate = DateTime.Now;

            App.Database.UpdateAppConfigTable(AppConfigObj);

            var FilteredList = UOMList.Where(x => x.UOMString.Equals("EA")).FirstOrDefault();

            if (FilteredList != null)
            {
                ContainsEA = true;
                EAIndex = UOMList.IndexOf(FilteredList);
                UOM = UOMList[EAIndex].Desc;
                SelectedUOMCode = UOMList[EAIndex].UOMString;
            }
            else
            {
                UOM = UOMList[0].Desc;
                SelectedUOMCode = UOMList[0].UOMString;
            }
        }

        /// <summary>
        /// Closes the UOM dropdown, the UOM info text and the supplier dropdown; used by the close
        /// command and by IsUOMOrDDClosed.
        /// </summary>
        public void OnCloselistTapped()
        {
            UOMDDVisible = false;
            UOMInfoTextVisible = false;
            SupplierDDVisible = false;
        }

        /// <summary>
        /// Returns true when nothing was open. If any dropdown or the info text was open, it closes
        /// them all and returns false, so a caller can spend one action on closing them.
        /// </summary>
        public bool IsUOMOrDDClosed()
        {
            if (UOMDDVisible || UOMInfoTextVisible || SupplierDDVisible)
            {
                OnCloselistTapped();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns "-" for null, empty or whitespace text, and the value's text otherwise. Example:
        /// a DBNull cell's ToString gives "", so it becomes "-", while "12.50" is returned
        /// unchanged.
        /// </summary>
        public string CheckNullString(object text)
        {
            if (string.IsNullOrWhiteSpace(text?.ToString()))
            {
                return "-";
            }

            return text.ToString();
        }
        /// <summary>
        /// Looks up an item by QuickItemID in two API calls. The quick-item check resolves the
        /// entered id to an item id and a Cplus id. getcpdata then returns the item row, which is
        /// mapped through CheckNullString and shown on QuickItemEntryScreen. An empty check
        /// response or an empty first table shows the invalid-id message instead.
        /// </summary>
        public async void OnCheckQuickItemTapped()
        {
            try
            {
                if (IsCatCheck)
                {
                    if (string.IsNullOrEmpty(QuickItemID) || string.IsNullOrWhiteSpace(QuickItemID))
                    {
                        DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.EnterItemId);
                        return;
                    }

                    QuickItemIBO QuickObj = new QuickItemIBO
                    {
                        Session_BUSUNIT = UserObj.BusinessUnit,
                        Session_USERID = UserObj.UserID,
                        Session_AGENTUSERBU = "",
                        Session_AGENTUSERID = "",
                        Session_CplusDbSQL = UserObj.Session_CplusDbSQL,
                        Session_SITEPREFIX = UserObj.Session_SITEPREFIX,
                        Session_ITEMMODE = UserObj.Session_ITEMMODE,
                        txtItemID = QuickItemID
                    };

                    await progressBar.ShowProgressBar();

                    string quickItemCheckResponse = await APIHelper.CallAPIAsync(moduleNames.NonCatalog, methodNames.NonCatalog_QuickItemCheck, QuickObj, APIType.GARDETRASecure, true);

                    string _JSON = JsonConvert.DeserializeObject<string>(quickItemCheckResponse);

                    if (string.IsNullOrWhiteSpace(_JSON))
                    {
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.InvalidItemId);

                        return;
                    }

                    // Only the first response entry supplies the item and Cplus ids; an empty
                    // array throws into the catch below.
                    var response = JsonConvert.DeserializeObject<List<QuickItemResponseBO>>(_JSON);

                    GetQuickItemDataIBO getQuickItemDataIBO = new GetQuickItemDataIBO
                    {
                        Session_AGENTUSERBU = UserObj.Session_AGENTUSERBU,
                        Session_AGENTUSERID = UserObj.Session_AGENTUSERID,
                        Session_BUSUNIT = UserObj.BusinessUnit,
                        Session_USERID = UserObj.UserID,
                        Session_CplusDB = UserObj.Session_CplusDB,
                        Session_CplusDbSQL = UserObj.Session_CplusDbSQL,
                        Session_ITEMMODE = UserObj.Session_ITEMMODE,
                        Session_SDICAT = UserObj.Session_SDICAT,
                        SESSION_SITE_CURRENCY = UserObj.SESSION_SITE_CURRENCY,
                        itemid = response[0].txtItemID,
                        cpitemid = response[0].strCplusitemid,
                        Session_SITEPREFIX = UserObj.Session_SITEPREFIX,
                        Session_USESOLRSEARCH = UserObj.Session_USESOLRSEARCH,
                        Session_SEARCH3M = UserObj.Session_SEARCH3M,
                        Session_SEARCHORONASCO = UserObj.Session_SEARCHORONASCO,
                        Session_SEARCHCAPP = UserObj.Session_SEARCHCAPP,
                        Session_SEARCHMSC = UserObj.Session_SEARCHMSC,
                        Session_SEARCHIMP = UserObj.Session_SEARCHIMP,
                        Session_SEARCHSTAUFFER = UserObj.Session_SEARCHSTAUFFER,
                        Session_ShowPrice = UserObj.Session_ShowPrice
                    };

                    string cpDataResponse = await APIHelper.CallAPIAsync(moduleNames.NonCatalog, methodNames.NonCatalog_getcpdata, getQuickItemDataIBO, APIType.GARDETRASecure, true);

                    string CP = JsonConvert.DeserializeObject<string>(cpDataResponse);
                    // getcpdata also returns a DataSet encoded as a string; the first row of its
                    // first table holds the item fields read below.
                    DataSet dataSet = JsonConvert.DeserializeObject<DataSet>(CP);

                    if (dataSet.Tables[0].Rows.Count == 0)
                    {
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.InvalidItemId);
                        return;
                    }

                    QuickItemEntryModel QckObj = new QuickItemEntryModel()
                    {
                        ItemID = CheckNullString(dataSet.Tables[0].Rows[0]["lblItemID"]),
                        ItemDesc = CheckNullString(dataSet.Tables[0].Rows[0]["lblItemdescr"]),
                        Manufacturer = CheckNullString(dataSet.Tables[0].Rows[0]["lblitemmfg"]),
                        ManufacturerPartNo = CheckNullString(dataSet.Tables[0].Rows[0]["lblitemmfgid"]),
                        UOM = CheckNullString(dataSet.Tables[0].Rows[0]["lblUOM"]),
                        QuantityOnHand = CheckNullString(dataSet.Tables[0].Rows[0]["txtQOH"]),
                        Price = CheckNullString(dataSet.Tables[0].Rows[0]["decPrice"]),
                        SupplierID = CheckNullString(dataSet.Tables[0].Rows[0]["SUPPLIER_ID"]),
                    };

                    await progressBar.HideProgressBar();

                    await ((NavigableElement)Shell.Current).Navigation.PushAsync(new QuickItemEntryScreen(QckObj));
                }

            }
            catch (Exception ex)
            {

                ExceptionHandling.writeExceptionData(ex.ToString(), false);

                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.AnInternalError);
            }



        }

        /// <summary>
        /// Checks whether the entered manufacturer name and part number match a catalog item. Both
        /// fields must be non-blank and the number must not be "0000". A null response, or one
        /// whose text contains "null", counts as no match. Otherwise the first row's customer item
        /// id is copied into QuickItemID and the quick-item flow starts without being awaited, so
        /// that flow still needs IsCatCheck to be set.
        /// </summary>
        public async void OnCheckCatalogTapped()
        {
            try
            {
                if (!string.IsNullOrEmpty(MFGName) && !string.IsNullOrEmpty(MFGNumber) && !string.IsNullOrWhiteSpace(MFGName) && !string.IsNullOrWhiteSpace(MFGNumber) && MFGNumber != "0000")
                {
                    CheckCatalogIBO CheckCatObj = new CheckCatalogIBO
                    {
                        Session_CplusDbSQL = UserObj.Session_CplusDbSQL,
                        txtMfgName = MFGName,
                        txtMfgPartNum = MFGNumber
                    };

                    await progressBar.ShowProgressBar();

                    string checkCatalogResponse = await APIHelper.CallAPIAsync(moduleNames.NonCatalog, methodNames.NonCatalog_CheckCatalog_Click, CheckCatObj, APIType.GARDETRASecure, true);

                    string _JSON = JsonConvert.DeserializeObject<string>(checkCatalogResponse);

                    if ( _JSON == null || _JSON.Contains("null"))
                    {
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.InvalidMfgandPartNum);

                        return; ;
                    }

                    DataSet dset = JsonConvert.DeserializeObject<DataSet>(_JSON);


                    // The cast expects a string cell; a DBNull value there throws into the catch
                    // below.
                    QuickItemID = (string)dset.Tables[0].Rows[0]["strcustomerItemID"];

                    await progressBar.HideProgressBar();

                    OnCheckQuickItemTapped();

                }
                else

                {

                    DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.MfgNumandNameRequired);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.AnErrorOccured + ", " + Resources.AppResources.PleaseTryAgain);

                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns true only when every required field for the current form is filled and the
        /// quantity is a whole number above zero. The sourced form also needs a supplier that
        /// matches a SupplierList description ignoring case, a supplier part number, a unit price
        /// with PriceError true, and a delivery date no earlier than today. On success the error
        /// flags are cleared. On failure IsDecimal or ZeroOrLesser is left set for OnSaveTapped's
        /// message, or, when a field is missing, each field's flag is set and the screen scrolls to
        /// the first missing field.
        /// </summary>
        public async Task<bool> Validate()
        {
            if (!IsSourcedNoncatalog && !string.IsNullOrWhiteSpace(MFGNumber) && !string.IsNullOrWhiteSpace(Description) && !string.IsNullOrWhiteSpace(Quantity) && !string.IsNullOrWhiteSpace(MFGName))
            {
                Int32 Result = 0;
                // int.TryParse rejects decimals, values beyond Int32 and non-digits alike; each of
                // these sets IsDecimal, and OnSaveTapped tells them apart with IsNumericOnly.
                if (int.TryParse(Quantity, out Result) == false)
                {
                    IsDecimal = true;
                    return false;
                }
                else
                {
                    // Example: "0" and "-3" both parse as int but fail this test, so ZeroOrLesser
                    // is set.
                    if ((Convert.ToInt64(Quantity) <= 0))
                    {
                        ZeroOrLesser = true;
                        IsDecimal = false;
                        return false;
                    }
                    else
                    {
                        MFGNumError = false;
                        DescError = false;
                        QtyError = false;
                        MFGNameError = false;
                        IsDecimal = false;
                        ZeroOrLesser = false;
                        return true;
                    }

                }
            }
            else if (IsSourcedNoncatalog && !string.IsNullOrWhiteSpace(MFGNumber) && !string.IsNullOrWhiteSpace(Description) && !string.IsNullOrWhiteSpace(Quantity) && !string.IsNullOrWhiteSpace(MFGName) && !string.IsNullOrWhiteSpace(Supplier) && SupplierList.Count(x => x.Description.ToLower() == Supplier.ToLower()) > 0 && !string.IsNullOrWhiteSpace(SupplierPartNumber) && !string.IsNullOrWhiteSpace(UnitPrice) && !string.IsNullOrWhiteSpace(Deliverydate) && Convert.ToDateTime(Deliverydate, CultureInfo.InvariantCulture).Date >= DateTime.Now.Date)
            {
                Int32 Result = 0;
                if (int.TryParse(Quantity, out Result) == false)
                {
                    IsDecimal = true;
                    return false;
                }
                else
                {
                    if ((Convert.ToInt64(Quantity) <= 0))
                    {
                        ZeroOrLesser = true;
                        IsDecimal = false;
                        return false;
                    }
                    else if (PriceError == false)
                    {
                        IsDecimal = false;
                        return false;
                    }
                    else
                    {
                        MFGNumError = false;
                        DescError = false;
                        QtyError = false;
                        MFGNameError = false;
                        IsDecimal = false;
                        ZeroOrLesser = false;
                        VendorError = false;
                        InvalidVendorError = false;
                        SupplierPartNoError = false;
                        PriceError = true;
                        PriceEmptyError = false;
                        DelDateErrorVisible = false;
                        return true;
                    }
                }
            }
            else
            {
                // Failure branch: each field is checked in turn and its flag set or cleared.
                // scrolled ensures that only the first failing field in this order is scrolled
                // into view.
                IsDecimal = false;
                bool scrolled = false;

                if (string.IsNullOrEmpty(MFGNumber) || string.IsNullOrWhiteSpace(MFGNumber))
                {
                    MFGNumError = true;
                    if (!scrolled && !IsSourcedNoncatalog)
                    {
                        await NCRScreen.scrollView.ScrollToAsync(NCRScreen._MfgNoFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                    else if (!scrolled && IsSourcedNoncatalog)
                    {
                        await SourcedNCRScreen.scrollView.ScrollToAsync(SourcedNCRScreen._MfgNoFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                }

                else
                {
                    MFGNumError = false;
                }

                if (string.IsNullOrEmpty(MFGName) || string.IsNullOrWhiteSpace(MFGName))
                {
                    MFGNameError = true;
                    if (!scrolled && !IsSourcedNoncatalog)
                    {
                        await NCRScreen.scrollView.ScrollToAsync(NCRScreen._MfgNameFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                    else if (!scrolled && IsSourcedNoncatalog)
                    {
                        await SourcedNCRScreen.scrollView.ScrollToAsync(SourcedNCRScreen._MfgNameFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                }
                else
                {
                    MFGNameError = false;
                }

                // && binds tighter than ||, so an empty price flags PriceEmptyError on either
                // form, while a whitespace-only price flags it only on the sourced form; on the
                // plain form the scroll target is the quantity frame.
                if ((string.IsNullOrEmpty(UnitPrice) || string.IsNullOrWhiteSpace(UnitPrice) && IsSourcedNoncatalog))
                {
                    PriceEmptyError = true;
                    if (!scrolled && !IsSourcedNoncatalog)
                    {
                        await NCRScreen.scrollView.ScrollToAsync(NCRScreen._QtyFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                    else if (!scrolled && IsSourcedNoncatalog)
                    {
                        await SourcedNCRScreen.scrollView.ScrollToAsync(SourcedNCRScreen._PriceFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                }
                else
                {
                    PriceEmptyError = false;
                }

                if ((string.IsNullOrEmpty(Description) || string.IsNullOrWhiteSpace(Description)))
                {
                    DescError = true;
                    if (!scrolled && !IsSourcedNoncatalog)
                    {
                        await NCRScreen.scrollView.ScrollToAsync(NCRScreen._DescFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                    else if (!scrolled && IsSourcedNoncatalog)
                    {
                        await SourcedNCRScreen.scrollView.ScrollToAsync(SourcedNCRScreen._DescFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                }
                else
                {
                    DescError = false;
                }

                if (string.IsNullOrEmpty(Quantity) || string.IsNullOrWhiteSpace(Quantity))
                {
                    QtyError = true;
                    ZeroOrLesser = false;
                    if (!scrolled && !IsSourcedNoncatalog)
                    {
                        await NCRScreen.scrollView.ScrollToAsync(NCRScreen._QtyFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                    else if (!scrolled && IsSourcedNoncatalog)
                    {
                        await SourcedNCRScreen.scrollView.ScrollToAsync(SourcedNCRScreen._QtyFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                }
                else
                {
                    QtyError = false;
                    ZeroOrLesser = false;
                }


                // Sourced form only: a blank supplier sets VendorError, and a typed name with no
                // match in SupplierList sets InvalidVendorError; both scroll to the supplier
                // frame.
                if (IsSourcedNoncatalog)
                {
                    if (string.IsNullOrWhiteSpace(Supplier) || SupplierList.Count(x => x.Description.ToLower() == Supplier.ToLower()) == 0)
                    {
                        if (string.IsNullOrWhiteSpace(Supplier))
                        {
                            VendorError = true;
                        }

                        if (!string.IsNullOrWhiteSpace(Supplier) && SupplierList.Count(x => x.Description.ToLower() == Supplier.ToLower()) == 0)
                        {
                            InvalidVendorError = true;
                        }

                        if (!scrolled)
                        {
                            await SourcedNCRScreen.scrollView.ScrollToAsync(SourcedNCRScreen._SupplierFrame, ScrollToPosition.MakeVisible, true);
                            scrolled = true;
                        }
                    }
                    else
                    {
                        VendorError = false;
                        InvalidVendorError = false;
                    }
                }
                else
                {
                    VendorError = false;
                    InvalidVendorError = false;
                }

                // && binds first, giving (sourced and empty) or blank; because IsNullOrWhiteSpace
                // also covers null and empty, any blank supplier part number is flagged on either
                // form.
                if (IsSourcedNoncatalog && string.IsNullOrEmpty(SupplierPartNumber) || string.IsNullOrWhiteSpace(SupplierPartNumber))
                {
                    SupplierPartNoError = true;
                    if (!scrolled)
                    {
                        await SourcedNCRScreen.scrollView.ScrollToAsync(SourcedNCRScreen._SuppPartNoFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                }
                else
                {
                    SupplierPartNoError = false;
                }

                // && binds first: a blank date is flagged only on the sourced form, while a date
                // before today, parsed with the invariant culture, is flagged on either form.
                if ((IsSourcedNoncatalog && string.IsNullOrWhiteSpace(Deliverydate)) || Convert.ToDateTime(Deliverydate, CultureInfo.InvariantCulture).Date < DateTime.Now.Date)
                {
                    DelDateErrorVisible = true;
                    if (!scrolled)
                    {
                        await SourcedNCRScreen.scrollView.ScrollToAsync(SourcedNCRScreen._DeliveryDTFrame, ScrollToPosition.MakeVisible, true);
                        scrolled = true;
                    }
                }
                else
                {
                    DelDateErrorVisible = false;
                }

                // Reaching this branch always fails validation; the flags set above tell the
                // screen which fields to mark.
                return false;
            }
        }
        /// <summary>
        /// True when every character is an ASCII digit 0 to 9; an empty string also returns true,
        /// while signs, decimal separators and other Unicode digits return false.
        /// </summary>
        private bool IsNumericOnly(string str)
        {
            foreach (var c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Handles both save buttons: "More" adds the line and stays on the form, "Done" adds it
        /// and then opens the cart, and any other parameter does nothing. Both paths validate
        /// first, then refuse if the CARTVisiblity app property is present and false. On the
        /// sourced form, UnitPrice must also parse as an int or a decimal before storeinDB runs.
        /// storeinDB is async void, so this handler does not wait for the save to finish.
        /// </summary>
        public async void OnSaveTapped(string param)
        {
            try
            {
                switch (param)
                {
                    case "More":
                        if (await Validate())
                        {
                            if (Application.Current.Properties.ContainsKey("CARTVisiblity"))
                            {
                                if (Convert.ToBoolean(Application.Current.Properties["CARTVisiblity"]) == false)
                                {
                                    DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.Insufficientprivilegesforaddingtocart);
                                    return;
                                }
                            }

                            if (IsSourcedNoncatalog)
                            {
                                int Result;
                                Decimal Result1;

                                // Example: "12" parses as int, "12.50" fails int but passes
                                // decimal with the current culture, and "abc" fails both, so
                                // PriceError is set false and the save stops.
                                if (Int32.TryParse(UnitPrice, out Result) == false)
                                {
                                    if (Decimal.TryParse(UnitPrice, out Result1) == false)
                                    {
                                        PriceError = false;
                                        DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.InvalidPrice);
                                        return;
                                    }
                                    else
                                    {
                                        storeinDB(param);
                                    }
                                }
                                else
                                {
                                    storeinDB(param);
                                }
                            }

                            else
                            {
                                storeinDB(param);
                            }

                            return;
                        }
                        else
                        {
                            // Choosing the quantity message: with IsDecimal set, an all-digit
                            // value such as "99999999999", which is too large for int, gets the
                            // decimal message, while "2.5" or "abc" gets the numeric message.
                            // ZeroOrLesser, as for "0", asks for a valid quantity; any other
                            // failure means a required field is blank.
                            if (IsDecimal == true)
                            {
                                if (IsNumericOnly(Quantity))
                                {
                                    DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.DecimalInValidText);
                                }
                                else
                                {
                                    DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.NumericValidText);
                                }

                            }
                            else if (ZeroOrLesser == true)
                            {
                                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.EnterValidQty);
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.FillRequiredFileds);
                            }

                            return;
                        }


                    // Same steps as "More"; only storeinDB's handling of "Done" differs.
                    case "Done":
                        if (await Validate())
                        {

                            if (Application.Current.Properties.ContainsKey("CARTVisiblity"))
                            {
                                if (Convert.ToBoolean(Application.Current.Properties["CARTVisiblity"]) == false)
                                {
                                    DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.Insufficientprivilegesforaddingtocart);
                                    return;
                                }
                            }

                            if (IsSourcedNoncatalog)
                            {
                                int Result;
                                Decimal Result1;

                                if (Int32.TryParse(UnitPrice, out Result) == false)
                                {
                                    if (Decimal.TryParse(UnitPrice, out Result1) == false)
                                    {
                                        PriceError = false;
                                        DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.InvalidPrice);
                                        return;
                                    }
                                    else
                                    {
                                        storeinDB(param);
                                    }
                                }
                                else
                                {
                                    storeinDB(param);
                                }
                            }
                            else
                            {
                                storeinDB(param);
                            }

                            return;
                        }
                        else
                        {
                            if (IsDecimal == true)
                            {
                                if (IsNumericOnly(Quantity))
                                {
                                    DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.DecimalInValidText);
                                }
                                else
                                {
                                    DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.NumericValidText);
                                }
                                
                            }
                            else if (ZeroOrLesser == true)
                            {
                                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.EnterValidQty);
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.FillRequiredFileds);
                            }

                            return;
                        }

                }
            }
            catch (Exception ex)
            {

                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Order matters here: the form is reset only after SaveInDB returns, because SaveInDB
        /// reads the form fields, SupplierList and FileNameList to build the line. The cart screen
        /// is pushed only for "Done", and the added-to-cart message is shown in both cases.
        /// </summary>
        public async void storeinDB(string param)
        {
            try
            {
                await SaveInDB();

                uploadFileList = new ObservableCollection<FileNameListBO>();
                OnResetTapped();

                if (param == "Done")
                {
                    await ((NavigableElement)Shell.Current).Navigation.PushAsync(new ShoppingCartScreen());
                }

                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.ItemAddedtoCart);

            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Uploads the attachments, builds the cart line from the form fields and inserts it into
        /// the cart table, then records an analytics event. Failures are logged and rethrown,
        /// so storeinDB does not reset the form or report success.
        /// </summary>
        public async Task SaveInDB()
        {
            OrderLineItemsTable orderLineItemsTable = new OrderLineItemsTable();

            try
            {
                // Joins attachment paths with "|" and drops the leading separator. Example: paths
                // a and b first give "|a|b", then "a|b".
                foreach (FileNameListBO f in FileNameList)
                {
                    AllFilePaths = AllFilePaths + "|" + f.FilePath;
                }
                if (!string.IsNullOrWhiteSpace(AllFilePaths))
                {
                    AllFilePaths = AllFilePaths.Substring(1);
                }

                string uploadedfilepath = "";

                // SaveAttachment uploads the joined paths, and its result is stored as the line's
                // FilePath. AllFilePaths is cleared right after the upload, so ItemImagePath below
                // receives the cleared value whenever there were attachments.
                if (!string.IsNullOrWhiteSpace(AllFilePaths))
                {
                    await progressBar.ShowProgressBar();
                    uploadedfilepath = await AppShellViewModel.SaveAttachment(AllFilePaths, "");
                    AllFilePaths = "";
                    await progressBar.HideProgressBar();
                }

                if (IsSourcedNoncatalog)
                {
                    orderLineItemsTable = new OrderLineItemsTable
                    {
                        ItemDesc = Description.TrimStart().TrimEnd(),
                        MfgName = MFGName.TrimStart().TrimEnd(),
                        MfgPartNo = MFGNumber.TrimStart().TrimEnd(),
                        UOM = SelectedUOMCode,
                        Quantity = Convert.ToDouble(Quantity),
                        ItemType = LineItemType.NonCatItem,
                        ItemImagePath = AllFilePaths,
                        SupplierID = VendorID,
                        UnitPrice = Convert.ToDouble(UnitPrice),
                        Supplier = SupplierList.Where(x => x.Description.ToLower() == Supplier.ToLower()).FirstOrDefault().Description,
                        IsSrcNonCatalog = true,
                        DueDate = string.IsNullOrEmpty(Deliverydate) ? "" : Deliverydate,
                        SupplierPartNum = SupplierPartNumber,
                        IsNonCatForm = true,
                        FilePath = uploadedfilepath
                    };

                }
                else
                {
                    // Plain line: it has no price or vendor id; a blank recommended supplier is
                    // stored as "-" and a blank supplier part number as an empty string.
                    orderLineItemsTable = new OrderLineItemsTable
                    {
                        ItemDesc = Description.TrimStart().TrimEnd(),
                        MfgName = MFGName.TrimStart().TrimEnd(),
                        MfgPartNo = MFGNumber.TrimStart().TrimEnd(),
                        UOM = SelectedUOMCode,
                        Quantity = Convert.ToDouble(Quantity),
                        ItemType = LineItemType.NonCatItem,
                        ItemImagePath = AllFilePaths,
                        SupplierPartNum = !string.IsNullOrWhiteSpace(SupplierPartNumber) ? SupplierPartNumber : "",
                        IsSrcNonCatalog = false,
                        RcmdSupplierName = !string.IsNullOrWhiteSpace(RcmdSupplier) ? RcmdSupplier : "-",
                        IsNonCatForm = true,
                        FilePath = uploadedfilepath
                    };

                }

                App.Database.InsertNonCatReqToCart(orderLineItemsTable);

                try
                {
                    // Analytics errors thrown while building or starting the event are caught
                    // here, so they do not abort the save after the cart insert.
                    AppAnalyticsBO analytics = new AppAnalyticsBO()
                    {
                        args = new List<Arg> {
                            new Arg 			{
                                App = new BOs.App{
                                    USER_ID = UserObj.UserID,
                                    SOURCE = APPConstants.Source,
                                    SESSION_ID = Application.Current.Properties.ContainsKey("SESSION_ID") ? Application.Current.Properties["SESSION_ID"].ToString() : " ",
                                    USER_ACTIVITY = "ADDED TO CART",
                                    VENDOR_ID = orderLineItemsTable.RcmdSupplierName,
                                    VENDOR_ITEM_ID = "Non Catalog",
                                    ORDER_NO = "",
                                    ISA_WORK_ORDER_NO = " ",
                                }
                            }
                        }
                    };

                    // RunSynchronously runs the async lambda on this thread only up to its first
                    // await; the rest of the analytics call finishes later, and errors raised
                    // after that point do not reach this catch.
                    Task t = new Task(async () =>

                    {
                        await App.Database.Analyticsapi(analytics);
                    });
                    t.RunSynchronously();
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }

                // Records in the app properties that a locally built order now exists.
                Application.Current.Properties["LocalOrder"] = true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
                throw;
            }
        }

        /// <summary>
        /// Clears every field and error flag, sets PriceError back to true, its accepted value,
        /// sets the delivery date to today on the sourced form, and restores the default unit found
        /// at load, then drops all attachments. Used by the reset command and by storeinDB after a
        /// successful save. An exception in any step skips the steps after it and is logged.
        /// </summary>
        public void OnResetTapped()
        {
            try
            {
                QuickItemID = "";
                MFGName = "";
                MFGNumber = "";
                RcmdSupplier = "";
                SupplierPartNumber = "";
                Description = "";
                Quantity = "";
                UnitPrice = "";

                VendorID = "";
                Supplier = "";
                MFGNameError = false;
                MFGNumError = false;
                DescError = false;
                QtyError = false;
                PriceError = true;
                PriceEmptyError = false;
                VendorError = false;
                InvalidVendorError = false;
                DelDateErrorVisible = false;
                SupplierPartNoError = false;

                if (IsSourcedNoncatalog)
                {
                    SourcedNCRScreen.DatePicker.Date = DateTime.Now;
                }

                // EAIndex is the position recorded when the list was loaded; without "EA", the
                // first unit is used.
                if (ContainsEA)
                {
                    UOM = UOMList[EAIndex].Desc;
                    SelectedUOMCode = UOMList[EAIndex].UOMString;
                }
                else
                {
                    UOM = UOMList[0].Desc;
                    SelectedUOMCode = UOMList[0].UOMString;
                }

                // Assigning null runs the property setter, which only stores the null and runs no
                // command.
                selectedSupplierItem = null;
                AllFilePaths = "";
                FileNameList.Clear();
                uploadFileList.Clear();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }



        /// <summary>
        /// Copies a picked or captured photo into the cache directory and puts the copy's path in
        /// FilePath for SaveFilePath to read. A null photo, meaning the pick was cancelled, sets
        /// FilePath to null, so SaveFilePath adds nothing. Example name: at 03:15:07 with two files
        /// already listed, a .jpg becomes IMG_0315072.jpg, using the 12-hour clock.
        /// </summary>
        private async Task LoadPhotoAsync(FileResult photo, bool Iscapture = false)
        {
            // canceled
            if (photo == null)
            {
                FilePath = null;
                return;
            }

            // save the file into local storage
            string extesion = photo.FileName.Substring(photo.FileName.LastIndexOf('.'));

            int uploadFileCount = uploadFileList != null ? uploadFileList.Count : 0;
            string newFile = Path.Combine(FileSystem.CacheDirectory, "IMG_" + DateTime.Now.ToString("hhmmss") + uploadFileCount + extesion);

            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
                await stream.CopyToAsync(newStream);

            FilePath = newFile;
        }

        /// <summary>
        /// Lets the user add attachments from the camera, the photo library or file storage.
        /// UploadImage is set true in the app properties on entry and set false on the normal exit
        /// and when a photo pick is cancelled. Camera capture needs both camera and photo
        /// permission; when either is missing, the user is offered the app settings. Library picks
        /// are checked against existing hashes before they are copied, and storage picks are handed
        /// to SaveFilePathsAsync.
        /// </summary>
        public async void OnAttachFileTapped()
        {
            try
            {
                Application.Current.Properties["UploadImage"] = true;

                // && binds before ||: a null uploadFileList passes, otherwise both lists must hold
                // fewer than five files. The storage branch below checks only how many files were
                // picked in that one go, up to five.
                if (uploadFileList == null || uploadFileList.Count < 5 && FileNameList.Count < 5)
                {
                    var result = await (Shell.Current).DisplayActionSheet(Resources.AppResources.PleaseSelectTxt + ":", Resources.AppResources.Cancel, null, Resources.AppResources.CapturefromCamera, Resources.AppResources.PickFromPhotos, Resources.AppResources.PickFromStorage);

                    MediaPickerOptions pickerOptions = new MediaPickerOptions();

                    if (result == Resources.AppResources.CapturefromCamera)
                    {
                        PermissionStatus CameraPermission = await Permissions.CheckStatusAsync<Permissions.Camera>();
                        PermissionStatus PhotoPermission = await Permissions.CheckStatusAsync<Permissions.Photos>();

                        // CheckStatusAsync only reads the current permission state and never asks
                        // for it; when a permission is denied, the user is offered the settings
                        // screen instead.
                        if (CameraPermission == PermissionStatus.Granted && PhotoPermission == PermissionStatus.Granted)
                        {
                            if (MediaPicker.IsCaptureSupported)
                            {
                                pickerOptions.Title = Resources.AppResources.CapturePhotoofItem;

                                var photo = await MediaPicker.CapturePhotoAsync(pickerOptions);
                                // On cancel, LoadPhotoAsync sets FilePath to null, which
                                // SaveFilePath then ignores.
                                await LoadPhotoAsync(photo);

                                AlertShown = false;
                                SaveFilePath();
                            }
                            else
                            {
                                await (Shell.Current).DisplayAlert(Resources.AppResources.Error, Resources.AppResources.CameraNotAvail, Resources.AppResources.Ok);
                                return;
                            }
                        }
                        else if (CameraPermission != PermissionStatus.Granted)
                        {
                            if (await(Shell.Current).DisplayAlert(Resources.AppResources.Alert, Resources.AppResources.CameraPermissionAlert, Resources.AppResources.Yes, Resources.AppResources.Cancel))
                            {
                                DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.CameraAccessDenied);
                            }
                        }
                        else if (PhotoPermission != PermissionStatus.Granted)
                        {
                            if (await(Shell.Current).DisplayAlert(Resources.AppResources.Alert, Resources.AppResources.PhotoPersmissionAlert, Resources.AppResources.Yes, Resources.AppResources.Cancel))
                            {
                                DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.PhotosAccessDenied);
                            }
                        }
                    }
                    else if (result == Resources.AppResources.PickFromStorage)
                    {
                        var pickedPhotos = await FilePicker.PickMultipleAsync(new PickOptions
                        {
                            PickerTitle = Resources.AppResources.PickFile,
                            FileTypes = CustomFileType
                        });

                        if (pickedPhotos != null)
                        {
                            // A pick of more than five files is refused as a whole, and none of
                            // them is added.
                            if (pickedPhotos.Count() <= 5)
                            {
                                AlertShown = false;
                                SaveFilePathsAsync(pickedPhotos);
                            }
                            else
                            {
                                await (Shell.Current).DisplayAlert(Resources.AppResources.Alert, Resources.AppResources.MaxAttachmentMessage, Resources.AppResources.Ok);
                            }
                        }
                    }
                    else if (result == Resources.AppResources.PickFromPhotos)
                    {
                        PermissionStatus PhotoPermission = await Permissions.CheckStatusAsync<Permissions.Photos>();

                        if (PhotoPermission == PermissionStatus.Granted)
                        {
                            pickerOptions.Title = "Pick a photo of the item";

                            var pickedPhotos = await MediaPicker.PickPhotoAsync(pickerOptions);

                            if (pickedPhotos == null)
                            {
                                Application.Current.Properties["UploadImage"] = false;
                                return;
                            }

                            AlertShown = false;

                            // An MD5 of the file contents identifies duplicates: if a picked
                            // photo's hash equals the hash of any entry in uploadFileList, the
                            // photo is reported and not added.
                            using (var md5 = MD5.Create())
                            {
                                using (var stream = File.OpenRead(pickedPhotos.FullPath))
                                {
                                    bytes = md5.ComputeHash(stream);
                                }
                            }


                            bool IsThere = false;

                            if (uploadFileList != null && uploadFileList.Count > 0)
                            {
                                uploadFileList.ForEach(x =>
                                {

                                    if (x.bytes != null && x.bytes.SequenceEqual(bytes))
                                    {
                                        IsThere = true;
                                    }
                                });
                            }

                            if (IsThere == false)
                            {
                                await LoadPhotoAsync(pickedPhotos);
                                SaveFilePath();
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.SomeFileAlreadyAttached);
                            }

                        }
                        else
                        {
                            if (await(Shell.Current).DisplayAlert(Resources.AppResources.Alert, Resources.AppResources.PhotoPersmissionAlert, Resources.AppResources.Yes, Resources.AppResources.Cancel))
                            {
                                DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.PhotosAccessDenied);
                            }
                        }

                    }
                }
                else
                {
                    await (Shell.Current).DisplayAlert(Resources.AppResources.Alert, Resources.AppResources.MaxAttachmentMessage, Resources.AppResources.Ok);
                }

                Application.Current.Properties["UploadImage"] = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Adds storage-picked files. First each file is hashed, and any file whose hash equals an
        /// existing attachment's is dropped; the loop runs over a separate copy, so removing from
        /// TempFile is allowed. On iOS each remaining file is copied into the cache directory; on
        /// other platforms its picked path is used as it is. If any file was dropped, the message
        /// about already attached files is shown once.
        /// </summary>
        private async void SaveFilePathsAsync(IEnumerable<FileResult> FileList)
        {
            try
            {
                List<FileResult> TempFile = FileList.ToList();

                List<FileResult> TempList = new List<FileResult>();

                TempList.AddRange(TempFile);

                foreach (FileResult result in TempList)
                {
                    using (var md5 = MD5.Create())
                    {
                        using (var stream = File.OpenRead(result.FullPath))
                        {
                            bytes = md5.ComputeHash(stream);
                        }
                    }


                    if (uploadFileList != null && uploadFileList.Count > 0)
                    {
                        foreach (var x in uploadFileList)
                        {
                            if (x.bytes != null && x.bytes.SequenceEqual(bytes))
                            {
                                // Removes the file from TempFile by reference; TempList keeps the
                                // full set for the count comparison below.
                                TempFile.Remove(result);
                            }
                        }
                    }
                }

                if (Device.RuntimePlatform == "iOS")
                {
                    foreach (var file in TempFile)
                    {
                        using (var stream = await file.OpenReadAsync())
                        {
                            int uploadFileCount = uploadFileList != null ? uploadFileList.Count : 0;

                            string Extension = Path.GetExtension(file.FileName);

                            // Example: report.pdf picked at 03:15:07 with no attachments yet gives
                            // Extension ".pdf", Name "PDF" and the file PDF_0315070.pdf.
                            string Name = Path.GetExtension(file.FileName).ToUpper().Split('.').Last();

                            string TempPath = Path.Combine(FileSystem.CacheDirectory, $"{Name}_{DateTime.Now.ToString("hhmmss")}{uploadFileCount}{Extension}");

                            using (var newStream = File.OpenWrite(TempPath))
                                await stream.CopyToAsync(newStream);

                            FilePath = TempPath;

                            SaveFilePath();
                        }
                    }
                }
                else
                {
                    foreach (var file in TempFile)
                    {
                        FilePath = file.FullPath;

                        SaveFilePath();
                    }
                }

                if (TempList.Count != TempFile.Count)
                {
                    DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.SomeFileAlreadyAttached);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.Aninternalerroroccurredwhilesavingattachments);

                ExceptionHandling.writeExceptionData(string.Format("Exception occured while saving files to temp storage {0}", ex), false);
            }
        }

        /// <summary>
        /// Adds FilePath as an attachment. The entry, with its hash, goes into uploadFileList
        /// first, and then the name-length check runs over the whole list. If the check fails, the
        /// alert is shown once per pick, controlled by AlertShown, and the entry just added is
        /// removed. Otherwise a display entry without a hash is added to FileNameList. The file
        /// name is the text after the last '/'.
        /// </summary>
        private async void SaveFilePath()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(FilePath))
                {
                    uploadFileList.Add(new FileNameListBO()
                    {
                        FileName = FilePath.Substring(FilePath.LastIndexOf('/') + 1),
                        DelFileCmd = new Command<FileNameListBO>(OnRemoveAttachmentTapped),
                        FilePath = FilePath,
                        bytes = bytes
                    });


                    if (uploadFileList.Count > 0)
                    {
                        if (VerifyuploadFileSize(uploadFileList) == false)
                        {
                            if (!AlertShown)
                            {
                                AlertShown = true;
                                await (Shell.Current).DisplayAlert(Resources.AppResources.Alert, Resources.AppResources.ExceededFileLimit, Resources.AppResources.Ok);
                            }

                            uploadFileList.RemoveAt(uploadFileList.Count() - 1);
                        }
                        else
                        {
                            FileNameList.Add(new FileNameListBO()
                            {
                                FileName = FilePath.Substring(FilePath.LastIndexOf('/') + 1),
                                DelFileCmd = new Command<FileNameListBO>(OnRemoveAttachmentTapped),
                                FilePath = FilePath
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.Aninternalerroroccurredwhilesavingattachments);

                ExceptionHandling.writeExceptionData(string.Format("Exception occurred while saving attachment filepaths: {0}", ex), false);
            }
        }

        /// <summary>
        /// Checks the length of the combined stored-name string, not the file sizes. Each file
        /// becomes a prefix, a yyMMdd_hhmmss timestamp of 13 characters, then its name, and the
        /// entries are joined with "|". The result is true only if the full string stays under 254
        /// characters. The prefix is taken from the NonCatalogFilePath app property when that is
        /// present. Example: with a 20-character prefix, three 60-character names give 3 × 93 + 2 =
        /// 281 characters, which fails. An empty list returns false.
        /// </summary>
        public bool VerifyuploadFileSize(ObservableCollection<FileNameListBO> FileNameList)
        {
            Boolean valuetoshow = false;
            try
            {
                string strFileNames_vendor = string.Empty;
                foreach (FileNameListBO list in FileNameList)
                {
                    string FileName_vendor = string.Empty;
                    string Date = DateTime.Now.ToString("yyMMdd_hhmmss");
                    var fileNameSplitl = list.FileName.Split('/').LastOrDefault();
                    string FilePath = "//files.example/temp/";
                    if (Application.Current.Properties.ContainsKey("NonCatalogFilePath"))
                    {
                        FilePath = Application.Current.Properties["NonCatalogFilePath"].ToString();
                    }
                    FileName_vendor = FilePath + Date + list.FileName;
                    strFileNames_vendor = strFileNames_vendor + (strFileNames_vendor.Length == 0 ? "" : "|");
                    strFileNames_vendor = strFileNames_vendor + FileName_vendor;
                    if (strFileNames_vendor.Length < 254)
                    {
                        valuetoshow = true;
                    }
                    else
                    {
                        valuetoshow = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return valuetoshow;
        }
        /// <summary>
        /// After confirmation, removes the file from both lists: from uploadFileList by matching
        /// file name, since its entries are separate objects, and from FileNameList by the tapped
        /// entry itself.
        /// </summary>
        public async void OnRemoveAttachmentTapped(FileNameListBO fileName)
        {
            try
            {
                if (await (Shell.Current).DisplayAlert(Resources.AppResources.Confirmation, Resources.AppResources.RemoveAttachment + "?", Resources.AppResources.Yes, Resources.AppResources.No))
                {
                    uploadFileList.Remove(uploadFileList.FirstOrDefault(x => x.FileName == fileName.FileName));

                    FileNameList.Remove(fileName);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.AnInternalError);

                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Toggles the UOM dropdown and hides the on-screen keyboard.
        /// </summary>
        public void OnUOMDDTapped()
        {
            UOMDDVisible = !UOMDDVisible;
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }

        /// <summary>
        /// Toggles the supplier dropdown and hides the on-screen keyboard; errors are logged.
        /// </summary>
        public void OnSuppDDTapped()
        {
            try
            {
                SupplierDDVisible = !SupplierDDVisible;
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Fills SuppliernameList with supplier names from the local database, sorted by
        /// description. The supplier dropdown opens only when at least one name exists, and an
        /// empty table leaves it closed.
        /// </summary>
        public void OnSupplistDDTapped()
        {
            try
            {
                List<SupplierTable> SuppliersList = App.Database.GetSupplierList().OrderBy(x => x.Description).ToList();
                SuppliernameList = new ObservableCollection<string>();

                if (SuppliersList != null && SuppliersList.Count > 0)
                {
                    SuppliernameList.Clear();
                    foreach (var supplier in SuppliersList)
                    {
                        SuppliernameList.Add(supplier.Description);

                    }
                }

                if (SuppliernameList != null && SuppliernameList.Count > 0)
                {
                    SupplierDDVisible = true;
                }

                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Navigates to the home page by an absolute Shell route, leaving this form.
        /// </summary>
        public async void OnCancelTapped()
        {
            await Shell.Current.GoToAsync("//HomePageScreen");
        }


        /// <summary>
        /// Applies a picked unit: the description is shown on screen, and the code is saved on the
        /// cart line.
        /// </summary>
        public void OnDDListSelected(UOMData param)
        {
            UOM = param.Desc;
            SelectedUOMCode = param.UOMString;
            UOMDDVisible = false;
        }

        /// <summary>
        /// Sets the supplier and looks up its vendor id by exact description in SupplierList. A
        /// name that is not in that list makes FirstOrDefault return null, so the lookup throws;
        /// the error is logged and the dropdowns stay open.
        /// </summary>
        public void OnDDsuppListSelected(string param)
        {
            try
            {
                Supplier = param;
                VendorID = SupplierList.FirstOrDefault(x => x.Description == Supplier).VendorId;
                SupplierDDVisible = false;
                SupplierlistDDVisible = false;
                VendorError = false;
                InvalidVendorError = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Shows or hides the UOM info text and hides the on-screen keyboard.
        /// </summary>
        public void OnUOMInfoTapped()
        {
            UOMInfoTextVisible = !UOMInfoTextVisible;
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }
    }
}
