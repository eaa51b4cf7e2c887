// Stand-in for Acr.UserDialogs: the loading indicator and toasts are told to the screen stand-in
// (DeviceStandIn.Opened: "loading" with its title when shown, "loaded" when hidden, "toast" with the message).
using System;
using Xamarin.Essentials;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);

        public System.Drawing.Color? BackgroundColor { get; set; }

        public System.Drawing.Color? MessageTextColor { get; set; }
    }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);

        void HideLoading();

        IDisposable Toast(ToastConfig config);
    }

    public partial class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public void ShowLoading(string title = null, MaskType? maskType = null) => DeviceStandIn.Open("loading", title ?? "");

        public void HideLoading() => DeviceStandIn.Open("loaded", "");

        public IDisposable Toast(ToastConfig config)
        {
            DeviceStandIn.Open("toast", config.Message);
            return new Shown();
        }

        class Shown : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
