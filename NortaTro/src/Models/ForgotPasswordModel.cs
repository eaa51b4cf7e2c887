/*
 * Holds what the password-reset screen binds to: the entered login ID and e-mail ID, and a year
 * string for the rights caption. Each of these three goes through SetProperty. The two commands
 * are auto-properties that other code supplies.
 */
using NortaTro.ViewModels;
using System.Windows.Input;
using Xamarin.Forms;


namespace NortaTro.Models
{
    public class ForgotPasswordModel : BaseViewModel
    {
        #region Captions "Page level Static captions declaration"
        string _rightscurrentyear;
        public string RightsCurrentYear
        {
            get { return _rightscurrentyear; }
            set { SetProperty(ref _rightscurrentyear, value); }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Both commands are null until assigned, and their setters raise no notification, so they
        /// must be set before binding.
        /// </summary>
        public ICommand BackToLoginCommand { get; set; }
        public ICommand ResetPwdCommand { get; set; }
        #endregion

        #region Properties
        string _loginID;
        /// <summary>
        /// Null until the user types. Nothing here checks either ID's format or whether it is
        /// empty.
        /// </summary>
        public string LoginID
        {
            get { return _loginID; }
            set { SetProperty(ref _loginID, value); }
        }
        string _emailID;
        public string EmailID
        {
            get { return _emailID; }
            set { SetProperty(ref _emailID, value); }
        }
        #endregion
    }
}
