/*
 * Page that strips escaped line breaks and double quotes from a given HTML string, then binds a
 * view model built from it and the title.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetailScreen : ContentPage
    {
        NotificationViewModel notificationViewModel;

        // Notificaiton details constructor
        public NotificationDetailScreen(string ScreenTitle, string NotificationHtmlString)
        {
            try
            {
                InitializeComponent();

                // These match the literal two-character text backslash-r and backslash-n, not real
                // control characters.
                NotificationHtmlString = NotificationHtmlString.Replace("\\r","");
                NotificationHtmlString = NotificationHtmlString.Replace("\\n","");
                NotificationHtmlString = NotificationHtmlString.Replace("\"","");

                BindingContext = notificationViewModel = new NotificationViewModel(ScreenTitle, NotificationHtmlString);

            }
            catch (Exception ex)
            {
                // A null HTML string also lands here, leaving the page with no binding context.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

    }
}
