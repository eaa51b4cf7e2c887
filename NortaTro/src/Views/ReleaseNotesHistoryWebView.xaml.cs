/*
 * Shows a release-notes history web page for the current user in a WebView, with the base address
 * taken from stored preferences. The constructor picks the address, OnAppearing appends an encoded
 * query of user details and stored secure values and loads it, and the two navigation handlers
 * swap a loading label for the WebView. The isFirstLoad flag makes only the first navigation show
 * that label. When the page is left, a stored flag decides whether a work-order history popup
 * follows.
 */
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using NortaTro.Common;
using NortaTro.Dependencies;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReleaseNotesHistoryWebView : ContentPage
    {
        /// <summary>
        /// Base page address, replaced in the constructor by the stored preference; the navigation
        /// handlers also use it with Contains to recognise their own pages.
        /// </summary>
        public string ReleaseNotesHistoryURL = " ";

        /// <summary>
        /// Stays true until the first Navigating or Navigated event ends, whatever that event's
        /// URL, so later navigations keep the WebView shown instead of the label.
        /// </summary>
        bool isFirstLoad = true;
        public ReleaseNotesHistoryWebView()
        {
            try
            {
                InitializeComponent();
                // Hide the AppShell's Flyout Menu
                Shell.Current.FlyoutIsPresented = false;
                // A missing key yields the default "nothing", which passes the checks below and
                // becomes the address.
                string jalvaviaURL = Preferences.Get("JalvaviaURL", "nothing");
                if (jalvaviaURL != null && !string.IsNullOrEmpty(jalvaviaURL) && !string.IsNullOrWhiteSpace(jalvaviaURL))
                {
                    ReleaseNotesHistoryURL = jalvaviaURL;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }



        protected async override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                if (Preferences.ContainsKey("IsFromSC"))
                {
                    // Flags are stored as strings, so the match is against the text of bool true,
                    // "True".
                    if (Preferences.Get("IsFromSC", false.ToString()) == true.ToString())
                    {
                        // Both flags are cleared before the await, so a later disappearance shows
                        // no popup unless the flag is set again.
                        Preferences.Set("IsWOHistoryShow", false.ToString());
                        // write if is from SC is false
                        Preferences.Set("IsFromSC", false.ToString());
                        Tables.OrderDetailsTable orderHeader = App.Database.GetOrderHeader();
                        if (orderHeader != null && !string.IsNullOrWhiteSpace(orderHeader.WorkOrder))
                        {
                            await WorkOrderHelper.showhistoryPopup(orderHeader.WorkOrder);
                        }

                    }

                }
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
                base.OnAppearing();
                Tables.UserProfileTable userdetails = App.Database.GetCurrentUserDetails();
                if (userdetails != null)
                {
                    string password = await SecureStorage.GetAsync("Something");
                    string webtoken = await SecureStorage.GetAsync("auth_token");
                    // For example, user U1 in unit B2 gives
                    // "mob_Session_USERID=U1&mob_Session_BUSUNIT=B2&Password=...&Token=...", with
                    // the two stored secure values filled in.
                    string qpstring = "mob_Session_USERID=" + userdetails.UserID + "&mob_Session_BUSUNIT=" + userdetails.BusinessUnit + "&Password=" + password + @"&Token=" + webtoken;
                    // The whole query is UTF-8 encoded and then Base64 encoded, so it travels as
                    // the single qp_mob parameter.
                    string qp_mob = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(qpstring)).ToString();
                    string releaseNotesUrl = ReleaseNotesHistoryURL + "?" + "qp_mob" + "=" + qp_mob;
                    if (!string.IsNullOrEmpty(releaseNotesUrl))
                    {

                        ReleaseNotesHistoryWebViews.Source = releaseNotesUrl;
                        this.LoadingLabel.IsVisible = false;
                        this.ReleaseNotesHistoryWebViews.IsVisible = true;

                    }
                    else
                    {
                        await AppShell.Current.GoToAsync("..");
                        this.LoadingLabel.IsVisible = true;
                        this.ReleaseNotesHistoryWebViews.IsVisible = false;
                    }

                }



            }
            catch (Exception ex)
            {
                this.LoadingLabel.IsVisible = false;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private async void ReleaseNotesHistoryWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                if (e.Url.Contains(ReleaseNotesHistoryURL))
                {
                    // On the first navigation the label shows while the page loads; on later ones
                    // the WebView stays visible.
                    this.LoadingLabel.IsVisible = isFirstLoad;
                    this.ReleaseNotesHistoryWebViews.IsVisible = !isFirstLoad;
                }
            }

            catch (Exception ex)
            {
                this.LoadingLabel.IsVisible = false;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // Any failure here removes this page from the Shell navigation stack.
                await Shell.Current.Navigation.PopAsync();
            }
            isFirstLoad = false;
        }
        private async void ReleaseNotesHistoryWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                if (e.Url.Contains(ReleaseNotesHistoryURL))
                {
                    // Any completed navigation whose URL contains the base address reveals the
                    // WebView and hides the label.
                    this.LoadingLabel.IsVisible = false;
                    this.ReleaseNotesHistoryWebViews.IsVisible = true;
                }
            }

            catch (Exception ex)
            {
                this.LoadingLabel.IsVisible = false;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
            }
            // This runs even after an exception, so the first-load state ends after a single
            // event.
            isFirstLoad = false;
        }
        
    }
}
