/*
 * Shows the details of one catalog item. The constructor builds a view model from the item it is
 * given, binds the page to it, and passes the view model's favourite and cart events on to this
 * page's own subscribers. Each time the page appears it asks the title view to refresh its counts
 * and reloads the favourite state from the local database. Taps on the long description switch its
 * line limit, and carousel moves update the image counter; errors are logged instead of thrown.
 */
using Acr.UserDialogs;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Tables;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CatalogItemDetailsScreen : ContentPage
    {
        CatItemDetViewModel CatItemDetVMObj;
        public event EventHandler<bool> PassIsFav;
        public event EventHandler<OrderLineItemsTable> UpdateCart;
        OrderLineItemBO newObj;

        public CatalogItemDetailsScreen(CatalogItemDetailsBO CatalogItemParam)
        {
            try
            {
                InitializeComponent();
                CatItemDetVMObj = new CatItemDetViewModel(this, CatalogItemParam);
                BindingContext = CatItemDetVMObj;
                // Passes the view model's favourite change on as PassIsFav, but only when
                // something has subscribed to it.
                CatItemDetVMObj.Isfav += (s, isfav) =>
                {
                    if (PassIsFav != null)
                        PassIsFav(this, isfav);
                };
                // Null cart items are dropped rather than passed on.
                CatItemDetVMObj.UpdateCart += (a, localitem) =>
                {
                    if (localitem != null && UpdateCart != null)
                        UpdateCart(this, localitem);
                };

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);

            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Returning true handles the back press, so the page stays open while the view
                // model reports the extended description as not closed.
                if (CatItemDetVMObj.IsExtDescClosed())
                {
                    return base.OnBackButtonPressed();
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // Returns false on error, so the press is not marked as handled.
                return false;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                MessagingCenter.Send("TitleView", "UpdateCartCount");
                MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");
                // Reads the favourite state again on every appearance, so changes made on other
                // pages show up here.
                CatItemDetVMObj.IsFav = App.Database.IsFavItem(CatItemDetVMObj.Manufacture, CatItemDetVMObj.MFGPartNum, CatItemDetVMObj.Supplier_Id, CatItemDetVMObj.ItemId);
                CatItemDetVMObj.FavIcon = CatItemDetVMObj.IsFav ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        private void ItemImage_SizeChanged(object sender, EventArgs e)
        {

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Switches between a four-line preview and no line limit.
                if (longdesc.MaxLines == 4)
                {
                    longdesc.MaxLines = int.MaxValue;
                }
                else
                {
                    longdesc.MaxLines = 4;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Event to position of image set in indicator
        /// </summary>
        private void carouselView_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            try
            {
                // Position is zero-based, so 1 is added; position 0 of 3 images gives "1/3".
                CatItemDetVMObj.ImageCount = (CatItemDetVMObj.Position + 1).ToString() + "/" + CatItemDetVMObj.ImageCarouselList.Count.ToString();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // Hides the counter when it can't be worked out.
                CountFrame.IsVisible = false;
            }
        }
    }
}
