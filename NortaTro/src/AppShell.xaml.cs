using System;
using System.Linq;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Sharpnado.MaterialFrame;
using Xamarin.Forms;
using FFImageLoading;
using Xamarin.Essentials;
using NortaTro.Common;

namespace NortaTro
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Sets up the shell: view model, routes and message subscriptions; any failure during
        /// setup is logged rather than thrown.
        /// </summary>
        public AppShell()
        {

            try
            {

                InitializeComponent();

                // The view model is also stored in App.AppShellVMOBj so the cart-count handler can
                // reach it.
                BindingContext = App.AppShellVMOBj = new AppShellViewModel();


                Initializer.Initialize(false, false);
                Routing.RegisterRoute(nameof(ForgotPasswordScreen), typeof(ForgotPasswordScreen));
                Routing.RegisterRoute(nameof(ShoppingCartScreen), typeof(ShoppingCartScreen));
                Routing.RegisterRoute(nameof(SourceNonCatEntryScreen), typeof(SourceNonCatEntryScreen));
                Routing.RegisterRoute(nameof(NotificationScreen), typeof(NotificationScreen));



                MessagingCenter.Subscribe<string, int>(this, "hi", (s, idx) =>
                {
                    // idx indexes the sections of the item on screen: a shell replaced by a new
                    // one (sign-out) gets the message too until it is collected.
                    Shell.Current.CurrentItem = Shell.Current.CurrentItem.Items[idx];

                });

                MessagingCenter.Subscribe<string>(this, "userprofile", (s) =>
                {
                    // First() throws when no item has the UserProfile title.
                    var objAct = Items.Where(x => x.Title == AppResources.UserProfile).First();
                    CurrentItem = objAct;
                });


                MessagingCenter.Subscribe<string>("flyout", "UpdateMenuCartCount", (message) =>
                {
                    try
                    {
                        App.AppShellVMOBj.GetShoppingCartCount();
                    }
                    catch (Exception)
                    {
                        //Do nothing
                    }
                });
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        public static void ClearPagesOnLogout()
        {
            Routing.UnRegisterRoute(nameof(ForgotPasswordScreen));
            Routing.UnRegisterRoute(nameof(ShoppingCartScreen));
            // SourceNonCatEntryScreen is not unregistered here, so its route stays registered
            // after logout.
            Routing.UnRegisterRoute(nameof(NotificationScreen));

            // Signed out, the home page skips its pass (it would read the wiped user) until the
            // next sign-in reaches it; the sign-in page is shown first, so the cleared stacks
            // uncover no page on the wiped data.
            App.IsPushNotificationAndroid = false;
            Shell.Current.CurrentItem = Shell.Current.Items.First(item => item.CurrentItem.CurrentItem.Route == nameof(LoginScreen));
            ClearPages();


        }


        public static void ClearPages()
        {
            foreach (ShellItem sItem in Shell.Current.Items)
            {
                foreach (ShellSection sec in sItem.Items)
                {
                    //remove all pages from navstack
                    var currentCount = sec.Navigation.NavigationStack.Count - 1; //pop all but the root element
                    // A stack holding only its root gives a count of zero, so nothing is removed.
                    while (currentCount-- > 0)
                    {
                        // Removes the page above the root each time, so only the root is shown
                        // again (a page below the top, uncovered, would appear on wiped data at
                        // logout); index 0, the root page, is never removed.
                        sec.Navigation.RemovePage(sec.Navigation.NavigationStack[1]);
                    }

                }

            }
        }

    }
}
