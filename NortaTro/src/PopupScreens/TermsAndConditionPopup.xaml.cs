using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    /// <summary>
    /// Shows the terms and conditions from the home page; Agree and Disagree run the home page
    /// view model's commands, which save the answer and close the popup.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditionPopup : PopupPage
    {
        public TermsAndConditionPopup(HomePageViewModel homePageViewModel)
        {
            InitializeComponent();
            // Fills the terms text and creates the agree and disagree commands.
            homePageViewModel.TermsandConditionLoad();
            BindingContext = homePageViewModel;
        }
    }
}
