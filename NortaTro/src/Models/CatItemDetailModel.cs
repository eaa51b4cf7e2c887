/*
 * Holds the bindable state for an item detail screen. It keeps flags that show or hide each
 * section and error message, per-section heights and text colours kept as strings, the loaded
 * CatItemDetailsBO, the also-fits list, and an image carousel with its position and count. Every
 * property except the command auto-properties stores into its private field through the inherited
 * SetProperty. The class does no loading or logic of its own: other code fills these values and
 * assigns the commands. Until assigned, bools are false, strings and collections are null, and
 * numbers are zero.
 */
using System.Windows.Input;
using Xamarin.Forms;
using NortaTro.ViewModels;
using System.Collections.ObjectModel;
using NortaTro.BOs;

namespace NortaTro.Models
{
    public class CatItemDetailModel : BaseViewModel
    {
        #region Variables
        /// <summary>
        /// Kept as a double, while the per-section box heights further down are strings; nothing
        /// here converts between the two kinds.
        /// </summary>
        private double _alsoFitsHeight;
        private bool _noRecordsErrorVisible;
        private bool _noItemDetRecordsErrorVisible;
        private bool _IsQTYVisible;

        private bool _itemDetRowsVisible;

        /// <summary>
        /// Two separate flags: nothing in this class keeps _isCatItem and _isNonCatItem opposite,
        /// so code that sets one must set the other itself, and both start false.
        /// </summary>
        private bool _isCatItem;
        private bool _isNonCatItem;
        private string _pageTitle;
        private string _storeRoomTitle;
        private string _storeRoomDescTitle;

        /// <summary>
        /// One visibility flag per section, each independent, so showing one section does not hide
        /// any other unless the calling code does so.
        /// </summary>
        private bool _catDetailsVisible;
        private bool _itemDetailsVisible;
        private bool _linksVisible;
        private bool _binLocationVisible;
        private bool _issuesVisible;
        private bool _searchOtherSitesVisible;
        private bool _purchaseHistVisible;
        private bool _transactionsVisible;
        private bool _alsofitsVisible;
        private bool _extDescVisible;
        private string _favIcon;

        /// <summary>
        /// These two commands are backed by fields and set through SetProperty, unlike the command
        /// auto-properties declared further down.
        /// </summary>
        private ICommand _Select_Suppliercmd;
        private ICommand _UpdatetoCartcmd;

        /// <summary>
        /// Section heights are held as text rather than numbers; whatever assigns them chooses the
        /// format, and nothing here parses or checks it.
        /// </summary>
        private string _catDetBoxHeight;
        private string _itemDetBoxHeight;
        private string _usageBoxHeight;
        private string _issuesBoxHeight;
        /// <summary>
        /// A double, so a fractional quantity is stored as given; it reads zero until something
        /// sets it.
        /// </summary>
        private double _updateqty;
        private string _binLocBoxHeight;
        private string _srOtherSiteBoxHeight;
        private string _purchaseHistBoxHeight;
        private string _transactionsBoxHeight;
        private string _alsofitsboxheight;
        private string _equivalentpartsboxheight;

        /// <summary>
        /// Colours are strings as well, with no format check here; each stays null until assigned.
        /// </summary>
        private string _catDetTextColor;
        private string _itemDetTextColor;
        private string _usageTextColor;
        private string _issuesTextColor;
        private string _binLocTextColor;
        private string _srOtherSiteTextColor;
        private string _purchaseHistTextColor;
        private string _transactionsTextColor;
        private string _alsofitsTextColor;
        private string _equivalentpartstextcolor;
        /// <summary>
        /// These flags sit beside _suplierdesc and _Description, but no code here ties a flag to
        /// whether its text is null or empty.
        /// </summary>
        private bool _supdescvisible;
        /// <summary>
        /// Distinct from _extDescVisible; the two back different properties and change
        /// independently.
        /// </summary>
        private bool _Exdescvisible;
        private string _suplierdesc;
        private string _Description;

