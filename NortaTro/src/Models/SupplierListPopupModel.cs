using System.Collections.ObjectModel;
using NortaTro.BOs;

namespace NortaTro.Models
{
    /// <summary>
    /// State of the supplier-list popup: the suppliers of one item, its long description and
    /// whether it is a favourite.
    /// </summary>
    public class SupplierListPopupModel : ViewModels.BaseViewModel
    {
        private ObservableCollection<SearchListBO> _supplierList;
        private string _longDesc;
        private bool _isFav;

        public ObservableCollection<SearchListBO> SupplierList { get { return _supplierList; } set { SetProperty(ref _supplierList, value); } }
        public string LongDesc { get { return _longDesc; } set { SetProperty(ref _longDesc, value); } }
        public bool IsFav { get { return _isFav; } set { SetProperty(ref _isFav, value); } }
    }
}
