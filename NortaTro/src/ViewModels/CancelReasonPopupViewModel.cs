/*
 * Backs a popup where the user picks a cancellation reason from a fixed list, and optionally
 * enters free-text comments when an editor is shown. The constructor stores the items passed in,
 * loads the current user profile and sets the default flags and reason list. The bindable
 * properties below are written through SetProperty. SubmitTapped reads their backing fields to
 * choose which text to return, returning an empty string when nothing should be submitted.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    class CancelReasonPopupViewModel : BaseViewModel
    {
        string cancelReason;
        string declineComments;
        bool submitBtnEnabled;
        bool isEditorVisible;
        bool isErrorLabelVisible;
        ICommand submitBtnTap;
        ICommand dismissTap;
        string[] reasonSource;
        string[] itemSource;
        OSCItemsList oscobj;
        ProgressBarView progressBar;
        UserProfileTable user;

        #region Properties
        public string CancelReason
        {
            get { return cancelReason; }
            set
            {
                SetProperty(ref cancelReason, value);
            }
        }

        public string DeclineComments
        {
            get { return declineComments; }
            set
            {
                SetProperty(ref declineComments, value);
            }
        }

        public bool SubmitBtnEnabled
        {
            get { return submitBtnEnabled; }
            set
            {
                SetProperty(ref submitBtnEnabled, value);
            }
        }

        public bool IsEditorVisible
        {
            get { return isEditorVisible; }
            set
            {
                SetProperty(ref isEditorVisible, value);
            }
        }

        public bool IsErrorLabelVisible
        {
            get { return isErrorLabelVisible; }
            set
            {
                SetProperty(ref isErrorLabelVisible, value);
            }
        }

        public ICommand SubmitBtnTap
        {
            get { return submitBtnTap; }
            set
            {
                SetProperty(ref submitBtnTap, value);
            }
        }

        public ICommand DismissTap
        {
            get { return dismissTap; }
            set
            {
                SetProperty(ref dismissTap, value);
            }
        }

        public string[] ReasonSource
        {
            get { return reasonSource; }
            set
            {
                SetProperty(ref reasonSource, value);
            }
        }

        public string[] ItemSource
        {
            get { return itemSource; }
            set
            {
                SetProperty(ref itemSource, value);
            }
        }

        #endregion


        #region Constructor
        /// <summary>
        /// Everything runs inside one try block, so an exception (for example from the database
        /// lookup) is only logged. Any later step, such as filling ReasonSource, is then skipped
        /// and stays at its default of null.
        /// </summary>
        public CancelReasonPopupViewModel(string[] itemsource)
        {
            try
            {
                ItemSource = itemsource;
                user = App.Database.GetCurrentUserDetails();

                SubmitBtnEnabled = false;
                IsEditorVisible = false;
                // The progress bar is created here so that the error path of SubmitTapped can hide
                // it.
                progressBar = new PopupScreens.ProgressBarView();
                ReasonSource = new string[] { "Part no longer needed", "Wrong Item Ordered", "Located part elsewhere", "Other, please describe" };
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion

        #region Submit Event Handler
        /// <summary>
        /// Callers treat an empty string as "do not submit". Despite being async, the method only
        /// awaits on the exception path.
        /// </summary>
        public async Task<string> SubmitTapped()
        {
            try
            {
                // The editor's error state blocks submission even when a reason is selected.
                // Example: editor visible, error label visible and reason "Other, please describe"
                // gives "".
                if (isEditorVisible && isErrorLabelVisible)
                {
                    return "";
                }
                if (String.IsNullOrWhiteSpace(cancelReason))
                {
                    return "";
                }
                // With the editor visible, the comments replace the reason. Example: reason
                // "Other, please describe" and comments "Bought locally" gives "Bought locally".
                // With null comments this returns null rather than "".
                return isEditorVisible ? declineComments : cancelReason;
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
                return "";
            }
        }
        #endregion

    }
}
