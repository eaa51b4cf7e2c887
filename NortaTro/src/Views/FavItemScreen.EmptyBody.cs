using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Utilitys;
using NortaTro.BOs;
using Acr.UserDialogs;
using Xamarin.Essentials;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavItemScreen : ContentPage
    {
        
    }
}
