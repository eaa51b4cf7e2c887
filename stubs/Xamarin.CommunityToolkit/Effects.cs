// Stand-in for Xamarin.CommunityToolkit's effects, as the attached properties the app sets (shadow, corner radius,
// icon tint, touch). Nothing is drawn here; TouchEffect's long-press command is read by whoever long-presses.
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class ShadowEffect
    {
        public static readonly BindableProperty RadiusProperty = BindableProperty.CreateAttached("Radius", typeof(double), typeof(ShadowEffect), -1d);

        public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached("Color", typeof(Color), typeof(ShadowEffect), Color.Default);

        public static double GetRadius(BindableObject b) => (double)b.GetValue(RadiusProperty);

        public static void SetRadius(BindableObject b, double value) => b.SetValue(RadiusProperty, value);

        public static Color GetColor(BindableObject b) => (Color)b.GetValue(ColorProperty);

        public static void SetColor(BindableObject b, Color value) => b.SetValue(ColorProperty, value);
    }

    public static class CornerRadiusEffect
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.CreateAttached("CornerRadius", typeof(CornerRadius), typeof(CornerRadiusEffect), default(CornerRadius));

        public static CornerRadius GetCornerRadius(BindableObject b) => (CornerRadius)b.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject b, CornerRadius value) => b.SetValue(CornerRadiusProperty, value);
    }

    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty = BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), Color.Default);

        public static Color GetTintColor(BindableObject b) => (Color)b.GetValue(TintColorProperty);

        public static void SetTintColor(BindableObject b, Color value) => b.SetValue(TintColorProperty, value);
    }

    public static class TouchEffect
    {
        public static readonly BindableProperty LongPressCommandProperty = BindableProperty.CreateAttached("LongPressCommand", typeof(ICommand), typeof(TouchEffect), null);

        public static readonly BindableProperty LongPressCommandParameterProperty = BindableProperty.CreateAttached("LongPressCommandParameter", typeof(object), typeof(TouchEffect), null);

        public static readonly BindableProperty AnimationDurationProperty = BindableProperty.CreateAttached("AnimationDuration", typeof(int), typeof(TouchEffect), 0);

        public static readonly BindableProperty AnimationEasingProperty = BindableProperty.CreateAttached("AnimationEasing", typeof(Easing), typeof(TouchEffect), null);

        public static readonly BindableProperty PressedAnimationDurationProperty = BindableProperty.CreateAttached("PressedAnimationDuration", typeof(int), typeof(TouchEffect), 0);

        public static readonly BindableProperty PressedAnimationEasingProperty = BindableProperty.CreateAttached("PressedAnimationEasing", typeof(Easing), typeof(TouchEffect), null);

        public static readonly BindableProperty PressedScaleProperty = BindableProperty.CreateAttached("PressedScale", typeof(double), typeof(TouchEffect), 1d);

        public static ICommand GetLongPressCommand(BindableObject b) => (ICommand)b.GetValue(LongPressCommandProperty);

        public static object GetLongPressCommandParameter(BindableObject b) => b.GetValue(LongPressCommandParameterProperty);

        public static void SetAnimationDuration(BindableObject b, int value) => b.SetValue(AnimationDurationProperty, value);

        public static void SetAnimationEasing(BindableObject b, Easing value) => b.SetValue(AnimationEasingProperty, value);

        public static void SetPressedScale(BindableObject b, double value) => b.SetValue(PressedScaleProperty, value);
    }
}
