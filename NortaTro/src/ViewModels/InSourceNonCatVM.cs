/*
 * Sets up a screen's loading state around a work-order popup. The constructor shows the skeleton
 * in a loading layout, then opens WO_Popup with this view model so the popup can fill WO. When the
 * popup closes, the layout turns to success and the main stack appears. The skeleton stays visible
 * until CheckWorkOrderNumber runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;
using NortaTro.PopupScreens;
using NortaTro.Views;
using NortaTro.Models;
using NortaTro.Resources;

namespace NortaTro.ViewModels
{
    public class InSourceNonCatVM : InsourceNonCatModel
    {
        /// <summary>
        /// The work order the user enters in WO_Popup.
        /// </summary>
        public string WO { get; set; }

        public InSourceNonCatVM()
        {
            //Stack ani
            this.layout = Xamarin.CommunityToolkit.UI.Views.LayoutState.Loading;
            this.MainStackVisibility = false;
            this.SkeletonVisibility = true;
            // AskForWorkOrder is async void and is not awaited, so the constructor returns while
            // the popup is still open.
            AskForWorkOrder();


        }

        public async void AskForWorkOrder()
        {
            try
            {
                await Shell.Current.Navigation.ShowPopupAsync(new WO_Popup(this));

                //Stack ani
                this.layout = Xamarin.CommunityToolkit.UI.Views.LayoutState.Success;
                // SkeletonVisibility is left true here; CheckWorkOrderNumber is the only place
                // that clears it.
                this.MainStackVisibility = true;
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        public async void CheckWorkOrderNumber()
        {
            try
            {
                //Stack ani
                this.MainStackVisibility = true;
                this.SkeletonVisibility = false;
            }
            catch (Exception e)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccurred);
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
    }
}
