using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.ExtendedControls;
using NortaTro.Helper;
using NortaTro.ViewModels;
using static NortaTro.BOs.SpecialNoteBO;
using ApplicationUser = NortaTro.Helper.ApplicationUser;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchresultScreen : ContentPage
    {
    }
}
