using Xamarin.Forms;

namespace NortaTro.Views {

    public partial class ObrorelForm_Lock : ContentPage {

        private DataTemplate CreateLockStyleSuggestionTemplate() {
            return new DataTemplate(() => {
                var label = new Label();
                label.SetBinding(Label.TextProperty, ".");
                label.Style = (Style)FindPageResource("NormalText");
                label.VerticalOptions = LayoutOptions.Center;
                label.FontSize = 13;

                var gestureRecognizer = new TapGestureRecognizer();
                gestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CustomDDItemSelected", source: LockStyleSuggestionList));
                gestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                label.GestureRecognizers.Add(gestureRecognizer);
                return label;
            });
        }

        private object FindPageResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
