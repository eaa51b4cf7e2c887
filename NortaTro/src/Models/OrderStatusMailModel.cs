/*
 * State for a screen that lists OrderStatusEmailListItem rows. Choosing a row is turned straight
 * into a command call, and the selection is then cleared. Each row carries a notifying IsTrue
 * flag.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class OrderStatusMailModel : BaseViewModel
    {
        private string _hearticon;
        private ObservableCollection<OrderStatusEmailListItem> _oseList;
        private OrderStatusEmailListItem _oseSelectedItem;
        private string _infoText;
        private bool _infoVisible;

        public ICommand FavPageCmd { get; set; }
        public ICommand OSEListItemTapped { get; set; }
        public ICommand CancelTapped { get; set; }
        public ICommand SubmitTapped { get; set; }
        public bool InfoVisible { get { return _infoVisible; } set { SetProperty(ref _infoVisible, value); } }
        public string InfoText { get { return _infoText; } set { SetProperty(ref _infoText, value); } }
        public string HeartIcon { get { return _hearticon; } set { SetProperty(ref _hearticon, value); } }
        public ObservableCollection<OrderStatusEmailListItem> OSEList { get { return _oseList; } set { SetProperty(ref _oseList, value); } }
        public OrderStatusEmailListItem OSESelectedItem
        {
            get { return _oseSelectedItem; }
            // A non-null value runs OSEListItemTapped and then resets the selection to null, which
            // lets the same row be chosen again. Setting null returns at once, so the view's own
            // clearing of the selection neither runs the command nor loops. OSEListItemTapped must
            // be assigned before any row is picked, or Execute is called on null.
            set
            {
                _oseSelectedItem = value;
                if (_oseSelectedItem == null)
                    return;
                OSEListItemTapped.Execute(_oseSelectedItem);
                _oseSelectedItem = null;
                // Raised after the reset, so the view reads back null and removes the row
                // highlight.
                OnPropertyChanged(nameof(OSESelectedItem));
            }
        }

    }

    public class OrderStatusEmailListItem : BaseViewModel
    {

        private bool _isTrue;

        public string OSEItem { get; set; }
        /// <summary>
        /// A notifying flag per row, so the view can update one row's checked state without
        /// rebuilding the list.
        /// </summary>
        public bool IsTrue { get { return _isTrue; } set { SetProperty(ref _isTrue, value); } }

    }
}
