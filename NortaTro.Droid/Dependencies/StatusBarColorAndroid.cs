using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(StatusBarColorAndroid))]
namespace NortaTro.Droid.Dependencies
{
    public class StatusBarColorAndroid : IStatusBarColor
    {
        public void SetStatusBarColor(Color color)
        {
            Xamarin.Essentials.Platform.CurrentActivity?.Window.SetStatusBarColor(color.ToAndroid());
        }
    }
}
