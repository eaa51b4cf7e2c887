/*
 * Holds bindable state: search text, category and subcategory suggestion lists, image data,
 * multi-select and undo flags, two item collections, and scroll and tab-bar flags. Most properties
 * store into private fields through SetProperty, inherited from BaseViewModel. All command
 * properties except CheckAll are plain auto-properties, and two backing fields are public, so
 * writes to those skip SetProperty. No logic here links any two properties, such as ImageByteCode
 * and Image, or a category and its suggestion list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.BOs;
using NortaTro.ViewModels;
using NortaTro.Common;
using Sharpnado.CollectionView.ViewModels;
using Xamarin.Forms;

namespace NortaTro.Models
{
    /// <summary>
    /// There is no constructor, so collections, strings and commands start null, flags start false,
    /// and Index and Heighttosuglist start at 0.
    /// </summary>
    public class FavItemModel : BaseViewModel
    {
        #region Bound Properties   
        /// <summary>
        /// The backing fields are grouped here; their properties follow in the next region under
        /// different spelling and casing, for example _Searchtext backs SerachText.
        /// </summary>
        private bool _catechange;
        /// <summary>
        /// This field is public, unlike most backing fields, so assigning it directly bypasses the
        /// SetProperty call in AppplyVisibility.
        /// </summary>
        public bool _appplyvisibility;
        private bool _itemchange;
        private string _imagebytecode;
        private bool _isundovisible;
        private ImageSource _image;
        private string _filename;
        private string _imageurl;
        private string _Searchtext;
        private bool _showcategorylist;
        private int _heighttosuglist;
        private bool _showcategorysuggestion;
        private bool _ddownvisible;
        private string _favIcon;
        private bool _multiSelectMode;
        private int _index;
        private string _pageTitle;
        private string _yourCategory;
        private string _yourSubCategory;
        private string _yourDescription;
        private bool _islistempty;
        private ObservableCollection<subFavItem> _subitemlist;
        private bool _showsubcategorysuggestion;
        private ObservableCollection<string> _Favcategorylist;
        private ObservableCollection<string> _FavSubcategorylist;
        private ObservableCollection<string> _Ddownlist;
        private bool _Select;

        #endregion

        #region Backing Objects

        /// <summary>
        /// These commands are auto-properties, so assigning them does not go through SetProperty,
        /// unlike CheckAll further down.
        /// </summary>
        public ICommand SelectAllCmd { get; set; }
        public ICommand QtyIncreaseCmd { get; set; }
        public ICommand QtyDecreaseCmd { get; set; }
        public ICommand DeleteCmd { get; set; }
        public ICommand EditCmd { get; set; }
        public ICommand CancelCmd { get; set; }
        public ICommand UpdateCmd { get; set; }
        public ICommand BuyItemsCmd { get; set; }
        public ICommand GoToItemDetails { get; set; }

        public bool AppplyVisibility
        {
            get { return _appplyvisibility; }
            set
            {
                SetProperty(ref _appplyvisibility, value);
            }
        }

        public bool CateChange
        {
            get { return _catechange; }
            set
            {
                SetProperty(ref _catechange, value);
            }
        }

        public bool ItemChange
        {
            get { return _itemchange; }
            set
            {
                SetProperty(ref _itemchange, value);
            }
        }

        /// <summary>
        /// ImageByteCode, Image, FileName and ImgUrl are stored separately; setting the string
        /// forms does not rebuild Image.
        /// </summary>
        public string ImageByteCode
        {
            get { return _imagebytecode; }
            set
            {
                SetProperty(ref _imagebytecode, value);
            }
        }

        public bool IsUndovisible
        {
            get { return _isundovisible; }
            set
            {
                SetProperty(ref _isundovisible, value);
            }
        }

        public ImageSource Image
        {
            get { return _image; }
            set
            {
                SetProperty(ref _image, value);
            }
        }

        public string FileName
        {
            get { return _filename; }
            set
            {
                SetProperty(ref _filename, value);
            }
        }

        public string ImgUrl
        {
            get { return _imageurl; }
            set
            {
                SetProperty(ref _imageurl, value);
            }
        }

        /// <summary>
        /// SerachText is the member name that callers and bindings must use; its field is
        /// _Searchtext.
        /// </summary>
        public string SerachText
        {
            get { return _Searchtext; }
            set
            {
                SetProperty(ref _Searchtext, value);
            }
        }

        public bool ShowCategoryList
        {
            get { return _showcategorylist; }
            set
            {
                SetProperty(ref _showcategorylist, value);
            }
        }

        /// <summary>
        /// An int that starts at 0; nothing here computes it from the size of any list.
        /// </summary>
        public int Heighttosuglist
        {
            get { return _heighttosuglist; }
            set
            {
                SetProperty(ref _heighttosuglist, value);
            }
        }

        public bool ShowCategorySuggestion
        {
            get { return _showcategorysuggestion; }
            set
            {
                SetProperty(ref _showcategorysuggestion, value);
            }
        }

        public bool DDownVisible
        {
            get { return _ddownvisible; }
            set
            {
                SetProperty(ref _ddownvisible, value);
            }
        }

        public string FavIcon
        {
            get { return _favIcon; }
            set
            {
                SetProperty(ref _favIcon, value);
            }
        }

        public bool MultiSelectMode
        {
            get { return _multiSelectMode; }
            set
            {
                SetProperty(ref _multiSelectMode, value);
            }
        }

        /// <summary>
        /// Index starts at 0, and nothing here checks it against the size of any collection.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                SetProperty(ref _index, value);
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                SetProperty(ref _pageTitle, value);
            }
        }

        public string YourCategory
        {
            get { return _yourCategory; }
            set
            {
                SetProperty(ref _yourCategory, value);
            }
        }

        /// <summary>
        /// The lowercase first letter differs from YourCategory; member names are case-sensitive,
        /// so every reference must match yourSubCategory exactly.
        /// </summary>
        public string yourSubCategory
        {
            get { return _yourSubCategory; }
            set
            {
                SetProperty(ref _yourSubCategory, value);
            }
        }

        public string YourDescription
        {
            get { return _yourDescription; }
            set
            {
                SetProperty(ref _yourDescription, value);
            }
        }

        /// <summary>
        /// This flag is set by outside code; it is not derived from the count of any list here.
        /// </summary>
        public bool IsListEmpty
        {
            get { return _islistempty; }
            set
            {
                SetProperty(ref _islistempty, value);
            }
        }

        public ObservableCollection<subFavItem> SubItemList
        {
            get { return _subitemlist; }
            set
            {
                SetProperty(ref _subitemlist, value);
            }
        }

        public bool ShowSubCategorySuggestion
        {
            get { return _showsubcategorysuggestion; }
            set
            {
                SetProperty(ref _showsubcategorysuggestion, value);
            }

        }

        /// <summary>
        /// FavCateGoryList, FavSubCateGoryList and DDownList start null; replacing one goes through
        /// SetProperty, while changes made in place raise the collection's own CollectionChanged
        /// event.
        /// </summary>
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

        public ObservableCollection<string> FavSubCateGoryList
        {
            get
            {
                return _FavSubcategorylist;
            }
            set
            {
                SetProperty(ref _FavSubcategorylist, value);
            }
        }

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
        /// CheckAll is separate from SelectAllCmd, and it is the only command in this class stored
        /// through SetProperty.
        /// </summary>
        private ICommand _CheckAll;
        public ICommand CheckAll
        {
            get
            {
                return _CheckAll;
            }
            set
            {
                SetProperty(ref _CheckAll, value);
            }
        }

        /// <summary>
        /// Select is a plain flag; this class does not set it from MultiSelectMode or CheckAll.
        /// </summary>
        public bool Select
        {
            get
            {
                return _Select;
            }
            set
            {
                SetProperty(ref _Select, value);
            }
        }
        /// <summary>
        /// Items are typed by interface, so any class implementing ISharpnadoCollectionView can be
        /// added.
        /// </summary>
        private ObservableRangeCollection<ISharpnadoCollectionView> _NewFavItemList;
        public ObservableRangeCollection<ISharpnadoCollectionView> NewFavItemList
        {
            get
            {
                return _NewFavItemList;
            }
            set
            {
                SetProperty(ref _NewFavItemList, value);
            }
        }

        /// <summary>
        /// FavItemList holds ISharpnadoFilter items and is a separate collection from
        /// NewFavItemList; neither is filled from the other here.
        /// </summary>
        private ObservableRangeCollection<ISharpnadoFilter> _FavItemList;

        public ObservableRangeCollection<ISharpnadoFilter> FavItemList
        {
            get { return _FavItemList; }
            set
            {
                SetProperty(ref _FavItemList, value);
            }
        }

        #endregion



        #region Misc Properties
        /// <summary>
        /// Auto-properties like the commands above, so assigning them skips SetProperty.
        /// </summary>
        public ICommand ScrollBeganCmd { get; set; }
        public ICommand ScrollEndCmd { get; set; }

        /// <summary>
        /// This field is public, so outside code can change it without going through the IsScrolled
        /// setter.
        /// </summary>
        public bool _isScrolled;
        private bool _isTabBarVisible;
        private bool _isPagePushed;

        public bool IsScrolled
        {
            get { return _isScrolled; }
            set
            {
                SetProperty(ref _isScrolled, value);
            }
        }
        /// <summary>
        /// IsTabBarVisible and IsPagePushed are independent flags; neither is derived from
        /// IsScrolled here.
        /// </summary>
        public bool IsTabBarVisible
        {
            get { return _isTabBarVisible; }
            set
            {
                SetProperty(ref _isTabBarVisible, value);
            }
        }
        public bool IsPagePushed
        {
            get { return _isPagePushed; }
            set
            {
                SetProperty(ref _isPagePushed, value);
            }
        }

        #endregion

    }
}
