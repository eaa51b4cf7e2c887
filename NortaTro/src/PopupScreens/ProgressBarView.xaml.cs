/*
 * Shows this page as a single progress popup through the Rg.Plugins.Popup stack and hides it
 * again, with a static flag shared by all instances that guards against double pushes and pops.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.PopupScreens
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressBarView : PopupPage
    {
        public static bool IsProgressBarVisible { get; set; }
        public ProgressBarView()
        {
            InitializeComponent();
        }

        public async Task ShowProgressBar()
        {
            // Nothing is pushed while any other popup is open, and the flag then stays false.
            if (IsProgressBarVisible == false)
                if (PopupNavigation.Instance.PopupStack.Count == 0)
                {
                    // Set before the await so a second call made during the push is skipped.
                    IsProgressBarVisible = true;
                    await PopupNavigation.Instance.PushAsync(this);
                }
        }
        public async Task HideProgressBar()
        {
            if (IsProgressBarVisible == true)
            {
                IsProgressBarVisible = false;
                // PopAllAsync clears every popup on the stack, not just this page.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAllAsync();
            }
        }
    }
}
