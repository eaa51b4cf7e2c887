/*
 * Defines the favorite-item models: a bindable list row with a copy constructor, category and
 * filter rows, the JSON request and response shapes for loading, updating and deleting favorites,
 * and subFavItem, which groups rows. The copy constructor sends each value through the same
 * setters a caller would use. Changing a copy's properties therefore leaves the original
 * unchanged. subFavItem flags the rows that repeat its first row's identity, then holds the rows
 * twice: as its own list contents and in the Favlist observable collection. The request and
 * response classes carry no logic; their property names, or JsonProperty names where given, are
 * the wire keys.
 */
#region Using Directives

using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using NortaTro.Common;
using NortaTro.ViewModels;
#endregion
 
 namespace NortaTro.BOs
{
    /// <summary>
    /// One favorite item row. Most properties go through SetProperty from BaseViewModel. The
    /// auto-properties bypass it, and so do the public fields. The auto-properties are
    /// ItemCategory, ItemDescription, ItemType, Manufacturer, MFGPartNum, SAP_Article_no, UOM,
    /// ImageUrl, MIN_ORD_QTY, SubCatTapCmd, Is_From_kit and DTIsCoreCharge.
    /// </summary>
    public class FavItemListBO : BaseViewModel , ISharpnadoCollectionView
    {
        private bool _isCheckBoxEnabled;
        /// <summary>
        /// BasePrice, QtyAvailable and ItemLocation are plain fields, not properties, though the
        /// copy constructor still copies them.
        /// </summary>
        public double BasePrice;
        private bool _IsCoreCharge;
        private string _coreCharge;
        public double QtyAvailable;
        public string ItemLocation;

        #region  Properties
        /// <summary>
        /// The core charge is kept as text here, separate from the IsCoreCharge flag and the
        /// DTIsCoreCharge auto-property. Nothing in this class keeps the three in step.
        /// </summary>
        public string coreCharge
        {
            get => _coreCharge;
            set => SetProperty(ref _coreCharge, value);
        }
        public bool IsCoreCharge
        {
            get => _IsCoreCharge;
            set => SetProperty(ref _IsCoreCharge, value);
        }

        public bool IsCheckBoxEnabled
        {
            get => _isCheckBoxEnabled;
            set => SetProperty(ref _isCheckBoxEnabled, value);
            
        }

        private bool _warehouseLogoVisible;
        public bool WarehouseLogoVisible
        {
            get => _warehouseLogoVisible;
            set => SetProperty(ref _warehouseLogoVisible, value);
        }

        private bool _subCategoryVisible;
        public bool SubCategoryVisible
        {
            get => _subCategoryVisible;
            set => SetProperty(ref _subCategoryVisible, value);
        }

        private bool _subListVisible;
        public bool SubListVisible
        {
            get => _subListVisible;
            set => SetProperty(ref _subListVisible, value);
        }

        private string _itemID;
        public string ItemID
        {
            get => _itemID;
            set => SetProperty(ref _itemID, value);
        }

        public string ItemCategory { get; set; }
        public string ItemDescription { get; set; }
        public LineItemType ItemType { get; set; }

        private string _yourCategory;
        public string YourCategory
        {
            get => _yourCategory;
            set => SetProperty(ref _yourCategory, value);
        }

        private string _yourSubCategory;
        public string YourSubCategory
        {
            get => _yourSubCategory;
            set => SetProperty(ref _yourSubCategory, value);
        }

        private string _yourDescription;
        public string YourDescription
        {
            get => _yourDescription;
            set => SetProperty(ref _yourDescription, value);
        }

        public string Manufacturer { get; set; }
        public string MFGPartNum { get; set; }

        public string SAP_Article_no { get; set; }

        private int _quantity;
        public int Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        public string UOM { get; set; }

        public string ImageUrl { get; set; }

