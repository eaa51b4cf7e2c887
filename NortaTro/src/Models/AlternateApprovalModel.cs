/*
 * Holds the bindable state for an alternate-approver screen: a heart icon, a dropdown list and its
 * visibility, approval text, a user id, the approver lists, a list height, a delete-visibility
 * flag and two commands. Every data property stores its value through the inherited SetProperty
 * helper, while the two commands are plain auto-properties.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.BOs;

namespace NortaTro.Models
{
    public class AlternateApprovalModel : ViewModels.BaseViewModel
    {
        #region Variables
        private String _hearticon;
        private Boolean _Showlistvisible;
        private ObservableCollection<String> _listTitle;
        private String _Approvaltxt;
        private String _UserId;
        private ObservableCollection<AlternateUserBO> _AlternateApprovorBO;
        private Boolean _ApprovorListVisible;
        private ObservableCollection<String> _ApprovorBO;
        private int _Heightoflist;
        private bool _deletevisible;
        #endregion

        #region Properties

        public String HeartIcon
        { get => _hearticon; set => SetProperty(ref _hearticon, value); }

        public Boolean Showlistvisible
        { get => _Showlistvisible; set => SetProperty(ref _Showlistvisible, value); }
        /// <summary>
        /// DDownList is backed by _listTitle, so search for that field name, not the property name,
        /// when tracing its storage.
        /// </summary>
        public ObservableCollection<String> DDownList
        { get => _listTitle; set => SetProperty(ref _listTitle, value); }
        public String Approvaltxt
        { get=>_Approvaltxt;set=>SetProperty(ref _Approvaltxt,value); }
        public String UserId
        { get=>_UserId;set=>SetProperty(ref _UserId,value); }
        /// <summary>
        /// SubmitTapped and DeleteCmd are auto-properties, so assigning them never goes through
        /// SetProperty.
        /// </summary>
        public ICommand SubmitTapped { get; set; }
         /// <summary>
         /// AlternateApprovorList stores the _AlternateApprovorBO collection of AlternateUserBO
         /// items, while ApprovorBOList below holds plain strings in _ApprovorBO.
         /// </summary>
         public ObservableCollection<AlternateUserBO> AlternateApprovorList
        { get { return _AlternateApprovorBO; } set => SetProperty(ref _AlternateApprovorBO, value); }
        public Boolean ApprovorListVisible
        { get => _ApprovorListVisible; set => SetProperty(ref _ApprovorListVisible, value); }
        public ObservableCollection<String> ApprovorBOList
        { get => _ApprovorBO; set => SetProperty(ref _ApprovorBO, value); }
        /// <summary>
        /// Heightoflist is an int set by callers; nothing here derives it from the list contents.
        /// </summary>
        public Int32 Heightoflist
        { get => _Heightoflist; set => SetProperty(ref _Heightoflist, value); }
        public Boolean DeleteVisible
        {
            get => _deletevisible; 
            set
            {
                SetProperty(ref _deletevisible, value);
            }
        }
        public ICommand DeleteCmd { get; set; }
        #endregion
    }
}
