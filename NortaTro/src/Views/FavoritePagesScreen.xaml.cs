/*
 * Binds the page to a new FavoritePagesViewModel and refreshes it each time the page appears, then
 * sends two messages so title view subscribers update cart and unread-notification counts. On
 * disappearing, it removes a NotificationScreen found at stack index 1 from the Shell navigation
 * stack. Exceptions in both lifecycle handlers are logged, not rethrown.
 */
using System;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class FavoritePagesScreen : ContentPage
    {
        FavoritePagesViewModel FavPagesVM;

        public FavoritePagesScreen()
        {
            InitializeComponent();
            // The same instance is kept in the field so OnAppearing can run its refresh command.
            BindingContext = FavPagesVM = new FavoritePagesViewModel();
        }

        protected override void OnAppearing()
        {
            try
            {
                App.IsPushNotificationAndroid = true;

                base.OnAppearing();
                // Runs on every appearance, so returning to the page reloads its data.
                FavPagesVM.RefreshCmd.Execute(null);

                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");
            }
            catch (Exception e) {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                #region Notification

                // to clear notification screen from forward page stack
                if (Shell.Current.Navigation.NavigationStack.Count >= 2)
                {
                    // Index 1 is the page just above the root, so a stack of [root,
                    // NotificationScreen, this page] becomes [root, this page].
                    var previousPage = Shell.Current.Navigation.NavigationStack[1];
                    if (previousPage != null && previousPage.GetType() == typeof(NotificationScreen))
                    {
                        Shell.Current.Navigation.RemovePage(previousPage);
                    }
                }
                #endregion Notification
            }
            catch (Exception e) {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
    }
}
