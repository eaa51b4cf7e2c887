/*
 * Minor event handlers for the shopping cart page react to the line-pickup checkbox, list
 * scrolling and ship-to focus loss, and the first two log any exception instead of throwing.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using NortaTro.Common;
using NortaTro.ViewModels;
using NortaTro.BOs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using NortaTro.Enums;
using NortaTro.Models;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json.Linq;
using Plugin.BreachDetector;
using Acr.UserDialogs;
using NortaTro.Views;

namespace NortaTro.Views
{
    public partial class ShoppingCartScreen : ContentPage
    {
        private void LinePickup_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if ((sender as CheckBox).IsChecked)
                {
                    // Checking marks only crib line items for pickup, since each item takes its
                    // IsCrib value; unchecking leaves the flags unchanged.
                    shoppingCartViewModel.CurrentOrderDetails.LineItemBOs.ToList().ForEach(x => x.LnPickupchecked = x.IsCrib);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        private void lstlistview_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Scrolling the list takes focus away from the work order entry.
                if (WO_Entry.IsFocused)
                {
                    WO_Entry.Unfocus();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) { }
        private async void Shipto_Unfocused(object sender, FocusEventArgs e)
        {
            // The HAL store check runs only while the HAL checkbox is checked.
            if (HALcheckbox.IsChecked)
                await CheckHALStores();
        }
    }
}
