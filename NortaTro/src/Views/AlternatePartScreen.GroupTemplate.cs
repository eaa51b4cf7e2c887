/*
 * Builds, in code, the view for one group of alternate parts. Each group shows a bold heading
 * "Alternate Parts for" followed by the group's bound item ID, then a sideways-scrolling row of
 * the group's items, then a thin separator line. Colors and styles are looked up through
 * FindResource, which checks the page's own resources before the application-wide ones.
 */
namespace NortaTro.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System;
    using Xamarin.Essentials;
    using NortaTro.Common;
    using NortaTro.ViewModels;
    using NortaTro.BOs;
    using NortaTro.Controls;

    public partial class AlternatePartScreen : ContentPage
    {
        public AlternatePartScreen()
        {
            InitializeComponent();
        }

        private DataTemplate CreateAlternatePartGroupTemplate()
        {
            // The lambda runs each time the template creates a view for a group, so every group
            // gets its own layout. Resource lookups also happen at that point rather than when the
            // template is built.
            return new DataTemplate(() =>
            {
                var groupLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 16d
                };

                var headingText = new FormattedString();
                headingText.Spans.Add(new Span
                {
                    Text = "Alternate Parts",
                    FontFamily = "RobotoBold",
                    TextColor = (Color)FindResource("TextColor"),
                    Style = (Style)FindResource("MediumText"),
                    FontSize = 16d,
                    FontAttributes = FontAttributes.Bold
                });
                headingText.Spans.Add(new Span
                {
                    Text = " for ",
                    FontSize = 16d
                });

                // This is the only data-bound span. With the two fixed spans before it, the
                // heading reads "Alternate Parts for " followed by the item ID from the group's
                // binding context.
                var itemIdSpan = new Span();
                itemIdSpan.SetBinding(Span.TextProperty, "itemGroupgroupedItemID");
                itemIdSpan.FontFamily = "RobotoBold";
                itemIdSpan.TextColor = (Color)FindResource("TextColor");
                itemIdSpan.Style = (Style)FindResource("MediumText");
                itemIdSpan.FontSize = 16d;
                itemIdSpan.FontAttributes = FontAttributes.Bold;
                headingText.Spans.Add(itemIdSpan);

                groupLayout.Children.Add(new Label { FormattedText = headingText });

                var itemsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // Items come from the group's "itemList". When that source is empty, the template
                // returned by CreateNoDataTemplate is shown instead.
                itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "itemList");
                // OnIdiom picks the gap between items by device type: 16 on phones, 32 on tablets.
                itemsLayout.Spacing = new OnIdiom<double> { Phone = 16d, Tablet = 32d };
                BindableLayout.SetItemTemplate(itemsLayout, new DataTemplate(CreateAlternatePartItemView));
                BindableLayout.SetEmptyViewTemplate(itemsLayout, CreateNoDataTemplate());

                // The horizontal ScrollView lets a row wider than the screen scroll sideways, with
                // its scroll bar hidden.
                var itemsScroll = new ScrollView
                {
                    Orientation = ScrollOrientation.Horizontal,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                    Content = itemsLayout
                };
                groupLayout.Children.Add(itemsScroll);

                // A BoxView one unit high draws the separator under each group.
                groupLayout.Children.Add(new BoxView
                {
                    HeightRequest = 1d,
                    Color = (Color)FindResource("CartSeparatorColor")
                });

                return groupLayout;
            });
        }

        /// <summary>
        /// A page-level entry wins over an application-level one with the same key. If neither
        /// dictionary has the key, the application dictionary's indexer throws.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
