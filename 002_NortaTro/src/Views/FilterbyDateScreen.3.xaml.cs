using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterbyDateScreen : ContentPage
    {
    }
}
