// Stand-in for Xamarin.CommunityToolkit's Popup, Navigation.ShowPopupAsync and DisplayToastAsync. The popups on
// screen are in NavigationExtensions.OpenPopups (last on top) for the screen stand-in; ShowPopupAsync completes
// with the value given to Dismiss, or GetLightDismissResult() when the user taps outside (LightDismiss).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Popup : VisualElement
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Popup),
            propertyChanged: (bindable, oldValue, newValue) => ((Popup)bindable).OnContentChanged((View)oldValue, (View)newValue));

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Popup), Color.Default);

        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(Size), typeof(Popup), default(Size));

        public static readonly BindableProperty IsLightDismissEnabledProperty = BindableProperty.Create(nameof(IsLightDismissEnabled), typeof(bool), typeof(Popup), true);

        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(Popup), LayoutOptions.Center);

        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(Popup), LayoutOptions.Center);

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Size Size
        {
            get => (Size)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        public bool IsLightDismissEnabled
        {
            get => (bool)GetValue(IsLightDismissEnabledProperty);
            set => SetValue(IsLightDismissEnabledProperty, value);
        }

        public LayoutOptions HorizontalOptions
        {
            get => (LayoutOptions)GetValue(HorizontalOptionsProperty);
            set => SetValue(HorizontalOptionsProperty, value);
        }

        public LayoutOptions VerticalOptions
        {
            get => (LayoutOptions)GetValue(VerticalOptionsProperty);
            set => SetValue(VerticalOptionsProperty, value);
        }

        public event EventHandler<object> Dismissed;

        public void Dismiss(object result)
        {
            Dismissed?.Invoke(this, result);
        }

        /// <summary>A tap outside the popup: closes it with GetLightDismissResult() when IsLightDismissEnabled.</summary>
        public void LightDismiss()
        {
            if (IsLightDismissEnabled)
            {
                Dismiss(GetLightDismissResult());
            }
        }

        protected virtual object GetLightDismissResult() => null;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Content != null)
            {
                SetInheritedBindingContext(Content, BindingContext);
            }
        }

        void OnContentChanged(View oldContent, View newContent)
        {
            if (oldContent != null)
            {
                oldContent.Parent = null;
            }
            if (newContent != null)
            {
                newContent.Parent = this;
                SetInheritedBindingContext(newContent, BindingContext);
            }
        }
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class NavigationExtensions
    {
        static readonly List<Popup> openPopups = new List<Popup>();

        /// <summary>The popups on screen, the last one on top.</summary>
        public static IReadOnlyList<Popup> OpenPopups => openPopups;

        public static Task<object> ShowPopupAsync(this INavigation navigation, Popup popup)
        {
            var result = new TaskCompletionSource<object>();
            void OnDismissed(object sender, object value)
            {
                popup.Dismissed -= OnDismissed;
                openPopups.Remove(popup);
                result.TrySetResult(value);
            }
            popup.Dismissed += OnDismissed;
            if (popup.Parent == null)
            {
                popup.Parent = Application.Current?.MainPage ?? (Element)Application.Current;
            }
            openPopups.Add(popup);
            return result.Task;
        }

        public static Task DisplayToastAsync(this VisualElement element, string message, int durationMilliseconds = 3000)
        {
            DeviceStandIn.Open("toast", message);
            return Task.CompletedTask;
        }
    }
}
