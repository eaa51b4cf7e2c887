using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NortaTro;
using NortaTro.Droid;

[assembly: ExportRenderer(typeof(BorderlessEntry), typeof(BorderlessEntryRenderer))]

namespace NortaTro.Droid
{
    public class BorderlessEntryRenderer :EntryRenderer
    {
        // Note: this constructor is required in order to avoid being collected by linker causing 
        //       the following error in runtime: Unable to find the constructor ctor(Context)
        public BorderlessEntryRenderer(Android.Content.Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // OldElement is null only when a native control is first attached, so the background
            // is cleared once per control rather than on every element swap.
            if (e.OldElement == null)
            {
                // Clearing the background drawable removes the native underline.
                Control.Background = null;
            }
        }
    }
}
