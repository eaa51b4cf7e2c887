/*
 * Holds the bindable fields of a change-password form: old, new and confirmed password strings, a
 * flag for showing the old-password entry, a year string, and cancel and update commands. Nothing
 * here compares NewPassword with ConfirmNewPassword or checks their length or content.
 */
using System.Windows.Input;
using NortaTro.ViewModels;
namespace NortaTro.Models
{
    public class ChangePasswordModel : BaseViewModel
    {
        private string _confirmNewPassword;
        private string _newPassword;
        private string _oldPassword;
        private string _rightscurrentyear;

        /// <summary>
        /// A public field backing OldPwdVisible; writing the field directly skips SetProperty, so
        /// only assignments through OldPwdVisible go through it.
        /// </summary>
        public bool _oldPwdVisible;


        #region Get Set Methods
        public string RightsCurrentYear
        {
            get { return _rightscurrentyear; }
            set
            {
                SetProperty(ref _rightscurrentyear, value, nameof(RightsCurrentYear));
            }
        }

        /// <summary>
        /// Auto-properties assigned by other code; unlike the string properties, they are not set
        /// through SetProperty.
        /// </summary>
        public ICommand CancelCommand { get; set; }

        public ICommand UpdateCommand { get; set; }

        public string ConfirmNewPassword
        {
            get { return _confirmNewPassword; }
            set
            {
                SetProperty(ref _confirmNewPassword, value, nameof(ConfirmNewPassword));
            }
        }

        public string NewPassword
        {
            get { return _newPassword; }
            set
            {
                SetProperty(ref _newPassword, value, nameof(NewPassword));
            }
        }

        public string OldPassword
        {
            get { return _oldPassword; }
            set
            {
                SetProperty(ref _oldPassword, value, nameof(OldPassword));
            }
        }

        public bool OldPwdVisible
        {
            get { return _oldPwdVisible; }
            set
            {
                SetProperty(ref _oldPwdVisible, value, nameof(OldPwdVisible));
            }
        }

        #endregion

      
    }
}
