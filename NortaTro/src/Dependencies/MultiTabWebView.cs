using Xamarin.Forms;

namespace NortaTro.Dependencies
{
    /// <summary>
    /// The web view of the sign-in and document pages (HYWebview, TechHub_WebView,
    /// ReleaseNotesHistoryWebView). A platform renderer may open links that ask for a new tab
    /// in this same view; in shared code it is a plain WebView.
    /// </summary>
    public class MultiTabWebView : WebView
    {
    }
}
