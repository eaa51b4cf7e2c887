/*
 * Gives a Xamarin.Forms page a parameterless constructor; the page's layout comes from compiled
 * XAML.
 */
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using NortaTro.Services;
using FFImageLoading.Forms;
using NortaTro.PopUps;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecificItemDetScreen : ContentPage
    {
        public SpecificItemDetScreen()
        {
            // Builds the controls declared in XAML, and fields for named elements stay null until
            // this call runs.
            InitializeComponent();
        }
    }
}
