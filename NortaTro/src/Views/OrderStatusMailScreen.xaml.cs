/*
 * Xamarin.Forms page that binds to its own OrderStatusMailViewModel and, on each appearance,
 * refreshes the favourite heart, asks the title view to update its cart and unread-notification
 * counts, and loads items from the API.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderStatusMailScreen : ContentPage
    {
        OrderStatusMailViewModel orderStatusMailViewModel;
        public OrderStatusMailScreen(bool Tabbarvisible)
        {
            InitializeComponent();
            orderStatusMailViewModel = new OrderStatusMailViewModel();
            // The constructor flag is copied onto the view model before it becomes the binding
            // context.
            orderStatusMailViewModel.TabbarVisible = Tabbarvisible;
            BindingContext = orderStatusMailViewModel;
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Favourite state is keyed by the page's type name and re-read on every
                // appearance.
                orderStatusMailViewModel.IsFavPage = App.Database.IsFavPage(typeof(OrderStatusMailScreen).Name);
                orderStatusMailViewModel.HeartIcon = orderStatusMailViewModel.IsFavPage ? "filled_heart" : "empty_heart";

                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");

                await orderStatusMailViewModel.GetItemsFromAPI();
            }
            catch (Exception ex)
            {
                // OnAppearing is async void, so failures from any step are logged here rather than
                // propagated.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
