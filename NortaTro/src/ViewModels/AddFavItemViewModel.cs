/*
 * Backs a screen that saves a catalog or non-catalog item as a favorite under a category,
 * subcategory and description the user supplies, optionally with a newly picked image. Either
 * constructor copies the item's fields from a catalog-detail or search-result object and binds
 * every ICommand to a method below. It also loads the stored favorite categories from App.Database
 * into a cached list, and the suggestion and drop-down lists are rebuilt from that list. Typing,
 * unfocusing and picking in the category fields filter those lists and reload the subcategories of
 * the chosen category; the drop-down records which field it serves under "DropDownFlag" in
 * Application.Current.Properties for DropDownListTapped to read back. OnSaveTapped checks both
 * names, may route through Uploadtapped first, and sends a catalog or non-catalog insert through
 * APIHelper; when the reply contains "sucessfully" it writes the favorite to the local database,
 * pops the page and raises SaveEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Input;
using GARDETRA.Jalvavia.API.constants;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;

using System.Data;

using Newtonsoft.Json;
using Xamarin.Forms.Internals;


using static System.Net.Mime.MediaTypeNames;
using System.Collections.ObjectModel;

using Exception = System.Exception;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// State shared by all handlers lives in the properties below; each setter goes through
    /// SetProperty so bound views refresh, and the list properties are replaced with new
    /// collections rather than edited in place.
    /// </summary>
    class AddFavItemViewModel : BaseViewModel
    {
        #region Private Fields
        /// <summary>
        /// Item key sent in both insert requests and stored in the local row; for a non-catalog
        /// item OnSaveTapped replaces it with the ItemID the server returns before writing the row.
        /// </summary>
        string _itemID;
        /// <summary>
        /// Unfiltered favorite category names from App.Database. Categorysearchtextchange and
        /// Dropdowntapped remove blank entries from this list in place and build the displayed
        /// collections from it, so the filtered collections never feed back into it.
        /// </summary>
        public List<string> TempFavCategoryList { get; set; }
        /// <summary>
        /// Raised by OnSaveTapped after the page has been popped, with "Save" on success and
        /// "Error" on a failed reply or a thrown exception.
        /// </summary>
        public EventHandler<string> SaveEvent;

        /// <summary>
        /// Screen whose scrollView, _CatFrame and _SubCatFrame OnSaveTapped scrolls to when a
        /// required name is missing.
        /// </summary>
        public PopupScreens.AddFavItemScreen AddFavScreen { get; set; }
        /// <summary>
        /// Subcategories of the current YourCategory, reloaded from App.Database whenever the
        /// category is settled; the subcategory filter and drop-down both work from this list.
        /// </summary>
        public List<string> TempFavSubCategoryList { get; set; }
        /// <summary>
        /// Local path of the picked image. Uploadtapped resets it to null before asking and sets it
        /// from the helper's result, and Undotapped sets it to an empty string; undo is turned on
        /// only when it is non-null after an upload.
        /// </summary>
        public string FilePath = "";
        ImageSource _image;
        /// <summary>
        /// Encoded image data from the upload helper; an empty value means no new image, which
        /// OnSaveTapped uses to decide whether to offer adding one.
        /// </summary>
        string _imagebytecode;
        /// <summary>
        /// Single progress view shown during a save and hidden on each outcome path of
        /// OnSaveTapped.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();
        #endregion

        /// <summary>
        /// Picker filter that allows the iOS "public.image" type and the listed JPEG, PNG, HEIF and
        /// HEIC MIME types on Android.
        /// </summary>
        readonly FilePickerFileType CustomFileType =
           new FilePickerFileType(
               new Dictionary<DevicePlatform, IEnumerable<string>>
               {
                   { DevicePlatform.iOS, new[] { "public.image" } },
                   { DevicePlatform.Android,new [] {  "image/jpeg", "image/png","image/heif" ,"image/heic" } },
               });

        #region Public Fields

        public string ImageByteCode
        {
            get
            {
                return _imagebytecode;
            }
            set
            {
                SetProperty(ref _imagebytecode, value);
            }
        }

        /// <summary>
        /// Visibility of the shared drop-down list; Dropdowntapped opens it, and the close and pick
        /// handlers hide it.
        /// </summary>
        private bool _ddownvisible = false;

        public bool DDownVisible
        {
            get { return _ddownvisible; }
            set { SetProperty(ref _ddownvisible, value); }
        }

        /// <summary>
        /// Height for the suggestion list, computed by both search handlers at 27 per row, with at
        /// least three rows when any match and at most 300.
        /// </summary>
        private int _heighttosuglist;
        public int Heighttosuglist
        {
            get { return _heighttosuglist; }
            set { SetProperty(ref _heighttosuglist, value); }
        }

        /// <summary>
        /// Bound to the drop-down's selection. A non-null value is forwarded to DropDownListCmd,
        /// then the field is cleared and a change notification raised, so the bound selection
        /// resets and the same entry can be picked again; the null that comes back from that reset
        /// returns early without re-running the command.
        /// </summary>
        private string _ddtap;
        public string DDTap
        {
            get { return _ddtap; }
            set
            {
                _ddtap = value;

                if (_ddtap == null)
                {
                    return;
                }

                DropDownListCmd.Execute(_ddtap);

                _ddtap = null;
                OnPropertyChanged();
            }
        }

        private string _imagebinder;

        public string ImageBinder
        {
            get
            {
                return _imagebinder;
            }
            set
            {
                SetProperty(ref _imagebinder, value);
            }
        }

        private string _supplier;
        public string Supplier
        {
            get
            {
                return _supplier;
            }
            set
            {
                SetProperty(ref _supplier, value);
            }
        }
        /// <summary>
        /// Shown after an upload that produced a file path and hidden again by Undotapped.
        /// </summary>
        private bool _isundovisible = false;
        public bool IsUndovisible
        {
            get { return _isundovisible; }
            set { SetProperty(ref _isundovisible, value); }
        }
        /// <summary>
        /// Displayed image; it starts as ImgUrl, becomes the uploaded image, and Undotapped
        /// restores ImgUrl.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return _image;
            }
            set
            {
                SetProperty(ref _image, value);
            }
        }

        public string ItemID
        {
            get
            {
                return _itemID;
            }
            set
            {
                SetProperty(ref _itemID, value);
            }
        }

        /// <summary>
        /// Category, SubCategory, Description, Manufacturer, MFGPartNumber, UOM and ImgUrl are
        /// copied from the source item; the three Your* values are typed or picked by the user and
        /// are cleaned of apostrophes before they are sent.
        /// </summary>
        string _category, _subcategory, _yourCategory, _yourSubCategory, _description, _yourDescription, _manufacturer, _mfgPartNumber, _uom, _imageurl;

        public string Category
        {
            get
            {
                return _category;
            }
            set
            {
                SetProperty(ref _category, value);
            }
        }

        public string SubCategory
        {
            get
            {
                return _subcategory;
            }
            set
            {
                SetProperty(ref _subcategory, value);
            }
        }

        public string YourCategory
        {
            get
            {
                return _yourCategory;
            }
            set
            {
                SetProperty(ref _yourCategory, value);
            }
        }

        public string YourSubCategory
        {
            get
            {
                return _yourSubCategory;
            }
            set
            {
                SetProperty(ref _yourSubCategory, value);
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, value);
            }
        }

        public string YourDescription
        {
            get
            {
                return _yourDescription;
            }
            set
            {
                SetProperty(ref _yourDescription, value);
            }
        }

        public string Manufacturer
        {
            get
            {
                return _manufacturer;
            }
            set
            {
                SetProperty(ref _manufacturer, value);
            }
        }

        public string MFGPartNumber
        {
            get
            {
                return _mfgPartNumber;
            }
            set
            {
                SetProperty(ref _mfgPartNumber, value);
            }
        }

        public string UOM
        {
            get
            {
                return _uom;
            }
            set
            {
                SetProperty(ref _uom, value);
            }
        }

        public string ImgUrl
        {
            get
            {
                return _imageurl;
            }

            set
            {
                SetProperty(ref _imageurl, value);
            }
        }

        /// <summary>
        /// True once the category text is non-blank or picked from a list, false when it is cleared
        /// or edited.
        /// </summary>
        bool _YourCategoryExists;

        public bool YourCategoryExists
        {
            get
            {
                return _YourCategoryExists;
            }
            set
            {
                SetProperty(ref _YourCategoryExists, value);
            }
        }

        /// <summary>
        /// Toggled by the category search, unfocus and pick handlers; hidden whenever the filter
        /// finds no match or the text is blank.
        /// </summary>
        bool _showcategorysuggestion;

        public bool ShowCategorySuggestion
        {
            get
            {
                return _showcategorysuggestion;
            }
            set
            {
                SetProperty(ref _showcategorysuggestion, value);
            }
        }

        bool _showsubcategorysuggestion;

        public bool ShowSubCategorySuggestion
        {
            get
            {
                return _showsubcategorysuggestion;
            }
            set
            {
                SetProperty(ref _showsubcategorysuggestion, value);
            }
        }

        /// <summary>
        /// Commands are assigned in both constructors; the pick commands are Command&lt;string&gt;
        /// and receive the tapped entry, and DropDownCmd receives the name of the field that opened
        /// the list.
        /// </summary>
        public ICommand SaveTapped { get; set; }

        public ICommand UploadTapped { get; set; }

        public ICommand UndoTapped { get; set; }

        public ICommand CategoryEntryUnFoucused { get; set; }

        public ICommand SubCategoryEntryUnFoucused { get; set; }

        public ICommand CategorySearchTextChange { get; set; }

        public ICommand SubCategorySearchTextChange { get; set; }

        public ICommand CategoryListTapped { get; set; }

        public ICommand SubCategoryListTapped { get; set; }

        public ICommand CloseDDownListCmd { get; set; }

        public ICommand DropDownCmd { get; set; }

        public ICommand DropDownListCmd { get; set; }

        /// <summary>
        /// Filtered category suggestions bound to the view, rebuilt as a new collection on every
        /// filter pass.
        /// </summary>
        ObservableCollection<string> _Favcategorylist;
        public ObservableCollection<string> FavCateGoryList
        {
            get
            {
                return _Favcategorylist;
            }

            set
            {
                SetProperty(ref _Favcategorylist, value);
            }
        }
        ObservableCollection<string> _Favsubcategorylist;
        public ObservableCollection<string> FavSubCateGoryList
        {
            get
            {
                return _Favsubcategorylist;
            }

            set
            {
                SetProperty(ref _Favsubcategorylist, value);
            }
        }

        /// <summary>
        /// Items of the single drop-down list, filled with either categories or subcategories
        /// depending on which field opened it.
        /// </summary>
        private ObservableCollection<string> _Ddownlist;

        public ObservableCollection<string> DDownList
        {
            get
            {
                return _Ddownlist;
            }

            set
            {
                SetProperty(ref _Ddownlist, value);
            }
        }
        /// <summary>
        /// Current user record, read from App.Database at save time; its user, business unit and
        /// session values fill the insert request.
        /// </summary>
        public UserProfileTable UserObj;

        /// <summary>
        /// Name sent with uploaded image data; empty until an upload and reset to empty by
        /// Undotapped.
        /// </summary>
        string _filename;

        public string FileName
        {
            get
            {
                return _filename;
            }
            set
            {
                SetProperty(ref _filename, value);
            }
        }


        /// <summary>
        /// Copied from the source item and stored only in the local favorite row, never sent in a
        /// request.
        /// </summary>
        double _baseprice;

        public double BasePrice
        {
            get
            {
                return _baseprice;
            }
            set
            {
                SetProperty(ref _baseprice, value);
            }
        }

        /// <summary>
        /// Supplier, supplier part and SAP values copied from the source item; all three go into
        /// the insert requests and the local row.
        /// </summary>
        public string SupplierPartNum;

        public string SupplierID;

        public string SAP_ArticleNumber;
        #endregion

        #region Public Properties  

        /// <summary>
        /// Chooses which insert request OnSaveTapped builds; a value that is neither CatalogItem
        /// nor NonCatItem builds neither request.
        /// </summary>
        public LineItemType CatOrNonCat;

        /// <summary>
        /// Kit component list with "," changed to "~" and ";" to "|"; a non-blank value marks the
        /// saved row as a kit item.
        /// </summary>
        public string Kit_Components { get; set; }
        /// <summary>
        /// True only for a positive numeric core charge; sent in the catalog request and stored in
        /// the local row.
        /// </summary>
        public bool ISCoreCharge { get; set; }
        #endregion



        #region Constructor
        /// <summary>
        /// Constructor which initializes the view model from the catalog item details
        /// </summary>
        /// <param name="CatItemDetObj"></param>
        public AddFavItemViewModel(CatItemDetailsBO CatItemDetObj, AddFavItemScreen addFavItemScreen)
        {
            // The lists exist before any handler can run; TempFavCategoryList is replaced by the
            // database list near the end of the constructor.
            TempFavCategoryList = new List<string>();
            TempFavSubCategoryList = new List<string>();
            DDownVisible = false;
            Heighttosuglist = 0;
            // ItemID_Without_Prefix becomes the key, and the UNSPSC value fills Category, which
            // the catalog request sends as GARDETRA_Catagory.
            ItemID = CatItemDetObj.ItemID_Without_Prefix;
            Description = CatItemDetObj.ExtDescription;
            Category = CatItemDetObj.UNSPSC;
            ShowCategorySuggestion = false;
            ShowSubCategorySuggestion = false;
            Manufacturer = CatItemDetObj.Manufacturer;
            MFGPartNumber = CatItemDetObj.MFGPartNumber;
            UOM = CatItemDetObj.UOM;
            ImgUrl = CatItemDetObj.ItemImage;
            // ImgUrl is kept apart from Image so Undotapped can put the item's own image back.
            Image = ImgUrl;
            AddFavScreen = addFavItemScreen;
            BasePrice = CatItemDetObj.BasePrice;
            FileName = "";
            SupplierID = CatItemDetObj.SupplierID;
            SupplierPartNum = CatItemDetObj.SupplierPartNumber;
            SAP_ArticleNumber = CatItemDetObj.SAP_Article_Number;
            Supplier = CatItemDetObj.SupplierName;
            CatOrNonCat = CatItemDetObj.LineItemType;
            // Example: "A,B;C" becomes "A~B|C".
            Kit_Components = CatItemDetObj.kit_components.Replace(",", "~").Replace(";", "|");
            UploadTapped = new Command(async () =>
            {
                await Uploadtapped();
            });
            SaveTapped = new Command(OnSaveTapped);
            UndoTapped = new Command(Undotapped);
            CategoryEntryUnFoucused = new Command(Categoryentryunfoucused);
            SubCategoryEntryUnFoucused = new Command(SubCategoryentryunfoucused);
            CategoryListTapped = new Command<string>(Categorylisttapped);
            SubCategoryListTapped = new Command<string>(SubCategorylisttapped);
            CategorySearchTextChange = new Command(Categorysearchtextchange);
            SubCategorySearchTextChange = new Command(SubCategorysearchtextchange);
            CloseDDownListCmd = new Command(CloseDDownListTapped);
            DropDownCmd = new Command<string>(Dropdowntapped);
            DropDownListCmd = new Command<string>(DropDownListTapped);
            IsUndovisible = false;
            // The two observable collections are separate copies of the database list, so
            // filtering the suggestions leaves the drop-down list untouched.
            TempFavCategoryList = App.Database.GetFavoriteItemCategory();
            FavCateGoryList = new ObservableCollection<string>(TempFavCategoryList);
            DDownList = new ObservableCollection<string>(TempFavCategoryList);
            ImageByteCode = "";

            // True only when CoreCharges is non-blank, is not the two-character text \n, parses as
            // a double and is above zero: "12.5" gives true, while "0" or "abc" give false.
            ISCoreCharge =
              !String.IsNullOrWhiteSpace(CatItemDetObj.CoreCharges) && CatItemDetObj.CoreCharges.ToString().ToLower() != "\\n" &&
              double.TryParse(CatItemDetObj.CoreCharges, out double coreCharge) && coreCharge > 0
            ;
        }

        /// <summary>
        /// Builds the same state from a search-result row, with ItemId and CatalogDesc as key and
        /// description.
        /// </summary>
        public AddFavItemViewModel(SearchListBO SearchListObj, AddFavItemScreen addFavItemScreen)
        {
            Heighttosuglist = 0;
            TempFavCategoryList = new List<string>();
            TempFavSubCategoryList = new List<string>();
            DDownVisible = false;
            ItemID = SearchListObj.ItemId;
            Description = SearchListObj.CatalogDesc;
            AddFavScreen = addFavItemScreen;
            Category = SearchListObj.UNSPSC;
            Manufacturer = SearchListObj.Manufacturer;
            MFGPartNumber = SearchListObj.MFGPartNumber;
            UOM = SearchListObj.UOM;
            ImgUrl = SearchListObj.ImgUrl;
            Image = ImgUrl;
            // Same re-delimiting as the other constructor: "," becomes "~" and ";" becomes "|". A
            // search or supplier row carries none (null): no kit components.
            Kit_Components = (SearchListObj.kit_components ?? "").Replace(",", "~").Replace(";", "|");
            BasePrice = SearchListObj.BasePrice;
            FileName = "";
            ShowCategorySuggestion = false;
            ShowSubCategorySuggestion = false;
            // Storeroom items are saved through the non-catalog request, all others through the
            // catalog request.
            CatOrNonCat = SearchListObj.IsStoreRoomItem ? LineItemType.NonCatItem : LineItemType.CatalogItem;
            SupplierID = SearchListObj.SupplierId;
            Supplier = SearchListObj.Supplier;
            SupplierPartNum = SearchListObj.SupplierPartNumber;
            SAP_ArticleNumber = SearchListObj.SAP_Article_Number;
            SaveTapped = new Command(OnSaveTapped);
            UploadTapped = new Command(async () =>
            {
                await Uploadtapped();
            });
            UndoTapped = new Command(Undotapped);
            SubCategoryEntryUnFoucused = new Command(SubCategoryentryunfoucused);
            CategoryEntryUnFoucused = new Command(Categoryentryunfoucused);
            CategorySearchTextChange = new Command(Categorysearchtextchange);
            SubCategorySearchTextChange = new Command(SubCategorysearchtextchange);
            DropDownCmd = new Command<string>(Dropdowntapped);
            CloseDDownListCmd = new Command(CloseDDownListTapped);
            CategoryListTapped = new Command<string>(Categorylisttapped);
            SubCategoryListTapped = new Command<string>(SubCategorylisttapped);
            DropDownListCmd = new Command<string>(DropDownListTapped);
            IsUndovisible = false;
            TempFavCategoryList = App.Database.GetFavoriteItemCategory();
            FavCateGoryList = new ObservableCollection<string>(TempFavCategoryList);
            DDownList = new ObservableCollection<string>(TempFavCategoryList);

            ISCoreCharge = !String.IsNullOrWhiteSpace(SearchListObj.Core_Charge) && SearchListObj.Core_Charge.ToString().ToLower()!="\\n" &&
              Convert.ToDouble(SearchListObj.Core_Charge) > 0;

            ImageByteCode = "";
        }
        #endregion

        #region Commands
        /// <summary>
        /// Asks for camera, photos or storage, hands the choice to ImageUploadHelper.ImageAction,
        /// and takes its image, data and path only when an image came back. Exceptions are logged;
        /// FilePath then stays null because it was reset first.
        /// </summary>
        public async Task Uploadtapped()
        {
            ImageUploadHelper imageUploadHelper = new ImageUploadHelper();
            try
            {
                // Reset first so a cancelled or empty pick leaves FilePath null and does not turn
                // undo on.
                FilePath = null;
                string ImageActionType = await Shell.Current.DisplayActionSheet(AppResources.PleaseSelectTxt + ":", AppResources.Cancel, null, AppResources.CapturefromCamera, AppResources.PickFromPhotos, AppResources.PickFromStorage);
                ImageUploaddetailsBO imageuploadlist = await imageUploadHelper.ImageAction(ImageActionType);
                if (imageuploadlist != null && imageuploadlist.Image != null)
                {
                    Image = imageuploadlist.Image;
                    ImageByteCode = imageuploadlist.ImageByteCode;
                    FilePath = imageuploadlist.FilePath;
                    // Keeps .jpg, .jpeg and .png names as they are, matched case-insensitively;
                    // any other name keeps the part before its first dot plus ".jpg". Example:
                    // "photo.PNG" stays as is, while "IMG_1.heic" and "my.pic.heic" become
                    // "IMG_1.jpg" and "my.jpg".
                    FileName = System.IO.Path.GetFileName(FilePath).ToLower().EndsWith(".jpg") || System.IO.Path.GetFileName(FilePath).ToLower().EndsWith(".jpeg") || System.IO.Path.GetFileName(FilePath).ToLower().EndsWith(".png") ? System.IO.Path.GetFileName(FilePath) : System.IO.Path.GetFileName(FilePath).Split('.')[0] + ".jpg";
                }
                if (FilePath != null)
                {
                    IsUndovisible = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Drops the picked image: shows the item's own image again and clears data, name and path,
        /// so a later save sends empty image data.
        /// </summary>
        public void Undotapped()
        {
            try
            {
                Image = ImgUrl;
                IsUndovisible = false;
                ImageByteCode = "";
                FileName = "";
                FilePath = "";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        /// <summary>
        /// Runs on each edit of the category text: it filters suggestions from the cached list and,
        /// for non-blank text, loads that category's subcategories.
        /// </summary>
        public void Categorysearchtextchange()
        {
            try
            {
                // Any edit to the category discards the chosen subcategory, since it belonged to
                // the previous category.
                YourSubCategory = string.Empty;
                YourCategoryExists = false;
                ShowCategorySuggestion = true;
                // Removes blank names from the cached list itself, not from a copy.
                TempFavCategoryList.RemoveAll(x => x.Equals(string.Empty));
                // Case-insensitive substring match with duplicates dropped; typing "pu" keeps both
                // "Pumps" and "Spur".
                FavCateGoryList = new ObservableCollection<string>(TempFavCategoryList.Where(x => x.ToLower().Contains(YourCategory.ToLower())).Distinct());
                // Worked values: 0 matches give 0, 1 to 3 matches give 81, 5 give 135, and 12 give
                // 324, which is capped at 300.
                Heighttosuglist = FavCateGoryList.Count != 0 && FavCateGoryList.Count <= 3 ? 27 * 3 : FavCateGoryList.Count * 27 > 300 ? 300 : FavCateGoryList.Count * 27;

                if (FavCateGoryList.Count == 0)
                {
                    ShowCategorySuggestion = false;
                }
                // Blank text hides suggestions and clears both existence and subcategory, even if
                // matches were found above.
                if (string.IsNullOrWhiteSpace(YourCategory))
                {
                    ShowCategorySuggestion = YourCategoryExists = false;
                    YourSubCategory = string.Empty;
                }
                else
                {

                    // Any non-blank text, even one not in the list, loads its subcategories and
                    // counts as an existing category.
                    TempFavSubCategoryList = App.Database.GetFavoriteItemSubCategory(YourCategory);
                    FavSubCateGoryList = new ObservableCollection<string>(TempFavSubCategoryList);
                    YourCategoryExists = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Filters TempFavSubCategoryList by YourSubCategory the same way as the category search,
        /// but does not reload from the database; it works on the subcategories loaded when the
        /// category was last settled.
        /// </summary>
        public void SubCategorysearchtextchange()
        {
            try
            {
                ShowSubCategorySuggestion = true;
                TempFavSubCategoryList.RemoveAll(x => x.Equals(string.Empty));
                FavSubCateGoryList = new ObservableCollection<string>(TempFavSubCategoryList.Where(x => x.ToLower().Contains(YourSubCategory.ToLower())).Distinct());
                // Same height rule as the category search, applied to the subcategory matches.
                Heighttosuglist = FavSubCateGoryList.Count != 0 && FavSubCateGoryList.Count <= 3 ? 27 * 3 : FavSubCateGoryList.Count * 27 > 300 ? 300 : FavSubCateGoryList.Count * 27;

                if (FavSubCateGoryList.Count == 0)
                {
                    ShowSubCategorySuggestion = false;
                }
                if (string.IsNullOrWhiteSpace(YourSubCategory))
                {
                    ShowSubCategorySuggestion = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Closes the category suggestions and reloads subcategories for whatever category text
        /// remains, blank text included, then clears the subcategory when the category is blank.
        /// </summary>
        public void Categoryentryunfoucused()
        {
            try
            {
                ShowCategorySuggestion = false;
                TempFavSubCategoryList = App.Database.GetFavoriteItemSubCategory(YourCategory);
                FavSubCateGoryList = new ObservableCollection<string>(TempFavSubCategoryList);

                if (string.IsNullOrWhiteSpace(YourCategory))
                {
                    YourCategoryExists = false;
                    YourSubCategory = string.Empty;
                }
                else { YourCategoryExists = true; }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void SubCategoryentryunfoucused()
        {
            try
            {
                ShowSubCategorySuggestion = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Takes a tapped suggestion as the category; null or empty taps are ignored, and this
        /// handler does not reload subcategories.
        /// </summary>
        public void Categorylisttapped(string selecteditem)
        {
            try
            {
                if (!string.IsNullOrEmpty(selecteditem))
                {
                    YourCategory = selecteditem;
                    YourCategoryExists = true;
                    ShowCategorySuggestion = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Takes a tapped suggestion as the subcategory; null or empty taps are ignored.
        /// </summary>
        public void SubCategorylisttapped(string selecteditem)
        {
            try
            {
                if (!string.IsNullOrEmpty(selecteditem))
                {
                    YourSubCategory = selecteditem;
                    ShowSubCategorySuggestion = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Only hides the drop-down; the parameter is not used.
        /// </summary>
        public void CloseDDownListTapped(object obj)
        {
            try
            {
                DDownVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Opens the shared drop-down for "Category" or for the subcategory field, or shows a short
        /// alert when there is nothing to list. The branches are checked in order, so the
        /// empty-category cases win over the others.
        /// </summary>
        public void Dropdowntapped(string obj)
        {
            try
            {
                // Asking for categories when none are stored gives the no-categories alert and
                // keeps the list closed.
                if (TempFavCategoryList.Count == 0 && obj == "Category")
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ThereAreNocategories);
                    DDownVisible = false;
                }
                else if (TempFavCategoryList.Count == 0 && TempFavSubCategoryList.Count == 0 && obj == "SubCategory")
                {
                    // A subcategory request with no categories and no loaded subcategories gets
                    // its own message.
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.NosubcategoriesAvailable);
                    DDownVisible = false;
                }
                else if (obj == "Category")
                {
                    // Blank names are stripped from the cached list, and duplicates are dropped
                    // only in the copy shown.
                    TempFavCategoryList.RemoveAll(x => x.Equals(string.Empty));
                    DDownList = new ObservableCollection<string>(TempFavCategoryList.Distinct());
                    // Records in the app-wide properties dictionary which field the open list
                    // serves; DropDownListTapped reads it to route the pick.
                    Xamarin.Forms.Application.Current.Properties["DropDownFlag"] = "Category";
                    DDownVisible = true;
                }
                else if (TempFavSubCategoryList.Count > 0)
                {
                    // Any parameter other than "Category" reaches here, and a non-empty
                    // subcategory list is shown for it.
                    TempFavSubCategoryList.RemoveAll(x => x.Equals(string.Empty));
                    DDownList = new ObservableCollection<string>(TempFavSubCategoryList.Distinct());
                    Xamarin.Forms.Application.Current.Properties["DropDownFlag"] = "SubCategory";
                    DDownVisible = true;
                }
                else
                {
                    // Categories exist but no subcategories are loaded for the current category.
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Nosubcategories);
                    DDownVisible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        /// <summary>
        /// Routes a pick from the shared list by the "DropDownFlag" entry: "Category" sets the
        /// category and reloads its subcategories, while any other or missing flag sets the
        /// subcategory. The list and both suggestion panels close whether or not a value was
        /// picked.
        /// </summary>
        public void DropDownListTapped(string selectitem)
        {
            try
            {
                if (!string.IsNullOrEmpty(selectitem))
                {
                    if (Xamarin.Forms.Application.Current.Properties.ContainsKey("DropDownFlag") && Convert.ToString(Xamarin.Forms.Application.Current.Properties["DropDownFlag"]) == "Category")
                    {
                        YourCategory = selectitem;
                        TempFavSubCategoryList = App.Database.GetFavoriteItemSubCategory(YourCategory);
                        FavSubCateGoryList = new ObservableCollection<string>(TempFavSubCategoryList);
                        YourCategoryExists = true;
                    }

                    else
                    {
                        YourSubCategory = selectitem;
                    }

                }
                ShowCategorySuggestion = false;
                ShowSubCategorySuggestion = false;
                DDownVisible = false;

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// String decoded from the most recent insert reply, held on the view model across calls.
        /// </summary>
        string response;

        /// <summary>
        /// Validates the two names, optionally offers an image upload, sends the matching insert
        /// request, and on success stores the favorite locally and leaves the page. Failures and
        /// exceptions also leave the page and report through SaveEvent and a short alert.
        /// </summary>
        public async void OnSaveTapped()
        {
            try
            {
                // Both names are required; otherwise the branches at the end alert and scroll to
                // the missing field.
                if (!String.IsNullOrWhiteSpace(YourCategory) && !String.IsNullOrWhiteSpace(YourSubCategory))
                {
                    // When ImgUrl has no "http" and no new image was picked, the user is offered
                    // to add one. Accepting runs Uploadtapped and returns without saving, so Save
                    // must be tapped again; declining saves without an image.
                    if (!ImgUrl.ToLower().Contains("http") && (string.IsNullOrEmpty(ImageByteCode)))
                    {
                        bool ans = await Xamarin.Forms.Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.AddImagePromptMessage, AppResources.Yes, AppResources.No);
                        if (ans)
                        {
                            await Uploadtapped();
                            return;
                        }
                    }

                    await progressBar.ShowProgressBar();

                    // The user is read at save time, so the request carries the session values
                    // current at that moment.
                    UserObj = App.Database.GetCurrentUserDetails();

                    if (CatOrNonCat == LineItemType.CatalogItem)
                    {
                        // In this catalog branch the category has apostrophes replaced by spaces
                        // and is not trimmed, while subcategory and description have them removed
                        // and are trimmed: "O'Ring" becomes "O Ring" as a category but "ORing" as
                        // a subcategory. A blank description is sent as a single space.
                        if (string.IsNullOrWhiteSpace(YourCategory))
                        {
                            YourCategory = " ";
                        }
                        else
                        {
                            YourCategory = YourCategory.Replace("'", " ");
                        }
                        if (string.IsNullOrWhiteSpace(YourSubCategory))
                        {
                            YourSubCategory = " ";
                        }
                        else
                        {
                            YourSubCategory = YourSubCategory.Replace("'", "").Trim();
                        }

                        if (string.IsNullOrWhiteSpace(YourDescription))
                        {
                            YourDescription = " ";
                        }
                        else
                        {
                            YourDescription = YourDescription.Replace("'", "").Trim();
                        }

                        InsertCatFavItemIBO ICatObj = new InsertCatFavItemIBO
                        {
                            Session_USERID = UserObj.UserID,
                            Session_BUSUNIT = UserObj.BusinessUnit,
                            GARDETRA_Catagory = Category,
                            ItemId = ItemID,
                            ImgByteCode = ImageByteCode,
                            ImageUrlShare = ImgUrl,
                            FileNameCode = FileName,
                            Item_MFG = Manufacturer,
                            YourCat = YourCategory,
                            YourSubCat = YourSubCategory,
                            YourDesc = YourDescription,
                            txtMfgItemidHide = MFGPartNumber,
                            txtMFGHide = SupplierID,
                            SupplierID = SupplierID,
                            Manufacturer = Manufacturer,
                            Session_SDIEMP = UserObj.Session_SDIEMP,
                            Session_AGENTUSERBU = UserObj.Session_AGENTUSERBU,
                            Session_AGENTUSERID = UserObj.Session_AGENTUSERID,
                            Session_CplusDB = UserObj.Session_CplusDB,
                            Session_CplusDbSQL = UserObj.Session_CplusDbSQL,
                            Session_ITEMMODE = UserObj.Session_ITEMMODE,
                            Session_MobIssuing = UserObj.Session_MobIssuing,
                            Session_SDICAT = UserObj.Session_SDICAT,
                            Session_SEARCH3M = UserObj.Session_SEARCH3M,
                            Session_SEARCHCAPP = UserObj.Session_SEARCHCAPP,
                            Session_SEARCHIMP = UserObj.Session_SEARCHIMP,
                            Session_SEARCHMSC = UserObj.Session_SEARCHMSC,
                            Session_SEARCHORONASCO = UserObj.Session_SEARCHORONASCO,
                            Session_SEARCHSTAUFFER = UserObj.Session_SEARCHSTAUFFER,
                            Session_SITEPREFIX = UserObj.Session_SITEPREFIX,
                            Session_USESOLRSEARCH = UserObj.Session_USESOLRSEARCH,
                            SAP = SAP_ArticleNumber,
                            Kit_Components = Kit_Components,
                            ISCoreCharge = ISCoreCharge
                        };


                        // The cast needs the reply to be a JSON string; on success that string is
                        // itself JSON for a DataSet and is parsed again below.
                        string resp = await Common.APIHelper.CallAPIAsync(moduleNames.FavItemMaintenance, methodNames.FavItemMaintenance_InsertFavItem, ICatObj,APIType.SDIAPI,true);
                        response = (string)JsonConvert.DeserializeObject(resp);
                    }
                    else if (CatOrNonCat == LineItemType.NonCatItem)
                    {
                        // The non-catalog branch removes apostrophes from all three names alike
                        // and trims them; blank values become a single space.
                        if (string.IsNullOrWhiteSpace(YourCategory))
                        {
                            YourCategory = " ";
                        }
                        else
                        {
                            YourCategory = YourCategory.Replace("'", "").Trim();
                        }
                        if (string.IsNullOrWhiteSpace(YourSubCategory))
                        {
                            YourSubCategory = " ";
                        }
                        else
                        {
                            YourSubCategory = YourSubCategory.Replace("'", "").Trim();
                        }

                        if (string.IsNullOrWhiteSpace(YourDescription))
                        {
                            YourDescription = " ";
                        }
                        else
                        {
                            YourDescription = YourDescription.Replace("'", "").Trim();
                        }

                        // This request sends the source description without apostrophes and ImgUrl
                        // as img_name, and carries no image data, kit list or core-charge flag.
                        InsertNonCatFavItemIBO NCatObj = new InsertNonCatFavItemIBO()
                        {
                            Session_UserID = UserObj.UserID,
                            Session_BUSUNIT = UserObj.BusinessUnit,
                            ItemIdType = "NONCAT",
                            YourDesc = YourDescription,
                            YourCat = YourCategory,
                            YourSubCat = YourSubCategory,
                            Item_Description = Description.Replace("'", ""),
                            Item_MFG = Manufacturer,
                            MFG_PartNumber = MFGPartNumber,
                            img_name = ImgUrl,
                            UOM = UOM,
                            supplierId = SupplierID,
                            supplierPartNo = SupplierPartNum,
                            SAP = SAP_ArticleNumber
                        };

                        // Same double decoding as the catalog call.
                        string resp = await Common.APIHelper.CallAPIAsync(moduleNames.FavItemMaintenance, methodNames.AddNonCatalogFavItem, NCatObj, APIType.SDIAPI, true);
                        response = (string)JsonConvert.DeserializeObject(resp);
                    }

                    // A null reply goes to the external-error path below.
                    if (response != null)
                    {
                        string Imageurl = ImgUrl;

                        // Success is recognised only by the substring "sucessfully" in the reply,
                        // which is then parsed as a DataSet.
                        if (response.Contains("sucessfully"))
                        {
                            DataSet responsedataset = JsonConvert.DeserializeObject<DataSet>(response);

                            if (CatOrNonCat == LineItemType.NonCatItem)
                            {
                                // The non-catalog item's ID comes from the first row of the first
                                // table and replaces ItemID before the local row is written.
                                ItemID = Convert.ToString(responsedataset.Tables[0].Rows[0]["ItemID"]);
                            }

                            // An ImgTable whose first cell is non-null and non-blank replaces the
                            // image URL; otherwise the original ImgUrl is kept.
                            if (responsedataset.Tables.Contains("ImgTable"))
                            {
                                if (responsedataset.Tables["ImgTable"].Rows.Count > 0 && !Convert.IsDBNull(responsedataset.Tables["ImgTable"].Rows[0][0]) && !String.IsNullOrWhiteSpace(responsedataset.Tables["ImgTable"].Rows[0][0].ToString()))
                                { Imageurl = responsedataset.Tables["ImgTable"].Rows[0][0].ToString(); }
                            }


                            // The local row mirrors what was sent; the image name
                            // "zenrilin_default" is stored as empty, and the kit flag is set when
                            // Kit_Components is non-blank.
                            FavoriteItemsTable fav = new FavoriteItemsTable()
                            {
                                ItemID = ItemID,
                                ImageUrl = Imageurl == "zenrilin_default" ? string.Empty : Imageurl,
                                ItemDescription = Description,
                                ItemCategory = Category,
                                Manufacturer = Manufacturer,
                                MFGPartNum = MFGPartNumber,
                                UOM = UOM,
                                ItemType = CatOrNonCat,
                                YourCategory = YourCategory,
                                YourSubCategory = YourSubCategory,
                                YourDescription = YourDescription,
                                SUPPLIER_ID = SupplierID,
                                SUPPLIER_PART_NUM = SupplierPartNum,
                                SAPArticleNumber = SAP_ArticleNumber,
                                BasePrice = BasePrice,
                                Isa_Catalog_Flag = "Y",
                                ISA_COMMENTS = " ",
                                DTIsCoreCharge = ISCoreCharge,
                                ISA_KIT_COMPONENTS = Kit_Components,
                                IS_KIT_ITEM = !string.IsNullOrWhiteSpace(Kit_Components),
                                SUPPLIER_NAME=Supplier
                            };

                            // On success the row is stored first, then the progress view is
                            // hidden, the page popped, listeners notified and the toast shown.
                            App.Database.AddFavItem(fav);
                            await progressBar.HideProgressBar();
                            await Shell.Current.Navigation.PopAsync();
                            SaveEvent?.Invoke(this, "Save");
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.Itemaddedtofavorites);
                        }
                        else
                        {
                            // On a failed reply the page is popped before the progress view is
                            // hidden, the reverse of the success order.
                            await Shell.Current.Navigation.PopAsync();
                            await progressBar.HideProgressBar();
                            SaveEvent?.Invoke(this, "Error");
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured + ", " + AppResources.PleaseTryAgainLater);
                        }
                    }
                    else
                    {
                        // A null reply takes the same steps as a failure but shows the
                        // external-error message.
                        await Shell.Current.Navigation.PopAsync();
                        await progressBar.HideProgressBar();
                        SaveEvent?.Invoke(this, "Error");
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerrorhasoccurred);
                    }



                }
                else if ((string.IsNullOrWhiteSpace(YourCategory)) && (string.IsNullOrWhiteSpace(YourSubCategory)))
                {
                    // With both names missing one combined prompt is shown and the view scrolls to
                    // the category frame.
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleasefill);
                    await AddFavScreen.scrollView.ScrollToAsync(AddFavScreen._CatFrame, ScrollToPosition.Center, true);
                }
                else if (string.IsNullOrWhiteSpace(YourCategory))
                {
                    // Only the category is missing: its own prompt, and a scroll to the category
                    // frame.
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.PleaseFillYourCategory);
                    await AddFavScreen.scrollView.ScrollToAsync(AddFavScreen._CatFrame, ScrollToPosition.Center, true);
                }
                else if (string.IsNullOrWhiteSpace(YourSubCategory))
                {
                    // Only the subcategory is missing: its own prompt, and a scroll to the
                    // subcategory frame.
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.PleaseFillYourSubCategory);
                    await AddFavScreen.scrollView.ScrollToAsync(AddFavScreen._SubCatFrame, ScrollToPosition.Center, true);
                }

            }
            catch (Exception ex)
            {
                // Any exception in the save, including one thrown before the progress view
                // appears, pops the page, hides the progress view, logs the error and reports
                // "Error".
                await Shell.Current.Navigation.PopAsync();
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                SaveEvent?.Invoke(this, "Error");
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured + ", " + AppResources.PleaseTryAgainLater);
            }
        }
        #endregion
    }
}
