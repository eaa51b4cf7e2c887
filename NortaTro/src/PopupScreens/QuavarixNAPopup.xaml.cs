/*
 * Lists items whose chosen quantity exceeds the available stock and asks the user to confirm. Each
 * of the two constructors fills the bound items collection, from either a comma-separated string
 * or order line objects, and sets WhichScreen. That value later decides how YesOrNoClicked
 * delivers the answer: as a ConfirmationResponse event or as a WarehouseQtyResponse message. Any
 * exception is logged, the top popup is popped and a short alert is shown.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Resources;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuavarixNAPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        // Different screen warnings could use this as boolean, for simplicity just using as string identity
        string WhichScreen;

        string _popupTitle;
        public string PopupTitle
        {
            get
            {
                return _popupTitle;
            }
            set
            {
                _popupTitle = value;
                // Passing null signals that every property changed, so all bindings on this page
                // refresh, not only the title.
                OnPropertyChanged(null);
            }
        }
        ObservableCollection<ItemList> _items;
        public ObservableCollection<ItemList> items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged(null);
            }
        }
        /// <summary>
        /// Subscribers receive the pressed button's text only when the popup was built from the
        /// string constructor.
        /// </summary>
        public EventHandler<string> ConfirmationResponse;
        /// <summary>
        /// Popup to alert what items are without enough stock
        /// </summary>
        /// <param name="content">The items and how many are needed</param>
        public QuavarixNAPopup(string content)
        {
            try
            {
                InitializeComponent();
                WhichScreen = "ShoppingCart";
                PopupTitle = AppResources.QuavarixPopup;
                BindingContext = this;
                items = new ObservableCollection<ItemList>();
                // Each entry must read id/chosen/available; for example, "A12/5/3, B7/2/0" gives
                // two rows, the first with ItemIds A12, QtyChosen 5 and QtyAvailable 3. An entry
                // with fewer than three parts throws IndexOutOfRangeException and ends in the
                // catch block.
                string[] entries = content.Split(',');
                string[] itemInfo;
                foreach (string entry in entries)
                {
                    // Trim removes the spaces left after each comma, so the id carries no leading
                    // space.
                    itemInfo = entry.Trim(' ').Split('/');
                    items.Add(new ItemList
                    {
                        QtyChosen = itemInfo[1],
                        ItemIds = itemInfo[0],
                        QtyAvailable = itemInfo[2],
                    });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                PopupNavigation.Instance.PopAsync(true);
                DependencyService.Get<IMessage>().ShortAlert("An internal error occurred");
            }
        }
        /// <summary>
        /// Popup to alert what items are without enough stock
        /// </summary>
        /// <param name="itemObj">List of orderLineItem objects with warehouse QTY</param>
        public QuavarixNAPopup(List<OrderLineItemBO> itemObj)
        {
            try
            {
                InitializeComponent();
                // The binding context is set before items exists, but the items setter raises a
                // change notification, so the list still appears.
                BindingContext = this;
                WhichScreen = "FavOrders";
                PopupTitle = "Change quantity for the following item(s) to the maximum available?";
                items = new ObservableCollection<ItemList>();
                // A null list throws here and is handled by the catch block below.
                itemObj.ForEach(item =>
                {
                    items.Add(new ItemList
                    {
                        QtyAvailable = item.QtyAvailable,
                        QtyChosen = item.QTY.ToString(),
                        ItemIds = item.ItemID,
                    });
                });
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                PopupNavigation.Instance.PopAsync(true);
                DependencyService.Get<IMessage>().ShortAlert("An internal error occurred");
            }
        }

        /// <summary>
        /// Press to confirm or negate the confirmation popup
        /// </summary>
        async void YesOrNoClicked(object sender, EventArgs e)
        {
            try
            {
                Button button = (Button)sender;
                // Any value other than the two cases sends nothing, but the popup still closes.
                switch (WhichScreen)
                {
                    case "ShoppingCart":
                        // The raw button text is passed on, so handlers must compare it
                        // themselves.
                        ConfirmationResponse?.Invoke(this, button.Text);
                        break;
                    case "FavOrders":
                        // Only the exact, case-sensitive text "Yes" sends true; every other button
                        // sends false.
                        if (button.Text.Equals("Yes"))
                            MessagingCenter.Send<QuavarixNAPopup, Boolean>(this, "WarehouseQtyResponse", true);
                        else
                            MessagingCenter.Send<QuavarixNAPopup, Boolean>(this, "WarehouseQtyResponse", false);
                        break;
                }
                // The response is sent before the popup is removed, so subscribers run while it is
                // still on the stack.
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await PopupNavigation.Instance.PopAsync(true);
                DependencyService.Get<IMessage>().ShortAlert("An internal error occurred");
            }
        }
    }
}
