/*
 * Gives the XAML-compiled home page a parameterless constructor that builds its controls from
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageScreen : ContentPage
    {
        #region Constructor
        public HomePageScreen()
        {
            // Must run before any code uses the page's named XAML elements, which stay null until
            // then.
            InitializeComponent();
        }
        #endregion
    }
}
