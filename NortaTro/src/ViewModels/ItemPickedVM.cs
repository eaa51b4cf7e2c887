/*
 * Backs a popup that confirms picked items: its command sends the PickToDeliverReq given at
 * construction to the OrderStatus module's MakePickupToDelivered method and shows the loader while
 * waiting. An accepted reply is passed to ConfirmItemPicked subscribers and followed by a success
 * toast. Any other reply shows an external-error toast. The popup passed in is dismissed at the
 * end in every case: after success, failure, an exception, or a skipped call.
 */
using System;
using System.Windows.Input;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API.constants;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Enums;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    public class ItemPickedVM : BaseViewModel
    {
        private bool _IsLoading, _IsLoaderVisible;

        /// <summary>
        /// Raised only after an accepted server reply, carrying that reply string unchanged.
        /// </summary>
        public System.EventHandler<string> ConfirmItemPicked;
        public ICommand ItemsPickedCmd { get; set; }
        private ItemsPickedPopup ItemsPickedPopup { get; set; }
        private ProgressBarView progressBar = new ProgressBarView();
        PickToDeliverReq pickToDelivers = new PickToDeliverReq();

        public bool IsLoading
        {
            get { return _IsLoading; }
            set { SetProperty(ref _IsLoading, value); }
        }

        public bool IsLoaderVisible
        {
            get { return _IsLoaderVisible; }
            set { SetProperty(ref _IsLoaderVisible, value); }
        }

        /// <summary>
        /// Exceptions during setup are logged and reported with a toast instead of being thrown to
        /// the caller.
        /// </summary>
        public ItemPickedVM(PickToDeliverReq pickToDeliverReqs, ItemsPickedPopup itemsPickedPopup)
        {
            try
            {
                ItemsPickedCmd = new Command(ConfirmedItemPicked);
                pickToDelivers = pickToDeliverReqs;
                ItemsPickedPopup = itemsPickedPopup;

                IsLoading = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
        }

        public async void ConfirmedItemPicked(object obj)
        {
            try
            {
                // With no lines to report, no request is sent and control falls through to dismiss
                // the popup.
                if (pickToDelivers.LineList.Count > 0)
                {
                    IsLoaderVisible = true;
                    IsLoading = true;
                    var apiResult = await APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.MakePickupToDelivered, pickToDelivers, NortaTro.Enums.APIType.GARDETRASecure, true);

                    if(!string.IsNullOrWhiteSpace(apiResult))
                    {
                        // The reply is a JSON-encoded string, so it is decoded once to get the
                        // plain text; a reply that is not a JSON string makes the cast throw and
                        // lands in the catch block.
                        var result = (string)JsonConvert.DeserializeObject(apiResult);
                        // A reply is accepted only when it is not "false" in any letter case and
                        // contains a caret, so "false" and "ok" are both rejected while "12^ok"
                        // passes.
                        if (result.ToLower() != "false" && result.ToLower().Contains("^"))
                        {
                            ConfirmItemPicked.Invoke(this, result);
                            DependencyService.Get<IMessage>().LongAlert("Status updated successfully");
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerrorhasoccurred);
                        }
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerrorhasoccurred);
                    }
                   
                    // The loader flags are reset here on the normal path; the catch block resets
                    // them when an exception skips these lines.
                    IsLoading = false;
                    IsLoaderVisible = false;
                }
                ItemsPickedPopup.Dismiss("");
            }
            catch (Exception ex)
            {
                IsLoading = false;
                IsLoaderVisible = false;
                // Besides resetting the flags, this hides the progress bar; this is the only place
                // the class uses it.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ItemsPickedPopup.Dismiss("");
            }
        }

    }

}
