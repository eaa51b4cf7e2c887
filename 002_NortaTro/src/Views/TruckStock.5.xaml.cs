using CustomRenderer;
using ModalityP.BLL;
using ModalityP.Extensions;
using Newtonsoft.Json;
using Sharpnado.MaterialFrame;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BLL;
using NortaTro.BOs;
using Acr.UserDialogs;
using System.Security.Cryptography;
using NortaTro.DAL;
using ZXing.Common;
using Extensions;
using Point = Xamarin.Forms.Point;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Essentials;
using System.Web;
using System.Runtime.CompilerServices;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TruckStock : ContentPage
		{
			/// <summary>
			/// These are plain properties with no change notification, so a command assigned after
			/// bindings resolve is not picked up by them.
			/// </summary>
			public Command AddFavCmd { get; set; }
			public Command AddToCartCmd { get; set; }
			public Command GoToCatItemViewCmd { get; set; }

            public TruckStock()
			{
				// Loads the compiled XAML and creates the named elements, so any code touching
				// those elements must run after this call.
				InitializeComponent ();
            }
      }
}
