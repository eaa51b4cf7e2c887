/*
 * Holds the fields of one quick item entry as strings, including quantities and supplier, so any
 * numeric check or conversion happens outside this class.
 */
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    // Represents a model for the quick item entry feature.

    public class QuickItemEntryModel : BaseViewModel
    {

        private string _itemID;
        public string ItemID
        {
            get { return _itemID; }
            set { SetProperty(ref _itemID, value); }
        }
        private string _itemDesc;
        public string ItemDesc
        {
            get { return _itemDesc; }
            set { SetProperty(ref _itemDesc, value); }
        }

        private string _manufacturer;
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { SetProperty(ref _manufacturer, value); }
        }

        private string _manufacturerPartNo;
        public string ManufacturerPartNo
        {
            get { return _manufacturerPartNo; }
            set { SetProperty(ref _manufacturerPartNo, value); }
        }
        /// <summary>
        /// Price is a public field rather than a property, so it is not routed through SetProperty
        /// the way the other members are.
        /// </summary>
        public string Price;

        private string _uom;
        public string UOM
        {
            get { return _uom; }
            set { SetProperty(ref _uom, value); }
        }

        private string _quantityOnHand;

        /// <summary>
        /// QuantityOnHand and Quantity are both strings, and nothing here compares the entered
        /// quantity against the on-hand amount.
        /// </summary>
        public string QuantityOnHand
        {
            get { return _quantityOnHand; }
            set { SetProperty(ref _quantityOnHand, value); }
        }

        private string _quantity;
        public string Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        private string _supplierID;
        public string SupplierID
        {
            get { return _supplierID; }
            set { SetProperty(ref _supplierID, value); }
             
        }

    }
}
