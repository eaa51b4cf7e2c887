/*
 * Signs the current user in to a web page automatically. When the web view lands on the sign-in
 * address, the navigation handler fetches the user's encrypted credentials from the secure API if
 * none are held yet. It then decrypts them with a helper built from the user ID, and fills and
 * submits the form through injected JavaScript. cipherText is shared between the fetch and the
 * handler, so a successful fetch is reused on later visits to that address. Other pages are simply
 * shown, and Back and Forward move through the web view's history.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;

namespace NortaTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HYWebview : ContentPage
	{
		public HYWebview ()
		{
			try
			{
				InitializeComponent();
				// The navigation handler uses this single instance, built from the current user's
				// ID, to decrypt every fetched credential string.
				wrapper = new StringEncryptionHelper(App.Database.GetCurrentUserDetails().UserID);
			}
			catch (Exception ex)
			{
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
			}
		}
		private async Task pageload()
		{
            try
            {
				string response = await APIHelper.CallAPIAsync
                    (GARDETRA.Jalvavia.API.constants.moduleNames.PassThroughAuthe, GARDETRA.Jalvavia.API.constants.methodNames.GetEncryptedCredentials
                    , App.Database.GetCurrentUserDetails().UserID + "|H", APIType.GARDETRASecure, true);
				// The response must be a JSON string that is non-blank and has no "error" in any
				// case. A JSON null goes to the else branch, while a JSON object, array or number
				// fails the string cast and goes to the catch.
				if (!string.IsNullOrWhiteSpace((string)Newtonsoft.Json.JsonConvert.DeserializeObject(response)) && !response.ToLower().Contains("error"))
				{
					cipherText = (string)Newtonsoft.Json.JsonConvert.DeserializeObject(response);
				}
                else
                {
                    // Failure closes the page before alerting and leaves cipherText empty, which
                    // the navigation handler checks to know it must stop.
                    await Navigation.PopAsync();
                    await Shell.Current.DisplayAlert(AppResources.Error, AppResources.ExternalError, AppResources.Ok);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Navigation.PopAsync();
                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.UnknownError, AppResources.Ok);
            }
		}
		StringEncryptionHelper wrapper;
		string cipherText = "";
		ProgressBarView progressBar = new ProgressBarView();

		private async void hy_webview_Navigating(object sender, WebNavigatingEventArgs e)
		{
			try
			{
				progressbar.IsVisible = false;
				hy_webview.IsVisible = true;
			}
			catch (Exception ex)
			{
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
				await Navigation.PopAsync();
				await Shell.Current.DisplayAlert(AppResources.Error, AppResources.UnknownError, AppResources.Ok);
			}
		}

		private async void hy_webview_Navigated(object sender, WebNavigatedEventArgs e)
		{
			try
			{
				if (e.Url == "https://signin.example/")
				{
					// Credentials are fetched on demand the first time the sign-in page loads. If
					// that fetch fails, cipherText stays empty: the page has closed with its alert.
					if (string.IsNullOrWhiteSpace(cipherText))
					{
						await pageload();
						if (string.IsNullOrWhiteSpace(cipherText))
							return;
					}
					string username = wrapper.DecryptData(cipherText).Split('|')[0];
					string password = wrapper.DecryptData(cipherText).Split('|')[1];

					// The event is kept in a page-level variable so the later scripts can dispatch
					// it, and it bubbles so listeners on ancestors of each field also see it; this
					// script must run before both dispatch calls.
					await hy_webview.EvaluateJavaScriptAsync("var event=new Event('input',{bubbles:true});");
					// Serializing the decrypted part as JSON makes it a quoted, escaped JavaScript
					// string literal, so quotes or backslashes in the value cannot break the
					// script. The decrypted text splits on '|' into username (index 0) and
					// password (index 1); text without '|' throws, and the catch logs it with the
					// form left unfilled.
					await hy_webview.EvaluateJavaScriptAsync("document.getElementById(\"okta-signin-username\").value=" + Newtonsoft.Json.JsonConvert.SerializeObject(wrapper.DecryptData(cipherText).Split('|')[0]) + ";");
					await hy_webview.EvaluateJavaScriptAsync("document.getElementById(\"okta-signin-username\").dispatchEvent(event);");
					await hy_webview.EvaluateJavaScriptAsync("document.getElementById(\"okta-signin-password\").value=" + Newtonsoft.Json.JsonConvert.SerializeObject(wrapper.DecryptData(cipherText).Split('|')[1]) + ";");
					await hy_webview.EvaluateJavaScriptAsync("document.getElementById(\"okta-signin-password\").dispatchEvent(event);");
					await hy_webview.EvaluateJavaScriptAsync("document.getElementById(\"okta-signin-submit\").click();");
				}
				else
				{
					hy_webview.IsVisible = true;
				}
				progressbar.IsVisible = false;
			}
			catch (Exception ex)
			{
				// Errors here, such as a malformed credential string, only hide the progress bar
				// and are logged; the page stays open.
				progressbar.IsVisible = false;
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
			}
        }
        private void Back_Tapped(object sender, EventArgs e)
        {
            try
            {
                // GoBack runs only when there is history behind the current page, so a tap on the
                // first page does nothing.
                if (hy_webview.CanGoBack)
                {
                    hy_webview.GoBack();
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert("An error occurred and the previous page could not be loaded");
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void Forward_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (hy_webview.CanGoForward)
                {
                    hy_webview.GoForward();
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert("An error occurred and the next page could not be loaded");
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
