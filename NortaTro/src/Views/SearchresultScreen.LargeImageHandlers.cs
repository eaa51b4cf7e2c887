/*
 * Opens and closes an enlarged image overlay on the search result page, and handles a button that
 * removes a favourite. Tapping the source image chooses the selected item's favicon or image URL
 * from shared Constants flags, then shows PopLargeImg with a two-stage scale animation while the
 * page is marked busy. Tapping the overlay shrinks it, hides it and clears the busy flag.
 */
using System;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.CommonClasses;
using NortaTro.Services;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchresultScreen : ContentPage
    {
        

        private async void Image_SourceImageTapped(object sender, EventArgs e)
        {

            // The favicon is used in info mode when the current item's favicon is visible;
            // otherwise list mode with a selected category also uses the favicon.
            if (Constants.IsInfo && Constants.SelectedActual.FavIconVisible && Constants.IsCurrentActual)
            {
                this.IsBusy = true;
                PopLargeImg.Source = Constants.SelectedActual.Favicon;
                // The scale is reset to 1 before the overlay becomes visible, so each open starts
                // from normal size and then grows to 12 times over 750 ms.
                await PopLargeImg.ScaleTo(1, 250);
                PopLargeImg.IsVisible = true;
                await PopLargeImg.ScaleTo(12, 750);
                this.IsBusy = false;
            }
            else
            {

                if (Constants.ShowList == true && Constants.CatItemSelected && Constants.IsCurrentActual)
                {
                    this.IsBusy = true;
                    PopLargeImg.Source = Constants.SelectedActual.Favicon;
                    await PopLargeImg.ScaleTo(1, 250);
                    PopLargeImg.IsVisible = true;
                    await PopLargeImg.ScaleTo(12, 750);
                    this.IsBusy = false;
                }
                else
                {
                    // With no image URL nothing opens, and IsBusy is left unchanged.
                    if (Constants.SelectedActual.ImgUrl == null)
                    {
                        return;
                    }

                    this.IsBusy = true;
                    PopLargeImg.Source = Constants.SelectedActual.ImgUrl;
                    await PopLargeImg.ScaleTo(1, 250);
                    PopLargeImg.IsVisible = true;
                    await PopLargeImg.ScaleTo(12, 750);
                    this.IsBusy = false;
                }

            }
        }

        private void RemoveFavButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception from RemoveFavouriteClicked is caught and ignored, so this handler
                // never rethrows.
                RemoveFavouriteClicked();

            }
            catch (Exception ex)
            {

            }
        }


        private async void PopLargeImg_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            // The overlay shrinks back to scale 1 over 250 ms before it is hidden.
            await PopLargeImg.ScaleTo(1, 250);
            PopLargeImg.IsVisible = false;
            this.IsBusy = false;
        }
    }
}
