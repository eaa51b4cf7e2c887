/*
 * One row in a filter list: its name, a filter string, the chosen value, the command to open it,
 * and flags for selection, visibility and which icon shows. Every property, including the command,
 * goes through SetProperty. Replacing FilterListCmd at run time therefore runs the same setter
 * logic as the data fields.
 */
#region Using Directives

using System.Windows.Input;
using NortaTro.ViewModels;
#endregion
 
 namespace NortaTro.BOs
{
    public class FilterBO : BaseViewModel
    {
        private string _Filtername;
        public string Filtername
        {
            get => _Filtername;
            set => SetProperty(ref _Filtername, value);
        }

        private string _filterstring;
        public string FilterString
        {
            get => _filterstring;
            set => SetProperty(ref _filterstring, value);
        }

        /// <summary>
        /// Kept apart from FilterString; neither setter updates the other.
        /// </summary>
        private string _selectedfiltervalue;
        public string SelectedFilterValue
        {
            get => _selectedfiltervalue;
            set => SetProperty(ref _selectedfiltervalue, value);
        }

        /// <summary>
        /// RightChevronVisible and CheckiconVisible are independent flags, and nothing here stops
        /// both being true at once.
        /// </summary>
        private bool _rightchevronvisible;
        public bool RightChevronVisible
        {
            get => _rightchevronvisible;
            set => SetProperty(ref _rightchevronvisible, value);
        }

        private bool _checkiconvisible;
        public bool CheckiconVisible
        {
            get => _checkiconvisible;
            set => SetProperty(ref _checkiconvisible, value);
        }

        private ICommand _filterlistcmd;
        public ICommand FilterListCmd
        {
            get => _filterlistcmd;
            set=> SetProperty(ref _filterlistcmd, value);
        }

        private bool _isselected;
        public bool IsSelected
        {
            get => _isselected;
            set => SetProperty(ref _isselected, value);
        }

        private bool _isVisible;
        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }


    }
}
