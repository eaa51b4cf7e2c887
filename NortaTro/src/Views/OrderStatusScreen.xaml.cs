/*
 * A Xamarin.Forms page for looking up order statuses, whose three constructors each build an
 * OrderStatusViewModel and bind it as the page's context. Search bar text is handed to the view
 * model's search, and checkbox changes go to its selection handler. Item selection is cleared when
 * the page disappears, and on back press, where a press with items selected only clears them.
 * Appearing refreshes title-bar counts, runs the device check and sets the favourite heart. Every
 * method catches its exceptions and logs them through ExceptionHandling instead of rethrowing.
 */
using Rg.Plugins.Popup.Extensions;

using System;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Models;
using NortaTro.Tables;

using static NortaTro.ViewModels.OrderStatusViewModel;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderStatusScreen : ContentPage
    {
        private ViewModels.OrderStatusViewModel OSVMObj;
        /// <summary>
        /// Held per page so the back handler can hide the progress popup.
        /// </summary>
        PopupScreens.ProgressBarView progressBar = new PopupScreens.ProgressBarView();
        public OrderStatusScreen()
        {
            try
            {
                InitializeComponent();

                OSVMObj = new ViewModels.OrderStatusViewModel();
                BindingContext = OSVMObj;

                // The parameterless constructor pre-fills the search bar with the stored order
                // header's work order, but only when a header exists and its work order is not
                // blank.
                var master = App.Database.GetOrderHeader();
                if (master != null)
                {
                    if (!string.IsNullOrWhiteSpace(master.WorkOrder))
                    {
                        Searchbar.Text = master.WorkOrder;
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Clears every item's selection and turns selection mode off, so the page does not
                // come back still in selection mode.
                foreach (var item in OSVMObj.OrderStatusObj.ItemList)
                {
                    item.IsSelected = false;
                }
                OSVMObj.SelectionMode = false;

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public OrderStatusScreen(ObservableCollection<OrderStatusBO> WoOrderstatuslist)
        {
            try
            {
                InitializeComponent();
                OSVMObj = new ViewModels.OrderStatusViewModel(WoOrderstatuslist);
                BindingContext = OSVMObj;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public OrderStatusScreen(ObservableCollection<OrderStatusBO> WoOrderstatuslist, string orderno, bool IsWorkOrder = false)
        {
            try
            {
                InitializeComponent();
                OSVMObj = new ViewModels.OrderStatusViewModel(WoOrderstatuslist, orderno, IsWorkOrder);
                BindingContext = OSVMObj;
                // Shows the passed order number in the search bar, the same value given to the
                // view model.
                Searchbar.Text = orderno;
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
                // Cancels the view model's token source so its pending work stops, then hides the
                // progress popup.
                OSVMObj.tokensource.Cancel();
                progressBar.HideProgressBar();
                // If any item is selected, the press only clears the selection and returns true to
                // keep the page. For example, with two items ticked, the first press unticks both
                // and the second press goes back.
                if (OSVMObj.OrderStatusObj.ItemList.Where(item => item.IsSelected).Count() > 0)
                {
                    foreach (var item in OSVMObj.OrderStatusObj.ItemList)
                    {
                        item.IsSelected = false;
                    }
                    return true;
                }


                return base.OnBackButtonPressed();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // Returning true after an error consumes the back press, so the page stays open.
                return true;
            }
        }

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                OSVMObj.SelectOrderTapped();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                App.IsPushNotificationAndroid = true;
                // Asks the title view to refresh the cart count and the unread notification count.
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");
                base.OnAppearing();
                InternetConnectionStatusClass.OnInternetConnectionStatusChange(false);
                IFingurePrint objIFingurePrint = DependencyService.Get<IFingurePrint>();
                // The check runs only when the platform registers an IFingurePrint implementation.
                if (objIFingurePrint != null) {
            await objIFingurePrint.DeviceAndAppBreachCheck();
                }
            App.IsFingurePrintPopupScheduled = false;
                // Hides the not-found message when the last response holds at least one item.
                if (OSVMObj != null && OSVMObj.orderStatusResponseBO != null)
                {
                    if (OSVMObj.orderStatusResponseBO.ItemList != null && OSVMObj.orderStatusResponseBO.ItemList.Count > 0)
                    {
                        OSVMObj.NotFoundVisible = false;
                    }
                }
                // Favourite state is looked up by the page name, and the heart icon follows it:
                // filled when favourite, empty otherwise.
                OSVMObj.IsFavPage = App.Database.IsFavPage("OrderStatusScreen");
                OSVMObj.HeartIcon = OSVMObj.IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }
        private void Searchbar_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                OSVMObj.SearchOrder(Searchbar.Text);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void Tip_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Toggles the tip between one and three lines: 1 becomes 3, and any other value
                // becomes 1.
                tip2.MaxLines = tip2.MaxLines == 1 ? 3 : 1;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
