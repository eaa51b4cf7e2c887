/*
 * Builds an order-line detail page whose labels and action buttons bind by path to a view model
 * that exposes ItemDetails and several commands. Each time the page appears, it also decides what
 * goes into the PDF viewer area. It looks in the shared ASN result for an entry matching the
 * item's order number and line. With no match, pickup is hidden and any PDF reader loses its
 * button command. An item already picked up gets a single "Item Picked" button, and any other item
 * gets a PDF reader whose button opens a signature popup.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using NortaTro.Models;
using NortaTro.ViewModels;
using static NortaTro.Models.Enums;
using SDK = ZenrilinSDK;

namespace NortaTro.Views
{
    public partial class OrdStatItemDetailsScreen : ContentPage
    {
        public OrdStatItemDetailsScreen()
        {
            // BuildItemDetailsLayout appends to FormLayout, so the page's markup has to be loaded
            // before it runs.
            InitializeComponent();
            BuildItemDetailsLayout();
        }

        private void BuildItemDetailsLayout()
        {
            var detailsLayout = new StackLayout();

            // Each path resolves against the page's BindingContext and yields one label, stacked
            // in this order; if a path can't be resolved, its label simply shows no text.
            var detailPaths = new[]
            {
                "ItemDetails.Description",
                "ItemDetails.TrackingShipVia",
                "ItemDetails.UOM",
                "ItemDetails.SignedBy",
                "ItemDetails.BillToStore",
                "ItemDetails.ShipTo",
                "ItemDetails.AssetType",
                "ItemDetails.NextApproverID"
            };
            foreach (var path in detailPaths)
            {
                var detailLabel = new Label();
                detailLabel.SetBinding(Label.TextProperty, path);
                detailsLayout.Children.Add(detailLabel);
            }

            var pickupButton = new Button { Text = "Pickup Item" };
            // This visibility comes from the view model rather than from ItemDetails, so
            // OnAppearing can hide the button by setting IsItemPickedupVisible there.
            pickupButton.SetBinding(IsVisibleProperty, "IsItemPickedupVisible");
            pickupButton.SetBinding(Button.CommandProperty, "ItemPickupCmd");
            pickupButton.SetBinding(Button.CommandParameterProperty, "ItemDetails");
            detailsLayout.Children.Add(pickupButton);

            var buyAgainButton = new Button { Text = "Buy Again" };
            buyAgainButton.SetBinding(Button.CommandProperty, "BuyAgainCmd");
            // "." passes the whole binding context, the view model itself, whereas the other
            // buttons pass only ItemDetails.
            buyAgainButton.SetBinding(Button.CommandParameterProperty, ".");
            buyAgainButton.SetBinding(IsVisibleProperty, "ItemDetails.IsBuyAgain");
            buyAgainButton.SetBinding(IsEnabledProperty, "ItemDetails.IsBuyAgainEnabled");
            detailsLayout.Children.Add(buyAgainButton);

            var returnCoreButton = new Button { Text = "Return Core" };
            returnCoreButton.SetBinding(IsVisibleProperty, "ItemDetails.IsReturnCoreVisible");
            returnCoreButton.SetBinding(Button.CommandProperty, "ReturnCoreCmd");
            returnCoreButton.SetBinding(Button.CommandParameterProperty, "ItemDetails");
            detailsLayout.Children.Add(returnCoreButton);

            var reprintCoreButton = new Button { Text = "Reprint Core" };
            reprintCoreButton.SetBinding(IsVisibleProperty, "ItemDetails.IsReprintCoreVisible");
            reprintCoreButton.SetBinding(Button.CommandProperty, "ReprintCoreCmd");
            reprintCoreButton.SetBinding(Button.CommandParameterProperty, "ItemDetails");
            detailsLayout.Children.Add(reprintCoreButton);

            FormLayout.Children.Add(detailsLayout);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            FormLayout.IsVisible = true;

            // If the context isn't this view model or has no ItemDetails, the PDF area is left
            // exactly as it was.
            var orderStatusBO = (BindingContext as OrderStatItemDetViewModel)?.ItemDetails;
            if (orderStatusBO == null)
            {
                return;
            }

            if (ZenrilinSDK.Shared.Instance.AsnResult == null || ZenrilinSDK.Shared.Instance.AsnResult?.Result == false ||
                ZenrilinSDK.Shared.Instance.AsnResult.ASNs.Where(x => x.ORDER_NUMBER == orderStatusBO.OrderNo && x.LINE_NO == orderStatusBO.Line)?.FirstOrDefault() == null)
            {
                (BindingContext as OrderStatItemDetViewModel).IsItemPickedupVisible = false;
                // Existing readers stay on screen, but with no command their button does nothing.
                foreach (var item in PdfViewerContent.Children)
                {
                    if (item is SDK.View.UserControls.PDFReader)
                    {
                        (item as SDK.View.UserControls.PDFReader).ButtonCmd = null;
                    }
                }
                return;
            }
            // Here ItemPickedUp is true, so the replacement button is blue, reads "Item Picked"
            // and still runs ItemPickupCmd.
            if (orderStatusBO.ItemPickedUp == true)
            {
                PdfViewerContent.Children.Clear();
                var itemPickedUpButton = new ContentView
                {
                    Content = new SDK.View.UserControls.ShadowButton((BindingContext as OrderStatItemDetViewModel).ItemPickupCmd)
                    {
                        BackgroundColor = (orderStatusBO.ItemPickedUp == true) ? Color.FromHex("#27a8e0") : Color.FromHex("#ffc107"),
                        Text = (orderStatusBO.ItemPickedUp == true) ? "Item Picked" : "Pickup Item",
                        FontSize = 16,
                        FontFamily = "RobotoRegular",
                        CornerRadius = 6,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.EndAndExpand
                    }
                };

                PdfViewerContent.Children.Add(itemPickedUpButton);
                return;
            }

            // These local handlers go to PickupSignature: the positive one raises ItemPicked with
            // the string the popup hands back, and the negative one closes the topmost popup.
            void OnPositiveTap(object sender, string e)
            {
                ItemPicked?.Invoke(this, e);
            };

            async void OnNegativeTap(object sender, EventArgs e)
            {
                await App.Current.MainPage.Navigation.PopPopupAsync();
            };

            // Clearing first keeps readers from stacking up when the page appears more than once.
            PdfViewerContent.Children.Clear();
            var pdfReader = new SDK.View.UserControls.PDFReader
            {
                ButtonCmd = new Command(() =>
                {
                        // The push isn't awaited, so the command returns while the popup is still
                        // opening; CanExecute always returns true.
                        var popup = new PickupSignature(OnPositiveTap, OnNegativeTap);
                        App.Current.MainPage.Navigation.PushPopupAsync(popup);
                },
                    () => true
                ),
                IconColor = Color.RoyalBlue,
                ButtonText = "Pickup Item",
                ActiveIconName = SDK.Common.IconFont.TrashAlt,
                ActiveIconFontSize = 16,
                BackgroundColor = Color.White,
                CornerRadius = 6,
                ContainerRadius = 0,
                ButtonAlignment = LayoutOptions.FillAndExpand,
            };
            // Added last, after the checks above have ruled out a missing ASN match and an item
            // already picked up.
            PdfViewerContent.Children.Add(pdfReader);
        }
    }
}
