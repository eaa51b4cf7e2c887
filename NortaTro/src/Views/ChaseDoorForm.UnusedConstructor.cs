/*
 * A compiled-XAML Xamarin.Forms page that builds its layout when constructed.
 */
using Xamarin.Forms;
using NortaTro.ViewModels;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChaseDoorForm : ContentPage
    {
        public ChaseDoorForm()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
