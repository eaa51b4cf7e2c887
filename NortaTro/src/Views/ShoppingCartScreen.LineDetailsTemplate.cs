/*
 * Builds, in code, the expandable details panel for one shopping cart line: priority and pickup
 * checkboxes, a customer notes editor, an employee field with a dropdown list, and a delivery date
 * field with a hidden date picker and an error label. Most controls bind by path to properties of
 * the line's binding context. The pickup checkbox's enabled state and color instead follow
 * IsPickupEnabled on the CartItemsList's own binding context. User actions go to the page's event
 * handlers. Each panel gets its own name scope, and four of its elements are registered in that
 * scope by name.
 */
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using NortaTro.BOs;
using NortaTro.Common;

using NortaTro.Models;

using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace NortaTro.Views
{
    public partial class ShoppingCartScreen : ContentPage
    {
        /// <summary>
        /// Returns a new panel on every call, so each line gets its own controls and its own name
        /// scope. The casts on FindResource results require each resource key to hold a value of
        /// the cast type.
        /// </summary>
        private View LoadLineMoreDetailsTemplate()
        {
            var lineMoreDetails = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 24),
                Spacing = 0
            };
            // These attached values only take effect once the panel sits inside a Grid: row 3,
            // starting at column 0 and spanning two columns.
            Grid.SetRow(lineMoreDetails, 3);
            Grid.SetColumn(lineMoreDetails, 0);
            Grid.SetColumnSpan(lineMoreDetails, 2);

            // A scope per panel keeps the names registered at the end separate for each line,
            // since registering the same name twice in one scope fails.
            var nameScope = new NameScope();
            NameScope.SetNameScope(lineMoreDetails, nameScope);

            var optionsLayout = new StackLayout();

            var checksRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 14, 0, 0)
            };

            var priorityCheckBox = new CheckBox
            {
                AutomationId = "ItemLevel_EmergencyCheckBox",
                Color = (Color)FindResource("DarkYellow")
            };
            // The priority checkbox has a fixed English label, while the pickup label below goes
            // through Translate.
            priorityCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsPriority");
            checksRow.Children.Add(priorityCheckBox);

            var priorityLabel = new Label
            {
                Text = "Is this priority?",
                FontFamily = "RobotoRegular",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("TextColor"),
                FontSize = 14
            };
            checksRow.Children.Add(priorityLabel);

            var pickupCheckBox = new CheckBox
            {
                AutomationId = "ItemLevel_PickupCheckBox",
                Color = (Color)FindResource("DarkYellow"),
                Margin = new Thickness(16, 0, 0, 0)
            };
            pickupCheckBox.SetBinding(CheckBox.IsCheckedProperty, "LnPickupchecked");
            // The pickup checkbox and its label share this IsCrib binding, so they show and hide
            // together.
            pickupCheckBox.SetBinding(VisualElement.IsVisibleProperty, "IsCrib");
            pickupCheckBox.CheckedChanged += LinePickup_CheckedChanged;

            // The binding source is CartItemsList, so these two triggers follow a flag on the
            // list's context, not on the line. When IsPickupEnabled is true the checkbox is
            // enabled and DarkYellow. When it is false, the second trigger disables it and turns
            // it Grey. If neither trigger matches, for example while the list has no binding
            // context, the checkbox keeps the enabled state and the DarkYellow color set in its
            // initializer.
            var pickupEnabledTrigger = new DataTrigger(typeof(CheckBox))
            {
                Binding = new Binding("BindingContext.IsPickupEnabled", source: CartItemsList),
                Value = "true"
            };
            pickupEnabledTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            pickupEnabledTrigger.Setters.Add(new Setter { Property = CheckBox.ColorProperty, Value = FindResource("DarkYellow") });
            pickupCheckBox.Triggers.Add(pickupEnabledTrigger);

            var pickupDisabledTrigger = new DataTrigger(typeof(CheckBox))
            {
                Binding = new Binding("BindingContext.IsPickupEnabled", source: CartItemsList),
                Value = "false"
            };
            pickupDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            pickupDisabledTrigger.Setters.Add(new Setter { Property = CheckBox.ColorProperty, Value = FindResource("Grey") });
            pickupCheckBox.Triggers.Add(pickupDisabledTrigger);
            checksRow.Children.Add(pickupCheckBox);

            var pickupLabel = new Label
            {
                FontFamily = "RobotoRegular",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("TextColor"),
                FontSize = 14
            };
            // Translate returns a binding rather than a string, so the label text follows the
            // localized value for the key.
            pickupLabel.SetBinding(Label.TextProperty, Translate("Pick_Up"));
            pickupLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCrib");
            checksRow.Children.Add(pickupLabel);

            optionsLayout.Children.Add(checksRow);

            var notesLabel = new Label
            {
                Margin = new Thickness(0, 12, 0, 0),
                FontFamily = "RobotoMedium",
                TextColor = (Color)FindResource("TextColor"),
                FontSize = 14
            };
            notesLabel.SetBinding(Label.TextProperty, Translate("CustomerNotes"));
            optionsLayout.Children.Add(notesLabel);

            var notesFrame = new Frame
            {
                HasShadow = false,
                Style = (Style)FindResource("EditorFrame"),
                Padding = new Thickness(10),
                Margin = new Thickness(0, 10, 0, 0)
            };

            // MaxLength caps customer notes at 255 characters.
            var notesEditor = new BorderlessEditor
            {
                MaxLength = 255,
                TextColor = (Color)FindResource("TextColor"),
                FontFamily = "RobotoRegular",
                HeightRequest = 70,
                PlaceholderColor = (Color)FindResource("PlaceholderLight"),
                FontSize = 13,
                AutomationId = "ItemLevel_CustomerNotes"
            };
            notesEditor.SetBinding(Editor.PlaceholderProperty, Translate("EnteraNotes"));
            // Editor text binds two-way by default, so typed notes are written back into the
            // line's CustomerNotes.
            notesEditor.SetBinding(Editor.TextProperty, "CustomerNotes");
            notesFrame.Content = notesEditor;
            optionsLayout.Children.Add(notesFrame);

            lineMoreDetails.Children.Add(optionsLayout);

            var employeeLabel = new Label
            {
                Margin = new Thickness(0, 24, 0, 0),
                FontFamily = "RobotoMedium",
                TextColor = (Color)FindResource("TextColor"),
                FontSize = 14
            };
            employeeLabel.SetBinding(Label.TextProperty, Translate("EmployeeID"));
            lineMoreDetails.Children.Add(employeeLabel);

            var employeeFrame = new Frame
            {
                HasShadow = false,
                Style = (Style)FindResource("EntryFrame"),
                Padding = new Thickness(10, 0),
                BorderColor = (Color)FindResource("EntryFrameBorder"),
                Margin = new Thickness(0, 10, 0, 0)
            };
            // Tapping the frame raises LineEmpIDTapped. The entry inside still takes typed input,
            // and each change raises LineitemEmpId_TextChanged.
            var employeeTap = new TapGestureRecognizer();
            employeeTap.Tapped += LineEmpIDTapped;
            employeeFrame.GestureRecognizers.Add(employeeTap);

            var employeeGrid = new Grid();
            employeeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            employeeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            employeeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var employeeEntry = new BorderlessEntry
            {
                TextColor = (Color)FindResource("TextColor"),
                FontFamily = "RobotoRegular",
                ReturnType = ReturnType.Done,
                PlaceholderColor = (Color)FindResource("PlaceholderLight"),
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                FontSize = 13,
                AutomationId = "ItemLevel_EmployeeIDEntry"
            };
            employeeEntry.SetBinding(Entry.PlaceholderProperty, Translate("Select"));
            // Entry text binds two-way by default, so typing also writes into EmployeeName.
            employeeEntry.SetBinding(Entry.TextProperty, "EmployeeName");
            Grid.SetColumn(employeeEntry, 0);
            employeeEntry.TextChanged += LineitemEmpId_TextChanged;
            employeeGrid.Children.Add(employeeEntry);

            var employeeArrow = new Image
            {
                Source = "downwardgrey",
                IsOpaque = true,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 16),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(employeeArrow, 1);
            employeeGrid.Children.Add(employeeArrow);

            employeeFrame.Content = employeeGrid;
            lineMoreDetails.Children.Add(employeeFrame);

            // The line's properties control when this dropdown shows, how tall it is and what it
            // lists. With HasUnevenRows false, every row uses the same height.
            var employeeIdListView = new ListView
            {
                HasUnevenRows = false,
                Margin = new Thickness(15, 10, 0, 0)
            };
            employeeIdListView.SetBinding(VisualElement.IsVisibleProperty, "Lineitem_EmployeeIDListVisible");
            employeeIdListView.SetBinding(VisualElement.HeightRequestProperty, "Lineitem_EmployeeIDHeight");
            employeeIdListView.ItemSelected += Lineitem_EmployeeIDListView_ItemSelected;
            employeeIdListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Lineitem_empIdlist");
            employeeIdListView.SetValue(iOSSpecific.ListView.SeparatorStyleProperty, iOSSpecific.SeparatorStyle.FullWidth);
            // Each list item gets a cell built by CreateDropdownItemCell, and choosing one raises
            // Lineitem_EmployeeIDListView_ItemSelected.
            employeeIdListView.ItemTemplate = new DataTemplate(CreateDropdownItemCell);
            lineMoreDetails.Children.Add(employeeIdListView);

            var deliveryDateLabel = new Label
            {
                Margin = new Thickness(0, 24, 0, 0),
                FontFamily = "RobotoMedium",
                TextColor = (Color)FindResource("TextColor"),
                FontSize = 14
            };
            // Binding paths are plain strings, so they must match the model's property names
            // exactly as written. A mismatch does not fail to compile; the property just keeps its
            // default value.
            deliveryDateLabel.SetBinding(VisualElement.IsVisibleProperty, "DueDateVisibliy");
            deliveryDateLabel.SetBinding(Label.TextProperty, Translate("DeliveryDate"));
            lineMoreDetails.Children.Add(deliveryDateLabel);

            var dueDateFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(5),
                Margin = new Thickness(0, 10, 0, 0),
                BorderColor = (Color)FindResource("EntryFrameBorder")
            };
            dueDateFrame.SetBinding(VisualElement.IsVisibleProperty, "DueDateVisibliy");
            var dueDateTap = new TapGestureRecognizer();
            dueDateTap.Tapped += LnPickDueDateTapped;
            dueDateFrame.GestureRecognizers.Add(dueDateTap);

            var dueDateGrid = new Grid();
            dueDateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dueDateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            dueDateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The entry is read-only and input-transparent, so taps fall through to the frame's
            // recognizer, which raises LnPickDueDateTapped. Its text changes only through the
            // DueDate binding.
            var dueDateEntry = new BorderlessEntry
            {
                IsReadOnly = true,
                InputTransparent = true,
                Placeholder = "MM/DD/YYYY",
                TextColor = (Color)FindResource("TextColor"),
                FontFamily = "RobotoRegular",
                ReturnType = ReturnType.Done,
                PlaceholderColor = (Color)FindResource("PlaceholderLight"),
                FontSize = 13
            };
            Grid.SetColumn(dueDateEntry, 0);
            dueDateEntry.SetBinding(Entry.TextProperty, "DueDate");
            dueDateGrid.Children.Add(dueDateEntry);

            // The icon is input-transparent as well, so a tap on it also reaches the frame's
            // recognizer.
            var calendarIcon = new Image
            {
                Source = "calendar_icon",
                IsOpaque = true,
                InputTransparent = true,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(calendarIcon, 1);
            dueDateGrid.Children.Add(calendarIcon);

            dueDateFrame.Content = dueDateGrid;
            lineMoreDetails.Children.Add(dueDateFrame);

            // The picker is hidden and disabled, and it is reachable only through its registered
            // name. MinimumDate is taken once, when the panel is built, and is not updated
            // afterwards.
            var dueDatePicker = new DatePicker
            {
                IsVisible = false,
                IsEnabled = false,
                MinimumDate = DateTime.Now
            };
            lineMoreDetails.Children.Add(dueDatePicker);

            var dueDateErrorLabel = new Label
            {
                FontFamily = "RobotoRegular",
                FontSize = 12,
                Margin = new Thickness(16, 10, 0, 0),
                TextColor = Color.Red
            };
            // The red error text shows only while the line's DueDateErrorVisible is true.
            dueDateErrorLabel.SetBinding(Label.TextProperty, Translate("Pleaseselectavaliddate"));
            dueDateErrorLabel.SetBinding(VisualElement.IsVisibleProperty, "DueDateErrorVisible");
            lineMoreDetails.Children.Add(dueDateErrorLabel);

            // Registration runs after all the controls exist. Each name is unique within this
            // panel's scope, and each also becomes the element's StyleId.
            RegisterTemplateName(nameScope, "stkLineMoreDetails", lineMoreDetails);
            RegisterTemplateName(nameScope, "Lineitem_EmployeeIDListView", employeeIdListView);
            RegisterTemplateName(nameScope, "txtlnDueDate", dueDateEntry);
            RegisterTemplateName(nameScope, "dtlnduedate", dueDatePicker);

            return lineMoreDetails;
        }

        /// <summary>
        /// Registers the element in the given scope. It copies the name into StyleId only when
        /// StyleId is still null, so a StyleId that is already set is kept.
        /// </summary>
        private static void RegisterTemplateName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
                element.StyleId = name;
        }

        /// <summary>
        /// Produces the same binding that TranslateExtension would give in XAML, using the key as
        /// its Text, so code-built controls get the same localized text binding as markup-built
        /// ones.
        /// </summary>
        private static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Looks in the page's own resources first, then in the application's. A key defined in
        /// both places resolves to the page's value, and a page with a null Resources goes straight
        /// to the application dictionary.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
