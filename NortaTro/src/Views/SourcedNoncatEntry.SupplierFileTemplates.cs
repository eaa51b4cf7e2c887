/*
 * Builds, in code, the item templates for the page's supplier list and attached-file list. A
 * supplier row shows the item as text, and a tap runs a command taken from the supplier list
 * view's binding context, passing the tapped item. A file row is a rounded pill holding the file
 * name and a delete icon whose tap runs the row object's own delete command. FindStyle looks up a
 * named style in the page's resources first, then the application's.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SourcedNoncatEntry : ContentPage
    {
        private DataTemplate CreateSupplierItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var supplierLabel = new Label();
                // The item is bound whole, so its own string form becomes the label text.
                supplierLabel.SetBinding(Label.TextProperty, ".");
                supplierLabel.Style = FindStyle("NormalText");
                supplierLabel.VerticalOptions = LayoutOptions.Center;

                var supplierTap = new TapGestureRecognizer();
                // The row's binding context is the item, so the command path is resolved against
                // supplierListView's BindingContext instead of the item.
                supplierTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DDSuppListSelectedCmd", source: supplierListView));
                supplierTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                supplierLabel.GestureRecognizers.Add(supplierTap);

                // Wrapped in a ViewCell because this template produces cells, unlike the file
                // template below, which returns a view.
                return new ViewCell { View = supplierLabel };
            });
        }

        private DataTemplate CreateFileNameItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var fileFrame = new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(12, 0),
                    CornerRadius = 20,
                    BackgroundColor = Color.FromHex("#F2F2F2")
                };

                var fileLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };

                var fileNameLabel = new Label();
                fileNameLabel.SetBinding(Label.TextProperty, nameof(FileNameListBO.FileName));
                fileNameLabel.FontSize = 14;
                fileNameLabel.TextColor = Color.FromHex("#6F6F6F");
                fileNameLabel.FontFamily = "RobotoRegular";
                fileNameLabel.VerticalOptions = LayoutOptions.Center;
                fileLayout.Children.Add(fileNameLabel);

                // The "plus" image is rotated 45 degrees so it reads as a cross for delete.
                var deleteImage = new Image
                {
                    Source = "plus",
                    Rotation = 45,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 45,
                    WidthRequest = 30
                };

                var deleteTap = new TapGestureRecognizer();
                // Resolved against the FileNameListBO row itself, which supplies its own delete
                // command and passes itself as the parameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FileNameListBO.DelFileCmd));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteImage.GestureRecognizers.Add(deleteTap);
                fileLayout.Children.Add(deleteImage);

                fileFrame.Content = fileLayout;
                return fileFrame;
            });
        }

        /// <summary>
        /// Returns null when the key is absent from both dictionaries or its value is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
