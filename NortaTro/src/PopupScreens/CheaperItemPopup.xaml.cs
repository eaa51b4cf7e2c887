/*
 * Popup that shows one search list item through a view model built from it and set as its binding
 * context.
 */
using NortaTro.BOs;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    public partial class CheaperItemPopup : Popup
    {
        CheaperItemViewModel cheaperItem;
        public CheaperItemPopup(SearchListBO SrcBO)
        {
            InitializeComponent();
            // The view model gets this popup and the item, and is kept in a field as well as
            // bound.
            BindingContext = cheaperItem = new CheaperItemViewModel(this, SrcBO);

        }
    }
}
