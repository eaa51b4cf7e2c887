/*
 * Hosts a web view that opens a technical-documentation site, signs the user in automatically and
 * points it at a search built from the current asset or work order. The constructor starts
 * GetCredentials, which fetches an encrypted string from the API and either loads it directly or
 * hands it to MachNo_Tech as the search base URL. The Navigating and Navigated handlers then keep
 * a loading label over the view until a known content page appears. When a login page appears,
 * they fetch a second ciphertext and inject its decrypted pipe-separated parts into the page's
 * form by script. Shared fields such as cipherText, Search_URL and ShouldCheckUrl carry state
 * between these handlers.
 */
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Resources;
using NortaTro.Tables;
using Newtonsoft.Json;
using NortaTro.Dependencies;
using Xamarin.CommunityToolkit.Extensions;
using System.Data;

namespace NortaTro.Views
{
    public partial class TechHub_WebView : ContentPage
    {
        /// <summary>
        /// Keyed on the current user's ID when the page is built; it decrypts cipherText before
        /// values are written into login forms.
        /// </summary>
        private StringEncryptionHelper wrapper;

        /// <summary>
        /// While true, every navigation start hides the web view behind the loading label; it is
        /// cleared once a document or search page is reached and set again by Navigated or
        /// Back_Tapped.
        /// </summary>
        bool ShouldCheckUrl = true;
        bool WO_Direct;
        string TechHubUrl = "https://techdocs.example/Docs/Index";
        /// <summary>
        /// Base for the search query, replaced by the URL returned from GetCredentials(true) when a
        /// work order or asset exists. The query parameters below are appended to it as
        /// "&amp;name=value".
        /// </summary>
        string Search_URL = "https://teamsite.example/teams/TechHub/stores/pages/search.aspx?";
        string EqCat_QP = "eqcat=";
        string Keyword_QP = "keyword=";
        string Make_QP = "eqmfg=";
        string Type_QP = "eqtype=";
        string Model_QP = "eqmod=";

        /// <summary>
        /// Holds the ciphertext from the last GetCredentials call; empty means the login steps in
        /// Navigated must fetch a new one first.
        /// </summary>
        string cipherText = "";
        /// <summary>
        /// Last document-viewer URL seen in Navigating, checked by Back_Tapped to decide whether to
        /// turn the overlay back on.
        /// </summary>
        string WordOrExcelUrl = "";
        /// <summary>
        /// Read once, when the field is initialised on construction, so category changes made while
        /// the page is open are not seen by MachNo_Tech.
        /// </summary>
        UserDictionaryTable Category = App.Database.GetUserDictionary("Category");

