/*
 * Builds, in code, the item templates for two lists on this page: removable file-name chips and
 * plain ship-to rows. The file template puts a label and a rotated "plus" image inside a rounded
 * frame, and tapping the image runs the item's own delete command. The ship-to template shows each
 * item as text in a ViewCell, with a style that is looked up in the page's resources before the
 * application's.
 */
namespace NortaTro.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using NortaTro.Models;

    public partial class SourceNonCatEntryScreen : ContentPage
    {
        private DataTemplate CreateFileNameTemplate()
        {
            // The factory lambda runs once per item the list shows, so each row gets its own
            // label, gesture and image.
            return new DataTemplate(() =>
            {
                var fileNameLabel = new Label
                {
                    FontSize = 14d,
                    TextColor = Color.FromHex("#6F6F6F"),
                    FontFamily = "RobotoRegular",
                    VerticalOptions = LayoutOptions.Center
                };
                fileNameLabel.SetBinding(Label.TextProperty, nameof(FileNameListBO.FileName));

                var deleteTap = new TapGestureRecognizer();
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FileNameListBO.DelFileCmd));
                // "." binds to the whole binding context, so the command receives the
                // FileNameListBO of the tapped row.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                // Rotating the "plus" image by 45 degrees makes it look like a cross.
                var deleteImage = new Image
                {
                    Source = "plus",
                    Rotation = 45d,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 45d,
                    WidthRequest = 30d
                };
                deleteImage.GestureRecognizers.Add(deleteTap);

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };
                content.Children.Add(fileNameLabel);
                content.Children.Add(deleteImage);

                return new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(12d, 0d),
                    CornerRadius = 20f,
                    BackgroundColor = Color.FromHex("#F2F2F2"),
                    Content = content
                };
            });
        }

        private DataTemplate CreateShipToTemplate()
        {
            return new DataTemplate(() =>
            {
                var shipToLabel = new Label
                {
                    Style = FindStyle("NormalText"),
                    VerticalOptions = LayoutOptions.Center
                };
                // "." binds to the item itself, so the label shows the item's ToString text.
                shipToLabel.SetBinding(Label.TextProperty, ".");

                // The result is a cell, unlike the Frame from the file template, so this template
                // fits cell-based lists.
                return new ViewCell { View = shipToLabel };
            });
        }

        /// <summary>
        /// A key found in page resources ends the search, even if its value is not a Style, in
        /// which case the result is null. If neither dictionary has the key, the result is also
        /// null and the label keeps its default look.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
