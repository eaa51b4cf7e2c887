/*
 * Builds the view for an attachment tag: a rounded, shadowless frame holding a one-line,
 * tail-truncated label that shows the bound item. The page method returns a new DataTemplate on
 * each call, and the nested helper turns it into a concrete view through its page reference, so
 * that reference must be set before loading.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.CommunityToolkit.Extensions;
using NortaTro.Common;
using NortaTro.ViewModels;
using Rg.Plugins.Popup.Extensions;
using NortaTro.BOs;

namespace NortaTro.Views
{
    public partial class SourceNonCatEntryScreen : ContentPage
    {
        /// <summary>
        /// The factory runs once per created item, so each tag gets its own frame and label.
        /// </summary>
        private DataTemplate CreateTagTemplate() => new DataTemplate(() =>
        {
            var tagFrame = new Frame
            {
                HeightRequest = 28,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(4),
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = (Color)Application.Current.Resources["SLQtyBorder"],
                HasShadow = false
            };

            var tagLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)Application.Current.Resources["TextColor"],
                FontFamily = "RobotoMedium",
                FontSize = 13,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(4, 0, 4, 0),
            };

            // Binding to "." shows the item itself, so a plain string name appears as-is.
            tagLabel.SetBinding(Label.TextProperty, new Binding("."));

            tagFrame.Content = tagLabel;

            return tagFrame;
        });

        /// <summary>
        /// One attachment name of a cart line, shown as the page's tag.
        /// </summary>
        private sealed class AttachmentTemplate
        {
            internal SourceNonCatEntryScreen root;

            internal object LoadDataTemplate()
            {
                // CreateContent runs the factory once and returns the new frame as an object.
                return root.CreateTagTemplate().CreateContent();
            }
        }
    }
}
