/*
 * Runs a modal password-change page whose bindings share the UserProfileViewModel handed in by the
 * caller. Cancel empties the three password entries and pops the modal. Focus handlers switch each
 * validator between checking on every change while focused and checking only when focus leaves.
 * Each change to the new password is compared with the confirmation, which sets the confirmation
 * entry's style and the view-model's PwdMatchError flag.
 */
using System;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class ChangePwdModalScreen : ContentPage
    {
        UserProfileViewModel UserProfileViewModel { get; set; }

        public ChangePwdModalScreen(UserProfileViewModel userProfileViewModel)
        {
            InitializeComponent();
            UserProfileViewModel = userProfileViewModel;
            // Binding to the caller's instance means PwdMatchError and the bound values are set on
            // the same object the caller holds.
            BindingContext = UserProfileViewModel;
        }


        /// <summary>
        /// Returning false lets the platform's default back handling run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        void Cancel_Clicked(System.Object sender, System.EventArgs e)
        {
            // The entries are cleared before popping, so the typed passwords stay off the page.
            OldPwd.Text = "";
            NewPwd.Text = "";
            ConfirmNewPwd.Text = "";
            Navigation.PopModalAsync();
        }

        void NewPwd_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                if (e.IsFocused)
                    NewPwdValidator.Flags = Xamarin.CommunityToolkit.Behaviors.ValidationFlags.ValidateOnValueChanged;
                else
                    NewPwdValidator.Flags = Xamarin.CommunityToolkit.Behaviors.ValidationFlags.ValidateOnUnfocusing;
            }
            catch (Exception exc)
            {
                ExceptionHandling.writeExceptionData(exc.ToString(), false);
            }
        }

        private void ConfirmNewPwd_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // Unlike the new-password field, the confirmation also validates as soon as it
                // gains focus.
                if (e.IsFocused)
                    ConfirmNewPwdValidator.Flags = Xamarin.CommunityToolkit.Behaviors.ValidationFlags.ValidateOnValueChanged | Xamarin.CommunityToolkit.Behaviors.ValidationFlags.ValidateOnFocusing;
                else
                    ConfirmNewPwdValidator.Flags = Xamarin.CommunityToolkit.Behaviors.ValidationFlags.ValidateOnUnfocusing;
            }
            catch (Exception exc)
            {
                ExceptionHandling.writeExceptionData(exc.ToString(), false);
            }
        }

        void NewPwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // For example, "abc" against "abc" restores InputText and clears PwdMatchError,
                // while "abc" against "ab" applies InvalidEntryStyle and sets it. A null
                // NewPwd.Text throws, which is logged, and the style and flag stay as they were.
                if (NewPwd.Text.Equals(ConfirmNewPwd.Text))
                {
                    ConfirmNewPwd.Style = (Style)Xamarin.Forms.Application.Current.Resources["InputText"];
                    UserProfileViewModel.PwdMatchError = false;
                }
                else
                {
                    ConfirmNewPwd.Style = (Style)Xamarin.Forms.Application.Current.Resources["InvalidEntryStyle"];
                    UserProfileViewModel.PwdMatchError = true;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandling.writeExceptionData(exc.ToString(), false);
            }
        }

    }
}
