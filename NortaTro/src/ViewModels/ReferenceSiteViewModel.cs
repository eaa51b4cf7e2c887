/*
 * Loads the business unit's external reference sites into SiteDetailsList and opens a tapped site
 * after a warning alert. The constructor only prepares an empty list and the command, so PageLoad
 * has to be awaited by the page before any sites appear. Both the success and failure paths end
 * with the progress bar hidden and refernceSiteNoRecVisible set to true.
 */
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    public class ReferenceSiteViewModel : HomePageModel
    {
        ProgressBarView progressBar = new ProgressBarView();
        public ReferenceSiteViewModel()
        {
            try
            {
                refernceSiteNoRecVisible = false;
                SiteDetailsList = new ObservableCollection<Sites>();
                GoToLinkCmd = new Command<Sites>(GoToLinkTapped);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        public async System.Threading.Tasks.Task PageLoad()
        {
            try
            {
                // The list is replaced rather than cleared, so each load starts empty and repeated
                // loads do not duplicate sites.
                refernceSiteNoRecVisible = false;
                SiteDetailsList = new ObservableCollection<Sites>();
                await progressBar.ShowProgressBar();
                var APIresponse = await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.GetReferenceSiteList, App.Database.GetCurrentUserDetails().BusinessUnit, Enums.APIType.GARDETRAMobile);

                // The helper reports these failures as fixed strings instead of throwing, and any
                // of them skips parsing and leaves the list empty.
                if (APIresponse != "Server Error" && APIresponse != "Internet Error" && APIresponse != "Error")
                {
                    if (APIresponse.Contains("error_description"))
                    {
                        await progressBar.HideProgressBar();
                        var err = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(APIresponse);
                        await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(err["error_description"]), AppResources.Ok);
                    }

                    // The error-description check and this check are separate, so after that alert
                    // the else branch still runs unless the reply mentions an expired token. An
                    // expired token wipes stored user records and returns to the login route.
                    if (APIresponse.Contains("Token Expired"))
                    {
                        await progressBar.HideProgressBar();
                        App.Database.WipeUserRecords(true, true, false, true);
                        await Shell.Current.GoToAsync("//LoginScreen");
                    }
                    else
                    {
                        HomePageAPIResponseBO homePageModel = new HomePageAPIResponseBO();
                        // The reply is a JSON string holding the JSON site list, so it is decoded
                        // twice, and each entry's description and URL become one Sites item.
                        var obj = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(APIresponse);
                        homePageModel.ExternalSiteList = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.IList<ExternalSiteList>>(obj);
                        foreach (Models.ExternalSiteList item in homePageModel.ExternalSiteList)
                        {
                            SiteDetailsList.Add(new Models.Sites
                            {
                                Site = item.SITE_DESC,
                                SiteUrl = item.SITE_URL
                            }
                            );
                        }
                    }
                }
                await progressBar.HideProgressBar();
                // Set to true after every load, whether or not any sites were found.
                refernceSiteNoRecVisible = true;
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                refernceSiteNoRecVisible = true;
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
       
        public async void GoToLinkTapped(Sites site)
        {
            try
            {
                // The warning is shown before every link. One site, matched by its exact
                // description, opens in an in-app web view page, and all others open in the system
                // browser.
                await Shell.Current.DisplayAlert(AppResources.Warning, AppResources.LinkRefInfo, AppResources.Ok);
                if (site.Site == "Hyster Yale")
                {
                    await Shell.Current.Navigation.PushAsync(new HYWebview());
                    return;
                }

                await Browser.OpenAsync(site.SiteUrl);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }

        }
    }
}
