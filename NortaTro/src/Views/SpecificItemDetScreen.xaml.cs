/*
 * Shows an item-details page whose compiled XAML layout is bound to a view model built from the
 * given item object and screen name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecificItemDetScreen : ContentPage
    {

        public SpecificItemDetScreen(CatItemDetailsBO Obj, string ScreenName)
        {
            InitializeComponent();

            SpecificItemDetViewModel viewmodel = new SpecificItemDetViewModel(Obj,ScreenName);
            // Every binding declared in the page's XAML resolves against this view model.
            BindingContext = viewmodel;

        }
    }
}