        public TechHub_WebView()
        {
            try
            {
                InitializeComponent();
                wrapper = new StringEncryptionHelper(App.Database.GetCurrentUserDetails().UserID);
                // Not awaited, so the constructor returns while the request runs; only exceptions
                // thrown before its first await can reach this catch, and GetCredentials handles
                // its own later ones.
                GetCredentials(true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                Shell.Current.DisplayAlert(AppResources.Error, AppResources.AnInternalError, AppResources.Ok);
                Shell.Current.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// GetURL true asks the API for the start URL ("|T" suffix); false asks for login data
        /// ("|L" suffix), which is kept in cipherText for Navigated to decrypt.
        /// </summary>
        async Task GetCredentials(bool GetURL)
        {
            try
            {
                string Response = "";

                TechHubWebView.IsVisible = false;
                LoadingLabel.IsVisible = true;

                if (GetURL)
                {
                    Response = await APIHelper.CallAPIAsync(moduleNames.PassThroughAuthe, methodNames.GetEncryptedCredentials, App.Database.GetCurrentUserDetails().UserID + "|T", APIType.GARDETRASecure, true);
                }
                else
                {
                    Response = await APIHelper.CallAPIAsync(moduleNames.PassThroughAuthe, methodNames.GetEncryptedCredentials, App.Database.GetCurrentUserDetails().UserID + "|L", APIType.GARDETRASecure, true);
                }

                // The response is a JSON-encoded string; it is accepted only when it decodes to
                // non-blank text and the raw response does not contain "error" in any letter case.
                if (!string.IsNullOrWhiteSpace(((string)JsonConvert.DeserializeObject(Response))) && !Response.ToLower().Contains("error"))
                {
                    cipherText = ((string)JsonConvert.DeserializeObject(Response));

                    if (GetURL)
                    {
                        // With a work order or asset on hand the returned URL becomes the search
                        // base and parameters are added; otherwise the URL is loaded unchanged.
                        if (!string.IsNullOrWhiteSpace(App.Database.GetOrderHeader()?.WorkOrder) || App.Database.GetAssetDetails() != null)
                        {
                            Search_URL = cipherText;
                            MachNo_Tech();
                        }
                        else
                        {
                            TechHubWebView.Source = cipherText;
                        }

                        // The URL is cleared here, so the login branch in Navigated sees an empty
                        // value and fetches login data; in the GetURL false path the value is
                        // kept.
                        cipherText = "";
                    }
                }
                else
                {
                    // The page is popped before the alert, so the alert is shown over the previous
                    // page.
                    await Shell.Current.Navigation.PopAsync();
                    await Shell.Current.DisplayAlert(AppResources.Error, AppResources.AnExternalErrorOccurred, AppResources.Ok);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);

                await Shell.Current.Navigation.PopAsync();
                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.UnknownError, AppResources.Ok);
            }
        }

        async void TechHubWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                // The loading label covers each new load until a recognised page is reached.
                if (ShouldCheckUrl)
                {
                    TechHubWebView.IsVisible = false;
                    LoadingLabel.IsVisible = true;
                }

                // These pages are cancelled outright and the view is shown again, so whatever page
                // was already loaded stays visible.
                if (e.Url.Contains("https://teamsite.example/_layouts/15/IdleWarning.aspx")|| e.Url.Contains("https://webshell.suite.office.com/iframe/TokenFactoryIframe?") || e.Url.Contains("about:blank"))
                {
                    e.Cancel = true;
                    TechHubWebView.IsVisible = true;
                    LoadingLabel.IsVisible = false;
                }

                // A document viewer or the search page is content the user should see, so the
                // overlay is switched off for later navigations until a search page loads again.
                if (e.Url.Contains("https://teamsite.example/teams/TechHub/stores/_layouts") || e.Url.Contains("https://usc-excel.officeapps.live.com/x/_layouts/xlviewerinternal.aspx") || e.Url.Contains("https://usc-word-view.officeapps.live.com/wv/wordviewerframe.aspx") || (Search_URL != null && e.Url.Contains(Search_URL)))
                {
                    // Only viewer URLs are remembered for Back_Tapped; the search page itself is
                    // not.
                    if (Search_URL == null || !e.Url.Contains(Search_URL))
                    {
                        WordOrExcelUrl = e.Url;
                    }

                    ShouldCheckUrl = false;
                    TechHubWebView.IsVisible = true;
                    LoadingLabel.IsVisible = false;
                }

                // Blob links from the document search site are handed to the system browser; the
                // navigation itself is not cancelled.
                if (e.Url.Contains("blob:https://docsearch.example"))
                {
                    string URLToOpen = e.Url;
                    await Browser.OpenAsync(URLToOpen,
                       new BrowserLaunchOptions
                       {
                           LaunchMode = BrowserLaunchMode.SystemPreferred,
                           TitleMode = BrowserTitleMode.Show,

                           PreferredToolbarColor = System.Drawing.Color.Purple,
                           PreferredControlColor = System.Drawing.Color.Orange
                       });
                }
            }
            catch (Exception ex)
            {
                LoadingLabel.IsVisible = false;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
                await Shell.Current.DisplayToastAsync(AppResources.UnknownError, 2000);
            }
        }

