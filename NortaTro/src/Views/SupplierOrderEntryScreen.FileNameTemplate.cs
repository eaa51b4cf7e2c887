/*
 * Builds the per-item template for a list of file names: each item is a rounded pill with the file
 * name beside a tappable image that runs that item's delete command.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SupplierOrderEntryScreen : ContentPage
    {
        /// <summary>
        /// Expression-bodied, so each read of this property creates a new DataTemplate, whose
        /// factory builds fresh controls for every item.
        /// </summary>
        private DataTemplate FileNameItemTemplate => new DataTemplate(() =>
        {
            var fileNameLabel = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#6F6F6F"),
                FontFamily = "RobotoRegular",
                VerticalOptions = LayoutOptions.Center
            };
            fileNameLabel.SetBinding(Label.TextProperty, nameof(FileNameListBO.FileName));

            var deleteTap = new TapGestureRecognizer();
            // The command is looked up on each FileNameListBO item, not on the page's view model.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FileNameListBO.DelFileCmd));
            // The "." path binds to the item itself, so the command receives the whole item.
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var deleteImage = new Image
            {
                Source = "plus",
                Rotation = 45,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HeightRequest = 45,
                WidthRequest = 30
            };
            deleteImage.GestureRecognizers.Add(deleteTap);

            var content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children = { fileNameLabel, deleteImage }
            };

            // Only horizontal padding is set, so the image's 45-unit height request sets the
            // pill's height.
            return new Frame
            {
                HasShadow = false,
                Padding = new Thickness(12, 0),
                CornerRadius = 20,
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Content = content
            };
        });
    }
}
