/*
 * Shows a popup with an image loaded from a form record's attachment URI, plus optional label and
 * description text. The constructor stores the record and binds it at once. The image goes to one
 * of two image views depending on the platform, and tapping close dismisses the popup.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicFormsImgPopup : Popup
    {
        private FormDataDt FormDataDt = new FormDataDt();
        public ProgressBarView progressBar = new ProgressBarView();
        public DynamicFormsImgPopup(FormDataDt formDataDt)
        {
            InitializeComponent();
            FormDataDt = formDataDt;
            BindData(FormDataDt);
        }
        public async void BindData(FormDataDt formDataDt)
        {
            try
            {
                // If ATTACHMENT is null or not an absolute URI, this constructor throws, so the
                // catch logs the error and the label and description steps are skipped.
                UriImageSource imageSourceF = new UriImageSource
                {
                    Uri = new System.Uri(formDataDt.ATTACHMENT)
                };
                // On platforms other than iOS and Android, neither image view receives the source.
                if(Device.RuntimePlatform == Device.iOS)
                {
                    ItemImage.Source = imageSourceF;
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    AndroidItemImage.Source = imageSourceF;
                }
                // Text that is empty or only whitespace, such as "  ", hides the label instead of
                // showing a blank line.
                if (!string.IsNullOrEmpty(formDataDt.ATTACHMENT_LABEL) && !string.IsNullOrWhiteSpace(formDataDt.ATTACHMENT_LABEL))
                {
                    Attachmentlbl.Text = formDataDt.ATTACHMENT_LABEL;
                    Attachmentlbl.IsVisible = true;
                }
                else
                {
                    Attachmentlbl.IsVisible = false;
                }
                // The description uses the same rule as the label.
                if (!string.IsNullOrEmpty(formDataDt.ATTACHMENT_DESC) && !string.IsNullOrWhiteSpace(formDataDt.ATTACHMENT_DESC))
                {
                    AttachmentDesc.Text = formDataDt.ATTACHMENT_DESC;
                    AttachmentDesc.IsVisible = true;
                }
                else
                {
                    AttachmentDesc.IsVisible = false;
                }
            }
            catch (System.Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private void CloseButton_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                // The string "close" becomes the popup's result for whatever awaits it.
                Dismiss("close");
            }
            catch (System.Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
