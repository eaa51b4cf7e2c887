using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using NortaTro.BOs;

namespace NortaTro.Models
{
    /// <summary>
    /// Screen state of the search-result filter: the filter types and values, the search box
    /// with its suggestions, and the product-view options that are handed back to the search.
    /// </summary>
    public class SRFilterModel : ViewModels.BaseViewModel
    {
        #region Variables
        private ObservableCollection<FilterBO> _filterList;
        private ObservableCollection<string> _filterTypeList;
        private IList<string> _sugList;
        private string _searchTxt;
        private int _sugListHeight;
        private bool _sugListVisible, _filtertypeVisibility, _productviewVisibility;
        private bool _isCatDesc, _isClientDesc, _isInfoDisplay, _isSDIMPItem, _isStoreroom;
        private Command _applyFilterCmd, _productViewCmd, _refreshCmd, _refreshFilterListCmd, _searchCmd;
        private Command<string> _filterTypeCmd, _sugListcmd;
        #endregion

        #region Properties
        public ObservableCollection<FilterBO> FilterList { get { return _filterList; } set { SetProperty(ref _filterList, value); } }
        public ObservableCollection<string> FilterTypeList { get { return _filterTypeList; } set { SetProperty(ref _filterTypeList, value); } }
        public IList<string> SugList { get { return _sugList; } set { SetProperty(ref _sugList, value); } }
        public string SearchTxt { get { return _searchTxt; } set { SetProperty(ref _searchTxt, value); } }
        public int SugListHeight { get { return _sugListHeight; } set { SetProperty(ref _sugListHeight, value); } }
        public bool SugListVisible { get { return _sugListVisible; } set { SetProperty(ref _sugListVisible, value); } }
        public bool FiltertypeVisibility { get { return _filtertypeVisibility; } set { SetProperty(ref _filtertypeVisibility, value); } }
        public bool ProductviewVisibility { get { return _productviewVisibility; } set { SetProperty(ref _productviewVisibility, value); } }

        /// <summary>
        /// The product-view options: which description is shown and which items are searched.
        /// </summary>
        public bool IsCatDesc { get { return _isCatDesc; } set { SetProperty(ref _isCatDesc, value); } }
        public bool IsClientDesc { get { return _isClientDesc; } set { SetProperty(ref _isClientDesc, value); } }
        public bool IsInfoDisplay { get { return _isInfoDisplay; } set { SetProperty(ref _isInfoDisplay, value); } }
        public bool IsSDIMPItem { get { return _isSDIMPItem; } set { SetProperty(ref _isSDIMPItem, value); } }
        public bool IsStoreroom { get { return _isStoreroom; } set { SetProperty(ref _isStoreroom, value); } }

        public Command ApplyFilterCmd { get { return _applyFilterCmd; } set { SetProperty(ref _applyFilterCmd, value); } }
        public Command ProductViewCmd { get { return _productViewCmd; } set { SetProperty(ref _productViewCmd, value); } }
        public Command RefreshCmd { get { return _refreshCmd; } set { SetProperty(ref _refreshCmd, value); } }
        public Command RefreshFilterListCmd { get { return _refreshFilterListCmd; } set { SetProperty(ref _refreshFilterListCmd, value); } }
        public Command SearchCmd { get { return _searchCmd; } set { SetProperty(ref _searchCmd, value); } }
        public Command<string> FilterTypeCmd { get { return _filterTypeCmd; } set { SetProperty(ref _filterTypeCmd, value); } }
        public Command<string> SugListcmd { get { return _sugListcmd; } set { SetProperty(ref _sugListcmd, value); } }
        #endregion
    }
}
