/*
 * Builds the row template for the share popup's employee list. Each row is a label that shows an
 * employee's full name, runs a command when tapped and turns highlighted when its item is
 * selected. Colors come from FindResource, which searches the popup's resources and then the
 * application's.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    public partial class SharePopup : Popup
    {        
        private DataTemplate CreateEmployeeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    FontFamily = "RobotoMedium",
                    Padding = new Thickness(12),
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(0, 4, 0, 0)
                };
                nameLabel.SetBinding(Label.TextProperty, nameof(ShrEmpList.FullName));
                nameLabel.TextColor = (Color)FindResource("TextColor");

                var tap = new TapGestureRecognizer();
                // The command is read from EmpList's binding context, because each row's own
                // binding context is its list item. The tapped row's FullName is passed as the
                // parameter.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DropDownListCmd", source: EmpList));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(ShrEmpList.FullName));
                nameLabel.GestureRecognizers.Add(tap);

                var selectedTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "true"
                };
                selectedTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = FindResource("GARDETRAAccentYellow")
                });
                nameLabel.Triggers.Add(selectedTrigger);

                return new ViewCell { View = nameLabel };
            });
        }

        /// <summary>
        /// Searching the popup first lets a local key override an application key of the same name.
        /// When neither dictionary has the key, the result is null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
