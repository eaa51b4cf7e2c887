/*
 * Keeps bindable state for a bill-of-materials lookup: asset id, make and model, a dropdown list
 * with its visibility, a suggestion list visibility and height, and six commands. Unlike the other
 * models, the commands are stored in fields and assigned through SetProperty.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NortaTro.Models
{
    public class BillOfMaterialModel : ViewModels.BaseViewModel
    {
        #region Variables
        private String _assetid,_make,_model;
        private Boolean _ddownvisible,_isSuggestionListVisible;
        private ObservableCollection<String> _ddownlist;
        /// <summary>
        /// The command fields are set through the properties below, so swapping a command goes
        /// through SetProperty like any data value.
        /// </summary>
        private ICommand _dropdownlistcmd,_closeddownlistcmd,_dropdowncmd,_savepreferencecmd,_clearpreferencecmd;
        private ICommand _refreshcmd;
        /// <summary>
        /// Both suggestion-list fields start as zero and false, so the list begins hidden with no
        /// height until a caller sets them.
        /// </summary>
        private int _assetIDSuggestionHeight;
        #endregion

        #region Properties
        /// <summary>
        /// AssetIDSuggestionHeight is an int set by callers; nothing here derives it from the
        /// number of suggestions.
        /// </summary>
        public int AssetIDSuggestionHeight
        { get => _assetIDSuggestionHeight; set => SetProperty(ref _assetIDSuggestionHeight, value); }
        public Boolean IsSuggestionListVisible
        { get => _isSuggestionListVisible; set => SetProperty(ref _isSuggestionListVisible, value); }
        public String AssetId { get => _assetid; set => SetProperty(ref _assetid, value); }
        public String Make { get => _make; set => SetProperty(ref _make, value); }
        public String Model { get => _model; set => SetProperty(ref _model, value); }
        /// <summary>
        /// DDownVisible and DDownList are independent: setting the list does not show it, and
        /// hiding it does not clear it.
        /// </summary>
        public Boolean DDownVisible { get => _ddownvisible; set => SetProperty(ref _ddownvisible, value); }
        public ObservableCollection<String> DDownList { get => _ddownlist; set => SetProperty(ref _ddownlist, value); }
        public ICommand DropDownListCmd { get => _dropdownlistcmd; set => SetProperty(ref _dropdownlistcmd, value); }
        public ICommand DropDownCmd { get => _dropdowncmd; set => SetProperty(ref _dropdowncmd, value); }
        public ICommand SavePreferenceCmd { get => _savepreferencecmd; set => SetProperty(ref _savepreferencecmd, value); }
        public ICommand ClearPreferenceCmd { get => _clearpreferencecmd; set => SetProperty(ref _clearpreferencecmd, value); }
        /// <summary>
        /// CloseDDownListCmd is backed by _closeddownlistcmd.
        /// </summary>
        public ICommand CloseDDownListCmd { get => _closeddownlistcmd; set => SetProperty(ref _closeddownlistcmd, value); }
        public ICommand RefreshCmd { get => _refreshcmd; set => SetProperty(ref _refreshcmd, value); }
        #endregion
    }
}
