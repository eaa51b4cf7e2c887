/*
 * Sets up the shopping-cart page around the shared ShoppingCartViewModel singleton and keeps that
 * view model's current order in step with the selected supplier. The constructor binds the page to
 * the singleton and hands it the page and its Navigation. It then hooks the singleton's store and
 * barcode events. UpdateLog and UpdateSupplierInfo read the singleton's InventoryBO and Supplier,
 * so those must be set before either is called.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;
using NortaTro.Configurations;
using NortaTro.Helpers;
using NortaTro.DataAccess;
using NortaTro.ViewModels;
using NortaTro.Services;
using NortaTro.Screens;
using Plugin.Media;
using NortaTro.Validations;
using Plugin.Media.Abstractions;
using NortaTro.DataObjects;
using NortaTro.CustomViews;
using NortaTro.Popups;
using Rg.Plugins.Popup.Services;
using NortaTro.Barcode;
using NortaTro.BOs;
using NortaTro.Messages;
using NortaTro.Models;
using NortaTro.Services.SerialScanner;
using Xamarin.Essentials;
using NortaTro.FlowListView;
using NortaTro.Validations.BarCode;
using NortaTro.Commands;
using NortaTro.Validations.MRP;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingCartScreen : ContentPage
    {
        /// <summary>
        /// SubscribeMessages runs before the binding context is set; FromShoppingCart is set true
        /// only after the connectivity check.
        /// </summary>
        public ShoppingCartScreen()
        {
            InitializeComponent();
            this.Title = AppResources.TitleShoppingCart;

            SubscribeMessages();

            // Each new ShoppingCartScreen rebinds the same singleton and overwrites its Navigation
            // and Page, so the view model always points at the most recently built page.
            BindingContext = ShoppingCartViewModel.Instance;
            ShoppingCartViewModel.Instance.Navigation = Navigation;

            ShoppingCartViewModel.Instance.StoreChanged += Instance_StoreChanged;
            ShoppingCartViewModel.Instance.InventoryBarCodeChanged += Instance_InventoryBarCodeChanged;
            ShoppingCartViewModel.Instance.Page = this;

            ShoppingCartViewModel.Instance.NotifyIfNotConnected();
            ShoppingCartViewModel.Instance.FromShoppingCart = true;
        }

        /// <summary>
        /// A change of inventory barcode reruns the page's scan handling; exceptions are caught
        /// here and go no further.
        /// </summary>
        private void Instance_InventoryBarCodeChanged(object sender, EventArgs e)
        {

            try
            {

                TappedScanCommand();


            }
            catch (Exception ex)
            {
            }




        }

        private async void Instance_StoreChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes one log line for the current InventoryBO and does nothing when it is null. Labels
        /// are joined with no space, e.g. pack "6", ID "A1", name "Milk" gives "before add- Item
        /// Pack.6:Item IDA1:Item NameMilk".
        /// </summary>
        public void UpdateLog()
        {
            try
            {
                if (ShoppingCartViewModel.Instance.InventoryBO != null)
                {
                    FileLogWriter.WriteLog("before add- Item Pack." + ShoppingCartViewModel.Instance.InventoryBO.sPackSize + ":" + "Item ID" + ShoppingCartViewModel.Instance.InventoryBO.sItemID + ":" + "Item Name" + ShoppingCartViewModel.Instance.InventoryBO.sItemdesc
                    , ShoppingCartViewModel.Instance.InventoryBO.sItemID, ShoppingCartViewModel.Instance.InventoryBO.fItemMargin);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The supplier is read through the bound context and through Instance; these are the same
        /// object because the constructor binds Instance.
        /// </summary>
        public async void UpdateSupplierInfo()
        {
            try
            {

                ShoppingCartViewModel sc = BindingContext as ShoppingCartViewModel;
                if (sc.Supplier != null)
                {
                    // For example, corporate group "Group A" and description "North" give "Group A
                    // (North)".
                    ShoppingCartViewModel.Instance.CurrentOrderDetails.SupplierDescription = sc.Supplier.Supplier_CorporateOrBuyinggroup + " (" + sc.Supplier.Supplier_Description + ")";
                    // Without a branch ID the supplier ID alone becomes the current key, and the
                    // order's SupplierBranchID takes the supplier's empty branch ID.
                    if (string.IsNullOrEmpty(ShoppingCartViewModel.Instance.Supplier.Supplier_BranchID))
                    {
                        ZenrilinContext.Instance.currentSupplierBranchID = ShoppingCartViewModel.Instance.Supplier.Supplier_ID;
                        ShoppingCartViewModel.Instance.CurrentOrderDetails.SupplierID = ShoppingCartViewModel.Instance.Supplier.Supplier_ID;
                        ShoppingCartViewModel.Instance.CurrentOrderDetails.SupplierBranchID = ShoppingCartViewModel.Instance.Supplier.Supplier_BranchID;
                    }
                    else
                    {
                        // For example, branch "B2" and supplier "S9" give the key "B2_S9".
                        ZenrilinContext.Instance.currentSupplierBranchID = ShoppingCartViewModel.Instance.Supplier.Supplier_BranchID + "_" + ShoppingCartViewModel.Instance.Supplier.Supplier_ID;
                        ShoppingCartViewModel.Instance.CurrentOrderDetails.SupplierID = ShoppingCartViewModel.Instance.Supplier.Supplier_ID;
                        ShoppingCartViewModel.Instance.CurrentOrderDetails.SupplierBranchID = ShoppingCartViewModel.Instance.Supplier.Supplier_BranchID;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go to analytics rather than being rethrown. This includes a
                // BindingContext that is not a ShoppingCartViewModel, whose null cast fails on
                // sc.Supplier.
                AnalyticsHelper.SendException(ex);
            }
        }




    }
}
