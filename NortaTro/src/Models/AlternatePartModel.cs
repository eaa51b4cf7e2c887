/*
 * Carries bindable state for an alternate-parts view: a page-pushed flag, the observable parts
 * collection, a string item list with its text, and four commands. Data properties store through
 * SetProperty, and the commands are plain auto-properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.BOs;

namespace NortaTro.Models
{
    public class AlternatePartModel : ViewModels.BaseViewModel
    {
        #region Variable
        private Boolean _isPagePushed;
        private ObservableCollection<AlternatePartsBO> _alternatePartsList;
        private List<String> _itemList;
        private String _itemListText;
        #endregion

        #region Commands
        /// <summary>
        /// These four commands are auto-properties, so replacing one after binding never goes
        /// through SetProperty.
        /// </summary>
        public ICommand incremnetQtyCmd { get; set; }
        public ICommand decrementQtyCmd { get; set; }
        public ICommand addToCartCmd { get; set; }
        public ICommand goToItemDeatilsCmd { get; set; }
        #endregion

        #region Properties
        public Boolean isPagePushed
        { get => _isPagePushed; set => SetProperty(ref _isPagePushed, value); }
        public ObservableCollection<AlternatePartsBO> alternatePartsList
        { get => _alternatePartsList; set => SetProperty(ref _alternatePartsList, value); }
        /// <summary>
        /// List&lt;String&gt; raises no collection-change events, so only assigning a whole new
        /// list passes through SetProperty; Add or Remove on the existing list does not.
        /// </summary>
        public List<String> itemList
        { get => _itemList; set => SetProperty(ref _itemList, value); }
        public String itemListText
        { get => _itemListText; set => SetProperty(ref _itemListText, value); }
        #endregion
    }
}
