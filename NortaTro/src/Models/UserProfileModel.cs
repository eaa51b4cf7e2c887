/*
 * Backs a user profile form. It holds the editable profile values, one flag per validation error,
 * and the visibility, height, list and command state for the ship-to suggestion list, the home
 * store list and a generic drop-down. It holds no logic: checks, command bodies and list contents
 * all come from whoever sets these properties. Every property except Languages keeps a private
 * backing field and writes it through the inherited SetProperty, so each setter must pass its own
 * field by ref.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms.Internals;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class UserProfileModel : BaseViewModel
    {
        /// <summary>
        /// Shows or hides the ship-to suggestion list, which ShiptoSuggestionListHeight sizes; the
        /// two are set separately, and nothing here keeps them in step.
        /// </summary>
        bool _shipToSuggestionListVisible;

        public bool ShipToSuggestionListVisible
        {
            get { return _shipToSuggestionListVisible; }
            set
            {
                SetProperty(ref _shipToSuggestionListVisible, value);
            }
        }

        /// <summary>
        /// The language currently shown, normally one of Languages; nothing here checks that the
        /// value belongs to that collection.
        /// </summary>
        Language _langdisplay;
        public Language LangDisplay
        {
            get { return _langdisplay; }
            set
            {
                SetProperty(ref _langdisplay, value);
            }
        }

        /// <summary>
        /// A double, unlike HomeStoreListHeight, which is an int.
        /// </summary>
        double _shiptoSuggestionListHeight;

        public double ShiptoSuggestionListHeight
        {
            get { return _shiptoSuggestionListHeight; }
            set
            {
                SetProperty(ref _shiptoSuggestionListHeight, value);
            }
        }

        /// <summary>
        /// PhNoError and EmailError sit beside the finer PhoneEmptyError/PhonePatternError and
        /// EmailEmptyError/EPatternError flags; none is derived from another, so each must be set
        /// on its own.
        /// </summary>
        bool _phnoerror;


        public bool PhNoError
        {
            get { return _phnoerror; }
            set
            {
                SetProperty(ref _phnoerror, value);
            }
        }


        bool _emailerror;


        public bool EmailError
        {
            get { return _emailerror; }
            set
            {
                SetProperty(ref _emailerror, value);
            }
        }


        /// <summary>
        /// A plain auto-property, so replacing the collection does not go through SetProperty,
        /// though adding or removing items still raises the collection's own change events.
        /// </summary>
        public ObservableCollection<Language> Languages { get; set; }


        private string _homeStore;

        public string HomeStore
        {
            get { return _homeStore; }
            set { SetProperty(ref _homeStore, value); }
        }

        private string _userID;

        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        private string _firstName;

        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        private string _lastName;

        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        private string _emailAddress;

        public string EmailAddress
        {
            get { return _emailAddress; }
            set 
            { 
                SetProperty(ref _emailAddress, value); 
            }
        }

        private string _phoneNumber;

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value); }
        }


        private string _site;

        public string Site
        {
            get { return _site; }
            set { SetProperty(ref _site, value); }
        }

        /// <summary>
        /// Password and ConfirmPwd are stored as entered; comparing them and setting PwdMatchError
        /// or MatchErrVis is up to the code that sets those flags.
        /// </summary>
        private string _password;

        public string Password
        {
            get { return _password; }
            set 
            { 
                SetProperty(ref _password, value); 
            }
        }

        private string _confirmPwd;

        public string ConfirmPwd
        {
            get { return _confirmPwd; }
            set 
            { 
                SetProperty(ref _confirmPwd, value); 
            }
        }

        /// <summary>
        /// FNError and LNError start false, as every bool error flag here does, so a fresh model
        /// reports no errors until a check sets one.
        /// </summary>
        private bool _fnError;

        public bool FNError
        {
            get { return _fnError; }
            set { SetProperty(ref _fnError, value); }
        }
        private bool _lnError;

        public bool LNError
        {
            get { return _lnError; }
            set { SetProperty(ref _lnError, value); }
        }
        private bool _emailEmptyError;

        public bool EmailEmptyError
        {
            get { return _emailEmptyError; }
            set { SetProperty(ref _emailEmptyError, value); }
        }
        private bool _ePatternError;

        public bool EPatternError
        {
            get { return _ePatternError; }
            set { SetProperty(ref _ePatternError, value); }
        }
        private bool _phoneEmptyError;

        public bool PhoneEmptyError
        {
            get { return _phoneEmptyError; }
            set { SetProperty(ref _phoneEmptyError, value); }
        }
        private bool _phonePatternError;

        public bool PhonePatternError
        {
            get { return _phonePatternError; }
            set { SetProperty(ref _phonePatternError, value); }
        }
        private bool _pwdError;

        public bool PwdError
        {
            get { return _pwdError; }
            set { SetProperty(ref _pwdError, value); }
        }
        private bool _pwdMatchError;

        public bool PwdMatchError
        {
            get { return _pwdMatchError; }
            set { SetProperty(ref _pwdMatchError, value); }
        }

        bool _homestorelistvisible;
        public bool HomeStoreListVisible
        {
            get { return _homestorelistvisible; }
            set
            {
                SetProperty(ref _homestorelistvisible, value);
            }
        }

        /// <summary>
        /// An int that starts at 0, the same default the ship-to height has as a double.
        /// </summary>
        int _homestorelistheight;


        public int HomeStoreListHeight
        {
            get { return _homestorelistheight; }
            set
            {
                SetProperty(ref _homestorelistheight, value);
            }
        }

        /// <summary>
        /// DefaultShipTo holds the chosen ship-to text, while IsDefaultShipto and IsShiptoEnabled
        /// are separate flags that nothing here ties to it.
        /// </summary>
        string _defaultShipTo;

        public string DefaultShipTo
        {
            get { return _defaultShipTo; }
            set 
            {
               SetProperty(ref _defaultShipTo, value); 
            }
        }

        /// <summary>
        /// DropDownCommand, DropDownListCmd and CloseDDownListCmd are settable, so whoever builds
        /// the model supplies their behaviour; each is null until assigned.
        /// </summary>
        ICommand _dropdowncommand;

        public ICommand DropDownCommand
        {
            get { return _dropdowncommand; }
            set
            {
                SetProperty(ref _dropdowncommand, value);
            }
        }

        ICommand _dropdownlistcmd;

        public ICommand DropDownListCmd
        {
            get { return _dropdownlistcmd; }
            set
            {
                SetProperty(ref _dropdownlistcmd, value);
            }
        }

        /// <summary>
        /// DropdownVisibility and DropdownList are independent; the list can be replaced whole
        /// through SetProperty or edited in place as an ObservableCollection.
        /// </summary>
        bool _dropdownlistvisiblity;

        public bool DropdownVisibility
        {
            get { return _dropdownlistvisiblity; }
            set
            {
                SetProperty(ref _dropdownlistvisiblity, value);
            }
        }

        ICommand _closedropdownlistcmd;

        public ICommand CloseDDownListCmd
        {
            get { return _closedropdownlistcmd; }
            set
            {
                SetProperty(ref _closedropdownlistcmd, value);
            }
        }

        ObservableCollection<string> _dropdownlist;
        public ObservableCollection<string> DropdownList
        {
            get { return _dropdownlist; }
            set
            {
                SetProperty(ref _dropdownlist, value);
            }
        }

        bool _isdefaultshipto;

        public bool IsDefaultShipto
        {
            get { return _isdefaultshipto; }
            set
            {
                SetProperty(ref _isdefaultshipto, value);
            }
        }

        /// <summary>
        /// A separate flag from PwdMatchError; setting one does not update the other.
        /// </summary>
        bool _matchErrVis;

        public bool MatchErrVis
        {
            get { return _matchErrVis; }
            set
            {
                SetProperty(ref _matchErrVis, value);
            }
        }

        bool _isShitptoEnabled;

        public bool IsShiptoEnabled
        {
            get { return _isShitptoEnabled; }
            set
            {
                SetProperty(ref _isShitptoEnabled, value);
            }
        }
    }
}
