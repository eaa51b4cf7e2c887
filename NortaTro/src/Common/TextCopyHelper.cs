/*
 * Copies text to the clipboard, then gives haptic feedback and a toast naming what was copied.
 * Being async void, it cannot be awaited, so any failure is caught here, logged, and shown as a
 * generic error toast.
 */
using System;
using Xamarin.Forms;
using NortaTro.Resources;

namespace NortaTro.Common
{
    public class TextCopyHelper
    {
        public TextCopyHelper()
        {
        }

        public async void CopyToClipboard(string CopyText)
        {
            try
            {
                await Xamarin.Essentials.Clipboard.SetTextAsync(CopyText);

                Xamarin.Essentials.HapticFeedback.Perform(Xamarin.Essentials.HapticFeedbackType.LongPress);
                // Keeps the toast short: a 25-character string shows as its first 20 characters
                // followed by "...".
                string toastText = CopyText.Length > 20 ? CopyText.Substring(0, 20) + "..." : CopyText;
                DependencyService.Get<IMessage>().LongAlert("'" + toastText + "' " + "copied to clipboard");
            }
            catch(Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
            
        }
    }
}