        private bool _alsofitsloadervisible;

        /// <summary>
        /// Carousel entries are strings; the list is null until assigned, and _position is never
        /// checked against its count.
        /// </summary>
        private ObservableCollection<string> _imagecarousellist;

        private int _position;

        /// <summary>
        /// The item record is held as one object: assigning a new instance goes through the setter,
        /// but changes made inside the existing object do not touch it.
        /// </summary>
        private CatItemDetailsBO _catItemDetailsObj;

        /// <summary>
        /// Replacing the collection goes through AlsoFitsCollection's setter, while adding or
        /// removing items changes the existing instance without calling that setter.
        /// </summary>
        private ObservableCollection<AlsoFitBO> _alsofitcollection;

        #endregion

        #region Get Set Methods
        public double AlsoFitsHeight
        {
            get { return _alsoFitsHeight; }
            set
            {
                // SetProperty receives the field by ref so it can write the value itself, and
                // nameof supplies the property name, so the string stays correct after a rename.
                SetProperty(ref _alsoFitsHeight, value, nameof(AlsoFitsHeight));
            }
        }

        public bool NoRecordsErrorVisible
        {
            get { return _noRecordsErrorVisible; }
            set
            {
                SetProperty(ref _noRecordsErrorVisible, value, nameof(NoRecordsErrorVisible));
            }
        }

        /// <summary>
        /// Independent of NoRecordsErrorVisible, so both messages can be visible at once if calling
        /// code sets both.
        /// </summary>
        public bool NoItemDetRecordsErrorVisible
        {
            get { return _noItemDetRecordsErrorVisible; }
            set
            {
                SetProperty(ref _noItemDetRecordsErrorVisible, value, nameof(NoItemDetRecordsErrorVisible));
            }
        }

        public bool IsQTYVisible
        {
            get { return _IsQTYVisible; }
            set
            {
                SetProperty(ref _IsQTYVisible, value, nameof(IsQTYVisible));
            }
        }

        public bool ItemDetRowsVisible
        {
            get { return _itemDetRowsVisible; }
            set
            {
                SetProperty(ref _itemDetRowsVisible, value, nameof(ItemDetRowsVisible));
            }
        }

        public bool IsCatItem
        {
            get { return _isCatItem; }
            set
            {
                // Setting IsCatItem leaves IsNonCatItem as it was; the two are not linked here.
                SetProperty(ref _isCatItem, value, nameof(IsCatItem));
            }
        }

        public bool IsNonCatItem
        {
            get { return _isNonCatItem; }
            set
            {
                SetProperty(ref _isNonCatItem, value, nameof(IsNonCatItem));
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                SetProperty(ref _pageTitle, value, nameof(PageTitle));
            }
        }

        public string StoreRoomTitle
        {
            get { return _storeRoomTitle; }
            set
            {
                SetProperty(ref _storeRoomTitle, value, nameof(StoreRoomTitle));
            }
        }

        public string StoreRoomDescTitle
        {
            get { return _storeRoomDescTitle; }
            set
            {
                SetProperty(ref _storeRoomDescTitle, value, nameof(StoreRoomDescTitle));
            }
        }

        public bool CatDetailsVisible
        {
            get { return _catDetailsVisible; }
            set
            {
                SetProperty(ref _catDetailsVisible, value, nameof(CatDetailsVisible));
            }
        }

        public bool ItemDetailsVisible
        {
            get { return _itemDetailsVisible; }
            set
            {
                SetProperty(ref _itemDetailsVisible, value, nameof(ItemDetailsVisible));
            }
        }

        public bool LinksVisible
        {
            get { return _linksVisible; }
            set
            {
                SetProperty(ref _linksVisible, value, nameof(LinksVisible));
            }
        }

