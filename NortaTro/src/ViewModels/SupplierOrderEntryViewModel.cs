/*
 * Drives a supplier order entry screen. It checks a work order, then loads vendors, ship-to
 * choices and asset details from the local database and a page-load API call. The user picks a
 * vendor and one of its addresses, ordered by distance from the device, attaches photos or files,
 * and submits the order. Control runs from CheckWorkOrder to BindData, which fills the data tables
 * and creates most commands, so those commands only work once BindData has succeeded.
 * DropDownTapped records which list is open and DropDownListSelTapped acts on the choice.
 * Attachments live in two parallel lists, and FilePath and bytes pass each picked file on to
 * SaveFilePath.
 */
using constants = GARDETRA.Jalvavia.API.constants;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GARDETRA.Jalvavia.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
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
    public class SupplierOrderEntryViewModel : SupplierOrderEntryModel
    {
        #region Public Properties
        /// <summary>
        /// Set by DropDownTapped from the command parameter. DropDownListSelTapped reads it to
        /// decide whether the chosen string is a vendor name, a vendor address or a ship-to value.
        /// </summary>
        public string SelectedDropDown;
        /// <summary>
        /// The user's saved ship-to display value, read in BindData. It becomes SHIPTO only when
        /// the profile's IsDefaultShipto flag is set.
        /// </summary>
        public string ShipToDefault;
        public ICommand FavPageCmd { get; set; }

        /// <summary>
        /// Shared by every async handler. Each path that shows it hides it again, including the
        /// error paths.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Work order checked by CheckWorkOrder. Null sends the user home, while empty or
        /// whitespace skips the server check and asks for a work order.
        /// </summary>
        public string WO;
        UserProfileTable user;
        /// <summary>
        /// ds holds the DataSet returned by the page-load call. dt and dt1 are replaced by its
        /// Vendortable and VendorSeqtable tables, and dt gets an extra Distance column.
        /// </summary>
        DataSet ds = new DataSet();
        DataTable dt = new DataTable("store");
        DataTable dt1 = new DataTable("vendororg");
        private ObservableCollection<StoreList> storeList = new ObservableCollection<StoreList>();
        public bool IsFavPage = false;
        /// <summary>
        /// Device position from BindData. It is null when permission is missing or the lookup
        /// fails, and then every distance calculation in DropDownListSelTapped throws and falls
        /// back to 0.
        /// </summary>
        Location location = new Location();
        /// <summary>
        /// Created fresh on each location request; in this class it only supplies the token to
        /// Geolocation.GetLocationAsync.
        /// </summary>
        CancellationTokenSource cts;
        private double distance;

        private string _heartIcon;

        public string HeartIcon
        {
            get { return _heartIcon; }
            set { SetProperty(ref _heartIcon, value); }
        }

        private ObservableCollection<AddrListBO> _addrsList;

        public ObservableCollection<AddrListBO> AddrList
        {
            get { return _addrsList; }
            set { SetProperty(ref _addrsList, value); }
        }
        private System.Windows.Input.ICommand _addrDDTap;

        public System.Windows.Input.ICommand AddrDDTap
        {
            get { return _addrDDTap; }
            set { SetProperty(ref _addrDDTap, value); }
        }
        private bool _addrDDVisibility;

        public bool AddrDDVisibility
        {
            get { return _addrDDVisibility; }
            set { SetProperty(ref _addrDDVisibility, value); }
        }

        private string _selectedDDItem;

        public string SelectedDDItem
        {
            get { return _selectedDDItem; }

            // Works as a one-shot trigger. A non-null selection runs DropDownListSelCmd, then the
            // field is reset to null and the change is raised so the same item can be picked
            // again. Assigning null returns early with no notification. This relies on BindData
            // having created DropDownListSelCmd.
            set
            {
                _selectedDDItem = value;
                if (_selectedDDItem == null) return;
                DropDownListSelCmd.Execute(_selectedDDItem);
                _selectedDDItem = null;
                OnPropertyChanged(nameof(SelectedDDItem));
            }
        }

        private bool _shipToListVisible;

        public bool ShipToListVisible
        {
            get { return _shipToListVisible; }
            set { SetProperty(ref _shipToListVisible, value); }
        }

        /// <summary>
        /// Key is the ship-to code sent to the server; value is the display text held in SHIPTO and
        /// WOStore. SubmitTapped maps the display value back to its key.
        /// </summary>
        private Dictionary<string, string> _shipToDc;

        public Dictionary<string, string> ShipToDc
        {
            get { return _shipToDc; }
            set { SetProperty(ref _shipToDc, value); }
        }


        #endregion

        #region Variables
        /// <summary>
        /// File types offered by the storage picker: PDFs and images. HEIC, HEIF and WEBP files
        /// listed for Android are sent as JPEG on upload.
        /// </summary>
        readonly FilePickerFileType CustomFileType =
            new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
            {
                    { DevicePlatform.iOS, new[] { "com.adobe.pdf", "public.image" } }, // UTType values
                    { DevicePlatform.Android, new[] { "application/pdf", "image/jpeg", "image/png", "image/heif","image/heic","image/webp"} }, // MIME type
            });
        public OrderDetailsTable orderheader1 { get; set; }
        /// <summary>
        /// Hand-off from LoadPhotoAsync and SaveFilePathsAsync to SaveFilePath. LoadPhotoAsync sets
        /// it to null when no photo was returned, and SaveFilePath then adds nothing.
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// Every accepted attachment with its MD5 hash, used for duplicate detection and the
        /// path-length check. FileNameList holds matching entries without hashes; those are
        /// displayed and uploaded, so both lists must change together.
        /// </summary>
        private ObservableCollection<FileNameListBO> uploadFileList = new ObservableCollection<FileNameListBO>();
        private ICommand _clearwocmd;

        public ICommand ClearWOCmd
        {
            get { return _clearwocmd; }
            set { SetProperty(ref _clearwocmd, value); }
        }
        /// <summary>
        /// Keeps the size-limit alert to one per pick action. It is reset to false before each
        /// pick, so a multi-file pick shows at most one alert.
        /// </summary>
        public bool AlertShown { get; set; }
        public WO_Popup wopopup { get; set; }
        private bool _isreturnfromcamera;

        public bool IsReturnFromCamera
        {
            get { return _isreturnfromcamera; }
            set { SetProperty(ref _isreturnfromcamera, value); }
        }
        #endregion

        #region Commands
        public ICommand AttachFileCmd { get; set; }
        #endregion

        /// <summary>
        /// MD5 hash of the file most recently read by the photo-library or storage pick paths.
        /// SaveFilePath copies it into the new uploadFileList entry.
        /// </summary>
        public byte[] bytes { get; set; }
        #region Constructor
        /// <summary>
        /// Sets the initial visibility and comment state, reads the order header and wires the
        /// history and attach commands. Most other commands are created later in BindData. Setting
        /// WO_Popup_Shown here makes sure AskForWorkOrder finds the key.
        /// </summary>
        public SupplierOrderEntryViewModel()
        {
            try
            {
                AlertShown = false;
                IsPageLoad = true;
                ShipToListVisible = false;
                ShipToListHeight = 0;
                USERCOMMENTS = string.Empty;
                orderheader1 = App.Database.GetOrderHeader();
                PhoneNumberStack = false;
                ShowHistoryBTnVisible = false;
                HistoryBtnCmd = new Command(HistoryBtntoCommandClicked);
                #region WOPopup
                AttachFileCmd = new Command(OnAttachFileTapped);
                FileNameList = new ObservableCollection<FileNameListBO>();
                #endregion
                // Refreshes the asset fields from the stored asset record when the shell sends
                // InsertAssetDetail. If no record exists the current values are left alone.
                MessagingCenter.Subscribe<AppShellViewModel, string>(this, "InsertAssetDetail", (sender, arg) =>
                {
                    AssetDetailsTable assetdetails = App.Database.GetAssetDetails();
                    if (assetdetails != null)
                    {
                        Make = assetdetails.Make;
                        ASSETID = assetdetails.AssetID;
                        MODEL = assetdetails.Model;
                        SERIALNO = assetdetails.SerialNo;
                    }
                });
                // Stored as the text "false" because AskForWorkOrder compares ToString() with that
                // text. Any other value suppresses the popup, and a missing key would make the
                // indexer throw.
                Application.Current.Properties["WO_Popup_Shown"] = "false";

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion


        /// <summary>
        /// Shows the history popup for whatever WORKORDER currently holds.
        /// </summary>
        public async void HistoryBtntoCommandClicked()
        {
            try
            {
                await WorkOrderHelper.showhistoryPopup(WORKORDER);
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


        /// <summary>
        /// Offers camera, photo library and storage through an action sheet; a cancelled or
        /// dismissed sheet matches no branch and does nothing. Permissions are only checked, never
        /// requested here; a denial offers to open the app settings or shows a short message. The
        /// photo-library path skips content that is already attached, and the storage path hands
        /// the whole selection to SaveFilePathsAsync.
        /// </summary>
        public async void OnAttachFileTapped()
        {
            try
            {
                if (uploadFileList == null)
                {
                    uploadFileList = new ObservableCollection<FileNameListBO>();
                }
                if (uploadFileList != null)
                {
                    var result = await Shell.Current.DisplayActionSheet(AppResources.PleaseSelectTxt + ":", AppResources.Cancel, null, AppResources.CapturefromCamera, AppResources.PickFromPhotos, AppResources.PickFromStorage);
                    var options = new MediaPickerOptions();

                    if (result == AppResources.CapturefromCamera)
                    {
                        var camerastatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                        var storagestatus = await Permissions.CheckStatusAsync<Permissions.Photos>();


                        // Capture needs both camera and photos permission. When both are missing,
                        // only the camera prompt is shown because the checks below use else-if.
                        if (camerastatus == PermissionStatus.Granted && storagestatus == PermissionStatus.Granted)
                        {
                            if (MediaPicker.IsCaptureSupported)
                            {
                                IsReturnFromCamera = true;
                                options.Title = AppResources.CapturePhotoofItem;
                                var photo = await MediaPicker.CapturePhotoAsync(options);
                                // LoadPhotoAsync copies the capture into the cache and sets
                                // FilePath. A cancelled capture gives a null photo, so FilePath
                                // becomes null and SaveFilePath adds nothing.
                                await LoadPhotoAsync(photo);
                                AlertShown = false;
                                SaveFilePath();
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.CameraNotAvail, AppResources.Ok);
                            }
                        }
                        else
                        {
                            if (camerastatus != PermissionStatus.Granted)
                            {
                                var popup = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.CameraPermissionAlert, AppResources.Yes, AppResources.Cancel);

                                if (popup)
                                {
                                    DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                                }
                                else
                                {
                                    DependencyService.Get<IMessage>().ShortAlert(AppResources.CameraAccessDenied);
                                }
                            }
                            else if (storagestatus != PermissionStatus.Granted)
                            {
                                var popup = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PhotoPersmissionAlert, AppResources.Yes, AppResources.Cancel);

                                if (popup)
                                {
                                    DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                                }
                                else
                                {
                                    DependencyService.Get<IMessage>().ShortAlert(AppResources.PhotosAccessDenied);
                                }
                            }

                        }
                    }
                    else if (result == AppResources.PickFromStorage)
                    {
                        // Several files can be chosen at once; a null result means the picker was
                        // cancelled.
                        var FileList = await FilePicker.PickMultipleAsync(new PickOptions { PickerTitle = AppResources.PickFile, FileTypes = CustomFileType });
                        if (FileList != null)
                        {
                            AlertShown = false;
                            // SaveFilePathsAsync is async void and is not awaited, so this method
                            // returns before the files are hashed and added.
                            SaveFilePathsAsync(FileList);
                        }
                    }
                    else if (result == AppResources.PickFromPhotos)
                    {

                        var storagestatus = await Permissions.CheckStatusAsync<Permissions.Photos>();

                        if (storagestatus == PermissionStatus.Granted)
                        {
                            options.Title = "Pick a photo of the item";
                            var photo = await MediaPicker.PickPhotoAsync(options);
                            AlertShown = false;
                            // Hashing the content catches the same image picked twice even when it
                            // arrives under a different file name.
                            using (var md5 = MD5.Create())
                            {
                                // Open the file specified by the path and compute the hash.
                                using (var stream = File.OpenRead(photo.FullPath))
                                {
                                    bytes = md5.ComputeHash(stream);
                                }
                            }
                            // Compares the new hash with every existing attachment. Entries
                            // without a hash are ignored, and any single match counts as a
                            // duplicate.
                            bool IsThere = false;
                            if (uploadFileList != null)
                            {
                                if (uploadFileList.Count > 0)
                                {
                                    uploadFileList.ForEach(x =>
                                    {
                                        if (x.bytes != null)
                                        {
                                            if (x.bytes.SequenceEqual(bytes))
                                            {
                                                IsThere = true;
                                            }
                                        }
                                    });
                                }
                            }
                            if (IsThere == false)
                            {
                                // Only new content is copied into the cache and recorded.
                                await LoadPhotoAsync(photo);
                                SaveFilePath();
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.SomeFileAlreadyAttached);
                            }
                        }
                        else
                        {
                            var popup = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PhotoPersmissionAlert, AppResources.Yes, AppResources.Cancel);

                            if (popup)
                            {
                                DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.PhotosAccessDenied);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Confirms, then removes the attachment from both lists. uploadFileList is matched by
        /// FileName because its entries are separate objects, while FileNameList removes the exact
        /// instance passed by DelFileCmd. When no name matches, FirstOrDefault yields null and that
        /// Remove simply returns false.
        /// </summary>
        public async void OnRemoveAttachmentTapped(FileNameListBO fileName)
        {
            try
            {
                var popup = await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.RemoveAttachment + "?", AppResources.Yes, AppResources.No);
                if (popup)
                {
                    uploadFileList.Remove(uploadFileList.FirstOrDefault(x => x.FileName == fileName.FileName));

                    FileNameList.Remove(fileName);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Adds FilePath as an attachment. The entry goes into uploadFileList with the current hash
        /// and the whole list is checked by VerifyuploadFileSize. A failing entry is removed again,
        /// with one alert per pick. Only passing entries are mirrored into FileNameList. The name
        /// is the text after the last '/', so "/cache/IMG_1030452.jpg" gives "IMG_1030452.jpg".
        /// </summary>
        private async void SaveFilePath()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(FilePath))
                {
                    uploadFileList.Add(new FileNameListBO { FileName = FilePath.Substring(FilePath.LastIndexOf('/') + 1), DelFileCmd = new Command<FileNameListBO>(OnRemoveAttachmentTapped), FilePath = FilePath, bytes = bytes });
                    if (uploadFileList.Count > 0)
                    {

                        if (!VerifyuploadFileSize(uploadFileList))
                        {

                            if (AlertShown == false)
                            {
                                AlertShown = true;
                                await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.ExceededFileLimit, AppResources.Ok);
                            }
                            // Undoes the Add above so a rejected file never appears in either
                            // list.
                            uploadFileList.RemoveAt(uploadFileList.Count() - 1);

                            return;
                        }
                        FileNameList.Add(new FileNameListBO { FileName = FilePath.Substring(FilePath.LastIndexOf('/') + 1), DelFileCmd = new Command<FileNameListBO>(OnRemoveAttachmentTapped), FilePath = FilePath });
                    }
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Aninternalerroroccurredwhilesavingattachments);
                ExceptionHandling.writeExceptionData($"Exception occurred while saving attachment filepaths: {ex}", false);
            }
        }

        /// <summary>
        /// Measures the length of the server path string the attachments would produce, not file
        /// sizes. It joins base folder + timestamp + FileName for each entry with '|' and returns
        /// true while the joined string is under 254 characters. Because the string only grows, the
        /// result reflects the whole list. With a 30-character base, a 13-character timestamp and
        /// 20-character names, each entry is 63 characters: three give 191 (true), four give 255
        /// (false). An empty list returns false.
        /// </summary>
        public bool VerifyuploadFileSize(ObservableCollection<FileNameListBO> FileNameList)
        {
            bool IsFiletoUploadSizeExceeded = false;
            try
            {
                string sPath = string.Empty;
                string itemimagepath = string.Empty;
                // One timestamp for all entries in one check, 13 characters long and using the
                // 12-hour hh.
                string sDate = DateTime.Now.ToString("yyMMdd_hhmmss");
                foreach (FileNameListBO m in FileNameList)
                {
                    string[] fileNames = m.FileName.Split('/');
                    string filename = fileNames.LastOrDefault();
                    string sUploadimagepath = "//files.example/temp/";
                    // The default base folder is replaced by the app property NonCatalogFilePath
                    // when that key exists and is non-null.
                    if (Application.Current.Properties.ContainsKey("NonCatalogFilePath") && Application.Current.Properties["NonCatalogFilePath"] != null)
                    {
                        sUploadimagepath = Application.Current.Properties["NonCatalogFilePath"].ToString();
                    }
                    itemimagepath = sUploadimagepath + sDate + m.FileName;
                    // Adds a separator only between entries, never before the first.
                    sPath += sPath.Length == 0 ? "" : "|";
                    sPath += itemimagepath;

                    if (sPath.Length < 254)
                    {
                        IsFiletoUploadSizeExceeded = true;
                    }
                    else
                    {
                        IsFiletoUploadSizeExceeded = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return IsFiletoUploadSizeExceeded;
        }
        /// <summary>
        /// Copies a captured or picked photo into the app cache under "IMG_" + hhmmss + current
        /// attachment count + original extension, then sets FilePath. At 3:04:05 with two
        /// attachments, "photo.jpg" becomes "IMG_0304052.jpg". The extension is taken from the last
        /// '.', so the source name must contain one.
        /// </summary>
        async Task LoadPhotoAsync(FileResult photo)
        {
            if (photo == null)
            {
                FilePath = null;
                return;
            }

            // Save the file into local storage
            var extention = photo.FileName.Substring(photo.FileName.LastIndexOf('.'));
            // The attachment count in the name keeps two photos taken in the same second apart
            // once the first has been added.
            var itemcount = uploadFileList != null ? uploadFileList.Count : 0;
            var newFile = Path.Combine(FileSystem.CacheDirectory, "IMG_" + DateTime.Now.ToString("hhmmss") + itemcount.ToString() + extention);

            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
            {
                await stream.CopyToAsync(newStream);
            }

            FilePath = newFile;
        }

        /// <summary>
        /// Drops picked files whose MD5 matches an attachment already in uploadFileList and adds
        /// the rest through SaveFilePath. Hashes are compared only with files already attached, so
        /// two identical files in the same pick both pass. On iOS each file is first copied into
        /// the cache; elsewhere the picked path is used directly. One message reports that some
        /// files were skipped.
        /// </summary>
        async void SaveFilePathsAsync(IEnumerable<FileResult> FileList)
        {
            try
            {
                // The loop runs over the TempList copy while matches are removed from TempFile, so
                // removal does not disturb the enumeration.
                List<FileResult> TempFile = FileList.ToList();
                List<FileResult> TempList = new List<FileResult>();
                TempList.AddRange(TempFile);
                foreach (var File in TempList)
                {
                    using (var md5 = MD5.Create())
                    {
                        // Open the file specified by the path and compute the hash.
                        using (var stream = System.IO.File.OpenRead(File.FullPath))
                        {
                            bytes = md5.ComputeHash(stream);
                        }
                    }
                    if (uploadFileList != null)
                    {
                        if (uploadFileList.Count > 0)
                        {
                            foreach (FileNameListBO x in uploadFileList)
                            {
                                if (x.bytes != null)
                                {
                                    if (x.bytes.SequenceEqual(bytes))
                                    {
                                        TempFile.Remove(File);
                                    }
                                }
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
                            var itemcount = uploadFileList != null ? uploadFileList.Count : 0;
                            // The uppercase extension becomes the prefix: "scan.pdf" at 10:15:30
                            // with one attachment becomes "PDF_1015301.pdf".
                            var newextension = (Path.GetExtension(file.FileName).Split('.')).Last().ToUpper();
                            string newFile = Path.Combine(FileSystem.CacheDirectory, newextension + "_" + DateTime.Now.ToString("hhmmss") + itemcount.ToString() + Path.GetExtension(file.FileName));
                            using (var newStream = File.OpenWrite(newFile))
                            {

                                await stream.CopyToAsync(newStream);
                            }
                            FilePath = newFile;
                            // SaveFilePath is async void and not awaited, so a size alert it
                            // raises does not hold up this loop.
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
            
                // A count difference means at least one file was dropped as a duplicate.
                if(TempList.Count != TempFile.Count)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.SomeFileAlreadyAttached);
                }


            }
            catch (Exception ex)
            {

                DependencyService.Get<IMessage>().ShortAlert(AppResources.Aninternalerroroccurredwhilesavingattachments);
                ExceptionHandling.writeExceptionData($"Exception occured while saving files to temp storage {ex}", false);

            }
        }
        /// <summary>
        /// A null WO navigates home. A non-empty WO is validated on the server; on success the
        /// history button appears if local parts exist, the page loads and the history popup shows.
        /// An empty or invalid WO shows the work-order popup after a one-second pause on iOS.
        /// </summary>
        public async void CheckWorkOrder()
        {
            if (WO == null)
            {
                await Shell.Current.GoToAsync("///HomePageScreen", true);
            }

            else


            {
                bool woisValid = !string.IsNullOrWhiteSpace(WO);
                if (woisValid)
                {

                    woisValid = await WorkOrderHelper.CheckWorkOrder(WO, true);
                }

                if (woisValid)
                {
                    List<WOPartsTable> OrderList = App.Database.GetWOParts();
                    if (OrderList != null)
                    {
                        if (OrderList.Count > 0)
                        {
                            ShowHistoryBTnVisible = true;
                        }
                    }
                    await BindData();
                    await WorkOrderHelper.showhistoryPopup(WORKORDER);
                }
                else
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await Task.Delay(1000);
                    }
                    await AskForWorkOrder();
                }
            }


        }
        /// <summary>
        /// Shows WO_Popup, handing it this view model, only while the flag is still "false". The
        /// constructor makes sure the key exists.
        /// </summary>
        public async Task AskForWorkOrder()
        {
            if (Application.Current.Properties["WO_Popup_Shown"].ToString() == "false")
            {
                await Shell.Current.Navigation.ShowPopupAsync(new WO_Popup(this));
            }
        }
        /// <summary>
        /// Resets the form and builds the ship-to dictionary and asset fields from local data. It
        /// calls the page-load API with the asset ID, the header's ship-to and the business unit. A
        /// good reply fills the vendor data, gets the device location and creates the commands; an
        /// empty or "Error" reply shows a message and pops the page. The lines after the try block
        /// always run, even after an exception.
        /// </summary>
        public async Task BindData()
        {
            try
            {
                await progressBar.ShowProgressBar();
                OrderDetailsTable orderheader = App.Database.GetOrderHeader();

                // The handler captures the header read at this call. ClearAssetDetails restores
                // the asset fields from the header's machine data when MachineNo is present,
                // otherwise blanks them.
                MessagingCenter.Subscribe<AppShellViewModel, string>(this, "ClearAssetDetails", (sender, args) =>
                {
                    if (orderheader != null)
                    {
                        if (!string.IsNullOrWhiteSpace(orderheader.MachineNo))
                        {
                            ASSETID = orderheader.MachineNo;
                            Make = orderheader.WOMake;
                            MODEL = orderheader.WOModel;
                            SERIALNO = orderheader.WOSerialno;
                        }
                        else
                        {
                            Make = string.Empty;
                            ASSETID = string.Empty;
                            MODEL = string.Empty;
                            SERIALNO = string.Empty;
                        }
                    }
                    else
                    {
                        Make = string.Empty;
                        ASSETID = string.Empty;
                        MODEL = string.Empty;
                        SERIALNO = string.Empty;
                    }
                });
                // Blanked first so values from an earlier order do not survive a reload that finds
                // no asset data.
                Make = string.Empty;
                ASSETID = string.Empty;
                MODEL = string.Empty;
                SERIALNO = string.Empty;

                DDownVisible = false;
                AddressListVisible = false;
                AddressListHeight = 0;
                URIFLAG = false;
                IsPickupChecked = false;
                VendorList = new ObservableCollection<string>();
                AddressList = new ObservableCollection<string>();
                ShipToDc = new Dictionary<string, string>();
                VendorPhone = "";
                VendorAddr = "-";
                FavPageCmd = new Command(OnFavPageTapped);
                AddrDDTap = new Command<AddrListBO>(AddrDDTapped);
                // Attachments are discarded on every load, so a reload starts with no files.
                uploadFileList = new ObservableCollection<FileNameListBO>();
                FileNameList = new ObservableCollection<FileNameListBO>();
                ClearWOCmd = new Command(ClearWorkOrderTapped);
                AddrList = new ObservableCollection<AddrListBO>();
                IsFavPage = App.Database.IsFavPage("SupplierOrderEntryScreen");
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                user = App.Database.GetCurrentUserDetails();
                // Ship-to records are filtered by the work order's country; with no header, null
                // is passed.
                Dictionary<string, string> shiptolist = App.Database.GetShipToRecords(orderheader?.Wo_Country);
                if (shiptolist.Count > 0)
                {

                    ShipToDefault = App.Database.GetCurrentUserDetails().ShiptoVal;
                    if (!string.IsNullOrWhiteSpace(ShipToDefault))
                    {
                        if (ShipToDc.Where(a => a.Value == ShipToDefault).Count() > 0)
                        {
                            ShipToDc.Add(shiptolist.FirstOrDefault(z => z.Value == ShipToDefault).Key, shiptolist.FirstOrDefault(a => a.Value == ShipToDefault).Value);

                        }
                    }
                    // Adds each record whose display value is not present yet, so each distinct
                    // value keeps the first key seen. That matters because later lookups go from
                    // value to key.
                    foreach (var item in shiptolist)
                    {
                        if (!ShipToDc.Values.Contains(item.Value))
                        {
                            ShipToDc.Add(item.Key, item.Value);
                        }
                    }
                    // The user's default wins when the profile flag is set and a default exists;
                    // otherwise the header's ship-to key is turned into its display value. A key
                    // missing from the dictionary yields the default pair, so SHIPTO becomes null.
                    if (App.Database.GetCurrentUserDetails().IsDefaultShipto && !string.IsNullOrWhiteSpace(ShipToDefault))
                    {
                        SHIPTO = ShipToDc.FirstOrDefault(x => x.Value == ShipToDefault).Value;
                    }
                    else if (orderheader != null && !string.IsNullOrWhiteSpace(orderheader.ShipTo))
                    {
                        SHIPTO = ShipToDc.FirstOrDefault(x => x.Key == orderheader.ShipTo).Value;
                    }
                    if (orderheader != null && !string.IsNullOrWhiteSpace(orderheader.ShipTo))
                    {
                        // WOStore always follows the header's ship-to, whatever the user's
                        // default.
                        WOStore = ShipToDc.FirstOrDefault(x => x.Key == orderheader.ShipTo).Value;
                    }


                }
                // A stored asset record takes precedence; from the header only the machine number
                // is used as ASSETID.
                AssetDetailsTable assetdetails = App.Database.GetAssetDetails();
                if (assetdetails != null)
                {
                    Make = assetdetails.Make;
                    ASSETID = assetdetails.AssetID;
                    MODEL = assetdetails.Model;
                    SERIALNO = assetdetails.SerialNo;
                }
                else if (orderheader != null)
                {

                    if (!string.IsNullOrWhiteSpace(orderheader.MachineNo))
                    {
                        ASSETID = orderheader.MachineNo;
                    }
                }
                BU = App.Database.GetCurrentUserDetails().BusinessUnit;
                // Asset editing is enabled only when an asset ID is already known.
                IsAssetEdit = !string.IsNullOrWhiteSpace(ASSETID);
                var strresponse = await APIHelper.CallAPIAsync(constants.moduleNames.Mobile, constants.methodNames.SupplierOrderEntry_PageLoad, new ParameterBag<string, string, string>(ASSETID, orderheader?.ShipTo, BU), APIType.GARDETRAMobile);
                if (!string.IsNullOrWhiteSpace(strresponse))
                {
                    // Any reply containing the text "Error" anywhere is treated as a failure.
                    if (!strresponse.Contains("Error"))
                    {
                        // The reply is a JSON string that holds another JSON string: the first
                        // call unwraps it and the second parses the DataSet. An empty inner string
                        // gives an empty DataSet and skips the table handling.
                        var str = (string)JsonConvert.DeserializeObject(strresponse);

                        ds = string.IsNullOrWhiteSpace(str) ? new DataSet() : JsonConvert.DeserializeObject<DataSet>(str);
                        App.Database.GetPickupVendors();
                        if (!string.IsNullOrWhiteSpace(str))
                        {

                            if (ds.Tables["SupplierOrderEntrytable"].Rows.Count > 0)
                            {
                                // Server asset data fills make, model, serial and asset name only
                                // when there is no stored asset record. Assetname is set only
                                // here.
                                if (assetdetails == null)
                                {
                                    Make = ds.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG");
                                    MODEL = ds.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG_ITM");
                                    SERIALNO = ds.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_SERIALID");
                                    Assetname = ds.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("DESCR");
                                }
                            }
                            if (ds.Tables["Vendortable"].Rows.Count > 0)
                            {
                                dt = ds.Tables["Vendortable"];
                                // Distance stays empty until a vendor is chosen;
                                // DropDownListSelTapped fills it for that vendor's rows.
                                dt.Columns.Add("Distance", typeof(double));
                                foreach (DataRow pickupvendor in ds.Tables["Vendortable"].Rows)
                                {
                                    // Adds each vendor name once, in table order, because a vendor
                                    // has one row per address.
                                    if (VendorList.Where(x => x.ToString() == pickupvendor["NAME1"].ToString()).Count() == 0)
                                    {
                                        VendorList.Add(Convert.ToString(pickupvendor["NAME1"]));
                                    }

                                }


                            }
                            dt1 = ds.Tables["VendorSeqtable"];
                            AddressListHeight = 0;
                            AddressListVisible = false;
                            try
                            {
                                // Location permission is only checked here, never requested.
                                var locationstatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                                if (locationstatus == PermissionStatus.Granted)
                                {
                                    // Medium accuracy with a 10-second timeout.
                                    var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                                    cts = new CancellationTokenSource();
                                    location = await Geolocation.GetLocationAsync(request, cts.Token);
                                }
                                else
                                {
                                    // The progress bar is hidden before the alert so it does not
                                    // cover the dialog.
                                    await progressBar.HideProgressBar();
                                    location = null;
                                    var popup = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.LocationPermissionAlert, AppResources.Yes, AppResources.Cancel);

                                    if (popup)
                                    {
                                        DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                                    }
                                    else
                                    {
                                        DependencyService.Get<IMessage>().ShortAlert(AppResources.LocationAccessDenied);
                                    }
                                }
                            }
                            catch (FeatureNotSupportedException fnsEx)
                            {
                                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.FeatureNotSupported, AppResources.Ok);
                                location = null;
                                ExceptionHandling.writeExceptionData(fnsEx.ToString(), false);
                                await progressBar.HideProgressBar();
                                await Shell.Current.GoToAsync("//HomePageScreen");
                            }
                            catch (FeatureNotEnabledException fneEx)
                            {
                                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.PleaseTurnOn, AppResources.Ok);
                                location = null;
                                ExceptionHandling.writeExceptionData(fneEx.ToString(), false);
                                await progressBar.HideProgressBar();
                                await Shell.Current.GoToAsync("//HomePageScreen");
                            }
                            catch (PermissionException pEx)
                            {
                                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.LocationPermission, AppResources.Ok);
                                location = null;
                                ExceptionHandling.writeExceptionData(pEx.ToString(), false);
                                await progressBar.HideProgressBar();
                            }
                            catch (Exception locationEx)
                            {
                                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.Unable, AppResources.Ok);
                                location = null;
                                ExceptionHandling.writeExceptionData(locationEx.ToString(), false);
                                await progressBar.HideProgressBar();
                                await Shell.Current.GoToAsync("//HomePageScreen");
                            }
                        }

                        // user is the profile read earlier in this method.
                        BU = user.BusinessUnit;
                        userID = user.UserID;
                        if (orderheader != null)
                        {
                            WORKORDER = orderheader.WorkOrder;
                        }
                        // The Select text marks that no vendor is chosen yet; SubmitTapped refuses
                        // to submit while VENDORID still equals it.
                        VENDORID = AppResources.Select;

                        // These commands exist only after a successful page load. AddressListCmd
                        // shares DropDownListSelTapped with the dropdown list.
                        DropDownCmd = new Command(DropDownTapped);
                        DropDownListSelCmd = new Command<string>(DropDownListSelTapped);
                        CloseDropDownCmd = new Command(CloseDropDownTapped);
                        SubmitCmd = new Command(SubmitTapped);
                        CopyToClipboardTapped = new Command(OnCopyToClipboardTappedAsync);
                        PhoneNumberTapped = new Command(OnPhoneNoTapped);
                        AddressListCmd = new Command<string>(DropDownListSelTapped);
                        int rowcount = ds.Tables["Vendortable"].Rows.Count;
                        int strcount = dt.Rows.Count;
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.ExternalError);
                        await progressBar.HideProgressBar();
                        await Shell.Current.Navigation.PopAsync();
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ExternalError);
                    await progressBar.HideProgressBar();
                    await Shell.Current.Navigation.PopAsync();
                }
                // Also runs on the failure paths that already hid it, so hiding twice must be
                // harmless.
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
            }
            // Runs after the try/catch, so the ship-to list closes and IsPageLoad clears even
            // after an exception.
            ShipToListVisible = false;
            ShipToListHeight = 0;
            IsPageLoad = false;
        }
        /// <summary>
        /// Looks up each vendor row with the Google Places find-place-from-text service, using
        /// address, city and state. It reads the first candidate's latitude and longitude and
        /// stores the results through StoreVendorAddresses. Rows with ZERO_RESULTS or any error are
        /// skipped, so the stored list can be shorter than the table.
        /// </summary>
        public async void StoreVendorCoordinates()
        {
            await progressBar.ShowProgressBar();

            VendorAddressTable vendor;
            List<VendorAddressTable> vendorAddress = new List<VendorAddressTable>();


            string geocoderequest = "";
            string baseurl = "";

            string latitude = "";
            string longitude = "";
            foreach (DataRow pickupvendor in ds.Tables["Vendortable"].Rows)
            {
                int cnt = 0;
                try
                {
                    cnt++;
                    // Only spaces are encoded as %20; other characters go into the query
                    // unchanged.
                    baseurl = "https://maps.googleapis.com/maps/api/place/findplacefromtext/json?input=" + pickupvendor["ADDRESS1"].ToString().Replace(" ", "%20") + "%20" + pickupvendor["CITY"].ToString().Replace(" ", "%20") + "%20" + pickupvendor["STATE"].ToString().Replace(" ", "%20") + "&inputtype=textquery&fields=geometry&key=YOUR_GOOGLE_PLACES_API_KEY";
                    using (var webClient = new WebClient())
                    {
                        WebClient webclient = new WebClient();
                        var json = webclient.DownloadString(baseurl);
                        geocoderequest = Convert.ToString(json);
                        System.Console.WriteLine(json);
                    }

                    if (!geocoderequest.Contains("ZERO_RESULTS"))
                    {

                        JObject results = JObject.Parse(geocoderequest);
                        latitude = (string)results.SelectToken("candidates[0].geometry.location.lat");
                        longitude = (string)results.SelectToken("candidates[0].geometry.location.lng");

                        vendor = new VendorAddressTable
                        {

                            Address = pickupvendor["ADDRESS1"].ToString() + pickupvendor["CITY"].ToString() + pickupvendor["STATE"].ToString(),
                            Latitude = Convert.ToDouble(latitude, CultureInfo.InvariantCulture.NumberFormat),
                            Longitude = Convert.ToDouble(longitude, CultureInfo.InvariantCulture.NumberFormat),
                        };
                        vendorAddress.Add(vendor);
                    }
                }
                catch (Exception)
                {
                }
            }
            App.Database.StoreVendorAddresses(vendorAddress);
            await progressBar.HideProgressBar();
        }

        /// <summary>
        /// Submits only when a vendor is chosen, VendorAddr matches an entry of AddrList and SHIPTO
        /// matches a ShipToDc value; otherwise the first failing reason is shown. It fills a
        /// SupplierOrderEntryModel and checks the asset ID and the technician phone. Attachments
        /// are uploaded first, then the order is posted with the returned server paths. The request
        /// ID is shown and the app goes home.
        /// </summary>
        public async void SubmitTapped()
        {

            // Anchored at both ends, so every character of ASSETID must belong to the listed ASCII
            // letters, digits, punctuation and whitespace. An accented letter anywhere fails the
            // match.
            var reg = new Regex("^[A-Za-z0-9@~`!@#$%^&*()_=+\\\\';:\"\\/?>.<,-{}|\\s]*$");
            try
            {
                // Failed checks clear this flag instead of returning, so the remaining fields are
                // still filled; it is tested once, before the upload.
                bool ShouldExecute = true;

                if (VENDORID != AppResources.Select && AddrList.Where(x => x.Address == VendorAddr).Count() > 0 && ShipToDc.Where(z => z.Value == SHIPTO).Count() > 0)
                {
                    await progressBar.ShowProgressBar();
                    UserProfileTable userdetails = App.Database.GetCurrentUserDetails();
                    OrderDetailsTable Orderheader = App.Database.GetOrderHeader();
                    App.Database.GetPickupVendors();
                    // The vendor row is found by display name; with several rows for the vendor,
                    // the first is used for VENDOR_ID.
                    DataRow vendorid = ds.Tables["Vendortable"].AsEnumerable().Where(x => x.Field<string>("NAME1") == VENDORID).FirstOrDefault();


                    SupplierOrderEntryModel objsupplierOrderEntry = new SupplierOrderEntryModel();
                    objsupplierOrderEntry.BU = BU;
                    objsupplierOrderEntry.userID = userID;
                    objsupplierOrderEntry.Emp_Name = userdetails.LastName + "," + userdetails.FirstName;
                    objsupplierOrderEntry.WO_TYPE = Orderheader.WO_Type;
                    objsupplierOrderEntry.Suppliername = VENDORID;
                    // Matches the row whose "ADDRESS1, CITY, STATE" text equals VendorAddr
                    // exactly, the same format DropDownListSelTapped builds.
                    objsupplierOrderEntry.Address1 = ds.Tables["Vendortable"].AsEnumerable().Where(x => x.Field<string>("ADDRESS1") + ", " + x.Field<string>("CITY") + ", " + x.Field<string>("STATE") == VendorAddr).FirstOrDefault().Field<string>("ADDRESS1").ToString();
                    objsupplierOrderEntry.WORKORDER = WORKORDER;
                    objsupplierOrderEntry.ADDR_FIELD3 = ADDR_FIELD3;
                    if (!string.IsNullOrWhiteSpace(ASSETID))
                    {
                        var match = reg.Match(ASSETID);
                        if (match.Success)
                        {
                            objsupplierOrderEntry.ASSETID = ASSETID;
                        }
                        else
                        {
                            ShouldExecute = false;
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.InvalidAssetID);
                        }
                    }
                    else
                    {
                        objsupplierOrderEntry.ASSETID = "";
                    }
                    if (!string.IsNullOrWhiteSpace(Assetname))
                    {
                        objsupplierOrderEntry.Assetname = Assetname;
                    }
                    else
                    {
                        objsupplierOrderEntry.Assetname = "";
                    }
                    if (!string.IsNullOrWhiteSpace(Make))
                    {
                        objsupplierOrderEntry.Make = Make;
                    }
                    else
                    {
                        objsupplierOrderEntry.Make = "";
                    }
                    if (!string.IsNullOrWhiteSpace(MODEL))
                    {
                        objsupplierOrderEntry.MODEL = MODEL;
                    }
                    else
                    {
                        objsupplierOrderEntry.MODEL = "";
                    }
                    if (!string.IsNullOrWhiteSpace(SERIALNO))
                    {
                        objsupplierOrderEntry.SERIALNO = SERIALNO;
                    }
                    else
                    {
                        objsupplierOrderEntry.SERIALNO = "";
                    }
                    if (!string.IsNullOrWhiteSpace(objsupplierOrderEntry.ASSETID))
                    {
                        // Asset IDs longer than 45 characters are cut to their first 45.
                        objsupplierOrderEntry.ASSETID = objsupplierOrderEntry.ASSETID.Length > 45 ? objsupplierOrderEntry.ASSETID.Substring(0, 45) : objsupplierOrderEntry.ASSETID.Length == 0 ? " " : objsupplierOrderEntry.ASSETID;
                    }
                    objsupplierOrderEntry.URIFLAG = URIFLAG;
                    objsupplierOrderEntry.VENDORID = Convert.ToString(vendorid["VENDOR_ID"]);
                    // Display values are mapped back to their keys; a WOStore value missing from
                    // the dictionary gives a null key.
                    objsupplierOrderEntry.SHIPTO = ShipToDc.FirstOrDefault(x => x.Value == SHIPTO).Key;
                    objsupplierOrderEntry.WOStore = ShipToDc.FirstOrDefault(x => x.Value == WOStore).Key;
                    objsupplierOrderEntry.TechName = userdetails.FirstName + " " + userdetails.LastName;
                    try
                    {
                        // Removes dashes, parses the rest as a number and reformats it, so
                        // "555-123-4567" and "5551234567" both become "555-123-4567". A missing
                        // number or other characters such as spaces or parentheses throw, which
                        // stops the submit with a message.
                        objsupplierOrderEntry.TechPhNo = string.Format("{0:###-###-####}", Convert.ToInt64(App.Database.GetCurrentUserDetails().PhoneNo.Replace("-", "")));
                    }
                    catch (Exception)
                    {
                        ShouldExecute = false;

                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.PleaseCheck);
                    }
                    if (ShouldExecute)
                    {
                        objsupplierOrderEntry.TechEmailId = App.Database.GetCurrentUserDetails().EmailAddress;
                        if (Application.Current.Properties.ContainsKey("WONotes"))
                        {
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(Application.Current.Properties["WONotes"])))
                            {
                                // Work-order notes come from the app properties with single quotes
                                // removed.
                                objsupplierOrderEntry.WOCOMMENTS = Convert.ToString(Application.Current.Properties["WONotes"]).Replace("'", "");
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(USERCOMMENTS))
                        {
                            objsupplierOrderEntry.USERCOMMENTS = USERCOMMENTS;
                        }
                        else
                        {
                            objsupplierOrderEntry.USERCOMMENTS = "";
                        }
                        objsupplierOrderEntry.CustomerID = 11411777;

                        if (IsPickupChecked)
                            objsupplierOrderEntry.PICKUPFLAG = true;
                        else
                            objsupplierOrderEntry.PICKUPFLAG = false;

                        List<FileUploadRequest> uploadfileslog = new List<FileUploadRequest>();
                        #region FileUpload
                        List<UploadFiles> files = new List<UploadFiles>();
                        string uploadfileimage = "";
                        // FileNameList, not uploadFileList, decides what is uploaded, so only
                        // entries that passed the size check are sent.
                        foreach (FileNameListBO attachedimages in FileNameList)
                        {
                            uploadfileimage = uploadfileimage + "|" + attachedimages.FilePath;

                        }
                        if (!string.IsNullOrWhiteSpace(uploadfileimage))
                        {
                            // Drops the leading '|' added before the first path.
                            uploadfileimage = uploadfileimage.Substring(1);
                        }
                        string[] uploadfileimages = uploadfileimage?.Split('|');
                        if (uploadfileimages != null)
                        {
                            uploadfileimages.ForEach(x =>
                            {

                                string filename = x.Split('/').LastOrDefault();
                                // Empty pieces are skipped, so with no attachments the request
                                // still goes out with an empty file list.
                                if (!string.IsNullOrWhiteSpace(x))
                                {
                                    files.Add(new UploadFiles
                                    {
                                        FileName = filename.ToLower().EndsWith("heic") || filename.ToLower().EndsWith("heif") || filename.ToLower().EndsWith("webp") ? filename.Split('.')[0] + ".jpg" : filename,

                                        Files = SupplierOrderEntryViewModel.convertImageFileToBase64(x),
                                    });

                                }
                            });
                        }
                        uploadfileslog.Add(new FileUploadRequest
                        {
                            ItemID = "",
                            UploadedFilesList = files
                        });
                        #endregion
                        // All files go in one request with an empty ItemID; the reply uses the
                        // same double-encoded JSON as the page-load call.
                        List<FileUploadResponse> fileUploadResponse = JsonConvert.DeserializeObject<List<FileUploadResponse>>((string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(constants.moduleNames.Mobile, constants.methodNames.Mobile_FileUpload, uploadfileslog, APIType.GARDETRAMobile)));
                        string itemimagepath = "";
                        // Server paths are joined with a leading '|', so two files give "|p1|p2"
                        // and no files give an empty string.
                        fileUploadResponse.ForEach(x => itemimagepath = itemimagepath + "|" + x.FilePath);
                        objsupplierOrderEntry.FilePath = itemimagepath;
                        string data = JsonConvert.SerializeObject(objsupplierOrderEntry);
                        string strresponse = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(constants.moduleNames.Mobile, constants.methodNames.InsertSupplier_Entry, data, APIType.GARDETRAMobile));
                        DataTable myDataTable;

                        if (!string.IsNullOrWhiteSpace(strresponse))
                        {
                            // The first row's ReqID is shown. Any non-empty reply leads home, even
                            // one with no rows.
                            myDataTable = JsonConvert.DeserializeObject<DataTable>(strresponse);
                            if (!string.IsNullOrWhiteSpace(strresponse))
                            {
                                if (myDataTable.Rows.Count > 0)
                                {
                                    string reqid = myDataTable.Rows[0].Field<string>("ReqID");
                                    string vqid=myDataTable.Rows[0].Field<string>("quote");
                                    await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.RequestID + " " + reqid + " " + AppResources.IsSubmittedSuccess, AppResources.Ok);
                                }
                            }
                            await Shell.Current.GoToAsync($"//HomePageScreen");
                        }
                        else
                        {
                            // An empty reply keeps the user on the page with the form intact.
                            await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.UnableToInsert, AppResources.Ok);
                        }
                        await progressBar.HideProgressBar();
                    }
                }
                else
                {
                    // Reasons are checked in this order, so only the first failing one is
                    // reported.
                    if (VENDORID == AppResources.Select)
                    {
                        await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PlsSelectVndr, AppResources.Ok);
                    }
                    else if (AddrList.Where(x => x.Address == VendorAddr).Count() <= 0)
                    {
                        await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.Addressisnotvalid, AppResources.Ok);
                    }
                    else if (ShipToDc.Where(z => z.Value == SHIPTO).Count() <= 0)
                    {
                        await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.ValidShipAddress, AppResources.Ok);
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PleaseCheckAllFields, AppResources.Ok);
                    }
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        /// <summary>
        /// Chooses a path by extension. jpg, jpeg, png and pdf are read, compressed when large and
        /// base64-encoded here; any other extension goes to the platform's ConvertImgToJpg, which
        /// returns the base64 text. Size is measured in whole millions of bytes: 0–2 is sent as is,
        /// 3–10 and over 10 are compressed at different qualities. 5,400,000 bytes gives 5, so
        /// Android uses quality 60 and other platforms 40. Errors are logged and an empty string is
        /// returned.
        /// </summary>
        public static string convertImageFileToBase64(string filepath)
        {
            var base64 = string.Empty;
            try
            {
                // The extension is the text after the last '.', compared in lower case.
                if (filepath.Substring((filepath.LastIndexOf('.')) + 1).ToLower() != "jpg" && filepath.Substring((filepath.LastIndexOf('.')) + 1).ToLower() != "png" && filepath.Substring((filepath.LastIndexOf('.')) + 1).ToLower() != "jpeg" && filepath.Substring((filepath.LastIndexOf('.')) + 1).ToLower() != "pdf")
                {
                    byte[] bytes = File.ReadAllBytes(filepath);

                    base64 = DependencyService.Get<IConvertImage>().ConvertImgToJpg(bytes);
                }
                else
                {
                    byte[] bytes;
                    if(Device.RuntimePlatform == "Android")
                    {
                        // Android uses quality 80 above 10 and 60 for 3–10; under 3,000,000 bytes
                        // the file is left as it is.
                        bytes = File.ReadAllBytes(filepath).Length / 1000000 <= 2 ? File.ReadAllBytes(filepath) : File.ReadAllBytes(filepath).Length / 1000000 > 10 ? DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 80) : DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 60);
                    }
                    else
                    {
                        // Other platforms use quality 30 above 10 and 40 for 3–10.
                        bytes = File.ReadAllBytes(filepath).Length / 1000000 <= 2 ? File.ReadAllBytes(filepath) : File.ReadAllBytes(filepath).Length / 1000000 > 10 ? DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 30) : DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 40);
                    }
                    base64 = Convert.ToBase64String(bytes);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return base64;
        }
        public async void OnFavPageTapped()
        {
            try
            {
                // The helper flips the favorite state for this page and returns the new value, and
                // the heart icon follows it.
                IsFavPage = await new FavoritesHelper().HandleFavPageChange(IsFavPage, "Supplier Call-In", "Supplier Call-In", "SupplierOrderEntryScreen", "/suppliercallin", App.Database.GetCurrentUserDetails());
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Closes both the general dropdown and the vendor address dropdown.
        /// </summary>
        private void CloseDropDownTapped(object obj)
        {
            try
            {
                DDownVisible = false;
                AddrDDVisibility = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// For SiteBU it sets the vendor, measures each of the vendor's rows from the device in
        /// miles and rebuilds AddrList nearest first. Rows without ADDR_FIELD3 are added disabled,
        /// and the first enabled address is selected. For VendorAddress it looks up phone and
        /// ADDR_FIELD3 by the address's first part; for ShipToList it sets SHIPTO. Every branch
        /// then closes all lists.
        /// </summary>
        private async void DropDownListSelTapped(string obj)
        {
            try
            {
                await progressBar.ShowProgressBar();
                switch (SelectedDropDown)
                {
                    case "SiteBU":
                        AddressList.Clear();
                        AddrList.Clear();
                        VENDORID = obj;
                        // One vendor name, compared in upper case, turns on URIFLAG and clears the
                        // pickup choice; every other vendor turns URIFLAG off.
                        if (VENDORID.ToUpper() == "UNITED REFRIGERATION INC.")
                        {
                            URIFLAG = true;
                            IsPickupChecked = false;
                        }
                        else
                        {
                            URIFLAG = false;
                        }
                        List<VendorAddressTable> vendorAddress = new List<VendorAddressTable>();
                        var Vendor_Address = App.Database.GetVendorAddresses();
                        foreach (DataRow x in dt.AsEnumerable().Where(x => x.Field<string>("NAME1") == obj))
                        {
                            try
                            {
                                if (!Convert.IsDBNull(x["LATITUDE"]) && !Convert.IsDBNull(x["LONGITUDE"]))
                                {
                                    // Rows missing coordinates, or any failure such as a null
                                    // location, get a distance of 0 and so sort to the top of the
                                    // list.
                                    double d = Location.CalculateDistance(Convert.ToDouble(x["LATITUDE"], CultureInfo.InvariantCulture.NumberFormat), Convert.ToDouble(x["LONGITUDE"], CultureInfo.InvariantCulture.NumberFormat), location.Latitude, location.Longitude, DistanceUnits.Miles);
                                    int i = dt.Rows.IndexOf(x);
                                    dt.Rows[i]["Distance"] = d;
                                }
                                else
                                {
                                    int i = dt.Rows.IndexOf(x);
                                    dt.Rows[i]["Distance"] = 0;
                                }
                            }
                            catch (Exception)
                            {
                                int i = dt.Rows.IndexOf(x);
                                dt.Rows[i]["Distance"] = 0;
                            }
                        }

                        // The vendor's rows are copied, ordered by Distance ascending and copied
                        // again. OrderBy is stable, so rows with equal distance keep their table
                        // order.
                        foreach (DataRow x in dt.AsEnumerable().Where(x => x.Field<string>("NAME1") == obj).CopyToDataTable().AsEnumerable().OrderBy(x => x.Field<double>("Distance")).CopyToDataTable().Rows)
                        {
                            if (!string.IsNullOrWhiteSpace(x["ADDR_FIELD3"].ToString()))
                            {
                                AddrList.Add(new AddrListBO { Address = x["ADDRESS1"]?.ToString() + ", " + x["CITY"]?.ToString() + ", " + x["STATE"]?.ToString(), PhoneNumber = x["PHONE"].ToString(), Addr3 = x["ADDR_FIELD3"].ToString(), IsEnabled = true });
                            }

                            else
                            {
                                AddrList.Add(new AddrListBO { Address = x["ADDRESS1"]?.ToString() + ", " + x["CITY"]?.ToString() + ", " + x["STATE"]?.ToString(), PhoneNumber = x["PHONE"].ToString(), Addr3 = x["ADDR_FIELD3"].ToString(), IsEnabled = false });
                            }

                        }


                        var vendorid = Convert.ToString(dt.AsEnumerable().Where(x => x.Field<string>("NAME1") == obj).FirstOrDefault().Field<string>("VENDOR_ID"));
                        if (dt.Rows.Count > 0)
                        {
                            if (dt1.AsEnumerable().Where(x => x.Field<string>("VENDOR_ID") == vendorid).Count() > 0)
                            {
                                dt1.AsEnumerable().Where(x => x.Field<string>("VENDOR_ID") == vendorid).FirstOrDefault().Field<double>("ADDR_SEQ_NUM_ORDR").ToString();
                            }
                        }

                        // Defaults come from the vendor's first table row and are replaced below
                        // by the first enabled address. With no enabled address all three are
                        // blanked, which makes SubmitTapped report an invalid address.
                        VendorAddr = dt.AsEnumerable().Where(x => x.Field<string>("NAME1") == obj).FirstOrDefault().Field<string>("ADDRESS1") + ", " + dt.AsEnumerable().Where(x => x.Field<string>("NAME1") == obj).FirstOrDefault().Field<string>("CITY") + ", " + dt.AsEnumerable().Where(x => x.Field<string>("NAME1") == obj).FirstOrDefault().Field<string>("STATE");
                        VendorPhone = dt.AsEnumerable().Where(x => x.Field<string>("NAME1") == obj).FirstOrDefault().Field<string>("PHONE");
                        ADDR_FIELD3 = dt.AsEnumerable().Where(x => x.Field<string>("NAME1") == obj).FirstOrDefault().Field<string>("ADDR_FIELD3");
                        AddrListBO AddrItem = AddrList.FirstOrDefault(it => it.IsEnabled);
                        if (AddrItem != null)
                        {
                            VendorAddr = AddrItem.Address;
                            VendorPhone = AddrItem.PhoneNumber;
                            ADDR_FIELD3 = AddrItem.Addr3;
                        }
                        else
                        {
                            VendorPhone = ADDR_FIELD3 = VendorAddr = "";
                        }
                        break;
                    case "VendorAddress":
                        VendorAddr = obj.ToString();
                        // Matches ADDRESS1 with the text before the first comma, so the lookup
                        // needs an ADDRESS1 that contains no comma itself.
                        VendorPhone = dt.AsEnumerable().Where(x => x.Field<string>("ADDRESS1") == obj.Split(',')[0]).FirstOrDefault().Field<string>("PHONE");
                        ADDR_FIELD3 = dt.AsEnumerable().Where(x => x.Field<string>("ADDRESS1") == obj.Split(',')[0]).FirstOrDefault().Field<string>("ADDR_FIELD3");
                        break;
                    case "ShipToList":

                        SHIPTO = obj;
                        break;
                }

                DDownVisible = false;
                AddressListVisible = false;
                AddressListHeight = 0;
                ShipToListVisible = false;
                ShipToListHeight = 0;
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Disabled entries (rows without ADDR_FIELD3) are refused with a message. An enabled entry
        /// sets address, phone and ADDR_FIELD3 and closes the lists.
        /// </summary>
        private void AddrDDTapped(AddrListBO obj)
        {
            try
            {
                if (!obj.IsEnabled)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.CannotselectthisaddressPleaseselectanother);
                }
                else
                {
                    VendorAddr = obj.Address;
                    VendorPhone = obj.PhoneNumber;
                    ADDR_FIELD3 = obj.Addr3;
                    AddrDDVisibility = false;
                    AddressListVisible = false;
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// SiteBU shows the vendor names and ShipToList the ship-to display values in dictionary
        /// order. VendorAddress opens the dedicated address list and hides the general one. Any
        /// other parameter leaves DDList as it was but still shows it.
        /// </summary>
        private void DropDownTapped(object obj)
        {
            try
            {
                SelectedDropDown = obj.ToString();
                DDownVisible = true;
                switch (SelectedDropDown)
                {
                    case "SiteBU":
                        DDList = VendorList;
                        break;
                    case "VendorAddress":
                        AddrDDVisibility = true;
                        DDownVisible = false;
                        break;

                    case "ShipToList":
                        DDList = new ObservableCollection<string>(ShipToDc.Values.ToList());
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public async void OnCopyToClipboardTappedAsync()
        {
            try
            {
                // Copies the currently selected vendor phone, even if it is empty.
                await Xamarin.Essentials.Clipboard.SetTextAsync(VendorPhone);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.PhoneNoCopied);
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async void OnPhoneNoTapped()
        {
            try
            {
                // Dials the selected vendor phone; any failure other than an unsupported feature
                // is reported as an invalid number.
                PhoneDialer.Open(VendorPhone);
            }
            catch (FeatureNotSupportedException)
            {
                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.FeatureNotSupported, AppResources.Ok);
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.InvalidPhoneNo);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Resets the pickup preference and deletes the user's cart on the server, then locally,
        /// along with the Trade and Category dictionaries. It blanks the work-order fields and
        /// hides the history button. A failure in any step skips the rest. The work-order popup
        /// reappears only while WO_Popup_Shown is still "false".
        /// </summary>
        public async void ClearWorkOrderTapped()
        {
            try
            {
                Preferences.Set("IspickupSupplier", PreferenceState.NotSelected.ToString());
                await ShoppingCartPageLoadUtility.DeleteUserCart(progressBar);
                App.Database.ClearShoppingCart(true);
                App.Database.RemoveUserDictionary("Trade");
                App.Database.RemoveUserDictionary("Category");
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Workordercleared);
                WORKORDER = "";
                WOStore = "";
                userID = "";
                SHIPTO = "";
                ShowHistoryBTnVisible = false;
                await AskForWorkOrder();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
