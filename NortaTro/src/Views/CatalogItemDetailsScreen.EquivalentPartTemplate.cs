/*
 * Builds the view for one row of the equivalent parts list: a two-column grid whose labels bind to
 * the row item's part number and manufacturer. Both labels take the "NormalText" style, which
 * FindStyle looks up in the page's resources first and then in the application's.
 */
using Xamarin.Forms;

namespace NortaTro.Views
{
    public partial class CatalogItemDetailsScreen : ContentPage
    {
        // Row layout of the equivalent parts list: part number and manufacturer side by side.
        internal View LoadEquivalentPartTemplate()
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Two 1-star columns split the width evenly, so a 360-unit row gives each label 180
            // units.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var partNumberLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = FindStyle("NormalText")
            };
            // No binding source is set, so the path resolves against whatever BindingContext the
            // list assigns to the row.
            partNumberLabel.SetBinding(Label.TextProperty, "MFG_PART_NUM");
            Grid.SetColumn(partNumberLabel, 0);
            grid.Children.Add(partNumberLabel);

            var manufacturerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = FindStyle("NormalText")
            };
            manufacturerLabel.SetBinding(Label.TextProperty, "MANUFACTURER");
            Grid.SetColumn(manufacturerLabel, 1);
            grid.Children.Add(manufacturerLabel);

            return grid;
        }

        private Style FindStyle(string key)
        {
            // The page is checked first, so a page-level "NormalText" overrides the app-wide one.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                // If the key holds something other than a Style, the cast yields null.
                return value as Style;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            // Null here leaves the label with no explicit style.
            return null;
        }
    }
}
