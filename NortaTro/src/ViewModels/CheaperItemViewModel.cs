using System;
using System.Windows.Input;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Offers a cheaper item in place of the one being ordered. Accept puts the cheaper item in
    /// the cart, Decline keeps the original, and View details opens the cheaper item. The popup is
    /// dismissed with "Accept", "Decline" or "ViewDetails" (null when closed) for its opener.
    /// </summary>
    public class CheaperItemViewModel : BaseViewModel
    {
        private readonly CheaperItemPopup Popup;
        public SearchListBO ItmObj { get; }
        public ImageSource ItemImageSource { get; }
        public string Description { get; }
        public string ItemID { get; }
        public string Manufacturer { get; }
        public string MfgPartNum { get; }
        public string UOM { get; }
        public string SupplierName { get; }
        /// <summary>
        /// With stock on hand the heading reads "Qty available" next to the quantity; without, it
        /// reads "Ships by" with the delivery time across both columns and the quantity ("0") is
        /// hidden.
        /// </summary>
        public string QtyHeading { get; }
        public string QtyAvailable { get; }
        public int ColumnSpanShipsBy { get; }

        public ICommand CloseCommand { get; }
        public ICommand DeclineBtnCommand { get; }
        public ICommand AddToCartCommand { get; }
        public ICommand ViewDetailsCommand { get; }
        public ICommand IncreaseQtyCmd { get; }
        public ICommand DecreaseQtyCmd { get; }

        public CheaperItemViewModel(CheaperItemPopup popup, SearchListBO SrcBO)
        {
            Popup = popup;
            ItmObj = SrcBO;
            ItemImageSource = SrcBO.ImgUrl;
            Description = SrcBO.CatalogDesc;
            ItemID = SrcBO.ItemId;
            Manufacturer = SrcBO.Manufacturer;
            MfgPartNum = SrcBO.MFGPartNumber;
            UOM = SrcBO.UOM;
            SupplierName = SrcBO.Supplier;
            bool inStock = SrcBO.QuantityonHand > 0;
            QtyHeading = inStock ? AppResources.QtyAvailable : AppResources.Shipsby + " " + SrcBO.DeliversBy;
            QtyAvailable = inStock ? SrcBO.QuantityonHand.ToString() : "0";
            ColumnSpanShipsBy = inStock ? 1 : 2;
            // The quantity steps by the item's minimum order quantity (1 when it has none).
            double step = SrcBO.min_order_qty > 0 ? SrcBO.min_order_qty : 1;
            CloseCommand = new Command(() => Popup.Dismiss(null));
            DeclineBtnCommand = new Command(() => Popup.Dismiss("Decline"));
            IncreaseQtyCmd = new Command(() => ItmObj.Quantity += step);
            DecreaseQtyCmd = new Command(() =>
            {
                if (ItmObj.Quantity - step >= step)
                {
                    ItmObj.Quantity -= step;
                }
            });
            AddToCartCommand = new Command(() =>
            {
                try
                {
                    Popup.Dismiss("Accept");
                    new FormsValidationHelper(ItmObj);
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
            });
            ViewDetailsCommand = new Command(async () =>
            {
                try
                {
                    Popup.Dismiss("ViewDetails");
                    await Shell.Current.Navigation.PushAsync(new CatalogItemDetailsScreen(new CatalogItemDetailsBO
                    {
                        SearchList = ItmObj,
                        ItemId = ItmObj.ItemId,
                        Manufacturer = ItmObj.Manufacturer,
                        SupplierId = ItmObj.SupplierId,
                        MFGPartNumber = ItmObj.MFGPartNumber,
                        QTY = Convert.ToInt32(ItmObj.Quantity),
                    }));
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
            });
        }
    }
}
