/*
 * Backs a filter screen that works in one of two modes, chosen by the constructor. Built from a
 * DataSet, it lists the filter categories that have data and holds display toggles and a search
 * box with API-driven suggestions. It reports choices through PassFilter, PassSearchvalue and
 * PassDataset, then leaves the page. Built from a single DataTable, it drives a drill-down list in
 * which FilterLevel tracks depth, FilterListTapped either descends or toggles a row's IsSelected
 * column, and BackPressed climbs back up. ApplySRFilterTapped then hands the edited table back
 * through PassDs.
 */
using constants = GARDETRA.Jalvavia.API.constants;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.BOs;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;

namespace NortaTro.ViewModels
{
    public class SRFilterViewModel : SRFilterModel
    {
        #region private variables
        /// <summary>
        /// Drill-down depth. For non-attribute tables it is also the column index whose values are
        /// listed. Attribute tables only use 0 (names) and 1 (values).
        /// </summary>
        private int FilterLevel;
        private string FilterType;
        /// <summary>
        /// Attribute name tapped at level 0. At level 1 it is used together with the value to find
        /// the row whose IsSelected is toggled.
        /// </summary>
        public string Filtername;
        /// <summary>
        /// Request payload for search suggestions. The first constructor fills its session fields,
        /// and SearchTextChanged sets the keyword before each call.
        /// </summary>
        private PredictiveSearchBO predictiveSearchBO = new PredictiveSearchBO();
        private ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Replaced by the constructor's DataSet, so RefreshTapped and FilterTypeTapped work on the
        /// caller's tables.
        /// </summary>
        private DataSet Ds = new DataSet("TableList");
        /// <summary>
        /// Replaced by the table given to the drill-down constructor. IsSelected edits are written
        /// into its rows directly.
        /// </summary>
        private DataTable Dt = new DataTable("FilterTable");
        private string _selectedfiltertype;
        private string _suglisttap;
        /// <summary>
        /// Raised with the cleaned search text just before the page is popped.
        /// </summary>
        public event EventHandler<string> PassSearchvalue;
        public event EventHandler<SRFilterModel> PassFilter;
        /// <summary>
        /// Forwards a table coming back from a child FilterList page opened by FilterTypeTapped.
        /// </summary>
        public event EventHandler<DataTable> PassDataset;
        /// <summary>
        /// Raised with this instance's Dt, including its IsSelected edits.
        /// </summary>
        public event EventHandler<DataTable> PassDs;
        #endregion

        #region public methods
       
        /// <summary>
        /// The setter acts as a tap handler. A non-null value runs FilterTypeCmd, then the property
        /// is reset to null and the change announced so the view clears its selection and the same
        /// item can be tapped again. The null check returns early, so that reset does not run the
        /// command a second time.
        /// </summary>
        public string SelectedFilterType
        {
            get { return _selectedfiltertype; }
            set
            {
                _selectedfiltertype = value;
                if (_selectedfiltertype == null)
                {
                    return;
                }
                FilterTypeCmd.Execute(_selectedfiltertype);
                _selectedfiltertype = null;
                OnPropertyChanged(nameof(SelectedFilterType));
            }
        }

        /// <summary>
        /// Same tap-then-clear pattern as SelectedFilterType, here for a tapped suggestion running
        /// SugListcmd.
        /// </summary>
        public string SugListTap
        {
            get { return _suglisttap; }
            set
            {
                _suglisttap = value;
                if (_suglisttap == null)
                {
                    return;
                }
                SugListcmd.Execute(_suglisttap);
                _suglisttap = null;
                OnPropertyChanged(nameof(SugListTap));
            }
        }