        private string _borderColor;
        public string BorderColor
        {
            get => _borderColor;
            set => SetProperty(ref _borderColor, value);
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        private string _supplierID;
        public string SupplierID
        {
            get => _supplierID;
            set => SetProperty(ref _supplierID, value);
        }

        private string _supplierPartNo;
        public string SupplierPartNo
        {
            get => _supplierPartNo;
            set => SetProperty(ref _supplierPartNo, value);
        }

        private string _supplier;
        public string Supplier
        {
            get => _supplier;
            set => SetProperty(ref _supplier, value);
        }

        private string _favSubCat;
        public string FavSubCat
        {
            get => _favSubCat;
            set => SetProperty(ref _favSubCat, value);
        }

        private bool _istruckstock;
        public bool IsTruckStock
        {
            get => _istruckstock;
            set => SetProperty(ref _istruckstock, value);
        }

        private bool _iscrib;
        public bool IsCrib
        {
            get => _iscrib;
            set => SetProperty(ref _iscrib, value);
        }

        /// <summary>
        /// A double while Quantity is an int, so comparing the two promotes Quantity to double.
        /// </summary>
        public double MIN_ORD_QTY { get; set; }

        private string _Isa_Catalog_Flag;

        public string Isa_Catalog_Flag
        {
            get => _Isa_Catalog_Flag;
            set => SetProperty(ref _Isa_Catalog_Flag, value);
        }

        /// <summary>
        /// The copy constructor does not copy this, so a copy starts with a null command until one
        /// is assigned.
        /// </summary>
        public ICommand SubCatTapCmd { get; set; }

        private bool _isCatalagAvailable;
        public bool IsCatalagAvailable
        {
            get => _isCatalagAvailable;
            set => SetProperty(ref _isCatalagAvailable, value);
        }

        private string _isa_comments;

        public string ISA_COMMENTS
        {
            get => _isa_comments;
            set => SetProperty(ref _isa_comments, value);
        }

        private bool _is_comments_available;

        public bool IS_COMMENTS_available
        {
            get => _is_comments_available;
            set => SetProperty(ref _is_comments_available, value);
        }

        private bool _IS_KIT_ITEM;

        public bool IS_KIT_ITEM
        {
            get => _IS_KIT_ITEM;
            set => SetProperty(ref _IS_KIT_ITEM, value);
        }

        private string _ISA_KIT_COMPONENTS;
        public string ISA_KIT_COMPONENTS
        {
            get => _ISA_KIT_COMPONENTS;
            set => SetProperty(ref _ISA_KIT_COMPONENTS, value);
        }
        public bool Is_From_kit { get; set; }
        public bool DTIsCoreCharge { get; set; }

        #endregion

        #region Constructor

        public FavItemListBO()
        {
        }

        /// <summary>
        /// Copies every member declared in this class except SubCatTapCmd. It assigns through the
        /// public setters, so properties backed by SetProperty run it on the new instance. A null
        /// item leaves every member at its default: null strings, false and 0. Each value is
        /// assigned separately, so later changes to either instance do not show in the other.
        /// </summary>
        public FavItemListBO(FavItemListBO item)
        {
            if (item != null)
            {
                this.ItemID = item.ItemID;
                this.ImageUrl = item.ImageUrl;
                this.YourCategory = item.YourCategory;
                this.YourDescription = item.YourDescription;
                this.YourSubCategory = item.YourSubCategory;
                this.Manufacturer = item.Manufacturer;
                this.MFGPartNum = item.MFGPartNum;
                this.ItemDescription = item.ItemDescription;
                this.SubListVisible = item.SubListVisible;
                this.ItemCategory = item.ItemCategory;
                this.UOM = item.UOM;
                this.Quantity = item.Quantity;
                this.ItemType = item.ItemType;
                this.SupplierID = item.SupplierID;
                // Reads the source's backing field directly, which holds the same value the
                // SupplierPartNo getter returns.
                this.SupplierPartNo = item._supplierPartNo;
                this.SAP_Article_no = item.SAP_Article_no;
                this.Supplier = item.Supplier;
                this.WarehouseLogoVisible = item.WarehouseLogoVisible;
                this.IsCheckBoxEnabled = item.IsCheckBoxEnabled;
                this.BasePrice = item.BasePrice;
                this.MIN_ORD_QTY = item.MIN_ORD_QTY;
                this.QtyAvailable = item.QtyAvailable;
                this.ItemLocation = item.ItemLocation;
                this.coreCharge = item.coreCharge;
                this.IsCoreCharge = item.IsCoreCharge;
                this.SubCategoryVisible = item.SubCategoryVisible;
                this.BorderColor = item.BorderColor;
                this.IsChecked = item.IsChecked;
                this.FavSubCat = item.FavSubCat;
                this.IsTruckStock = item.IsTruckStock;
                this.IsCrib = item.IsCrib;
                this.IsCatalagAvailable = item.IsCatalagAvailable;
                this.Isa_Catalog_Flag = item.Isa_Catalog_Flag;
                this.ISA_COMMENTS = item.ISA_COMMENTS;
                this.IS_COMMENTS_available = item.IS_COMMENTS_available;
                this.IS_KIT_ITEM = item.IS_KIT_ITEM;
                this.ISA_KIT_COMPONENTS = item.ISA_KIT_COMPONENTS;
                this.DTIsCoreCharge= item.DTIsCoreCharge;
                this.Is_From_kit = item.Is_From_kit;
            }
        }

        #endregion

    }


