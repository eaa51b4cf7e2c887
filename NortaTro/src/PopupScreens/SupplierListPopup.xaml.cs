/*
 * A Xamarin Community Toolkit popup whose view is built from its compiled XAML markup; the
 * constructor takes item-details data and loads that view.
 */
using Plugin.Fingerprint;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Models;
using NortaTro.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierListPopup : Xamarin.CommunityToolkit.UI.Views.Popup
    {
        NortaTro.ViewModels.SupplierListPopupVM supplierListPopupVM;
        public SupplierListPopup(ItemDetailsPageLoadIBO catItemDetailsBO)
        {
            // Generated from the XAML file, this call creates the markup's elements and must run
            // before any named element from the markup is used.
            InitializeComponent();
        }
    }
}
