/*
 * Extends AdvancedSupplierOrderEntryViewModel with PO fields, routing three setters through the
 * base class's SetProperty while Order_No stays a plain auto-property.
 */
using NortaTro.ViewModels;
using Newtonsoft.Json;

namespace NortaTro.BOs
{
    public class PODetailsBO: AdvancedSupplierOrderEntryViewModel
    {
        /// <summary>
        /// Unlike the three properties below, Order_No does not call SetProperty.
        /// </summary>
        public string Order_No { get; set; }

        private string _VendorName;
        public string Vendor_Name
        {
            get
            {
                return _VendorName;
            }
            set
            {
                SetProperty(ref _VendorName, value);
            }
        }

        /// <summary>
        /// The private backing fields are not serialized by Newtonsoft.Json by default;
        /// ISA_WORK_ORDER_NO and PO_ID are the JSON keys.
        /// </summary>
        private string WORK_ORDER_NO;
        public string ISA_WORK_ORDER_NO
        {
            get
            {
                return WORK_ORDER_NO;
            }
            set
            {
                SetProperty(ref WORK_ORDER_NO, value);
            }
        }
        private string POID;
        public string PO_ID
        {
            get
            {
                return POID;
            }
            set
            {
                SetProperty(ref POID, value);
            }
        }
    }
}