    /// <summary>
    /// A category row with check and selection state. It has the same members as
    /// GroupedFavItemByCategory but implements ISharpnadoCollectionView rather than
    /// ISharpnadoFilter.
    /// </summary>
    public class FavItemCategory : BaseViewModel , ISharpnadoCollectionView
    {

        #region properties
        public string FavItemGroupedCategory { get; set; }

        private bool _ischecked;
        public bool IsChecked
        {
            get => _ischecked;
            set => SetProperty(ref _ischecked, value);
        }

        private bool _isselected;
        public bool IsSelected
        {
            get => _isselected;
            set => SetProperty(ref _isselected, value);
        }
        #endregion
    }

    /// <summary>
    /// Does not derive from BaseViewModel, so its one property has no SetProperty setter.
    /// </summary>
    public class FavItemSubCategory : ISharpnadoCollectionView
    {
        public string FavItemGroupedSubCategory { get; set; }
    }

    public class FilterCategorys: ISharpnadoFilter
    {
        public string FilterCategory { get; set; }
    }

    #region  EmptyView
    /// <summary>
    /// Has no members and only implements ISharpnadoCollectionView.
    /// </summary>
    public class EmptyView : ISharpnadoCollectionView
    {
    }
    #endregion

    #region  Favitem IBO
    /// <summary>
    /// Request body for loading favorites. The JsonProperty attributes make Newtonsoft.Json write
    /// each property under the given key, so SessionUserid goes out as "Session_USERID". Renaming a
    /// C# property leaves the JSON unchanged, but editing an attribute string changes the wire key.
    /// </summary>
    public class FavItemIBO
    {
        [JsonProperty("Session_USERID")]
        public string SessionUserid
        {
            get; set;
        }

        [JsonProperty("Session_BUSUNIT")]
        public string SessionBusunit
        {
            get; set;
        }

        [JsonProperty("Session_AGENTUSERBU")]
        public string SessionAgentuserbu
        {
            get; set;
        }

        [JsonProperty("Session_AGENTUSERID")]
        public string SessionAgentuserid
        {
            get; set;
        }

        [JsonProperty("Session_SDIEMP")]
        public string SessionSdiemp
        {
            get; set;
        }

        [JsonProperty("Session_UserName")]
        public string SessionUserName
        {
            get; set;
        }

        [JsonProperty("pageNo")]
        public long PageNo
        {
            get; set;
        }

        [JsonProperty("itemCount")]
        public long ItemCount
        {
            get; set;
        }

        [JsonProperty("searchText")]
        public string SearchText
        {
            get; set;
        }

        [JsonProperty("searchColumn")]
        public string SearchColumn
        {
            get; set;
        }

        [JsonProperty("sortColumn")]
        public string SortColumn
        {
            get; set;
        }

        [JsonProperty("sortValue")]
        public string SortValue
        {
            get; set;
        }
    }

    #endregion

    #region Favitem Response

    /// <summary>
    /// With no JsonProperty attributes, Newtonsoft.Json matches keys to property names, ignoring
    /// case when reading by default. TotalCount is a list although it holds a count, so with one
    /// entry the number sits at TotalCount[0].TOTAL_COUNT. Either list stays null if the payload
    /// omits it.
    /// </summary>
    public class FavItemResponse
    {
        public System.Collections.Generic.IList<NotifyData> NotifyData { get; set; }
        public System.Collections.Generic.IList<TotalCount> TotalCount { get; set; }
    }

    public class NotifyData
    {
        public string ISA_CP_ITEM_ID { get; set; }
        public string ISA_FAVS_CATEGORY { get; set; }
        public string ISA_MFG_FREEFORM { get; set; }
        public string MFG_ITM_ID { get; set; }
        public string ISA_CP_FAV_ALT_DSC { get; set; }
        public string MANUFACTURER { get; set; }
        public string CLIENT_MFG_PART { get; set; }
        public string CUSTOMERITEMID { get; set; }
        public string NSTKITEMID { get; set; }
        public string ITEM_DESC { get; set; }
        public string ITEM_CATEGORY { get; set; }
        public string ITEM_IMAGE { get; set; }
    }

