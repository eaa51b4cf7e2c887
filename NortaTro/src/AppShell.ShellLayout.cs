/*
 * Builds the shell in code: shared colors, flyout item states, a header bound to the user's name,
 * and routes whose titles and visibility come from bindings. Static helpers read application
 * resources, make translation bindings and pick icons per platform.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;
using NortaTro.Views;

namespace NortaTro
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();

            var baseStyle = new Style(typeof(Element));
            baseStyle.Setters.Add(new Setter { Property = Shell.BackgroundColorProperty, Value = AppResource("GARDETRAPrimaryBlue") });
            baseStyle.Setters.Add(new Setter { Property = Shell.ForegroundColorProperty, Value = Color.White });
            baseStyle.Setters.Add(new Setter { Property = Shell.TitleColorProperty, Value = AppResource("DarkYellow") });
            baseStyle.Setters.Add(new Setter { Property = Shell.DisabledColorProperty, Value = Color.FromHex("#B4FFFFFF") });
            baseStyle.Setters.Add(new Setter { Property = Shell.UnselectedColorProperty, Value = Color.FromHex("#95FFFFFF") });
            baseStyle.Setters.Add(new Setter { Property = Shell.TabBarBackgroundColorProperty, Value = AppResource("GARDETRAPrimaryBlue") });
            baseStyle.Setters.Add(new Setter { Property = Shell.TabBarForegroundColorProperty, Value = AppResource("DarkYellow") });
            baseStyle.Setters.Add(new Setter { Property = Shell.TabBarUnselectedColorProperty, Value = Color.DarkGray });
            baseStyle.Setters.Add(new Setter { Property = Shell.TabBarTitleColorProperty, Value = AppResource("DarkYellow") });
            baseStyle.Setters.Add(new Setter { Property = Shell.TabBarIsVisibleProperty, Value = false });
            resources.Add("BaseStyle", baseStyle);

            resources.Add(new Style(typeof(TabBar)) { BasedOn = baseStyle });
            resources.Add(new Style(typeof(FlyoutItem)) { BasedOn = baseStyle });

            var flyoutNormal = new VisualState { Name = "Normal" };
            flyoutNormal.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            flyoutNormal.Setters.Add(new Setter { TargetName = "FlyoutItemLabel", Property = Label.TextColorProperty, Value = Color.Black });
            var flyoutSelected = new VisualState { Name = "Selected" };
            flyoutSelected.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppResource("DarkYellow") });
            flyoutSelected.Setters.Add(new Setter { TargetName = "FlyoutItemLabel", Property = Label.TextColorProperty, Value = Color.Black });
            var flyoutStates = new VisualStateGroup { Name = "CommonStates" };
            flyoutStates.States.Add(flyoutNormal);
            flyoutStates.States.Add(flyoutSelected);
            var flyoutGroups = new VisualStateGroupList();
            flyoutGroups.Add(flyoutStates);
            var flyoutItemLayoutStyle = new Style(typeof(Layout)) { Class = "FlyoutItemLayoutStyle", ApplyToDerivedTypes = true };
            flyoutItemLayoutStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = flyoutGroups });
            resources.Add(flyoutItemLayoutStyle);

            var menuNormal = new VisualState { Name = "Normal" };
            menuNormal.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            menuNormal.Setters.Add(new Setter { TargetName = "FlyoutItemLabel", Property = Label.TextColorProperty, Value = Color.Black });
            var menuSelected = new VisualState { Name = "Selected" };
            menuSelected.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppResource("DarkYellow") });
            var menuStates = new VisualStateGroup { Name = "CommonStates" };
            menuStates.States.Add(menuNormal);
            menuStates.States.Add(menuSelected);
            var menuGroups = new VisualStateGroupList();
            menuGroups.Add(menuStates);
            var menuItemLayoutStyle = new Style(typeof(Layout)) { Class = "MenuItemLayoutStyle", ApplyToDerivedTypes = true };
            menuItemLayoutStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = menuGroups });
            resources.Add(menuItemLayoutStyle);

            Resources = resources;

            FlyoutBackgroundColor = Color.White;
            FlyoutHeaderBehavior = FlyoutHeaderBehavior.CollapseOnScroll;
            SetValue(Shell.NavBarHasShadowProperty, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.FlyoutPage.ApplyShadowProperty, true);

            var headerLabel = new Label
            {
                Padding = new Thickness(16),
                BackgroundColor = (Color)AppResource("GARDETRAPrimaryBlue"),
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)AppResource("DarkYellow"),
                VerticalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            headerLabel.SetBinding(Label.TextProperty, "UserDisplayName");
            FlyoutHeader = headerLabel;

            MenuItemTemplate = new DataTemplate(CreateMenuItemTemplate);
            FlyoutFooterTemplate = new DataTemplate(CreateFlyoutFooterTemplate);

            var loadingTab = new TabBar();
            loadingTab.Items.Add(new ShellContent { Route = "LoadingScreen", ContentTemplate = new DataTemplate(typeof(LoadingScreen)) });
            Items.Add(loadingTab);

            var loginTab = new TabBar();
            loginTab.Items.Add(new ShellContent { Route = "LoginScreen", ContentTemplate = new DataTemplate(typeof(LoginScreen)) });
            Items.Add(loginTab);

            var changePassword = new FlyoutItem { Title = "Changepassword", FlyoutItemIsVisible = false };
            changePassword.Items.Add(new ShellContent { Route = "ChangePasswordScreen", ContentTemplate = new DataTemplate(typeof(ChangePasswordScreen)) });
            Items.Add(changePassword);

            var home = new FlyoutItem
            {
                Icon = new FontImageSource { Glyph = "\uE88A", FontFamily = "MaterialDesignIcons", Color = Color.Black }
            };
            home.SetBinding(BaseShellItem.TitleProperty, Translate("Home"));
            home.Items.Add(new ShellContent { Route = "HomePageScreen", ContentTemplate = new DataTemplate(typeof(HomePageScreen)) });
            Items.Add(home);

            var orderStatus = new FlyoutItem { Icon = "order_status" };
            orderStatus.SetBinding(BaseShellItem.TitleProperty, Translate("OrderStatus"));
            orderStatus.SetBinding(FlyoutItem.IsVisibleProperty, "OrderStatusVisiblity");
            orderStatus.Items.Add(new ShellContent { Route = "OrderStatusScreen", ContentTemplate = new DataTemplate(typeof(OrderStatusScreen)) });
            Items.Add(orderStatus);

            var nonCatalog = new FlyoutItem { Icon = "noncat_icon", FlyoutDisplayOptions = FlyoutDisplayOptions.AsSingleItem };
            nonCatalog.SetBinding(BaseShellItem.TitleProperty, Translate("NonCatalogRequest"));
            nonCatalog.SetBinding(FlyoutItem.IsVisibleProperty, "NonCatVisibility");
            var nonCatalogRequest = new ShellContent
            {
                Icon = PlatformIcon("noncat_icon", "noncat_icon_small"),
                Route = "NonCatalogRequestScreen",
                ContentTemplate = new DataTemplate(CreateNonCatalogRequestPage)
            };
            nonCatalogRequest.SetBinding(BaseShellItem.TitleProperty, Translate("NonCatalogRequest"));
            nonCatalogRequest.SetBinding(BaseShellItem.IsVisibleProperty, "NonCatItemVisiblity");
            nonCatalog.Items.Add(nonCatalogRequest);
            var punchOut = new ShellContent
            {
                Icon = PlatformIcon("punch_out", "punch_out_small"),
                Route = "PunchOutScreen",
                ContentTemplate = new DataTemplate(CreatePunchOutPage)
            };
            punchOut.SetBinding(BaseShellItem.TitleProperty, Translate("PunchOut"));
            punchOut.SetBinding(BaseShellItem.IsVisibleProperty, "PunchoutVisible");
            nonCatalog.Items.Add(punchOut);
            Items.Add(nonCatalog);

            var approveOrder = new FlyoutItem
            {
                Icon = new FontImageSource { Glyph = "\uE0EE", FontFamily = "MaterialDesignIcons", Color = Color.Black }
            };
            approveOrder.SetBinding(BaseShellItem.TitleProperty, Translate("ApproveOrder"));
            approveOrder.SetBinding(FlyoutItem.IsVisibleProperty, "ApproveOrderVisibility");
            approveOrder.Items.Add(new ShellContent { Route = "ApproveOrder", ContentTemplate = new DataTemplate(CreateApproveOrderPage) });
            Items.Add(approveOrder);

            var requestorApproval = new FlyoutItem { Icon = "req_appr" };
            requestorApproval.SetBinding(BaseShellItem.TitleProperty, Translate("RequestorApproval"));
            requestorApproval.SetBinding(FlyoutItem.IsVisibleProperty, "RequestorApprovalVisibility");
            requestorApproval.Items.Add(new ShellContent { Route = "RequestorApproval", ContentTemplate = new DataTemplate(CreateRequestorApprovalPage) });
            Items.Add(requestorApproval);

            var referenceSites = new FlyoutItem
            {
                Icon = new FontImageSource { Glyph = "\uE051", FontFamily = "MaterialDesignIcons", Color = Color.Black }
            };
            referenceSites.SetBinding(BaseShellItem.TitleProperty, Translate("ReferenceSites"));
            referenceSites.SetBinding(FlyoutItem.IsVisibleProperty, "ReferencesiteVisibility");
            referenceSites.Items.Add(new ShellContent { Route = "ReferenceSiteScreen", ContentTemplate = new DataTemplate(typeof(ReferenceSitesScreen)) });
            Items.Add(referenceSites);

            var supplierOrderEntry = new FlyoutItem { Icon = "soe_icon" };
            supplierOrderEntry.SetBinding(BaseShellItem.TitleProperty, Translate("Supplier Call In"));
            supplierOrderEntry.SetBinding(FlyoutItem.IsVisibleProperty, "SupplierOrderEntryVisiblity");
            supplierOrderEntry.Items.Add(new ShellContent { Route = "SupplierOrderEntryScreen", ContentTemplate = new DataTemplate(typeof(SupplierOrderEntryScreen)) });
            Items.Add(supplierOrderEntry);

            var sourcedNonCatalog = new FlyoutItem { Icon = PlatformIcon("noncat_icon", "noncat_icon_small") };
            sourcedNonCatalog.SetBinding(BaseShellItem.TitleProperty, Translate("SourcedNonCatalogEntry"));
            sourcedNonCatalog.SetValue(FlyoutItem.IsVisibleProperty, false);
            sourcedNonCatalog.Items.Add(new ShellContent { Route = "SourcedNoncatEntry", ContentTemplate = new DataTemplate(CreateSourcedNoncatEntryPage) });
            Items.Add(sourcedNonCatalog);

            var advancedSupplierOrderEntry = new FlyoutItem { Icon = "soe_icon" };
            advancedSupplierOrderEntry.SetBinding(BaseShellItem.TitleProperty, Translate("AdvancedSupplierOrderEntry"));
            advancedSupplierOrderEntry.SetBinding(FlyoutItem.IsVisibleProperty, "AdvanceSupplierOrderEntryVisiblity");
            advancedSupplierOrderEntry.Items.Add(new ShellContent { Route = "AdvancedSupplierOrderEntry", ContentTemplate = new DataTemplate(typeof(AdvancedSupplierOrderEntry)) });
            Items.Add(advancedSupplierOrderEntry);

            var userProfile = new FlyoutItem
            {
                FlyoutDisplayOptions = FlyoutDisplayOptions.AsSingleItem,
                Icon = new FontImageSource { Glyph = "\uF02E", FontFamily = "MaterialDesignIcons", Color = Color.Black }
            };
            userProfile.SetBinding(BaseShellItem.TitleProperty, Translate("UserProfile"));
            var myAccount = new ShellContent
            {
                Route = "UserProfileScreen",
                Icon = new FontImageSource { Glyph = "\uE853", FontFamily = "MaterialDesignIcons" },
                ContentTemplate = new DataTemplate(CreateUserProfilePage)
            };
            myAccount.SetBinding(BaseShellItem.TitleProperty, Translate("MyAccount"));
            userProfile.Items.Add(myAccount);
            var orderStatusEmails = new ShellContent
            {
                Route = "OrderStatusMailScreen",
                Icon = new FontImageSource { Glyph = "\uE0BE", FontFamily = "MaterialDesignIcons" },
                ContentTemplate = new DataTemplate(CreateOrderStatusMailPage)
            };
            orderStatusEmails.SetBinding(BaseShellItem.TitleProperty, Translate("OrderStatusEmails"));
            userProfile.Items.Add(orderStatusEmails);
            var alternateApproval = new ShellContent
            {
                Route = "AlternateApproval",
                Icon = new FontImageSource { Glyph = "\uF02E", FontFamily = "MaterialDesignIcons" },
                ContentTemplate = new DataTemplate(CreateAlternateApprovalPage)
            };
            alternateApproval.SetBinding(BaseShellItem.TitleProperty, Translate("Alternateapproval"));
            userProfile.Items.Add(alternateApproval);
            Items.Add(userProfile);

            var favorites = new FlyoutItem
            {
                FlyoutDisplayOptions = FlyoutDisplayOptions.AsSingleItem,
                Icon = new FontImageSource { Glyph = "\uE87D", FontFamily = "MaterialDesignIcons", Color = Color.Red }
            };
            favorites.SetBinding(BaseShellItem.TitleProperty, Translate("Favorites"));
            var favoriteItems = new ShellContent
            {
                Route = "FavItemScreen",
                ContentTemplate = new DataTemplate(typeof(FavItemScreen)),
                Icon = new FontImageSource { Glyph = "\uE89A", FontFamily = "MaterialDesignIcons" }
            };
            favoriteItems.SetBinding(BaseShellItem.TitleProperty, Translate("FavoriteItems"));
            favorites.Items.Add(favoriteItems);
            var favoriteOrders = new ShellContent
            {
                Route = "FavouriteOrder",
                ContentTemplate = new DataTemplate(typeof(FavoriteOrder)),
                Icon = new FontImageSource { Glyph = "\uE617", FontFamily = "MaterialDesignIcons" }
            };
            favoriteOrders.SetBinding(BaseShellItem.TitleProperty, Translate("FavoriteOrders"));
            favorites.Items.Add(favoriteOrders);
            var favoritePages = new ShellContent
            {
                Route = "FavoritePagesScreen",
                ContentTemplate = new DataTemplate(typeof(FavoritePagesScreen)),
                Icon = new FontImageSource { Glyph = "\uE599", FontFamily = "MaterialDesignIcons" }
            };
            favoritePages.SetBinding(BaseShellItem.TitleProperty, Translate("FavoritePages"));
            favorites.Items.Add(favoritePages);
            Items.Add(favorites);

            var notifications = new FlyoutItem
            {
                Icon = new FontImageSource { Glyph = "\uE7F4", FontFamily = "MaterialDesignIcons", Color = Color.Black }
            };
            notifications.SetBinding(BaseShellItem.TitleProperty, Translate("Notifications"));
            notifications.SetBinding(FlyoutItem.IsVisibleProperty, "IsiOS16V");
            notifications.Items.Add(new ShellContent { Route = "NotificationScreen", ContentTemplate = new DataTemplate(typeof(NotificationScreen)) });
            Items.Add(notifications);

            Items.Add(new MenuItem());
        }

        private static object AppResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Returns the string for the current platform as a file image source, or null on any
        /// platform other than Android or iOS.
        /// </summary>
        private static ImageSource PlatformIcon(string android, string ios)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return ios;
                default:
                    return null;
            }
        }
    }
}
