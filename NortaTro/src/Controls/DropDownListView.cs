using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace NortaTro.Controls
{
    /// <summary>
    /// A drop-down list laid over the page: DDList holds the choices, a tap on one sets
    /// SelectedItem (two-way) and the close mark runs CloseListCmd.
    /// </summary>
    public class DropDownListView : ContentView
    {
        public static readonly BindableProperty DDListProperty = BindableProperty.Create(nameof(DDList), typeof(IEnumerable), typeof(DropDownListView));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DropDownListView), null, BindingMode.TwoWay);
        public static readonly BindableProperty CloseListCmdProperty = BindableProperty.Create(nameof(CloseListCmd), typeof(ICommand), typeof(DropDownListView));

        public IEnumerable DDList
        {
            get { return (IEnumerable)GetValue(DDListProperty); }
            set { SetValue(DDListProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public ICommand CloseListCmd
        {
            get { return (ICommand)GetValue(CloseListCmdProperty); }
            set { SetValue(CloseListCmdProperty, value); }
        }

        public DropDownListView()
        {
            var close = new Image
            {
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.End,
                Source = new FontImageSource { Glyph = "\uE5CD", FontFamily = "MaterialDesignIcons", Color = Color.Black }
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(CloseListCmd), source: this));
            close.GestureRecognizers.Add(closeTap);

            var list = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemTemplate = new DataTemplate(() =>
                {
                    var label = new Label { Padding = new Thickness(8) };
                    label.SetBinding(Label.TextProperty, ".");
                    return label;
                })
            };
            list.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(DDList), source: this));
            // The list's own selection is cleared after each tap, so the same choice can be
            // tapped again.
            list.SelectionChanged += (s, e) =>
            {
                if (list.SelectedItem != null)
                {
                    SelectedItem = list.SelectedItem;
                    list.SelectedItem = null;
                }
            };

            Content = new Frame
            {
                Padding = new Thickness(8),
                HasShadow = true,
                Content = new StackLayout { Children = { close, list } }
            };
        }
    }
}
