/*
 * Shows a popup bound to the given swing-door view model. One tap saves the model's current item
 * to the local database, closes the popup and then calls ViewPdf. The other tap only closes it.
 */
using System;
using NortaTro.Common;
using NortaTro.Resources;
using NortaTro.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoorFormPopup : Popup
    {
        public SwingDoorViewModel SwingDoorViewModel { get; set; }
        public DoorFormPopup(SwingDoorViewModel swingDoorView)
        {
            // Any constructor exception is logged through writeExceptionData and not rethrown, so
            // the popup is still created.
            try
            {
                InitializeComponent();
                SwingDoorViewModel = swingDoorView;
                BindingContext = swingDoorView;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // WhichObject picks the source. "ItemDetails" passes detailsObj and "SearchList"
            // passes searObj. Any other value shows a short alert and saves nothing, but the popup
            // still closes and ViewPdf still runs.
            switch (SwingDoorViewModel.WhichObject)
            {
                case "ItemDetails":
                    CatItemDetViewModel.AddItemsToLocalDB(SwingDoorViewModel.WhichObject, null, SwingDoorViewModel.detailsObj, false);
                    break;
                case "SearchList":
                    CatItemDetViewModel.AddItemsToLocalDB(SwingDoorViewModel.WhichObject, SwingDoorViewModel.searObj, null, false);
                    break;
                default:
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownIntError + ", " + AppResources.CartError);
                    break;
            }
            Dismiss("close");
            SwingDoorViewModel.ViewPdf();
        }
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Closes with the same "close" result but skips both the save and ViewPdf.
            Dismiss("close");
        }
    }
}
