/*
 * Shows a reference-sites page bound to a ReferenceSiteViewModel and offers back navigation, a web
 * view and a sign-in button. Each time the page appears, it loads the view model and then asks the
 * title view to refresh its cart and unread-notification counts. Sign-in opens a browser flow with
 * WebAuthenticator, reads claims from the returned ID token, and, when a given_name claim exists,
 * runs a second browser call to a logout URL built from that token. Errors from construction,
 * appearing and sign-in are logged through ExceptionHandling and not rethrown.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferenceSitesScreen : ContentPage
    {
        ReferenceSiteViewModel referenceSiteViewModel;
        PopupScreens.ProgressBarView progressBar = new PopupScreens.ProgressBarView();
        readonly LoginService loginService = new LoginService();
        public ReferenceSitesScreen()
        {
            try
            {
                InitializeComponent();
                referenceSiteViewModel = new ReferenceSiteViewModel();
                this.BindingContext = referenceSiteViewModel;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {

                base.OnAppearing();
                // The two title-view messages are sent only after PageLoad finishes; if it throws,
                // neither is sent.
                await referenceSiteViewModel.PageLoad();
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        void Back_Tapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        async void LoginButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                var homeUrl = new Uri("https://sso.example/home/ordering_app/APP_ID/APP_INSTANCE_ID");
                // AuthenticateAsync completes when the browser redirects to the homeUrl callback,
                // and its result carries the tokens; a cancelled sign-in throws and lands in the
                // catch.
                var authenticationResult = await WebAuthenticator.AuthenticateAsync(new Uri(loginService.BuildAuthenticationUrl()), homeUrl);
                var idToken = loginService.ParseAuthenticationResult(authenticationResult);

                string logoutURl = BuildLogoutUrl(authenticationResult.IdToken);
                // FirstOrDefault yields null for a missing claim, so only given_name decides
                // whether the logout step runs.
                var given_name = idToken.Claims.FirstOrDefault(claim => claim.Type == "given_name");
                var name = idToken.Claims.FirstOrDefault(claim => claim.Type == "name");
                var email = idToken.Claims.FirstOrDefault(claim => claim.Type == "preferred_username");

                if (given_name != null)
                {
                    // Signing out reuses the web authenticator with the logout URL, so the session
                    // ends in the same browser context that holds the sign-in cookie; the callback
                    // here is the scheme of post_logout_redirect_uri in BuildLogoutUrl.
                    await WebAuthenticator.AuthenticateAsync(new Uri(logoutURl), new Uri("com.okta.dev-00000000:"));
                    loginService.ParseAuthenticationResult(authenticationResult);
                }


            }

            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }


        }
        public string BuildLogoutUrl(string idtoken)
        {
            try
            {
                // For idtoken "abc", this gives
                // ".../v1/logout?id_token_hint=abc&post_logout_redirect_uri=com.okta.dev-00000000&state=",
                // with the token appended as is and an empty state.
                return "https://sso.example/oauth2/AUTH_SERVER_ID/v1/logout?id_token_hint=" + idtoken
                            + "&post_logout_redirect_uri=com.okta.dev-00000000" + "&state=";
            }
            catch (Exception) { return "https://sso.example/oauth2/AUTH_SERVER_ID/v1/logout?id_token_hint=" + idtoken; }
        }
        void QuasaRex_ClickedAsync(object sender, EventArgs e)
        {
            // Pushes onto the Shell's navigation stack rather than this page's own Navigation.
            Shell.Current.Navigation.PushAsync(new HYWebview());
        }
    }

}
