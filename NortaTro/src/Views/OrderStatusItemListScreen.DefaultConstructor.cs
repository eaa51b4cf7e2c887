/*
 * Parameterless constructor for a Xamarin.Forms page that loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    public partial class OrderStatusItemListScreen : ContentPage
    {
        public OrderStatusItemListScreen()
        {
            // Builds the page's controls from XAML; named elements are null before this.
            InitializeComponent();
        }
    }
}
