/*
 * Lets the user pick one or more employees and send either a list of favorite items or a list of
 * orders to them through the API. The constructor that is used decides which list is set, and so
 * which of ShareItemTapped or ShareOrderTapped has data to send. Employees are chosen in a
 * dropdown backed by EmpName, optionally narrowed by SelectedRegion; DropDown_Selected toggles
 * entries, and EmployeeIDsSelected turns the ticked entries into EmployeesItemSource (shown chips)
 * and EmpidList (IDs sent). RemoveEmployee and RemoveAll undo that selection across all three
 * collections. A separate single-employee search (EmployeePicker, Employees, SearchEmployees)
 * drives a suggestion list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.VisualStudio.Services.Common;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Resources;
using NortaTro.Tables;
using static GARDETRA.Jalvavia.API.constants.methodNames;
using static GARDETRA.Jalvavia.API.constants.moduleNames;

namespace NortaTro.ViewModels
{
    public class SharePopupViewModel : BaseViewModel
    {
        /// <summary>
        /// Request template; ShareItemTapped replaces it per item and copies its SAP value forward
        /// into each new instance.
        /// </summary>
        public InsertCatFavItemIBO Input { get; set; }

        private List<FavItemListBO> _favitem;
        public List<FavItemListBO> FavItem { get => _favitem; set => SetProperty(ref _favitem, value); }

        private ICommand _clearRegion;
        public ICommand clearRegionCmd {  get => _clearRegion; set => SetProperty(ref _clearRegion, value); }

        /// <summary>
        /// Set from outside by the view; ClearRegionClicked dereferences it, so it must be assigned
        /// before the clear-region command can run.
        /// </summary>
        public Picker _pickerObj;

        private List<string> _addedNameList;
        public List<string> AddedNameList { get => _addedNameList; set => SetProperty(ref _addedNameList, value); }

        private List<OrderDetailsBO> _orderdetails;
        public List<OrderDetailsBO> OrderDetails { get => _orderdetails; set => SetProperty(ref _orderdetails, value); }

        private string _popupemployeeid;
        public string PopupEmployeeId { get => _popupemployeeid; set => SetProperty(ref _popupemployeeid, value); }


        private string _region;
        public string Region { get => _region; set => SetProperty(ref _region, value); }

        private bool _EmpIdDDownVisible;
        public bool EmpIdDDownVisible { get => _EmpIdDDownVisible; set => SetProperty(ref _EmpIdDDownVisible, value); }

        private bool _popupsuglistvisible;
        public bool PopupsuglistVisible { get => _popupsuglistvisible; set => SetProperty(ref _popupsuglistvisible, value); }

        private string _employeepicker;
        public string EmployeePicker { get => _employeepicker; set => SetProperty(ref _employeepicker, value); }

        private ObservableCollection<EmployeeDetailsBO> _employees;

        public ObservableCollection<EmployeeDetailsBO> Employees { get => _employees; set => SetProperty(ref _employees, value); }

        private ObservableCollection<EmployeeDetailsBO> _searchemployees;
        public ObservableCollection<EmployeeDetailsBO> SearchEmployees { get => _searchemployees; set => SetProperty(ref _searchemployees, value); }

        private ObservableCollection<ShrEmpList> _empyname;
        public ObservableCollection<ShrEmpList> EmpName{ get => _empyname; set => SetProperty(ref _empyname, value); }

        private ObservableCollection<string> _regionList;
        public ObservableCollection<string> RegionList { get => _regionList; set => SetProperty(ref _regionList, value); }

        /// <summary>
        /// Scratch buffer filled by FetchEmployeeDetails and reset to an empty list after its
        /// contents are copied into EmpName, so regions do not accumulate.
        /// </summary>
        List<ShrEmpList> _fullnamelist = new List<ShrEmpList>();
        /// <summary>
        /// Employee IDs that are sent to the API; filled by EmployeeIDsSelected and trimmed by
        /// RemoveEmployee and RemoveAll, and may hold duplicates that the share methods remove with
        /// Distinct.
        /// </summary>
        List<string> EmpidList = new List<string>();
        private string _employeesearchtext;
        public string EmployeeSearchText { get => _employeesearchtext; set => SetProperty(ref _employeesearchtext, value); }

        private string _searchtext;
        public string SearchText { get => _searchtext; set => SetProperty(ref _searchtext, value); }

        private string _PlaceholderEmpSearchText;
        public string PlaceholderEmpSearchText { get => _PlaceholderEmpSearchText; set => SetProperty(ref _PlaceholderEmpSearchText, value); }

        private string _SelectedRegion;
        public string SelectedRegion { get { return _SelectedRegion; } 
            set 
            {
                // The field is assigned before FetchEmployeeDetails runs because that method
                // filters on _SelectedRegion, not on the property argument.
                if (_SelectedRegion != value)
                {
                    EmpName = new ObservableCollection<ShrEmpList>();
                    _SelectedRegion = value;
                    FetchEmployeeDetails();
                    SetProperty(ref _SelectedRegion, value);
                }
            } }

        /// <summary>
        /// Rebuilds EmpName from the employees whose Region equals the selected region, each with
        /// an EmployeeID and a remove command, and then recomputes the chip list from any selected
        /// entries in the new EmpName.
        /// </summary>
        private void FetchEmployeeDetails()
        {
            try
            {
                var fetched = App.Database.FetchEmployeeRegionalDetails();
                // A null region (after ClearRegionClicked) matches only rows whose Region is null.
                var regionEmployees = fetched.Where(x => x.Region == _SelectedRegion).Select(x => new { x.FirstName, x.Email, x.EmpId }).ToList();
                foreach (var item in regionEmployees)
                {
                    // The display name is first name, " - ", then email; EmployeeIDsSelected,
                    // RemoveEmployee and DropDown_Selected all match entries by this exact string.
                    _fullnamelist.Add(new ShrEmpList() { FullName = item.FirstName + " - " + item.Email, EmployeeID = item.EmpId, DelFileCmd = new Command<ShrEmpList>(RemoveEmployee) });
                }
                SearchText = string.Empty;
                EmpName = new ObservableCollection<ShrEmpList>(_fullnamelist);
                _fullnamelist = new List<ShrEmpList>();
                EmployeesItemSource = new ObservableCollection<ShrEmpList>(EmpName.Where(x => x.IsSelected));
                IsSelectedListEmpty = EmployeesItemSource.Count == 0;
                OnPropertyChanged("EmpName");
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData(ex.ToString(), false); }
        }

        private bool _isselected;
        public bool IsSelected { get { return _isselected; } set { SetProperty(ref _isselected, value); } }

        private bool _issubmitting;
        public bool IsSubmitted { get => _issubmitting; set => SetProperty(ref _issubmitting, value); }

        private bool _FullnameDDVis;
        public bool FullnameDDVis { get => _FullnameDDVis; set => SetProperty(ref _FullnameDDVis, value); }

        private bool _EmpErrMsg;
        public bool EmpErrMsg { get => _EmpErrMsg; set => SetProperty(ref _EmpErrMsg, value); }

        private ObservableCollection<ShrEmpList> _employeesItemSource;
        public ObservableCollection<ShrEmpList> EmployeesItemSource { get => _employeesItemSource; set => SetProperty(ref _employeesItemSource, value); }

        private bool _isSelectedListEmpty;
        public bool IsSelectedListEmpty { get => _isSelectedListEmpty; set => SetProperty(ref _isSelectedListEmpty, value); }

        public ICommand EmployeeSearchCmd { get; set; }
        public ICommand SugListCmd { get; set; }
        public ICommand PickerCmd { get; set; }
        public ICommand EmployeeDDDoneCmd { get; set; }

        public ICommand DropDownListCmd { get; set; }

        public ICommand DropDownCmd { get; set; }
        public ICommand RemoveAllCmd { get; set; }
        /// <summary>
        /// Favorite-item variant; OrderDetails stays unset, so only ShareItemTapped has data to
        /// iterate.
        /// </summary>
        public SharePopupViewModel(List<FavItemListBO> favItem)
        {
            try
            {
                EmployeeSearchText = string.Empty;
                AddedNameList = new List<string>();
                PopupEmployeeId = "";
                FavItem = favItem;
                Region = "";
                // GetAllUserDeatils is called twice so that Employees, which the search narrows,
                // and SearchEmployees, which stays the full lookup source, are separate
                // collections.
                Employees = new ObservableCollection<EmployeeDetailsBO>(App.Database.GetAllUserDeatils());
                SearchEmployees = new ObservableCollection<EmployeeDetailsBO>(App.Database.GetAllUserDeatils());
                PopupsuglistVisible = false;
                EmployeePicker = "";
                Input = new InsertCatFavItemIBO();
                EmployeesItemSource = new ObservableCollection<ShrEmpList>();
                EmployeeSearchCmd = new Command(Employeesearchtextchange);
                SugListCmd = new Command<EmployeeDetailsBO>(Suglisttapped);
                clearRegionCmd = new Command(ClearRegionClicked);
                PickerCmd = new Command(Pickerselected);
                EmployeeDDDoneCmd = new Command(EmployeeIDsSelected);
                DropDownListCmd = new Command<string>(DropDown_Selected);
                DropDownCmd = new Command(DropDownCmd_Clicked);
                IsSubmitted = true;
                // Builds the region picker from distinct regions, skipping blank ones; the
                // IsNullOrWhiteSpace test alone already covers empty strings.
                RegionList = new ObservableCollection<string>(App.Database.FetchEmployeeRegionalDetails().Where(y => !string.IsNullOrEmpty(y.Region) && !string.IsNullOrWhiteSpace(y.Region)).Select(x => x.Region).Distinct());
                // Initial entries carry only a full name, with no EmployeeID or remove command;
                // FetchEmployeeDetails or DropDownCmd_Clicked rebuild them later.
                EmpName = new ObservableCollection<ShrEmpList>(App.Database.FetchEmployeeRegionalDetails().Select(x => new ShrEmpList() { FullName = x.FirstName + " - " + x.Email}));
                PlaceholderEmpSearchText = AppResources.Searchemployee;
                EmpErrMsg = false;
                IsSelectedListEmpty = true;
                RemoveAllCmd = new Command(RemoveAll);
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData(ex.ToString(), false); }
        }

        /// <summary>
        /// Order variant; FavItem stays unset, so only ShareOrderTapped has data to send. Otherwise
        /// it sets up the same state and commands as the favorite-item constructor.
        /// </summary>
        public SharePopupViewModel(List<OrderDetailsBO> orderDetailsBO)
        {
            try
            {
                EmployeeSearchText = string.Empty;
                AddedNameList = new List<string>();
                OrderDetails = orderDetailsBO;
                PopupEmployeeId = "";
                EmployeesItemSource = new ObservableCollection<ShrEmpList>();
                Region = "";
                Employees = new ObservableCollection<EmployeeDetailsBO>(App.Database.GetAllUserDeatils());
                SearchEmployees = new ObservableCollection<EmployeeDetailsBO>(App.Database.GetAllUserDeatils());
                PopupsuglistVisible = false;
                EmployeePicker = "";
                Input = new InsertCatFavItemIBO();
                EmployeeSearchCmd = new Command(Employeesearchtextchange);
                clearRegionCmd = new Command(ClearRegionClicked);
                SugListCmd = new Command<EmployeeDetailsBO>(Suglisttapped);
                PickerCmd = new Command(Pickerselected);
                DropDownListCmd = new Command<string>(DropDown_Selected);
                EmployeeDDDoneCmd = new Command(EmployeeIDsSelected);
                DropDownCmd = new Command(DropDownCmd_Clicked);
                IsSubmitted = true;
                // Same distinct, non-blank region list as in the other constructor.
                RegionList = new ObservableCollection<string>(App.Database.FetchEmployeeRegionalDetails().Where(y=>!string.IsNullOrEmpty(y.Region) && !string.IsNullOrWhiteSpace(y.Region)).Select(x => x.Region).Distinct());
                EmpName = new ObservableCollection<ShrEmpList>(App.Database.FetchEmployeeRegionalDetails().Select(x => new ShrEmpList() { FullName = x.FirstName + " - " + x.Email }));
                PlaceholderEmpSearchText = AppResources.Searchemployee;
                EmpErrMsg = false;
                RemoveAllCmd = new Command(RemoveAll);
                IsSelectedListEmpty = true;
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData(ex.ToString(), false); }
        }
        /// <summary>
        /// Setting SelectedRegion to null goes through its setter, which reloads EmpName for a null
        /// region; the picker index -1 clears its visible selection.
        /// </summary>
        public void ClearRegionClicked()
        {
            SelectedRegion = null;
            _pickerObj.SelectedIndex = -1;
        }

        /// <summary>
        /// Opens or closes the employee dropdown by toggling EmpIdDDownVisible; when no region is
        /// chosen it rebuilds EmpName from every regional employee row.
        /// </summary>
        void DropDownCmd_Clicked()
        {
            try
            {
                FullnameDDVis = false;
                EmpIdDDownVisible = !EmpIdDDownVisible;
                FullnameDDVis = EmpIdDDownVisible ? FullnameDDVis : false;
                var fetched = App.Database.FetchEmployeeRegionalDetails();
                if (string.IsNullOrEmpty(SelectedRegion))
                {
                    // The new entries keep their selection state by matching names: if "Ann -
                    // ann@x" was selected before the rebuild, the new "Ann - ann@x" entry is
                    // selected too. EmpName is read inside the lambda before the assignment
                    // replaces it.
                    EmpName = new ObservableCollection<ShrEmpList>(fetched.Select(x => new ShrEmpList() { FullName = x.FirstName + " - " + x.Email,Firstname = x.FirstName, IsSelected = EmpName.Any(e => e.IsSelected && e.FullName == x.FirstName + " - " + x.Email)}));
                    // Rows that share a first name and email collapse into one entry; DistinctBy
                    // keeps the first of each group, so two "Ann - ann@x" rows become one.
                    EmpName = new ObservableCollection<ShrEmpList>(EmpName.DistinctBy(item => item.FullName));
                }
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData(ex.ToString(), false); }
        }

        /// <summary>
        /// Toggles the selected flag of the first EmpName entry whose full name equals the
        /// argument.
        /// </summary>
        void DropDown_Selected(string Fullname)
        {
            try
            {
                // If no entry matches, FirstOrDefault gives null, IndexOf returns -1, and the
                // indexer throws; the catch below logs it and nothing changes.
                EmpName[EmpName.IndexOf(EmpName.Where(emp => emp.FullName == Fullname).FirstOrDefault())].IsSelected = !EmpName[EmpName.IndexOf(EmpName.Where(emp => emp.FullName == Fullname).FirstOrDefault())].IsSelected;
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData(ex.ToString(), false); }
        }

        /// <summary>
        /// Closes the dropdown and rebuilds the chip list and EmpidList from scratch from the
        /// entries currently ticked in EmpName.
        /// </summary>
        void EmployeeIDsSelected(object obj)
        {

            try
            {
                FullnameDDVis = false;
                SearchText = string.Empty;
                EmployeeSearchText = string.Empty;
                EmpIdDDownVisible = false;
                EmpErrMsg = false;
                EmployeesItemSource = new ObservableCollection<ShrEmpList>();
                if (EmpName.Any(x => x.IsSelected))
                {
                    // EmpidList is replaced only when something is ticked; with nothing ticked it
                    // keeps its previous IDs while the chip list is emptied.
                    EmpidList = new List<string>();
                    foreach (var item in EmpName)
                    {
                        if (item.IsSelected)
                        {
                            // Names are joined with " | "; for two picks this gives "A - a@x | B -
                            // b@y | ", and the step after the loop trims the trailing three
                            // characters.
                            EmployeeSearchText = EmployeeSearchText + item.FullName + " | ";
                            // The ID is found by a case-insensitive substring match of the entry's
                            // name against SearchEmployees full names, taking the first hit. If
                            // there is no hit, FirstOrDefault returns null, the property read
                            // throws, and the catch ends the loop with only the earlier entries
                            // added.
                            var empid = SearchEmployees.Where(y => y.FullName.ToLower().Contains(item.FullName.ToLower())).FirstOrDefault().EmployeeID;
                            // A chip is added only when both name and ID exist, but the ID is
                            // added to EmpidList either way.
                            if (item.FullName != null && empid != null)
                            {
                                EmployeesItemSource.Add(new ShrEmpList() { FullName = item.FullName, EmployeeID = empid ,DelFileCmd = new Command<ShrEmpList>(RemoveEmployee)});
                            }
                            EmpidList.Add(empid);
                        }
                    }
                    EmployeeSearchText = EmployeeSearchText.Remove(EmployeeSearchText.Length - 3, 3);
                }
                // The empty flag drives the view and is recomputed from the chips actually added.
                IsSelectedListEmpty = EmployeesItemSource.Count == 0;
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData(ex.ToString(), false); }
            // These run after the try/catch, so the search text and the name dropdown are cleared
            // even when the loop above threw.
            EmployeeSearchText = string.Empty;
            FullnameDDVis = false;
        }

        /// <summary>
        /// Bound as each chip's remove command; it undoes one selection in EmpidList, in the chips
        /// and in the dropdown entries.
        /// </summary>
        private void RemoveEmployee(ShrEmpList obj)
        {
            DependencyService.Get<IMessage>().ShortAlert("Employee ID has been removed.");
            // List.Remove drops only the first matching ID, so an ID that was added twice keeps
            // one copy, which Distinct later collapses anyway.
            EmpidList.Remove(obj.EmployeeID);
            EmployeesItemSource.Remove(EmployeesItemSource.FirstOrDefault(x=>x.FullName == obj.FullName));
            // Clearing the flag on every entry with that name keeps the dropdown from re-adding
            // the employee the next time EmployeeIDsSelected runs.
            EmpName.ForEach(x =>
            {
                if(x.FullName == obj.FullName)
                {
                    x.IsSelected = false;
                }
            });
            IsSelectedListEmpty = EmployeesItemSource.Count == 0;
        }

        /// <summary>
        /// Clears every selection: IDs, dropdown ticks and chips, leaving the popup as if nobody
        /// had been chosen.
        /// </summary>
        public void RemoveAll()
        {
            try
            {
                EmpidList = new List<string>();
                EmpName.ForEach(x =>
                {
                    x.IsSelected = false;
                });
                EmployeesItemSource = new ObservableCollection<ShrEmpList>();
                IsSelectedListEmpty = true;
                DependencyService.Get<IMessage>().ShortAlert("Employee(s) ID has been removed.");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


        /// <summary>
        /// Filters SearchEmployees by a case-insensitive substring of EmployeePicker in either the
        /// employee ID or the full name. The suggestion list is shown only when there is at least
        /// one match.
        /// </summary>
        public void Employeesearchtextchange()
        {
            if (!string.IsNullOrEmpty(EmployeePicker))
            {
                Employees = new ObservableCollection<EmployeeDetailsBO>(SearchEmployees.Where(x => x.EmployeeID.ToLower().Contains(EmployeePicker.ToLower()) || x.FullName.ToLower().Contains(EmployeePicker.ToLower())));
                PopupsuglistVisible = true;
                if (Employees.Count == 0)
                {
                    PopupsuglistVisible = false;
                }
            }
            else
            {
                // An empty search restores the full list from the database and hides the
                // suggestions.
                Employees = new ObservableCollection<EmployeeDetailsBO>(App.Database.GetAllUserDeatils());
                PopupsuglistVisible = false;
            }
        }


        /// <summary>
        /// Copies the tapped suggestion's name and ID into the single-employee fields; a null
        /// argument throws on the first read and is logged.
        /// </summary>
        public void Suglisttapped(EmployeeDetailsBO employee)
        {
            try
            {
                EmployeePicker = employee.FullName;
                PopupEmployeeId = employee.EmployeeID;
                PopupsuglistVisible = false;
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData(ex.ToString(), false); }
        }

        /// <summary>
        /// Sends every favorite item to all chosen employees. It returns false when input is
        /// incomplete or when the server reports that the item already exists.
        /// </summary>
        public async Task<bool> ShareItemTapped()
        {
            try
            {

                // Both checks must pass before any request is built: at least one chip, and the
                // dropdown closed so its selection has been applied.
                if (EmployeesItemSource == null || EmployeesItemSource.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.FillRequiredFileds);
                    return false;
                }

                if (EmpIdDDownVisible)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleasefinishchoosingtheemployee);
                    return false;
                }

                UserProfileTable UserData = App.Database.GetCurrentUserDetails();

                var picker = SearchEmployees.Where(y => y.FullName.ToLower().Contains(EmployeePicker.ToLower())).FirstOrDefault()?.EmployeeID;

                List<InsertCatFavItemIBO> FavItems = new List<InsertCatFavItemIBO>();
                // FavItem is the list given to the favorite-item constructor; each entry becomes
                // one request object combining item fields with the current user's session values.
                foreach (FavItemListBO p in FavItem)
                {
                    Input = new InsertCatFavItemIBO
                    {
                        Session_USERID = "",
                        Session_BUSUNIT = UserData.BusinessUnit,
                        GARDETRA_Catagory = p.ItemCategory,
                        ItemId = p.ItemID,
                        Item_MFG = p.MFGPartNum,
                        YourCat = p.YourCategory,
                        YourSubCat = p.YourSubCategory,
                        YourDesc = p.YourDescription,
                        txtMfgItemidHide = "",
                        txtMFGHide = "",
                        Manufacturer = p.Manufacturer,
                        Session_SDIEMP = UserData.Session_SDIEMP,
                        Session_AGENTUSERBU = UserData.Session_AGENTUSERBU,
                        Session_AGENTUSERID = UserData.Session_AGENTUSERID,
                        Session_CplusDB = UserData.Session_CplusDB,
                        Session_CplusDbSQL = UserData.Session_CplusDbSQL,
                        Session_ITEMMODE = UserData.Session_ITEMMODE,
                        Session_MobIssuing = UserData.Session_MobIssuing,
                        Session_SDICAT = UserData.Session_SDICAT,
                        Session_SEARCH3M = UserData.Session_SEARCH3M,
                        Session_SEARCHCAPP = UserData.Session_SEARCHCAPP,
                        Session_SEARCHIMP = UserData.Session_SEARCHIMP,
                        Session_SEARCHMSC = UserData.Session_SEARCHMSC,
                        Session_SEARCHORONASCO = UserData.Session_SEARCHORONASCO,
                        Session_SEARCHSTAUFFER = UserData.Session_SEARCHSTAUFFER,
                        Session_SITEPREFIX = UserData.Session_SITEPREFIX,
                        Session_USESOLRSEARCH = UserData.Session_USESOLRSEARCH,
                        SAP = this.Input.SAP,
                        Price = Convert.ToString(p.BasePrice),
                        ManufacturerPartNo = p.MFGPartNum,
                        GARDETRA_Description = p.ItemDescription,
                        UOM = p.UOM,
                        SupplierID = p.SupplierID,
                        SupplierPartNo = p.SupplierPartNo,
                        ImgByteCode = p.ImageUrl,
                        Isa_Catalog_Flag = p.Isa_Catalog_Flag,
                        ISA_COMMENTS = p.ISA_COMMENTS,
                        ISCoreCharge = p.DTIsCoreCharge,
                        Kit_Components = p.ISA_KIT_COMPONENTS,

                    };

                    // Input now refers to the object just built, so the next iteration copies its
                    // SAP value; starting from the constructor's Input, every item carries the
                    // same SAP.
                    FavItems.Add(this.Input);
                }

                // IsSubmitted is false only for the duration of the API call.
                IsSubmitted = false;

                // Duplicate IDs, for example from repeated selections, are removed before sending.
                ShareFavItemBO obj = new ShareFavItemBO
                {
                    FavItems = FavItems,
                    EmplIDs = EmpidList.Distinct().ToList(),
                };

                var result = await APIHelper.CallAPIAsync(FavItemMaintenance, ShareFavItem, obj, APIType.SDIAPI, true);
                IsSubmitted = true;

                // Outcomes are chosen by case-sensitive substring tests on the raw response,
                // checked in this order; the three "already exists" texts all produce the same
                // alert.
                if (result.Contains("Success"))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.SharedSuccesfully);
                    return true;
                }
                else if (result.Contains("Invalid or the itemid already exists"))
                {
                    // The alert names EmployeePicker, the single-employee search field, not the
                    // chips chosen in the dropdown.
                    await Shell.Current.DisplayAlert(AppResources.Alert, EmployeePicker + " " + AppResources.AlreadyExsist, AppResources.Ok);
                    return false;

                }
                else if (result.Contains("Item already exists in their favorites"))
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, EmployeePicker + " " + AppResources.AlreadyExsist, AppResources.Ok);
                    return false;
                }
                else if (result.Contains("Item already present"))
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, EmployeePicker + " " + AppResources.AlreadyExsist, AppResources.Ok);
                    return false;
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                return true;
            }
        }

        /// <summary>
        /// Sends the order list from the order constructor to all chosen employees; issucess
        /// becomes true only when the response contains "success" in any letter case.
        /// </summary>
        public async Task<bool> ShareOrderTapped()
        {
            bool issucess = false;
            try
            {
                // Same preconditions as ShareItemTapped: at least one chip and the dropdown
                // closed.
                if (EmployeesItemSource == null || EmployeesItemSource.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.FillRequiredFileds);
                    return false;
                }

                if (EmpIdDDownVisible)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleasefinishchoosingtheemployee);
                    return false;
                }

                var picker = SearchEmployees.Where(y => y.FullName.ToLower().Contains(EmployeePicker.ToLower())).FirstOrDefault()?.EmployeeID;

                // Each order's due and order dates are kept only when non-blank and free of '-';
                // otherwise they become the current date as MM/dd/yyyy. The lambda changes the
                // existing order objects in place and returns them.
                OrderDetails = OrderDetails.Select(x => { x.DueDate = !string.IsNullOrWhiteSpace(x.DueDate) && !x.DueDate.Contains("-") ? x.DueDate : DateTime.Now.ToString("MM/dd/yyyy"); x.OrderDate = !string.IsNullOrWhiteSpace(x.OrderDate) && !x.OrderDate.Contains("-") ? x.OrderDate : DateTime.Now.ToString("MM/dd/yyyy"); return x; }).ToList();
                ShareFavOrderBO employeeDetailsIBO = new ShareFavOrderBO
                {
                    FavOrders = OrderDetails,
                    EmpIds = EmpidList.Distinct().ToList(),

                };

                FullnameDDVis = false;
                IsSubmitted = false;
                var result = await APIHelper.CallAPIAsync(FavOrder, ShareFavOrder, employeeDetailsIBO, APIType.SDIAPI, true);
                IsSubmitted = true;
                // Matching is case-insensitive here; a "failed" response and any unrecognized
                // response both show the internal-error message and leave issucess false.
                if (result.ToLower().Contains("success"))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.SharedSuccesfully);
                    issucess = true;
                }
                else if (result.ToLower().Contains("failed"))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                    issucess = false;
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                    issucess = false;
                }
            }
            catch (Exception ex)
            {
                // On an exception issucess keeps its initial false, which is then returned.
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return issucess;
        }
        /// <summary>
        /// Only hides the suggestion list when the picker is used.
        /// </summary>
        public void Pickerselected()
        {
            try { PopupsuglistVisible = false; }
            catch (Exception ex) { ExceptionHandling.writeExceptionData(ex.ToString(), false); }
        }
    }
}
