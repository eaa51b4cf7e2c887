/*
 * Sets up the truck stock page: it creates the view model, makes it the page's binding context,
 * sets the title, and only then loads the compiled XAML layout.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.BreachDetector;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.ConfigService;
using NortaTro.DataService;
using NortaTro.Helpers;
using NortaTro.Views;
using NortaTro.Resx;
using static NortaTro.Views.Enums;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TruckStock : ContentPage
    {
        ViewModals.vmTruckStock model;

        #region Constructor
        public TruckStock()
        {
            // The page's Navigation is passed in so the view model can navigate. The model is
            // bound before InitializeComponent, so it is already the binding context when the XAML
            // elements are created.
            BindingContext = model = new ViewModals.vmTruckStock(this.Navigation);
            this.Title = Model.Text.g_Truckstock;
            InitializeComponent();
        }
        #endregion
    }
}
