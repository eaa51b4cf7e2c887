/*
 * Binds the share popup's region picker and employee list to SharePopupViewModel properties in
 * code, once the XAML-created controls exist.
 */
using System.Runtime.CompilerServices;

using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml; 
using NortaTro.ViewModels;
using NortaTro.Controls;

namespace NortaTro.PopupScreens
{
    public partial class SharePopup : Popup
    {
        private bool RegionBinded = false;
        public SharePopup()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates RegionPicker and EmpList; before
            // that these fields are still null.
            ApplyLayoutBindings();
        }

        private void ApplyLayoutBindings()
        {
            // These bindings name no source, so they resolve against the BindingContext and show
            // nothing until a SharePopupViewModel is assigned.
            RegionPicker.SetBinding(Picker.ItemsSourceProperty, nameof(SharePopupViewModel.RegionList));
            RegionPicker.SetBinding(Picker.SelectedItemProperty, nameof(SharePopupViewModel.SelectedRegion));

            EmpList.SetBinding(ListView.ItemsSourceProperty, nameof(SharePopupViewModel.EmpName));
            EmpList.SetBinding(VisualElement.IsVisibleProperty, nameof(SharePopupViewModel.FullnameDDVis));
        }
    }
}
