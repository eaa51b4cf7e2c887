/*
 * Builds detail labels in code, each bound by property path to the page's binding context.
 * CreateDetailLabels passes each path to CreateDetailLabel, which can also wire a long-press
 * command.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class CatalogItemDetailsScreen : ContentPage
    {
        private static Label CreateDetailLabel(string path, bool longPressCopies)
        {
            var label = new Label();
            // The path resolves against the binding context the label inherits once placed on the
            // page, so that context must expose CatItemDetailsObj and LongPressCommand.
            label.SetBinding(Label.TextProperty, path);
            if (longPressCopies)
            {
                label.SetBinding(TouchEffect.LongPressCommandProperty, nameof(CatItemDetViewModel.LongPressCommand));
                // Binding the parameter to the same path hands the command the displayed value,
                // not the path string.
                label.SetBinding(TouchEffect.LongPressCommandParameterProperty, path);
            }
            return label;
        }

        /// <summary>
        /// Seven of the eleven labels pass true; Manufacturer, PackageQty, min_order_qty_text and
        /// SAP_Article_Number get no long-press command.
        /// </summary>
        private static View[] CreateDetailLabels()
        {
            return new View[]
            {
                CreateDetailLabel("CatItemDetailsObj.Manufacturer", false),
                CreateDetailLabel("CatItemDetailsObj.Description", true),
                CreateDetailLabel("CatItemDetailsObj.SupplierName", true),
                CreateDetailLabel("CatItemDetailsObj.ItemID", true),
                CreateDetailLabel("CatItemDetailsObj.CatalogPath", true),
                CreateDetailLabel("CatItemDetailsObj.UOM", true),
                CreateDetailLabel("CatItemDetailsObj.UNSPSC", true),
                CreateDetailLabel("CatItemDetailsObj.ItemType", true),
                CreateDetailLabel("CatItemDetailsObj.PackageQty", false),
                CreateDetailLabel("CatItemDetailsObj.min_order_qty_text", false),
                CreateDetailLabel("CatItemDetailsObj.SAP_Article_Number", false)
            };
        }
    }
}
