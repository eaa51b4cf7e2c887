using Xamarin.Forms;

namespace NortaTro.Controls
{
    /// <summary>
    /// A web view for a PDF document: Uri is the document's address or file path, and the view
    /// shows it.
    /// </summary>
    public class PdfWebView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(PdfWebView),
            propertyChanged: (bindable, oldValue, newValue) => ((PdfWebView)bindable).Source = (string)newValue);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }
}
