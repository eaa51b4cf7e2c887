/*
 * Backs the order-status filter screen. The main constructor builds the store, ordered-type,
 * employee and dropdown option lists from a page-load response. It seeds the filter fields from
 * the caller's current filter, from the locally saved preference, or from defaults, and then marks
 * matching list items as selected. Dropdown taps record the open field in ddowntype, item taps set
 * a value or toggle a selection, and closing a list joins the multi-selections into " | " strings.
 * ApplyFilterTapped checks the date ranges, raises SelFilter and pops the page, and
 * SavePreferenceTapped posts the choices and mirrors them locally; a second constructor wires a
 * smaller date-only variant.
 */
using Microsoft.VisualStudio.Services.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Models;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.ViewModels
{
    public class OrdStatFilterViewModel : OrdStatFilterModel
    {
        #region Fields    
        /// <summary>
        /// Filled from EmployeeList at the end of the main constructor, holding the same Employee
        /// instances, so a selection flag changed through either collection is visible in both.
        /// </summary>
        public HashSet<Employee> EmpHashSet;
        /// <summary>
        /// When this contains "FBDS", ApplyFilterTapped checks the PostO date pair instead of the O
        /// pair as the order date range.
        /// </summary>
        public string whichfilterpage = "";
        /// <summary>
        /// Raised with a freshly built OrdStatFilterModel when a filter is applied or refreshed;
        /// the subscriber receives the selected values, not this view model's live state.
        /// </summary>
        public event EventHandler<OrdStatFilterModel> SelFilter;
        /// <summary>
        /// Holds the key of the dropdown last opened by DropDownTapped ("Report", "InstallStore",
        /// "EmployeeId" and so on). DropDownListTapped and CloseDDownListTapped switch on it, so
        /// DropDownTapped must run before either of them.
        /// </summary>
        public string ddowntype { get; set; }
        bool _buttonspacevisible;
        public bool ButtonSpaceVisible
        {
            set
            {
                // SetProperty raises change notification only through the base model, so the view
                // binding updates when this flag flips.
                SetProperty(ref _buttonspacevisible, value);
            }
            get
            {
                return _buttonspacevisible;
            }

        }
        string _ddtap;
        /// <summary>
        /// Bound to the tapped dropdown item. Setting a non-null value runs DropDownListCmd with
        /// that text, then puts the field back to null and notifies, so the property reads null
        /// after every tap and the same item can be tapped again.
        /// </summary>
        public string DDTap
        {
            get
            {
                return _ddtap;
            }
            set
            {
                _ddtap = value;
                // The null check also stops the reset to null, after it notifies the binding, from
                // running the command a second time.
                if (_ddtap != null)
                {
                    DropDownListCmd.Execute(_ddtap);
                    _ddtap = null;
                    OnPropertyChanged(nameof(DDTap));
                }
            }
        }

        /// <summary>
        /// Set true by the main constructor only when the page-load response lists at least one
        /// sister site, in which case SiteBUFilterList holds their business units.
        /// </summary>
        public bool HasSisterSites { get { return _hasSisterSites; } set { SetProperty(ref _hasSisterSites, value); } }
        private bool _hasSisterSites;

        /// <summary>
        /// Names the store list currently shown in StoreDDownList: "Installstore", "Deliverystore"
        /// or "orderedtype". SearchTextOnchange and ClearTapped both branch on it.
        /// </summary>
        public string ListType { get { return _listtype; } set { SetProperty(ref _listtype, value); } }
        string _listtype;
        #endregion

        /// <summary>
        /// A single popup instance shown and hidden around the save-preference API call, and hidden
        /// again in that method's catch block.
        /// </summary>
        NortaTro.PopupScreens.ProgressBarView progressBar = new NortaTro.PopupScreens.ProgressBarView();
        /// <summary>
        /// Built from the sister sites as a comma-separated list of quoted entries.
        /// </summary>
        string sistersites = "";


        #region ctor
        /// <summary>
        /// Main constructor for the full filter page. The work runs in a fixed order: build the
        /// lists, seed the field values, build the option lists and commands, and mark multi-select
        /// items last, because that step parses InstallStore, DeliveryStore and OrderedType. An
        /// exception anywhere is logged and swallowed, so a partly built instance can still be
        /// returned.
        /// </summary>
        public OrdStatFilterViewModel(OSPgLoadResponseBO oSAPIResponseBO, OrdStatFilterModel ordStatFilterModel,
            ObservableCollection<OrdStatStoreList> installstorelist, ObservableCollection<OrdStatStoreList> deliverstorelist,
            ObservableCollection<string> orderstatuslist)
        {
            try
            {
                // Both reads come from the local database; the preference may be null when nothing
                // has been saved yet.
                var user = App.Database.GetCurrentUserDetails();
                var filter = App.Database.GetFilterPreference();
                // Starts enabled; both seeding branches below recompute it as the inverse of
                // AllowUserToPickCustomDate.
                ReportDropdownEnabled = true;

                #region "Bind Storelist & OrderTypelist"
                // Keeps install stores whose trimmed name splits on '-' into at least two parts
                // with more than five characters after the first dash. It orders them by the first
                // six characters of that part, for example "A-ST1234X" sorts on "ST1234".
                InstallStoreList = new ObservableCollection<OrdStatStoreList>((from store in installstorelist.Where(y => y.StoreName.Trim().Split('-').Count() > 1 && y.StoreName.Trim().Split('-')[1].Length > 5).ToList()
                                                                               select store).OrderBy(x => (x.StoreName.Trim().Split('-')[1].Substring(0, 6))));
                // Names without any dash are appended unsorted after the ordered ones, so they
                // still appear in the list.
                if (installstorelist.Where(y => y.StoreName.Trim().Split('-').Count() <= 1).Count() > 0)
                {
                    foreach (OrdStatStoreList item in installstorelist)
                    {
                        if (item.StoreName.Trim().Split('-').Count() <= 1)
                        {
                            InstallStoreList.Add(item);
                        }
                    }
                }

                // Keeps delivery stores whose trimmed name is longer than two characters. It
                // orders them by a six-character slice ending one character before the end, for
                // example a 13-character name sorts on characters 6 to 11. A short name such as a
                // 4-character one sorts on its first three characters, because start is clamped to
                // 0 and length to len-1.
                DeliveryStoreList = new ObservableCollection<OrdStatStoreList>((from store in deliverstorelist.Where(y => y.StoreName.Trim().Length > 2).ToList()
                                                                                select store).OrderBy(x => (x.StoreName.Substring(Math.Max(0, x.StoreName.Length - 7), Math.Min(6, x.StoreName.Length - 1)))));
                // Names that are blank or a single character after trimming are appended after the
                // ordered stores.
                if (deliverstorelist.Where(y => y.StoreName.Trim().Length <= 1).Count() > 0)
                {
                    foreach (OrdStatStoreList item in deliverstorelist)
                    {
                        if (item.StoreName.Trim().Length <= 1)
                        {
                            DeliveryStoreList.Add(item);
                        }
                    }
                }

                SearchList = new ObservableCollection<OrdStatStoreList>();
                SearchTxt = string.Empty;
                ListType = "";

                // Fixed four-entry list for the ordered-type multi-select. It is replaced below
                // when the caller passes a filter model, so earlier selections carry over.
                OrderedTypeList = new ObservableCollection<OrdStatStoreList>
                {
                    new OrdStatStoreList{StoreName=Resources.AppResources.Pick_Up,IsSelected=false},
                    new OrdStatStoreList{StoreName=Resources.AppResources.SupplierCall,IsSelected=false},
                    new OrdStatStoreList{StoreName=Resources.AppResources.Shipments,IsSelected=false},
                    new OrdStatStoreList{StoreName=Resources.AppResources.HAL,IsSelected=false},
                };


                OrderStatusList = orderstatuslist;
                EmployeeSearchText = "";
                IsOrderStatus = true;
                #endregion

                // A caller-supplied model, usually the filter applied last, takes priority over
                // the saved preference. Blank text values fall back to the Select sentinel or
                // "Select Employee".
                if (ordStatFilterModel != null)
                {
                    EmployeeId = ordStatFilterModel.EmployeeId;
                    EmployeeName = string.IsNullOrWhiteSpace(ordStatFilterModel.EmployeeName) ? "Select Employee" : ordStatFilterModel.EmployeeName;
                    Report = ordStatFilterModel.Report == "" ? Resources.AppResources.Select : ordStatFilterModel.Report;
                    ReportType = ordStatFilterModel.ReportType;
                    SiteBU = ordStatFilterModel.SiteBU == "" ? Resources.AppResources.Select : ordStatFilterModel.SiteBU;
                    OrderType = ordStatFilterModel.OrderType;
                    NFromDate = ordStatFilterModel.NFromDate;
                    NToDate = ordStatFilterModel.NToDate;
                    OFromDate = ordStatFilterModel.OFromDate;
                    OToDate = ordStatFilterModel.OToDate;
                    PostOFromDate = ordStatFilterModel.PostOFromDate;
                    PostOToDate = ordStatFilterModel.PostOToDate;
                    RFromDate = ordStatFilterModel.RFromDate;
                    RToDate = ordStatFilterModel.RToDate;
                    InstallStore = ordStatFilterModel.InstallStore;
                    DeliveryStore = ordStatFilterModel.DeliveryStore;
                    OrderedType = ordStatFilterModel.OrderedType;
                    // Replaces the freshly built list with the caller's instance, so the selection
                    // state on those items comes back with it.
                    OrderedTypeList = ordStatFilterModel?.OrderedTypeList;
                    OrderStatus = string.IsNullOrWhiteSpace(ordStatFilterModel.OrderStatus) ? Resources.AppResources.Select : ordStatFilterModel.OrderStatus;
                    AllowUserToPickCustomDate = ordStatFilterModel.AllowUserToPickCustomDate;
                    // Custom dates and the report dropdown are mutually exclusive: when custom
                    // dates are on, the preset report period is disabled.
                    ReportDropdownEnabled = !AllowUserToPickCustomDate;
                    OrderCategory = ordStatFilterModel.OrderCategory;
                }
                else
                {
                    // No caller model: dates start empty and the multi-selects start at the Select
                    // sentinel, which the selection step at the end treats as "nothing selected".
                    Placeholdervisibility = true;
                    NFromDate = "";
                    NToDate = "";
                    OFromDate = PostOFromDate = "";
                    OToDate = PostOToDate = "";
                    RFromDate = "";
                    RToDate = "";
                    InstallStore = Resources.AppResources.Select;
                    DeliveryStore = Resources.AppResources.Select;
                    OrderedType = Resources.AppResources.Select;
                    OrderStatus = Resources.AppResources.Select;

                    AllowUserToPickCustomDate = false;
                    ReportDropdownEnabled = !AllowUserToPickCustomDate;
                    OrderCategory = " ";

                    // With no saved preference, the defaults are a consolidated report for the
                    // user's own business unit and "My Orders".
                    if (filter == null)
                    {
                        EmployeeId = "";
                        EmployeeName = "Select Employee";
                        Report = Resources.AppResources.Select;
                        ReportType = "Consolidate report";
                        SiteBU = user.BusinessUnit;
                        OrderType = "My Orders";
                        OrderStatus = Resources.AppResources.Select;
                        OrderCategory = " ";
                    }
                    else
                    {

                        // A saved EmployeeID keeps the " | "-joined form written by
                        // SavePreferenceTapped, and the employee list below splits it to restore
                        // the selections.
                        EmployeeId = filter.EmployeeID != null && filter.EmployeeID != "".Trim() ? filter.EmployeeID : "";
                        EmployeeName = filter.EmployeeName != "" && filter.EmployeeName != null ? filter.EmployeeName : "Select Employee";
                        // Decodes the saved report code back to a display label. Checks run in
                        // order: "-1" gives Last Month, "0" gives This Month, then codes
                        // containing 7, 15, 30 or 90, and anything else, including the save code
                        // "X", gives Select.
                        Report = filter.Report != "" && filter.Report != null ?
                                    filter.Report.Contains("-1") ? "Last Month" :
                                    filter.Report == "0" ? "This Month" :
                                    filter.Report.Contains("7") ? "Last 7 Days" :
                                    filter.Report.Contains("15") ? "Last 15 days" :
                                    filter.Report.Contains("30") ? "Last 30 Days" :
                                    filter.Report.Contains("90") ? "Last 90 Days" : Resources.AppResources.Select : Resources.AppResources.Select;
                        // Saved report types are "Site" or "Company", so anything containing
                        // "site" in any case becomes Site Report and everything else becomes
                        // Consolidate Report.
                        ReportType = filter.ReportType.Trim() != "" && filter.ReportType != null ? filter.ReportType.ToLower().Contains("site") ? "Site Report" : "Consolidate Report" : "Consolidate Report";
                        // Saved order types are "All", "My", "Group" or "Open". They are checked
                        // by substring in that order, "G" matches Group, and any other non-empty
                        // value becomes Open Orders.
                        OrderType = filter.OrderType != "" ? filter.OrderType.Contains("All") ? "All Orders" : filter.OrderType.Contains("My") ? "My Orders" : filter.OrderType.Contains("G") ? "Group Orders" : "Open Orders" : "";
                        // The saved site business unit is used only for site reports and only when
                        // non-blank; otherwise the user's own business unit applies.
                        SiteBU = filter.ReportType.ToLower().Contains("site") ? filter.SiteBU.Trim() != "" ? filter.SiteBU : user.BusinessUnit : user.BusinessUnit;
                        OrderStatus = string.IsNullOrWhiteSpace(filter.OrderStatus) ? Resources.AppResources.Select : filter.OrderStatus;
                        OrderCategory = filter.OrderCategory;
                    }
                }

                // These fixed option lists feed DDownList in DropDownTapped. The chosen text is
                // stored as-is, and SavePreferenceTapped later encodes it by substring match.
                OrderStatusResponseObj = new OrderStatusResponseBO();
                OrderStatusResponseObj.ReportFilterList = new ObservableCollection<string> {
                    Resources.AppResources.Select,
                    "Last 7 Days",
                    "Last 15 Days",
                    "Last 30 Days",
                    "This Month",
                    "Last Month" };


                OrderStatusResponseObj.OrderTypeFilterList = new ObservableCollection<string> {
                    "All Orders",
                    "My Orders",
                    "Group Orders",
                    "Open Orders"};

                OrderStatusResponseObj.ReportTypeFilterList = new ObservableCollection<string> {
                    "Consolidate Report",
                    "Site Report"};



                #region "Bind Employee List"
                EmployeeList = new ObservableCollection<NortaTro.Models.Employee>();
                EmpHashSet = new HashSet<NortaTro.Models.Employee>();
                // Adds one Employee per distinct, non-blank EMP_ID, so duplicate rows in the
                // response are dropped and the first name seen is kept.
                foreach (EmpListTable employeeRow in oSAPIResponseBO.EmpListTable)
                {
                    if (EmployeeList.Where(x => x.EmpId == employeeRow.EMP_ID).Count() == 0 && !string.IsNullOrWhiteSpace(employeeRow.EMP_ID))
                    {
                        EmployeeList.Add(new NortaTro.Models.Employee()
                        {
                            EmpName = employeeRow.ISA_EMPLOYEE_NAME,
                            EmpId = employeeRow.EMP_ID,
                            IsSelected = ordStatFilterModel == null || string.IsNullOrWhiteSpace(ordStatFilterModel.EmployeeId) ? (filter != null ? (filter.EmployeeID.Split('|').Any(id => id.Trim() == employeeRow.EMP_ID.Trim()) ? true : false) : false) : (ordStatFilterModel.EmployeeId.Split('|').Any(id => id.Trim() == employeeRow.EMP_ID.Trim()) ? true : false)
                        });
                    }
                }
                // The clear button is shown only when at least one employee starts out selected.
                ClearEmployeeVisible = EmployeeList.Where(emp => emp.IsSelected).Count() > 0;
                #endregion
                EmpHashSet = new HashSet<Employee>(EmployeeList);

                #region "Bind SiteBU List"
                OrderStatusResponseObj.SiteBUFilterList = new ObservableCollection<string>();
                // Each sister site contributes its BUSINESS_UNIT as a Site BU option; with none,
                // the Site BU list stays empty.
                if (oSAPIResponseBO.sisterSites.Count > 0)
                {
                    foreach (SisterSite sisterSites in oSAPIResponseBO.sisterSites)
                    {
                        sistersites = sistersites == "" ? "'" + sisterSites + "'" : sistersites + ",'" + sisterSites + "'";
                        OrderStatusResponseObj.SiteBUFilterList.Add(sisterSites.BUSINESS_UNIT);
                    }
                    HasSisterSites = true;
                }
                else HasSisterSites = false;

                #endregion
                OrderListFilterVisiblity = true;

                #region "Commands"
                DropDownCmd = new Command(DropDownTapped);
                DropDownListCmd = new Command<string>(DropDownListTapped);
                CloseDDownListCmd = new Command(CloseDDownListTapped);
                ApplyFilterCmd = new Command(ApplyFilterTapped);
                SavePreferenceCmd = new Command(SavePreferenceTapped);
                RefreshCmd = new Command(RefreshTapped);
                EmployeeDDDoneCmd = new Command(EmployeeDDDoneTapped);
                ClearEmployeeCmd = new Command(ClearEmployeeTapped);
                // Back pops the current page off the Shell navigation stack without raising
                // SelFilter, so nothing is applied.
                BackCmd = new Command(async () =>
                {
                    await Shell.Current.Navigation.PopAsync();
                });
                ClearCmd = new Command(ClearTapped);


                #endregion

                #region "Setting Multiselect Items"
                // Its own try block, so a failure while marking selections is logged without
                // skipping the rest of the constructor; everything before it has already run.
                try
                {
                    // The text is in the " | " form built by CloseDDownListTapped. Only the first
                    // segment is compared with the Select sentinel, which is enough because the
                    // sentinel is written alone when nothing is selected.
                    string[] installarr = InstallStore.Split('|');
                    InstallStoreList.ForEach(x => x.IsSelected = false);
                    if (installarr[0].ToString() != Resources.AppResources.Select)
                    {
                        foreach (var storename in installarr)
                        {
                            // Both sides are trimmed because the split leaves the spaces around
                            // '|'. For example "S1 | S2" gives "S1 " and " S2", which then match
                            // store names "S1" and "S2".
                            InstallStoreList.ForEach(x => { if (x.StoreName.TrimEnd().TrimStart() == storename.TrimEnd().TrimStart()) { x.IsSelected = true; } });
                        }
                    }
                    string[] deliveryarr = DeliveryStore.Split('|');
                    DeliveryStoreList.ForEach(x => x.IsSelected = false);
                    if (deliveryarr[0].ToString() != Resources.AppResources.Select)
                    {
                        foreach (var storename in deliveryarr)
                        {
                            DeliveryStoreList.ForEach(x => { if (x.StoreName.TrimEnd().TrimStart() == storename.TrimEnd().TrimStart()) { x.IsSelected = true; } });
                        }
                    }
                    string[] ordertypearr = OrderedType.Split('|');
                    OrderedTypeList.ForEach(x => x.IsSelected = false);
                    if (ordertypearr[0].ToString() != Resources.AppResources.Select)
                    {
                        foreach (var storename in ordertypearr)
                        {
                            OrderedTypeList.ForEach(x => { if (x.StoreName.TrimEnd().TrimStart() == storename.TrimEnd().TrimStart()) { x.IsSelected = true; } });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
                #endregion

            }

            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Lighter variant for an order list filter that only carries an order date range. It wires
        /// a separate set of handlers: OrderListApplyFilterTapped, OrderDropDownListTapped and
        /// RefreshfilterTapped. Store and employee lists are never built here, so the store and
        /// employee handlers are not reached through its commands.
        /// </summary>
        public OrdStatFilterViewModel(bool orderlistFliterVisiblity, string screenName, OrdStatFilterModel ordStatFilterModel)
        {
            try
            {
                if (ordStatFilterModel == null)
                {
                    // With no prior model the report type defaults to "All"; otherwise only the O
                    // date pair is restored.
                    ReportType = "All";
                }
                else
                {
                    OFromDate = ordStatFilterModel.OFromDate;
                    OToDate = ordStatFilterModel.OToDate;
                }
                #region "Commands"
                DropDownListCmd = new Command<string>(OrderDropDownListTapped);
                OrderListFilterVisiblity = orderlistFliterVisiblity;
                ApplyFilterCmd = new Command(OrderListApplyFilterTapped);
                DropDownCmd = new Command(OrderListDropDownTapped);
                CloseDDownListCmd = new Command(CloseDDownListTapped);
                RefreshCmd = new Command(RefreshfilterTapped);
                BackCmd = new Command(async () => await Shell.Current.Navigation.PopAsync());
                #endregion
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds StoreDDownList from the install or delivery master list according to ListType.
        /// A non-blank search keeps names containing the text in any case, and RecAvailable is set
        /// false when that leaves nothing. Blank text restores the full list.
        /// </summary>
        public void SearchTextOnchange()
        {
            RecAvailable = true;
            if (!string.IsNullOrWhiteSpace(SearchTxt))
            {
                // ListType holds "Installstore" here, so matching the substring "Install" selects
                // that branch. The ordered-type list has no branch, so searching leaves
                // StoreDDownList as it was.
                if (ListType.Contains("Install"))
                {
                    // The new collection holds the same item objects as InstallStoreList, so
                    // toggling a filtered item also changes the master list that
                    // CloseDDownListTapped reads.
                    StoreDDownList = new ObservableCollection<OrdStatStoreList>(InstallStoreList.Where(x => x.StoreName.ToLower().Contains(SearchTxt.ToLower())).ToList());

                }
                else if (ListType.Contains("Deliverystore"))
                {
                    StoreDDownList = new ObservableCollection<OrdStatStoreList>(DeliveryStoreList.Where(x => x.StoreName.ToLower().Contains(SearchTxt.ToLower())).ToList());

                }
                if (StoreDDownList.Count > 0)
                {
                    RecAvailable = true;
                }
                else RecAvailable = false;
            }
            else
            {
                if (ListType.Contains("Install"))
                {
                    StoreDDownList = new ObservableCollection<OrdStatStoreList>(InstallStoreList);
                }
                else if (ListType.Contains("Deliverystore"))
                {
                    StoreDDownList = new ObservableCollection<OrdStatStoreList>(DeliveryStoreList);
                }
            }
        }

        /// <summary>
        /// Resets the order-list date range and immediately raises SelFilter with empty dates, so
        /// the subscriber reloads unfiltered without waiting for Apply; the page stays open.
        /// </summary>
        private void RefreshfilterTapped(object obj)
        {
            try
            {
                OFromDate = "";
                OToDate = "";
                ReportType = "All";
                Placeholdervisibility = true;
                OrdStatFilterModel model = new OrdStatFilterModel
                {
                    OFromDate = "",
                    OToDate = ""
                };
                SelFilter?.Invoke(this, model);
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        /// <summary>
        /// Clears every selection in the currently shown store or ordered-type list. The Select
        /// lambda sets IsSelected to false on the shared items themselves, so the master list is
        /// cleared too, and StoreDDownList is rebuilt to refresh the view.
        /// </summary>
        public void ClearTapped()
        {
            try
            {
                // The case labels must match the ListType values written by DropDownTapped
                // exactly, including case; an unknown ListType clears nothing but still empties
                // the search text.
                switch (ListType)
                {
                    case "Installstore":
                        StoreDDownList = new ObservableCollection<OrdStatStoreList>(InstallStoreList.Select(y => { y.IsSelected = false; return y; }).ToList()); break;
                    case "Deliverystore":
                        StoreDDownList = new ObservableCollection<OrdStatStoreList>(DeliveryStoreList.Select(y => { y.IsSelected = false; return y; }).ToList()); break;
                    case "orderedtype":
                        StoreDDownList = new ObservableCollection<OrdStatStoreList>(OrderedTypeList.Select(y => { y.IsSelected = false; return y; }).ToList()); break;
                }
                SearchTxt = string.Empty;
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        /// <summary>
        /// Applies the order-list date filter only when both dates are present and From is not
        /// later than To. Dates must be in MM/dd/yyyy form; a parse failure throws and is logged by
        /// the catch.
        /// </summary>
        private void OrderListApplyFilterTapped(object obj)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(OFromDate) && !string.IsNullOrWhiteSpace(OToDate)
                    ? (DateTime.ParseExact(OFromDate, "MM/dd/yyyy", CultureInfo.CurrentCulture).Date <= DateTime.ParseExact(OToDate, "MM/dd/yyyy", CultureInfo.CurrentCulture) ? true : false)
                    : (!string.IsNullOrWhiteSpace(OFromDate) && !string.IsNullOrWhiteSpace(OToDate) && true))
                {

                    OrdStatFilterModel model = new OrdStatFilterModel
                    {
                        OFromDate = OFromDate ?? "",
                        OToDate = OToDate ?? ""
                    };
                    SelFilter?.Invoke(this, model);
                    // The pop task is not awaited, so SelFilter has already been raised with the
                    // new model before navigation finishes.
                    Shell.Current.Navigation.PopAsync();
                }
                else if (!string.IsNullOrEmpty(OFromDate) && !string.IsNullOrEmpty(OToDate))
                {
                    DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.FromDate);
                }
                else { DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.FromDateToDate); }


            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        private void OrderListDropDownTapped(object obj)
        {
            try
            {
                // The order-list variant has a single dropdown, so opening it only shows the list;
                // OrderDropDownListTapped assigns the pick to ReportType.
                DDownVisible = true;
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
        /// <summary>
        /// Called by the page when the custom-date box changes. It keeps AllowUserToPickCustomDate
        /// and ReportDropdownEnabled opposite, so a preset period and custom dates are never both
        /// active.
        /// </summary>
        public void Checkbox_EventInvoked(CheckBox checkBox)
        {
            try
            {
                AllowUserToPickCustomDate = checkBox.IsChecked;
                ReportDropdownEnabled = !checkBox.IsChecked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the dropdown named by obj and records it in ddowntype for the later item-tap and
        /// close handlers. Single-value fields get a string list in DDownList. Store and
        /// ordered-type fields get OrdStatStoreList items in StoreDDownList with ListType set, and
        /// the employee field opens its own picker instead.
        /// </summary>
        public void DropDownTapped(object obj)
        {
            try
            {
                EmpIdDDownVisible = false;
                ddowntype = Convert.ToString(obj);
                // Reset first so a field with no matching case shows an empty list rather than the
                // previous field's options.
                DDownList = new ObservableCollection<string>();
                switch (Convert.ToString(obj))
                {
                    case "Report":
                        {
                            DDownList = OrderStatusResponseObj.ReportFilterList;
                            break;
                        }
                    case "ReportType":
                        {
                            DDownList = OrderStatusResponseObj.ReportTypeFilterList;
                            break;
                        }
                    case "OrderType":
                        {
                            DDownList = OrderStatusResponseObj.OrderTypeFilterList;
                            break;
                        }
                    case "SiteBU":
                        {
                            DDownList = OrderStatusResponseObj.SiteBUFilterList;
                            break;
                        }
                    case "EmployeeId":
                        {
                            DDownVisible = false;
                            EmpIdDDownVisible = true;
                            break;
                        }
                    case "InstallStore":
                        {
                            SearchTxt = string.Empty;
                            ListType = "Installstore";
                            // A new collection of the same store objects, so a search can narrow
                            // it without changing the master list while selections still write
                            // through.
                            StoreDDownList = new ObservableCollection<OrdStatStoreList>(InstallStoreList);
                            break;
                        }
                    case "DeliveryStore":
                        {

                            SearchTxt = string.Empty;
                            ListType = "Deliverystore";
                            StoreDDownList = new ObservableCollection<OrdStatStoreList>(DeliveryStoreList);
                            break;
                        }
                    case "OrderedType":
                        {
                            ListType = "orderedtype";
                            // The ordered-type list is assigned directly rather than copied, and
                            // ClearTapped and DropDownListTapped work on the same instance.
                            StoreDDownList = OrderedTypeList;
                            break;
                        }
                    case "OrderStatus":
                        {
                            DDownList = OrderStatusList;
                            break;
                        }
                }
                // Shown for every case; the checks below hide it again for store lists with no
                // entries, showing a no-records message, and for the employee picker, which uses
                // EmpIdDDownVisible.
                DDownVisible = true;

                if (ddowntype == "InstallStore" || ddowntype == "DeliveryStore")
                {
                    if (StoreDDownList == null || StoreDDownList.Count == 0)
                    {
                        DDownVisible = false;
                        DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.NoRecFound);
                    }
                }
                if (ddowntype.Contains("EmployeeId"))
                {
                    DDownVisible = false;
                }
            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Deselects all employees and resets the name and ID to the unselected state. After the
        /// loop the count check always finds zero, so the reset always runs unless an exception
        /// occurs.
        /// </summary>
        public void ClearEmployeeTapped(object obj)
        {
            try
            {
                foreach (var item in EmployeeList.Where(x => x.IsSelected))
                {
                    item.IsSelected = false;
                }
                if (EmployeeList.Where(x => x.IsSelected).Count() == 0)
                {
                    EmployeeName = "Select Employee";
                    EmployeeId = "";
                    ClearEmployeeVisible = false;
                }
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        /// <summary>
        /// Order-list variant: the tapped text becomes ReportType and the list closes.
        /// </summary>
        public void OrderDropDownListTapped(string obj)
        {
            try
            {
                ReportType = obj; DDownVisible = false;
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
        /// <summary>
        /// Handles a tap on a dropdown item for the field recorded in ddowntype. Single-value
        /// fields take the text and the list closes. Employees toggle by ID, and the store and
        /// ordered-type fields toggle the matching item while reopening the list so several picks
        /// can be made before closing.
        /// </summary>
        public void DropDownListTapped(string obj)
        {
            try
            {
                DDownVisible = false;
                switch (ddowntype)
                {
                    case "Report": Report = obj; break;
                    case "ReportType":
                        {
                            ReportType = obj;
                            break;
                        }
                    case "OrderType": OrderType = obj; break;
                    case "OrderStatus": OrderStatus = obj; break;
                    case "SiteBU":
                        {
                            SiteBU = obj;
                            break;
                        }
                    case "EmployeeId":
                        {
                            // Toggles the selection of the first employee whose EmpId equals the
                            // tapped value; EmployeeDDDoneTapped or CloseDDownListTapped later
                            // turn the flags into EmployeeId and EmployeeName.
                            EmployeeList[EmployeeList.IndexOf(EmployeeList.Where(emp => emp.EmpId == obj).FirstOrDefault())].IsSelected = !EmployeeList[EmployeeList.IndexOf(EmployeeList.Where(emp => emp.EmpId == obj).FirstOrDefault())].IsSelected;
                            break;
                        }
                    case "InstallStore":
                        {
                            DDownVisible = true;
                            // Matches by exact store name within the currently shown, possibly
                            // filtered, list. The item is shared with InstallStoreList, so the
                            // toggle lands in the master list.
                            OrdStatStoreList raw = StoreDDownList.FirstOrDefault(x => x.StoreName == obj);
                            raw.IsSelected = !raw.IsSelected;
                            break;
                        }
                    case "DeliveryStore":
                        {
                            DDownVisible = true;
                            OrdStatStoreList raw2 = StoreDDownList.FirstOrDefault(x => x.StoreName == obj);
                            raw2.IsSelected = !raw2.IsSelected;
                            break;
                        }
                    case "OrderedType":
                        {
                            DDownVisible = true;
                            OrdStatStoreList raw2 = StoreDDownList.FirstOrDefault(x => x.StoreName == obj);
                            raw2.IsSelected = !raw2.IsSelected;
                            // Writes the shown list back as OrderedTypeList; DropDownTapped
                            // assigns the same instance, so the reference does not change in that
                            // flow.
                            OrderedTypeList = StoreDDownList;
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        /// <summary>
        /// Finishes the employee picker by joining the selected IDs and names with " | ", for
        /// example employees E1/N1 and E2/N2 give "E1 | E2" and "N1 | N2". With nothing selected it
        /// falls back to "Select Employee". It also clears the picker search text and hides the
        /// picker.
        /// </summary>
        private void EmployeeDDDoneTapped()
        {
            List<Employee> selectedemployees = EmployeeList.Where(emp => emp.IsSelected).ToList();
            ClearEmployeeVisible = EmployeeList.Where(emp => emp.IsSelected).Count() > 0;
            if (selectedemployees.Count > 0)
            {
                EmployeeName = ""; EmployeeId = "";
                foreach (Employee item in selectedemployees)
                {
                    EmployeeId = EmployeeId == "" ? item.EmpId : EmployeeId + " | " + item.EmpId;
                    EmployeeName = EmployeeName == "" ? item.EmpName : EmployeeName + " | " + item.EmpName;
                }
            }
            else
            {
                EmployeeName = "Select Employee"; EmployeeId = "";
            }

            EmpIdDDownVisible = false;
            EmployeeSearchText = "";
        }
        /// <summary>
        /// Closes the dropdown and, for multi-select fields, turns the flags in the master list
        /// into display text. The employee branch repeats the join from EmployeeDDDoneTapped. The
        /// store and ordered-type branches rebuild InstallStore, DeliveryStore or OrderedType from
        /// scratch, so deselected items drop out.
        /// </summary>
        public void CloseDDownListTapped()
        {
            try
            {
                DDownVisible = false;
                EmployeeSearchText = "";
                if (ddowntype == "EmployeeId")
                {
                    List<Employee> selectedemployees = EmployeeList.Where(emp => emp.IsSelected).ToList();
                    if (selectedemployees.Count > 0)
                    {
                        {
                            EmployeeName = ""; EmployeeId = "";
                            foreach (Employee item in selectedemployees)
                            {
                                EmployeeId = EmployeeId == "" ? item.EmpId : EmployeeId + " | " + item.EmpId;
                                EmployeeName = EmployeeName == "" ? item.EmpName : EmployeeName + " | " + item.EmpName;
                            }
                        }
                    }
                    else
                    {
                        EmployeeName = "Select Employee"; EmployeeId = "";
                    }
                    EmpIdDDownVisible = false;
                }
                else if (ddowntype == "InstallStore")
                {
                    // Cleared first because the join lambda treats an empty string as "no item
                    // yet"; with stores S1 and S2 selected the result is "S1 | S2", the format the
                    // constructor and ApplyFilterTapped pass on.
                    InstallStore = "";
                    List<OrdStatStoreList> selectedstores = InstallStoreList.Where(emp => emp.IsSelected).ToList();
                    if (selectedstores.Count > 0)
                    {
                        selectedstores.ForEach(x =>
                        {
                            InstallStore = InstallStore != "" ? InstallStore = InstallStore + " | " + x.StoreName : x.StoreName;
                        });
                    }
                    else { InstallStore = Resources.AppResources.Select; }
                }
                else if (ddowntype == "DeliveryStore")
                {
                    DeliveryStore = "";
                    List<OrdStatStoreList> selectedstores = DeliveryStoreList.Where(emp => emp.IsSelected).ToList();
                    if (selectedstores.Count > 0)
                    {
                        selectedstores.ForEach(x =>
                        {
                            DeliveryStore = DeliveryStore != "" ? DeliveryStore = DeliveryStore + " | " + x.StoreName : x.StoreName;
                        });
                    }
                    else { DeliveryStore = Resources.AppResources.Select; }
                }
                else if (ddowntype == "OrderedType")
                {
                    OrderedType = "";
                    List<OrdStatStoreList> selectedstores = OrderedTypeList.Where(emp => emp.IsSelected).ToList();
                    if (selectedstores.Count > 0)
                    {
                        selectedstores.ForEach(x =>
                        {
                            OrderedType = OrderedType != "" ? OrderedType = OrderedType + " | " + x.StoreName : x.StoreName;
                        });
                    }
                    else { OrderedType = Resources.AppResources.Select; }
                }
            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Checks the filter and publishes it. Group orders need at least one employee. Each date
        /// pair is valid when both ends are set and in order, or when both are empty; &amp;&amp;
        /// binds tighter than ||, so a single filled end is invalid. Custom-date mode also needs
        /// the O pair filled.
        /// </summary>
        public void ApplyFilterTapped()
        {
            try
            {
                if ((OrderType.ToLower().Contains("group") && EmployeeName.ToLower().Contains("select employee")))
                {
                    DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.SelectEmployee);
                }
                else
                {
                    bool isNDateRangeValid = !string.IsNullOrEmpty(NFromDate) && !string.IsNullOrEmpty(NToDate) &&
                    DateTime.ParseExact(NFromDate, "MM/dd/yyyy", CultureInfo.CurrentCulture).Date <= DateTime.ParseExact(NToDate, "MM/dd/yyyy", CultureInfo.CurrentCulture).Date || (NFromDate == "" && NToDate == "");
                    bool isODateRangeValid = !string.IsNullOrEmpty(OFromDate) && !string.IsNullOrEmpty(OToDate) &&
                    DateTime.ParseExact(OFromDate, "MM/dd/yyyy", CultureInfo.CurrentCulture).Date <= DateTime.ParseExact(OToDate, "MM/dd/yyyy", CultureInfo.CurrentCulture).Date || (OFromDate == "" && OToDate == "");
                    bool isRDateRangeValid = !string.IsNullOrEmpty(RFromDate) && !string.IsNullOrEmpty(RToDate) &&
                        DateTime.ParseExact(RFromDate, "MM/dd/yyyy", CultureInfo.CurrentCulture).Date <= DateTime.ParseExact(RToDate, "MM/dd/yyyy", CultureInfo.CurrentCulture).Date || (RFromDate == "" && RToDate == "");

                    bool isPostODateRangeValid = !string.IsNullOrEmpty(PostOFromDate) && !string.IsNullOrEmpty(PostOToDate) &&
                      DateTime.ParseExact(PostOFromDate, "MM/dd/yyyy", CultureInfo.CurrentCulture).Date <= DateTime.ParseExact(PostOToDate, "MM/dd/yyyy", CultureInfo.CurrentCulture).Date || (PostOFromDate == "" && PostOToDate == "");

                    // The FBDS page keeps its order dates in the PostO pair; other pages use the O
                    // pair, so only the pair matching the page decides validity.
                    bool isOrderDateRangeValid = whichfilterpage.Contains("FBDS") ? isPostODateRangeValid : isODateRangeValid;

                    if (AllowUserToPickCustomDate)
                    {
                        // This runs before the combined check, so custom mode with a missing date
                        // shows the both-dates message and returns without publishing.
                        if (string.IsNullOrWhiteSpace(OFromDate) || string.IsNullOrWhiteSpace(OToDate))
                        {
                            DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.FromDateToDate);
                            return;
                        }
                    }

                    if (isOrderDateRangeValid && isNDateRangeValid && isRDateRangeValid)
                    {

                        // Employee fields go out only for group orders, with the placeholder
                        // turned into "", and a Select report becomes "". The O dates are sent
                        // only in custom-date mode, so preset-period mode ignores any O dates
                        // still on screen. The store and ordered-type lists are passed as the same
                        // instances, so their selections reach the next constructor.
                        OrdStatFilterModel model = new OrdStatFilterModel
                        {
                            EmployeeId = OrderType.Contains("Group") ? EmployeeId : "",
                            EmployeeName = OrderType.Contains("Group") ? EmployeeName == "Select Employee" ? "" : EmployeeName : "",
                            Report = Report.Trim() == Resources.AppResources.Select ? "" : Report,
                            ReportType = ReportType,
                            SiteBU = SiteBU,
                            OrderType = OrderType,
                            NFromDate = NFromDate,
                            NToDate = NToDate,
                            OFromDate = AllowUserToPickCustomDate ? OFromDate : "",
                            OToDate = AllowUserToPickCustomDate ? OToDate : "",
                            PostOFromDate = PostOFromDate,
                            PostOToDate = PostOToDate,
                            RFromDate = RFromDate,
                            RToDate = RToDate,
                            InstallStore = InstallStore,
                            DeliveryStore = DeliveryStore,
                            InstallStoreList = InstallStoreList,
                            DeliveryStoreList = DeliveryStoreList,
                            OrderedType = OrderedType,
                            OrderedTypeList = OrderedTypeList,
                            OrderStatus = OrderStatus,
                            AllowUserToPickCustomDate = AllowUserToPickCustomDate,
                            ReportDropdownEnabled = !AllowUserToPickCustomDate
                        };
                        SelFilter?.Invoke(this, model);
                        // Not awaited; SelFilter subscribers have already run with the model by
                        // the time the page pops.
                        Shell.Current.Navigation.PopAsync();
                    }
                    else
                    {
                        // If every pair is either complete or empty, the failure can only be an
                        // inverted range, so the From-date message fits; the PostO check covers
                        // the FBDS page the same way. Otherwise some pair is half-filled and the
                        // both-dates message is shown.
                        if (((OFromDate != "" && OToDate != "") || (OFromDate == "" && OToDate == ""))
                            && ((NFromDate != "" && NToDate != "") || (NFromDate == "" && NToDate == ""))
                            && ((RFromDate != "" && RToDate != "") || (RFromDate == "" && RToDate == "")))
                        {
                            DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.FromDate);
                        }
                        else if (((PostOFromDate != "" && PostOToDate != "") || (PostOFromDate == "" && PostOToDate == ""))
                            && ((NFromDate != "" && NToDate != "") || (NFromDate == "" && NToDate == ""))
                            && ((RFromDate != "" && RToDate != "") || (RFromDate == "" && RToDate == "")))
                        {
                            DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.FromDate);
                        }
                        else { DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.FromDateToDate); }
                    }
                }
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }


        /// <summary>
        /// Saves the current choices as the user's default filter, both through the API and in the
        /// local preference table, so the main constructor can restore them when no caller model is
        /// given. Custom-date filters are refused, so saved preferences only ever hold a preset
        /// report period.
        /// </summary>
        public async void SavePreferenceTapped()
        {
            try
            {
                if (!AllowUserToPickCustomDate)
                {

                    if (OrderType.ToLower().Contains("group") && EmployeeName.ToLower().Contains("select employee"))
                    {
                        DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.SelectEmployee);
                    }
                    else
                    {
                        Tables.UserProfileTable user = App.Database.GetCurrentUserDetails();
                        OSSavePreferenceBO OSSavePreferenceBO = new OSSavePreferenceBO();
                        OSSavePreferenceBO.Emplist = new List<Emplist>();
                        // Only selected employees are sent. The local row instead stores the
                        // joined EmployeeId string, and only for group orders.
                        foreach (Employee employee in EmployeeList.Where(employee => employee.IsSelected))
                        {
                            OSSavePreferenceBO.Emplist.Add(new Emplist
                            {
                                EmpId = employee.EmpId
                            });
                        }
                        // Encodes the labels into codes: order type by substring ("My", "Open",
                        // "Group", otherwise "All"). The report goes in the order Last Month -1,
                        // This 0, then 7, 15, 30, 90, with anything unmatched or Select becoming
                        // "X". The constructor decodes these same codes.
                        OSSavePreferenceBO.Order_Type = OrderType.Contains("My") ? "My" : OrderType.Contains("Open") ? "Open" : OrderType.Contains("Group") ? "Group" : "All";
                        // The site business unit is sent only for site reports; the local row
                        // below still stores SiteBU unconditionally, and the constructor ignores
                        // it unless the saved type contains "site".
                        OSSavePreferenceBO.Selected_Site_Bu = ReportType.Contains("Site") ? SiteBU : "";
                        OSSavePreferenceBO.Report = Report != Resources.AppResources.Select ? Report.Contains("Last Month") ? "-1" : Report.Contains("This") ? "0" : Report.Contains("7") ? "7" : Report.Contains("15") ? "15" : Report.Contains("30") ? "30" : Report.Contains("90") ? "90" : "X" : "X";
                        OSSavePreferenceBO.Report_Type = ReportType != Resources.AppResources.Select ? ReportType.Contains("Site") ? "Site" : "Company" : "";
                        OSSavePreferenceBO.Session_BUSUNIT = user.BusinessUnit;
                        OSSavePreferenceBO.Session_EMAIL = user.EmailAddress;
                        OSSavePreferenceBO.Session_USERID = user.UserID;
                        // A single space stands for "no status", and it reads back as blank, which
                        // the constructor turns into Select.
                        OSSavePreferenceBO.OrderStatus = string.IsNullOrWhiteSpace(OrderStatus) || OrderStatus == Resources.AppResources.Select ? " " : OrderStatus;
                        OSSavePreferenceBO.OrderCategory = OrderCategory;
                        // Read before the call so the success branch can tell whether to update
                        // the existing local row or insert a new one.
                        Tables.FilterPreferencesTable filter = App.Database.GetFilterPreference();

                        await progressBar.ShowProgressBar();
                        string APIResponse = await Common.APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.OrderStatus_btnSavePrefs_Click, OSSavePreferenceBO, Enums.APIType.SDIAPI, true);
                        await progressBar.HideProgressBar();

                        // Success is detected by this phrase in the raw response text; any other
                        // response saves nothing locally and shows no message.
                        if (APIResponse.Contains("saved successfully"))
                        {
                            if (filter != null)
                            {
                                filter.EmployeeID = OrderType.Contains("Group") ? EmployeeId : "";
                                filter.EmployeeName = OrderType.Contains("Group") ? EmployeeName != "Select Employee" ? EmployeeName : "" : "";
                                filter.OrderType = OSSavePreferenceBO.Order_Type;
                                filter.Report = OSSavePreferenceBO.Report;
                                filter.OrderStatus = OSSavePreferenceBO.OrderStatus;
                                filter.ReportType = OSSavePreferenceBO.Report_Type;
                                filter.SiteBU = SiteBU;
                                filter.OrderCategory = OrderCategory;
                                App.Database.UpdatetFilterPreference(filter);
                            }
                            else
                            {
                                Tables.FilterPreferencesTable filterpreferencedata = new Tables.FilterPreferencesTable
                                {
                                    EmployeeID = OrderType.Contains("Group") ? EmployeeId : "",
                                    EmployeeName = OrderType.Contains("Group") ? EmployeeName != "Select Employee" ? EmployeeName : "" : "",
                                    OrderType = OSSavePreferenceBO.Order_Type,
                                    Report = OSSavePreferenceBO.Report,
                                    OrderStatus = OSSavePreferenceBO.OrderStatus,
                                    ReportType = OSSavePreferenceBO.Report_Type,
                                    SiteBU = SiteBU,
                                    OrderCategory = OrderCategory
                                };
                                App.Database.InsertFilterPreference(filterpreferencedata);
                            }
                            DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.PreferencesSavedSuccess);
                        }
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Custom dates cannot be saved");
                }
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
                // Hides the progress popup if the call or the local write throws after it was
                // shown.
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Restores the report type and site from the saved preference, or to a consolidated report
        /// for the user's own business unit when none is saved. It clears the N, PostO and R date
        /// pairs and all store and ordered-type selections, and leaves the report period, order
        /// type, employees and the O dates as they are.
        /// </summary>
        public void RefreshTapped()
        {
            try
            {
                Tables.UserProfileTable userprofileTable = App.Database.GetCurrentUserDetails();
                Placeholdervisibility = true;

                Tables.FilterPreferencesTable filter = App.Database.GetFilterPreference();
                if (filter == null)
                {
                    ReportType = "Consolidate Report";
                    SiteBU = userprofileTable.BusinessUnit;
                }
                else
                {
                    ReportType = filter.ReportType != "" && filter.ReportType != null ? filter.ReportType.ToLower().Contains("site") ? "Site Report" : "Consolidate Report" : Resources.AppResources.Select;
                    // A blank saved site falls back to the user's own business unit, matching what
                    // the constructor does for consolidated reports.
                    SiteBU = filter.SiteBU.Trim() != "" && filter.SiteBU != null ? filter.SiteBU : userprofileTable.BusinessUnit;
                }

                NFromDate = "";
                NToDate = "";
                PostOFromDate = "";
                PostOToDate = "";
                RFromDate = "";
                RToDate = "";
                InstallStore = Resources.AppResources.Select;
                DeliveryStore = Resources.AppResources.Select;
                OrderedType = Resources.AppResources.Select;
                // Clears the flags on the shared items, so lists reopened with DropDownTapped show
                // nothing selected and agree with the Select sentinel set above.
                foreach (var item in InstallStoreList.Where(x => x.IsSelected))
                {
                    item.IsSelected = false;
                }
                foreach (var item in DeliveryStoreList.Where(x => x.IsSelected))
                {
                    item.IsSelected = false;
                }
                foreach (var item in OrderedTypeList.Where(x => x.IsSelected))
                {
                    item.IsSelected = false;
                }
            }
            catch (Exception e)
            {
                Common.ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
    }
}
