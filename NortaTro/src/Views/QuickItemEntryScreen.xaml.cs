/*
 * Shows a page whose bindings run against a new view model built from the given entry model.
 */
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickItemEntryScreen : ContentPage
    {
        public QuickItemEntryScreen(QuickItemEntryModel obj)
        {

            var vmo = new QuickItemEntryViewModel(obj);
            // Set before InitializeComponent, so elements built from the XAML inherit this context
            // as they are created.
            BindingContext = vmo;
            InitializeComponent();
        }
    }
}