        async void TechHubWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {

            try
            {
                // Known content pages, including the search page, end the loading state unless
                // WO_Direct is set, in which case the label stays up.
                if (e.Url == TechHubUrl ||
                    e.Url.Contains("teamsite.example/teams/TechHub/stores") ||
                    e.Url.Contains("https://teamsite.example/teams/TechHub/_layouts/15") ||
                    e.Url.Contains("https://teamsite.example/_layouts/15/IdleWarning.aspx") ||
                    e.Url.Contains("teamsite.example/:x:/r/teams/TechHub/stores/_layouts/15") ||
                    e.Url.Contains("https://usc-excel.officeapps.live.com/x/_layouts/xlviewerinternal.aspx") ||
                    e.Url.Contains("https://teamsite.example/teams/TechHub/SiteAssets/PDFViewer/web/viewer.aspx") ||
                    e.Url.Contains("https://m.youtube.com/watch?")
                    )
                {
                    // Arriving at the search page turns the overlay back on for the next
                    // navigation away from it.
                    if (e.Url.Contains(Search_URL))
                    {
                        ShouldCheckUrl = true;
                    }

                    if (!WO_Direct)
                    {
                        TechHubWebView.IsVisible = true;
                        LoadingLabel.IsVisible = false;
                        
                    }
                }

                // IsUrlOnHost limits credential injection to HTTPS pages on that host or its
                // subdomains.
                if (IsUrlOnHost(e.Url, "login.microsoftonline.com"))
                {
                    if (WO_Direct)
                    {
                        TechHubWebView.IsVisible = false;
                        LoadingLabel.IsVisible = true;
                    }

                    // Credentials are fetched here only when nothing has been stored yet; a value
                    // left by an earlier credential fetch is reused as is.
                    if (cipherText == "")
                    {
                        await GetCredentials(false);
                    }

                    string[] UrlSplit = e.Url.Split('/');

                    if (UrlSplit.Length == 4)
                    {
                        if (UrlSplit[3].Contains("?"))

                        {
                            // For example "login.srf?wa=1" is cut at '?' to "login.srf", which
                            // only needs its submit button pressed after a one-second wait for the
                            // page to settle.
                            if (UrlSplit[3].Substring(0, UrlSplit[3].IndexOf("?")).ToLower() == "login.srf")
                            {
                                await Task.Delay(1000);

                                await TechHubWebView.EvaluateJavaScriptAsync("document.getElementById(\"idSIButton9\").focus(); document.getElementById(\"idSIButton9\").click();");
                            }
                        }
                    }
                    else
                    {
                        await Task.Delay(1000);

                        // On iOS the value is set directly; elsewhere a bubbling input event is
                        // dispatched after setting it so the page's own script registers the
                        // change. SerializeObject turns the value into a quoted, escaped
                        // JavaScript string literal.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            await TechHubWebView.EvaluateJavaScriptAsync("document.getElementById(\"i0116\").value = " + JsonConvert.SerializeObject(wrapper.DecryptData(cipherText).Split('|')[0]) + "; document.getElementById(\"idSIButton9\").focus(); document.getElementById(\"idSIButton9\").click();");
                        }
                        else
                        {
                            await TechHubWebView.EvaluateJavaScriptAsync("var event=new Event('input',{bubbles:true}); document.getElementById(\"i0116\").value = " + JsonConvert.SerializeObject(wrapper.DecryptData(cipherText).Split('|')[0]) + "; document.getElementById(\"i0116\").dispatchEvent(event); document.getElementById(\"idSIButton9\").click();");
                        }
                    }
                }

                // The federation page takes the second pipe-separated part into its password
                // field. cipherText is not refreshed here, so it depends on the value fetched in
                // the login step above.
                if (IsUrlOnHost(e.Url, "adfs.example"))
                {
                    if (WO_Direct)
                    {
                        TechHubWebView.IsVisible = false;
                        LoadingLabel.IsVisible = true;
                    }

                    await TechHubWebView.EvaluateJavaScriptAsync("document.getElementById(\"passwordInput\").value = " + JsonConvert.SerializeObject(wrapper.DecryptData(cipherText).Split('|')[1]) + "; document.getElementById(\"submitButton\").focus(); document.getElementById(\"submitButton\").click();");

                }

                // Reaching the site's home page after sign-in triggers the search navigation built
                // by MachNo_Tech.
                if (e.Url.Contains("teamsite.example/SitePages/Home.aspx"))
                {
                    if (WO_Direct)
                    {
                        TechHubWebView.IsVisible = false;
                        LoadingLabel.IsVisible = true;
                    }

                    MachNo_Tech();
                }

                if (e.Url.Contains("https://docsearch.example/"))
                {
                    TechHubWebView.IsVisible = true;
                    LoadingLabel.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                LoadingLabel.IsVisible = false;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
                await Shell.Current.DisplayToastAsync(AppResources.UnknownError, 2000);
            }
        }

