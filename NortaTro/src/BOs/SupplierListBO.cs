/*
 * Backs one supplier entry in a list: each value sits in a private field, and its setter passes
 * that field by reference to the inherited SetProperty. Display values such as colors and an image
 * path, and stock values such as quantity, pack and on-hand text, sit with IsVisible, IsExpanded
 * and four command slots that are assigned from outside.
 */
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class SupplierListBO : BaseViewModel
    {
        string _supplierName;
        string _suppliers;
        double _quantity;
        string _headerbordercolor, _headerbackcolor, _imagepath, _supplierpartnumber, _deliversby;
        string _uom, _onhad;
        string _packqty;
        bool _isvisible, _isexpanded;
        public string SupplierName
        {
            get { return _supplierName; }
            set { SetProperty(ref _supplierName, value); }
        }
        public string Suppliers
        {
            get { return _suppliers; }
            set { SetProperty(ref _suppliers, value); }
        }

        /// <summary>
        /// Quantity is a double, whereas PackQty and package_qty stay strings, so pack sizes must
        /// be parsed before any arithmetic with it.
        /// </summary>
        public double Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public string HeaderBorderColor
        {
            get { return _headerbordercolor; }
            set { SetProperty(ref _headerbordercolor, value); }
        }

        public string HeaderBackColor
        {
            get { return _headerbackcolor; }
            set { SetProperty(ref _headerbackcolor, value); }
        }
        public string ImagePath
        {
            get { return _imagepath; }
            set { SetProperty(ref _imagepath, value); }
        }
        public string SupplierpartNumber
        {
            get { return _supplierpartnumber; }
            set { SetProperty(ref _supplierpartnumber, value); }
        }
        public string Deliversby
        {
            get { return _deliversby; }
            set { SetProperty(ref _deliversby, value); }
        }
        public string UOM
        {
            get { return _uom; }
            set { SetProperty(ref _uom, value); }
        }
        public string OnHad
        {
            get { return _onhad; }
            set { SetProperty(ref _onhad, value); }
        }
        public string PackQty
        {
            get { return _packqty; }
            set { SetProperty(ref _packqty, value); }
        }
        /// <summary>
        /// Both flags start false until a setter assigns them.
        /// </summary>
        public bool IsVisible
        {
            get { return _isvisible; }
            set { SetProperty(ref _isvisible, value); }
        }

        public bool IsExpanded
        {
            get { return _isexpanded; }
            set { SetProperty(ref _isexpanded, value); }
        }

        /// <summary>
        /// The commands are auto-properties, so replacing one after the view has bound to it does
        /// not go through SetProperty.
        /// </summary>
        public System.Windows.Input.ICommand PlusCmd { get; set; }
        public System.Windows.Input.ICommand MinuCmd { get; set; }
        public System.Windows.Input.ICommand Headercmd { get; set; }
        public System.Windows.Input.ICommand AddtoCartcmd { get; set; }


        string _packageqty;
        /// <summary>
        /// min_order_qty is a double that reads 0 until set, while package_qty is a string.
        /// </summary>
        double _minorderqty;
        public string package_qty
        {
            get { return _packageqty; }
            set { SetProperty(ref _packageqty, value); }
        }

        public double min_order_qty
        {
            get { return _minorderqty; }
            set { SetProperty(ref _minorderqty, value); }
        }
    }
}