        public Command BackCmd { get; }
        /// <summary>
        /// Pops the page only when BackPressed reports level 0. At deeper levels the list moves up
        /// one level and the page stays. PopAsync is not awaited.
        /// </summary>
        public void BackBtnPressed()
        {
            if (BackPressed())
            {
                Shell.Current.Navigation.PopAsync();
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Top-level mode. With no prior model the display flags get defaults; otherwise they are
        /// copied from the model. Note that IsStoreroom defaults to false here but RefreshTapped
        /// sets it to true. Any exception is logged, and the commands and session fields not yet
        /// assigned stay unset.
        /// </summary>
        public SRFilterViewModel(DataSet FilterSet , SRFilterModel sRFilterModel)
        {
            try
            {
                if (sRFilterModel == null)
                {
                    IsStoreroom = false;
                    IsSDIMPItem = true;
                    IsInfoDisplay = false;
                    IsCatDesc = true;
                    IsClientDesc = false;
                }
                else
                {
                    IsStoreroom = sRFilterModel.IsStoreroom;
                    IsSDIMPItem = sRFilterModel.IsSDIMPItem;
                    IsInfoDisplay = sRFilterModel.IsInfoDisplay;
                    IsCatDesc = sRFilterModel.IsCatDesc;
                    IsClientDesc = sRFilterModel.IsClientDesc;
                }
                FiltertypeVisibility = true;
                ProductviewVisibility = false;
                Ds = FilterSet;
                FilterTypeList = new ObservableCollection<string>();
                foreach (DataTable table in Ds.Tables)
                {
                    // Categories are found by a substring of the table name and listed only when
                    // the table has rows. For example, a table named "Manufacture1" with 3 rows
                    // adds the Manufacturer label, while an empty one adds nothing. Two tables
                    // matching the same substring add the label twice.
                    if(table.TableName.Contains("Manufacture") && table.Rows.Count > 0)
                    {
                        FilterTypeList.Add(AppResources.Manufacturer);
                    }
                    if (table.TableName.Contains("Session_dctm") && table.Rows.Count > 0)
                    {
                        FilterTypeList.Add(AppResources.Attribute);
                    }
                    if (table.TableName.Contains("supplier") && table.Rows.Count > 0)
                    {
                        FilterTypeList.Add(AppResources.Supplier);
                    }
                }
                SugList = new ObservableCollection<string>();
                SearchTxt = "";
                ProductViewCmd = new Command(ProductViewTapped);
                FilterTypeCmd = new Command<string>(FilterTypeTapped);
                RefreshCmd = new Command(RefreshTapped);
                ApplyFilterCmd = new Command(ApplyFilterTapped);
                SearchCmd = new Command(OnSearchTapped);
                SugListcmd = new Command<string>(SuglistTapped);
                BackCmd = new Command(BackBtnPressed);            

                // Copies the current user's session settings into the suggestion request so each
                // API call carries that user's context.
                var userDetailData = App.Database.GetCurrentUserDetails();
                predictiveSearchBO.Session_BUSUNIT = userDetailData.BusinessUnit;
                predictiveSearchBO.Session_USERID = userDetailData.UserID;
                predictiveSearchBO.Session_AGENTUSERBU = userDetailData.Session_AGENTUSERBU;
                predictiveSearchBO.Session_AGENTUSERID = userDetailData.Session_AGENTUSERID;
                predictiveSearchBO.Session_CplusDB = userDetailData.Session_CplusDB;
                predictiveSearchBO.Session_CplusDbSQL = userDetailData.Session_CplusDbSQL;
                predictiveSearchBO.Session_SITEPREFIX = userDetailData.Session_SITEPREFIX;
                predictiveSearchBO.Session_ITEMMODE = userDetailData.Session_ITEMMODE;
                predictiveSearchBO.Session_USESOLRSEARCH = userDetailData.Session_USESOLRSEARCH;
                predictiveSearchBO.Session_SDICAT = userDetailData.Session_SDICAT;
                predictiveSearchBO.Session_SEARCH3M = userDetailData.Session_SEARCH3M;
                predictiveSearchBO.Session_SEARCHORONASCO = userDetailData.Session_SEARCHORONASCO;
                predictiveSearchBO.Session_SEARCHCAPP = userDetailData.Session_SEARCHCAPP;
                predictiveSearchBO.Session_SEARCHMSC = userDetailData.Session_SEARCHMSC;
                predictiveSearchBO.Session_SEARCHIMP = userDetailData.Session_SEARCHIMP;
                predictiveSearchBO.Session_SEARCHSTAUFFER = userDetailData.Session_SEARCHSTAUFFER;
                predictiveSearchBO.Session_ShowPrice = userDetailData.Session_ShowPrice;
                predictiveSearchBO.Session_CARTTAXEXMPTFLAG = userDetailData.Session_CARTTAXEXMPTFLAG;
                predictiveSearchBO.Session_PRODVIEW = userDetailData.Session_PRODVIEW;
                predictiveSearchBO.Session_ZEUSNOCATALOGSITE = userDetailData.Session_ZEUSNOCATALOGSITE;
                predictiveSearchBO.Session_ZENRILIN_SITE = userDetailData.Session_ZENRILIN_SITE;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Drill-down mode. It starts at level 0, wires the commands for this mode and builds the
        /// first list. A null table throws inside the try, so the error is only logged.
        /// </summary>
        public SRFilterViewModel(DataTable FilterTable)
        {
            try
            {
                FilterLevel = 0;
                FilterType = FilterTable.TableName;
                Dt = FilterTable;
                ApplyFilterCmd = new Command(ApplySRFilterTapped);
                RefreshFilterListCmd = new Command(RefreshFilterListTapped);
                BackCmd = new Command(BackBtnPressed);
                FilterListBinding();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion


        /// <summary>
        /// Rebuilds FilterList from Dt for the current FilterLevel. BackPressed calls it after
        /// going up a level. Attribute tables always get the distinct AttributeName values here,
        /// whatever the level.
        /// </summary>
        public void FilterListBinding()
        {
            try
            {
                if (Dt.TableName.Contains("Session_dctm"))
                {
                    FilterList = new ObservableCollection<FilterBO>();
                    ObservableCollection<FilterBO> AttList = new ObservableCollection<FilterBO>();
                    foreach (DataRow drow in Dt.Rows)
                    {
                        // Names are de-duplicated by a scan of the list built so far, so only the
                        // first row of each name is used.
                        if (AttList.Where(filter => filter.FilterString == drow["AttributeName"].ToString()).Count() == 0)
                        {
                            FilterBO FilterBO = new FilterBO();
                            FilterBO.FilterString = drow["AttributeName"].ToString();
                            // Always true, because every attribute name leads to its values at
                            // level 1.
                            FilterBO.RightChevronVisible = true;
                            FilterBO.FilterListCmd = new Command<FilterBO>(FilterListTapped);
                            FilterBO.CheckiconVisible = false;
                            AttList.Add(FilterBO);
                        }
                    }
                    AttList = new ObservableCollection<FilterBO>(AttList.OrderBy(x => x.FilterString));
                    FilterList = new ObservableCollection<FilterBO>(AttList);
                }
                else
                {
                    FilterList = new ObservableCollection<FilterBO>();
                    ObservableCollection<FilterBO> FB = new ObservableCollection<FilterBO>();
                    foreach (DataRow drow in Dt.Rows)
                    {
                        if (FB.Where(filter => filter.FilterString == drow[FilterLevel].ToString()).Count() == 0)
                        {
                            FilterBO FilterBO = new FilterBO();
                            FilterBO.FilterString = drow[FilterLevel].ToString();
                            // Shows the chevron only when the next column holds a non-blank value
                            // and FilterLevel + 2 is below Columns.Count - 2. For example, with 6
                            // columns, level 0 gives 2 < 4 and may show it, while level 2 gives 4
                            // >= 4 and never does.
                            FilterBO.RightChevronVisible = string.IsNullOrWhiteSpace(drow[FilterLevel + 1].ToString()) || FilterLevel + 2 >= Dt.Columns.Count - 2 ? false : true;
                            FilterBO.FilterListCmd = new Command<FilterBO>(FilterListTapped);
                            // Check and visibility come from the first row holding this value. A
                            // DBNull in either column makes Convert.ToBoolean throw, which ends
                            // the binding with FilterList left empty.
                            FilterBO.CheckiconVisible = Convert.ToBoolean(drow["IsSelected"]);
                            FilterBO.IsVisible = Convert.ToBoolean(drow["IsVisible"]);
                            FB.Add(FilterBO);
                        }
                    }
                    // Hidden entries are dropped after de-duplication. If the first row for a
                    // value is invisible, that value disappears even when later rows are visible.
                    FB = new ObservableCollection<FilterBO>(FB.Where(x => x.IsVisible).OrderBy(x => x.FilterString));
                    FilterList = new ObservableCollection<FilterBO>(FB);
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void ProductViewTapped(object obj)
        {
            try
            {
                ProductviewVisibility  = true;
                FiltertypeVisibility = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Maps a category label to a table-name fragment. The label is compared with the literal
        /// "Attribute" and the substring "Manufacture", and any other label selects supplier
        /// tables.
        /// </summary>
        public void FilterTypeTapped(string obj)
        {
            try
            {
                
                obj = obj == "Attribute" ? "Session_dctm" : (obj.Contains("Manufacture") ? "Manufacture" : "supplier");
              
                      foreach (DataTable table in Ds.Tables)
                      {
                          if (table.TableName.Contains(obj))
                          {
                              // Opens a child page for the first matching table only, because of
                              // the break. When the child raises PassDataset1, the table is
                              // forwarded through PassDataset and the child page is popped,
                              // returning to this screen.
                              var FL = new Views.FilterList(table);
                              FL.PassDataset1 += async (s,ds) => 
                              {
                                  PassDataset?.Invoke(this, ds);
                                  await Shell.Current.Navigation.PopAsync();
                              };
                              // PushAsync is not awaited, so the loop exits at once.
                              Shell.Current.Navigation.PushAsync(FL);
                              break;
                          }
                      }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Copies the flags into a new model so the subscriber gets a snapshot. The event is raised
        /// before the pop, so handlers run while this page is still on the stack.
        /// </summary>
        private async void ApplyFilterTapped()
        {
            try
            {
                SRFilterModel SRF = new SRFilterModel();
                SRF.IsCatDesc = IsCatDesc;
                SRF.IsClientDesc = IsClientDesc;
                SRF.IsStoreroom = IsStoreroom;
                SRF.IsSDIMPItem = IsSDIMPItem;
                SRF.IsInfoDisplay = IsInfoDisplay;
                PassFilter?.Invoke(this, SRF);
                await Shell.Current.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Drill-down tap. Below the last level it moves one level deeper and rebuilds the list; at
        /// the last level it flips the tapped entry's check and writes it back into the table rows.
        /// </summary>
        public void FilterListTapped(FilterBO selectFilterBO)
        {
            try
            {
                if (Dt.TableName.Contains("Session_dctm"))
                {
                    // Attribute tables have two levels. Tapping a name stores it and lists that
                    // name's distinct values, with no chevrons. For example, rows (Color, Red),
                    // (Color, Blue) and (Size, L) give Blue, Red after tapping Color.
                    if (FilterLevel < 1)
                    {
                        Filtername = selectFilterBO.FilterString;
                        FilterLevel++;
                        FilterList = new ObservableCollection<FilterBO>();
                        foreach (DataRow drow in Dt.Rows)
                        {
                            if (drow["AttributeName"].ToString() == selectFilterBO.FilterString && FilterList.Where(filter => filter.FilterString == drow["AttributeValue"].ToString()).Count() == 0)
                            {
                                FilterList.Add(new FilterBO
                                {
                                    FilterString = drow["AttributeValue"].ToString(),
                                    RightChevronVisible = false,
                                    FilterListCmd = new Command<FilterBO>(FilterListTapped),
                                    CheckiconVisible = Convert.ToBoolean(drow["IsSelected"]) ? true : false
                                });
                            }
                        }
                        FilterList = new ObservableCollection<FilterBO>(FilterList.OrderBy(x => x.FilterString).ToList());
                    }
                    else
                    {
                        foreach (DataRow drow in Dt.Rows)
                        {
                            // Only the first row matching both name and value is updated because
                            // of the break. Other rows with the same pair keep their old
                            // IsSelected.
                            if (drow["AttributeValue"].ToString() == selectFilterBO.FilterString && drow["AttributeName"].ToString() == Filtername)
                            {
                                selectFilterBO.CheckiconVisible = !selectFilterBO.CheckiconVisible;
                                if (selectFilterBO.CheckiconVisible)
                                {
                                    drow["IsSelected"] = true;
                                }
                                else
                                {
                                    drow["IsSelected"] = false;
                                }
                                break;
                            }
                        }                        
                    }
                }
                else
                {
                    // Descends while FilterLevel < Columns.Count - 3. With 6 columns, taps at
                    // levels 0, 1 and 2 go deeper, and taps at level 3 toggle.
                    if (FilterLevel < Dt.Columns.Count - 3)
                    {
                        FilterLevel++;
                        // The next level lists the distinct values of column FilterLevel across
                        // all rows, so the tapped value does not narrow them. IsVisible is not
                        // applied here, unlike in FilterListBinding.
                        FilterList = new ObservableCollection<FilterBO>();
                        foreach (DataRow drow in Dt.Rows)
                        {
                            if (FilterList.Where(filter => filter.FilterString == drow[FilterLevel].ToString()).Count() == 0)
                            {
                                FilterList.Add(new FilterBO
                                {
                                    FilterString = drow[FilterLevel].ToString(),
                                    RightChevronVisible = string.IsNullOrWhiteSpace(drow[FilterLevel + 1].ToString()) || FilterLevel + 1 >= Dt.Columns.Count - 1 ? false : true,
                                    FilterListCmd = new Command<FilterBO>(FilterListTapped),
                                    CheckiconVisible = Convert.ToBoolean(drow["IsSelected"])
                                });
                            }
                        }
                        FilterList = new ObservableCollection<FilterBO>(FilterList.OrderBy(x => x.FilterString).ToList());
                    }
                    else
                    {
                        // The new state is computed once before the loop so every row holding this
                        // value gets the same state. For example, three rows with "Acme" all
                        // become selected together.
                        bool selected = !selectFilterBO.CheckiconVisible;
                        foreach (DataRow drow in Dt.Rows)
                        {
                            if (drow[FilterLevel].ToString() == selectFilterBO.FilterString)
                            {
                                selectFilterBO.CheckiconVisible = selected;
                                if (selectFilterBO.CheckiconVisible)
                                {
                                    drow["IsSelected"] = true;
                                }
                                else
                                {
                                    drow["IsSelected"] = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Passes the same Dt instance, with its IsSelected edits, to the subscriber and then pops.
        /// </summary>
        public async void ApplySRFilterTapped()
        {
            try
            {
                PassDs?.Invoke(this, Dt);
                await Shell.Current.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Restores the default flags and clears IsSelected in every supplier, manufacturer and
        /// attribute table in Ds. Other tables are left as they are.
        /// </summary>
        public void RefreshTapped()
        {
            try
            {
                IsStoreroom = true;
                IsSDIMPItem = true;
                IsInfoDisplay = false;
                IsCatDesc = true;
                IsClientDesc = false;
                foreach (DataTable table in Ds.Tables)
                {
                    if (table.TableName.Contains("supplier") || table.TableName.Contains("Manufacture") || table.TableName.Contains("Session_dctm"))
                    {
                        foreach (DataRow drow in table.Rows)
                        {
                            drow["IsSelected"] = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Clears the visible checks and IsSelected in every row of Dt, including rows not shown at
        /// the current level.
        /// </summary>
        public void RefreshFilterListTapped()
        {
            try
            {
                foreach (FilterBO fbo in FilterList)
                {
                    fbo.CheckiconVisible = false;
                }
                foreach (DataRow drow in Dt.Rows)
                {                                                 
                        drow["IsSelected"] = false;                                                                                                                                                                       
                }               
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Only non-blank text raises the event and pops. Apostrophes, plus and minus signs are
        /// removed first, so "o'ring-2" becomes "oring2". Suggestions are hidden either way. A null
        /// SearchTxt throws and is logged.
        /// </summary>
        public void OnSearchTapped()
        {
            try
            {
                if (SearchTxt.Trim() != "")
                {
                    SearchTxt = SearchTxt.Replace("'", "");
                    SearchTxt = SearchTxt.Replace("+", "");
                    SearchTxt = SearchTxt.Replace("-", "");
                    PassSearchvalue?.Invoke(this, SearchTxt);
                    Shell.Current.Navigation.PopAsync();
                }
                SugList = new List<string>();
                SugListVisible = false;
                SugListHeight = 0;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Takes the suggestion as the search text and reuses OnSearchTapped, so the same cleaning,
        /// event and navigation apply.
        /// </summary>
        public void SuglistTapped(string obj)
        {
            try
            {
                SearchTxt = obj;
                SugListVisible = false;
                OnSearchTapped();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Fetches suggestions for the current text. It does nothing when no user ID was loaded,
        /// and hides the list for blank text.
        /// </summary>
        public async void SearchTextChanged()
        {
            try
            {
                if (predictiveSearchBO.Session_USERID != null)
                {
                    if (SearchTxt.Trim().Length > 0)
                    {
                        predictiveSearchBO.keywordStartsWith = SearchTxt;
                        // The API result is deserialised twice: first as a JSON string, then its
                        // content as an array. A cast failure on the first step is caught and
                        // logged.
                        string res = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(constants.moduleNames.Menu, constants.methodNames.Menu_SearchSuggestions, predictiveSearchBO, APIType.GARDETRATimeout, true));
                        // A result beginning with "[null" is treated as having no suggestions.
                        if (res.StartsWith("[null"))
                        {
                            SugListVisible = false;
                            SugListHeight = 0;
                        }
                        else
                        {
                            SugList = JsonConvert.DeserializeObject<ObservableCollection<string>>(res);
                            if (SugList.Count > 0)
                            {
                                SugListVisible = true;
                                // Each suggestion row is given 27 units of height, so 4
                                // suggestions give 108.
                                SugListHeight = (SugList.Count) * 27;
                            }
                            else
                            {
                                SugListVisible = false;
                                SugListHeight = 0;
                            }
                        }
                        // SearchTxt may have been cleared while the request was awaited. This
                        // hides the list when it is now null or empty.
                        if (string.IsNullOrWhiteSpace(SearchTxt) && string.IsNullOrEmpty(SearchTxt))
                        {
                            SugListVisible = false;
                        }
                    }
                    else
                    {
                        SugListVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns true at level 0 so the caller may pop the page. Deeper in, it steps up one
        /// level, rebuilds the list and returns false. On an exception it returns false. In
        /// attribute mode Filtername keeps its old value until the next name tap.
        /// </summary>
        public bool BackPressed()
        {
            bool back = false;
            try
            {
                if (FilterLevel == 0)
                {
                    back = true;
                }
                else
                {
                    FilterLevel--;
                    FilterListBinding();
                    back = false;
                }
                
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return back;
        }
    }
}
