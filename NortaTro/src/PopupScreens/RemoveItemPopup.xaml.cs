/*
 * A popup page that takes one of four view model types, sets it as its binding context and loads
 * its XAML, so the markup's bindings resolve against that object. Each constructor catches any
 * setup failure, logs it, pops the current popup and shows a short localized error alert.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using NortaTro.ViewModels;
using NortaTro.Common;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoveItemPopup
    {
        // ShopingCart
        public RemoveItemPopup(ShoppingCartViewModel obj)
        {
            try
            {
                // The view model is assigned before InitializeComponent, so the controls built
                // from the XAML inherit it as their binding context.
                BindingContext = obj;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes to the log.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // PopAsync is not awaited, so the alert below is shown without waiting for the pop
                // to finish.
                PopupNavigation.Instance.PopAsync();
                //toast
                DependencyService.Get<IMessage>().ShortAlert(NortaTro.Resources.AppResources.AnInternalError);
            }

        }
        // SourceNonCatEntryViewModel
        public RemoveItemPopup(SourceNonCatEntryViewModel obj)
        {
            // Same setup and failure handling as the first constructor; only the view model type
            // differs.
            try
            {
                BindingContext = obj;
                InitializeComponent();

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                PopupNavigation.Instance.PopAsync();
                //toast
                DependencyService.Get<IMessage>().ShortAlert(NortaTro.Resources.AppResources.AnInternalError);
            }


        }
        //Fav item

        public RemoveItemPopup(FavItemViewModel obj)
        {
            // Same pattern again, for this view model type.
            try
            {
                BindingContext = obj;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                PopupNavigation.Instance.PopAsync();
                //toast
                DependencyService.Get<IMessage>().ShortAlert(NortaTro.Resources.AppResources.AnInternalError);
            }
        }

        //Fav Order

        public RemoveItemPopup(FavouriteOrderVM obj)
        {
            // Same pattern again, for this view model type.
            try
            {
                BindingContext = obj;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                PopupNavigation.Instance.PopAsync();
                //toast
                DependencyService.Get<IMessage>().ShortAlert(NortaTro.Resources.AppResources.AnInternalError);
            }
        }
    }
}
