/*
 * Backs a preferences page that lists categories, suppliers or manufacturers, chosen by the
 * template string passed to the constructor, and lets the user tick items, select all, search,
 * save or clear. The constructor runs pageload, which fills PreferenceList from the local
 * database; the supplier list is fetched from the API when the local list is empty, and
 * manufacturers are stored locally from earlier saves. A tap toggles an item and mirrors it into
 * the cached full list, which later searches and saves rely on. Save and clear write to the
 * database, raise Savepreference and pop the page.
 */
namespace NortaTro.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using Newtonsoft.Json;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using NortaTro.BOs;
    using App = NortaTro.App;
    using NortaTro.Common;
    using NortaTro.Enums;
    using NortaTro.Models;
    using NortaTro.PopupScreens;
    using NortaTro.Resources;
    using NortaTro.Tables;
    using NortaTro.Views;

    /// <summary>
    /// Class for category ViewModel.
    /// </summary>
    public class CategoryPreferenceViewModel : CategoryPreferenceModel
    {
        /// <summary>
        /// Picks the mode: "SUPPLIER", "MANUFACTURER", or any other value, including null or empty,
        /// which is handled as the category mode.
        /// </summary>
        private readonly string TemplateName;

        /// <summary>
        /// After pageload, this holds the full loaded list, while PreferenceList may be replaced by
        /// search results; saves and searches read from this one.
        /// </summary>
        ObservableCollection<CategoryPreferenceBO> preferencelists = new ObservableCollection<CategoryPreferenceBO>();

        readonly ProgressBarView progressBar = new ProgressBarView();

        /// <summary>
        /// Filled only by the second constructor and reset to an empty set when category
        /// preferences are cleared.
        /// </summary>
        DataSet ds = new DataSet();

        private readonly List<string> CategoryTitleList = new List<string>();

        private readonly List<string> tradeList = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryPreferenceViewModel"/> class.
        /// </summary>
        /// <param name="str">Writes template depends upon user logged in.</param>
        public CategoryPreferenceViewModel(string str)
        {
            try
            {
                // TemplateName and PreferenceList must be set before pageload runs, because
                // pageload branches on the template and adds items to PreferenceList.
                this.TemplateName = str;

                this.PreferenceList = new ObservableCollection<CategoryPreferenceBO>();
                this.SelectAllWhiteVisibile = true;

                // pageload is async void, so it returns at its first await and the commands below
                // are created before loading finishes.
                this.pageload();

                this.SavePrefrenceCmd = new Command(this.SavePreferenceTapped);
                // The predicate disables Select All whenever the no-records message is showing, as
                // read each time CanExecute is queried.
                this.SelectAllCmd = new Command(this.SelectAllTapped, () => !this.NoCatErrVisible);
                this.RefreshCmd = new Command(this.RefreshTapped, () => !this.NoCatErrVisible);
                this.CategoryBackCmd = new Command(this.CategoryBackTapped);
                this.ClearPreferenceCmd = new Command(this.ClearPreferenceTapped);
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryPreferenceViewModel"/> class.
        /// </summary>
        /// <param name="str">Writes template depends upon user logged in.</param>
        /// <param name="tradecatds">Category and Trade Data Set.</param>
        public CategoryPreferenceViewModel(string str, DataSet tradecatds)
        {
            try
            {
                this.TemplateName = str;
                // The data set is only stored here; pageload does not read it.
                this.ds = tradecatds;

                this.PreferenceList = new ObservableCollection<CategoryPreferenceBO>();
                this.SelectAllWhiteVisibile = true;

                this.pageload();

                this.SavePrefrenceCmd = new Command(this.SavePreferenceTapped);
                // Unlike the other constructor, Select All has no CanExecute predicate here, so it
                // stays enabled even when the list is empty.
                this.SelectAllCmd = new Command(this.SelectAllTapped);
                this.RefreshCmd = new Command(this.RefreshTapped, () => !this.NoCatErrVisible);
                this.CategoryBackCmd = new Command(this.CategoryBackTapped);

                this.ClearPreferenceCmd = new Command(this.ClearPreferenceTapped);
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        /// <summary>
        /// Occurs when save preference is tapped.
        /// </summary>
        public event EventHandler<string> Savepreference;

        /// <summary>
        /// Page load methods which loads all the method at page launch.
        /// </summary>
        public async void pageload()
        {
            try
            {
                // The progress bar is hidden again on both the success path and the catch path
                // below.
                await this.progressBar.ShowProgressBar();

                this.AllCategories = new ObservableCollection<CategoryPreferenceTable>();
                this.AllCategories = App.Database.GetPreference();
                this.ErrText = AppResources.NoRecFound;

                // The generic command passes the tapped list item to PreferenceListTapped.
                this.CategoryListCmd = new Command<CategoryPreferenceBO>(this.PreferenceListTapped);

                var userdetails = App.Database.GetCurrentUserDetails();

                if (this.TemplateName != "SUPPLIER" && this.TemplateName != "MANUFACTURER") // CATEGORY
                {
                    this.PageTitle = AppResources.Category.ToUpper();

                    var tradedata = App.Database.GetUserDictionary("Trade");

                    // Adds one top-level item per stored category, with its tick taken from the
                    // saved IsSelected flag. Each item holds the category object itself, a
                    // reference type, so later changes to Category.IsSelected also change the
                    // AllCategories entry.
                    AllCategories.ForEach(allcat =>
                     {
                         this.PreferenceList.Add(new CategoryPreferenceBO()
                         {
                             Description = allcat.Description,
                             Category = allcat,
                             RightChevronVisibile = false,
                             CheckinIconVisibile = allcat.IsSelected,
                             CategoryLevel = 1,
                             SelectedCategory = string.Empty
                         });
                     });
                }
                else if (this.TemplateName == "SUPPLIER")
                {
                    this.PageTitle = AppResources.Supplier.ToUpper();

                    this.AllSuppliers = App.Database.GetSupplierList();
                    // The API is called only when no suppliers are stored locally; otherwise the
                    // stored list is used as is.
                    if (this.AllSuppliers == null || this.AllSuppliers.Count == 0)
                    {
                        // The response body is a JSON string whose content is itself JSON, so it
                        // is unwrapped to a string here and parsed into a DataSet on the next
                        // line.
                        string supplierapidata = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(
                            GARDETRA.Jalvavia.API.constants.moduleNames.Mobile,
                            GARDETRA.Jalvavia.API.constants.methodNames.GetSupplierManufacture,
                            new { Key = "SUPPLIER", Value = string.Empty, BusinessUnit = userdetails.BusinessUnit },
                            APIType.GARDETRAMobile,
                            true));

                        DataSet supplierdata = JsonConvert.DeserializeObject<DataSet>(supplierapidata);
                        // Rows are used only when the text is not blank and the first table has at
                        // least one row.
                        if (!string.IsNullOrWhiteSpace(supplierapidata) && supplierdata.Tables[0].Rows.Count > 0)
                        {
                            this.AllSuppliers = new ObservableCollection<SupplierTable>();
                            var supplierlist = new List<SupplierTable>();
                            foreach (DataRow suppliersrow in supplierdata.Tables[0].Rows)
                            {
                                // Maps NAME1 to Description and VENDOR_ID to VendorId, and starts
                                // every supplier unselected.
                                supplierlist.Add(new SupplierTable()
                                {
                                    BussinessUnit = userdetails.BusinessUnit,
                                    Description = suppliersrow["NAME1"].ToString(),
                                    VendorId = suppliersrow["VENDOR_ID"].ToString(),
                                    IsSelected = false
                                });
                            }

                            // The rows are saved and then read back, so AllSuppliers holds the
                            // database's own objects.
                            App.Database.InsertorUpdateSuppliers(supplierlist);
                            this.AllSuppliers = App.Database.GetSupplierList();
                        }
                    }

                    // Builds a new collection of the same supplier objects sorted by Description;
                    // for example, "Beta", "Alpha" becomes "Alpha", "Beta".
                    this.AllSuppliers = new ObservableCollection<SupplierTable>(this.AllSuppliers.OrderBy(supplier => supplier.Description).ToList());

                    this.AllSuppliers.ForEach(allsuplier =>
                    {
                        this.PreferenceList.Add(new CategoryPreferenceBO()
                        {
                            Description = allsuplier.Description,
                            Supplier = allsuplier,
                            RightChevronVisibile = false,
                            CheckinIconVisibile = allsuplier.IsSelected,
                            CategoryLevel = 1,
                            SelectedCategory = string.Empty
                        });
                    });
                }
                else if (this.TemplateName == "MANUFACTURER")
                {
                    // Manufacturers use their own empty-list message until a search sets it to the
                    // general one.
                    this.ErrText = AppResources.NoManufacturerselcted;

                    this.PageTitle = AppResources.Manufacturer.ToUpper();
                    this.SearchCmd = new Command(this.SearchTapped);
                    this.AllManufacturer = App.Database.GetManufacturerList();
                    if (this.AllManufacturer != null && this.AllManufacturer.Count > 0)
                    {
                        // Converts the stored manufacturers by serializing them to JSON and
                        // reading them back, first as Manufature items and then as
                        // CategoryPreferenceBO items. Values carry over only where JSON property
                        // names match between the types; unmatched properties are ignored or left
                        // at their defaults.
                        var tt = JsonConvert.DeserializeObject<ObservableCollection<Manufature>>(JsonConvert.SerializeObject(JsonConvert.DeserializeObject<ObservableCollection<Manufature>>(JsonConvert.SerializeObject(AllManufacturer))));
                        var temt = JsonConvert.DeserializeObject<ObservableCollection<CategoryPreferenceBO>>(JsonConvert.SerializeObject(tt));
                        this.PreferenceList = temt;
                    }
                }

                await this.progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                await this.progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

            // Runs after the try and catch, so the empty message is set even when loading failed;
            // for example, zero items shows it and disables Refresh.
            this.NoCatErrVisible = this.PreferenceList.Count <= 0;
            // Shares the same collection object with PreferenceList until a search assigns a new
            // PreferenceList.
            this.preferencelists = this.PreferenceList;
        }

        private void PreferenceListTapped(CategoryPreferenceBO obj)
        {
            try
            {
                if (this.TemplateName != "SUPPLIER" && this.TemplateName != "MANUFACTURER")
                {
                    // Flips the tick and writes it to the underlying category, which is the object
                    // that saving persists.
                    obj.CheckinIconVisibile = obj.CheckinIconVisibile != true;
                    obj.Category.IsSelected = obj.CheckinIconVisibile;
                    // Select All counts as on only when no visible item is unselected; for
                    // example, three items with two ticked give a count of one, so it is off.
                    this.IsSelectAll = this.PreferenceList.Where(cat => cat.Category.IsSelected != true).Count() <= 0;
                    // Copies the tick onto the cached item with the same Description, so the full
                    // list agrees when the visible list is a filtered copy.
                    this.preferencelists.Where(x => x.Description == obj.Description).FirstOrDefault().CheckinIconVisibile = obj.CheckinIconVisibile;
                }
                else if (this.TemplateName == "SUPPLIER")
                {
                    obj.CheckinIconVisibile = obj.CheckinIconVisibile != true;
                    obj.Supplier.IsSelected = obj.CheckinIconVisibile;
                    this.IsSelectAll = this.PreferenceList.Where(cat => cat.Supplier.IsSelected != true).Count() <= 0;
                    this.preferencelists.Where(x => x.Description == obj.Description).FirstOrDefault().CheckinIconVisibile = obj.CheckinIconVisibile;
                }
                else if (this.TemplateName == "MANUFACTURER")
                {
                    obj.CheckinIconVisibile = obj.CheckinIconVisibile != true;
                    obj.Manufacturer.IsSelected = obj.CheckinIconVisibile;
                    this.IsSelectAll = this.PreferenceList.Where(cat => cat.Manufacturer.IsSelected != true).Count() <= 0;
                    // Search results are new objects that are not yet in the cached list, so a
                    // first tap adds the item and later taps update the cached copy. This lets
                    // choices from several searches build up until save.
                    if (this.preferencelists.Where(x => x.Description == obj.Description).Count() == 0)
                    {
                        this.preferencelists.Add(obj);
                    }
                    else
                    {
                        this.preferencelists.Where(x => x.Description == obj.Description).FirstOrDefault().Manufacturer.IsSelected = obj.Manufacturer.IsSelected;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Save preference page data tapped.
        /// </summary>
        public void SavePreferenceTapped()
        {
            try
            {
                if (this.TemplateName != "SUPPLIER" && this.TemplateName != "MANUFACTURER")
                {
                    // Writes every category in the full cached list, not only the ones a search
                    // left visible.
                    this.preferencelists.ForEach(p => App.Database.UpdatePreference(p.Category));
                }
                else
                {
                    if (this.TemplateName == "SUPPLIER")
                    {
                        this.PreferenceList.ForEach(p =>
                        {
                            // Each item's Supplier is the very object held in AllSuppliers, so
                            // IndexOf finds it; ticks set on items hidden by a search are
                            // therefore already in AllSuppliers when the whole list is saved
                            // below.
                            this.AllSuppliers[this.AllSuppliers.IndexOf(p.Supplier)].IsSelected = p.Supplier.IsSelected;
                        });

                        App.Database.InsertorUpdateSuppliers(this.AllSuppliers.ToList());
                    }
                    else if (this.TemplateName == "MANUFACTURER")
                    {
                        // Rebuilds the list to save: first every manufacturer in the cached list,
                        // ticked or not, then each ticked visible one that Contains does not
                        // already find.
                        this.AllManufacturer = new ObservableCollection<ManufacturerTable>();

                        this.preferencelists.ForEach(pmanu =>
                        {
                            this.AllManufacturer.Add(pmanu.Manufacturer);
                        });

                        // Catches items ticked by Select All on search results, because that path
                        // does not add them to the cached list; for example, Select All on results
                        // C and D adds both here.
                        this.PreferenceList.ForEach(p =>
                        {
                            if (p.Manufacturer.IsSelected == true && !this.AllManufacturer.Contains(p.Manufacturer))
                            {
                                this.AllManufacturer.Add(p.Manufacturer);
                            }
                        });
                        App.Database.InsertorUpdateManufacturers(this.AllManufacturer.ToList());
                    }
                }

                // A null template also passes this check; listeners always receive an empty
                // string.
                if (this.TemplateName != string.Empty)
                {
                    this.Savepreference?.Invoke(this, string.Empty);
                }

                // Pops the page and shows the saved toast without waiting for the navigation to
                // finish.
                Shell.Current.Navigation.PopAsync();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.SavePreferencesTxt);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Select All View.
        /// </summary>
        public void SelectAllTapped()
        {
            try
            {
                // Flips the Select All state, then applies it to each item in the current
                // PreferenceList. After a category or supplier search, only the visible items
                // change.
                this.IsSelectAll = this.IsSelectAll != true;

                if (this.TemplateName != "SUPPLIER" && this.TemplateName != "MANUFACTURER")
                {
                    this.PreferenceList.ForEach(c =>
                    {
                        c.Category.IsSelected = this.IsSelectAll;
                        c.CheckinIconVisibile = this.IsSelectAll;
                    });
                }
                else if (this.TemplateName == "SUPPLIER")
                {
                    this.PreferenceList.ForEach(c =>
                    {
                        c.Supplier.IsSelected = this.IsSelectAll;
                        c.CheckinIconVisibile = this.IsSelectAll;
                    });
                }
                else if (this.TemplateName == "MANUFACTURER")
                {
                    this.PreferenceList.ForEach(c =>
                    {
                        c.Manufacturer.IsSelected = this.IsSelectAll;
                        c.CheckinIconVisibile = this.IsSelectAll;
                    });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// To refresh the particular view.
        /// </summary>
        public void RefreshTapped()
        {
            try
            {
                // Replaces the page: pushes a new page for the same template, then removes the
                // entry second from the top, which after the push is the page that was showing.
                Shell.Current.Navigation.PushAsync(new CategoryPreference(this.TemplateName));
                Shell.Current.Navigation.RemovePage(Shell.Current.Navigation.NavigationStack[Shell.Current.Navigation.NavigationStack.Count - 2]);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Backbutton is used to back to the page.
        /// </summary>
        /// <returns>Returns True or False.</returns>
        public bool BackButtonPressed()
        {
            try
            {
                // Both paths return true, so CategoryBackTapped always pops the page.
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.Message, false);
            }

            return true;
        }

        /// <summary>
        /// Category Back is tapped.
        /// </summary>
        public void CategoryBackTapped()
        {
            try
            {
                if (this.BackButtonPressed())
                {
                    Shell.Current.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Clears the preference tapped.
        /// </summary>
        public async void ClearPreferenceTapped()
        {
            try
            {
                // The page is left untouched unless the user confirms the alert; the question mark
                // is appended to the resource text.
                if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.ClrPreferenceAlertTxt + "?", AppResources.Yes, AppResources.No))
                {
                    if (this.TemplateName != "SUPPLIER" && this.TemplateName != "MANUFACTURER")
                    {
                        // Every category is cleared, and every category in the cached list is
                        // written. Both come from the same AllCategories objects at load time.
                        this.AllCategories.ForEach(cat => { cat.IsSelected = false; });
                        foreach (var preferencedata in this.preferencelists)
                        {
                            App.Database.UpdatePreference(preferencedata.Category);
                        }

                        // Clearing categories also removes the stored "Trade" and "Category"
                        // dictionary entries and resets the data set passed to the second
                        // constructor.
                        App.Database.RemoveUserDictionary("Trade");
                        App.Database.RemoveUserDictionary("Category");
                        this.ds = new DataSet();
                    }
                    else if (this.TemplateName == "SUPPLIER")
                    {
                        // Suppliers are kept in the database; only their selection flags are
                        // cleared and saved.
                        this.AllSuppliers.ForEach(sup => { sup.IsSelected = false; });
                        App.Database.InsertorUpdateSuppliers(this.AllSuppliers.ToList());
                    }
                    else if (this.TemplateName == "MANUFACTURER")
                    {
                        // Manufacturers are removed from the local table entirely rather than
                        // unselected.
                        App.Database.clearManufactureTable();
                    }

                    if (this.TemplateName != string.Empty)
                    {
                        this.Savepreference?.Invoke(this, string.Empty);
                    }

                    // Unlike the save path, this waits for the page to pop before showing the
                    // cleared toast.
                    await Shell.Current.Navigation.PopAsync();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ClrPreferenceTxt);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Search List is like filters all the records.
        /// </summary>
        public void SearchList()
        {
            try
            {
                // Manufacturers are searched through the API in SearchTapped instead, so they are
                // not filtered here; a null search text also leaves the list unchanged.
                if (this.TemplateName != "MANUFACTURER" && this.SearchTxt != null)
                {
                    // Filters the full cached list by case-insensitive substring match on
                    // Description, producing a new collection; for example, "pipe" matches "Steel
                    // PIPE", and empty text matches every item.
                    this.PreferenceList = new ObservableCollection<CategoryPreferenceBO>(this.preferencelists.Where(x => x.Description.ToLower().Contains(this.SearchTxt.ToLower())).ToList());
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

            // Runs even if filtering failed, so the empty message follows whatever PreferenceList
            // holds.
            this.NoCatErrVisible = this.PreferenceList.Count <= 0;
        }

        /// <summary>
        /// Searches manufacturers matching the search text.
        /// </summary>
        public async void SearchTapped()
        {
            try
            {
                // Blank or whitespace-only text leaves the current list and message unchanged.
                if (!string.IsNullOrWhiteSpace(this.SearchTxt))
                {
                    await this.progressBar.ShowProgressBar();
                    this.NoCatErrVisible = false;
                    this.AllManufacturer = App.Database.GetManufacturerList();
                    var userdetails = App.Database.GetCurrentUserDetails();

                    var manufacturerlist = new List<ManufacturerTable>();
                    this.PreferenceList = new ObservableCollection<CategoryPreferenceBO>();

                    // Sends the upper-cased search text under the MANUFACTURER key; as with
                    // suppliers, the response is a JSON string holding the DataSet's JSON.
                    string manufacturerapidata = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(
                            GARDETRA.Jalvavia.API.constants.moduleNames.Mobile,
                            GARDETRA.Jalvavia.API.constants.methodNames.GetSupplierManufacture,
                                new { Key = "MANUFACTURER", Value = this.SearchTxt.ToUpper(), BusinessUnit = userdetails.BusinessUnit },
                            APIType.GARDETRAMobile,
                            true));

                    DataSet manudata = JsonConvert.DeserializeObject<DataSet>(manufacturerapidata);
                    if (!string.IsNullOrWhiteSpace(manufacturerapidata) && manudata.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow manurow in manudata.Tables[0].Rows)
                        {
                            // Each MFG_ID value becomes a Description, and every result starts
                            // unselected; results are not saved to the database here.
                            manufacturerlist.Add(new ManufacturerTable()
                            {
                                BussinessUnit = userdetails.BusinessUnit,
                                Description = manurow["MFG_ID"].ToString(),
                                IsSelected = false
                            });
                        }
                    }

                    // Uses the same JSON conversion as pageload to turn the results into list
                    // items.
                    var tt = JsonConvert.DeserializeObject<ObservableCollection<Manufature>>(JsonConvert.SerializeObject(JsonConvert.DeserializeObject<ObservableCollection<Manufature>>(JsonConvert.SerializeObject(manufacturerlist))));
                    var temt = JsonConvert.DeserializeObject<ObservableCollection<CategoryPreferenceBO>>(JsonConvert.SerializeObject(tt));

                    this.PreferenceList = temt;
                    await this.progressBar.HideProgressBar();
                    this.NoCatErrVisible = this.PreferenceList.Count <= 0;
                    // After a search, the general no-records text replaces the
                    // manufacturer-specific message set at load.
                    this.ErrText = AppResources.NoRecFound;
                }
            }
            catch (Exception ex)
            {
                // On failure, the progress bar is hidden and the empty message is set from the
                // list as it stands.
                await this.progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                this.NoCatErrVisible = this.PreferenceList.Count <= 0;
                this.ErrText = AppResources.NoRecFound;
            }
        }
    }
}
