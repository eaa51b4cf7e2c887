/*
 * Sets up the row template for ItemsListViewTable so that each store item shows its address and an
 * info icon, with a thin grey line below. Commands and the icon colour are bound through
 * HALDDList's BindingContext, while the command parameters come from each row's own item. Tapping
 * the row or the address sends StoreAddress to DropDownListCmd, and tapping the icon sends
 * StoreHours to InfoIconCmd.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Rg.Plugins.Popup.Services;
using NortaTro.ViewModels;
using NortaTro.BOs;
using NortaTro.Common;

namespace NortaTro.Views
{
    public partial class ShoppingCartScreen : ContentPage
    {
        public void ShowTableDelivery()
        {
            // The factory runs once for each row the list creates, so every row gets its own
            // controls and recognizers. The row's BindingContext is its item, which is why plain
            // paths like StoreAddress resolve per item.
            ItemsListViewTable.ItemTemplate = new DataTemplate(() =>
            {
                var storeRow = new StackLayout();
                // Zero spacing keeps the separator line flush against the grid above it.
                storeRow.Spacing = 0;

                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                     new ColumnDefinition { Width = GridLength.Auto },
                     new ColumnDefinition { Width = GridLength.Auto },
                    },
                    Padding = new Thickness(8, 0)
                };

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The source is set to HALDDList so the command is looked up on that control's
                // BindingContext rather than on the row item. Only the parameter binding stays
                // relative to the row.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DropDownListCmd", source: HALDDList));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("StoreAddress"));
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                var label2 = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                label2.SetBinding(Label.TextProperty, new Binding("StoreAddress"));
                label2.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TextColor"];
                label2.FontSize = 14;
                label2.FontFamily = "RobotoMedium";
                label2.Padding = new Thickness(12);
                label2.HorizontalOptions = LayoutOptions.CenterAndExpand;
                label2.SetValue(Grid.ColumnProperty, 1);

                // The label carries its own recognizer with the same command and parameter, so a
                // tap on the label also opens the dropdown for that store's address.
                var labelTapGestureRecognizer = new TapGestureRecognizer();
                labelTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DropDownListCmd", source: HALDDList));
                labelTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("StoreAddress"));
                label2.GestureRecognizers.Add(labelTapGestureRecognizer);

                grid.Children.Add(label2);


                var image = new Xamarin.Forms.Image
                {
                    HorizontalOptions = LayoutOptions.End
                };
                image.SetValue(Grid.ColumnProperty, 2);


                var infoicon = new FontImageSource()
                {
                    Glyph = "\uE88E",
                    FontFamily = "MaterialDesignIcons"
                };
                // Every row binds to the same InfoIconColor on HALDDList's context, so changing
                // that one value recolours the icon on all rows together.
                infoicon.SetBinding(FontImageSource.ColorProperty, new Binding("BindingContext.InfoIconColor", source: HALDDList));
                infoicon.Size = 25;
                image.Source = infoicon;
                var tapGestureRecognizer2 = new TapGestureRecognizer();
                tapGestureRecognizer2.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.InfoIconCmd", source: HALDDList));
                // The icon passes StoreHours instead of the address, so InfoIconCmd receives
                // different data from the dropdown taps.
                tapGestureRecognizer2.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("StoreHours"));
                image.GestureRecognizers.Add(tapGestureRecognizer2);

                grid.Children.Add(image);

                storeRow.Children.Add(grid);

                // A 0.5-high BoxView acts as a row divider. Its colour is read once from the
                // application resources when the row is built.
                var BoxViewLine = new BoxView
                {
                    BackgroundColor = (Color)Application.Current.Resources["Grey"],
                    HeightRequest = 0.5
                };

                storeRow.Children.Add(BoxViewLine);

                return storeRow;
            });
        }
    }
}
