/*
 * Shows the details of one order-status line. The constructor wraps the given OrderStatusBO in an
 * OrderStatItemDetViewModel, uses it as binding context, and sets the ship-to label and tracking
 * link from the order's fields. OnAppearing underlines the link in blue when the ship-via text
 * contains "UPS". Tapping the link opens an ASNPopup with the order's ASN records only when it
 * reads "Track". ItemPicked events from the view model are re-raised with this page as sender.
 */
using System;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrdStatItemDetailsScreen : ContentPage
    {
        public event System.EventHandler<string> ItemPicked;
        string trackingshipvia;
        OrderStatItemDetViewModel OrdStatItemDetObj;
        /// <summary>
        /// Replaced by the constructor argument; TrackingNum_Tapped reads its ASN list.
        /// </summary>
        OrderStatusBO Order = new OrderStatusBO();
        public OrdStatItemDetailsScreen(OrderStatusBO orderStatusBO, string coreline = null,OrderStatusViewModel orderStatusViewModel=null)
        {
            trackingshipvia = "";
            InitializeComponent();
            OrdStatItemDetObj = new OrderStatItemDetViewModel(orderStatusBO, coreline, orderStatusViewModel);
            BindingContext = OrdStatItemDetObj;
            Order = orderStatusBO;
            trackingshipvia = orderStatusBO.TrackingShipVia;
            // Supplier is only lowered when it is present; a null Supplier does not count as a
            // pickup.
            if (!string.IsNullOrWhiteSpace(orderStatusBO.Location) 
                                     || (orderStatusBO.Supplier != null && orderStatusBO.Supplier.ToLower().Contains("lowe's"))|| (!string.IsNullOrWhiteSpace(orderStatusBO.USER1)&&orderStatusBO.USER1.ToLower()=="p"))
            {
                shiptolabel.Text = NortaTro.Resources.AppResources.PickupVendorLoc;
            }
            // Runs after the pickup check, so a hold-at-location ID other than "-" overrides the
            // pickup label.
            if(!string.IsNullOrWhiteSpace(orderStatusBO.HAL_LOC_ID)&&orderStatusBO.HAL_LOC_ID!="-")
            {
                shiptolabel.Text = "Hold At Location";
            }
            if (orderStatusBO.AsnResultBO!=null && orderStatusBO.AsnResultBO.Count>0)
            {
                // Takes the first ASN record whose order number and line both match this order
                // line; the popup still receives the whole list.
                AsnResultBO asnResultBO = orderStatusBO.AsnResultBO.Where(x => x.ORDER_NUMBER == orderStatusBO.OrderNo
                                                                   && x.LINE_NO == orderStatusBO.Line
                                                             ).FirstOrDefault();
                if (asnResultBO != null && !string.IsNullOrEmpty(asnResultBO.TRACKING_NUMBER) && 
                    !string.IsNullOrWhiteSpace(asnResultBO.TRACKING_NUMBER) && asnResultBO.TRACKING_NUMBER!="-")
                {
                    TrackingNum.Text = "Track";
                }
                else
                {
                    // With no matching record or no usable tracking number, the link shows a plain
                    // black "-".
                    TrackingNum.Text = "-";
                    TrackingNum.TextDecorations = TextDecorations.None;
                    TrackingNum.TextColor = Color.Black;
                }
            } else
            {
                TrackingNum.Text = "-";
                TrackingNum.TextDecorations = TextDecorations.None;
                TrackingNum.TextColor = Color.Black;
            }
            // Subscribers attach to the page, not the view model, and still get the picked string.
            OrdStatItemDetObj.ItemPicked += (e, s) => ItemPicked?.Invoke(this, s);
        }
        protected override void OnAppearing()
        {
            // Runs after the constructor's styling, so this check alone decides the underline and
            // colour.
            if (trackingshipvia != null && trackingshipvia.Contains("UPS"))
            {
                TrackingNum.TextDecorations = TextDecorations.Underline;
                TrackingNum.TextColor = Color.Blue;
            }
            base.OnAppearing();
        }
        private void TrackingNum_Tapped(object sender, EventArgs e)
        {
            // "Track" is set only when a matching ASN record had a tracking number, so the popup
            // opens only in that case.
            if (!string.IsNullOrWhiteSpace(TrackingNum.Text) && TrackingNum.Text != "-" && Order.AsnResultBO.Count>0&&TrackingNum.Text=="Track")
            {
                Shell.Current.Navigation.ShowPopupAsync(new ASNPopup(Order.AsnResultBO));
            }
        }
    }
}
