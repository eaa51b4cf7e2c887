/*
 * Gives the compiled XAML page TruckStock a parameterless constructor that only builds its
 * declared layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Adapters;
using NortaTro.BOs;
using NortaTro.Controls;
using NortaTro.Interfaces;
using NortaTro.Resources;
using NortaTro.Services;
using NortaTro.ViewModels;
using static NortaTro.ViewModels.SearchResultViewModel;

namespace NortaTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TruckStock : ContentPage
	{
		public TruckStock()
		{
			// Named page elements stay null until this generated call builds the XAML tree.
			InitializeComponent();
		}

	}
}
