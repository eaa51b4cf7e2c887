/*
 * Builds a Xamarin.Forms page whose XAML binds to a freshly created view model.
 */
using Xamarin.Forms;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class InSourceNonCatlog : ContentPage
    {
        InSourceNonCatVM obj;

        public InSourceNonCatlog()
        {
            obj = new InSourceNonCatVM();
            // The context is set before InitializeComponent, so XAML bindings resolve against it
            // right away.
            BindingContext = obj;
            InitializeComponent();
        }
    }
}
