using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using NortaTro.ViewModels;
using NortaTro.Views;

namespace NortaTro
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Prebuilt templates construct a fresh page each time they are used; the two approval
        /// templates share OrderListScreen and differ only by the mode string.
        /// </summary>
        private static readonly DataTemplate NonCatalogRequestTemplate = new DataTemplate(() => new NonCatalogRequestScreen(true));
        private static readonly DataTemplate PunchOutTemplate = new DataTemplate(() => new PunchOutScreen(true));
        private static readonly DataTemplate OrderApprovalTemplate = new DataTemplate(() => new OrderListScreen("OrderApproval"));
        private static readonly DataTemplate RequestorApprovalTemplate = new DataTemplate(() => new OrderListScreen("RequestorApproval"));
        private static readonly DataTemplate SourcedNoncatEntryTemplate = new DataTemplate(() => new SourcedNoncatEntry(true));
        private static readonly DataTemplate UserProfileTemplate = new DataTemplate(() => new UserProfileScreen(true));
        private static readonly DataTemplate OrderStatusMailTemplate = new DataTemplate(() => new OrderStatusMailScreen(true));
        private static readonly DataTemplate AlternateApprovalTemplate = new DataTemplate(() => new AlternateApproval(true));

        public AppShell()
        {
            InitializeComponent();


            // BindingContext is only an AppShellViewModel if the XAML set one in
            // InitializeComponent; otherwise the version text is never set.
            AppShellViewModel context = BindingContext as AppShellViewModel;
            if (context != null)
            {
                // The leading space and "Version-" prefix are part of the bound text, so 1.2.0
                // shows as " Version-1.2.0".
                context.AppVersion = $" Version-{VersionTracking.CurrentVersion}";
            }
            // Falls back to the shell itself when the XAML set no context, so bindings still
            // resolve against something non-null.
            BindingContext ??= this;

            // The callback re-reads BindingContext when it runs rather than capturing the earlier
            // context, so it acts on whatever context is current at that moment.
            new EcoLogic().SetTelDetail((tel, email) =>
            {
                if (BindingContext is AppShellViewModel context2)
                {
                    context2.WAL_PHONE_NUM = tel;
                    context2.WAL_EMAIL_ID = email;
                    // Once the phone and email are known, the contact action runs straight away,
                    // but only if the command exists and reports it can execute.
                    if (context2.ContactUsCmd?.CanExecute(null) ?? false)
                    {
                        context2.ContactUsCmd?.Execute(null);
                    }
                }
            });

            this.RegisterRoutes();
        }

        /// <summary>
        /// Builds a version, phone and email footer whose bindings resolve against the inherited
        /// BindingContext; tapping phone or email both invoke the same ContactUsCmd.
        /// </summary>
        private static View CreateContactFooter()
        {
            var versionLabel = new Label();
            versionLabel.SetBinding(Label.TextProperty, nameof(AppShellViewModel.AppVersion));

            var phoneLabel = new Label();
            phoneLabel.SetBinding(Label.TextProperty, nameof(AppShellViewModel.WAL_PHONE_NUM));
            var phoneTap = new TapGestureRecognizer();
            // Binding the command by name means taps do nothing until the context exposes
            // ContactUsCmd.
            phoneTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AppShellViewModel.ContactUsCmd));
            phoneLabel.GestureRecognizers.Add(phoneTap);

            var emailLabel = new Label();
            emailLabel.SetBinding(Label.TextProperty, nameof(AppShellViewModel.WAL_EMAIL_ID));
            var emailTap = new TapGestureRecognizer();
            emailTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AppShellViewModel.ContactUsCmd));
            emailLabel.GestureRecognizers.Add(emailTap);

            return new StackLayout { Children = { versionLabel, phoneLabel, emailLabel } };
        }

        /// <summary>
        /// Registers every pushed page by its type name, so navigation must use nameof of the same
        /// type; registering one name twice throws.
        /// </summary>
        private void RegisterRoutes()
        {
            // Pan keeps the Android window size fixed and shifts content up, so focused inputs
            // stay visible above the soft keyboard.
            var keyboardSettings = Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>();
            keyboardSettings.UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);

            Routing.RegisterRoute(nameof(DashboardScreen), typeof(DashboardScreen));
            Routing.RegisterRoute(nameof(ItemMaster), typeof(ItemMaster));
            Routing.RegisterRoute(nameof(SelectWarehouse), typeof(SelectWarehouse));
            Routing.RegisterRoute(nameof(DataChecks), typeof(DataChecks));
            Routing.RegisterRoute(nameof(PHnDelete), typeof(PHnDelete));
            Routing.RegisterRoute(nameof(SrcBarcode), typeof(SrcBarcode));
            Routing.RegisterRoute(nameof(SoldToAddress), typeof(SoldToAddress));
            Routing.RegisterRoute(nameof(VendorSelection), typeof(VendorSelection));
            Routing.RegisterRoute(nameof(EquipmentForOrder), typeof(EquipmentForOrder));
            Routing.RegisterRoute(nameof(ShipToAddress), typeof(ShipToAddress));
            Routing.RegisterRoute(nameof(DetailedFilters), typeof(DetailedFilters));
            Routing.RegisterRoute(nameof(ExtraFeatures), typeof(ExtraFeatures));
            Routing.RegisterRoute(nameof(ErpOrderInputScreen), typeof(ErpOrderInputScreen));
            Routing.RegisterRoute(nameof(InrSelection), typeof(InrSelection));
            Routing.RegisterRoute(nameof(InvLineDetails), typeof(InvLineDetails));
            Routing.RegisterRoute(nameof(PreferenceSelect), typeof(PreferenceSelect));
            Routing.RegisterRoute(nameof(ConfigScreen), typeof(ConfigScreen));
            Routing.RegisterRoute(nameof(InvoiceListScreen), typeof(InvoiceListScreen));
            Routing.RegisterRoute(nameof(InvoiceList), typeof(InvoiceList));
            Routing.RegisterRoute(nameof(InvoiceDetailScreen), typeof(InvoiceDetailScreen));
            Routing.RegisterRoute(nameof(SignatureCaptureWindow), typeof(SignatureCaptureWindow));
            Routing.RegisterRoute(nameof(ValueCodeItemList), typeof(ValueCodeItemList));
            Routing.RegisterRoute(nameof(CommentListScreen), typeof(CommentListScreen));
            Routing.RegisterRoute(nameof(DashBoardCommentList), typeof(DashBoardCommentList));
            Routing.RegisterRoute(nameof(PoMasterScreen), typeof(PoMasterScreen));
            Routing.RegisterRoute(nameof(PoDetailScreen), typeof(PoDetailScreen));
            Routing.RegisterRoute(nameof(RequestorList), typeof(RequestorList));
            Routing.RegisterRoute(nameof(EmailScreen), typeof(EmailScreen));
            Routing.RegisterRoute(nameof(OrderInputAddNotes), typeof(OrderInputAddNotes));
            Routing.RegisterRoute(nameof(FindLocationScreen), typeof(FindLocationScreen));
            Routing.RegisterRoute(nameof(NonCatMatrixEntry), typeof(NonCatMatrixEntry));
            Routing.RegisterRoute(nameof(MixedOrderWorkflowScreen), typeof(MixedOrderWorkflowScreen));
            Routing.RegisterRoute(nameof(MixedOrderQtyConsoleScreen), typeof(MixedOrderQtyConsoleScreen));
            Routing.RegisterRoute(nameof(CartItemFilterScreen), typeof(CartItemFilterScreen));
            Routing.RegisterRoute(nameof(ResendOptions), typeof(ResendOptions));
            Routing.RegisterRoute(nameof(NonCatManualQuickEntry), typeof(NonCatManualQuickEntry));
            Routing.RegisterRoute(nameof(NonCatalogConfigure), typeof(NonCatalogConfigure));
            Routing.RegisterRoute(nameof(DecisionCenterScreeen), typeof(DecisionCenterScreeen));
            Routing.RegisterRoute(nameof(LottieAnimationScreen), typeof(LottieAnimationScreen));
        }
    }
}
