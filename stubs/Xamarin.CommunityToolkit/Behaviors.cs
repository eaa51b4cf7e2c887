// Stand-in for Xamarin.CommunityToolkit's behaviours: the validation behaviours (IsValid / IsNotValid computed from
// the view's text, the valid or invalid style applied) and EventToCommandBehavior (runs a command when the named
// event of the view is raised).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    /// <summary>A behaviour that binds against its view's BindingContext.</summary>
    public abstract class BaseBehavior<TView> : Behavior<TView> where TView : VisualElement
    {
        protected TView View { get; private set; }

        protected override void OnAttachedTo(TView bindable)
        {
            base.OnAttachedTo(bindable);
            View = bindable;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            BindingContext = bindable.BindingContext;
        }

        protected override void OnDetachingFrom(TView bindable)
        {
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            View = null;
            base.OnDetachingFrom(bindable);
        }

        void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = View.BindingContext;
    }

    [Flags]
    public enum ValidationFlags
    {
        None = 0,
        ValidateOnAttaching = 1,
        ValidateOnFocusing = 2,
        ValidateOnUnfocusing = 4,
        ValidateOnValueChanging = 8,
        ValidateOnValueChanged = 16
    }

    public abstract class ValidationBehavior : BaseBehavior<VisualElement>
    {
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ValidationBehavior), true, BindingMode.OneWayToSource);

        public static readonly BindableProperty IsNotValidProperty = BindableProperty.Create(nameof(IsNotValid), typeof(bool), typeof(ValidationBehavior), false, BindingMode.OneWayToSource);

        public static readonly BindableProperty ValidStyleProperty = BindableProperty.Create(nameof(ValidStyle), typeof(Style), typeof(ValidationBehavior), null);

        public static readonly BindableProperty InvalidStyleProperty = BindableProperty.Create(nameof(InvalidStyle), typeof(Style), typeof(ValidationBehavior), null);

        public static readonly BindableProperty FlagsProperty = BindableProperty.Create(nameof(Flags), typeof(ValidationFlags), typeof(ValidationBehavior),
            ValidationFlags.ValidateOnUnfocusing | ValidationFlags.ValidateOnValueChanging);

        Style viewStyle;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public bool IsNotValid
        {
            get => (bool)GetValue(IsNotValidProperty);
            set => SetValue(IsNotValidProperty, value);
        }

        public Style ValidStyle
        {
            get => (Style)GetValue(ValidStyleProperty);
            set => SetValue(ValidStyleProperty, value);
        }

        public Style InvalidStyle
        {
            get => (Style)GetValue(InvalidStyleProperty);
            set => SetValue(InvalidStyleProperty, value);
        }

        public ValidationFlags Flags
        {
            get => (ValidationFlags)GetValue(FlagsProperty);
            set => SetValue(FlagsProperty, value);
        }

        /// <summary>Whether the view's value (its text) is valid.</summary>
        protected internal abstract bool Validate(object value);

        /// <summary>Checks the value again, for a property that the check reads.</summary>
        protected static void OnValidationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (ValidationBehavior)bindable;
            if (behavior.View != null)
            {
                behavior.UpdateState();
            }
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            viewStyle = bindable.Style;
            bindable.PropertyChanged += OnViewPropertyChanged;
            bindable.Focused += OnViewFocused;
            bindable.Unfocused += OnViewUnfocused;
            if (Flags.HasFlag(ValidationFlags.ValidateOnAttaching))
            {
                UpdateState();
            }
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            bindable.PropertyChanged -= OnViewPropertyChanged;
            bindable.Focused -= OnViewFocused;
            bindable.Unfocused -= OnViewUnfocused;
            base.OnDetachingFrom(bindable);
        }

        internal void UpdateState()
        {
            var valid = Validate((View as InputView)?.Text);
            IsValid = valid;
            IsNotValid = !valid;
            View.Style = (valid ? ValidStyle : InvalidStyle) ?? viewStyle;
        }

        void OnViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == InputView.TextProperty.PropertyName
                && (Flags & (ValidationFlags.ValidateOnValueChanging | ValidationFlags.ValidateOnValueChanged)) != 0)
            {
                UpdateState();
            }
        }

        void OnViewFocused(object sender, FocusEventArgs e)
        {
            if (Flags.HasFlag(ValidationFlags.ValidateOnFocusing))
            {
                UpdateState();
            }
        }

        void OnViewUnfocused(object sender, FocusEventArgs e)
        {
            if (Flags.HasFlag(ValidationFlags.ValidateOnUnfocusing))
            {
                UpdateState();
            }
        }
    }

    public class TextValidationBehavior : ValidationBehavior
    {
        public static readonly BindableProperty MinimumLengthProperty = BindableProperty.Create(nameof(MinimumLength), typeof(int), typeof(TextValidationBehavior), 0,
            propertyChanged: OnValidationPropertyChanged);

        public static readonly BindableProperty MaximumLengthProperty = BindableProperty.Create(nameof(MaximumLength), typeof(int), typeof(TextValidationBehavior), int.MaxValue,
            propertyChanged: OnValidationPropertyChanged);

        public static readonly BindableProperty RegexPatternProperty = BindableProperty.Create(nameof(RegexPattern), typeof(string), typeof(TextValidationBehavior), null,
            propertyChanged: OnValidationPropertyChanged);

        public static readonly BindableProperty RegexOptionsProperty = BindableProperty.Create(nameof(RegexOptions), typeof(RegexOptions), typeof(TextValidationBehavior), RegexOptions.None,
            propertyChanged: OnValidationPropertyChanged);

        public int MinimumLength
        {
            get => (int)GetValue(MinimumLengthProperty);
            set => SetValue(MinimumLengthProperty, value);
        }

        public int MaximumLength
        {
            get => (int)GetValue(MaximumLengthProperty);
            set => SetValue(MaximumLengthProperty, value);
        }

        public string RegexPattern
        {
            get => (string)GetValue(RegexPatternProperty);
            set => SetValue(RegexPatternProperty, value);
        }

        public RegexOptions RegexOptions
        {
            get => (RegexOptions)GetValue(RegexOptionsProperty);
            set => SetValue(RegexOptionsProperty, value);
        }

        protected internal override bool Validate(object value)
        {
            var text = value?.ToString() ?? "";
            return text.Length >= MinimumLength && text.Length <= MaximumLength
                && (string.IsNullOrEmpty(RegexPattern) || Regex.IsMatch(text, RegexPattern, RegexOptions));
        }
    }

    public class EmailValidationBehavior : TextValidationBehavior
    {
        public EmailValidationBehavior()
        {
            RegexPattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
        }
    }

    public class RequiredStringValidationBehavior : ValidationBehavior
    {
        public static readonly BindableProperty RequiredStringProperty = BindableProperty.Create(nameof(RequiredString), typeof(string), typeof(RequiredStringValidationBehavior), null,
            propertyChanged: OnValidationPropertyChanged);

        public string RequiredString
        {
            get => (string)GetValue(RequiredStringProperty);
            set => SetValue(RequiredStringProperty, value);
        }

        protected internal override bool Validate(object value) => value?.ToString() == RequiredString;
    }

    public class NumericValidationBehavior : ValidationBehavior
    {
        public static readonly BindableProperty MinimumValueProperty = BindableProperty.Create(nameof(MinimumValue), typeof(double), typeof(NumericValidationBehavior), double.NegativeInfinity,
            propertyChanged: OnValidationPropertyChanged);

        public static readonly BindableProperty MaximumValueProperty = BindableProperty.Create(nameof(MaximumValue), typeof(double), typeof(NumericValidationBehavior), double.PositiveInfinity,
            propertyChanged: OnValidationPropertyChanged);

        public static readonly BindableProperty MinimumDecimalPlacesProperty = BindableProperty.Create(nameof(MinimumDecimalPlaces), typeof(int), typeof(NumericValidationBehavior), 0,
            propertyChanged: OnValidationPropertyChanged);

        public static readonly BindableProperty MaximumDecimalPlacesProperty = BindableProperty.Create(nameof(MaximumDecimalPlaces), typeof(int), typeof(NumericValidationBehavior), int.MaxValue,
            propertyChanged: OnValidationPropertyChanged);

        public double MinimumValue
        {
            get => (double)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        public double MaximumValue
        {
            get => (double)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        public int MinimumDecimalPlaces
        {
            get => (int)GetValue(MinimumDecimalPlacesProperty);
            set => SetValue(MinimumDecimalPlacesProperty, value);
        }

        public int MaximumDecimalPlaces
        {
            get => (int)GetValue(MaximumDecimalPlacesProperty);
            set => SetValue(MaximumDecimalPlacesProperty, value);
        }

        protected internal override bool Validate(object value)
        {
            var text = value?.ToString() ?? "";
            if (!double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number))
            {
                return false;
            }
            var separator = text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
            var places = separator < 0 ? 0 : text.Length - separator - CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length;
            return number >= MinimumValue && number <= MaximumValue && places >= MinimumDecimalPlaces && places <= MaximumDecimalPlaces;
        }
    }

    /// <summary>Valid when each of its child behaviours finds the value valid.</summary>
    [ContentProperty(nameof(Children))]
    public class MultiValidationBehavior : ValidationBehavior
    {
        public IList<ValidationBehavior> Children { get; } = new List<ValidationBehavior>();

        protected internal override bool Validate(object value)
        {
            var valid = true;
            foreach (var child in Children)
            {
                var childValid = child.Validate(value);
                child.IsValid = childValid;
                child.IsNotValid = !childValid;
                valid &= childValid;
            }
            return valid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in Children)
            {
                SetInheritedBindingContext(child, BindingContext);
            }
        }
    }

    public class EventToCommandBehavior : BaseBehavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
            propertyChanged: (bindable, oldValue, newValue) => ((EventToCommandBehavior)bindable).Subscribe());

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty EventArgsConverterProperty = BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior), null);

        EventInfo subscribedEvent;
        Delegate handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            Subscribe();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unsubscribe();
            base.OnDetachingFrom(bindable);
        }

        void Subscribe()
        {
            Unsubscribe();
            if (View == null || string.IsNullOrEmpty(EventName))
            {
                return;
            }
            subscribedEvent = View.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: no event '{EventName}' on {View.GetType().Name}");
            handler = Delegate.CreateDelegate(subscribedEvent.EventHandlerType, this, typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic));
            subscribedEvent.AddEventHandler(View, handler);
        }

        void Unsubscribe()
        {
            if (subscribedEvent != null && View != null)
            {
                subscribedEvent.RemoveEventHandler(View, handler);
            }
            subscribedEvent = null;
            handler = null;
        }

        void OnEvent(object sender, EventArgs eventArgs)
        {
            var parameter = CommandParameter
                ?? (EventArgsConverter != null ? EventArgsConverter.Convert(eventArgs, typeof(object), null, CultureInfo.CurrentUICulture) : eventArgs);
            if (Command?.CanExecute(parameter) == true)
            {
                Command.Execute(parameter);
            }
        }
    }
}
