/*
 * Declares a public field on the AdvancedSupplierOrderEntry page that holds an
 * AdvancedSupplierOrderEntryViewModel instance, so any code holding the page can reach that view
 * model.
 */
using FFImageLoading.Forms;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.StyleSheets;
using System.ComponentModel.DataAnnotations;
using ZXing.Net.Mobile.Forms;
using System.Net.Http;
using Xamarin.CommunityToolkit.UI.Views;
using System.Dynamic;
using Newtonsoft.Json.Linq;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class AdvancedSupplierOrderEntry : ContentPage
    {
        #region Public Variable 
        /// <summary>
        /// Nothing here assigns this field, so it stays null until it is set, and reading it before
        /// then yields null.
        /// </summary>
        public AdvancedSupplierOrderEntryViewModel AdvSupVMInstance;
        #endregion
    }
}
