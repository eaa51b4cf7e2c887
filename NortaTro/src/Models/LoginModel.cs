/*
 * Holds the bindable state of a login screen: entered credentials, email and login ID text, flags
 * for which login options appear, pattern-error flags, and the commands the screen's buttons
 * invoke. Most properties pair a private field with a setter that passes that field by ref to
 * SetProperty from BaseViewModel. ShowZenrilinLoginCmd, ShowSSOLoginCmd and GoBackCmd are plain
 * auto-properties instead. Nothing here validates input or runs a command: other code assigns the
 * commands and reads or sets the values.
 */
using System.Windows.Input;

namespace NortaTro.Models
{
    public class LoginModel : ViewModels.BaseViewModel
    {
        string _UserID;
        string _Password;

        bool _showauthlogin, _showZenrilinLogin; //Members require for SSO

        /// <summary>
        /// Backs ShowBothLogin. Because this field is public, code can write it directly, and such
        /// a write skips SetProperty, unlike an assignment through ShowBothLogin.
        /// </summary>
        public bool _showLoginButtons;

        string _emailid;

        string _loginid;

        /// <summary>
        /// EPatternError and LoginPatternError are plain flags. Nothing in this class checks
        /// EmailID or LoginID against any pattern, so whoever validates them must set and clear
        /// these flags.
        /// </summary>
        bool _epatternerror;

        bool _loginpatternerror;

        ICommand _LoginBtnCommand, _ForgotPwdCommand, _ChangeLoginTypeCommand, _checkcheckpartycommand;

        int _count;

        string _rightscurrentyear;

        public string RightsCurrentYear
        {
            get => _rightscurrentyear;
            set
            {
                SetProperty(ref _rightscurrentyear, value);
            }
        }

        public string UserID
        {
            get => _UserID;
            set
            {
                SetProperty(ref _UserID, value);
            }
        }

        public string Password
        {
            get => _Password;
            set
            {
                SetProperty(ref _Password, value);
            }
        }
        public ICommand LoginBtnCommand
        {
            get => _LoginBtnCommand;
            set
            {
                SetProperty(ref _LoginBtnCommand, value);
            }
        }

        public ICommand ForgotPwdCommand
        {
            get => _ForgotPwdCommand;
            set
            {
                SetProperty(ref _ForgotPwdCommand, value);
            }
        }

        public ICommand ChangeLoginTypeCommand
        {
            get => _ChangeLoginTypeCommand;
            set
            {
                SetProperty(ref _ChangeLoginTypeCommand, value);
            }
        }
        public int Count
        {
            get => _count;
            set => SetProperty(ref _count, value);

        }

        public bool ShowAuthLogin
        {
            get => _showauthlogin;
            set
            {
                SetProperty(ref _showauthlogin, value);
            }
        }

        public string EmailID
        {
            get => _emailid;
            set
            {
                SetProperty(ref _emailid, value);
            }
        }
        public ICommand CheckThirdpartyCommand
        {
            get => _checkcheckpartycommand;
            set
            {
                SetProperty(ref _checkcheckpartycommand, value);
            }
        }

        public bool EPatternError
        {
            get => _epatternerror;
            set => SetProperty(ref _epatternerror, value);
        }

        public string LoginID
        {
            get => _loginid;
            set
            {
                SetProperty(ref _loginid, value);
            }
        }

        public bool LoginPatternError
        {
            get => _loginpatternerror;
            set => SetProperty(ref _loginpatternerror, value);
        }

        public bool ShowZenrilinLogin
        {
            get => _showZenrilinLogin;
            set
            {
                SetProperty(ref _showZenrilinLogin, value);
            }
        }

        /// <summary>
        /// Reads and writes the public _showLoginButtons field declared near the top, not a field
        /// named after this property.
        /// </summary>
        public bool ShowBothLogin
        {
            get => _showLoginButtons;
            set
            {
                SetProperty(ref _showLoginButtons, value);
            }
        }


        /// <summary>
        /// These three commands have no backing field and do not call SetProperty, so assigning
        /// them does not pass through SetProperty as the other commands here do.
        /// </summary>
        public ICommand ShowZenrilinLoginCmd { get; set; }
        public ICommand ShowSSOLoginCmd { get; set; }
        public ICommand GoBackCmd { get; set; }
    }

}
