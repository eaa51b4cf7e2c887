/*
 * Prepares a detail screen for one catalog item. The constructor stores the item, then uses a
 * screen key to pick a localized title from AppResources and switch on one of five section flags.
 * Every property setter goes through SetProperty, and the title and flags are set only once, at
 * construction.
 */
using NortaTro.BOs;
using NortaTro.Resources;

namespace NortaTro.ViewModels
{
    public class SpecificItemDetViewModel: BaseViewModel
    {
        string _screenTitle;
        public string ScreenTitle
        {

            get { return _screenTitle; }
            set { SetProperty(ref _screenTitle, value); }
        }
        /// <summary>
        /// The five visibility flags start out false, and the constructor sets at most one of them
        /// to true, so at most one section shows.
        /// </summary>
        bool _itemDetailsVisible;
        public bool ItemDetailsVisible
        {

            get { return _itemDetailsVisible; }
            set { SetProperty(ref _itemDetailsVisible, value); }
        }
        bool _binLocationVisible;
        public bool BinLocationVisible
        {

            get { return _binLocationVisible; }
            set { SetProperty(ref _binLocationVisible, value); }
        }
        bool _issuesVisible;
        public bool IssuesVisible
        {

            get { return _issuesVisible; }
            set { SetProperty(ref _issuesVisible, value); }
        }
        bool _transactionsVisible;
        public bool TransactionsVisible
        {

            get { return _transactionsVisible; }
            set { SetProperty(ref _transactionsVisible, value); }
        }
        bool _purchaseHistVisible;
        public bool PurchaseHistVisible
        {

            get { return _purchaseHistVisible; }
            set { SetProperty(ref _purchaseHistVisible, value); }
        }
        CatItemDetailsBO _catItemDetailsObj;
        public CatItemDetailsBO CatItemDetailsObj
        {

            get { return _catItemDetailsObj; }
            set { SetProperty(ref _catItemDetailsObj, value); }
        }

        /// <summary>
        /// ScreenName must match a case label exactly, case included. For example, "binloc" falls
        /// through to default.
        /// </summary>
        public SpecificItemDetViewModel(CatItemDetailsBO CatItemDetObj, string ScreenName)
        {
            // The item is stored before the switch, so it is kept even when the key matches no
            // case.
            CatItemDetailsObj = CatItemDetObj;
            switch (ScreenName)
            {
                case "ItemDetails":
                    ScreenTitle = AppResources.ItemDetails;
                    ItemDetailsVisible = true;
                    break;
                case "BinLoc":
                    ScreenTitle = AppResources.InventoryDet;
                    BinLocationVisible = true;
                    break;
                case "Issues":
                    ScreenTitle = AppResources.Issues;
                    IssuesVisible = true;
                    break;
                case "Transactions":
                    ScreenTitle = AppResources.Transactions;
                    TransactionsVisible = true;
                    break;
                case "PurchaseHist":
                    ScreenTitle = AppResources.PurchaseHistory;
                    PurchaseHistVisible = true;
                    break;
                // An unmatched key leaves ScreenTitle null and every section flag false.
                default:
                    break;
            }
        }
    }
}
