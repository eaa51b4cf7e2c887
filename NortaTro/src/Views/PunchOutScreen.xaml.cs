/*
 * Binds the page to a new view model that carries the tab bar flag, opens a vendor detail page
 * when a vendor frame is tapped, and refreshes icons and counts each time the page appears.
 */
using System;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
	public partial class PunchOutScreen : ContentPage
	{
		PunchoutScreenViewModel punchoutScreenViewModel;
		public PunchOutScreen(bool Tabbarvisible)
		{
			try
			{
				InitializeComponent();
				punchoutScreenViewModel = new PunchoutScreenViewModel();
				punchoutScreenViewModel.TabbarVisible = Tabbarvisible;
				BindingContext = punchoutScreenViewModel;
			}
			catch (Exception ex)
			{
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
			}
		}

		void VendorIconTappedEvent(object sender, EventArgs e)
		{
			try
			{
				// The sender must be a Frame bound to a PunchoutBO; anything else throws and is
				// only logged.
				PunchoutBO punchoutBO = (PunchoutBO)(sender as Frame).BindingContext;
				Navigation.PushAsync(new PunchoutDetailScreen(punchoutBO.VendorId, punchoutBO.VendorOrgName));
			}
			catch (Exception ex)
			{
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			punchoutScreenViewModel.SetFavPageICon();
			// Sends the string "TitleView" as sender, so subscribers must listen for that string
			// type and these message names.
			MessagingCenter.Send("TitleView", "UpdateCartCount");
			Xamarin.Forms.MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");
		}
	}
}
