/*
 * Builds the page in code: a label bound to the item list text sits above a layout whose items
 * source is bound to the alternate parts list.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Converters;
using NortaTro.Helper;
using NortaTro.ViewModels;
using Xamarin.Essentials;
using Newtonsoft.Json;
using static NortaTro.Constants.Constants;
using static NortaTro.BOs.ResponseMessageBO;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlternatePartScreen : ContentPage
    {
        private StackLayout MainList;

		public AlternatePartScreen()
		{
            InitializeComponent();
		}

        /// <summary>
        /// These bindings resolve against the page's BindingContext, which this method never
        /// assigns.
        /// </summary>
        private void InitializeComponent()
        {
            var itemListLabel = new Label();
            itemListLabel.SetBinding(Label.TextProperty, nameof(AlternatePartScreenVM.itemListText));

            MainList = new StackLayout();
            MainList.SetBinding(BindableLayout.ItemsSourceProperty, nameof(AlternatePartScreenVM.alternatePartsList));

            Content = new StackLayout
            {
                Children = { itemListLabel, MainList }
            };
        }
    }
}
