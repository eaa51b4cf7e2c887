using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Essentials;
using Plugin.Fingerprint;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.PlatformConfiguration;
using AWXamarinEssentials.Platforms;
using AWXamarinEssentials.Common;
using NortaTro.BOs;
using NortaTro.ViewModels;
using NortaTro.Helper;
using NortaTro.Services.Apis;
using NortaTro.Resx;
using ZXing.QrCode.Internal;
using NortaTro.CustomClass;
using NortaTro.Views.EditPopUp;
using System.Net.Http;
using NortaTro.Custom_Class;
using Xamarin.Forms.Shapes;
using AWXamarinEssentials;
using Plugin.Media;
using Xamarin.CommunityToolkit.UI.Views;
using Sharpnado.CollectionView.RenderedViews;
using Newtonsoft.Json;
using System.Xml.Serialization;
using Xamarin.Essentials.Implementation;

namespace NortaTro.Views
{
    public partial class TruckStock : ContentPage
    {
    }
}
