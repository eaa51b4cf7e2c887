/*
 * Gives the cart list an item template in which each row is a ViewCell holding one vertically
 * centered label styled by the app-wide NormalText resource.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using NortaTro.BOs;
using NortaTro.ViewModels;
using System.Net.Http;
using Xamarin.Forms;

namespace NortaTro.Views
{
    public partial class ShoppingCartScreen : ContentPage
    {
        void ConfigureEventTriggerItemTemplateDepricated()
        {
            event_CartListViewItemsSource.ItemTemplate = new DataTemplate(() =>
            {
                Label lblDescription = new Label() { };
                // The "." path binds to the row's whole item rather than one of its properties, so
                // the label shows the item itself as text.
                lblDescription.SetBinding(Label.TextProperty, ".");
                lblDescription.Style = (Style)Application.Current.Resources["NormalText"]; 
                lblDescription.VerticalOptions = LayoutOptions.Center;
                return new ViewCell
                {
                    View = lblDescription
                };
            });
        }
    }
}
