/*
 * Code-behind for a password-change page. It creates one view model in the constructor, binds the
 * page to it, and keeps that same instance for the handlers below. Each time the page appears, it
 * clears the fields and error flags, focuses the old-password entry and hides all three passwords.
 * Focus, unfocus and text-change handlers then update the view model's validity and mismatch
 * flags.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;
namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordScreen : ContentPage
    {
        private ChangePasswordViewModel changePasswordViewModel;
        public ChangePasswordScreen()
        {
            InitializeComponent();
            this.BindingContext = changePasswordViewModel = new ChangePasswordViewModel();

        }
        void BorderlessEntry_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // On focus, an empty new password clears the invalid flag so no error shows before
            // typing; otherwise the password is checked again.
            if(string.IsNullOrEmpty(changePasswordViewModel.NewPassword))
            {
                changePasswordViewModel.IsPwdNotValid = false;
            }
            else
            {
                changePasswordViewModel.Checkpass();
            }
          
        }
        void BorderlessEntry_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {

            changePasswordViewModel.Checkpass();
        }
        protected override void OnAppearing()
        {
            // This runs on every appearance, not only the first, so a page shown again starts with
            // blank fields and no errors.
            changePasswordViewModel.OldPassword = changePasswordViewModel.NewPassword = changePasswordViewModel.ConfirmNewPassword = null;
            changePasswordViewModel.IsPwdNotValid = false;
            changePasswordViewModel.PwdMatchError = false;
            OldPasword.Focus();
            base.OnAppearing();
            Application.Current.Properties["NeedToChangePassword"] = "true";
            ShowPasswordActualTrigger.HidePassword = ShowPasswordActualTrigger1.HidePassword = ShowPasswordActualTrigger2.HidePassword = true;
            OldPasswordEyeButton.Source = NewPasswordEyeButton.Source = ConfirmPasswordEyeButton.Source = "hide_white";
        }

        private void New_Password_Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The flag changes only when both fields are non-blank. For example, new "ab" and
                // confirm "abc" sets it true, and confirm "ab" sets it false. If confirm is
                // cleared, the flag keeps its last value.
                if (!string.IsNullOrWhiteSpace(changePasswordViewModel.ConfirmNewPassword) && !string.IsNullOrWhiteSpace(changePasswordViewModel.NewPassword) && (changePasswordViewModel.NewPassword != changePasswordViewModel.ConfirmNewPassword))
                {
                    changePasswordViewModel.PwdMatchError = true;
                }
                else if (!string.IsNullOrWhiteSpace(changePasswordViewModel.ConfirmNewPassword) && !string.IsNullOrWhiteSpace(changePasswordViewModel.NewPassword) && (changePasswordViewModel.NewPassword == changePasswordViewModel.ConfirmNewPassword))
                {
                    changePasswordViewModel.PwdMatchError = false;
                }
            }
            catch (Exception ex)
            {
                NortaTro.Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

    }
}
