/*
 * Holds bindable screen state (flags, text, collections and command slots) and contains no logic
 * of its own. Each full property pairs with one backing field and writes it through SetProperty,
 * inherited from BaseViewModel, which is where any change notification comes from. The
 * auto-implemented command properties store values without that call. Nothing here creates a
 * command or collection, so each stays null until something assigns it, and views that bind to
 * them must cope with null.
 */
using System.Windows.Input;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using Sharpnado.CollectionView.ViewModels;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using NortaTro.ViewModels;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace NortaTro
{
    /// <summary>
    /// The class declares no constructor, so on creation every field holds its default: false for
    /// flags, 0 for Heightoflist, and null for strings, commands and collections.
    /// </summary>
    public class FavouriteOrderModel : BaseViewModel
    {
        bool _isImageVisible;
        /// <summary>
        /// This is one of three separate "all selected" flags, along with _Selectall and
        /// _AreAllItemsChecked. Nothing here links them, so setting one leaves the other two
        /// unchanged.
        /// </summary>
        bool _isallselected;
        bool _applyvisible;
        /// <summary>
        /// This is held as a string and is separate from _Image, so setting one never updates the
        /// other.
        /// </summary>
        string _imagebytecode;
        bool _issearched;
        string _filename;
        string _hearticon;
        ICommand _favpagetapped;
        ICommand _deletetapcmd;
        /// <summary>
        /// This backing field is public. Assigning it directly stores the command without calling
        /// SetProperty, so only writes made through OrderTapCmdTapped go through the base class's
        /// notification path.
        /// </summary>
        public ICommand _orderTapCmdTapped;

        ICommand _submitbtntapped;
        string _orderidentry;
        string _orderdescentry;
        string _orderentryerror;
        bool _orderentryerrorvisible;
        /// <summary>
        /// This field is public, like _orderTapCmdTapped, so a direct write skips SetProperty;
        /// assign through CurrentOrderDetails so that bound views can be told of the change.
        /// </summary>
        public OrderDetailsBO _CurrentOrderDetails;

        bool _isPickupChecked;

        string _selshop;
        ObservableCollection<GroupOrders> _searchitem;
        /// <summary>
        /// Writing this public field directly bypasses the Searchtext setter and its SetProperty
        /// call.
        /// </summary>
        public string _searchtext;

        public ICommand _FilterIconTapped;

        /// <summary>
        /// This flag and the command fields below it are public as well, and each has a matching
        /// property; only writes through those properties reach SetProperty.
        /// </summary>
        public bool _ShowCategoryList;
        public ICommand _OutSideTapped;
        public ICommand _CategorySelectTapped;

        public ICommand _Applytapped;
        public ObservableCollection<OrderDetailsBO> _Filterlist;
        public string _Nodata;
        bool _IsListEmpty;
        ObservableCollection<FavOrder_CategoryBO> _FavOrderCategorylist;
       
        bool _Showlistvisible;
        ICommand _ShowlistCommand;
        /// <summary>
        /// This backs FavOrderCategoryBO and, unlike the fields around it, has no leading
        /// underscore.
        /// </summary>
        FavOrder_CategoryBO favOrder_CategoryBO;
        ICommand _CategoryListTapped;
        ICommand _SubCategoryListTapped;

        /// <summary>
        /// This is not the backing field for CateGoryText. That property uses _CateGoryText, and
        /// the two strings are stored independently.
        /// </summary>
        string _categoryText;
        string _subcategoryText;
        ICommand _CategorySearchTextChange;

        ICommand _CategoryEntryUnFoucused;
        ICommand _SubCategorySearchTextChange;

        bool _ShowCategoryvisible;
        bool _ShowSubCategoryvisible;
        ObservableCollection<FavOrder_CategoryBO> _CateGoryList;
        ObservableCollection<FavOrder_CategoryBO> _SubCateGoryList;
        /// <summary>
        /// This is a plain List rather than an ObservableCollection, so adding or removing items
        /// raises no collection-change events. Only replacing the whole list through TempList goes
        /// through SetProperty.
        /// </summary>
        List<FavOrder_CategoryBO> _TempList;

        string _CateGoryText;
        int _Heightoflist;
        ICommand _CategoryitemTapped;
        ICommand _SubCategoryitemTapped;

        ICommand _Uploadtapped;
        ImageSource _Image;
        ObservableCollection<string> _ddownlist;

        ICommand _Checkboxcmd;
        bool _MultiSelectMode;
        bool _Catchange;
        bool _Itemchange;
        /// <summary>
        /// Despite its spelling, this field backs the UndoTapped property.
        /// </summary>
        ICommand _Untotapped;
        ICommand _SelectAllCmd;
        bool _Selectall;
        ObservableRangeCollection<ISharpnadoCollectionView> _NewFavOrderList;
        ObservableRangeCollection<ISharpnadoCollectionView> _Newlist;

        /// <summary>
        /// This is public, so a direct write skips the IsScrolled setter and SetProperty.
        /// </summary>
        public bool _isScrolled;
        bool _AreAllItemsChecked;

        string _RemoveConfirmationText;
        bool _isTabBarVisible;

        #region Functions
        public bool IsImageVisible
        {
            get { return _isImageVisible; }
            set { SetProperty(ref _isImageVisible, value); }
        }
        public bool ApplyVisible
        {
            get { return _applyvisible; }
            set { SetProperty(ref _applyvisible, value); }
        }

        /// <summary>
        /// This is independent of Selectall and AreAllItemsChecked. Code that changes one of them
        /// must update the others itself if they are meant to agree.
        /// </summary>
        public bool IsAllSelected
        {
            get { return _isallselected; }
            set { SetProperty(ref _isallselected, value); }
        }

        /// <summary>
        /// The value is not decoded into Image or derived from it; the two properties are set
        /// separately.
        /// </summary>
        public string ImageByteCode
        {
            get { return _imagebytecode; }
            set { SetProperty(ref _imagebytecode, value); }
        }

        public bool IsSearched
        {
            get { return _issearched; }
            set { SetProperty(ref _issearched, value); }
        }
        public string FileName
        {
            get { return _filename; }
            set { SetProperty(ref _filename, value); }
        }
        public string HeartIcon
        {
            get { return _hearticon; }
            set { SetProperty(ref _hearticon, value); }
        }
        public ICommand Favpagetapped
        {
            get { return _favpagetapped; }
            set { SetProperty(ref _favpagetapped, value); }
        }
        public ICommand Deletetapcmd
        {
            get { return _deletetapcmd; }
            set { SetProperty(ref _deletetapcmd, value); }
        }
        public ICommand OrderTapCmdTapped
        {
            get
            {
                return _orderTapCmdTapped;
            }
            set
            {
                SetProperty(ref _orderTapCmdTapped, value);
            }
        }

        /// <summary>
        /// The property is exposed under this spelling and backed by _submitbtntapped, so bindings
        /// have to use the name SubmitCilck exactly.
        /// </summary>
        public ICommand SubmitCilck
        {
            get
            {
                return _submitbtntapped;
            }
            set
            {
                SetProperty(ref _submitbtntapped, value);
            }
        }

        public string Orderidentry
        {
            get
            {
                return _orderidentry;
            }
            set
            {
                SetProperty(ref this._orderidentry, value);
            }
        }
        public string Orderdescentry
        {
            get
            {
                return _orderdescentry;
            }
            set
            {
                SetProperty(ref _orderdescentry, value);
            }
        }
        public string Orderentryerror
        {
            get
            {
                return _orderentryerror;
            }
            set
            {
                SetProperty(ref this._orderentryerror, value);

            }
        }
        public bool Orderentryerrorvisible
        {
            get { return _orderentryerrorvisible; }
            set { SetProperty(ref _orderentryerrorvisible, value); }
        }
        /// <summary>
        /// SetProperty sees only replacement of the whole object. Changes to members inside the
        /// current OrderDetailsBO are not reported through this property.
        /// </summary>
        public OrderDetailsBO CurrentOrderDetails
        {
            get { return _CurrentOrderDetails; }
            set
            {
                SetProperty(ref _CurrentOrderDetails, value);
            }
        }
        public bool IsPickupChecked
        {
            get { return _isPickupChecked; }
            set { SetProperty(ref _isPickupChecked, value); }
        }
        public string SelShop
        {
            get
            {
                return _selshop;
            }
            set
            {
                SetProperty(ref _selshop, value);
            }
        }
        /// <summary>
        /// The property name differs from its backing field, _searchitem. It holds GroupOrders
        /// items rather than OrderDetailsBO.
        /// </summary>
        public ObservableCollection<GroupOrders> SearchOrderList
        {
            get
            {
                return _searchitem;
            }
            set
            {
                SetProperty(ref this._searchitem, value);
            }
        }
        /// <summary>
        /// The backing field is public, so code that writes _searchtext directly changes this value
        /// without going through SetProperty.
        /// </summary>
        public string Searchtext
        {
            get
            {
                return _searchtext;
            }
            set
            {
                SetProperty(ref this._searchtext, value);
            }
        }
        public ICommand FilterIconTapped
        {
            get
            {
                return _FilterIconTapped;
            }
            set { SetProperty(ref _FilterIconTapped, value); }
        }

        public bool ShowCategoryList
        {
            get { return _ShowCategoryList; }
            set { SetProperty(ref _ShowCategoryList, value); }
        }

        public ICommand OutSideTapped
        {
            get
            {
                return _OutSideTapped;
            }
            set { SetProperty(ref _OutSideTapped, value); }
        }

        public ICommand CategorySelectTapped
        {
            get
            {
                return _CategorySelectTapped;
            }
            set { SetProperty(ref _CategorySelectTapped, value); }
        }

        public ICommand Applytapped
        {
            get
            {
                return _Applytapped;
            }
            set { SetProperty(ref _Applytapped, value); }
        }
        /// <summary>
        /// Replacing the whole collection goes through SetProperty, while adding or removing items
        /// is reported by the ObservableCollection itself, so both kinds of change can reach a
        /// bound list.
        /// </summary>
        public ObservableCollection<OrderDetailsBO> Filterlist
        {
            get
            {
                return _Filterlist;
            }
            set { SetProperty(ref this._Filterlist, value); }
        }

        public string Nodata
        {
            get { return _Nodata; }
            set { SetProperty(ref _Nodata, value); }
        }

        public bool IsListEmpty
        {
            get { return _IsListEmpty; }
            set { SetProperty(ref _IsListEmpty, value); }
        }

        public ObservableCollection<FavOrder_CategoryBO> FavOrderCategorylist
        {
            get { return _FavOrderCategorylist; }
            set { SetProperty(ref this._FavOrderCategorylist, value); }
        }

        public bool Showlistvisible
        {
            get { return _Showlistvisible; }
            set { SetProperty(ref _Showlistvisible, value); }
        }

        public ICommand ShowlistCommand
        {
            get { return _ShowlistCommand; }
            set { SetProperty(ref this._ShowlistCommand, value); }
        }

        /// <summary>
        /// This wraps favOrder_CategoryBO, a single selected category object, as opposed to the
        /// category collections that follow.
        /// </summary>
        public FavOrder_CategoryBO FavOrderCategoryBO
        {
            get { return favOrder_CategoryBO; }
            set { SetProperty(ref this.favOrder_CategoryBO, value); }
        }

        public ICommand CategoryListTapped
        {
            get { return _CategoryListTapped; }
            set { SetProperty(ref this._CategoryListTapped, value); }
        }

        public ICommand SubCategoryListTapped
        {
            get { return _SubCategoryListTapped; }
            set { SetProperty(ref this._SubCategoryListTapped, value); }
        }

        /// <summary>
        /// This is separate from CateGoryText further down; each has its own backing field, so a
        /// binding to one never reflects the other.
        /// </summary>
        public string CategoryText
        {
            get { return _categoryText; }
            set { SetProperty(ref this._categoryText, value); }
        }

        public string SubCategoryText
        {
            get { return _subcategoryText; }
            set { SetProperty(ref this._subcategoryText, value); }
        }

        public ICommand CategorySearchTextChange
        {
            get
            {
                return _CategorySearchTextChange;
            }
            set { SetProperty(ref _CategorySearchTextChange, value); }
        }

        /// <summary>
        /// The misspelled name is the public binding name and must be used as written.
        /// </summary>
        public ICommand CategoryEntryUnFoucused
        {
            get
            {
                return _CategoryEntryUnFoucused;
            }
            set { SetProperty(ref _CategoryEntryUnFoucused, value); }
        }

        public ICommand SubCategorySearchTextChange
        {
            get
            {
                return _SubCategorySearchTextChange;
            }
            set { SetProperty(ref _SubCategorySearchTextChange, value); }
        }

        public bool ShowCategoryvisible
        {
            get { return _ShowCategoryvisible; }
            set { SetProperty(ref _ShowCategoryvisible, value); }
        }

        public bool ShowSubCategoryvisible
        {
            get { return _ShowSubCategoryvisible; }
            set { SetProperty(ref _ShowSubCategoryvisible, value); }
        }

        /// <summary>
        /// CateGoryList and SubCateGoryList are separate collections of the same item type. Filling
        /// one does not affect the other.
        /// </summary>
        public ObservableCollection<FavOrder_CategoryBO> CateGoryList
        {
            get
            {
                return _CateGoryList;
            }
            set { SetProperty(ref this._CateGoryList, value); }
        }
        public ObservableCollection<FavOrder_CategoryBO> SubCateGoryList
        {
            get
            {
                return _SubCateGoryList;
            }
            set { SetProperty(ref this._SubCateGoryList, value); }
        }

        /// <summary>
        /// Because the value is a List, only assigning a new list notifies; editing the existing
        /// list in place does not.
        /// </summary>
        public List<FavOrder_CategoryBO> TempList
        {
            get { return _TempList; }
            set { SetProperty(ref this._TempList, value); }
        }

        /// <summary>
        /// This is backed by _CateGoryText, not _categoryText, so it is a different value from
        /// CategoryText.
        /// </summary>
        public string CateGoryText
        {
            get { return _CateGoryText; }
            set { SetProperty(ref this._CateGoryText, value); }
        }
        /// <summary>
        /// The value starts at 0 until something sets it.
        /// </summary>
        public int Heightoflist
        {
            get
            {
                return _Heightoflist;
            }
            set { SetProperty(ref this._Heightoflist, value); }
        }
        public ICommand CategoryitemTapped
        {
            get
            {
                return _CategoryitemTapped;
            }
            set { SetProperty(ref this._CategoryitemTapped, value); }
        }
        public ICommand SubCategoryitemTapped
        {
            get
            {
                return _SubCategoryitemTapped;
            }
            set { SetProperty(ref this._SubCategoryitemTapped, value); }
        }

        public ICommand Uploadtapped
        {
            get { return _Uploadtapped; }
            set { SetProperty(ref this._Uploadtapped, value); }
        }

        /// <summary>
        /// This is kept apart from ImageByteCode; setting this image source leaves that string
        /// unchanged.
        /// </summary>
        public ImageSource Image
        {
            get { return _Image; }
            set { SetProperty(ref this._Image, value); }
        }

        public ObservableCollection<string> DDownList
        {
            get { return _ddownlist; }
            set { SetProperty(ref this._ddownlist, value); }
        }

        public ICommand Checkboxcmd
        {
            get { return _Checkboxcmd; }
            set { SetProperty(ref this._Checkboxcmd, value); }
        }

        public bool MultiSelectMode
        {
            get
            {
                return _MultiSelectMode;
            }
            set { SetProperty(ref this._MultiSelectMode, value); }
        }

        public bool Catchange
        {
            get
            {
                return _Catchange;
            }
            set { SetProperty(ref this._Catchange, value); }
        }

        public bool Itemchange
        {
            get
            {
                return _Itemchange;
            }
            set { SetProperty(ref this._Itemchange, value); }
        }

        /// <summary>
        /// The backing field is _Untotapped; the property name is the one bindings use.
        /// </summary>
        public ICommand UndoTapped
        {
            get { return _Untotapped; }
            set { SetProperty(ref this._Untotapped, value); }
        }

        public ICommand SelectAllCmd
        {
            get
            {
                return _SelectAllCmd;
            }
            set
            {
                SetProperty(ref this._SelectAllCmd, value);
            }
        }

        /// <summary>
        /// This is one of three independent selection flags, alongside IsAllSelected and
        /// AreAllItemsChecked.
        /// </summary>
        public bool Selectall
        {
            get { return _Selectall; }
            set { SetProperty(ref this._Selectall, value); }
        }

        /// <summary>
        /// NewFavOrderList and Newlist share an item type but are separate collections. Assigning
        /// one leaves the other untouched, and each starts as null.
        /// </summary>
        public ObservableRangeCollection<ISharpnadoCollectionView> NewFavOrderList
        {
            get { return _NewFavOrderList; }
            set { SetProperty(ref this._NewFavOrderList, value); }
        }

        public ObservableRangeCollection<ISharpnadoCollectionView> Newlist
        {
            get { return _Newlist; }
            set { SetProperty(ref this._Newlist, value); }
        }


        /// <summary>
        /// This and the other auto-implemented command properties down to DontRemoveCmd store
        /// values without calling SetProperty. Replacing one after a view has read it raises
        /// nothing, so assign them before binding.
        /// </summary>
        public ICommand ScrollBeganCmd { get; set; }

        public ICommand ScrollEndCmd { get; set; }

        public ICommand RefreshCmd { get; set; }
        public ICommand ShareTapCmd { get; set; }
        public ICommand EditTapcmd { get; set; }

        public ICommand ShareAllCmd
        {
            get;set;
        }

        public ICommand MainListSelectAllCmd
        {
            get;set;
        }

        public ICommand DeleteFavOrdersCmd
        {
            get;set;
        }

        public ICommand RemoveCmd
        {
            get;set;
        }
        public ICommand DontRemoveCmd
        {
            get; set;
        }

        /// <summary>
        /// This wraps the public _isScrolled field. Only writes through this setter go through
        /// SetProperty.
        /// </summary>
        public bool IsScrolled
        {
            get
            {
                return _isScrolled;
            }
            set
            {
                SetProperty(ref _isScrolled, value);
            }
        }

        /// <summary>
        /// This is separate from IsAllSelected and Selectall; nothing here keeps the three in
        /// agreement.
        /// </summary>
        public bool AreAllItemsChecked
        {
            get
            {
                return _AreAllItemsChecked;
            }
            set { SetProperty(ref this._AreAllItemsChecked, value); }
        }

        public string RemoveConfirmationText
        {
            get
            {
                return _RemoveConfirmationText;
            }
            set { SetProperty(ref this._RemoveConfirmationText, value); }
        }

        public bool IsTabBarVisible
        {
            get
            {
                return _isTabBarVisible;
            }
            set
            {
                SetProperty(ref _isTabBarVisible, value);
            }
        }
        #endregion
    }

}
