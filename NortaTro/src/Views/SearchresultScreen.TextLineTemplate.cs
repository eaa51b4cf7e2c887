/*
 * Builds the search result page's row template, which shows each item as one truncated line of
 * text. The "NormalText" style is looked up first in the page's resources, then in the
 * application's, and the label keeps its default look if neither has it.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SearchresultScreen : ContentPage
    {
        private object FindResource(string key)
        {
            // Page resources are checked first, so a page-level entry wins over an
            // application-level one with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private DataTemplate CreateTextLineTemplate()
        {
            // The factory runs once per row, so each row gets its own label.
            return new DataTemplate(() =>
            {
                var lineLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    MaxLines = 1,
                    Padding = new Thickness(0d, 2d),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(0d, 2d)
                };
                // The path "." binds Text to the whole bound item rather than to one of its
                // properties.
                lineLabel.SetBinding(Label.TextProperty, ".");
                // The type check skips the style when the key is missing or holds something other
                // than a Style.
                if (FindResource("NormalText") is Style normalText)
                    lineLabel.Style = normalText;
                return lineLabel;
            });
        }
    }
}
