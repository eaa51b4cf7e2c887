using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    /// <summary>
    /// One tile of the home page's TileList, bound to a HomePageTile: image, name, tap command
    /// and the notification badge.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageTileView : ContentView
    {
        public HomePageTileView()
        {
            InitializeComponent();
        }
    }
}
