/*
 * Builds a list row in code for a tank inventory item: a light grey BoxView on top, then three
 * stacked labels bound to the item's description, transaction quantity and transaction unit. The
 * bindings resolve against the cell's BindingContext, so the cell shows data only once an object
 * with these property names is assigned to it. Each label lives in its own horizontal StackLayout
 * with no padding or spacing.
 */
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.ViewCells
{
    public class TankItemInventoryViewCell : ViewCell
    {
        public TankItemInventoryViewCell()
        {
            // The box is added before the text, so it sits at the top of each row as a separator;
            // no size is requested, so it keeps the BoxView default height.
            var boxView = new BoxView();
            boxView.Color = Color.FromRgb(221, 221, 221);
            // Thickness(0, 5) adds 5 above and below the row and nothing at the sides, so the
            // separator spans the full cell width.
            View = new StackLayout
            {
                Padding = new Thickness(0, 5),

                Children =
                    {
                        boxView,
                        new StackLayout
                        {
                            Padding = new Thickness(16, 0),
                            Spacing = 8,
                            Children =
                            {
                                    new StackLayout {
                                         // Spacing applies only between children, so with a single
                                         // child here it changes nothing; the text block is inset
                                         // 16 on left and right by the stack above.
                                         Spacing = 8,
                                         Children = {
                                             new StackLayout {
                                                 // The 10 of top padding is the only added vertical
                                                 // gap inside the text block; the three rows below
                                                 // follow each other with the default StackLayout
                                                 // spacing.
                                                 HorizontalOptions = LayoutOptions.FillAndExpand,
                                                 Padding = new Thickness(0,10,0,0),
                                                 Children = {
                                                     new StackLayout {
                                                         Orientation = StackOrientation.Horizontal,
                                                         HorizontalOptions = LayoutOptions.FillAndExpand,
                                                         Padding = 0,
                                                         Spacing = 0,
                                                         Children = {
                                                             new Label {
                                                                 // The style is looked up by key when the cell is
                                                                 // constructed, so a missing "NormalText" key makes
                                                                 // the ResourceDictionary indexer throw, and the cast
                                                                 // fails if the resource is not a Style. nameof keeps
                                                                 // the binding path in step with the property name at
                                                                 // compile time.
                                                                 HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                 Style = (Style)App.Current.Resources["NormalText"]
                                                             }.Apply(x => x.SetBinding(Label.TextProperty, nameof(TankItemInventory.TankDesc)))
                                                         }
                                                     },
                                                     new StackLayout {
                                                         Orientation = StackOrientation.Horizontal,
                                                         HorizontalOptions = LayoutOptions.FillAndExpand,
                                                         Padding = 0,
                                                         Spacing = 0,
                                                         Children = {
                                                             new Label {
                                                                 // No StringFormat is given, so the quantity appears
                                                                 // through the binding's default conversion to text.
                                                                 HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                 Style = (Style)App.Current.Resources["NormalText"]
                                                             }.Apply(x => x.SetBinding(Label.TextProperty, nameof(TankItemInventory.TransactionQty)))
                                                         }
                                                     },
                                                     new StackLayout {
                                                         Orientation = StackOrientation.Horizontal,
                                                         HorizontalOptions = LayoutOptions.FillAndExpand,
                                                         Padding = 0,
                                                         Spacing = 0,
                                                         Children = {
                                                             new Label {
                                                                 // The unit label sits on its own line below the
                                                                 // quantity, not beside it, because each label has a
                                                                 // separate stack.
                                                                 HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                 Style = (Style)App.Current.Resources["NormalText"]
                                                             }.Apply(x => x.SetBinding(Label.TextProperty, nameof(TankItemInventory.TransactionUom)))
                                                         }
                                                     }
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
