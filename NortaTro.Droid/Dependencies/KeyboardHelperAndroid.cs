using Android.Content;
using Android.Views.InputMethods;
using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Xamarin.Forms;

[assembly: Dependency(typeof(KeyboardHelperAndroid))]
namespace NortaTro.Droid.Dependencies
{
    /// <summary>
    /// Hides the soft keyboard of the activity in front.
    /// </summary>
    public class KeyboardHelperAndroid : IKeyboardHelper
    {
        public void HideKeyboard()
        {
            var activity = Xamarin.Essentials.Platform.CurrentActivity;
            var inputMethodManager = activity?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            inputMethodManager?.HideSoftInputFromWindow(activity.Window.DecorView.WindowToken, HideSoftInputFlags.None);
        }
    }
}
