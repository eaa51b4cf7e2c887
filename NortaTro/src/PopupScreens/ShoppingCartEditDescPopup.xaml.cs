/*
 * Popup for editing one order line item's description. The constructor fills the Description entry
 * from the item. Done saves a non-blank entry to the database and the item, then closes every open
 * popup. Cancel closes them without saving.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Tables;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingCartEditDescPopup : PopupPage
    {
        private ShoppingCartViewModel shoppingCartViewModel;
        private OrderLineItemBO selectedlineItemBO;

        public ShoppingCartEditDescPopup(OrderLineItemBO lineItemBO)
        {
            InitializeComponent();
            // Kept for Done, which writes the edited text to the database and onto this item.
            selectedlineItemBO = lineItemBO;
            Description.Text = lineItemBO.ItemDesc;
        }

        void CancelClicked(System.Object sender, System.EventArgs e)
        {

            try
            {
                // Closes every popup on the stack, not only this one, with animation; errors are
                // logged, not shown.
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
            }
            catch (Exception er)
            {
                ExceptionHandling.writeExceptionData(er.ToString(),false);
            }

        }

        void DoneClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Blank or whitespace-only text such as "   " shows the alert and leaves the item
                // and database unchanged.
                if (!string.IsNullOrWhiteSpace(Description.Text.ToString()))
                {
                    // The database is updated first, so the item's description changes only if
                    // this call does not throw.
                    App.Database.UpdateNonCatItemDesc(selectedlineItemBO, Description.Text);
                    selectedlineItemBO.ItemDesc = Description.Text;
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
                    var shopCartTable = new OrderLineItemsTable();
                    
                }
                else
                {
                    DependencyService.Get<IMessage>().LongAlert(NortaTro.Resources.AppResources.ShoppingCartEdit);
                }
            }
            catch (Exception er)
            {
                ExceptionHandling.writeExceptionData(er.ToString(),false);
            }
        }
    }
}
