/*
 * Builds in code the per-item template for AlsoFitsList: a tappable, bordered header showing the
 * part number and an arrow, with a three-row details grid underneath. Both parts react to the
 * item's IsExpaned value through triggers and a visibility binding. Tapping the header sends the
 * item to the AlsoFitItemCmd command on AlsoFitsList's binding context. Styles and colours are
 * looked up first in the page's resources and then in the application's.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;

namespace NortaTro.Views
{
    public partial class CatalogItemDetailsScreen : ContentPage
    {
        private DataTemplate CreateAlsoFitItemTemplate()
        {
            // Using the factory overload means LoadAlsoFitItem runs once for each cell created, so
            // every cell gets its own controls, triggers and gesture recognizer rather than
            // sharing instances.
            return new DataTemplate(LoadAlsoFitItem);
        }

        private object LoadAlsoFitItem()
        {
            var container = new StackLayout
            {
                Spacing = 0
            };

            var itemFrame = new Frame
            {
                BackgroundColor = Color.FromRgb(255, 249, 240),
                Margin = new Thickness(0),
                Padding = new Thickness(8),
                CornerRadius = 8,
                HasShadow = false,
                BorderColor = Color.FromRgb(243, 201, 99)
            };
            // TouchEffect attached properties make the frame shrink to 0.94 scale while pressed,
            // animated over a duration of 150 with CubicInOut easing.
            itemFrame.SetValue(TouchEffect.PressedAnimationDurationProperty, 150);
            itemFrame.SetValue(TouchEffect.PressedAnimationEasingProperty, Easing.CubicInOut);
            itemFrame.SetValue(TouchEffect.PressedScaleProperty, 0.94);

            // The path "IsExpaned" must match the item property's spelling exactly, or the trigger
            // never fires. While the item is expanded, the background becomes the DarkYellow
            // resource, and it reverts to the cream colour set above otherwise.
            var expandedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsExpaned"),
                Value = true
            };
            expandedTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = FindResource("DarkYellow")
            });
            itemFrame.Triggers.Add(expandedTrigger);

            var tapGesture = new TapGestureRecognizer();
            // The source is AlsoFitsList, so the path resolves against that list's BindingContext
            // instead of the cell's item. The "." parameter then passes the item itself to the
            // command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AlsoFitItemCmd", source: AlsoFitsList));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            itemFrame.GestureRecognizers.Add(tapGesture);

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0)
            };

            var partNumberLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            partNumberLabel.SetBinding(Label.TextProperty, "Mfg_Part_Num");
            partNumberLabel.Style = FindResource("NormalText") as Style;
            partNumberLabel.FontFamily = "RobotoBold";
            partNumberLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            headerLayout.Children.Add(partNumberLabel);

            var arrowImage = new Image
            {
                Source = "downarrow",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // While the item is collapsed, the down arrow is rotated -90 degrees so it points
            // sideways. Once IsExpaned becomes true, the trigger no longer applies and the
            // rotation returns to 0.
            var collapsedTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("IsExpaned"),
                Value = false
            };
            collapsedTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.RotationProperty,
                Value = -90d
            });
            arrowImage.Triggers.Add(collapsedTrigger);
            headerLayout.Children.Add(arrowImage);

            itemFrame.Content = headerLayout;
            container.Children.Add(itemFrame);

            var detailsGrid = new Grid
            {
                Margin = new Thickness(8, 8, 8, 0),
                Padding = new Thickness(0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The details show only while IsExpaned is true. Its 100-unit height is split across
            // three star rows, roughly 33 units each.
            detailsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsExpaned");
            detailsGrid.HeightRequest = 100;

            AddDetailRow(detailsGrid, 0, "Manufacturer", "Manufacturer");
            AddDetailRow(detailsGrid, 1, "Make", "ISA_MAKE");
            AddDetailRow(detailsGrid, 2, "Model", "ISA_MODEL");

            container.Children.Add(detailsGrid);
            return container;
        }

        /// <summary>
        /// Puts a translated caption in column 0 and the value bound to valuePath on the cell's
        /// item in column 1, both on the given row.
        /// </summary>
        private void AddDetailRow(Grid grid, int row, string captionText, string valuePath)
        {
            var captionLabel = new Label();
            // Translate returns a binding rather than a string, so the caption is set with
            // SetBinding.
            captionLabel.SetBinding(Label.TextProperty, Translate(captionText));
            Grid.SetRow(captionLabel, row);
            Grid.SetColumn(captionLabel, 0);
            captionLabel.Style = FindResource("NormalText") as Style;
            captionLabel.FontFamily = "RobotoBold";
            grid.Children.Add(captionLabel);

            var valueLabel = new Label();
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            Grid.SetRow(valueLabel, row);
            Grid.SetColumn(valueLabel, 1);
            valueLabel.FontSize = 12;
            grid.Children.Add(valueLabel);
        }

        /// <summary>
        /// Uses TranslateExtension outside XAML by calling ProvideValue directly with a null
        /// service provider.
        /// </summary>
        private static BindingBase Translate(string text)
        {
            IMarkupExtension<BindingBase> extension = new TranslateExtension { Text = text };
            return extension.ProvideValue(null);
        }

        /// <summary>
        /// Checks the page's resources before the application's and returns null when neither has
        /// the key. In that case, the "as Style" casts yield null and the label keeps its default
        /// style.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
