/*
 * Adds or removes a page from the user's favourites after a yes/no prompt, keeping the backend and
 * the local favourites table in step. HandleFavPageChange picks the direction from the current
 * flag. The private add and delete helpers each show the progress bar, call the menu API, change
 * the local table only after the server reports success, and show a short toast. After a
 * successful change the returned flag is read back from the local database. A declined prompt or a
 * failed call returns the flag unchanged.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API.constants;
using Xamarin.Forms;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;

namespace NortaTro.Common
{
    public class FavoritesHelper
    {
        /// <summary>
        /// One progress bar is shared by both helpers; every path that returns from them hides it
        /// first.
        /// </summary>
        ProgressBarView progressbar = new ProgressBarView();

        #region TOGGLE FAV PAGES
        /// <summary>
        /// Handles Favourite page Add n remove
        /// </summary>
        /// <param name="IsFavPage"></param>
        /// <param name="displaypagename"></param>
        /// <param name="pagetitle"></param>
        /// <param name="screenname"></param>
        /// <param name="pageurl"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public async Task<bool> HandleFavPageChange(bool IsFavPage, string displaypagename, string pagetitle, string screenname, string pageurl, UserProfileTable user)
        {
            // True means the page is a favourite now, so the user is offered removal; false offers
            // adding.
            if (IsFavPage)
            {
                // Declining the prompt skips to the final return with the flag unchanged.
                if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.RemovePage + "?", AppResources.Yes, AppResources.No))
                {
                    if (await DelFavPage(displaypagename, screenname))
                    {
                        // The flag is read back by screen name, the same key the local removal
                        // uses, rather than simply being set to false.
                        IsFavPage = App.Database.IsFavPage(screenname);
                        return IsFavPage;
                    }
                    else
                    {
                        return IsFavPage;
                    }
                }
            }
            else
            {
                if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.Addpage + "?", AppResources.Yes, AppResources.No))
                {
                    if (await AddFavPage(displaypagename, pagetitle, screenname, pageurl, user))
                    {
                        IsFavPage = App.Database.IsFavPage(screenname);
                        return IsFavPage;
                    }
                    else
                    {
                        return IsFavPage;
                    }
                }
            }
            return IsFavPage;
        }
        #endregion

        #region DELETE FAV PAGES
        /// <summary>
        /// Deletes fav page
        /// </summary>
        /// <param name="displaypagename"></param>
        /// <param name="screenname"></param>
        /// <returns></returns>
        private async Task<bool> DelFavPage(string displaypagename, string screenname)
        {
            await progressbar.ShowProgressBar();
            // The backend needs the PAGE_ID, found by display name among the local favourites, else
            // by the screen name that the local removal below matches on.
            var favpage = App.Database.GetFavPage(displaypagename, screenname);
            // With no local record there is no PAGE_ID to send, so the method stops before any API
            // call.
            if (favpage == null)
            {
                await progressbar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                return false;
            }
            var deletefav = await APIHelper.CallAPIAsync(moduleNames.Menu, methodNames.Menu_DeleteFavPage, new { PAGE_ID = (favpage.PAGE_ID) }, APIType.GARDETRASecure, true);
            // Success means the response text contains "true" in any letter case anywhere; the
            // body is not parsed.
            if (deletefav.ToLower().Contains("true"))
            {
                // The local row is removed only after the server confirms, so a failed call leaves
                // both sides unchanged.
                App.Database.RemoveFavPage(screenname);
                await progressbar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.PageRemoved);
                return true;
            }
            else
            {
                await progressbar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                return false;
            }
        }
        #endregion

        #region ADD FAV PAGES
        /// <summary>
        /// Used to add fav pages
        /// </summary>
        /// <param name="displaypagename"></param>
        /// <param name="pagetitle"></param>
        /// <param name="screenname"></param>
        /// <param name="pageurl"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        private async Task<bool> AddFavPage(string displaypagename, string pagetitle, string screenname, string pageurl, UserProfileTable user)
        {
            await progressbar.ShowProgressBar();
            //Favourite page insert api call
            var getaddResponse = await APIHelper.CallAPIAsync(moduleNames.Menu, methodNames.Menu_InsertFavPage, new { PageURL = pageurl, UserID = user.UserID, PageName = pagetitle, BU = user.BusinessUnit, DisPlayPageName = displaypagename }, APIType.GARDETRASecure, true);
            // The server receives the page URL, page title, display name and the user's ID and
            // business unit; the screen name stays on the device.
            if (getaddResponse.ToLower().Contains("true"))
            {
                // The body is a JSON string that itself holds JSON. The first pass unwraps the
                // string, and the second turns it into a DataTable whose first row carries the new
                // PAGE_ID.
                DataTable getDT = JsonConvert.DeserializeObject<DataTable>((string)JsonConvert.DeserializeObject(getaddResponse));
                FavoritePagesTable obj = new FavoritePagesTable()
                {
                    PageName = screenname,
                    DisplayPageName = displaypagename,
                    PAGE_ID = getDT.Rows[0]["PAGE_ID"].ToString()
                };
                // The local row stores the screen name as PageName; IsFavPage and RemoveFavPage
                // are called with that same value.
                App.Database.AddFavPage(obj);
                await progressbar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.PageAdded);
                return true;

            }
            else
            {
                await progressbar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                return false;
            }
        }
        #endregion
    }
}
