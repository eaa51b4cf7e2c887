/*
 * Builds the form in code; inputs bind two-way and numeric validity flows one-way to the view
 * model.
 */
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class ObrorelForm_Key : ContentPage
    {
        private void InitializeComponent()
        {
            StoreNo_Entry = new Entry { Placeholder = "Store Number", Keyboard = Keyboard.Numeric };
            StoreNo_Entry.SetBinding(Entry.TextProperty, nameof(ObrorelKeyFormViewModel.StoreNumber), BindingMode.TwoWay);
            var storeNumberValidation = new NumericValidationBehavior();
            storeNumberValidation.SetBinding(ValidationBehavior.IsValidProperty, nameof(ObrorelKeyFormViewModel.IsStoreNumberValid), BindingMode.OneWayToSource);
            StoreNo_Entry.Behaviors.Add(storeNumberValidation);

            Department_Picker = new Picker { Title = "Department" };
            Department_Picker.SetBinding(Picker.ItemsSourceProperty, nameof(ObrorelKeyFormViewModel.DepartmentList));
            Department_Picker.SetBinding(Picker.SelectedItemProperty, nameof(ObrorelKeyFormViewModel.Department), BindingMode.TwoWay);

            KeyBandColor_Picker = new Picker { Title = "Key Band Color" };
            KeyBandColor_Picker.SetBinding(Picker.ItemsSourceProperty, nameof(ObrorelKeyFormViewModel.ColorCodeList));
            KeyBandColor_Picker.SetBinding(Picker.SelectedItemProperty, nameof(ObrorelKeyFormViewModel.ColorCode), BindingMode.TwoWay);

            var keyOrChangeToolGroup = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new RadioButton { Content = "Key", Value = "Key" },
                    new RadioButton { Content = "Change Tool", Value = "Change Tool" }
                }
            };
            RadioButtonGroup.SetGroupName(keyOrChangeToolGroup, "KeyOrChangeTool");
            keyOrChangeToolGroup.SetBinding(RadioButtonGroup.SelectedValueProperty, nameof(ObrorelKeyFormViewModel.KeyOrChangeTool), BindingMode.TwoWay);

            QTY_Entry = new Entry { Placeholder = "Quantity", Keyboard = Keyboard.Numeric };
            QTY_Entry.SetBinding(Entry.TextProperty, nameof(ObrorelKeyFormViewModel.Quantity), BindingMode.TwoWay);
            var quantityValidation = new NumericValidationBehavior();
            quantityValidation.SetBinding(ValidationBehavior.IsValidProperty, nameof(ObrorelKeyFormViewModel.IsQuantityValid), BindingMode.OneWayToSource);
            QTY_Entry.Behaviors.Add(quantityValidation);

            KeyNo_Entry = new Entry { Placeholder = "Key Number" };
            KeyNo_Entry.SetBinding(Entry.TextProperty, nameof(ObrorelKeyFormViewModel.KeyNumber), BindingMode.TwoWay);

            var cancelButton = new Button { Text = "Cancel" };
            cancelButton.SetBinding(Button.CommandProperty, nameof(ObrorelKeyFormViewModel.CancelClickedCommand));

            var submitButton = new Button { Text = "Submit" };
            submitButton.SetBinding(Button.CommandProperty, nameof(ObrorelKeyFormViewModel.SubmitClickedCommand));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 20,
                    Spacing = 10,
                    Children =
                    {
                        new Label { Text = "Store Number" },
                        StoreNo_Entry,
                        new Label { Text = "Department" },
                        Department_Picker,
                        new Label { Text = "Key Band Color" },
                        KeyBandColor_Picker,
                        keyOrChangeToolGroup,
                        new Label { Text = "Quantity" },
                        QTY_Entry,
                        new Label { Text = "Key Number" },
                        KeyNo_Entry,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { cancelButton, submitButton }
                        }
                    }
                }
            };
        }
    }
}
