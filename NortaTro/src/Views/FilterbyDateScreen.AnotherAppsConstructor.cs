/*
 * Builds a date-filter page that reacts to two string messages: "NavMessage" carrying "1" opens
 * the dashboard, and "NavMessage1" carrying "0" pops back, with a loading indicator shown during
 * each move.
 */
namespace NortaTro.Views
{
    using System;
    using Acr.UserDialogs;
    using AWXamarinEssentials.Messaging;
    using Sharpnado.MaterialFrame;
    using Xamarin.CommunityToolkit.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using NortaTro.ViewModels;
    using NortaTro.Views;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterbyDateScreen : ContentPage
    {
        public FilterbyDateScreen()
        {
            InitializeComponent();

            // Clears any loading indicator left by the screen that opened this one.
            UserDialogs.Instance.HideLoading();

            // Drops any earlier handler for this key first, so building the page again does not
            // stack handlers.
            MessagingService.Current.Unsubscribe<string>("NavMessage");
            MessagingService.Current.Subscribe<string>("NavMessage", async (service, message) =>
            {
                // Other values are ignored and the subscription stays active.
                if (message == "1")
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.ShowLoading("Loading...");
                    await Navigation.PushAsync(new DashboardScreen("0"));
                    UserDialogs.Instance.HideLoading();
                    // Unsubscribing after navigating makes only the first matching message act.
                    MessagingService.Current.Unsubscribe("NavMessage");
                }
            });

            MessagingService.Current.Unsubscribe<string>("NavMessage1");
            MessagingService.Current.Subscribe<string>("NavMessage1", async (service, message) =>
            {
                if (message == "0")
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.ShowLoading("Loading...");
                    // Pops through Shell's stack rather than this page's own Navigation.
                    await Shell.Current.Navigation.PopAsync();
                    UserDialogs.Instance.HideLoading();
                    MessagingService.Current.Unsubscribe("NavMessage1");
                }
            });
        }
    }
}
