/*
 * A ContentView that holds three two-way bindable values: a selected text, a tap command and a
 * string parameter for that command. Nothing here reads them or invokes the command, so any
 * behaviour comes from whatever binds to or consumes these properties.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace NortaTro
{
    public class ControlView : ContentView
    {
        #region Bindable Properties

        /// <summary>
        /// The default is string.Empty, so SelectedText reads as an empty string rather than null
        /// until it is set.
        /// </summary>
        public static readonly BindableProperty SelectedTextProperty =
               BindableProperty.Create(nameof(SelectedText), typeof(string), typeof(ControlView), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty DDTapCmdParameterProperty =
               BindableProperty.Create(nameof(DDTapCmdParameter), typeof(string), typeof(ControlView), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// The default is null, so DDTapCommand stays null until it is bound and any code that
        /// invokes it must check for that.
        /// </summary>
        public static readonly BindableProperty DDTapCommandProperty =
            BindableProperty.Create(nameof(DDTapCommand), typeof(ICommand), typeof(ControlView), null, BindingMode.TwoWay);

        #endregion Bindable Properties

        #region Properties

        public string SelectedText
        {
            get => (string)GetValue(SelectedTextProperty);
            set => SetValue(SelectedTextProperty, value);
        }

        /// <summary>
        /// Stored independently of the command; nothing here passes it to DDTapCommand
        /// automatically.
        /// </summary>
        public string DDTapCmdParameter
        {
            get => (string)GetValue(DDTapCmdParameterProperty);
            set => SetValue(DDTapCmdParameterProperty, value);
        }

        public ICommand DDTapCommand
        {
            get => (ICommand)GetValue(DDTapCommandProperty);
            set => SetValue(DDTapCommandProperty, value);
        }

        #endregion Properties
    }
}
