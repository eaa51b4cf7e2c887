/*
 * Holds shipment-notice fields for an order line as plain auto-properties. Although it inherits
 * BaseViewModel, no setter calls SetProperty, and quantity and date are stored as strings.
 */
using System;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class AsnResultBO : BaseViewModel
    {
        public String ORDER_NUMBER { get; set; }
        public String LINE_NO { get; set; }
        public String PO_ID { get; set; }
        public String TRACKING_NUMBER { get; set; }
        public String TRACKING_URL { get; set; }
        public String SHIP_DATE { get; set; }
        public String SHIP_QTY { get; set; }
        public String SHIP_STATUS { get; set; }
        public String DeliveryCode { get; set; }
    }
}
