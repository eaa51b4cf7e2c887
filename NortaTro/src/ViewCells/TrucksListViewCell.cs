/*
 * Builds a list row in code for a truck: a light grey BoxView separator and, below it, a centered
 * horizontal row of four columns, each a caption label over a value label. Captions are fetched
 * from AppResources by key when the cell is built. Values are bound to the truck number, the
 * description, and the first entries of TruckTankCapacity and PgCap, with unit suffixes added by
 * StringFormat. All value bindings resolve against the cell's BindingContext, which the list sets
 * per row.
 */
using System.Text;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Models;

namespace NortaTro.ViewCells
{
    public class TrucksListViewCell : ViewCell
    {
        public TrucksListViewCell()
        {
            // The outer padding of 5 on left and right only insets both the separator and the text
            // block from the cell edges.
            View = new StackLayout
            {
                Padding = new Thickness(5, 0),
                Children =
                    {
                        new BoxView{
                                // Only a colour is set, so the separator keeps the BoxView default
                                // size.
                                Color = Color.FromRgb(221, 221, 221)
                                },
                        new StackLayout
                        {
                            Padding = new Thickness(5,5,5,10),
                            Spacing = 5,
                            Children =
                            {
                                new StackLayout
                                {
                                    // Center without Expand lets the four columns take their
                                    // natural widths and sit together in the middle of the row;
                                    // the side padding of 5 lies inside that centered block.
                                    Orientation = StackOrientation.Horizontal,
                                    HorizontalOptions = LayoutOptions.Center,
                                    Padding = new Thickness(5,0,5,0),
                                    Children =
                                    {
                                        new StackLayout
                                        {
                                            // Spacing 5 separates caption from value in each
                                            // column; the value label's explicit FontSize 14
                                            // overrides any font size in NormalTextStyle, because
                                            // a local value wins over a style setter.
                                            Spacing = 5,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // GetString reads the current UI culture at
                                                    // construction, so a later culture change does not
                                                    // update rows already built, and an unknown key
                                                    // returns null and leaves the caption empty.
                                                    Text = AppResources.ResourceManager.GetString("TruckNo")
                                                },
                                                new Label
                                                {
                                                    FontSize = 14,
                                                    Style = (Style)App.Current.Resources["NormalTextStyle"]
                                                }.Apply(x=>x.SetBinding(Label.TextProperty,nameof(Truck.TruckNo)))
                                            }
                                        },
                                        new StackLayout
                                        {
                                            Spacing = 5,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // The description column is built the same way as
                                                    // the truck number column: a resource caption over a
                                                    // bound value.
                                                    Text = AppResources.ResourceManager.GetString("TruckDesc")
                                                },
                                                new Label
                                                {
                                                    FontSize = 14,
                                                    Style = (Style)App.Current.Resources["NormalTextStyle"]
                                                }.Apply(x=>x.SetBinding(Label.TextProperty,nameof(Truck.TruckDesc)))
                                            }
                                        },
                                        new StackLayout
                                        {
                                            Spacing = 5,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // The path indexes TruckTankCapacity, so only its
                                                    // first element is shown, formatted through "{0}
                                                    // M3"; a first element of 12 displays as "12 M3".
                                                    Text = AppResources.ResourceManager.GetString("TanksCap")
                                                },
                                                new Label
                                                {
                                                    FontSize = 14,
                                                    Style = (Style)App.Current.Resources["NormalTextStyle"]
                                                }.Apply(x=>x.SetBinding(Label.TextProperty,new Binding {
                                                    Path = $"{nameof(Truck.TruckTankCapacity)}[0]",
                                                    StringFormat = "{0} M3"
                                                }))
                                            }
                                        },
                                        new StackLayout
                                        {
                                            Spacing = 5,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // This follows the same pattern as the tank
                                                    // capacity, showing only PgCap[0], so a first
                                                    // element of 5 displays as "5 Tons".
                                                    Text = AppResources.ResourceManager.GetString("PgCap")
                                                },
                                                new Label
                                                {
                                                    FontSize = 14,
                                                    Style = (Style)App.Current.Resources["NormalTextStyle"]
                                                }.Apply(x=>x.SetBinding(Label.TextProperty,new Binding{
                                                    Path = $"{nameof(Truck.PgCap)}[0]",
                                                    StringFormat = "{0} Tons"
                                                }))
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
            };
        }
    }
}
