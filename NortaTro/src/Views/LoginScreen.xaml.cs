/*
 * Login page code-behind that binds a view model and, on appearing, clears and re-masks the
 * password once whenever the app-wide "NeedToChangePassword" property reads "true".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginScreen : ContentPage
    {
        LoginScreenViewModel vm;
        LoginModel mm;
        public LoginScreen()
        {
            InitializeComponent();
            // The view model is kept in a field so OnAppearing can clear its Password.
            BindingContext = vm = new LoginScreenViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();            
            // Only the exact string "true" triggers the reset.
            if (Application.Current.Properties.ContainsKey("NeedToChangePassword") == true && Application.Current.Properties["NeedToChangePassword"].ToString() == "true")
            {
                vm.Password = string.Empty;
                ShowPasswordActualTrigger.HidePassword = true;
                PwdSeeBtn.Source = "hide_white";
                // Resetting the flag makes the clearing happen once, not on every later
                // appearance.
                Application.Current.Properties["NeedToChangePassword"] = "false";
            }
        }
    }
}
