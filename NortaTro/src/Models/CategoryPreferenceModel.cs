/*
 * Holds the bindable state for a category preference screen. It keeps the editable list of
 * CategoryPreferenceBO entries, the full category, supplier and manufacturer lists, search and
 * error text, a title, selection flags, and the commands the view invokes. Every property stores
 * through the inherited SetProperty, using its nameof name. NoCatErrVisible is the one setter that
 * does more: after storing, it calls ChangeCanExecute on RefreshCmd. RefreshCmd must therefore be
 * assigned before NoCatErrVisible is first set, or that call throws a NullReferenceException.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using NortaTro.ViewModels;
using NortaTro.Tables;
using NortaTro.BOs;

namespace NortaTro.Models
{
    public class CategoryPreferenceModel : BaseViewModel
    {
        private ObservableCollection<CategoryPreferenceBO> _preferencelist;
        /// <summary>
        /// These lists are typed IList, which exposes no collection-change events, so only a
        /// replacement of the whole list passes through a setter.
        /// </summary>
        private IList<CategoryPreferenceTable> _allcategories;
        private IList<SupplierTable> _allsupplier;
        private IList<ManufacturerTable> _allmanufacturer;

        private ICommand _savepreferencecmd;
        private ICommand _clearpreferencecmd;
        /// <summary>
        /// Typed as Command, not ICommand, which lets NoCatErrVisible call the Xamarin.Forms
        /// ChangeCanExecute method on it.
        /// </summary>
        private Command _refreshcmd;
        private ICommand _selectallcmd;

        /// <summary>
        /// IsSelectAll and the select-all visibility flag are separate; nothing here keeps them in
        /// step or applies IsSelectAll to the PreferenceList entries.
        /// </summary>
        private bool _isselectall;
        private bool _selectallwhitevisible;

        private ICommand _categorybackcmd;

        private string _pagetitle;
        private string _searchtxt;

        private bool _nocaterrvisible;

        private ICommand _categorylistcmd;
        private ICommand _searchcmd;


        private string _errtext;




        public ObservableCollection<CategoryPreferenceBO> PreferenceList
        {
            get { return _preferencelist; }
            set
            {
                SetProperty(ref _preferencelist, value, nameof(PreferenceList));
            }
        }

        public IList<CategoryPreferenceTable> AllCategories
        {
            get { return _allcategories; }
            set
            {
                SetProperty(ref _allcategories, value, nameof(AllCategories));
            }
        }

        public ICommand SavePrefrenceCmd
        {
            get { return _savepreferencecmd; }
            set
            {
                SetProperty(ref _savepreferencecmd, value, nameof(SavePrefrenceCmd));
            }
        }

        public ICommand ClearPreferenceCmd
        {
            get { return _clearpreferencecmd; }
            set
            {
                SetProperty(ref _clearpreferencecmd, value, nameof( ClearPreferenceCmd));
            }
        }
        public Command RefreshCmd
        {
            get { return _refreshcmd; }
            set
            {
                SetProperty(ref _refreshcmd, value, nameof(RefreshCmd));
            }
        }
        public ICommand SelectAllCmd
        {
            get { return _selectallcmd; }
            set
            {
                SetProperty(ref _selectallcmd, value, nameof(SelectAllCmd));
            }
        }

        public bool IsSelectAll
        {
            get { return _isselectall; }
            set
            {
                SetProperty(ref _isselectall, value, nameof(IsSelectAll));
            }
        }
        public bool SelectAllWhiteVisibile
        {
            get { return _selectallwhitevisible; }
            set { SetProperty(ref _selectallwhitevisible, value, nameof(SelectAllWhiteVisibile)); }
        }
        public ICommand CategoryBackCmd
        {
            get { return _categorybackcmd; }
            set { SetProperty(ref _categorybackcmd, value, nameof(CategoryBackCmd)); }
        }
        public string PageTitle
        {
            get { return _pagetitle; }
            set
            {
                SetProperty(ref _pagetitle, value, nameof(PageTitle));
            }
        }
        public string SearchTxt
        {
            get { return _searchtxt; }
            set
            {
                SetProperty(ref _searchtxt, value, nameof(SearchTxt));
            }
        }
        public bool NoCatErrVisible
        {
            get { return _nocaterrvisible; }
            set
            {
                SetProperty(ref _nocaterrvisible, value, nameof(NoCatErrVisible));
                // Runs on every set, whatever SetProperty decided. CanExecuteChanged is raised on
                // the refresh command so that bound controls query CanExecute again, and the call
                // throws if RefreshCmd is still null.
                RefreshCmd.ChangeCanExecute();
            }
        }

        public IList<SupplierTable> AllSuppliers
        {
            get { return _allsupplier; }
            set
            {
                SetProperty(ref _allsupplier, value, nameof(AllSuppliers));
            }
        }

        public IList<ManufacturerTable> AllManufacturer
        {
            get { return _allmanufacturer; }
            set
            {
                SetProperty(ref _allmanufacturer, value, nameof(AllManufacturer));
            }
        }


        public ICommand CategoryListCmd
        {
            get { return _categorylistcmd; }
            set { SetProperty(ref _categorylistcmd, value, nameof(CategoryListCmd)); }
        }
        public ICommand SearchCmd
        {
            get { return _searchcmd; }
            set { SetProperty(ref _searchcmd, value, nameof(SearchCmd)); }
        }

        /// <summary>
        /// Held apart from NoCatErrVisible, so setting the text alone does not make the message
        /// visible.
        /// </summary>
        public string ErrText
        {
            get { return _errtext; }
            set { SetProperty(ref _errtext, value, nameof(ErrText)); }
        }



    }
}
