/*
 * Builds the row shown for each entry in the share popup's list: a rounded frame holding a
 * one-line name and a tappable icon. OnSelectTemplate ignores the item and container and returns a
 * new DataTemplate whose factory constructs the views. Their bindings resolve against each row's
 * item, so FullName and DelFileCmd must be properties of that item.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using NortaTro.ViewModels;
using NortaTro.Common;
using NortaTro.Models;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.Effects;

namespace NortaTro.PopupScreens
{
    public partial class SharePopup : Popup
    {        
    }


    public class ShareDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DataTemplate1 { get; set; }
        public DataTemplate DataTemplate2 { get; set; }
        public DataTemplate DataTemplate3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The lambda runs for each row that is created, so every row gets its own view
            // instances rather than sharing one set.
            return new DataTemplate(() =>
            {
                // DarkYellow must exist in the application resources, or the indexer lookup fails
                // when a row is built.
                var fr = new Frame
                {
                    BorderColor = (Color)Xamarin.Forms.Application.Current.Resources["DarkYellow"],
                    BackgroundColor = Color.FromRgba(244,244,244,255),
                    HasShadow = false,
                    Padding = new Thickness(14, 0),
                    Margin = new Thickness(0, 20, 0, 0),
                    MinimumHeightRequest=7,
                    CornerRadius=6
                };
                
                var stacks = new StackLayout { Orientation = StackOrientation.Horizontal };

               

                // MaxLines of 1 with tail truncation keeps a long name on one line so it does not
                // grow the row's height.
                var name = new Label
                {
                    FontSize = 13,
                    TextColor=Color.Black,
                    Margin = new Thickness(4, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                name.SetBinding(Label.TextProperty, new Binding("FullName"));
                stacks.Children.Add(name);
                
                // EndAndExpand takes the leftover horizontal space, pinning the icon to the right
                // edge of the row.
                var im = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Aspect =Aspect.AspectFit,
                    Source= new FontImageSource
                    {
                        Glyph = "\uE15D",
                        FontFamily = "MaterialDesignIcons",
                        Color = Color.FromRgba(255, 79, 75, 255),
                        
                        Size=20
                    },
                    
                };
                // The tint effect is given the same color as the glyph.
                im.SetValue(IconTintColorEffect.TintColorProperty, Color.FromRgba(255, 79, 75, 255));

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The recognizer takes the image's binding context, so DelFileCmd is looked up on
                // the row item, and binding "." passes that item itself as the command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DelFileCmd"));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                im.GestureRecognizers.Add(tapGestureRecognizer);


                stacks.Children.Add(im);


                fr.Content = stacks;

                return fr;
            });
        }
    }

}