    public class TotalCount
    {
        /// <summary>
        /// A double, so it needs a cast before use as an int count or index. FavOrderResponse
        /// reuses this class for its own totalCount list.
        /// </summary>
        public double TOTAL_COUNT { get; set; }
    }
    #endregion

    #region UpdateFavorite Item IBO
    /// <summary>
    /// Sent under its property names as written, since no attributes rename them; for example,
    /// yourCat stays "yourCat". Unlike FavItemIBO, it carries no Session_SDIEMP or
    /// Session_UserName.
    /// </summary>
    public class UpdateFavItemIBO
    {
        public string Session_USERID { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string ItemId { get; set; }
        public string MFG { get; set; }
        public string MFGpartnum { get; set; }
        public string SupplierId { get; set; }
        public string yourCat { get; set; }
        public string yourSubCat { get; set; }
        public string yourDec { get; set; }
        public string ImgByteCode { get; set; }
        public string FileNameCode { get; set; }
        public string ISA_CATALOG_FLAG { get; set; }
        public string ISA_COMMENTS { get; set; }
    }
    #endregion

    #region  DeleteFavorite Item IBO
    /// <summary>
    /// Has the same fields as UpdateFavItemIBO minus yourCat, yourSubCat, yourDec, ImgByteCode and
    /// FileNameCode.
    /// </summary>
    public class DeleteFavItemIBO
    {
        public string Session_USERID { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string ItemId { get; set; }
        public string MFG { get; set; }
        public string MFGpartnum { get; set; }
        public string SupplierId { get; set; }
        public string ISA_COMMENTS { get; set; }
        public string ISA_CATALOG_FLAG { get; set; }
    }
    #endregion



    /// <summary>
    /// A group of favorite rows labeled by FavItemGroupedSubCategory. It is itself a
    /// List&lt;FavItemListBO&gt; and also exposes the same rows through Favlist.
    /// </summary>
    public class subFavItem : System.Collections.Generic.List<FavItemListBO>
    {
        public string FavItemGroupedSubCategory { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<FavItemListBO> Favlist { get; set; }

        /// <summary>
        /// Flags rows, then stores them. Each row is compared with the list's first row on ItemID,
        /// SupplierID, MFGPartNum and Manufacturer: a match sets SubCategoryVisible true, any
        /// difference sets it false. The first row always matches itself. Example: A has ItemID 10,
        /// B has ItemID 11, and C has ItemID 10 with A's supplier, part number and manufacturer; A
        /// gets true, B false, C true. Flags are set on the caller's own objects. An empty list
        /// skips the loop and leaves both collections empty; a null list throws
        /// NullReferenceException at the foreach.
        /// </summary>
        public subFavItem(System.Collections.Generic.List<FavItemListBO> list)
        {
            foreach (var item in list)
            {
                // Inside the loop the list is non-empty, so FirstOrDefault returns its first
                // element rather than the default, and it returns the same row on every pass.
                var itm = list.FirstOrDefault();
                // String == is ordinal and case-sensitive, and two nulls compare equal, so rows
                // whose SupplierID is null on both sides match on that field.
                if (item.ItemID == itm.ItemID
                        && item.SupplierID == itm.SupplierID
                        && item.MFGPartNum == itm.MFGPartNum
                        && item.Manufacturer == itm.Manufacturer)
                {
                    item.SubCategoryVisible = true;
                }
                else
                {
                    item.SubCategoryVisible = false;
                }
            }

            // Favlist gets its own collection of the same row references. Adding or removing rows
            // in Favlist later does not change the subFavItem list, but edits to a row show
            // through both.
            Favlist = new System.Collections.ObjectModel.ObservableCollection<FavItemListBO>(list);
            AddRange(list);
        }

        /// <summary>
        /// Leaves Favlist null and the list empty.
        /// </summary>
        public subFavItem()
        {
        }
    }


    #region Fav Item Group by category

    /// <summary>
    /// Same shape as FavItemCategory but implements ISharpnadoFilter. FavItemGroupedCategory is an
    /// auto-property, so only IsChecked and IsSelected go through SetProperty.
    /// </summary>
    public class GroupedFavItemByCategory : BaseViewModel, ISharpnadoFilter
    {
        public string FavItemGroupedCategory { get; set; }

        private bool _ischecked;
        public bool IsChecked
        {
            get => _ischecked;
            set => SetProperty(ref _ischecked, value);
        }

        private bool _isselected;
        public bool IsSelected
        {
            get => _isselected;
            set => SetProperty(ref _isselected, value);
        }

    }


    #endregion
}