        public bool BinLocationVisible
        {
            get { return _binLocationVisible; }
            set
            {
                SetProperty(ref _binLocationVisible, value, nameof(BinLocationVisible));
            }
        }

        public bool IssuesVisible
        {
            get { return _issuesVisible; }
            set
            {
                SetProperty(ref _issuesVisible, value, nameof(IssuesVisible));
            }
        }

        public bool SearchOtherSitesVisible
        {
            get { return _searchOtherSitesVisible; }
            set
            {
                SetProperty(ref _searchOtherSitesVisible, value, nameof(SearchOtherSitesVisible));
            }
        }

        public bool PurchaseHistVisible
        {
            get { return _purchaseHistVisible; }
            set
            {
                SetProperty(ref _purchaseHistVisible, value, nameof(PurchaseHistVisible));
            }
        }

        public bool TransactionsVisible
        {
            get { return _transactionsVisible; }
            set
            {
                SetProperty(ref _transactionsVisible, value, nameof(TransactionsVisible));
            }
        }

        public bool AlsoFitsVisible
        {
            get { return _alsofitsVisible; }
            set
            {
                SetProperty(ref _alsofitsVisible, value, nameof(AlsoFitsVisible));
            }
        }

        /// <summary>
        /// Not linked to Exdescvisible: setting one leaves the other unchanged, so a view bound to
        /// one sees nothing when the other is set.
        /// </summary>
        public bool ExtDescVisible
        {
            get { return _extDescVisible; }
            set
            {
                SetProperty(ref _extDescVisible, value, nameof(ExtDescVisible));
            }
        }

        /// <summary>
        /// Held as a string; FavIconCmd is a separate auto-property, and nothing in this class
        /// changes FavIcon when that command runs.
        /// </summary>
        public string FavIcon
        {
            get { return _favIcon; }
            set
            {
                SetProperty(ref _favIcon, value, nameof(FavIcon));
            }
        }

        /// <summary>
        /// Replacing this command goes through SetProperty, the same path the data properties use.
        /// </summary>
        public ICommand Select_Suppliercmd
        {
            get { return _Select_Suppliercmd; }
            set { SetProperty(ref _Select_Suppliercmd, value, nameof(Select_Suppliercmd)); }
        }

        public ICommand UpdatetoCartcmd
        {
            get { return _UpdatetoCartcmd; }
            set { SetProperty(ref _UpdatetoCartcmd, value, nameof(UpdatetoCartcmd)); }
        }

        public string CatDetBoxHeight
        {
            get { return _catDetBoxHeight; }
            set
            {
                SetProperty(ref _catDetBoxHeight, value, nameof(CatDetBoxHeight));
            }
        }

        public string ItemDetBoxHeight
        {
            get { return _itemDetBoxHeight; }
            set
            {
                SetProperty(ref _itemDetBoxHeight, value, nameof(ItemDetBoxHeight));
            }
        }

        public string UsageBoxHeight
        {
            get { return _usageBoxHeight; }
            set
            {
                SetProperty(ref _usageBoxHeight, value, nameof(UsageBoxHeight));
            }
        }

        public string IssuesBoxHeight
        {
            get { return _issuesBoxHeight; }
            set
            {
                SetProperty(ref _issuesBoxHeight, value, nameof(IssuesBoxHeight));
            }
        }

        /// <summary>
        /// The lower-case name is kept as it stands; nameof passes exactly this spelling, so
        /// bindings must use it too.
        /// </summary>
        public double updateqty
        {
            get { return _updateqty; }
            set
            {
                SetProperty(ref _updateqty, value, nameof(updateqty));
            }
        }

        public string BinLocBoxHeight
        {
            get { return _binLocBoxHeight; }
            set
            {
                SetProperty(ref _binLocBoxHeight, value, nameof(BinLocBoxHeight));
            }
        }

