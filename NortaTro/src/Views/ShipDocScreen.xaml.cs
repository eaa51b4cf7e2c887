/*
 * Renders shipping-document HTML as a PDF shown in a web view, lets the user save that PDF into a
 * documents subfolder, and opens a proof-of-delivery link in the browser. The constructor builds a
 * PDFToHtml generator from the page title and HTML, binds the page to it and starts generation.
 * SetFilePath points PdfWebView at a path, and the download handler later reads the PDF's address
 * back from that same Uri. Leaving the page disposes the generator and sets the field to null, so
 * CreatePDF must run again before the generator is used.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Converter;
using NortaTro.Resources;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipDocScreen
    {
        private PDFToHtml PDFToHtml { get; set; }
        private string htmlstring = "";
        private string url = "";
        public ShipDocScreen(string Htmlstring, string pagetitle, string proofofdel)
        {
            InitializeComponent();
            this.Title = pagetitle;
            this.htmlstring = Htmlstring;
            // CreatePDF has to come first, because ConvertHTMLToPDF_Clicked reads the generator's
            // flags without a null check.
            CreatePDF();
            ConvertHTMLToPDF_Clicked();
            if (Device.RuntimePlatform == "Android")
            {
                downloadbtn.IsVisible = false;
                proofdelivery.IsVisible = false;
            }
            // The proof-of-delivery button is hidden when no link was given, and on Android it and
            // the download button are hidden regardless.
            if (string.IsNullOrWhiteSpace(proofofdel))
            {
                proofdelivery.IsVisible = false;
            }
            this.url = proofofdel;
        }

        public void SetFilePath(string FileName, string FilePath)
        {
            try
            {
                PdfWebView.Uri = FilePath;

            }
            catch (Exception e1)
            {
                ExceptionHandling.writeExceptionData(e1.ToString(), false);
            }
        }

        /// <summary>
        /// There are three cases: a running generation only shows an alert, a completed PDF asks
        /// whether to regenerate (Yes replaces the generator via CreatePDF first), and any other
        /// state starts generation. Because it is async void, callers, including the constructor,
        /// do not wait for it.
        /// </summary>
        public async void ConvertHTMLToPDF_Clicked()
        {
            if (PDFToHtml.IsPDFGenerating)
            {
                await DisplayAlert(AppResources.Alert, AppResources.PDFisgenerating, AppResources.Ok);
            }
            else if (PDFToHtml.Status == PDFEnum.Completed)
            {
                try
                {

                    var answer = await DisplayAlert("PDF", AppResources.WouldyouliketogeneratenewPDF, AppResources.Yes, AppResources.No);
                    if (answer)
                    {

                        CreatePDF();
                        PDFToHtml.GeneratePDF(this);
                    }
                }
                catch
                {
                    await DisplayAlert(AppResources.Error, AppResources.PDFisnotgenerated, AppResources.Ok);
                }
            }
            else if (!PDFToHtml.IsPDFGenerating)
            {
                PDFToHtml.GeneratePDF(this);

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (PDFToHtml != null)
            {
                PDFToHtml.Dispose();
                PDFToHtml = null;
            }
        }

        public void CreatePDF()
        {
            // Each call makes a new generator and rebinds the page to it, so bindings follow the
            // newest instance.
            PDFToHtml = new PDFToHtml(this.Title);
            BindingContext = PDFToHtml;
            PDFToHtml.HTMLString = htmlstring;
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                System.Net.WebClient webClient = new System.Net.WebClient();
                webClient.DownloadDataCompleted += (s, ea) =>
                {
                    // A cancelled or failed download only shows a toast, and no file is written.
                    if (ea.Cancelled || ea.Error != null)
                    {
                        Xamarin.Forms.DependencyService.Get<IMessage>().LongAlert(AppResources.DownloadFailed);
                        return;
                    }
                    byte[] a = ea.Result;
                    // Files go to a PDF_Downloads folder under MyDocuments, which is created on
                    // the first download.
                    string pdfFilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "PDF_Downloads");
                    if (!System.IO.Directory.Exists(pdfFilePath))
                    {
                        System.IO.Directory.CreateDirectory(pdfFilePath);
                    }
                    // The name is the title, an underscore and the local time in month-day-year
                    // hour:minute:second form, followed by .pdf.
                    string filePath = System.IO.Path.Combine(pdfFilePath, this.Title + "_" + System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss")) + ".pdf";
                    System.IO.File.WriteAllBytes(filePath, a);
                    Xamarin.Forms.DependencyService.Get<IMessage>().LongAlert(AppResources.DownloadComplete);
                };
                // The source is whatever Uri the web view currently shows, and an empty or
                // relative value throws here and is caught below.
                var uri1 = new Uri(PdfWebView.Uri);
                webClient.DownloadDataAsync(uri1);

            }
            catch (Exception e1)
            {
                Xamarin.Forms.DependencyService.Get<IMessage>().LongAlert(AppResources.DownloadFailed);
                ExceptionHandling.writeExceptionData(e1.ToString(), false);
            }
        }

        private void proofdelivery_Clicked(object sender, EventArgs e)
        {
            try
            {
                // This opens the address that was passed to the constructor as proofofdel.
                Browser.OpenAsync(url);
            }
            catch (Exception e1)
            {
                ExceptionHandling.writeExceptionData(e1.ToString(), false);
            }
        }
    }
}
