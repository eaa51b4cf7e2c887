/*
 * Shows a vendor punchout page in a web view and passes a file name found in its URLs to the view
 * model. The constructor reads the vendor list from application properties and builds the view
 * model that becomes the binding context. Navigation events turn a loading indicator on and off,
 * and a URL carrying fileName= hides the web view and starts the item lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.PopupScreens;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PunchoutDetailScreen : ContentPage
    {
        List<PunchoutBO> punchoutList = new List<PunchoutBO>();
        ProgressBarView progressBar = new ProgressBarView();
        private PunchoutScreenViewModel punchoutScreenViewModel;
        public PunchoutDetailScreen(string VendorID, string VendorName)
        {
            InitializeComponent();
            // The "PunchoutVList" entry must already be stored as a List<PunchoutBO>; a missing
            // key or another type throws here.
            punchoutList = (List<PunchoutBO>)Application.Current.Properties["PunchoutVList"];
            punchoutScreenViewModel = new PunchoutScreenViewModel(VendorID, punchoutList, VendorName);
            BindingContext = punchoutScreenViewModel;
        }
        public PunchoutDetailScreen()
        {

        }
        async void webViewHtml_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both messages are sent each time the page appears, so subscribers to these names can
            // refresh the cart and unread counts.
            MessagingCenter.Send(nameof(TitleView), "UpdateCartCount");
            MessagingCenter.Send(nameof(TitleView), "UpdateNotificationUnReadCount");
        }

        private void WebViewHtml_Navigated(object sender, WebNavigatedEventArgs e)
        {
            loading.IsVisible = false;
        }
        private void WebViewHtml_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                loading.IsVisible = true;
                if (e.Url.Contains("fileName="))
                {
                    webViewHtml.IsVisible = false;
                    // Takes the text after "fileName=" up to the next '&' or '#';
                    // "x?k=v&fileName=a.xml&k=v" gives "a.xml".
                    string[] fileName = e.Url.Substring(e.Url.IndexOf("fileName=") + "fileName=".Length).Split('&', '#');
                    // An empty value, as in "x?fileName=&k=v", skips the lookup.
                    if (!string.IsNullOrWhiteSpace(fileName[0]))
                    {
                        this.punchoutScreenViewModel.GetItemDetailsFromVendorSite(fileName[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // Hides the indicator here because the failure may leave no later Navigated event
                // to hide it.
                loading.IsVisible = false;
            }
        }
    }
}
