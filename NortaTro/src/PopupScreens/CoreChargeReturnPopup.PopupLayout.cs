/*
 * Builds the core-charge return popup's view tree in code and ties its controls to the view model
 * through bindings by property name, so values flow from the page's BindingContext rather than
 * being set here. BuildLayout also creates the named fields ServicePicker, Weight, PackagePicker,
 * ShipDate and dtshipdate, and assigns the page's Content last.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using NortaTro.ViewModels;
using NortaTro.Resources;

namespace NortaTro.PopupScreens
{
    public partial class CoreChargeReturnPopup : PopupPage
    {
        /// <summary>
        /// Those named fields are assigned only here, so this must run before anything reads them;
        /// running it again would replace both them and Content.
        /// </summary>
        private void BuildLayout()
        {
            var closeTap = new TapGestureRecognizer();
            // The command is bound on the recognizer, not the image; the recognizer picks up the
            // image's BindingContext once it is added to GestureRecognizers.
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CoreChargeReturnVM.ClosebtnCmd));
            var closeIcon = new Image();
            closeIcon.GestureRecognizers.Add(closeTap);

            var header = new StackLayout { Children = { closeIcon } };
            // While IsLoading is true the header ignores touches, so the close icon can't be
            // tapped mid-load; the Cancel button below carries no such binding.
            header.SetBinding(VisualElement.InputTransparentProperty, nameof(CoreChargeReturnVM.IsLoading));

            var dropoffTap = new TapGestureRecognizer();
            dropoffTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CoreChargeReturnVM.DropoffAtFdxCmd));
            var dropoffCheck = new CheckBox();
            dropoffCheck.SetBinding(CheckBox.IsCheckedProperty, nameof(CoreChargeReturnVM.DropoffFdxChecked));
            var dropoffOption = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { dropoffCheck } };
            // The tap is on the whole row, so a tap anywhere on it runs DropoffAtFdxCmd, while the
            // check box shows DropoffFdxChecked.
            dropoffOption.GestureRecognizers.Add(dropoffTap);

            var pickupTap = new TapGestureRecognizer();
            pickupTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CoreChargeReturnVM.SchedulePickupCmd));
            var pickupCheck = new CheckBox();
            pickupCheck.SetBinding(CheckBox.IsCheckedProperty, nameof(CoreChargeReturnVM.SchdChkd));
            var pickupOption = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { pickupCheck } };
            pickupOption.GestureRecognizers.Add(pickupTap);

            var options = new StackLayout { Children = { dropoffOption, pickupOption } };
            // Blocks both option rows while IsLoading is true, the same way as the header.
            options.SetBinding(VisualElement.InputTransparentProperty, nameof(CoreChargeReturnVM.IsLoading));

            // The views the popup's code uses carry their field name as StyleId, as x:Name gives it in XAML.
            ServicePicker = new Picker { StyleId = nameof(ServicePicker) };
            ServicePicker.SetBinding(Picker.ItemsSourceProperty, nameof(CoreChargeReturnVM.ServiceTypeList));
            ServicePicker.SetBinding(Picker.SelectedItemProperty, nameof(CoreChargeReturnVM.SelectedServiceType));
            var serviceError = new Label();
            serviceError.SetBinding(VisualElement.IsVisibleProperty, nameof(CoreChargeReturnVM.ServiceTypeError));

            Weight = new BorderlessEntry { StyleId = nameof(Weight) };
            Weight.SetBinding(Entry.TextProperty, nameof(CoreChargeReturnVM.Weight));
            var weightValidation = new NumericValidationBehavior();
            // A behavior does not inherit the BindingContext of the view it is attached to, so the
            // maximum is read from the Weight entry's own BindingContext through an explicit
            // source.
            weightValidation.SetBinding(NumericValidationBehavior.MaximumValueProperty,
                new Binding("BindingContext." + nameof(CoreChargeReturnVM.MaxWeight), source: Weight));
            Weight.Behaviors.Add(weightValidation);
            var weightError = new Label();
            // Text and visibility come from separate properties, so the message can change while
            // its visibility is set on its own.
            weightError.SetBinding(Label.TextProperty, nameof(CoreChargeReturnVM.WeightErrorMsg));
            weightError.SetBinding(VisualElement.IsVisibleProperty, nameof(CoreChargeReturnVM.WeightError));

            PackagePicker = new Picker { StyleId = nameof(PackagePicker) };
            // Besides being enabled or disabled by the view model, the picker lists
            // FilteredPackageTypeList, not a full list, and takes its title from PackageTitle.
            PackagePicker.SetBinding(VisualElement.IsEnabledProperty, nameof(CoreChargeReturnVM.IsPackagePickerEnabled));
            PackagePicker.SetBinding(Picker.TitleProperty, nameof(CoreChargeReturnVM.PackageTitle));
            PackagePicker.SetBinding(Picker.ItemsSourceProperty, nameof(CoreChargeReturnVM.FilteredPackageTypeList));
            PackagePicker.SetBinding(Picker.SelectedItemProperty, nameof(CoreChargeReturnVM.SelectedPackageType));
            var packageError = new Label();
            packageError.SetBinding(VisualElement.IsVisibleProperty, nameof(CoreChargeReturnVM.PackageTypeError));

            ShipDate = new BorderlessEntry { StyleId = nameof(ShipDate) };
            ShipDate.SetBinding(Entry.TextProperty, nameof(CoreChargeReturnVM.ShipDate));
            // Unlike ShipDate, whose Text is bound, dtshipdate gets no binding here.
            dtshipdate = new DatePicker { StyleId = nameof(dtshipdate) };
            var dateError = new Label();
            dateError.SetBinding(VisualElement.IsVisibleProperty, nameof(CoreChargeReturnVM.DateError));

            var cancelButton = new Button { Text = AppResources.Cancel };
            cancelButton.SetBinding(Button.CommandProperty, nameof(CoreChargeReturnVM.ClosebtnCmd));
            var submitButton = new Button { Text = AppResources.Submit };
            submitButton.SetBinding(Button.CommandProperty, nameof(CoreChargeReturnVM.SubmitCommand));
            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { cancelButton, submitButton } };

            var loadingIndicator = new ActivityIndicator();
            // Both running and visibility follow IsLoading, so the spinner shows only during
            // loading.
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(CoreChargeReturnVM.IsLoading));
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(CoreChargeReturnVM.IsLoading));

            // Both children sit in the grid's default cell, and the indicator, added later, is
            // drawn over the scroll view.
            Content = new Grid
            {
                Children =
                {
                    new ScrollView
                    {
                        // Child order is the on-screen order from top to bottom, which keeps each
                        // error label directly under the field it reports on.
                        Content = new StackLayout
                        {
                            Children =
                            {
                                header,
                                options,
                                ServicePicker,
                                serviceError,
                                Weight,
                                weightError,
                                PackagePicker,
                                packageError,
                                ShipDate,
                                dtshipdate,
                                dateError,
                                buttons
                            }
                        }
                    },
                    loadingIndicator
                }
            };
        }
    }
}
