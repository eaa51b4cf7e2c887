/*
 * Holds one row of a category preference list for binding: the category, supplier and manufacturer
 * table entries it refers to, a description, the selected category text and a level. Two flags
 * decide which icon the row shows. Every setter passes its own backing field by ref to the
 * inherited SetProperty.
 */
using NortaTro.Tables;
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class CategoryPreferenceBO:BaseViewModel
    {
        CategoryPreferenceTable _category;

        public CategoryPreferenceTable Category
        {
            get { return _category; }
            set { SetProperty(ref _category, value); }
        }

        SupplierTable _supplier;

        public SupplierTable Supplier
        {
            get { return _supplier; }
            set { SetProperty(ref _supplier, value); }
        }

        ManufacturerTable _manufacturer;

        public ManufacturerTable Manufacturer
        {
            get { return _manufacturer; }
            set { SetProperty(ref _manufacturer, value); }
        }


        string _description;

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        /// <summary>
        /// RightChevronVisibile and CheckinIconVisibile are separate flags; keeping them opposite
        /// is left to whoever sets them.
        /// </summary>
        bool _rightchevronvisible;

        public bool RightChevronVisibile
        {
            get { return _rightchevronvisible; }
            set { SetProperty(ref _rightchevronvisible, value); }
        }

        bool _checkiconvisible;

        public bool CheckinIconVisibile
        {
            get { return _checkiconvisible; }
            set { SetProperty(ref _checkiconvisible, value); }
        }

        string _selectedcategory;

        public string SelectedCategory
        {
            get { return _selectedcategory; }
            set { SetProperty(ref _selectedcategory, value); }
        }

        int _categorylevel;

        /// <summary>
        /// An int, so an unset level reads 0.
        /// </summary>
        public int CategoryLevel
        {
            get { return _categorylevel; }
            set { SetProperty(ref _categorylevel, value); }
        }

    }

    
}
