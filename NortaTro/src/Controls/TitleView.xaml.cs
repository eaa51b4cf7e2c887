using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using NortaTro.Tables;
using NortaTro.ViewModels;
using NortaTro.Common;

namespace NortaTro.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TitleView : ContentView
    {

        public TitleView()
        {
            InitializeComponent();
            // Assumes a current user row exists. Until that user accepts the terms, the cart area
            // ignores taps.
            UserProfileTable MyUserDetails = App.Database.GetCurrentUserDetails();
            CartView.IsEnabled= MyUserDetails.IsAccptTermsandCond;
            // The database name label is filled in only when the app is not marked as using
            // production and a "DBName" property exists. Otherwise it is left untouched.
            if (Preferences.Get("IsPRODDB", false) == false)
            {
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("DBName"))
                {
                    try
                    {
                        DBNameText.Text = Convert.ToString(Xamarin.Forms.Application.Current.Properties["DBName"]);
                        DBNameText.IsVisible= true;
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandling.writeExceptionData(ex.ToString());
                    }
                }
            }
            // Recomputes the cart badge on each "UpdateCartCount" message. The total is the cart
            // item count plus one per interactive diagram item, so 3 cart items and 2 diagram
            // items show 5.
            MessagingCenter.Subscribe<string>(this, "UpdateCartCount", (message) =>
            {
                try
                {
                    SQLiteDataAccess OrderDataAccess = new SQLiteDataAccess();
                    int TotalItemCount = OrderDataAccess.getCartItemCount();
                    List<InteractiveDiagramItemsTable> InteractiveItems = OrderDataAccess.GetAllInteractiveItems();
                    if (InteractiveItems != null)
                    {
                        if (InteractiveItems.Count > 0)
                        {
                            int InteractiveCount = InteractiveItems.Count;
                            TotalItemCount += InteractiveCount;
                        }
                    }
                    // Forwards the change so the flyout menu refreshes its own cart count. This is
                    // sent before the badge here is updated, and on every platform.
                    MessagingCenter.Send<string>("flyout", "UpdateMenuCartCount");
                    // On iOS the badge is updated directly on the calling thread. On other
                    // platforms the update is posted to the main thread, because a message may
                    // arrive from a background thread.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        try
                        {
                            // A zero total hides the badge rather than showing "0". The text is
                            // set only when the badge is shown, so a hidden badge keeps its last
                            // number.
                            if (TotalItemCount == 0)
                            {
                                TotalCartItemsCount.IsVisible = false;
                            }
                            else
                            {
                                TotalCartItemsCount.IsVisible = true;
                                TotalCartItemsCount.Text = TotalItemCount.ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandling.writeExceptionData(ex.ToString());
                        }
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                if (TotalItemCount == 0)
                                {
                                    TotalCartItemsCount.IsVisible = false;
                                }
                                else
                                {
                                    TotalCartItemsCount.IsVisible = true;
                                    TotalCartItemsCount.Text = TotalItemCount.ToString();
                                }
                            }
                            catch (Exception ex)
                            {
                                ExceptionHandling.writeExceptionData(ex.ToString());
                            }

                        });
                    }
                }
                catch(Exception)
                {

                }
            });
            MessagingCenter.Subscribe<string>(this, "UpdateNotificationUnReadCount", (message) =>
            {
                try
                {
                    BindNotificationBadgeCount();
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString());
                }
            });
            // Both requests are sent only after both subscriptions exist, so this instance handles
            // them and draws its badges once at creation.
            MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");
            MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
        }
        /// <summary>
        /// Adds one to the stored unread count after a push notification arrives. A missing row, or
        /// a count of zero or less, restarts at 1, and the row is always saved with SNo 1. A stored
        /// 7 becomes 8.
        /// </summary>
        public static void UpdateNotificationCountAfterRecevingPushNotification()
        {
            try
            {
                NotificationCountTable NotCountTable = App.Database.GetUnArchiveNotificationCount();
                NotificationCountTable NotificationCountDetails;
                if (NotCountTable != null)
                {
                    if (NotCountTable.NotificationCount > 0)
                    {
                        NotificationCountDetails = new NotificationCountTable()
                        {
                            NotificationCount = NotCountTable.NotificationCount + 1,
                            SNo = 1
                        };
                    }
                    else
                    {
                        NotificationCountDetails = new NotificationCountTable()
                        {
                            NotificationCount = 1,
                            SNo = 1
                        };
                    }
                }
                else
                {
                    NotificationCountDetails = new NotificationCountTable()
                    {
                        NotificationCount = 1,
                        SNo = 1
                    };
                }
                App.Database.SaveUnArchiveNotificationCount(NotificationCountDetails);
                // Tells every live TitleView to redraw its bell badge from the saved count.
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        public void BindNotificationBadgeCount()
        {
            try
            {
                NotificationCountTable UnReadCountTable = App.Database.GetUnArchiveNotificationCount();
                // A missing row and a count of zero or less both hide the bell badge.
                if (UnReadCountTable != null)
                {
                    if (UnReadCountTable.NotificationCount > 0)
                    {
                        TotalNotificationUnReadCount.IsVisible = true;
                        // The badge is 20 units wide, so counts above 99 show "99+". A count of 99
                        // still shows "99".
                        if (UnReadCountTable.NotificationCount > 99)
                        {
                            TotalNotificationUnReadCount.Text = "99+";
                        }
                        else
                        {
                            TotalNotificationUnReadCount.Text = UnReadCountTable.NotificationCount.ToString();
                        }
                    }
                    else
                    {
                        TotalNotificationUnReadCount.IsVisible = false;
                    }
                }
                else
                {
                    TotalNotificationUnReadCount.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }

        }
        /// <summary>
        /// Always sends the user to the home page route. It returns true once the navigation has
        /// started, without waiting for it to finish.
        /// </summary>
        protected bool OnBackButtonPressed()
        {
            try
            {
                Shell.Current.GoToAsync("//HomePageScreen");
                return true;
            }
            catch(Exception)
            {
                return false;
            }
            
        }
    }
}
