/*
 * Defines a Xamarin.Forms page whose constructor builds its layout from XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingCartScreen : ContentPage
    {
        public ShoppingCartScreen()
        {
            // Named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