        public string SrOtherSiteBoxHeight
        {
            get { return _srOtherSiteBoxHeight; }
            set
            {
                SetProperty(ref _srOtherSiteBoxHeight, value, nameof(SrOtherSiteBoxHeight));
            }
        }

        public string PurchaseHistBoxHeight
        {
            get { return _purchaseHistBoxHeight; }
            set
            {
                SetProperty(ref _purchaseHistBoxHeight, value, nameof(PurchaseHistBoxHeight));
            }
        }

        public string TransactionsBoxHeight
        {
            get { return _transactionsBoxHeight; }
            set
            {
                SetProperty(ref _transactionsBoxHeight, value, nameof(TransactionsBoxHeight));
            }
        }

        /// <summary>
        /// A string, separate from the double AlsoFitsHeight; setting either one does not update
        /// the other.
        /// </summary>
        public string AlsoFitsBoxHeight
        {
            get { return _alsofitsboxheight; }
            set
            {
                SetProperty(ref _alsofitsboxheight, value, nameof(AlsoFitsBoxHeight));
            }
        }

        public string EquivalentPartsBoxHeight
        {
            get { return _equivalentpartsboxheight; }
            set
            {
                SetProperty(ref _equivalentpartsboxheight, value, nameof(EquivalentPartsBoxHeight));
            }
        }

        public string CatDetTextColor
        {
            get { return _catDetTextColor; }
            set
            {
                SetProperty(ref _catDetTextColor, value, nameof(CatDetTextColor));
            }
        }

        public string ItemDetTextColor
        {
            get { return _itemDetTextColor; }
            set
            {
                SetProperty(ref _itemDetTextColor, value, nameof(ItemDetTextColor));
            }
        }

        public string UsageTextColor
        {
            get { return _usageTextColor; }
            set
            {
                SetProperty(ref _usageTextColor, value, nameof(UsageTextColor));
            }
        }

        public string IssuesTextColor
        {
            get { return _issuesTextColor; }
            set
            {
                SetProperty(ref _issuesTextColor, value, nameof(IssuesTextColor));
            }
        }

        public string BinLocTextColor
        {
            get { return _binLocTextColor; }
            set
            {
                SetProperty(ref _binLocTextColor, value, nameof(BinLocTextColor));
            }
        }

        public string SrOtherSiteTextColor
        {
            get { return _srOtherSiteTextColor; }
            set
            {
                SetProperty(ref _srOtherSiteTextColor, value, nameof(SrOtherSiteTextColor));
            }
        }

        public string PurchaseHistTextColor
        {
            get { return _purchaseHistTextColor; }
            set
            {
                SetProperty(ref _purchaseHistTextColor, value, nameof(PurchaseHistTextColor));
            }
        }

        public string TransactionsTextColor
        {
            get { return _transactionsTextColor; }
            set
            {
                SetProperty(ref _transactionsTextColor, value, nameof(TransactionsTextColor));
            }
        }

        public string AlsoFitsTextColor
        {
            get { return _alsofitsTextColor; }
            set
            {
                SetProperty(ref _alsofitsTextColor, value, nameof(AlsoFitsTextColor));
            }
        }

        public string EquivalentPartsTextColor
        {
            get { return _equivalentpartstextcolor; }
            set
            {
                SetProperty(ref _equivalentpartstextcolor, value, nameof(EquivalentPartsTextColor));
            }
        }

        public bool Supdescvisible
        {
            get { return _supdescvisible; }
            set
            {
                SetProperty(ref _supdescvisible, value, nameof(Supdescvisible));
            }
        }


        /// <summary>
        /// Pairs with Description in the same way that Supdescvisible pairs with Suplierdesc, but
        /// nothing here sets it from the text.
        /// </summary>
        public bool Exdescvisible
        {
            get { return _Exdescvisible; }
            set
            {
                SetProperty(ref _Exdescvisible, value, nameof(Exdescvisible));
            }
        }

