using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using Page = Xamarin.Forms.Page;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ObrorelForm_Key : ContentPage
    {
        /// <summary>
        /// Sets no BindingContext; the caller must supply a ObrorelKeyFormViewModel for the
        /// compiled bindings to resolve.
        /// </summary>
        public ObrorelForm_Key()
        {
            // Named entries and their validation behaviors exist only after this call.
            InitializeComponent();
        }
    }
}
