/*
 * Builds the item template for the image carousel. Each item is a grid holding two copies of the
 * same picture, bound to the item itself. One copy sits in a CustomZoomSView and is shown on every
 * platform but Android. The other sits in a PinchToZoomContainer and is shown on every platform
 * but iOS. A tap on either copy runs the carousel's ImageCarouselCommand.
 */
using NortaTro.ViewModels;

using System.Security;
using System.Security.Cryptography;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using Newtonsoft.Json;
using Plugin.Media;
using NortaTro.Controls;
using Xamarin.Forms.Internals;
using Acr.UserDialogs;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace NortaTro.Views
{
    public partial class CatalogItemDetailsScreen : ContentPage
    {
        // Item template of the image carousel: a zoomable picture per image path.
        private DataTemplate CreateImageCarouselItemTemplate()
        {
            // The factory runs once for each realized item, so every item gets its own controls
            // and name scope.
            return new DataTemplate(() =>
            {
                var itemGrid = new Grid();
                var nameScope = new NameScope();
                // The scope is per grid, so both names are registered once in each item and a
                // lookup by name stays inside that item.
                NameScope.SetNameScope(itemGrid, nameScope);

                var gridTap = new TapGestureRecognizer();
                // The source is carouselView, not the item, so the path reaches the page-level
                // command; the tap passes no parameter.
                gridTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ImageCarouselCommand", source: carouselView));
                itemGrid.GestureRecognizers.Add(gridTap);

                var itemImage = new Image
                {
                    StyleId = "ItemImage",
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 150d
                };
                ((INameScope)nameScope).RegisterName("ItemImage", itemImage);
                // Binding "." makes each carousel element the image source, so elements must
                // convert to an ImageSource, such as a path string.
                itemImage.SetBinding(Image.SourceProperty, new Binding("."));
                itemImage.SizeChanged += ItemImage_SizeChanged;

                var zoomView = new CustomZoomSView
                {
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                    Padding = new Thickness(8d),
                    IsVisible = Device.RuntimePlatform != Device.Android,
                    Content = itemImage
                };
                itemGrid.Children.Add(zoomView);

                var androidItemImage = new Image
                {
                    StyleId = "AndroidItemImage",
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 150d
                };
                ((INameScope)nameScope).RegisterName("AndroidItemImage", androidItemImage);
                androidItemImage.SetBinding(Image.SourceProperty, new Binding("."));
                androidItemImage.SizeChanged += ItemImage_SizeChanged;

                // On Android only this container shows and on iOS only the zoom view; any other
                // platform shows both, stacked in the grid.
                var pinchContainer = new PinchToZoomContainer
                {
                    IsVisible = Device.RuntimePlatform != Device.iOS,
                    Content = androidItemImage
                };

                // This container has its own recognizer, so a tap on this branch fires the same
                // command.
                var pinchTap = new TapGestureRecognizer();
                pinchTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ImageCarouselCommand", source: carouselView));
                pinchContainer.GestureRecognizers.Add(pinchTap);

                itemGrid.Children.Add(pinchContainer);

                return itemGrid;
            });
        }
    }
}
