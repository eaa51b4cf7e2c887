using System;
using Xamarin.Forms;

namespace NortaTro.Controls
{
    /// <summary>
    /// A scroll view whose content can be pinched larger (never smaller than its own size) and
    /// then scrolled around.
    /// </summary>
    public class CustomZoomSView : ScrollView
    {
        double startScale = 1;

        public CustomZoomSView()
        {
            Orientation = ScrollOrientation.Both;
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
            {
                return;
            }
            if (e.Status == GestureStatus.Started)
            {
                startScale = Content.Scale;
            }
            else if (e.Status == GestureStatus.Running)
            {
                Content.Scale = Math.Max(1, startScale * e.Scale);
            }
        }
    }
}
