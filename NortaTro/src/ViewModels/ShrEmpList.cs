namespace NortaTro.ViewModels
{
    /// <summary>
    /// Holds one employee entry as settable properties. Every property except DelFileCmd writes
    /// through the base class's SetProperty, passing its backing field by reference.
    /// </summary>
    public class ShrEmpList : BaseViewModel
    {
        private string _fullname;
        private bool _isselected;
        /// <summary>
        /// Backing field for EmployeeID, not for any name property.
        /// </summary>
        private string  _name;
        private string _firstname;
        public string FullName
        {
            get
            {
                return _fullname;
            }
            set
            {
                SetProperty(ref _fullname, value);
            }
        }
        public bool IsSelected
        {
            get
            {
                return _isselected;
            }
            set
            {
                SetProperty(ref _isselected, value);
            }
        }
        /// <summary>
        /// Reads and writes _name, so the employee ID is stored in the field named _name.
        /// </summary>
        public string EmployeeID
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty(ref _name, value);
            }
        }
        public string Firstname
        {
            get
            {
                return _firstname;
            }
            set
            {
                SetProperty(ref _firstname, value);
            }
        }
        /// <summary>
        /// Auto-property that does not call SetProperty, so replacing the command bypasses the path
        /// the other properties use.
        /// </summary>
        public System.Windows.Input.ICommand DelFileCmd
        {
            get;
            set;
        }
    }

}
