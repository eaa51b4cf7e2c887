using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.Enums;
using NortaTro.ViewModels;
using NortaTro.Views;

namespace NortaTro.Common
{
    /// <summary>
    /// Turns a page's HTML (a filled form, a shipment document) into a PDF file in the cache
    /// folder and hands its path to the page. The phone printed the HTML through its web view;
    /// here the PDF holds the HTML's text, one line per row or paragraph, written with PdfPig.
    /// </summary>
    public class PDFToHtml : BaseViewModel, IDisposable
    {
        readonly string title;
        bool isPDFGenerating, disposed;

        public PDFToHtml(string title)
        {
            this.title = title;
        }

        public string HTMLString { get; set; }

        public PDFEnum Status { get; private set; }

        public bool IsPDFGenerating
        {
            get { return isPDFGenerating; }
            set { SetProperty(ref isPDFGenerating, value); }
        }

        public async void GeneratePDF(FormsPDFView page)
        {
            string path = await Generate();
            if (path != null)
            {
                await page.SetFilePath(path);
            }
        }

        public async void GeneratePDF(ShipDocScreen page)
        {
            string path = await Generate();
            if (path != null)
            {
                page.SetFilePath(Path.GetFileName(path), path);
            }
        }

        /// <summary>
        /// The path of the new PDF, or null when it failed or the page left meanwhile.
        /// </summary>
        async Task<string> Generate()
        {
            IsPDFGenerating = true;
            try
            {
                string name = string.Concat((string.IsNullOrWhiteSpace(title) ? "Document" : title).Select(c => char.IsLetterOrDigit(c) ? c : '_'));
                string path = Path.Combine(FileSystem.CacheDirectory, name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf");
                string html = HTMLString ?? "";
                await Task.Run(() => File.WriteAllBytes(path, Write(html)));
                Status = PDFEnum.Completed;
                return disposed ? null : path;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return null;
            }
            finally
            {
                IsPDFGenerating = false;
            }
        }

        static byte[] Write(string html)
        {
            // Rows, paragraphs and breaks end a line, cells are set apart, other tags go.
            string text = Regex.Replace(html, @"<\s*(script|style)[^>]*>.*?<\s*/\s*\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<\s*(br|/tr|/p|/div|/h\d|/li|/table)[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<\s*/t[dh]\s*>", "   ", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            var lines = text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0).ToList();

            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            PdfPageBuilder pdfPage = null;
            double y = 0;
            foreach (string line in lines.Count > 0 ? lines : new[] { " " }.ToList())
            {
                // The standard font knows Latin-1 only; other characters become '?'.
                string printable = new string(line.Select(c => c >= 32 && c <= 255 ? c : '?').ToArray());
                foreach (string part in Enumerable.Range(0, (printable.Length + 89) / 90).Select(i => printable.Substring(i * 90, Math.Min(90, printable.Length - i * 90))))
                {
                    if (pdfPage == null || y < 50)
                    {
                        pdfPage = builder.AddPage(PageSize.A4);
                        y = pdfPage.PageSize.Height - 50;
                    }
                    pdfPage.AddText(part, 10, new PdfPoint(40, y), font);
                    y -= 14;
                }
            }
            return builder.Build();
        }

        /// <summary>
        /// The page has gone: a PDF still being written is not handed to it.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
        }
    }
}
