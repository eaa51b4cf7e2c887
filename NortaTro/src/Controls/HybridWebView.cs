using System;
using Xamarin.Forms;

namespace NortaTro.Controls
{
    /// <summary>
    /// A WebView whose page can call back into C#: the page's invokeCSharpAction(data) reaches
    /// the action registered with RegisterAction (InteracticeDiagram's add-to-cart callback).
    /// </summary>
    public class HybridWebView : WebView
    {
        Action<string> action;

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        /// <summary>
        /// Called by the platform's JavaScript bridge with the data the page passed.
        /// </summary>
        public void InvokeAction(string data)
        {
            if (action == null || data == null)
            {
                return;
            }
            action.Invoke(data);
        }
    }
}
