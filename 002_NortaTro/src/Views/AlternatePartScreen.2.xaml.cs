using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    public partial class AlternatePartScreen : ContentPage
    {
    }
}
