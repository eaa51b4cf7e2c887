/*
 * Builds the application shell: after the XAML loads, it creates a shared view model, stores it on
 * App and binds to it. Menu visibility flags come from one access lookup, except two that are
 * cleared outright. It also subscribes to cart refresh messages and registers navigation routes
 * that depend on which server URL is configured. Two helpers switch the current shell item by
 * index or by title.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;
using NortaTro.Views;
using NortaTro.Resources;
using NortaTro.Views.LandingPage;
using NortaTro.Views.ApproveOrderPage;
using NortaTro.Views.PunchOutPage;
using NortaTro.Views.UserProfilePage;
using NortaTro.Views.OrderStatusPage;
using NortaTro.Views.AdvanceSupplierOrderEntry;
using NortaTro.Views.SearchPage;
using NortaTro.Views.ShoppingBadge;
using AWXamarinEssentials;
using NortaTro.Views.RequestorApproval;
using NortaTro.Views.References;
using NortaTro.Views.NonCatalogItems;
using NortaTro.Views.SupplierOrderEntry;

namespace NortaTro
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            // Runs first so the XAML-defined shell items exist before the binding context is set.
            InitializeComponent();

            App.DUIMage = new DUImage(Prism.PrismClient.Favicon());
            App.AppShellVMOBj = new AppShellViewModel() { ImageSource = App.UserImage };
            this.BindingContext = App.AppShellVMOBj;
            App.AppShellVMOBj.OrderStatusVisiblity = false;
            App.AppShellVMOBj.NonCatVisibility = false;

            var productAccess = App.AppShellVMOBj.GetAccess();
            App.AppShellVMOBj.NonCatItemVisiblity = productAccess.NonCatalogItemAccess;
            App.AppShellVMOBj.PunchoutVisible = productAccess.PunchoutAccess;
            App.AppShellVMOBj.ApproveOrderVisibility = productAccess.ApproverAccess;
            // Either flag is enough, so a user with approver access alone still sees requestor
            // approval.
            App.AppShellVMOBj.RequestorApprovalVisibility = productAccess.RequestorAccess || productAccess.ApproverAccess;
            App.AppShellVMOBj.ReferencesiteVisibility = productAccess.ReferenceWebAccess;
            App.AppShellVMOBj.SupplierOrderEntryVisiblity = productAccess.SupplierOrderEntryAccess;
            App.AppShellVMOBj.AdvanceSupplierOrderEntryVisiblity = productAccess.AdvanceSupplierOrderEntryAccess;

            // Refresh the cart count whenever an update is announced
            BindingContext = App.AppShellVMOBj;
            // The message payload is ignored; any exception from the count lookup is swallowed so
            // it never leaves the callback.
            MessagingCenter.Subscribe<string>(this, App.MessageKeys.CART_COUNT_REFRESH, message =>
            {
                try
                {
                    App.AppShellVMOBj.GetShoppingCartCount();
                }
                catch (Exception)
                {
                }
            });

            // The two route sets are exclusive: the supplier server gets only the supplier order
            // entry route, and any other server gets the other three.
            if (App.DU_SERVER_URL == App.SUPPLIER_DU_SERVER_URL)
            {
                Routing.RegisterRoute("SupplierOrderEntryPage", typeof(SupplierOrderEntryPage));
            }
            else
            {
                Routing.RegisterRoute("OrderStatusPage", typeof(OrderStatusPage));
                Routing.RegisterRoute("NonCatalogCategoryAreaPage", typeof(NonCatalogCategoryAreaPage));
                Routing.RegisterRoute("AdvanceSupplierOrderEntryPage", typeof(AdvanceSupplierOrderEntryPage));
            }

        }
        /// <summary>
        /// idx must be a valid index into the current item's Items.
        /// </summary>
        private void JumpToShoppingCart(string s, int idx)
        {
            // CurrentItem is of type ShellItem
            this.CurrentItem = (ShellItem)CurrentItem.Items[idx];
        }
        void JumpToUserProfile(string s)
        {
            // First throws InvalidOperationException if no item's title equals the localized
            // UserProfile string.
            this.CurrentItem = this.Items.Where(x => x.Title == AppResources.UserProfile).First();
        }
    }
}