        private static bool IsUrlOnHost(string url, string host)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                && uri.Scheme == Uri.UriSchemeHttps
                && (uri.Host.Equals(host, StringComparison.OrdinalIgnoreCase)
                    || uri.Host.EndsWith("." + host, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Builds the search URL from local data, with the asset taking priority over the work
        /// order; with neither, it loads the fixed TechHubUrl. Being async void, callers do not
        /// wait for it, and its errors are caught and reported here.
        /// </summary>
        public async void MachNo_Tech()
        {
            try
            {
                OrderDetailsTable OrderHeader = App.Database.GetOrderHeader();
                AssetDetailsTable AssetDetails = App.Database.GetAssetDetails();

                // Parameters go onto a copy, so Search_URL stays a clean base for later calls. For
                // example, a base ending in "?" with asset ID "A1" and make "X" gives
                // "...search.aspx?&keyword=A1&eqmfg=X".
                string Searchcopy_URL = Search_URL;

                if (AssetDetails != null)
                {
                    if (!string.IsNullOrWhiteSpace(AssetDetails.AssetID))
                    {
                        Searchcopy_URL = Searchcopy_URL + "&" + Keyword_QP + AssetDetails.AssetID;
                    }

                    if (Category != null && !string.IsNullOrWhiteSpace(Category.Value))
                    {
                        Searchcopy_URL = Searchcopy_URL + "&" + EqCat_QP + Category.Value;
                    }

                    UserDictionaryTable TypeDict = App.Database.GetUserDictionary("Trade");

                    // Unlike the other parameters, type is added whenever the entry exists, even
                    // if its value is blank.
                    if (TypeDict != null)
                    {
                        Searchcopy_URL = Searchcopy_URL + "&" + Type_QP + TypeDict.Value;
                    }

                    if (!string.IsNullOrWhiteSpace(AssetDetails.Make))
                    {
                        Searchcopy_URL = Searchcopy_URL + "&" + Make_QP + AssetDetails.Make;
                    }

                    if (!string.IsNullOrWhiteSpace(AssetDetails.Model))
                    {
                        Searchcopy_URL = Searchcopy_URL + "&" + Model_QP + AssetDetails.Model;
                    }

                    TechHubWebView.Source = Searchcopy_URL;
                    return;
                }

                if (!string.IsNullOrWhiteSpace(OrderHeader?.WorkOrder))
                {
                    // The API returns a JSON string holding a serialised DataSet, so it is decoded
                    // twice; manufacturer and model come from the first row of
                    // "SupplierOrderEntrytable".
                    DataSet DataSet = JsonConvert.DeserializeObject<DataSet>(((string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.SupplierOrderEntry_PageLoad, new { Mach = OrderHeader?.MachineNo, Ship= OrderHeader?.ShipTo }, APIType.GARDETRAMobile, true))));


                    // MachineNo is only null-checked here, so an empty machine number still adds
                    // an empty keyword parameter.
                    if (OrderHeader?.MachineNo != null)
                    {
                        Searchcopy_URL = Searchcopy_URL + "&" + Keyword_QP + OrderHeader?.MachineNo;
                    }

                    if (Category != null && !string.IsNullOrWhiteSpace(Category.Value))
                    {
                        Searchcopy_URL = Searchcopy_URL + "&" + EqCat_QP + Category.Value;
                    }

                    if (DataSet.Tables["SupplierOrderEntrytable"].Rows.Count > 0)
                    {
                        UserDictionaryTable TypeDict = App.Database.GetUserDictionary("Trade");

                        string AssetMfg = DataSet.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG");
                        string AssetModel = DataSet.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG_ITM");
                        if (TypeDict != null)
                        {
                            Searchcopy_URL = Searchcopy_URL + "&" + Type_QP + TypeDict.Value;
                        }

                        if (!string.IsNullOrWhiteSpace(AssetMfg))
                        {
                            Searchcopy_URL = Searchcopy_URL + "&" + Make_QP + AssetMfg;
                        }

                        if (!string.IsNullOrWhiteSpace(AssetModel))
                        {
                            Searchcopy_URL = Searchcopy_URL + "&" + Model_QP + AssetModel;
                        }
                    }

                    TechHubWebView.Source = Searchcopy_URL;
                    return;
                }

                TechHubWebView.Source = TechHubUrl;
           }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnerroroccurredwhilecheckingWOdata);
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
    }
        void Back_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Does nothing when the web view has no history to go back to.
                if (TechHubWebView.CanGoBack)
                {
                    // Leaving an Office viewer clears the remembered URL and restores the overlay
                    // so the page loaded on the way back is covered until it is recognised.
                    if (WordOrExcelUrl.Contains("https://usc-excel.officeapps.live.com/x/_layouts/xlviewerinternal.aspx") ||
                        WordOrExcelUrl.Contains("https://usc-word-view.officeapps.live.com/wv/wordviewerframe.aspx")

                        )
                    {
                        WordOrExcelUrl = "";
                        ShouldCheckUrl = true;
                    }

                    TechHubWebView.GoBack();
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Anerroroccurredandthepreviouspagecouldnotbeloaded);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Does nothing when the web view has no forward history.
        /// </summary>
        void Forward_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (TechHubWebView.CanGoForward)
                {
                    TechHubWebView.GoForward();
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Anerroroccurredandthenextpagecouldnotbeloaded);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
