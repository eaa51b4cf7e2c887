/*
 * Runs the delivery step of an order, where the user picks a delivery method for each supplier
 * group, a ship-to address and pickup stores. Each constructor wires property-path bindings first
 * and then sets a ShoppingCartViewModel as binding context, so every label, list, button and
 * dropdown resolves against that one model. Choosing a method writes it to both the view model and
 * the visible group, and a pick-up choice also fills that group's store list after a location
 * lookup.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;
using Plugin.BreachDetector;

namespace NortaTro.Views
{
    public partial class DeliveryOptionScreen : ContentPage
    {
        ShoppingCartViewModel ViewModel => (ShoppingCartViewModel)this.BindingContext;
        public DeliveryOptionScreen()
        {
            InitializeComponent();
            ApplyBindings();
            // This view model is created here and shared with no caller, so choices made on this
            // page stay in it.
            BindingContext = new ShoppingCartViewModel();
        }

        /// <summary>
        /// Opened from the cart with the cart's own view model, so the delivery choices made here
        /// land on the order that is placed.
        /// </summary>
        public DeliveryOptionScreen(ShoppingCartViewModel viewModel)
        {
            InitializeComponent();
            ApplyBindings();
            BindingContext = viewModel;
        }

        async void DeliveryMethodListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing the selection below raises this event again with a null item, which
                // this type test skips. First throws when no group is visible, and the catch then
                // logs it with nothing set.
                if (e.SelectedItem is string method)
                {
                    // The chosen method belongs to the supplier group on show.
                    var group = ViewModel.GroupedOrderList.First(x => x.IsVisible);
                    ViewModel.SelectedDeliveryMethod = method;
                    group.SelectedDeliveryMethod = method;
                    ViewModel.IsDeliveryMethodListVisible = false;
                    // Only the exact string "Pick-Up" starts the store lookup; any other method
                    // only updates the text and hides the list.
                    if (method == "Pick-Up")
                    {
                        // The group's pickup stores near the phone, as SetDeliveryMethod finds them for a pick-up-only supplier.
                        await ViewModel.SCScreen.GetCurrentLocation(true, group);
                        // Copying after the await reads storeList once the lookup has finished,
                        // and gives the group a collection of its own.
                        group.StoreList = new ObservableCollection<StoreList>(ViewModel.storeList.ToList());
                    }
                }
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                // The handler is async void, so no caller can await it; exceptions are logged here
                // instead of escaping.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Only property paths are used, so nothing binds until BindingContext is set, and the
        /// bindings then follow whichever view model it holds.
        /// </summary>
        void ApplyBindings()
        {
            // Each store row template receives this page through parentValues.
            PickupStoreList.ItemTemplate = new DataTemplate(new StoreRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            SupplierList.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ShoppingCartViewModel.GroupedOrderList));

            DeliveryMethodText.SetBinding(Label.TextProperty, nameof(ShoppingCartViewModel.SelectedDeliveryMethod));
            var deliveryMethodTap = new TapGestureRecognizer();
            deliveryMethodTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ShoppingCartViewModel.DeliveryMethodTapCmd));
            DeliveryMethodText.GestureRecognizers.Add(deliveryMethodTap);

            shipto_entry.SetBinding(Entry.TextProperty, "CurrentOrderDetails.ShipToDisplayName");

            shiptoListView.SetBinding(ListView.IsVisibleProperty, nameof(ShoppingCartViewModel.IsDeliveryOptionShipToListVisible));
            shiptoListView.SetBinding(ListView.ItemsSourceProperty, nameof(ShoppingCartViewModel.DeliveryOptionShiptolist));
            shiptoListView.SetBinding(ListView.HeightRequestProperty, nameof(ShoppingCartViewModel.DeliveryOptionShipToListHeight));

            PhoneNumberText.SetBinding(Label.IsVisibleProperty, nameof(ShoppingCartViewModel.DeliveryOptionIsStorePhNumberVisible));
            PhoneNumberText.SetBinding(Label.TextProperty, nameof(ShoppingCartViewModel.DeliveryOptionPhoneNumber));

            BackButton.SetBinding(Button.CommandProperty, nameof(ShoppingCartViewModel.CancelOrderCommand));
            SubmitButton.SetBinding(Button.CommandProperty, nameof(ShoppingCartViewModel.DeliveryOptionSumbitCmd));

            QuavarixDDList.SetBinding(CollectionView.ItemsSourceProperty, nameof(ShoppingCartViewModel.DropdownList));
            // TwoWay lets a selection in the dropdown write back into DDTap on the view model.
            QuavarixDDList.SetBinding(CollectionView.SelectedItemProperty, nameof(ShoppingCartViewModel.DDTap), BindingMode.TwoWay);
        }
    }
}