        public string Suplierdesc
        {
            get { return _suplierdesc; }
            set
            {
                SetProperty(ref _suplierdesc, value, nameof(Suplierdesc));
            }
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                SetProperty(ref _Description, value, nameof(Description));
            }
        }

        /// <summary>
        /// Separate from AlsoFitsVisible, so the loader and the list can both be shown, or both
        /// hidden, unless calling code keeps them apart.
        /// </summary>
        public bool AlsoFitsLoaderVisible
        {
            get { return _alsofitsloadervisible; }
            set
            {
                SetProperty(ref _alsofitsloadervisible, value, nameof(AlsoFitsLoaderVisible));
            }
        }


        /// <summary>
        /// Image Carousell.
        /// </summary>
        public ObservableCollection<string> ImageCarouselList
        {
            // Returns null until a list is assigned, so readers must check for null before
            // iterating or counting.
            get { return _imagecarousellist; }
            set { SetProperty(ref _imagecarousellist, value, nameof(ImageCarouselList)); }
        }

        /// <summary>
        /// The position.
        /// </summary>
        public int Position
        {
            // Stored as given, with no check against ImageCarouselList: with three images, a value
            // of 5 or -1 is accepted just the same as 1.
            get { return _position; }
            set { SetProperty(ref _position, value, nameof(Position)); }
        }

        /// <summary>
        /// Plain auto-properties: assignments do not pass through SetProperty, unlike
        /// Select_Suppliercmd and UpdatetoCartcmd, so this class announces no replacement made
        /// after a view has read one.
        /// </summary>
        public ICommand ImageCarouselCommand { get; set; }
        public ICommand DescripionCmd { get; set; }
        public ICommand FavIconCmd { get; set; }
        public ICommand ShowExtDescCmd { get; set; }
        public ICommand CatDetailsCmd { get; set; }
        public ICommand ItemDetailsCmd { get; set; }
        public ICommand LinksTapCmd { get; set; }
        public ICommand BinLocationCmd { get; set; }
        public ICommand IssuesCmd { get; set; }
        public ICommand SearchOtherSitesCmd { get; set; }
        public ICommand PurchaseHistCmd { get; set; }
        public ICommand TransactionsCmd { get; set; }
        public ICommand AddToCartCmd { get; set; }
        public ICommand MoreDetailsCmd { get; set; }
        public ICommand CloseSheetCmd { get; set; }
        public ICommand LinkCmd { get; set; }
        public ICommand AlsoFtisCmd { get; set; }
        public ICommand AlsoFitItemCmd { get; set; }
        public ICommand EquivalentPartsCmd { get; set; }

        public CatItemDetailsBO CatItemDetailsObj
        {
            get { return _catItemDetailsObj; }
            set
            {
                // Assigning the same object reference again passes the same value into
                // SetProperty; only a new reference differs from what is stored.
                SetProperty(ref _catItemDetailsObj, value, nameof(CatItemDetailsObj));
            }
        }

        public ObservableCollection<AlsoFitBO> AlsoFitsCollection
        {
            get { return _alsofitcollection; }
            set
            {
                SetProperty(ref _alsofitcollection, value, nameof(AlsoFitsCollection));
            }
        }

        /// <summary>
        /// The count is held as text and kept apart from ImageCarouselList, so nothing here
        /// recomputes it when the list is replaced or changed.
        /// </summary>
        private string _ImageCount;
        public string ImageCount
        {
            get { return _ImageCount; }
            set{SetProperty(ref _ImageCount, value, nameof(ImageCount));}
        }
        /// <summary>
        /// Independent of ImageCount and the list size, so it can be true while ImageCount is still
        /// null.
        /// </summary>
        private bool _IsImageCountVisible;
        public bool IsImageCountVisible
        {
            get { return _IsImageCountVisible; }
            set { SetProperty(ref _IsImageCountVisible, value, nameof(IsImageCountVisible)); }
        }

        #endregion

    }
}
