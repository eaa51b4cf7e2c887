/*
 * Builds a Xamarin.Forms page from compiled XAML and binds it to its own ForgotPasswordViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordScreen : ContentPage
    {
        ForgotPasswordViewModel forgotPasswordViewModel = new ForgotPasswordViewModel();
        public ForgotPasswordScreen()
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model instance.
            BindingContext = forgotPasswordViewModel;
        }
    }
}
