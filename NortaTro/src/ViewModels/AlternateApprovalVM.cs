/*
 * Loads, shows, saves and removes the user's alternate approver. pageload fetches the approver
 * choices and any saved approver from the API, stores both in local database tables and reads them
 * back. GetExistAltApprover then sets the shown name, button text and delete option from that
 * data. ApprovalTap records a picked name and its employee id in UserId. SubmitTap and
 * DeleteApprovor send that id to the same API method, told apart by Delete_Checked. pageload must
 * run before the taps, because Approvorlist and DDownList are only filled there and not by the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using NortaTro.Models;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Tables;
using Newtonsoft.Json;
using NortaTro.Enums;
using NortaTro.Resources;
using System.Collections.ObjectModel;
using NortaTro.PopupScreens;
using Microsoft.VisualStudio.Services.Common;
namespace NortaTro.ViewModels
{
    /// <summary>
    /// Members used here but not declared in this class, such as UserId, DeleteVisible, DDownList,
    /// Approvaltxt and Showlistvisible, are inherited and drive the page's bindings.
    /// </summary>
    public class AlternateApprovalVM : AlternateApprovalModel
    {
        /// <summary>
        /// Read once in the constructor; every request built below takes its user id, role and
        /// business unit from it.
        /// </summary>
        private UserProfileTable user;
        public bool IsFavPage;
        public string AltExistApprovor { get; set; }
        public List<ExistApprovorTbl> ExistList { get; set; }
        public List<AlternateApprovorTable> Approvorlist { get; set; }
        public ICommand FavPageCmd { get; set; }
        public ICommand DropdownTapped { get; set; }
        public ICommand ApprovalTapped { get; set; }
        public ICommand CloseListCmd { get; set; }
        public ICommand AlternateApprovorTap { get; set; }
        public ICommand DeleteCmd { get; set; }
        public ICommand AlternateApprovorUnFoucused { get; set; }
        public ICommand ApprovoritemTapped { get; set; }
        /// <summary>
        /// Each API call is wrapped in ShowProgressBar and HideProgressBar on this one instance.
        /// </summary>
        public ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// pageload replaces this with the parsed server reply, and InsertExistApprover reads it
        /// afterwards, so that method relies on pageload having run first.
        /// </summary>
        AlternateApprovalAPIResponseBO response = new AlternateApprovalAPIResponseBO();
        private string _approvorname;
        /// <summary>
        /// Holds the approver text on screen; "Select Approver" is written here when no approver is
        /// chosen or saved.
        /// </summary>
        public string ApprovorName
        {
            get { return _approvorname; }
            set { SetProperty(ref _approvorname, value); }
        }

        private string _buttontxt;
        /// <summary>
        /// Either "Submit" or "Update"; SubmitTap checks for "Submit" to choose between the
        /// inserted and updated messages.
        /// </summary>
        public string Buttontxt
        {
            get { return _buttontxt; }
            set { SetProperty(ref _buttontxt, value); }
        }

        private bool _tabbarvisible;
        public bool TabbarVisible
        {
            get { return _tabbarvisible; }
            set { SetProperty(ref _tabbarvisible, value); }
        }

        private bool _noapprovor;
        public bool NoApprovor
        {
            get { return _noapprovor; }
            set { SetProperty(ref _noapprovor, value); }
        }
        private bool _approvorlist;
        public bool Approvarlist
        {
            get { return _approvorlist; }
            set { SetProperty(ref _approvorlist, value); }
        }

        /// <summary>
        /// Sets up only the dropdown, approval, submit and delete commands and the starting
        /// visibility flags; data loading is left to pageload.
        /// </summary>
        public AlternateApprovalVM()
        {
            TabbarVisible = true;
            user = App.Database.GetCurrentUserDetails();
            DropdownTapped = new Command(Showlist);
            ApprovalTapped = new Command<string>(ApprovalTap);
            SubmitTapped = new Command(SubmitTap);
            DeleteCmd = new Command(DeleteApprovor);
            ApprovorListVisible = false;
            Approvarlist = true;
            Showlistvisible = false;
            NoApprovor = false;
        }
        /// <summary>
        /// Runs only after the user confirms the alert, and sends the id currently held in UserId
        /// for removal.
        /// </summary>
        private async void DeleteApprovor()
        {
            try
            {
                var result = await Shell.Current.DisplayAlert(AppResources.Confirmation, "Do you want to remove approver?", AppResources.Yes, AppResources.No);
                if (result)
                {
                    Approvaltxt = String.Empty;

                    // Same request shape as in SubmitTap; Delete_Checked = true is what asks the
                    // server to remove rather than save.
                    AlternateApprovalBO AlternateApprovar = new AlternateApprovalBO
                    {
                        Session_UserId = user.UserID,
                        UserId = user.UserID,
                        Session_UserRole = user.UserType,
                        SiteValue = user.BusinessUnit,
                        Delete_Checked = true,
                        ReqApp_Selected = UserId.Trim(),
                    };
                    await progressBar.ShowProgressBar();
                    var APIResponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.UserProfile, GARDETRA.Jalvavia.API.constants.methodNames.UserProfile_btnSubmitReqAppr_Click, AlternateApprovar, APIType.GARDETRASecure, true);
                    await progressBar.HideProgressBar();
                    // Success is judged by text alone: the reply is turned back into a string, and
                    // any reply containing "successfully" counts as success, while anything else
                    // takes the failure branch.
                    if (JsonConvert.DeserializeObject(APIResponse).ToString().Contains("successfully"))
                    {
                        // Clears the locally stored saved approver, so later checks in ApprovalTap
                        // and GetExistAltApprover find none.
                        App.Database.DeleteTable<ExistApprovorTbl>();
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.RequestorapproverdetailsdeletedSuccessfully);
                        // Resets the screen to its no-approver state, so the next save is treated
                        // as a first insert.
                        ApprovorName = "Select Approver";
                        DeleteVisible = false;
                        Showlistvisible = false;
                        Buttontxt = "Submit";
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Requestorapproverdetailsdeletedfailed);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Three guards come first: the name must be one of the loaded choices, it must be
        /// non-empty, and DeleteVisible must be false. Re-picking the current saved approver sets
        /// DeleteVisible in ApprovalTap, so submitting it again only shows the validation message.
        /// </summary>
        private async void SubmitTap()
        {
            try
            {
                if (DDownList.Contains(ApprovorName))
                {
                    Approvaltxt = String.Empty;
                    if (!string.IsNullOrEmpty(ApprovorName) && !DeleteVisible)
                    {
                        AlternateApprovalBO AlternateApprovar = new AlternateApprovalBO
                        {
                            Session_UserId = user.UserID,
                            UserId = user.UserID,
                            Session_UserRole = user.UserType,
                            SiteValue = user.BusinessUnit,
                            Delete_Checked = false,
                            ReqApp_Selected = UserId.Trim(),
                        };
                        await progressBar.ShowProgressBar();
                        var APIResponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.UserProfile, GARDETRA.Jalvavia.API.constants.methodNames.UserProfile_btnSubmitReqAppr_Click, AlternateApprovar, APIType.GARDETRASecure, true);
                        await progressBar.HideProgressBar();
                        if (JsonConvert.DeserializeObject(APIResponse).ToString().Contains("successfully"))
                        {
                            DeleteVisible = true;
                            // pageload is async void and returns at its first await, so the button
                            // text and message below are set before the reload finishes;
                            // GetExistAltApprover later sets Buttontxt again from the stored
                            // approver.
                            pageload();

                            // Tells a first save from a change: after a first save the button
                            // becomes "Update".
                            if (Buttontxt.Contains("Submit"))
                            {
                                Buttontxt = "Update";
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.RequestorApproverdetailsinsertedSuccessfully);
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.RequestorApproverdetailsupdatedSuccessfully);
                            }
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                            // Keeps the delete option hidden after a failed save.
                            DeleteVisible = false;
                        }
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.AValidApprovalNameMustbeSelected);
                    }
                }

                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AValidApprovalNameMustbeSelected);
                    ApprovorName = "Select Approver";
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// obj is the tapped approver text; the method also decides whether that choice is the one
        /// already saved, which controls DeleteVisible.
        /// </summary>
        private void ApprovalTap(string obj)
        {
            try
            {
                ApprovorName = obj;
                // The id is taken from the list entry whose text was tapped.
                // Text not in the list throws here, and the catch only logs it.
                UserId = Approvorlist.FirstOrDefault(x => x.EMP_TEXT == ApprovorName).EMPLOYEE_ID.Trim();
                Showlistvisible = false;
                ExistList = new List<ExistApprovorTbl>();
                ExistList = App.Database.GetExistApprovor();
                // When several rows are stored, the loop leaves the id of the last one in
                // AltExistApprover.
                if (ExistList.ToList().Count > 0)
                {
                    foreach (var exist in ExistList)
                    {
                        AltExistApprovor = exist.Exist_Req_Approvor;
                    }
                    var ApprovoritemExist = Approvorlist.ToList().Where(x => x.EMPLOYEE_ID == AltExistApprovor).FirstOrDefault();
                    // Delete is offered only when the tapped name matches the saved approver's
                    // text. If the saved id is not in Approvorlist, the lookup gives null, the
                    // exception is only logged, and DeleteVisible keeps its old value.
                    if (ApprovoritemExist.EMP_TEXT.Equals(ApprovorName))
                    {
                        DeleteVisible = true;
                    }
                    else
                    {
                        DeleteVisible = false;
                    }
                }
                else
                {
                    DeleteVisible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Toggles the dropdown: the first tap opens it and the next closes it.
        /// </summary>
        private void Showlist()
        {
            Showlistvisible = !Showlistvisible;
        }

        /// <summary>
        /// Each call rebuilds Approvorlist and DDownList from the server and the local tables.
        /// </summary>
        public async void pageload()
        {
            try
            {
                Approvorlist = new List<AlternateApprovorTable>();

                await progressBar.ShowProgressBar();
                // The request sends the user id, the third-party company id as rolecode, and the
                // business unit as siteid.
                var APIResponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.UserProfile, GARDETRA.Jalvavia.API.constants.methodNames.GetAlternateApproval, new { userid = user.UserID, rolecode = user.Session_THIRDPARTY_COMP_ID, siteid = user.BusinessUnit }, APIType.GARDETRASecure, true);
                await progressBar.HideProgressBar();
                string STR;
                // Parsed twice: the first pass gives the reply as JSON text, unwrapping it if it
                // arrived as a quoted string, and the second maps it to the typed response.
                STR = JsonConvert.DeserializeObject(APIResponse).ToString();
                response = JsonConvert.DeserializeObject<AlternateApprovalAPIResponseBO>(STR);

                List<AlternateApprovorTable> AlternateApprovortbl = new List<AlternateApprovorTable>();
                // Copies each choice into a table row, with the server's ISA_EMPLOYEE_ID stored as
                // EMPLOYEE_ID.
                response.ReqApproverDD.ForEach(Approvor =>
                {
                    AlternateApprovortbl.Add(new AlternateApprovorTable { EMP_TEXT = Approvor.EMP_TEXT, EMPLOYEE_ID = Approvor.ISA_EMPLOYEE_ID });
                });
                // The order matters: both tables are written, then Approvorlist is read back, and
                // only then can GetExistAltApprover match the saved id against it.
                App.Database.InsertAlternateApprovor(AlternateApprovortbl);
                InsertExistApprover();
                Approvorlist = App.Database.GetAlternateApprovortable();
                GetExistAltApprover();

                // This is the list SubmitTap checks the chosen name against.
                DDownList = new ObservableCollection<string>();
                DDownList = new ObservableCollection<string>(Approvorlist.Select(x => x.EMP_TEXT));
                // Cleared once the list is in place: the page's text handler then shows the whole list (cleared
                // before, it put the list of no load yet in the view's place).
                Approvaltxt = String.Empty;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Writes rows only when the reply lists at least one saved approver; an empty list writes
        /// nothing and does not clear the table.
        /// </summary>
        public void InsertExistApprover()
        {
            try
            {
                if (response.ExistReqApprover.Count > 0)
                {
                    List<ExistApprovorTbl> existApprovor = new List<ExistApprovorTbl>();
                    response.ExistReqApprover.ForEach(ExistApprovor =>
                    {
                        existApprovor.Add(new ExistApprovorTbl { Exist_Req_Approvor = ExistApprovor.ISA_REQ_APR_ALT });
                    });
                    App.Database.InsertExistApprovor(existApprovor);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);

            }
        }

        /// <summary>
        /// Sets the page state from the stored saved approver. A name found in Approvorlist shows
        /// with the delete option and the "Update" button, and with no stored row the page shows
        /// "Select Approver" and "Submit".
        /// </summary>
        public void GetExistAltApprover()
        {
            try
            {
                ExistList = new List<ExistApprovorTbl>();
                ExistList = App.Database.GetExistApprovor();
                if (ExistList.ToList().Count > 0)
                {
                    foreach (var exist in ExistList)
                    {
                        AltExistApprovor = exist.Exist_Req_Approvor;
                    }
                    // Looks up the saved approver's employee id among the loaded choices to get
                    // its display text.
                    var ApprovoritemName = Approvorlist.ToList().Where(x => x.EMPLOYEE_ID == AltExistApprovor).FirstOrDefault();
                    ApprovorName = ApprovoritemName.EMP_TEXT;
                    if (ApprovoritemName.EMP_TEXT.Equals(ApprovorName))
                    {
                        DeleteVisible = true;
                        Buttontxt = "Update";
                    }
                    else
                    {
                        DeleteVisible = false;
                        Buttontxt = "Submit";
                    }
                    // Fills UserId from the saved approver, so Delete can work without the user
                    // tapping a name first.
                    UserId = ApprovoritemName.EMPLOYEE_ID.Trim();
                    ApprovorListVisible = false;
                }
                else
                {
                    ApprovorName = "Select Approver";
                    Buttontxt = "Submit";
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
