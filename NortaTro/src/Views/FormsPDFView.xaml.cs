/*
 * Turns a set of form answers into an HTML summary, renders it to a PDF through a PDFToHtml
 * generator, and ties the saved file to the matching cart line item. The constructor runs the
 * steps in order: GenerateHTMLString fills HTML from KeyValues, CreatePDF wraps that markup in a
 * new generator bound as the page's binding context, and ConvertHTMLToPDF_Clicked starts
 * generation with this page passed in. SetFilePath shows the resulting file, saves it as an
 * attachment and sets the two flags that Button_Clicked checks. Button_Clicked then reads the
 * "FORM" preference to choose between going to the cart, going back, or opening the next item's
 * form through GetFormsData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARDETRA.Jalvavia.API.constants;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.Converter;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.ViewModels;
using NortaTro.Views.FormPages;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormsPDFView : ContentPage
    {
        /// <summary>
        /// Accumulates the markup. The constructor opens it with the title heading and
        /// GenerateHTMLString closes it.
        /// </summary>
        string HTML = "";
        /// <summary>
        /// Becomes true only after SaveAttachment has returned in SetFilePath. Until then
        /// Button_Clicked refuses to continue.
        /// </summary>
        public bool IsPdfUploadCallEnd { get; set; }
        /// <summary>
        /// True when the saved attachment path contains "pdf" in any letter case.
        /// </summary>
        public bool IsPDFAttached { get; set; }
        private PDFToHtml PDFToHtml { get; set; }
        string PDFPath = "";
        /// <summary>
        /// Holds the raw page title until the constructor has used it in the heading. Spaces are
        /// then replaced with underscores, and that form names the generator and downloaded files.
        /// </summary>
        string PgTitle = "";
        ProgressBarView progressBar = new();
        /// <summary>
        /// Indices 0 to 3 hold ItemID, MfgPartNo, MfgName and SupplierPartNum. These four values
        /// are the key for every cart row lookup, so the array needs at least four entries.
        /// </summary>
        private string[] ItmDtlsArr;

        public FormsPDFView(
            Dictionary<string, string> Values,
            string PageTitle,
            string[] ItemDetails
        )
        {
            ExceptionHandling.writeExceptionData("FormsPDFView method started");
            InitializeComponent();
            IsPDFAttached = false;
            IsPdfUploadCallEnd = false;
            PgTitle = PageTitle;
            // The item ID from index 0 doubles as the page title.
            Title = ItemDetails[0];
            ItmDtlsArr = ItemDetails;
            KeyValues = Values;

            var ProceedButtonText = Xamarin.Essentials.Preferences.Get(
                "FORM",
                "Nothing"
            );
            // A missing preference reads as "Nothing" and gives ProceedToCart, and "MultipleItem"
            // gives Next. Any other value, such as "SingleItem" or "FromShoppingCart", gives
            // UpdateCart, matching the branches in Button_Clicked.
            OkButton.Text = ProceedButtonText == "Nothing"
                ? AppResources.ProceedToCart
                : ProceedButtonText == "MultipleItem"
                ? AppResources.Next
                : AppResources.UpdateCart;

            // The heading uses the title before underscores are substituted, so this line must
            // stay ahead of the Replace call.
            HTML = "<html><div><h2>" + PgTitle + "</h2>";

            // For example "Safety Form" becomes "Safety_Form".
            PgTitle = PgTitle.Replace(" ", "_");
            // HTML must be complete before CreatePDF, because CreatePDF copies the string into the
            // generator at that moment.
            GenerateHTMLString();
            ExceptionHandling.writeExceptionData("GenerateHTMLString method ended");
            CreatePDF();
            ExceptionHandling.writeExceptionData("CreatePDF method ended");
            // This method is async void, so the constructor does not wait for generation and
            // continues straight on.
            ConvertHTMLToPDF_Clicked();
            ExceptionHandling.writeExceptionData("ConvertHTMLToPDF_Clicked method ended");
            DownloadPDF_Btn.IsVisible = true;
            ExceptionHandling.writeExceptionData("FormsPDFView method ended");
        }
        void GenerateHTMLString()
        {
            // Adds an h3 heading per key, in the dictionary's enumeration order.
            foreach (var key in KeyValues)
            {
                HTML = HTML + "<h3><b>" + key.Key + "</b></h3>";
                if (key.Value.ToLower().Contains("http"))
                {
                    HTML = HTML + "<p style=\"display:inline;\">Image URL:</p><a href=\"" + key.Value + "\">" + key.Value + "</a>";
                }
                else
                {
                    HTML = HTML + "<p>" + key.Value + "</p>";
                }
            }
            // Closes the div and html elements opened in the constructor.
            HTML += "</div></html>";
        }
        public async Task SetFilePath(string FilePath)
        {
            try
            {
                // Shows the file in the viewer. Download_Clicked later reads this same Uri.
                PDFView.Uri = FilePath;
                PDFPath = FilePath;
                // Finds the cart row by the four item details. If no row matches, the next member
                // access throws and the catch block runs.
                LocalItem = App.Database.GetItem(new OrderLineItemsTable()
                {
                    ItemID = ItmDtlsArr[0],
                    MfgPartNo = ItmDtlsArr[1],
                    MfgName = ItmDtlsArr[2],
                    SupplierPartNum = ItmDtlsArr[3],
                });
                // For supplier ID "W000000088" only, logs the item ID and its current file path
                // before the upload. The matching log after the upload allows the two to be
                // compared.
                if (LocalItem != null && !string.IsNullOrWhiteSpace(LocalItem.SupplierID) && LocalItem.SupplierID == "W000000088" || (!string.IsNullOrWhiteSpace(LocalItem.SupplierID) && LocalItem.SupplierID == "W000000088"))
                {
                    ExceptionHandling.writeExceptionData(LocalItem.ItemID + "   " + (!string.IsNullOrWhiteSpace(LocalItem.FilePath) ? LocalItem.FilePath : "  "));
                }
                await progressBar.ShowProgressBar();
                // The returned path replaces whatever FilePath held before.
                LocalItem.FilePath =  await AppShellViewModel.SaveAttachment(FilePath, LocalItem.ItemID);
                // Set before the PDF check, so a finished upload whose path is not a PDF still
                // counts as ended. That lets Button_Clicked tell "still uploading" apart from
                // "uploaded but no PDF".
                IsPdfUploadCallEnd = true;
                // A path such as ".../Form.PDF" gives true. A null result throws here, leaving
                // IsPdfUploadCallEnd true and IsPDFAttached false.
                IsPDFAttached = LocalItem.FilePath.ToLower().Contains("pdf");
                // Persists the new FilePath so that Button_Clicked reads it back when it reloads
                // the row.
                App.Database.UpdateCartItem(LocalItem);
                if (LocalItem != null && !string.IsNullOrWhiteSpace(LocalItem.SupplierID) && LocalItem.SupplierID == "W000000088" || (!string.IsNullOrWhiteSpace(LocalItem.SupplierID) && LocalItem.SupplierID == "W000000088"))
                {
                    ExceptionHandling.writeExceptionData(LocalItem.ItemID + "   " + (!string.IsNullOrWhiteSpace(LocalItem.FilePath) ? LocalItem.FilePath : "  "));
                }
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                // Any failure marks the PDF as not attached. HideProgressBar is also called when
                // the bar was never shown.
                IsPDFAttached = false;
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }
        public void CreatePDF()
        {
            // Each call builds a fresh generator named after the underscored title.
            PDFToHtml = new PDFToHtml(PgTitle);
            // Rebinding points the XAML bindings at the new generator instance. The HTML is
            // assigned to the generator right after the rebind.
            BindingContext = this.PDFToHtml;
            PDFToHtml.HTMLString = HTML;
        }

        #region Convert URL to PDF

        public async void ConvertHTMLToPDF_Clicked()
        {
            // There are three cases. While a generation is running the user only gets an alert.
            // Once a generation has completed the user is asked whether to regenerate. In any
            // other case generation starts.
            if (PDFToHtml.IsPDFGenerating)
            {
                await DisplayAlert(AppResources.Alert, AppResources.PDFisgenerating, AppResources.Ok);
            }
            else if (PDFToHtml.Status == PDFEnum.Completed)
            {
                try
                {
                    // Choosing Yes replaces the completed generator with a new one before
                    // generating again.
                    var choice = await DisplayAlert("PDF", AppResources.WouldyouliketogeneratenewPDF, AppResources.Yes, AppResources.No);
                    if (choice)
                    {
                        //To create new PDF
                        CreatePDF();
                        //Call PDf Generation
                        PDFToHtml.GeneratePDF(this);
                    }
                }
                catch
                {
                    // This catch covers exceptions thrown by the dialog, CreatePDF or GeneratePDF
                    // inside the try.
                    await DisplayAlert(AppResources.Error, AppResources.PDFisnotgenerated, AppResources.Ok);
                }
            }
            else if (!PDFToHtml.IsPDFGenerating)
            {
                //Call PDf Generation
                PDFToHtml.GeneratePDF(this);
            }
        }

        #endregion
        private void Download_Clicked(object sender, EventArgs e)
        {
            try
            {
                var client = new System.Net.WebClient();
                // The handler is attached before the download starts so that the completion is
                // always seen.
                client.DownloadDataCompleted += new System.Net.DownloadDataCompletedEventHandler((s, ea) =>
                {
                    // On error an alert is shown, the error is logged and nothing is written.
                    if (ea.Error != null)
                    {
                        DependencyService.Get<IMessage>().LongAlert(AppResources.DownloadFailed);
                        ExceptionHandling.writeExceptionData(ea.Error.ToString());
                        return;
                    }
                    var data = ea.Result;
                    // Saves into a "PDF_Downloads" folder under MyDocuments, which is created on
                    // the first download.
                    string filePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "PDF_Downloads");

                    if (!System.IO.Directory.Exists(filePath))
                    {
                        System.IO.Directory.CreateDirectory(filePath);
                    }
                    // The file name is the underscored title, an underscore, then a month-day-year
                    // and 24-hour time stamp, then ".pdf".
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(filePath, PgTitle + "_" + DateTime.Now.ToString("MM-dd-yyyy_HH:mm:ss") + ".pdf"), data);
                    DependencyService.Get<IMessage>().LongAlert(AppResources.DownloadComplete);
                });
                // A Uri that cannot be parsed throws here, synchronously, and is handled by the
                // outer catch.
                var Uri = new Uri(PDFView.Uri);
                client.DownloadDataAsync(Uri);
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().LongAlert(AppResources.DownloadFailed);
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        /// <summary>
        /// Disposes and drops the generator whenever the page disappears, including when another
        /// page is pushed over it. Regenerating afterwards goes through CreatePDF.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (PDFToHtml != null)
            {
                PDFToHtml.Dispose();
                PDFToHtml = null;
            }
        }
        /// <summary>
        /// Loaded in SetFilePath and reloaded by two of the branches in Button_Clicked.
        /// </summary>
        public OrderLineItemsTable LocalItem { get; set; }
        /// <summary>
        /// Pairs of questions and answers that become the headings and paragraphs of the HTML.
        /// </summary>
        public Dictionary<string, string> KeyValues;
        async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Blocks the button until SetFilePath has finished its upload.
                if (!IsPdfUploadCallEnd)
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.FormsNotAttached1, AppResources.Ok);
                    return;
                }
                
                // When no PDF was attached, the page below this one is removed and this page is
                // popped, so the user ends up two levels back. The cart row is then deleted and
                // the title view is told to refresh the cart count.
                if (!IsPDFAttached)
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.FormsNotAttached2, AppResources.Ok);
                    var page = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    Navigation.RemovePage(page);
                    await Navigation.PopAsync(animated: true);
                    // Builds the removal key from the LocalItem that SetFilePath loaded.
                    OrderLineItemBO partDetails = new OrderLineItemBO()
                    {
                        ItemID = LocalItem.ItemID,
                        MfgPartNo = LocalItem.MfgPartNo,
                        SupplierID = LocalItem.SupplierID,
                    };

                    App.Database.RemoveCartItem(partDetails);
                    MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                }
                else
                {
                    // This is the same preference that chose the button text in the constructor.
                    var askProceesedToCart = Preferences.Get(
                        "FORM",
                        "Nothing"
                    );
                    if (askProceesedToCart == "Nothing")
                    {
                        // The cart push is not awaited, so both removals index the navigation
                        // stack as it stands right after the call.
                        _ = Navigation.PushAsync(new ShoppingCartScreen());
                        var Page = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                        var SubPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 3];
                        Navigation.RemovePage(SubPage);
                        Navigation.RemovePage(Page);
                    }
                    else if (askProceesedToCart == "FromShoppingCart" || askProceesedToCart == "SingleItem")
                    {
                        // Reloads the row so that the FilePath saved by SetFilePath is used.
                        LocalItem = App.Database.GetItem(new OrderLineItemsTable()
                        {
                            ItemID = ItmDtlsArr[0],
                            MfgPartNo = ItmDtlsArr[1],
                            MfgName = ItmDtlsArr[2],
                            SupplierPartNum = ItmDtlsArr[3],
                        });
                        // Only rows with a UniqNum have their attachments sent. FilePath is split
                        // on '|', so "a.pdf|b.jpg" becomes two entries.
                        if (LocalItem != null && !string.IsNullOrWhiteSpace(LocalItem.UniqNum))
                        {
                            OrderLineItemBO obj = new OrderLineItemBO();
                            obj.ItemID = LocalItem.ItemID;
                            obj.UniqNum = LocalItem.UniqNum;
                            obj.FilePath = LocalItem.FilePath.Split('|').ToList();
                            await ShoppingCartPageLoadUtility.UpdateItemDetails(progressBar, obj);
                        }
                        // Removes this item from the locally stored list of items still waiting
                        // for a form.
                        App.Database.deleteItemWithoutFormTables(LocalItem.ItemID, LocalItem.MfgPartNo);
                        var Page = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                        Navigation.RemovePage(Page);
                        await Navigation.PopAsync();
                        // Clears the preference, so the next form page starts from the "Nothing"
                        // default.
                        Preferences.Remove("FORM");
                        return;
                    }
                    else if (askProceesedToCart == "MultipleItem")
                    {
                        // Saves the attachments the same way as the single-item branch, then moves
                        // on to the next pending item.
                        LocalItem = App.Database.GetItem(new OrderLineItemsTable()
                        {
                            ItemID = ItmDtlsArr[0],
                            MfgPartNo = ItmDtlsArr[1],
                            MfgName = ItmDtlsArr[2],
                            SupplierPartNum = ItmDtlsArr[3],
                        });
                        if (LocalItem != null && !string.IsNullOrWhiteSpace(LocalItem.UniqNum))
                        {
                            OrderLineItemBO obj = new OrderLineItemBO();
                            obj.ItemID = LocalItem.ItemID;
                            obj.UniqNum = LocalItem.UniqNum;
                            obj.FilePath = LocalItem.FilePath.Split('|').ToList();
                            await ShoppingCartPageLoadUtility.UpdateItemDetails(progressBar, obj);
                        }
                        App.Database.deleteItemWithoutFormTables(LocalItem.ItemID, LocalItem.MfgPartNo);

                        var Page = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                        Navigation.RemovePage(Page);
                        // The first remaining pending item decides which cart line opens next. The
                        // match is a case-insensitive comparison of ItemID with its SupplierPartNO
                        // and of MfgPartNo with its MFGPartNO.
                        List<ItemWithoutFormTable> Items = App.Database.GetItemWithoutFormTables();
                        OrderLineItemBO cartItem = App.Database.GetCurrentCartOrder().LineItemBOs.FirstOrDefault(
                            x => !string.IsNullOrWhiteSpace(x.ItemID) && x.ItemID.ToLower() == Items.FirstOrDefault().SupplierPartNO.ToLower()
                            && !string.IsNullOrWhiteSpace(x.MfgPartNo) && x.MfgPartNo.ToLower() == Items.FirstOrDefault().MFGPartNO.ToLower());
                        // When exactly one item is left, the preference switches to "SingleItem".
                        // The next form then shows UpdateCart and takes the single-item branch.
                        if (Items.Count == 1)
                        {
                            Preferences.Set("FORM", "SingleItem");
                        }
                        // Opens the next item's form, then removes this page so that going back
                        // skips it.
                        await GetFormsData(cartItem.FormAttribute.ToLower().Trim(), cartItem);
                        Navigation.RemovePage(this);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged and the page stays where it is.
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        #region To get form data
        /// <summary>
        /// Fetches the definition of the form named formAttribute, stores its questions and options
        /// locally, and pushes DynamicForms for the given cart item. Every failure path hides the
        /// progress bar, shows a short alert and pops the current Shell page.
        /// </summary>
        public async Task GetFormsData(string formAttribute, OrderLineItemBO obj)
        {
            DynamicResponseBO responseBody = new();
            List<OptionsDataDt> options = new List<OptionsDataDt>();
            List<FormDataDt> formData = new List<FormDataDt>();
            SQLiteDataAccess sQLite = new();
            try
            {
                // IsNullOrWhiteSpace alone already rejects null and empty names.
                if (!string.IsNullOrEmpty(formAttribute) && !string.IsNullOrWhiteSpace(formAttribute))
                {
                    dynamicFormBO requestData = new dynamicFormBO()
                    {
                        formName = formAttribute
                    };
                    await progressBar.ShowProgressBar();
                    var response = await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.Searchpage_dynamicFormClick, requestData, APIType.GARDETRASecure);
                    // These three literal strings mark a failed call, and anything else is treated
                    // as a body.
                    if (response != "Server Error" && response != "Internet Error" && response != "Error")
                    {
                        // The body is a JSON string whose content is itself JSON. The first pass
                        // unwraps it to a string, which the cast requires, and the second pass
                        // reads it as DynamicResponseBO.
                        var data = Newtonsoft.Json.JsonConvert.DeserializeObject(response);
                        responseBody = Newtonsoft.Json.JsonConvert.DeserializeObject<DynamicResponseBO>((string)data);
                        // A non-empty error table wins, even if form data is also present.
                        if (responseBody != null && responseBody.ErrorMessageDT != null && responseBody.ErrorMessageDT.Count > 0)
                        {
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                            await Shell.Current.Navigation.PopAsync();
                            return;
                        }
                        else if (responseBody != null && responseBody.FormDataDt != null && responseBody.FormDataDt.Count > 0)
                        {
                            formData = responseBody.FormDataDt;
                            if (formData.Count > 0)
                            {
                                List<FormsTable> formsTables = new List<FormsTable>();
                                formData.ForEach(question =>
                                {
                                    formsTables.Add(new FormsTable()
                                    {
                                        FORMNAME = question.FORMNAME,
                                        QUESTIONNO = question.QUESTIONNO,
                                        QUESTIONS = question.QUESTIONS,
                                        MANDATORY = question.MANDATORY,
                                        TYPE = question.TYPE,
                                        MAXLENGTH = question.MAXLENGTH,
                                        ISACTIVE = question.ISACTIVE,
                                        PREFILLTEXT = question.PREFILLTEXT,
                                        ADDITIONALINFO = question.ADDITIONALINFO,
                                        MINNUMBER = question.MINNUMBER,
                                        MAXNUMBER = question.MAXNUMBER,
                                        PLACEHOLDERTEXT = question.PLACEHOLDERTEXT,
                                        ATTACHMENT = question.ATTACHMENT,
                                        ATTACHMENT_LABEL = question.ATTACHMENT_LABEL,
                                        ATTACHMENT_DESC = question.ATTACHMENT_DESC,
                                        ATTACHMENT_FILE_NAME = question.ATTACHMENT_FILE_NAME,
                                    });
                                });
                                // Questions are inserted before being read back through a separate
                                // SQLiteDataAccess instance.
                                App.Database.InsertFormQuestions(formsTables);
                                sQLite.GetFormsQuestions();
                            }

                            // Options are optional, so a form without options still opens.
                            if (responseBody.OptionsDataDt != null && responseBody.OptionsDataDt.Count > 0)
                            {
                                options = responseBody.OptionsDataDt;
                                if (options != null && options.Count > 0)
                                {
                                    List<FormsOptionsTable> formsTables = new List<FormsOptionsTable>();
                                    options.ForEach(x =>
                                    {
                                        formsTables.Add(new FormsOptionsTable()
                                        {
                                            FORMNAME = x.FORMNAME,
                                            QUESTIONNO = x.QUESTIONNO,
                                            OPTIONS = x.OPTIONS,
                                        });
                                    });
                                    App.Database.InsertFormOptions(formsTables);
                                    sQLite.GetFormsOptions();
                                }
                            }
                            await progressBar.HideProgressBar();
                            // Receives the cart item and form name, which were resolved by
                            // Button_Clicked's multiple-item branch.
                            await Shell.Current.Navigation.PushAsync(new DynamicForms(obj, formAttribute));
                            return;
                        }
                        else
                        {
                            // A response with neither errors nor questions is treated as an
                            // external error.
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                            await Shell.Current.Navigation.PopAsync();
                            return;
                        }
                    }
                    else
                    {
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                        await Shell.Current.Navigation.PopAsync();
                        return;
                    }
                }
                else
                {
                    // A blank form name is reported as an internal error.
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                    await Shell.Current.Navigation.PopAsync();
                }

            }
            catch (Exception ex)
            {
                // Exceptions only hide the progress bar and are logged. No navigation happens on
                // this path.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        #endregion
    }
}
