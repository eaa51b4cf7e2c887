using Sharpnado.MaterialFrame;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class LoginScreen : ContentPage
    {    }    
}
