// Stand-in for AWXamarinEssentials: the arguments of a tab tap (the tapped tab's view).
using System;
using Xamarin.Forms;

namespace AWXamarinEssentials
{
    public class TabTappedEventArgs : EventArgs
    {
        public TabTappedEventArgs(Layout<View> selectedTabView)
        {
            SelectedTabView = selectedTabView;
        }

        public Layout<View> SelectedTabView { get; }
    }
}
