/*
 * Refreshes the order status page each time it appears: it asks the title view to update the cart
 * and unread-notification counts, hides the not-found state when loaded items exist, and reloads
 * the favourite flag and heart icon from the local database.
 */
using System;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;
using NortaTro.BOs;
using NortaTro.Services;
using Xamarin.CommunityToolkit.Extensions;

namespace NortaTro.Views
{
    public partial class OrderStatusScreen : ContentPage
    {
        protected override async void OnAppearing()
        {
            try
            {
                App.IsPushNotificationAndroid = true;
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");
                base.OnAppearing();
                if (OSVMObj != null && OSVMObj.orderStatusResponseBO != null)
                {
                    // The not-found state is only hidden here, so an empty or missing list leaves
                    // its visibility unchanged.
                    if (OSVMObj.orderStatusResponseBO.ItemList != null && OSVMObj.orderStatusResponseBO.ItemList.Count > 0)
                    {
                        OSVMObj.NotFoundVisible = false;
                    }
                }
                OSVMObj.IsFavPage = App.Database.IsFavPage("OrderStatusScreen");
                OSVMObj.HeartIcon = OSVMObj.IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, since this is an async void override.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
