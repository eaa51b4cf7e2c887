/*
 * Builds an order status item list page in code: a list bound to the order's items, an empty-state
 * label laid over it, and a row of pick-up and buy controls beneath. Each control gets its data,
 * visibility and commands through bindings on the page's BindingContext, so nothing shows or acts
 * until a view model is assigned. The page also forwards the app's cart quantity change event to
 * the view model's cart count command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderStatusItemListScreen : ContentPage
    {
        public OrderStatusItemListScreen()
        {
            BuildLayout();
            ((App)Application.Current).CartQuantChanged += OrderStatusItemListScreen_CartQuantChanged;
        }

        private void BuildLayout()
        {
            ItemList = new CollectionView();
            // The path resolves against the BindingContext, so the list stays empty until that
            // context has an OrderStatusObj with an OdrList.
            ItemList.SetBinding(ItemsView.ItemsSourceProperty, "OrderStatusObj.OdrList");

            var notFoundLabel = new Label
            {
                Text = "No items found",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            notFoundLabel.SetBinding(IsVisibleProperty, "NotFoundVisible");

            var allPickedUpCheckBox = new CheckBox();
            allPickedUpCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsAllItemsPickedup");
            // The checkbox and the pick-up button share one visibility binding, so they appear and
            // hide together.
            allPickedUpCheckBox.SetBinding(IsVisibleProperty, "SelectionMode");

            var pickupButton = new Button { Text = "Pick up" };
            pickupButton.SetBinding(Button.CommandProperty, "CheckedItemPickupCmd");
            pickupButton.SetBinding(IsVisibleProperty, "SelectionMode");

            var buyButton = new Button { Text = "Buy" };
            buyButton.SetBinding(Button.CommandProperty, "BuyCheckItemsCmd");
            buyButton.SetBinding(IsVisibleProperty, "IsBuyCheckedVisible");

            var actions = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { allPickedUpCheckBox, pickupButton, buyButton }
            };

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            // The list and the label share cell 0,0. The label is added later, so it is drawn on
            // top of the list.
            grid.Children.Add(ItemList, 0, 0);
            grid.Children.Add(notFoundLabel, 0, 0);
            // Row 1 is Auto-sized, so the action row takes only the height it needs and the list
            // fills the rest.
            grid.Children.Add(actions, 0, 1);

            Content = grid;
        }

        /// <summary>
        /// Nothing happens if the BindingContext is not an OrderStatusViewModel.
        /// </summary>
        private void OrderStatusItemListScreen_CartQuantChanged()
        {
            (BindingContext as OrderStatusViewModel)?.UpdateCartCountCmd.Execute(null);
        }
    }
}
