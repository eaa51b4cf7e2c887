/*
 * Holds the state of a part search screen as bindable members. These cover three collections of
 * SearchListBO results, the search text, list and grid view flags with their image strings, and a
 * suggestion list with its height. They also include "did you mean" texts, supplier filter flags,
 * image-search inputs and a list of Matching_Part entries. Most members store through the
 * inherited SetProperty, but a few are plain fields or auto-properties that do not. Nothing is
 * computed here, so the caller decides which collection is shown, how the view flags pair up and
 * when suggestions appear.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    // Represents the model for search results.
    public class SearchResultModel : BaseViewModel
    {
        private ObservableCollection<SearchListBO> _searchlist;
        /// <summary>
        /// SearchList, SearchGrid and SearchResultList are three separate collections; nothing
        /// copies between them, so filling one leaves the others as they were.
        /// </summary>
        public ObservableCollection<SearchListBO> SearchList
        {
            get { return _searchlist; }
            set { SetProperty(ref _searchlist, value); }
        }

        private ObservableCollection<SearchListBO> _searchgrid;
        public ObservableCollection<SearchListBO> SearchGrid
        {
            get { return _searchgrid; }
            set { SetProperty(ref _searchgrid, value); }
        }

        private ObservableCollection<SearchListBO> _searchresultlist;
        public ObservableCollection<SearchListBO> SearchResultList
        {
            get { return _searchresultlist; }
            set { SetProperty(ref _searchresultlist, value); }
        }

        private System.Windows.Input.ICommand _filtercmd;
        public System.Windows.Input.ICommand FilterCmd
        {
            get { return _filtercmd; }
            set { SetProperty(ref _filtercmd, value); }
        }

        private System.Windows.Input.ICommand _categorycmd;
        public System.Windows.Input.ICommand CategoryCmd
        {
            get { return _categorycmd; }
            set { SetProperty(ref _categorycmd, value); }
        }

        private System.Windows.Input.ICommand _selectviewcmd;
        public System.Windows.Input.ICommand SelectViewCmd
        {
            get { return _selectviewcmd; }
            set { SetProperty(ref _selectviewcmd, value); }
        }

        private System.Windows.Input.ICommand _searchcmd;
        public System.Windows.Input.ICommand SearchCmd
        {
            get { return _searchcmd; }
            set { SetProperty(ref _searchcmd, value); }
        }

        private string _searchtxt;
        public string SearchTxt
        {
            get { return _searchtxt; }
            set { SetProperty(ref _searchtxt, value); }
        }

        private bool _islistview;
        /// <summary>
        /// IsListView and IsGridView are independent flags. Switching the view means setting both
        /// of them, along with ListViewImg and GridViewImg if those should change.
        /// </summary>
        public bool IsListView
        {
            get { return _islistview; }
            set { SetProperty(ref _islistview, value); }
        }

        private bool _isgridview;
        public bool IsGridView
        {
            get { return _isgridview; }
            set { SetProperty(ref _isgridview, value); }
        }
        /// <summary>
        /// HistoryBtnCmd is an auto-property, so assigning it does not go through SetProperty.
        /// </summary>
        public System.Windows.Input.ICommand HistoryBtnCmd { get; set; }

        private bool _searchlisterrmsg;
        /// <summary>
        /// SearchListErrMsg is a flag, not message text; any wording shown with it comes from
        /// elsewhere, such as InfoString.
        /// </summary>
        public bool SearchListErrMsg
        {
            get { return _searchlisterrmsg; }
            set
            {
                SetProperty(ref _searchlisterrmsg, value);
            }
        }

        private string _listviewimg;
        public string ListViewImg
        {
            get { return _listviewimg; }
            set { SetProperty(ref _listviewimg, value); }
        }

        private string _gridviewimg;
        public string GridViewImg
        {
            get { return _gridviewimg; }
            set { SetProperty(ref _gridviewimg, value); }
        }

        private string _infostring;
        /// <summary>
        /// InfoString and InfoVisible are set separately, so clearing the text does not hide it and
        /// hiding it does not clear the text.
        /// </summary>
        public string InfoString
        {
            get { return _infostring; }
            set { SetProperty(ref _infostring, value); }
        }

        private System.Windows.Input.ICommand _bottomsheetcmd;
        public System.Windows.Input.ICommand CloseBottomSheetCmd
        {
            get { return _bottomsheetcmd; }
            set { SetProperty(ref _bottomsheetcmd, value); }
        }

        private bool _infovisible;
        public bool InfoVisible
        {
            get { return _infovisible; }
            set { SetProperty(ref _infovisible, value); }
        }

        private bool _suglistvisible;
        /// <summary>
        /// SugListVisible is not derived from whether SugList has entries. SugListHeight is an int
        /// set by the caller, stored without any bound, so zero or a negative value is kept as
        /// given.
        /// </summary>
        public bool SugListVisible
        {
            get { return _suglistvisible; }
            set { SetProperty(ref _suglistvisible, value); }
        }

        private ObservableCollection<string> _suglist;
        public ObservableCollection<string> SugList
        {
            get { return _suglist; }
            set { SetProperty(ref _suglist, value); }
        }

        private System.Windows.Input.ICommand _suglistcmd;
        public System.Windows.Input.ICommand SugListcmd
        {
            get { return _suglistcmd; }
            set { SetProperty(ref _suglistcmd, value); }
        }

        private int _suglistheight;
        public int SugListHeight
        {
            get { return _suglistheight; }
            set { SetProperty(ref _suglistheight, value); }
        }

        private bool _pickupSuppliersOnly;
        public bool PickupSuppliersOnly
        {
            get { return _pickupSuppliersOnly; }
            set { SetProperty(ref _pickupSuppliersOnly, value); }
        }
        private bool _truckstocksOnly;
        public bool TruckstockOnly
        {
            get { return _truckstocksOnly; }
            set { SetProperty(ref _truckstocksOnly, value); }
        }
        private string _didyoumeantxt;
        /// <summary>
        /// Three suggestion texts, DidYouMeanTxt, DidYouMeanTxt2 and DidYouMeanTxt3, sit beside a
        /// single visibility flag, DidyouMeanVisible.
        /// </summary>
        public string DidYouMeanTxt
        {
            get { return _didyoumeantxt; }
            set { SetProperty(ref _didyoumeantxt, value); }
        }
        private bool _didyoumeanvisible;
        public bool DidyouMeanVisible
        {
            get { return _didyoumeanvisible; }
            set { SetProperty(ref _didyoumeanvisible, value); }
        }
        private string _didyoumeantxt2;
        public string DidYouMeanTxt2
        {
            get { return _didyoumeantxt2; }
            set { SetProperty(ref _didyoumeantxt2, value); }
        }
        private string _didyoumeantxt3;
        public string DidYouMeanTxt3
        {
            get { return _didyoumeantxt3; }
            set { SetProperty(ref _didyoumeantxt3, value); }
        }
        /// <summary>
        /// Mfg_Table is a public DataTable field, so assigning it does not go through SetProperty.
        /// </summary>
        public DataTable Mfg_Table;
        private string _ManuPartNumber;

        private System.Windows.Input.ICommand _clearwocmd;
        public System.Windows.Input.ICommand ClearWOCmd
        {
            get { return _clearwocmd; }
            set { SetProperty(ref _clearwocmd, value); }
        }

        private bool _pickupSupplier;
        /// <summary>
        /// PickupSupplier is a separate flag from PickupSuppliersOnly, and setting one does not
        /// change the other.
        /// </summary>
        public bool PickupSupplier
        {
            get { return _pickupSupplier; }
            set { SetProperty(ref _pickupSupplier, value); }
        }

        private bool _isShipto;
        public bool IsShipto
        {
            get { return _isShipto; }
            set { SetProperty(ref _isShipto, value); }
        }

        private bool _ShowHistoryBTnVisible;
        public bool ShowHistoryBTnVisible
        {
            get { return _ShowHistoryBTnVisible; }
            set { SetProperty(ref _ShowHistoryBTnVisible, value); }
        }

        /// <summary>
        /// These three commands are auto-properties, so assigning them does not go through
        /// SetProperty.
        /// </summary>
        public System.Windows.Input.ICommand ImageSearchCmd { get; set; }
        public System.Windows.Input.ICommand PartsDetailsCmd { get; set; }
        public System.Windows.Input.ICommand BackCmd { get; set; }

        private string _filepath;
        /// <summary>
        /// The image-search inputs (FilePath, ImageName and ImageByteCode) are all kept as strings.
        /// The model does no encoding, length check or file access on them.
        /// </summary>
        public string FilePath
        {
            get { return _filepath; }
            set { SetProperty(ref _filepath, value); }
        }
        private bool _isimagesearch;
        public bool IsImageSearch
        {
            get { return _isimagesearch; }
            set { SetProperty(ref _isimagesearch, value); }
        }
        private string _imagename;
        public string ImageName
        {
            get { return _imagename; }
            set { SetProperty(ref _imagename, value); }
        }
        private string _imagebytecode;
        public string ImageByteCode
        {
            get { return _imagebytecode; }
            set { SetProperty(ref _imagebytecode, value); }
        }
        private bool __mfgpartsvisible;
        public bool MfgPartsVisible
        {
            get { return __mfgpartsvisible; }
            set { SetProperty(ref __mfgpartsvisible, value); }
        }
        /// <summary>
        /// _itemCount and _mfgparts are public backing fields, so writing them directly skips
        /// SetProperty, while assigning through ItemCount or Mfg_Parts goes through it. ItemCount
        /// is set by the caller and is not computed from the count of any collection here.
        /// </summary>
        public int _itemCount;
        public List<Matching_Part> _mfgparts;
        private bool _imagesearchvisible;
        public int ItemCount
        {
            get { return _itemCount; }
            set { SetProperty(ref _itemCount, value); }
        }
        public bool ImageSearchVisible
        {
            get { return _imagesearchvisible; }
            set
            {
                SetProperty(ref _imagesearchvisible, value);
            }
        }
        public List<Matching_Part> Mfg_Parts
        {
            get
            {
                return _mfgparts;
            }
            set
            {

                SetProperty(ref _mfgparts, value);
            }
        }
        private ImageUploaddetailsBO _imageUploaddetailsBO;

        public ImageUploaddetailsBO ImageUploadDetails
        {
            get { return _imageUploaddetailsBO; }
            set
            {

                SetProperty(ref _imageUploaddetailsBO, value);
            }
        }

        private int _spanNumber;
        /// <summary>
        /// SpanNumber is an int set by the caller with no range check, so zero or a negative value
        /// is stored as given.
        /// </summary>
        public int SpanNumber
        {
            get { return _spanNumber; }
            set
            {
                SetProperty(ref _spanNumber, value);
            }
        }


    }
}
