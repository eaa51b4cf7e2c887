/*
 * Builds the data template for category header rows in the favorite-order list. Each header is a
 * non-draggable cell holding a rounded yellow frame with the bound category name on the left and a
 * checkbox on the right. Ticking or unticking the checkbox runs the Checkboxcmd command taken from
 * the collection view's binding context, with the header's own item as the parameter.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    public partial class FavoriteOrder : ContentPage
    {
        /// <summary>
        /// The factory lambda runs for each header row the list creates, so every row gets its own
        /// fresh cell, frame and controls.
        /// </summary>
        private DataTemplate CreateCategoryHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // IsDraggable false keeps header rows from being picked up and moved by drag.
                var cell = new DraggableViewCell
                {
                    StyleId = "DraggableViewCell",
                    IsDraggable = false
                };

                // DarkYellow is looked up in the page resources first and then in the application
                // resources. It must exist in one of them, because the value is cast to Color for
                // the frame background.
                object darkYellow;
                if (!Resources.TryGetValue("DarkYellow", out darkYellow))
                {
                    Application.Current.Resources.TryGetValue("DarkYellow", out darkYellow);
                }

                var frame = new Frame
                {
                    HasShadow = false,
                    HeightRequest = 22,
                    CornerRadius = 15,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0, 7),
                    BackgroundColor = (Color)darkYellow,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    AutomationId = "GrouporderitemFrame"
                };

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var categoryLabel = new Label
                {
                    Margin = new Thickness(12, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = "RobotoBold",
                    AutomationId = "GrouporderitemLabel",
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold
                };
                // Both this binding and the Headerchecker binding below resolve against each
                // header's binding context.
                categoryLabel.SetBinding(Label.TextProperty, "OrderCategory");
                stack.Children.Add(categoryLabel);

                var headerCheckBox = new CheckBox
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 0, 4, 0),
                    Color = Color.White,
                    AutomationId = "GrpOrdCheckBox"
                };
                headerCheckBox.SetBinding(CheckBox.IsCheckedProperty, "Headerchecker");

                var checkedBehavior = new EventToCommandBehavior
                {
                    EventName = "CheckedChanged"
                };
                // The command is read from the SharpnadoCollectionView's binding context rather
                // than from the header's item.
                checkedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.Checkboxcmd", source: SharpnadoCollectionView));
                // The "." path passes the header's whole binding context as the command parameter,
                // so the command can tell which category was toggled.
                checkedBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("."));
                headerCheckBox.Behaviors.Add(checkedBehavior);
                stack.Children.Add(headerCheckBox);

                frame.Content = stack;
                // The frame, which wraps the stack, becomes the cell's view.
                cell.View = frame;
                return cell;
            });
        }
    }
}
