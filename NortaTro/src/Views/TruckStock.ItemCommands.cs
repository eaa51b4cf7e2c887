/*
 * Adds three public, settable Command properties to the partial TruckStock page; nothing here
 * assigns them.
 */
using Newtonsoft.Json;
using Sharpnado.MaterialFrame;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using Acr.UserDialogs;
using System.Security.Cryptography;
using ZXing.Common;
using Point = Xamarin.Forms.Point;
using Xamarin.Essentials;
using System.Web;
using System.Runtime.CompilerServices;

namespace NortaTro.Views
{
	public partial class TruckStock : ContentPage
		{
			/// <summary>
			/// Auto-properties start null and raise no change notification when set.
			/// </summary>
			public Command AddFavCmd { get; set; }
			public Command AddToCartCmd { get; set; }
			public Command GoToCatItemViewCmd { get; set; }
      }
}
