/*
 * A DatePicker that adds two two-way bindable properties, a placeholder string and a visibility
 * flag, which it only stores; nothing here draws them.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace NortaTro
{
    public class BorderlessDatePicker : DatePicker
    {
        /// <summary>
        /// Bindable Placeholder Property
        /// </summary>
        public static readonly BindableProperty EnterTextProperty = BindableProperty.Create(propertyName: "Placeholder", returnType: typeof(string), declaringType: typeof(BorderlessDatePicker), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// An alias to the same BindableProperty object, so PlaceholderProperty and
        /// EnterTextProperty can be used interchangeably.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty = EnterTextProperty;

        /// <summary>
        /// No default is given, so for a bool the value starts as false until it is set or bound.
        /// </summary>
        public static readonly BindableProperty PlaceholderVisibilityProperty = BindableProperty.Create(propertyName: "PlaceholderVisibility", returnType: typeof(bool), declaringType: typeof(BorderlessDatePicker), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The properties below are backed by the bindable properties.
        /// </summary>
        [SuppressMessage("Psuedo MVVM", "CA1044 : Property write methods should not be missing", Justification = "Bindable Props -Alex")]
        public string Placeholder { get => (string)GetValue(EnterTextProperty); set => SetValue(EnterTextProperty, value); }

        [SuppressMessage("Psuedo MVVM", "CA1044 : Property write methods should not be missing", Justification = "Bindable Props -Alex")]
        public bool PlaceholderVisibility { get => (bool)GetValue(PlaceholderVisibilityProperty); set => SetValue(PlaceholderVisibilityProperty, value); }
    }
}
