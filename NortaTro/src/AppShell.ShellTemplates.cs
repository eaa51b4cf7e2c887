/*
 * Supplies the shell's page factories and builds its side-menu visuals in code. Each static
 * DataTemplate wraps a screen constructor with a fixed argument, and each private Create…Page
 * method calls CreateContent on its template, so every call builds a fresh page.
 * CreateMenuItemTemplate and CreateFlyoutFooterTemplate assemble flyout views, and the footer
 * stacks the LoadFooterTemplate output above an ActionContactFooterTemplate that is handed this
 * shell. CreateContactFooter binds its labels by property name, so they show values only once a
 * binding context with those AppShellViewModel properties is set.
 */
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
        /// The templates are static and shared by every shell instance, but they keep only the
        /// constructor lambda, so no page is held between calls.
        /// </summary>
        private static readonly DataTemplate NonCatalogRequestTemplate = new DataTemplate(() => new NonCatalogRequestScreen(true));
        private static readonly DataTemplate PunchOutTemplate = new DataTemplate(() => new PunchOutScreen(true));
        /// <summary>
        /// This template and the next build the same OrderListScreen type and differ only in the
        /// string passed to its constructor.
        /// </summary>
        private static readonly DataTemplate OrderApprovalTemplate = new DataTemplate(() => new OrderListScreen("OrderApproval"));
        private static readonly DataTemplate RequestorApprovalTemplate = new DataTemplate(() => new OrderListScreen("RequestorApproval"));
        private static readonly DataTemplate SourcedNoncatEntryTemplate = new DataTemplate(() => new SourcedNoncatEntry(true));
        private static readonly DataTemplate UserProfileTemplate = new DataTemplate(() => new UserProfileScreen(true));
        private static readonly DataTemplate OrderStatusMailTemplate = new DataTemplate(() => new OrderStatusMailScreen(true));
        private static readonly DataTemplate AlternateApprovalTemplate = new DataTemplate(() => new AlternateApproval(true));

        /// <summary>
        /// Each call runs the template's lambda again, so repeated calls return separate page
        /// instances, typed as object.
        /// </summary>
        private object CreateNonCatalogRequestPage()
        {
            return NonCatalogRequestTemplate.CreateContent();
        }

        private object CreatePunchOutPage()
        {
            return PunchOutTemplate.CreateContent();
        }

        private object CreateApproveOrderPage()
        {
            return OrderApprovalTemplate.CreateContent();
        }

        private object CreateRequestorApprovalPage()
        {
            return RequestorApprovalTemplate.CreateContent();
        }

        private object CreateSourcedNoncatEntryPage()
        {
            return SourcedNoncatEntryTemplate.CreateContent();
        }

        private object CreateUserProfilePage()
        {
            return UserProfileTemplate.CreateContent();
        }

        private object CreateOrderStatusMailPage()
        {
            return OrderStatusMailTemplate.CreateContent();
        }

        private object CreateAlternateApprovalPage()
        {
            return AlternateApprovalTemplate.CreateContent();
        }

        /// <summary>
        /// Side-menu entry for a MenuItem: its text in a label named FlyoutItemLabel, which the
        /// MenuItemLayoutStyle visual states colour.
        /// </summary>
        private object CreateMenuItemTemplate()
        {
            var layout = new Grid { StyleClass = new[] { "MenuItemLayoutStyle" } };
            var label = new Label { Margin = new Thickness(20, 0, 0, 0), VerticalTextAlignment = TextAlignment.Center };
            // The binding path is resolved against the grid's binding context, so the label shows
            // the Text of the MenuItem that the entry is built for.
            label.SetBinding(Label.TextProperty, nameof(MenuItem.Text));
            layout.Children.Add(label);
            // The grid gets its own name scope so the label can be found by the name
            // FlyoutItemLabel, which is how visual-state setters in the style class target it;
            // without the registration that lookup finds nothing.
            var names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(layout, names);
            ((Xamarin.Forms.Internals.INameScope)names).RegisterName("FlyoutItemLabel", label);
            return layout;
        }

        /// <summary>
        /// The side-menu footer: the scan and launch rows under the menu items, then the
        /// refresh/logout bar and the contact block.
        /// </summary>
        private object CreateFlyoutFooterTemplate()
        {
            var footer = new StackLayout { Spacing = 0 };
            // Order matters: the scan and launch rows come first, then the contact block, stacked
            // with no spacing between them.
            footer.Children.Add(LoadFooterTemplate());
            // The shell is passed through parentValues, and the cast throws InvalidCastException
            // if the loaded content is not a View.
            footer.Children.Add((View)new ActionContactFooterTemplate { parentValues = new object[] { this } }.LoadDataTemplate());
            return footer;
        }

        private static View CreateContactFooter()
        {
            var versionLabel = new Label();
            // nameof keeps the binding path in step with the view-model property name at compile
            // time, though the binding itself is still resolved at run time.
            versionLabel.SetBinding(Label.TextProperty, nameof(AppShellViewModel.AppVersion));

            var phoneLabel = new Label();
            phoneLabel.SetBinding(Label.TextProperty, nameof(AppShellViewModel.WAL_PHONE_NUM));
            var phoneTap = new TapGestureRecognizer();
            // The phone and email taps bind the same command with no parameter, so both run
            // identical logic.
            phoneTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AppShellViewModel.ContactUsCmd));
            phoneLabel.GestureRecognizers.Add(phoneTap);

            var emailLabel = new Label();
            emailLabel.SetBinding(Label.TextProperty, nameof(AppShellViewModel.WAL_EMAIL_ID));
            var emailTap = new TapGestureRecognizer();
            emailTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AppShellViewModel.ContactUsCmd));
            emailLabel.GestureRecognizers.Add(emailTap);

            return new StackLayout { Children = { versionLabel, phoneLabel, emailLabel } };
        }
    }
}
