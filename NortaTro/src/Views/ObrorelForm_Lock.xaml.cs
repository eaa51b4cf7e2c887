/*
 * Builds a lock order form in code, binding entries and pickers two-way to the view model,
 * reporting validation through behaviors, and turning lock style edits into a filter command for a
 * suggestion list.
 */
using System;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using NortaTro.Converter;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ObrorelForm_Lock : ContentPage
    {
        /// <summary>
        /// Set only inside InitializeComponent; each is also registered in the page's name scope
        /// under its field name.
        /// </summary>
        Entry StoreNo_Entry, QTY_Entry, KeyNo_Entry, LockStyle_Entry;
        Picker Department_Picker, KeyBandColor_Picker, Lock_Type;
        CollectionView LockStyleSuggestionList;

        /// <summary>
        /// Controls exist only after this call; touching them earlier throws a null reference.
        /// </summary>
        public ObrorelForm_Lock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code; every binding uses a relative path, so it resolves only once
        /// BindingContext is set to the view model.
        /// </summary>
        private void InitializeComponent()
        {
            StoreNo_Entry = new Entry { Placeholder = "Store Number", Keyboard = Keyboard.Numeric };
            StoreNo_Entry.SetBinding(Entry.TextProperty, nameof(ObrorelLockFormViewModel.StoreNumber), BindingMode.TwoWay);
            var storeNumberValidation = new TextValidationBehavior { MinimumLength = 1 };
            storeNumberValidation.SetBinding(ValidationBehavior.IsValidProperty, nameof(ObrorelLockFormViewModel.IsStoreNumberValid));
            StoreNo_Entry.Behaviors.Add(storeNumberValidation);

            Department_Picker = new Picker { Title = "Department" };
            Department_Picker.SetBinding(Picker.ItemsSourceProperty, nameof(ObrorelLockFormViewModel.DepartmentList));
            Department_Picker.SetBinding(Picker.SelectedItemProperty, nameof(ObrorelLockFormViewModel.Department), BindingMode.TwoWay);

            KeyBandColor_Picker = new Picker { Title = "Key Band Color" };
            KeyBandColor_Picker.SetBinding(Picker.ItemsSourceProperty, nameof(ObrorelLockFormViewModel.ColorCodeList));
            KeyBandColor_Picker.SetBinding(Picker.SelectedItemProperty, nameof(ObrorelLockFormViewModel.ColorCode), BindingMode.TwoWay);

            Lock_Type = new Picker { Title = "Lock Type" };
            Lock_Type.SetBinding(Picker.ItemsSourceProperty, nameof(ObrorelLockFormViewModel.LockTypeList));
            Lock_Type.SetBinding(Picker.SelectedItemProperty, nameof(ObrorelLockFormViewModel.LockType), BindingMode.TwoWay);

            QTY_Entry = new Entry { Placeholder = "Quantity", Keyboard = Keyboard.Numeric };
            QTY_Entry.SetBinding(Entry.TextProperty, nameof(ObrorelLockFormViewModel.Quantity), BindingMode.TwoWay);
            var quantityValidation = new NumericValidationBehavior { MinimumValue = 1 };
            quantityValidation.SetBinding(ValidationBehavior.IsValidProperty, nameof(ObrorelLockFormViewModel.IsQuantityValid));
            QTY_Entry.Behaviors.Add(quantityValidation);

            KeyNo_Entry = new Entry { Placeholder = "Key Number" };
            KeyNo_Entry.SetBinding(Entry.TextProperty, nameof(ObrorelLockFormViewModel.KeyNumber), BindingMode.TwoWay);
            var keyNumberValidation = new TextValidationBehavior { MinimumLength = 1 };
            keyNumberValidation.SetBinding(ValidationBehavior.IsValidProperty, nameof(ObrorelLockFormViewModel.IsKeyNumberValid));
            KeyNo_Entry.Behaviors.Add(keyNumberValidation);

            LockStyle_Entry = new Entry { Placeholder = "Lock Style" };
            LockStyle_Entry.SetBinding(Entry.TextProperty, nameof(ObrorelLockFormViewModel.LockStyle), BindingMode.TwoWay);
            var filterBehavior = new EventToCommandBehavior { EventName = nameof(Entry.TextChanged), EventArgsConverter = new TextChangedEventArgsConverter() };
            filterBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(ObrorelLockFormViewModel.FilterList));
            LockStyle_Entry.Behaviors.Add(filterBehavior);

            LockStyleSuggestionList = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemTemplate = new DataTemplate(() =>
                {
                    var suggestionLabel = new Label { Padding = new Thickness(10, 5) };
                    suggestionLabel.SetBinding(Label.TextProperty, ".");
                    return suggestionLabel;
                })
            };
            LockStyleSuggestionList.SetBinding(VisualElement.IsVisibleProperty, nameof(ObrorelLockFormViewModel.LockCodeSuggestionListVisible));
            LockStyleSuggestionList.SetBinding(VisualElement.HeightRequestProperty, nameof(ObrorelLockFormViewModel.LockStyleHeight));
            LockStyleSuggestionList.SetBinding(ItemsView.ItemsSourceProperty, nameof(ObrorelLockFormViewModel.LockStyleSuggestionList));
            LockStyleSuggestionList.SetBinding(SelectableItemsView.SelectedItemProperty, nameof(ObrorelLockFormViewModel.LockStyle), BindingMode.TwoWay);

            var lockStylePicker = new Picker { Title = "Lock Style" };
            lockStylePicker.SetBinding(Picker.ItemsSourceProperty, nameof(ObrorelLockFormViewModel.LockStyleList));

            var cancelButton = new Button { Text = "Cancel" };
            cancelButton.SetBinding(Button.CommandProperty, nameof(ObrorelLockFormViewModel.CancelClickedCommand));

            var submitButton = new Button { Text = "Submit" };
            submitButton.SetBinding(Button.CommandProperty, nameof(ObrorelLockFormViewModel.SubmitClickedCommand));

            var buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { cancelButton, submitButton }
            };

            // The views the view model looks up by name carry it, as x:Name gives it in XAML.
            INameScope names = new NameScope();
            NameScope.SetNameScope(this, names);
            foreach (var (name, view) in new (string, View)[] { (nameof(StoreNo_Entry), StoreNo_Entry), (nameof(Department_Picker), Department_Picker),
                (nameof(KeyBandColor_Picker), KeyBandColor_Picker), (nameof(Lock_Type), Lock_Type), (nameof(QTY_Entry), QTY_Entry), (nameof(KeyNo_Entry), KeyNo_Entry),
                (nameof(LockStyle_Entry), LockStyle_Entry) })
            {
                view.StyleId = name;
                names.RegisterName(name, view);
            }

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Children =
                    {
                        new Label { Text = "Store Number" },
                        StoreNo_Entry,
                        new Label { Text = "Department" },
                        Department_Picker,
                        new Label { Text = "Key Band Color" },
                        KeyBandColor_Picker,
                        new Label { Text = "Lock Type" },
                        Lock_Type,
                        new Label { Text = "Quantity" },
                        QTY_Entry,
                        new Label { Text = "Key Number" },
                        KeyNo_Entry,
                        new Label { Text = "Lock Style" },
                        LockStyle_Entry,
                        LockStyleSuggestionList,
                        lockStylePicker,
                        buttonRow
                    }
                }
            };
        }
    }
}
