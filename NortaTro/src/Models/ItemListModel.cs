/*
 * Holds what an order line-item list binds to: the items, visibility flags for reorder, delete,
 * approve/decline and edit, a page title, a favourite icon value and a multi-select switch. The
 * eleven action commands and OnItemTapped are auto-properties supplied from outside. The flags are
 * plain values that the class itself never works out.
 */
using System.Windows.Input;
using NortaTro.BOs;
using System.Collections.ObjectModel;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class ItemListModel : BaseViewModel
    {
        /// <summary>
        /// The backing field for ItemList; the property that uses it is further down.
        /// </summary>
        ObservableCollection<OrderLineItemBO> _ItemList;
        /// <summary>
        /// All command properties here are null until assigned, and their setters raise no
        /// notification, so they must be set before binding.
        /// </summary>
        public ICommand ApproveCmd { get; set; }
        public ICommand DeclineCmd { get; set; }
        public ICommand SelectAllCmd { get; set; }
        public ICommand QtyIncreaseCmd { get; set; }
        public ICommand QtyDecreaseCmd { get; set; }
        public ICommand ReOrderCmd { get; set; }
        public ICommand BackCmd { get; set; }
        public ICommand CancelCmd { get; set; }
        public ICommand ItemTapCmd { get; set; }
        public ICommand OrderDeleteCmd { get; set; }
        public ICommand OrderUnDeleteCmd { get; set; }
        bool _ReorderVisiblity;
        public bool ReorderVisiblity
        {
            get { return _ReorderVisiblity; }
            set { SetProperty(ref _ReorderVisiblity, value); }
        }
        bool _DeleteVisiblity;
        public bool DeleteVisiblity
        {
            get { return _DeleteVisiblity; }
            set { SetProperty(ref _DeleteVisiblity, value); }
        }

        bool _NoRecordsError;
        /// <summary>
        /// Starts false. It is not worked out from ItemList, so it has to be set whenever the list
        /// is loaded empty.
        /// </summary>
        public bool NoRecordsError
        {
            get { return _NoRecordsError; }
            set { SetProperty(ref _NoRecordsError, value); }
        }

        /// <summary>
        /// This backing field is public, so writes to it bypass the SetProperty call that the
        /// TitlePage setter makes.
        /// </summary>
        public string _titlePage;

        public string TitlePage
        {
            get { return _titlePage; }
            set { SetProperty(ref _titlePage, value);}
        }
        bool _PAStatus_ADBtnVisible;

        public bool PAStatus_ADBtnVisible
        {
            get { return _PAStatus_ADBtnVisible; }
            set { SetProperty(ref _PAStatus_ADBtnVisible, value); }
        }

        string _favIcon;

        public string FavIcon
        {
            get { return _favIcon; }
            set { SetProperty(ref _favIcon, value); }
        }
        bool _multiSelectMode;

        /// <summary>
        /// Starts false. Nothing here clears item selections when it turns off; that is up to the
        /// code handling SelectAllCmd and taps.
        /// </summary>
        public bool MultiSelectMode
        {
            get { return _multiSelectMode; }
            set { SetProperty(ref _multiSelectMode, value); }
        }
        bool _editIconVisible;

        public bool EditIconVisible
        {
            get { return _editIconVisible; }
            set { SetProperty(ref _editIconVisible, value); }
        }

        /// <summary>
        /// Both OnItemTapped and ItemTapCmd exist as separate commands; each must be assigned for
        /// any binding that uses it.
        /// </summary>
        public ICommand OnItemTapped { get; set; }
        
        public ObservableCollection<OrderLineItemBO> ItemList
        {
            get { return _ItemList; }
            set { SetProperty(ref _ItemList, value); }
        }
    }
}
