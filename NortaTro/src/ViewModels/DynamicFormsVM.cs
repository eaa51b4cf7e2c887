/*
 * Builds a question form at run time from form rows cached in SQLite, checks the answers, and
 * passes them to a PDF view and the local cart. Each constructor records where the item came from
 * (search result, catalog item or existing cart line) and then calls BindData. BindData appends a
 * label and one input per question to the shared StackLayout `stack`. SubmitBtn_Clicked walks
 * `stack` in that same order, pairs each input with the child before it, and collects answers in
 * PropertyValues keyed by question text. Attachments travel separately through MutliAttachments,
 * and HostAttachedFile uploads them before the PDF opens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.VisualStudio.Services.Common;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using GARDETRA.Jalvavia.API.constants;
using Sharpnado.MaterialFrame;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.Dependencies;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using NortaTro.Views.FormPages;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// State shared between the builders and the validators lives in members inherited from
    /// DynamicFormsModel. These are PropertyValues (answers keyed by question text),
    /// MutliAttachments, ValidLimits, IsAnyFieldMandatory and the flags IsRequiredField, IsInValid
    /// and IsErrorOccured. The validators write these during the submit scan, and SubmitBtn_Clicked
    /// reads them once the scan ends.
    /// </summary>
    public class DynamicFormsVM : DynamicFormsModel
    {
        /// <summary>
        /// True only when the catalog constructor built the view model. Every source choice below
        /// tests orderLineItem first, so a cart line wins over this flag.
        /// </summary>
        private bool isFromCatalog;
        /// <summary>
        /// Set only by the cart-line constructor. Non-null means an existing cart line is being
        /// edited. The heading and PDF identifiers then come from the line's own fields, and
        /// SubmitBtn_Clicked does not add the item to the local DB again.
        /// </summary>
        private OrderLineItemBO orderLineItem;
        private DynamicForms dynamicForms;
        /// <summary>
        /// The form attribute passed in by the caller. Besides being stored by the constructors, it
        /// is read only to build the PDF title in ViewPDF_Clicked.
        /// </summary>
        string FormName = string.Empty;
        /// <summary>
        /// Starts as an empty instance, so the source that a given flow does not use is still not
        /// null. BindData and ViewPDF_Clicked read searchListObj only when neither the catalog flag
        /// nor a cart line is set.
        /// </summary>
        SearchListBO searchListObj = new SearchListBO();
        CatItemDetailsBO CatalogItemDetailsBO = new CatItemDetailsBO();
        /// <summary>
        /// Public and shared by every method here. Each builder and validator hides it in its catch
        /// block, so a failure during submit clears the overlay that SubmitBtn_Clicked shows at the
        /// start.
        /// </summary>
        public ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// The form body. Its child order is the contract SubmitBtn_Clicked depends on: the
        /// heading, then for each question its label (or label-and-icon row) immediately followed
        /// by its input, then any counter or error label, and finally the button grid. The
        /// text-changed and attachment handlers also find their counter labels by scanning these
        /// children for a matching AutomationId.
        /// </summary>
        StackLayout stack = new StackLayout();
        ScrollView scroll = new ScrollView();
        Frame imgFrame = new Frame();
        CustomZoomSView customZoomSView = new CustomZoomSView();
        PinchToZoomContainer pinchToZoomContainer = new PinchToZoomContainer();
        ContentView contentView = new ContentView();
        /// <summary>
        /// Content of the bottom info sheet. Info_Tapped fills it with an icon and the question's
        /// additional text, and CloseBottomSheetTapped empties it again.
        /// </summary>
        StackLayout contstack = new StackLayout();
        SQLiteDataAccess SQLiteDataAccess = new SQLiteDataAccess();
        /// <summary>
        /// Overlay grid placed over the form. The dimming contentView takes one part of the height
        /// and contstack the other twelve. It stays hidden until an info icon with additional text
        /// is tapped.
        /// </summary>
        Grid inner = new Grid();


        /// <summary>
        /// Used when the form opens for a search result. The Supplier Part No heading, the PDF
        /// identifiers and the cart entry then come from searchrcObj.
        /// </summary>
        public DynamicFormsVM(string formAttribute, SearchListBO searchrcObj, DynamicForms dynamicFormsPage)
        {
            try
            {
                FormName = formAttribute;
                ShowBackButton = true;
                searchListObj = searchrcObj;
                dynamicForms = dynamicFormsPage;
                // Created before BindData runs, because SetAttachment adds one record per
                // attachment question while the layout is being built.
                MutliAttachments = new ObservableCollection<MutliAttachmentBO>();
                // BindData is async void, but its only await is inside its own catch. So the page
                // content is fully assigned before the constructor returns. Because BindData
                // handles its own failures, this catch sees only errors from the lines above it.
                BindData(dynamicForms);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Used when the form opens from a catalog item. It sets isFromCatalog, so the catalog
        /// object supplies the heading, the PDF identifiers and the cart entry.
        /// </summary>
        public DynamicFormsVM(string formAttribute, CatItemDetailsBO catalogitemdetailsObj, DynamicForms dynamicFormsPage)
        {
            try
            {
                FormName = formAttribute;
                ShowBackButton = true;
                CatalogItemDetailsBO = catalogitemdetailsObj;
                isFromCatalog = true;
                dynamicForms = dynamicFormsPage;
                MutliAttachments = new ObservableCollection<MutliAttachmentBO>();
                BindData(dynamicForms);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Used when an existing cart line is edited. In the SingleItem and MultipleItem flows the
        /// back button is hidden, so the page can only be left through Delete Item or Update Cart.
        /// </summary>
        public DynamicFormsVM(string formAttribute, OrderLineItemBO orderLineItemBO, DynamicForms dynamicFormsPage)
        {
            try
            {
                FormName = formAttribute;
                // Preferences.Get returns "Nothing" when FORM was never set. That value matches
                // neither cart flow, so the back button then stays visible.
                string Flow = Preferences.Get("FORM", "Nothing");
                ShowBackButton = Flow.ToString() == "SingleItem" || Flow.ToString() == "MultipleItem" ? false : true;
                orderLineItem = orderLineItemBO;
                dynamicForms = dynamicFormsPage;
                MutliAttachments = new ObservableCollection<MutliAttachmentBO>();
                BindData(dynamicForms);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Loads every cached question and option, then builds the page. The page is a white
        /// scrolling StackLayout holding a heading, one label and input per question, and the
        /// button row, plus a hidden overlay for the info sheet. All input builders append to
        /// `stack`, so the loop order here fixes the order checked on submit. Any exception shows
        /// an internal-error toast, is logged and closes the page.
        /// </summary>
        public async void BindData(DynamicForms dynamicForms)
        {
            try
            {
                // New lists are built here. GetOptions later filters FormOptionsList by form name
                // and question number for each dropdown, choice or checkbox question.
                FormQuestionList = new List<FormDataDt>();
                FormOptionsList = new List<OptionsDataDt>();
                // Rows are copied exactly as the two calls return them, with no filter on FormName
                // at this point. The form therefore shows every question these calls return, in
                // their order.
                List<FormsOptionsTable> formOptionsTables = SQLiteDataAccess.GetFormsOptions();
                List<FormsTable> formsTables = SQLiteDataAccess.GetFormsQuestions();

                foreach (var options in formOptionsTables)
                {
                    FormOptionsList.Add(new OptionsDataDt
                    {
                        FORMNAME = options.FORMNAME,
                        QUESTIONNO = options.QUESTIONNO,
                        OPTIONS = options.OPTIONS,
                    });
                }
                foreach (var question in formsTables)
                {
                    FormQuestionList.Add(new FormDataDt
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
                        ATTACHMENT_DESC = question.ATTACHMENT_DESC,
                        ATTACHMENT_FILE_NAME = question.ATTACHMENT_FILE_NAME,
                        ATTACHMENT_LABEL = question.ATTACHMENT_LABEL

                    });
                }
                // True only when no question is marked "Y". SubmitBtn_Clicked uses it to decide
                // whether the item may still go into the cart when no answers were given at all.
                IsAnyFieldMandatory = !(FormQuestionList.Any(x => x.MANDATORY == "Y"));

                // A single-cell root grid. The scroll view and the overlay grid both go into cell
                // 0,0, so when the overlay is visible it lies on top of the form.
                var gridComponent = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition()
                    }
                };
                stack.VerticalOptions = LayoutOptions.StartAndExpand;
                stack.HorizontalOptions = LayoutOptions.FillAndExpand;
                stack.Margin = new Thickness(20);
                stack.Spacing = 8;
                stack.BackgroundColor = Color.White;
                stack.Padding = new Thickness(0, 16, 0, 16);
                Label mainBottomHeading = new Label();
                string SupplierPartNoVal = "";

                // A cart line wins over the catalog flag, which wins over the search result.
                // Example: opened from the catalog, orderLineItem is null, so the heading reads
                // "Supplier Part No:  " followed by CatalogItemDetailsBO.ItemID.
                if (isFromCatalog && orderLineItem == null)
                {
                    SupplierPartNoVal = CatalogItemDetailsBO.ItemID;
                }
                else if (orderLineItem == null)
                {
                    SupplierPartNoVal = searchListObj.ItemId;
                }
                else
                {
                    SupplierPartNoVal = orderLineItem.ItemID;

                }
                mainBottomHeading.FontSize = 18;
                mainBottomHeading.FontFamily = "RobotoBold";
                mainBottomHeading.LineBreakMode = LineBreakMode.WordWrap;
                mainBottomHeading.Text = "Supplier Part No:  " + SupplierPartNoVal;
                stack.Children.Add(mainBottomHeading);

                // Container for the bottom sheet, emptied and refilled each time an info icon is
                // tapped. Info_Tapped sets its 150 height again before filling it.
                contstack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
                contstack.BackgroundColor = Color.White;
                contstack.HeightRequest = 150;
                contstack.Margin = new Thickness(8, 0, 8, 0);


                // A translucent black layer above the sheet. Its tap recognizer calls
                // CloseBottomSheetTapped, and it is the only control here that closes the sheet.
                contentView = new ContentView
                {
                    Opacity = 0.4,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Black,
                };

                var gestureContentView = new TapGestureRecognizer();
                gestureContentView.Tapped += async (s, e) =>
                {
                    CloseBottomSheetTapped(sender: s, args: e);
                };
                contentView.GestureRecognizers.Add(gestureContentView);

                // Row heights of 1* and 12* split the overlay's height 1:12. On a 650-unit-high
                // page, the dim layer gets 50 units and the sheet row 600.
                inner = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                        new RowDefinition {Height = new GridLength(12, GridUnitType.Star)},
                    }
                };
                // Each question adds its label first and then its input as the very next child.
                // That is why the submit scan can treat stack.Children[i - 1] as the question for
                // the input it is checking.
                for (int i = 0; i < FormQuestionList.Count; i++)
                {
                    var formsQA = FormQuestionList[i];
                    Label question = new Label();
                    question.FontSize = 15;
                    // The question text doubles as the answer key, because every validator uses
                    // the label's AutomationId as the PropertyValues key. Two questions with
                    // identical text therefore produce the same key, and Dictionary.Add throws on
                    // the second one.
                    question.AutomationId = formsQA.QUESTIONS;
                    question.FontFamily = "RobotoMedium";
                    question.LineBreakMode = LineBreakMode.WordWrap;
                    // A mandatory question gets FormattedText with a red asterisk while its Text
                    // stays null. The validators recognise mandatory questions by exactly that
                    // pair (Text == null and FormattedText != null). Setting Text on such a label
                    // would make its answer optional at submit.
                    if (formsQA.MANDATORY == "Y")
                    {
                        var formattedString = new FormattedString();
                        formattedString.Spans.Add(new Span { Text = formsQA.QUESTIONS });
                        formattedString.Spans.Add(new Span { Text = "*", TextColor = Color.Red });
                        question.FormattedText = formattedString;
                    }
                    else
                    {
                        question.Text = formsQA.QUESTIONS;
                    }
                    // An info icon is shown when the question has non-blank additional text or a
                    // non-blank attachment. Info_Tapped decides which of the two to show.
                    if ((!string.IsNullOrEmpty(formsQA.ADDITIONALINFO) && !string.IsNullOrWhiteSpace(formsQA.ADDITIONALINFO)) || (!string.IsNullOrEmpty(formsQA.ATTACHMENT) && !string.IsNullOrWhiteSpace(formsQA.ATTACHMENT)))
                    {
                        Image Info = new Image { Source = "info_icon.png", HeightRequest = 25, WidthRequest = 25, VerticalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit };
                        if (formsQA.MANDATORY == "Y")
                        {
                            Info.Margin = new Thickness(0, -4, 0, 0);
                        }
                        else
                        {
                            Info.Margin = new Thickness(0, -3, 0, 0);
                        }
                        var gestureInfo = new TapGestureRecognizer();
                        // The question row travels with the recognizer. Info_Tapped reads it back
                        // from the first recognizer on the tapped image, so this must remain the
                        // image's first gesture recognizer.
                        gestureInfo.CommandParameter = formsQA;
                        gestureInfo.Tapped += async (s, e) =>
                        {
                            Info_Tapped(sender: s, args: e);
                        };
                        Info.GestureRecognizers.Add(gestureInfo);

                        // The label and the icon share a horizontal StackLayout. GetQuestionLabel
                        // handles this row by taking the last Label inside it, which is the
                        // question label.
                        StackLayout QuestionWithInfoStack = new StackLayout();
                        QuestionWithInfoStack.Orientation = StackOrientation.Horizontal;
                        QuestionWithInfoStack.Spacing = 8;
                        QuestionWithInfoStack.Children.Add(question);
                        QuestionWithInfoStack.Children.Add(Info);
                        stack.Children.Add(QuestionWithInfoStack);
                    }
                    else
                    {
                        stack.Children.Add(question);
                    }
                    // TYPE is matched case-insensitively. A question with a null or unrecognised
                    // TYPE gets only its label and no input, so nothing is checked or collected
                    // for it. "number" also goes to SetEntry, which then switches to a numeric
                    // keyboard.
                    if (formsQA.TYPE?.ToLower() == "text" || formsQA.TYPE?.ToLower() == "number")
                    {
                        SetEntry(formsQA);
                    }
                    else if (formsQA.TYPE?.ToLower() == "textarea")
                    {
                        SetEditor(formsQA);
                    }
                    else if (formsQA.TYPE?.ToLower() == "dropdown")
                    {
                        SetPickerObj(formsQA);
                    }
                    else if (formsQA.TYPE?.ToLower() == "choice")
                    {
                        SetRadioButton(formsQA);
                    }
                    else if (formsQA.TYPE?.ToLower() == "check")
                    {
                        SetCheckBox(formsQA);
                    }
                    else if (formsQA.TYPE?.ToLower() == "attachment")
                    {
                        SetAttachment(formsQA);
                    }
                }

                // The button row. It contains a Frame, which makes the submit scan skip it, just
                // as it skips the attachment grids.
                var stackButton = new Grid
                {
                    RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(12, GridUnitType.Star)},
                },
                    ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)}
                }
                };
                // Read again from preferences here. The same FORM values decide both button
                // captions.
                var Flow = Preferences.Get("FORM", "Nothing");
                // In the cart flows Cancel becomes Delete Item. CancelBtn_Clicked removes the cart
                // line only in exactly those two flows.
                var cancelButton = new Button
                {
                    Text = Flow == "SingleItem" || Flow == "MultipleItem" ? "Delete Item" : "Cancel",
                    BackgroundColor = Color.FromHex("9B978F"),
                    TextColor = Color.White,
                    FontFamily = "RobotoBold",
                };
                cancelButton.Clicked += async (s, e) =>
                {
                    CancelBtn_Clicked(sender: s, args: e);
                };
                stackButton.Children.Add(cancelButton, 0, 0);

                // Submit is a Frame with a tap recognizer rather than a Button. Its caption reads
                // Update Cart for SingleItem, MultipleItem and FromShoppingCart, and Submit and
                // Add to Cart otherwise.
                var submitBtn = new Frame(); 
                submitBtn.BackgroundColor = Color.FromHex("FAA915");             
                submitBtn.Padding = 10;
                submitBtn.Content = new Label
                {
                    Text =(Flow == "SingleItem" || Flow == "MultipleItem" || Flow == "FromShoppingCart" ) ? "Update Cart" : "Submit and Add to Cart",
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    MaxLines = 2,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("151723"),
                    FontFamily = "RobotoMedium",
                };
                var gestureSubmit = new TapGestureRecognizer();
                gestureSubmit.Tapped += async (s, e) =>
                {
                    SubmitBtn_Clicked(sender: s, args: e);
                };
                submitBtn.GestureRecognizers.Add(gestureSubmit);
                stackButton.Children.Add(submitBtn, 1, 0);
                stack.Children.Add(stackButton);
                // The whole form scrolls as one piece. The overlay grid is added to the same cell
                // after it, so it draws on top.
                scroll = new ScrollView { Content = stack };
                gridComponent.Children.Add(scroll);

                inner.RowSpacing = 0;
                inner.Children.Add(contentView, 0, 0);
                inner.Children.Add(contstack, 0, 1);
                gridComponent.Children.Add(inner);
                // Hidden until Info_Tapped shows it. It is hidden only after its children are in
                // place.
                inner.IsVisible = false;
                dynamicForms.Content = gridComponent;
            }
            catch (Exception ex)
            {
                // A failure while building leaves the page without usable content, so after the
                // toast and the log entry the page is closed.
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Closes the info sheet. It makes the form react to touch again, hides the overlay, and
        /// removes the icon and text that Info_Tapped added.
        /// </summary>
        private void CloseBottomSheetTapped(object sender, EventArgs args)
        {
            try
            {
                stack.InputTransparent = false;
                inner.IsVisible = false;
                if (contstack.Children.Count > 0)
                {
                    // Walks backwards so that each removal only shifts children that were already
                    // visited. A forward loop would skip the child after each removed one. Only
                    // Image, Label, ScrollView and Frame children are removed.
                    for (int i = contstack.Children.Count - 1; i >= 0; i--)
                    {
                        if (contstack.Children[i] is Image)
                        {
                            contstack.Children.Remove(contstack.Children[i]);
                        }
                        else if (contstack.Children[i] is Label)
                        {
                            contstack.Children.Remove(contstack.Children[i]);
                        }
                        else if (contstack.Children[i] is ScrollView)
                        {
                            contstack.Children.Remove(contstack.Children[i]);
                        }
                        else if (contstack.Children[i] is Frame)
                        {
                            contstack.Children.Remove(contstack.Children[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Opens help for a question. Non-blank ADDITIONALINFO takes precedence and is shown in the
        /// bottom sheet. Only when it is blank does a non-blank ATTACHMENT open
        /// DynamicFormsImgPopup instead.
        /// </summary>
        private async void Info_Tapped(object sender, EventArgs args)
        {
            try
            {
                // Expects sender to be the info Image, with its first recognizer carrying the
                // FormDataDt set in BindData. Any other sender throws, and the error is only
                // logged.
                var formsQA = (FormDataDt)((TapGestureRecognizer)((Image)sender).GestureRecognizers[0]).CommandParameter;
                string additional = formsQA.ADDITIONALINFO;
                if (!string.IsNullOrEmpty(additional) && !string.IsNullOrWhiteSpace(additional))
                {
                    contstack.HeightRequest = 150;
                    contstack.Padding = 8;
                    // Blocks touches on the form underneath while the sheet is open.
                    // CloseBottomSheetTapped switches this back off.
                    stack.InputTransparent = true;
                    inner.IsVisible = true;
                    // A decorative icon at the top of the sheet. It has no gesture of its own, so
                    // the sheet closes only through the dim layer above it.
                    Image closeImage = new Image { Source = "info_icon.png", HeightRequest = 20, WidthRequest = 20, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(0, 10, 0, 10), Aspect = Aspect.AspectFit };
                    Label imageLbl = new Label();
                    imageLbl.FormattedText = new FormattedString();
                    string[] words = additional.Split(' ');
                    for (int i = 0; i < words.Length; i++)
                    {
                        string word = words[i];
                        if (word.StartsWith("http://") || word.StartsWith("https://"))
                        {
                            var gestureLink = new TapGestureRecognizer();
                            gestureLink.Tapped += (s, e) => { Browser.OpenAsync(word); };
                            var linkSpan = new Span { Text = word, TextColor = Color.Blue, TextDecorations = TextDecorations.Underline };
                            linkSpan.GestureRecognizers.Add(gestureLink);
                            imageLbl.FormattedText.Spans.Add(linkSpan);
                        }
                        else if (!(additional.Contains("http://") || (additional.Contains("https://"))))
                        {
                            imageLbl.Text = additional;
                            break;
                        }
                        else
                        {
                            var span = new Span { Text = word + " " };
                            imageLbl.FormattedText.Spans.Add(span);
                        }
                    }
                    imageLbl.FontSize = 14;
                    imageLbl.LineBreakMode = LineBreakMode.WordWrap;
                    imageLbl.HorizontalOptions = LayoutOptions.Center;
                    imageLbl.HorizontalTextAlignment = TextAlignment.Center;
                    imageLbl.FontFamily = "RobotoBold";


                    contstack.Children.Add(closeImage);
                    contstack.Children.Add(imageLbl);
                    // Returns straight after filling the sheet. A question that has both
                    // additional text and an attachment therefore never opens the attachment
                    // popup.
                    return;
                }
                else if (!string.IsNullOrEmpty(formsQA.ATTACHMENT) && !string.IsNullOrWhiteSpace(formsQA.ATTACHMENT))
                {
                    // The popup receives the whole question row. How ATTACHMENT is displayed is
                    // decided inside DynamicFormsImgPopup.
                    await Shell.Current.Navigation.ShowPopupAsync(new DynamicFormsImgPopup(formsQA));

                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Collects and checks every answer. After the user confirms a summary, it uploads
        /// attachments, adds new items to the local cart and opens the PDF view. Validation stops
        /// at the first failing input, and the flags it leaves choose the single message shown. Any
        /// exception hides the progress bar, shows a toast, is logged and closes the page.
        /// </summary>
        public async void SubmitBtn_Clicked(object sender, EventArgs args)
        {
            // A fresh answer dictionary and cleared flags for each submit, so answers from an
            // earlier failed attempt are not carried over.
            PropertyValues = new Dictionary<string, string>();
            IsInValid = false;
            IsRequiredField = false;
            IsErrorOccured = false;
            string Property = string.Empty;
            try
            {

                await progressBar.ShowProgressBar();
                // Scans the form body in layout order. Each branch passes an input, together with
                // the child before it (its question label or label-and-icon row), to a validator.
                // A validator returning true ends the scan and leaves its flags set for the
                // message below.
                for (int i = 0; i < stack.Children.Count; i++)
                {
                    View view = stack.Children[i];
                    if (view is Frame)
                    {

                        if (view is Frame)
                        {
                            // Entry and editor frames hold the input as their Content. The counter
                            // or error label after each frame is a plain Label, so it matches none
                            // of the branches.
                            View innerchild = ((Frame)view).Content;
                            if (innerchild is Entry)
                            {
                                var entry = (Entry)innerchild;
                                // ValidateEntryValues clears all three flags and ValidLimits on
                                // entry. The limits reported below are therefore those of the
                                // entry that stopped the scan.
                                if (entry != null && await ValidateEntryValues(entry, stack.Children[i - 1]))
                                {
                                    break;
                                }
                            }
                            else if (innerchild is Editor)
                            {
                                var editor = (Editor)innerchild;
                                if (editor != null && await ValidateEditorValues(editor, stack.Children[i - 1]))
                                {
                                    break;
                                }
                            }


                        }
                    }
                    else if (view is Picker)
                    {

                        // Dropdowns and choice groups are direct children of `stack`, not wrapped
                        // in a frame. The child before each one is its question.
                        if (await ValidatePickerValues(view, stack.Children[i - 1]))
                        {
                            break;
                        }
                    }
                    else if (view is FlexLayout)
                    {

                        if (await ValidateRadioButtonContent(view, stack.Children[i - 1]))
                        {
                            break;
                        }
                    }
                    else if (view is Grid)
                    {
                        // Only grids without a Frame are checkbox groups. Attachment grids and the
                        // button grid both contain a Frame and are skipped here; attachments are
                        // checked through MutliAttachments instead.
                        var childrens = ((Grid)view).Children;
                        bool isframe = childrens.Any(x => x is Frame);
                        if (isframe == false)
                        {
                            if(await ValidateCheckBoxText(stack.Children[i - 1], childrens))
                            {
                                break;
                            }
                        }
                    }
                }
                // Attachments are checked only when no other required answer is missing. A
                // mandatory attachment counts as missing when both FileByte and FileName are
                // blank, which is also the state RemoveAttachment leaves behind.
                if (MutliAttachments != null && MutliAttachments.Count > 0 && IsRequiredField == false)
                {
                    IsRequiredField = MutliAttachments.Count(x => x.MANDATORY == true && string.IsNullOrWhiteSpace(x.FileByte) && string.IsNullOrWhiteSpace(x.FileName)) > 0;
                }
                // Hidden before any dialog or toast appears, so the overlay does not cover them.
                await progressBar.HideProgressBar();
                // Any flag set by the scan blocks submission. The else branch reports missing
                // required answers first, then errors, then range problems.
                if (!IsRequiredField && !IsInValid && !IsErrorOccured)
                {
                    if (MutliAttachments != null)
                    {
                        // Each attachment with both a file name and bytes adds its file name under
                        // the question text. HostAttachedFile later replaces that name with the
                        // hosted URL.
                        var multiAttachment = MutliAttachments.Count(x => !string.IsNullOrWhiteSpace(x.FileByte) && !string.IsNullOrWhiteSpace(x.FileName)) > 0;
                        if (multiAttachment)
                        {
                            foreach (var item in MutliAttachments.Where(x => !string.IsNullOrWhiteSpace(x.FileByte) && !string.IsNullOrWhiteSpace(x.FileName)))
                            {
                                PropertyValues.Add(item.QuestionName, item.FileName);
                            }
                        }
                    }
                    if (PropertyValues != null)
                    {
                        if (PropertyValues.Count > 0)
                        {
                            // Builds the confirmation text as one "question:answer" line per
                            // entry, in dictionary enumeration order, trimming each answer.
                            // Example: Serial No = " A1 " and Colour = Red give "Serial
                            // No:A1\nColour:Red\n".
                            foreach (KeyValuePair<string, string> kvp in PropertyValues)
                            {
                                if (string.IsNullOrEmpty(Property))
                                {
                                    Property = kvp.Key + ":" + kvp.Value?.Trim() + "\n";
                                }
                                else
                                {
                                    Property = Property + kvp.Key + ":" + kvp.Value?.Trim() + "\n";
                                }
                            }

                            // Choosing Cancel in this dialog ends the submit with nothing saved,
                            // and the answers stay on screen.
                            if (await Shell.Current.DisplayAlert(AppResources.Proceed, Property, AppResources.Ok, AppResources.Cancel))
                            {
                                // The upload runs only after confirmation and before anything is
                                // written. A failed upload therefore adds nothing to the cart and
                                // opens no PDF.
                                if (!await HostAttachedFile())
                                {
                                    DependencyService.Get<IMessage>().ShortAlert(AppResources.PleaseTryAgainLater);
                                    return;
                                }

                                // Editing an existing cart line writes nothing here. Only new
                                // items from the catalog or from a search result are added to the
                                // local DB before the PDF view opens.
                                if (isFromCatalog && orderLineItem == null)
                                {
                                    CatItemDetViewModel.AddItemsToLocalDB("ItemDetails", null, CatalogItemDetailsBO);
                                }
                                else if (orderLineItem == null)
                                {
                                    CatItemDetViewModel.AddItemsToLocalDB("SearchList", searchListObj, null);
                                }
                                // ViewPDF_Clicked is async void, so the second log line is written
                                // once that method reaches its first await, not once the PDF page
                                // has opened.
                                ExceptionHandling.writeExceptionData("ViewPDF_Clicked method started", false);
                                ViewPDF_Clicked();
                                ExceptionHandling.writeExceptionData("ViewPDF_Clicked method ended", false);

                            }
                        }
                        else
                        {
                            // Reached when nothing was entered at all. The item is still added to
                            // the cart (extra true argument), but only if no question is
                            // mandatory and the form is not for a cart line, and no summary is shown.
                            if (IsAnyFieldMandatory == true)
                            {
                                if (PropertyValues.Count == 0 && orderLineItem == null)
                                {
                                    if (isFromCatalog)
                                    {
                                        CatItemDetViewModel.AddItemsToLocalDB("ItemDetails", null, CatalogItemDetailsBO, true);

                                    }
                                    else
                                    {
                                        CatItemDetViewModel.AddItemsToLocalDB("SearchList", searchListObj, null, true);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Only one message is shown, picked in this order.
                    if (IsRequiredField == true)
                    {
                        DependencyService.Get<IMessage>().LongAlert("Please fill all the required fields");
                    }
                    else if (IsErrorOccured == true)
                    {
                        DependencyService.Get<IMessage>().LongAlert("Error Ocuured while submitting the form");
                    }
                    else if (IsInValid == true)
                    {
                        // Each ValidLimits pair is shown as "message for question". Example: key
                        // "Quantity" with "Enter number from 1 to 10" shows "Enter number from 1
                        // to 10 for Quantity".
                        string ValidLimit = string.Empty;
                        if (ValidLimits.Count > 0)
                        {
                            foreach (KeyValuePair<string, string> kvp1 in ValidLimits)
                            {
                                ValidLimit = kvp1.Value + " for " + kvp1.Key;
                                if (!string.IsNullOrEmpty(ValidLimit) && !string.IsNullOrWhiteSpace(ValidLimit))
                                {
                                    DependencyService.Get<IMessage>().LongAlert(ValidLimit);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The same recovery as in BindData: hide the overlay, show a toast, log the error
                // and close the page.
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();

            }
        }

        /// <summary>
        /// Checks a multi-line answer. A blank answer sets IsRequiredField only for a mandatory
        /// question. A non-blank answer is stored under the question text, unless the editor
        /// carries a prefill and the text still equals it exactly. In that case the untouched
        /// prefill counts as no answer and blocks submission, whether the question is mandatory or
        /// not.
        /// </summary>
        public async Task<bool> ValidateEditorValues(View innerchild, View view)
        {
            string editorval = string.Empty;
            Label questionlbl = new Label();
            try
            {
                if (innerchild is Editor)
                {
                    Editor editor = (Editor)innerchild;
                    editorval = editor.Text;

                    // view is the child just before the editor frame in `stack`: either the
                    // question label or its label-and-icon row.
                    questionlbl = GetQuestionLabel(view);
                    if (questionlbl != null)
                    {
                        var questionlblautomationid = questionlbl;

                        if (string.IsNullOrEmpty(editorval) || string.IsNullOrWhiteSpace(editorval))
                        {
                            // Mandatory detection works the same way as in BindData: a label with
                            // FormattedText and no Text.
                            if (questionlbl.Text == null && questionlbl.FormattedText != null)
                            {
                                IsRequiredField = true;
                            }
                        }
                        else
                        {
                            // A question label without an AutomationId, such as the blank Label
                            // returned when none was found, stores nothing.
                            if (!string.IsNullOrEmpty(questionlblautomationid.AutomationId) && !string.IsNullOrEmpty(questionlblautomationid.AutomationId))
                            {
                                // SetEditor appends "+" and the prefill to the editor's
                                // AutomationId only when PREFILLTEXT is non-blank. Part [1] after
                                // the split is that prefill.
                                if (editor.AutomationId.Contains("+"))
                                {
                                    var Automationidarray = editor.AutomationId.Split('+');
                                    if (Automationidarray != null && Automationidarray.Length > 1)
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(Automationidarray[1])) && !string.IsNullOrWhiteSpace(Convert.ToString(Automationidarray[1])))
                                        {
                                            // Example: with prefill "SN-", text left as "SN-"
                                            // counts as unanswered, while "SN-42" is stored as the
                                            // answer.
                                            if (editor.Text == Convert.ToString(Automationidarray[1]))
                                            {
                                                IsRequiredField = true;
                                            }
                                            else
                                            {
                                                PropertyValues.Add(questionlbl.AutomationId, editorval);

                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    PropertyValues.Add(questionlbl.AutomationId, editorval);

                                }
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
            }

            // IsRequiredField is not cleared at the start of this method, so the result reflects
            // the flag as it stands. The submit scan stops at any earlier true result, which keeps
            // it false on arrival here.
            return IsRequiredField || IsErrorOccured;
        }

        /// <summary>
        /// Opens FormsPDFView with the collected answers, a title built from the form name, and
        /// four item identifiers taken from the source the constructor recorded. By this point
        /// HostAttachedFile has already replaced attachment file names with hosted URLs in
        /// PropertyValues. Navigation failures are only logged.
        /// </summary>
        public async void ViewPDF_Clicked()
        {
            try
            {
                TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;
                // Lower-cased first so that ToTitleCase can recapitalise words that arrive in
                // upper case, which it would otherwise leave as they are. Example: "SWING DOOR"
                // becomes "Swing Door Form".
                string pdfTitle = textInfo.ToTitleCase(FormName.ToLower()) + " Form";
                // For every source the identifier order is item ID, manufacturer part number,
                // manufacturer name, supplier part number. A cart line supplies the same four
                // values under its own field names.
                if (isFromCatalog && orderLineItem == null)
                {
                    await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, pdfTitle, new string[] { CatalogItemDetailsBO.ItemID, CatalogItemDetailsBO.MFGPartNumber, CatalogItemDetailsBO.Manufacturer, CatalogItemDetailsBO.SupplierPartNumber }));

                }
                else if (orderLineItem == null)
                {
                    await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, pdfTitle, new string[] { searchListObj.ItemId, searchListObj.MFGPartNumber, searchListObj.Manufacturer, searchListObj.SupplierPartNumber}));
                }
                else
                {
                    await Shell.Current.Navigation.PushAsync(new FormsPDFView(PropertyValues, pdfTitle, new string[] { orderLineItem.ItemID, orderLineItem.MfgPartNo, orderLineItem.MfgName, orderLineItem.SupplierPartNum }));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Finds the question Label for an input. It returns view itself if that is a Label,
        /// otherwise the last Label among a StackLayout's children, which in the label-and-icon row
        /// is the question. It never returns null: if nothing is found it returns a fresh Label
        /// with no Text or FormattedText, which the validators treat as an optional question.
        /// </summary>
        public Label GetQuestionLabel(View view)
        {
            Label questionlbl = new Label();
            try
            {
                if (view is Label)
                {
                    questionlbl = (Label)view;
                }
                else
                {
                    // A view that is neither a Label nor a StackLayout makes this cast throw. The
                    // catch then sets IsErrorOccured, and the caller's result stops the submit
                    // scan.
                    var childstacklayout = (StackLayout)view;
                    if (childstacklayout != null)
                    {
                        var childs = childstacklayout.Children;
                        for (int j = 0; j < childstacklayout.Children.Count; j++)
                        {
                            if (childstacklayout.Children[j] is Label)
                            {
                                questionlbl = (Label)childstacklayout.Children[j];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IsErrorOccured = true;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return questionlbl;
        }
        /// <summary>
        /// Checks a checkbox group built by SetCheckBox. If nothing is ticked, a mandatory question
        /// sets IsRequiredField. Otherwise the ticked options' texts are joined with commas and
        /// stored under the question text. Example: options A, B and C with B and C ticked store
        /// "B,C".
        /// </summary>
        public async Task<bool> ValidateCheckBoxText(View view, Grid.IGridList<View> gridchildren)
        {
            IsRequiredField = false;
            Label questionlbl = new Label();
            int childrenscount = 0;
            bool ischeckboxischecked = false;
            try
            {
                List<CheckBox> checkBoxes = new List<CheckBox>();
                // The first pass collects only the CheckBox children. The option labels in the
                // same grid are read in the second pass.
                foreach (var child in gridchildren)
                {
                    if (child is CheckBox)
                    {
                        var cbs = (CheckBox)child;
                        checkBoxes.Add(cbs);
                    }
                }
                ischeckboxischecked = checkBoxes.Any(cus => cus.IsChecked == true);
               
                childrenscount = checkBoxes.Count(x => x.IsChecked == true);
                questionlbl = GetQuestionLabel(view);
                if (!ischeckboxischecked)
                {
                    if (questionlbl.Text == null && questionlbl.FormattedText != null)
                    {
                        IsRequiredField = true;
                    }
                }
                else 
                {
                    List<string> options = new List<string>();
                    // Relies on SetCheckBox adding each row as a CheckBox followed by its Label,
                    // so children alternate box, label, box, label. The label of a ticked box sits
                    // at i + 1, and the extra i++ steps over it before the loop's own increment.
                    for (int i = 0; i < gridchildren.Count; i++)
                    {
                        if (gridchildren[i] is CheckBox)
                        {
                            if (((CheckBox)gridchildren[i]).IsChecked == true)
                            {
                                var label = gridchildren[i + 1];


                                if (label is Label)
                                {
                                    var abc = ((Label)label)?.Text;
                                    options.Add(Convert.ToString(abc));
                                }
                            }
                            i++;
                        }
                    }
                    // Stores the answer only when each ticked box yielded a label text, so the
                    // joined list has exactly as many entries as there are ticked boxes.
                    if (options.Count == childrenscount)
                    {
                        var selectedOption = string.Join(",", options.ToArray());

                        PropertyValues.Add(questionlbl.AutomationId, selectedOption.ToString());

                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                IsErrorOccured = true;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
            }
            return IsRequiredField || IsErrorOccured;
        }
        /// <summary>
        /// Checks a single-choice group built by SetRadioButton. If nothing is selected, a
        /// mandatory question sets IsRequiredField. Otherwise the selected button's Content, as a
        /// string, is stored under the question text. A selected button with empty Content is
        /// skipped.
        /// </summary>
        public async Task<bool> ValidateRadioButtonContent(View innerchild, View view)
        {
            IsRequiredField = false;
            Label questionlbl = new Label();
            try
            {
                FlexLayout flexLayout = (FlexLayout)innerchild;
                List<RadioButton> radioButtons = new List<RadioButton>();
                var children = flexLayout.Children.Where(x => x is RadioButton).ToList();
                questionlbl = GetQuestionLabel(view);
                foreach (var child in children)
                {
                    var rbs = (RadioButton)child;
                    radioButtons.Add(rbs);
                }

                var ischeckboxischecked = radioButtons.Any(cus => cus.IsChecked == true);

                if (!ischeckboxischecked)
                {
                    if (questionlbl.Text == null && questionlbl.FormattedText != null)
                    {
                        IsRequiredField = true;
                    }

                }
                else
                {
                    for (int i = 0; i < flexLayout.Children.Count; i++)
                    {
                        var radiobutton = flexLayout.Children[i];
                        if (radiobutton is RadioButton)
                        {
                            var radiobtnvalue = (RadioButton)radiobutton;

                            if (radiobtnvalue.IsChecked == true)
                            {
                                var radioValue = radiobtnvalue.Content;
                                if (string.IsNullOrEmpty(radioValue?.ToString()) && string.IsNullOrWhiteSpace(radioValue?.ToString()))
                                {
                                    continue;
                                }
                                PropertyValues.Add(questionlbl.AutomationId, radioValue.ToString());
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                IsErrorOccured = true;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
            }

            return IsRequiredField || IsErrorOccured;
        }
        /// <summary>
        /// Checks a dropdown. No selection (SelectedIndex -1, or a blank selected item) sets
        /// IsRequiredField only for a mandatory question; otherwise the selected item's string is
        /// stored under the question text. A picker without options can never have a selection, so
        /// a mandatory dropdown without options cannot be submitted.
        /// </summary>
        public async Task<bool> ValidatePickerValues(View innerchild, View view)
        {
            IsRequiredField = false;
            Label questionlbl = new Label();
            try
            {
                Picker picker = (Picker)innerchild;
                var selectedVal = picker.SelectedItem;
                questionlbl = GetQuestionLabel(view);
                if (questionlbl != null)
                {
                    if (string.IsNullOrEmpty(selectedVal?.ToString()) || string.IsNullOrWhiteSpace(selectedVal?.ToString()) || picker.SelectedIndex == -1)
                    {
                        if (questionlbl.Text == null && questionlbl.FormattedText != null)
                        {
                            IsRequiredField = true;
                        }
                    }
                    else
                    {
                        PropertyValues.Add(questionlbl.AutomationId, selectedVal.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                IsErrorOccured = true;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
            }

            return IsRequiredField || IsErrorOccured;
        }
        /// <summary>
        /// Checks a single-line answer. Numeric entries, recognised by their numeric keyboard, are
        /// parsed and checked against the limits stored in their AutomationId, with any range
        /// message placed in ValidLimits. Text entries follow the same prefill rule as editors.
        /// Blank answers matter only for mandatory questions.
        /// </summary>
        public async Task<bool> ValidateEntryValues(View innerchild, View view)
        {
            // Clears every flag and ValidLimits, so if this entry stops the scan, only its own
            // outcome is reported.
            IsRequiredField = false;
            IsErrorOccured = false;
            IsInValid = false;
            string entryval = string.Empty;
            bool ismobile = false;
            Label questionlbl = new Label();
            ValidLimits = new Dictionary<string, string>();
            try
            {
                Entry entryy = (Entry)innerchild;
                entryval = entryy.Text;
                // SetEntry gives the numeric keyboard only to TYPE "number", so the keyboard
                // stands in for the question type here.
                ismobile = entryy.Keyboard == Keyboard.Numeric ? true : false;
                questionlbl = GetQuestionLabel(view);

                if (questionlbl != null)
                {
                    var questionlblautomationnId = questionlbl;
                    if (string.IsNullOrEmpty(entryval) || string.IsNullOrWhiteSpace(entryval))
                    {
                        if (questionlbl.Text == null && questionlbl.FormattedText != null)
                        {
                            IsRequiredField = true;
                        }
                    }
                    else
                    {
                        double MinValue; double MaxValue;
                        double IntVal = 0;
                        double decimalvaldouble = 0;
                        if (ismobile == true)
                        {
                            // Number entries carry "question+min+max" in their AutomationId, built
                            // by SetEntry. Parts [1] and [2] hold the two limits.
                            if (!string.IsNullOrEmpty(entryy.AutomationId) && entryy.AutomationId.Contains("+"))
                            {
                                var Automationidarray = entryy.AutomationId.Split('+');
                                if (Automationidarray.Length > 0)
                                {
                                    // Parses with Double.TryParse under the current culture. Text
                                    // that does not parse records "Enter Valid Number".
                                    bool isInt = Double.TryParse(entryval, out decimalvaldouble);
                                    if (isInt == true)
                                    {
                                        IntVal = Convert.ToDouble(entryval);
                                        // A missing or unparsable limit leaves 0, and every branch
                                        // below treats 0 as "no limit", so a real limit of 0
                                        // cannot be expressed. Example: min 0 and max 5 are
                                        // handled as a maximum only.
                                        Double.TryParse(Automationidarray?[1], out MinValue);
                                        Double.TryParse(Automationidarray?[2], out MaxValue);

                                        // Both limits set and different: an inclusive range.
                                        // Example: limits 1 and 10 accept both 1 and 10, while 12
                                        // records "Enter number from 1 to 10".
                                        if (MinValue != 0 && MaxValue != 0 && MinValue != MaxValue)
                                        {
                                            if (MinValue <= IntVal && IntVal <= MaxValue)
                                            {
                                                // The stored value is the re-formatted double, not
                                                // the typed text. Example: "007" is stored as "7"
                                                // and "2.50" as "2.5".
                                                PropertyValues.Add(questionlblautomationnId.AutomationId, IntVal.ToString());
                                            }
                                            else
                                            {
                                                IsInValid = true;
                                                ValidLimits.Add(questionlblautomationnId.AutomationId, "Enter number from " + MinValue.ToString() + " to " + MaxValue.ToString());
                                            }
                                        }
                                        else if (MinValue != 0 && MaxValue != 0 && MinValue == MaxValue)
                                        {
                                            // Equal limits demand that exact value. Example:
                                            // limits 5 and 5 accept only 5.
                                            if (IntVal != MinValue)
                                            {
                                                IsInValid = true;
                                                ValidLimits.Add(questionlblautomationnId.AutomationId, "Enter number as " + MinValue.ToString());
                                            }
                                            else
                                            {
                                                PropertyValues.Add(questionlblautomationnId.AutomationId, IntVal.ToString());
                                            }
                                        }
                                        else if (MinValue != 0 && MaxValue == 0)
                                        {
                                            // Minimum only: any value at or above it is accepted.
                                            if (MinValue <= IntVal)
                                            {
                                                PropertyValues.Add(questionlblautomationnId.AutomationId, IntVal.ToString());
                                            }
                                            else
                                            {
                                                IsInValid = true;
                                                ValidLimits.Add(questionlblautomationnId.AutomationId, "Enter number greater than or equal to " + MinValue.ToString());
                                            }
                                        }
                                        else if (MaxValue != 0 && MinValue == 0)
                                        {
                                            // Maximum only. MinValue is 0 here, so the message
                                            // reads "Enter number from 0 to" followed by the
                                            // maximum.
                                            if (IntVal <= MaxValue)
                                            {
                                                PropertyValues.Add(questionlblautomationnId.AutomationId, IntVal.ToString());
                                            }
                                            else
                                            {
                                                IsInValid = true;
                                                ValidLimits.Add(questionlblautomationnId.AutomationId, "Enter number from " + MinValue.ToString() + " to " + MaxValue.ToString());
                                            }
                                        }
                                        else
                                        {
                                            // Neither limit set: any number that parses is
                                            // accepted.
                                            PropertyValues.Add(questionlblautomationnId.AutomationId, IntVal.ToString());
                                        }
                                    }
                                    else 
                                    {
                                        IsInValid = true;
                                        ValidLimits.Add(questionlblautomationnId.AutomationId, "Enter Valid Number");
                                    }
                                }
                            }
                            else
                            {
                                IntVal = Convert.ToDouble(entryval);
                                PropertyValues.Add(questionlblautomationnId.AutomationId, IntVal.ToString());

                            }
                        }
                        else
                        {
                            // Text entries follow the same prefill rule as ValidateEditorValues.
                            // Here the typed text is trimmed before it is compared with the
                            // prefill, while the untrimmed text is what gets stored.
                            if (!string.IsNullOrEmpty(questionlblautomationnId.AutomationId) && !string.IsNullOrEmpty(questionlblautomationnId.AutomationId))
                            {
                                if (entryy.AutomationId.Contains("+"))
                                {
                                    var Automationidarray = entryy.AutomationId.Split('+');
                                    if (Automationidarray != null && Automationidarray.Length > 1)
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(Automationidarray[1])) && !string.IsNullOrWhiteSpace(Convert.ToString(Automationidarray[1])))
                                        {
                                            if (entryy?.Text.Trim() == Convert.ToString(Automationidarray[1]))
                                            {
                                                IsRequiredField = true;
                                            }
                                            else
                                            {
                                                PropertyValues.Add(questionlblautomationnId.AutomationId, entryval);

                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    PropertyValues.Add(questionlblautomationnId.AutomationId, entryval);

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                IsErrorOccured = true;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
            }
            // Unlike the other validators, IsInValid also counts here, so an out-of-range number
            // ends the submit scan at this entry.
            return IsRequiredField || IsErrorOccured || IsInValid;
        }
        /// <summary>
        /// Handles Cancel or Delete Item. Outside the cart flows it just closes the page. In the
        /// SingleItem and MultipleItem flows it removes the line from the cart and calls
        /// deleteItemWithoutFormTables for it. It then either closes the page or opens the form for
        /// the next remaining item, and finally resets FORM from the remaining count.
        /// </summary>
        public async void CancelBtn_Clicked(object sender, EventArgs args)
        {
            try
            {
                string status = Preferences.Get("FORM", "Nothing");
                if (status == "SingleItem" || status == "MultipleItem")
                {
                    // Catalog lines with both an item ID and a UniqNum are deleted on the server
                    // first, and removed locally only if that call reports success. Other lines
                    // are removed locally straight away.
                    if (orderLineItem.ItemType == LineItemType.CatalogItem && !string.IsNullOrWhiteSpace(orderLineItem.ItemID) && !string.IsNullOrWhiteSpace(orderLineItem.UniqNum))
                    {
                        var response = await ShoppingCartPageLoadUtility.DeleteItemFromUserCart(progressBar, orderLineItem);

                        if (response)
                        {
                            App.Database.RemoveCartItem(orderLineItem);
                        }
                    }
                    else
                    {
                        App.Database.RemoveCartItem(orderLineItem);
                    }
                    // Runs whether or not the server delete succeeded.
                    App.Database.deleteItemWithoutFormTables(orderLineItem.ItemID, orderLineItem.MfgPartNo);
                    var Items = App.Database.GetItemWithoutFormTables();

                    // SingleItem always closes the page. MultipleItem closes it only when
                    // GetItemWithoutFormTables returns null or an empty list.
                    if (status == "SingleItem" || Items == null || Items.Count == 0)
                    {
                        await Shell.Current.Navigation.PopAsync();
                        Preferences.Remove("FORM");
                    }
                    else
                    {
                        var CartOrder = App.Database.GetCurrentCartOrder();
                        // Picks the cart line that matches the first remaining item, comparing
                        // ItemID with SupplierPartNO and MfgPartNo with MFGPartNO, ignoring case.
                        // With no match obj is null and the next line throws, ending in the catch:
                        // toast, log and close.
                        var obj = CartOrder.LineItemBOs.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.ItemID) && x.ItemID.ToLower() == Items.FirstOrDefault().SupplierPartNO.ToLower() && !string.IsNullOrWhiteSpace(x.MfgPartNo)  && x.MfgPartNo.ToLower() == Items.FirstOrDefault().MFGPartNO.ToLower());
                        FormEnums formdes = FormEnums.none;
                        var formname = obj.FormAttribute.ToLower().Trim();
                        switch (formname)
                        {
                            case "obrorel-key":
                                formdes = FormEnums.form_obrorel_key;
                                break;
                            case "obrorel-lock":
                                formdes = FormEnums.form_obrorel_lock;
                                break;
                            case "charger":
                            case "battery":
                                formdes = FormEnums.form_enersys_serialno;
                                break;
                            case "doors�interior non-fire rated":
                            case "doors interior non - firerate":
                            case "doors interior non-firerate":
                            case "doors interiornon-firerate":
                                formdes = FormEnums.form_swing_door;
                                break;
                        }

                        // GetFormsData pushes the next item's form. Afterwards this page sits
                        // second from the top and is removed from under it, so Back does not
                        // return to a deleted item's form.
                        await GetFormsData(obj.FormAttribute.ToLower().Trim(), obj);
                        var page = Shell.Current.Navigation.NavigationStack.Count > 1 ? Shell.Current.Navigation.NavigationStack[Shell.Current.Navigation.NavigationStack.Count - 2] : null;
                        if (page != null && page == dynamicForms)
                        {
                            Shell.Current.Navigation.RemovePage(page);
                        }
                    }
                    // FORM is set from the remaining count after either path: one item gives
                    // SingleItem, more than one gives MultipleItem. Zero leaves FORM unchanged,
                    // which after a close above means it stays removed.
                    if (Items != null && Items.Count == 1)
                    {
                        Preferences.Set("FORM", "SingleItem");
                    }
                    else if (Items != null && Items.Count > 1)
                    {
                        Preferences.Set("FORM", "MultipleItem");
                    }
                }
                else
                {
                    await Shell.Current.Navigation.PopAsync();
                }

            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await Shell.Current.Navigation.PopAsync();
            }

        }

        /// <summary>
        /// Downloads a form definition by name, caches its questions and options in SQLite, and
        /// then opens a new DynamicForms page for the given cart line. Each failure reply hides the
        /// progress bar, shows a toast and closes the current page. An exception is only logged and
        /// leaves the page open.
        /// </summary>
        public async Task GetFormsData(string formAttribute, OrderLineItemBO obj)
        {
            DynamicResponseBO dynamicFormObj = new DynamicResponseBO();
            List<OptionsDataDt> optionsData = new List<OptionsDataDt>();
            List<FormDataDt> formDataDt = new List<FormDataDt>();
            SQLiteDataAccess SQLiteDataAccess = new SQLiteDataAccess();

            try
            {
                if (!string.IsNullOrEmpty(formAttribute) && !string.IsNullOrWhiteSpace(formAttribute))
                {

                    dynamicFormBO dynamicFormsBO = new dynamicFormBO();
                    dynamicFormsBO.formName = formAttribute;
                    await progressBar.ShowProgressBar();
                    // The API returns the literal strings "Server Error", "Internet Error" or
                    // "Error" on failure. Any other reply is parsed.
                    var responseFormatString = await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.Searchpage_dynamicFormClick, dynamicFormsBO, APIType.GARDETRASecure);
                    if (responseFormatString != "Server Error" && responseFormatString != "Internet Error" && responseFormatString != "Error")
                    {
                        // The payload is JSON-encoded twice. The inner DeserializeObject yields a
                        // JSON string, which is then parsed into DynamicResponseBO.
                        dynamicFormObj = JsonConvert.DeserializeObject<DynamicResponseBO>((string)JsonConvert.DeserializeObject(responseFormatString));
                        // A non-empty ErrorMessageDT counts as failure, even when question rows
                        // are also present.
                        if (dynamicFormObj != null && dynamicFormObj.ErrorMessageDT != null && dynamicFormObj.ErrorMessageDT.Count > 0)
                        {
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                            await Shell.Current.Navigation.PopAsync();
                            return;
                        }
                        else if (dynamicFormObj != null && dynamicFormObj.FormDataDt != null && dynamicFormObj.FormDataDt.Count > 0)
                        {
                            // Questions are copied field by field into FormsTable rows and
                            // inserted into the database before the new page is pushed.
                            formDataDt = dynamicFormObj.FormDataDt;
                            if (formDataDt.Count > 0)
                            {
                                List<FormsTable> formsTables = new List<FormsTable>();
                                formDataDt.ForEach(pickup =>
                                {
                                    formsTables.Add(new FormsTable
                                    {
                                        FORMNAME = pickup.FORMNAME,
                                        QUESTIONNO = pickup.QUESTIONNO,
                                        QUESTIONS = pickup.QUESTIONS,
                                        MANDATORY = pickup.MANDATORY,
                                        TYPE = pickup.TYPE,
                                        MAXLENGTH = pickup.MAXLENGTH,
                                        ISACTIVE = pickup.ISACTIVE,
                                        PREFILLTEXT = pickup.PREFILLTEXT,
                                        ADDITIONALINFO = pickup.ADDITIONALINFO,
                                        MINNUMBER = pickup.MINNUMBER,
                                        MAXNUMBER = pickup.MAXNUMBER,
                                        PLACEHOLDERTEXT = pickup.PLACEHOLDERTEXT,
                                        ATTACHMENT = pickup.ATTACHMENT,
                                        ATTACHMENT_LABEL = pickup.ATTACHMENT_LABEL,
                                        ATTACHMENT_DESC = pickup.ATTACHMENT_DESC,
                                        ATTACHMENT_FILE_NAME = pickup.ATTACHMENT_FILE_NAME,
                                        
                                    });
                                });
                                App.Database.InsertFormQuestions(formsTables);
                                SQLiteDataAccess.GetFormsQuestions();
                            }
                            // Options may be absent. A form without any options, for example one
                            // with only text questions, still opens.
                            if (dynamicFormObj.OptionsDataDt != null && dynamicFormObj.OptionsDataDt.Count > 0)
                            {
                                optionsData = dynamicFormObj.OptionsDataDt;
                                if (optionsData != null && optionsData.Count > 0)
                                {
                                    List<FormsOptionsTable> formsTables = new List<FormsOptionsTable>();
                                    optionsData.ForEach(x =>
                                    {
                                        formsTables.Add(new FormsOptionsTable
                                        {
                                            FORMNAME = x.FORMNAME,
                                            QUESTIONNO = x.QUESTIONNO,
                                            OPTIONS = x.OPTIONS
                                        });
                                    });
                                    App.Database.InsertFormOptions(formsTables);
                                    SQLiteDataAccess.GetFormsOptions();
                                }
                            }
                            await progressBar.HideProgressBar();
                            // Pushed only when question rows arrived. CancelBtn_Clicked then
                            // removes the page beneath it.
                            await Shell.Current.Navigation.PushAsync(new DynamicForms(obj, formAttribute));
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
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                        await Shell.Current.Navigation.PopAsync();
                        return;
                    }
                }
                else
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // An exception here is only logged after the progress bar is hidden. The current
                // page stays open.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Builds a checkbox group: a two-column grid (0.1* for the boxes, 1* for the labels) with
        /// one row per option from GetOptions. Each row adds its CheckBox before its Label, the
        /// order ValidateCheckBoxText depends on. The grid contains no Frame, which is how the
        /// submit scan recognises it.
        /// </summary>
        public async void SetCheckBox(FormDataDt formsQA)
        {
            try
            {
                List<string> options = GetOptions(formsQA);
                var grid = new Grid
                {
                    ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(0.1,GridUnitType.Star)},
                    new ColumnDefinition()
                }
                };
                for (int i = 0; i < options.Count; i++)
                {
                    grid.RowDefinitions.Add(new RowDefinition());
                    CheckBox Category = new CheckBox();
                    Category.Color = Color.FromHex("FDB913");
                    Label optionLabel = new Label();
                    optionLabel.Margin = new Thickness(0, 14, 0, 0);
                    optionLabel.Text = options[i];
                    grid.Children.Add(Category, 0, i);
                    grid.Children.Add(optionLabel, 1, i);
                    grid.Margin = new Thickness(0, 0, 0, 10);
                }
                // The grid is added once, after all its rows. With no options, no grid is added
                // and the question has no input.
                if (options.Count > 0)
                {
                    stack.Children.Add(grid);
                }

            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Adds an attachment question. It registers a MutliAttachmentBO, then appends a grid
        /// holding an Upload frame and a hidden file-name row with a remove icon, followed by a
        /// "0/1" counter label. All three pieces carry "QUESTIONNO+QUESTIONS" as their
        /// AutomationId, which is how UploadTappedAsync and RemoveAttachment find the matching
        /// record and counter.
        /// </summary>
        public async void SetAttachment(FormDataDt formsQA)
        {
            try
            {
                // This record, not the layout, is what SubmitBtn_Clicked checks and
                // HostAttachedFile uploads. MANDATORY is true only for "Y".
                var multiAttachmentBO = new MutliAttachmentBO();
                multiAttachmentBO.QuestionNo = formsQA.QUESTIONNO.ToString();
                multiAttachmentBO.QuestionName = formsQA.QUESTIONS;
                multiAttachmentBO.MANDATORY = formsQA.MANDATORY == "Y" ? true : false;
                multiAttachmentBO.UserBU = APPConstants.BU;
                multiAttachmentBO.UserID = APPConstants.UserID;

                MutliAttachments.Add(multiAttachmentBO);

                Grid grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.RowDefinitions = new RowDefinitionCollection();
                grid.ColumnSpacing = 8;
                Frame fileUploadBtn = new Frame();
                fileUploadBtn.BackgroundColor = Color.FromHex("FAA915");
                fileUploadBtn.Padding = 10;
                fileUploadBtn.HeightRequest = 20;
                fileUploadBtn.CornerRadius = 6;
                fileUploadBtn.HasShadow = false;
                fileUploadBtn.HorizontalOptions = LayoutOptions.StartAndExpand;
                // Here the number and the question text are joined by "+", unlike for entries and
                // editors. Splitting gives [0] = question number and [1] = question text for the
                // MutliAttachments lookup. Example: question 3 "Photo" gives "3+Photo".
                fileUploadBtn.AutomationId = formsQA.QUESTIONNO + "+" + formsQA.QUESTIONS;
                Image upload = new Image { Source = "upload", VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand, HeightRequest = 15, WidthRequest = 15 };
                var gestureUpload = new TapGestureRecognizer();
                gestureUpload.Tapped += async (s, e) =>
                {
                    await UploadTappedAsync(sender: s, args: e);
                };
                fileUploadBtn.GestureRecognizers.Add(gestureUpload);
                fileUploadBtn.Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        upload,
                        new Label
                        {
                            Text = AppResources.Upload,
                            TextColor = Color.Black,
                            FontFamily = "RobotoMedium",
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand
                        }
                    },
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                grid.Children.Add(fileUploadBtn, 0, 0);

                Label fileName = new Label();
                fileName.Text = "";
                fileName.TextColor = Color.Blue;
                fileName.VerticalOptions = LayoutOptions.CenterAndExpand;
                fileName.HorizontalOptions = LayoutOptions.CenterAndExpand;
                FontImageSource fs = new FontImageSource()
                {
                    FontFamily = "MaterialDesignIcons",
                    Glyph = MaterialFont.Close,
                    Color = Color.Red,
                    Size = 20
                };
                Image closeImage = new Image { Source = fs, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
                var gestureClose = new TapGestureRecognizer();
                gestureClose.Tapped += (s, e) =>
                {
                    RemoveAttachment(sender: s, args: e);
                };

                closeImage.GestureRecognizers.Add(gestureClose);

                // Hidden until a file is chosen. UploadTappedAsync shows it and writes the file
                // name into its Label, and RemoveAttachment hides it again through the close
                // icon's parent.
                StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, IsVisible = false, HeightRequest = 40, Padding = 0, Spacing = 4, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand };
                stackLayout.AutomationId = formsQA.QUESTIONNO + "+" + formsQA.QUESTIONS;
                stackLayout.Children.Add(fileName);
                stackLayout.Children.Add(closeImage);
                grid.Children.Add(stackLayout, 1, 0);

                Label transparentLabel = new Label { AutomationId = formsQA.QUESTIONNO + "+" + formsQA.QUESTIONS, Margin = new Thickness(0, 2, 0, 2), FontFamily = "RobotoRegular", HorizontalOptions = LayoutOptions.End, Text = "0/1" };

                // The grid goes first and the counter after it. Because the grid contains a Frame,
                // the submit scan passes over it.
                stack.Children.Add(grid);
                stack.Children.Add(transparentLabel);
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Lets the user take or pick a file, then stores its bytes and name in the matching
        /// MutliAttachments record. It shows the name next to the Upload frame and sets the counter
        /// to "1/1". Choosing again replaces the file and shows "Attachment replaced".
        /// </summary>
        private async Task UploadTappedAsync(object sender, EventArgs args)
        {
            try
            {
                // Cancel ends the method with nothing changed. Any other choice is passed to
                // ImageUploadHelper.ImageAction.
                var action = await Shell.Current.DisplayActionSheet(AppResources.PleaseSelectTxt + ":", AppResources.Cancel, null, AppResources.CapturefromCamera, AppResources.PickFromPhotos, AppResources.PickFromStorage);
                if (action != AppResources.Cancel)
                {
                    ImageUploadHelper imageUploadHelper = new ImageUploadHelper();
                    var imageUpload = await imageUploadHelper.ImageAction(action);
                    // The tap recognizer sits on the Upload frame, so sender is that frame, and
                    // its AutomationId identifies the question.
                    Frame frame = ((Frame)sender);
                    if (imageUpload != null)
                    {
                        var ids = frame.AutomationId.Split('+');
                        if (ids.Length > 0)
                        {
                            if (MutliAttachments.Count > 0)
                            {
                                foreach (var item in MutliAttachments)
                                {
                                    // Matches on both question number and question text. Each
                                    // matching record gets the new bytes and the part of FilePath
                                    // after the last '/'. Example: a path ending
                                    // ".../photos/img1.jpg" stores "img1.jpg".
                                    if (item.QuestionNo == ids[0] && item.QuestionName == ids[1])
                                    {
                                        item.FileByte = imageUpload.ImageByteCode;
                                        item.FileName = imageUpload.FilePath.Split('/').LastOrDefault();
                                    }
                                }
                            }
                        }
                        // The frame's parent is the attachment grid, and the file-name row is its
                        // only StackLayout child.
                        foreach (var item in ((Grid)frame.Parent).Children)
                        {
                            if (item.GetType() == typeof(StackLayout))
                            {
                                var sl = (StackLayout)item;
                                sl.IsVisible = true;
                                foreach (var x in sl.Children)
                                {
                                    if (x.GetType() == typeof(Label))
                                    {
                                        ((Label)x).Text = imageUpload.FilePath.Split('/').LastOrDefault();
                                    }
                                }
                            }
                        }

                        // The counter is the Label in `stack` with the same "number+question"
                        // AutomationId. The question label uses the bare question text, so it does
                        // not match.
                        foreach (var child in stack.Children)
                        {
                            if (frame.AutomationId == child.AutomationId && child.GetType() == typeof(Label))
                            {
                                Label label = (Label)child;
                                // "1/1" means a file was already attached, so this pick replaced
                                // it.
                                if (label.Text == "1/1")
                                {
                                    DependencyService.Get<IMessage>().ShortAlert("Attachment replaced");
                                }
                                label.Text = "1/1";
                                return;
                            }

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
        }
        /// <summary>
        /// Clears the file from the matching MutliAttachments record, hides the file-name row and
        /// resets the counter to "0/1". A mandatory attachment cleared here counts as missing on
        /// the next submit.
        /// </summary>
        public void RemoveAttachment(object sender, EventArgs args)
        {
            try
            {
                Image img = (Image)sender;
                // The close icon sits inside the file-name row, whose AutomationId is
                // "QUESTIONNO+QUESTIONS".
                StackLayout parent = (StackLayout)img.Parent;
                var ids = parent.AutomationId.Split('+');
                if (ids.Length > 0)
                {
                    if (MutliAttachments.Count > 0)
                    {
                        foreach (var item in MutliAttachments)
                        {
                            if (item.QuestionNo == ids[0] && item.QuestionName == ids[1])
                            {
                                item.FileByte = item.FileName = "";
                            }
                        }
                    }
                }
                parent.IsVisible = false;
                foreach (var child in stack.Children)
                {
                    if (parent.AutomationId == child.AutomationId && child.GetType() == typeof(Label))
                    {
                        Label label = (Label)child;
                        label.Text = "0/1";
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }
        /// <summary>
        /// Uploads the chosen files and swaps their names in PropertyValues for the hosted URLs. It
        /// returns true when no attachment questions exist or the upload succeeds. It returns false
        /// on an error reply, an empty reply or an exception, and SubmitBtn_Clicked stops on false.
        /// </summary>
        public async Task<bool> HostAttachedFile()
        {
            try
            {
                if (MutliAttachments != null && MutliAttachments.Count > 0)
                {
                    // Only records with both a name and bytes are sent. When attachment questions
                    // exist but none has a file, an empty list is still posted.
                    var InputBo = MutliAttachments.Where(x => !string.IsNullOrWhiteSpace(x.FileName) && !string.IsNullOrWhiteSpace(x.FileByte)).ToList();
                    await progressBar.ShowProgressBar();
                    string result = await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.Mutli_Attach_For_Form, InputBo, APIType.GARDETRAMobile);
                    await progressBar.HideProgressBar();
                    // The reply is a JSON string that holds either one of the error texts checked
                    // below or a JSON list of MutliAttachmentBO with FileURL filled in.
                    var JobAttachmentMulti = JsonConvert.DeserializeObject<string>(result);
                    if (!string.IsNullOrEmpty(JobAttachmentMulti))
                    {
                        if (JobAttachmentMulti.Equals("File not hosted") || JobAttachmentMulti.Equals("Invalid data") || JobAttachmentMulti.Equals("Server Error"))
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.ExternalError);
                            return false;
                        }
                        else
                        {
                            List<MutliAttachmentBO> multiAttachmentBO = JsonConvert.DeserializeObject<List<MutliAttachmentBO>>(JobAttachmentMulti);
                            if (multiAttachmentBO != null && multiAttachmentBO.Count > 0)
                            {
                                // Iterates over a copy, because assigning into PropertyValues
                                // while enumerating it would make the enumerator throw.
                                var dv = new Dictionary<string, string>(PropertyValues);
                                foreach (var item in multiAttachmentBO)
                                {
                                    foreach (KeyValuePair<string, string> kvp in dv)
                                    {
                                        // Only values that do not contain "http" are replaced, so
                                        // an answer that is already a link is kept. Example:
                                        // "Photo" = "img1.jpg" becomes "Photo" = the FileURL
                                        // returned for "Photo".
                                        if (item.QuestionName == kvp.Key && !kvp.Value.Contains("http"))
                                        {
                                            PropertyValues[item.QuestionName] = item.FileURL;
                                        }
                                    }

                                }
                            }
                            return true;
                        }
                    }
                    else
                    {
                        // An empty reply counts as failure, but with no toast shown here.
                        // SubmitBtn_Clicked shows its own retry message.
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return false;
            }
        }
        /// <summary>
        /// Returns one question's options, matched by trimmed, case-insensitive form name and exact
        /// question number, in FormOptionsList order. No match gives an empty list. An exception
        /// also gives an empty list, after a toast.
        /// </summary>
        public List<string> GetOptions(FormDataDt formsQA)
        {
            List<string> options = new List<string>();
            try
            {
                options = FormOptionsList.Where(x => x.FORMNAME?.Trim().ToLower() == formsQA.FORMNAME?.Trim().ToLower() && x.QUESTIONNO == formsQA.QUESTIONNO).ToList().Select(y => y.OPTIONS).ToList();
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return options;
        }
        /// <summary>
        /// Builds a single-choice group: a wrapping FlexLayout holding one RadioButton per option.
        /// The buttons are grouped by question text, so picking one clears the others. With no
        /// options an empty FlexLayout is still added, which the submit scan then treats as
        /// unanswered.
        /// </summary>
        public async void SetRadioButton(FormDataDt formsQA)
        {
            try
            {
                List<string> options = GetOptions(formsQA);
                var flexLayoutComoponent = new FlexLayout
                {
                    Padding = new Thickness(0),
                    JustifyContent = FlexJustify.SpaceBetween,
                    Wrap = FlexWrap.Wrap
                };
                // Adds an extra bottom margin on iOS only.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    flexLayoutComoponent.Margin = new Thickness(0, 0, 0, 15);
                }
                foreach (var option in options)
                {
                    RadioButton radioButton = new RadioButton();
                    radioButton.Content = option;
                    // MainDisplayInfo.Width is in device pixels. A width of 480 or less gives each
                    // button a height of 130, up to 1080 gives 100, and wider screens 80. Example:
                    // a 720-pixel-wide screen gives 100.
                    var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                    var Width = mainDisplayInfo.Width;
                    if (Width <= 480)
                    {
                        radioButton.HeightRequest = 130;
                    }
                    else if (Width <= 1080)
                    {
                        radioButton.HeightRequest = 100;
                    }
                    else
                    {
                        radioButton.HeightRequest = 80;
                    }
                    // GroupName is the question text, so two questions with identical text would
                    // share one group.
                    radioButton.GroupName = formsQA.QUESTIONS;
                    flexLayoutComoponent.Children.Add(radioButton);
                }
                stack.Children.Add(flexLayoutComoponent);
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Adds a dropdown listing the question's options, using PLACEHOLDERTEXT as the title when
        /// it is non-blank. With no options ItemsSource stays unset, and nothing can be picked.
        /// </summary>
        public async void SetPickerObj(FormDataDt formsQA)
        {
            Picker picker = new Picker();
            try
            {
                List<string> options = GetOptions(formsQA);
                picker.FontSize = 13;
                picker.FontFamily = "RobotoRegular";
                picker.Margin = new Thickness(0, 0, 0, 10);
                if (options.Count > 0) picker.ItemsSource = options;
                picker.Title = (!string.IsNullOrEmpty(formsQA.PLACEHOLDERTEXT) && !string.IsNullOrWhiteSpace(formsQA.PLACEHOLDERTEXT)) ? formsQA.PLACEHOLDERTEXT : "";
                stack.Children.Add(picker);
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Adds a multi-line answer: a BorderlessEditor inside a 100-unit bordered Frame, followed
        /// by a "length/max" counter label. The editor and its counter share an AutomationId so
        /// Editor_TextChanged can find the counter. A non-blank PREFILLTEXT is both shown and
        /// appended after "+" so it can be enforced as a prefix.
        /// </summary>
        public async void SetEditor(FormDataDt formsQA)
        {
            try
            {
                Editor editor = new Editor();
                Label lblText = new Label();
                BorderlessEditor borderlessEditor = new BorderlessEditor();
                borderlessEditor.FontSize = 13;
                borderlessEditor.FontFamily = "RobotoRegular";
                borderlessEditor.TextChanged += Editor_TextChanged;
                Frame frame = new Frame();
                frame.HeightRequest = 100;
                frame.Padding = new Thickness(12);
                frame.BorderColor = Color.FromHex("E2E2E2");
                frame.HasShadow = false;
                frame.Margin = new Thickness(0, 0, 0, 0);
                frame.Content = borderlessEditor;
                borderlessEditor.Placeholder = (!string.IsNullOrEmpty(formsQA.PLACEHOLDERTEXT) && !string.IsNullOrWhiteSpace(formsQA.PLACEHOLDERTEXT)) ? formsQA.PLACEHOLDERTEXT : "";
                // A MAXLENGTH of 0 or blank falls back to 254 characters.
                if (!string.IsNullOrWhiteSpace(Convert.ToString(formsQA.MAXLENGTH)))
                {
                    if (formsQA.MAXLENGTH != 0 && !string.IsNullOrEmpty(Convert.ToString(formsQA.MAXLENGTH)))
                    {
                        borderlessEditor.MaxLength = Convert.ToInt32(formsQA.MAXLENGTH);
                    }
                    else
                    {
                        borderlessEditor.MaxLength = 254;
                    }
                }
                else
                {
                    borderlessEditor.MaxLength = 254;
                }
                if (!string.IsNullOrWhiteSpace(formsQA.PREFILLTEXT) && !string.IsNullOrEmpty(formsQA.PREFILLTEXT))
                {
                    // The AutomationId is number, question text, "+", then the prefill.
                    // ValidateEditorValues and Editor_TextChanged read the prefill back as part
                    // [1]. Example: question 3 "Serial" with prefill "SN-" gives "3Serial+SN-".
                    borderlessEditor.AutomationId = formsQA.QUESTIONNO + formsQA.QUESTIONS + "+" + formsQA.PREFILLTEXT;
                    lblText.AutomationId = formsQA.QUESTIONNO + formsQA.QUESTIONS + "+" + formsQA.PREFILLTEXT;
                    borderlessEditor.Text = formsQA.PREFILLTEXT;
                }
                else
                {
                    borderlessEditor.AutomationId = formsQA.QUESTIONNO + formsQA.QUESTIONS;
                    lblText.AutomationId = formsQA.QUESTIONNO + formsQA.QUESTIONS;
                }
                stack.Children.Add(frame);
                lblText.Margin = new Thickness(0, 2, 0, 2);
                lblText.FontFamily = "RobotoRegular";
                lblText.HorizontalOptions = LayoutOptions.End;
                // Example: prefill "SN-" with MaxLength 254 starts the counter at "3/254". Without
                // a prefill it starts at "0/254".
                if (string.IsNullOrEmpty(borderlessEditor.Text) || string.IsNullOrWhiteSpace(borderlessEditor.Text))
                {
                    int length = 0;
                    lblText.Text = length.ToString() + "/" + borderlessEditor.MaxLength.ToString();
                }
                else
                {
                    lblText.Text = borderlessEditor?.Text.Length.ToString() + "/" + borderlessEditor.MaxLength.ToString();
                }
                stack.Children.Add(lblText);
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Updates the character counter and keeps any prefill as a fixed prefix. If the text no
        /// longer starts with the prefill, or becomes blank, it is reset to the prefill alone. The
        /// reassignment raises TextChanged again, which then finds the prefix and stops. Example:
        /// with prefill "SN-", "SN-12" is kept, while deleting back to "SN" resets the text to
        /// "SN-".
        /// </summary>
        public async void Editor_TextChanged(object sender, TextChangedEventArgs args)
        {
            try
            {
                // Holds one empty slot. Without a "+" in the AutomationId, ids.Length stays 1 and
                // the prefill checks below are skipped.
                string[] ids = new string[1];
                Editor qEditor = (Editor)sender;
                if (!string.IsNullOrEmpty(qEditor.AutomationId) && !string.IsNullOrWhiteSpace(qEditor.AutomationId))
                {
                    if (qEditor.AutomationId.Contains("+"))
                    {
                        ids = qEditor.AutomationId.Split('+');
                    }
                }
                // The counter Label is the child of `stack` that has the same AutomationId as this
                // editor.
                foreach (var children in stack.Children)
                {
                    if (qEditor.AutomationId == children.AutomationId && children is Label)
                    {
                        var lbl = (Label)children;
                        if (!string.IsNullOrEmpty(Convert.ToString(qEditor?.Text)) && !string.IsNullOrWhiteSpace(Convert.ToString(qEditor?.Text))) lbl.Text = qEditor?.Text.Length.ToString() + "/" + qEditor.MaxLength.ToString();
                        else lbl.Text = 0.ToString() + "/" + qEditor.MaxLength.ToString();
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(qEditor.Text) && !string.IsNullOrWhiteSpace(qEditor.Text))
                {
                    if (ids != null && ids.Length > 1)
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(ids[1])) && !string.IsNullOrWhiteSpace(Convert.ToString(ids[1])))
                        {
                            if (!qEditor.Text.StartsWith(Convert.ToString(ids[1])))
                            {
                                qEditor.Text = Convert.ToString(ids[1]);
                            }
                        }
                    }
                }
                else
                {
                    if (ids != null && ids.Length > 1)
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(ids[1])) && !string.IsNullOrWhiteSpace(Convert.ToString(ids[1])))
                        {
                            qEditor.Text = Convert.ToString(ids[1]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }
        /// <summary>
        /// Adds a single-line answer in a bordered Frame. Number questions get a numeric keyboard,
        /// a NumericValidationBehavior and a hidden red error label. Text questions get a
        /// MaxLength, an optional prefill and a "length/max" counter. In both cases the following
        /// label shares the entry's AutomationId, which is how Entry_TextChanged finds it.
        /// </summary>
        public async void SetEntry(FormDataDt formsQA)
        {
            try
            {
                Label mobilelblText = new Label();
                Label lblText = new Label();
                BorderlessEntry qEntry = new BorderlessEntry();
                Frame borderlessFrame = new Frame();
                qEntry.FontSize = 13;
                qEntry.FontFamily = "RobotoRegular";
                qEntry.Placeholder = (!string.IsNullOrEmpty(formsQA.PLACEHOLDERTEXT) && !string.IsNullOrWhiteSpace(formsQA.PLACEHOLDERTEXT)) ? formsQA.PLACEHOLDERTEXT : "";
                qEntry.TextChanged += Entry_TextChanged;
                // Android gets no vertical padding inside the frame, while other platforms get 8
                // units.
                if (Device.RuntimePlatform == "Android")
                {
                    borderlessFrame.Padding = new Thickness(8, 0);
                }
                else
                {
                    borderlessFrame.Padding = new Thickness(8, 8);
                }
                borderlessFrame.BorderColor = Color.FromHex("E2E2E2");
                borderlessFrame.HasShadow = false;
                borderlessFrame.Content = qEntry;
                stack.Children.Add(borderlessFrame);
                lblText.Margin = new Thickness(0, 2, 0, 2);
                lblText.FontFamily = "RobotoRegular";
                lblText.HorizontalOptions = LayoutOptions.End;
                mobilelblText.IsVisible = false;
                mobilelblText.TextColor = Color.Red;
                mobilelblText.FontFamily = "RobotoRegular";
                mobilelblText.FontSize = 15;
                mobilelblText.Margin = new Thickness(0, 0, 0, 10);
                if (formsQA.TYPE?.ToLower() == "number")
                {
                    qEntry.Keyboard = Keyboard.Numeric;
                    // Built as number and question text, then "+min+max". An unset limit becomes
                    // an empty part, which later parses as 0, meaning no limit. Example: question
                    // 2 "Qty" with limits 1 and 10 gives "2Qty+1+10".
                    qEntry.AutomationId = (formsQA.QUESTIONNO) + formsQA.QUESTIONS + "+" + Convert.ToString(formsQA?.MINNUMBER) + "+" + Convert.ToString(formsQA?.MAXNUMBER);
                    mobilelblText.AutomationId = (formsQA.QUESTIONNO) + formsQA.QUESTIONS + "+" + Convert.ToString(formsQA?.MINNUMBER) + "+" + Convert.ToString(formsQA?.MAXNUMBER);
                    // Validates while typing, allowing at most three decimal places within the
                    // same limits. It switches between the InvalidEntryStyle and InputText styles
                    // taken from application resources.
                    var numericValidationBehavior = new NumericValidationBehavior
                    {
                        MaximumDecimalPlaces = 3,
                        MinimumValue = Convert.ToDouble(formsQA?.MINNUMBER),
                        MaximumValue = Convert.ToDouble(formsQA?.MAXNUMBER),
                        Flags = ValidationFlags.ValidateOnValueChanging,
                        InvalidStyle = (Style)Application.Current.Resources["InvalidEntryStyle"],
                        ValidStyle = (Style)Application.Current.Resources["InputText"],
                    };
                    qEntry.Behaviors.Add(numericValidationBehavior);
                    borderlessFrame.Margin = new Thickness(0, 0, 0, 10);
                    // Number questions get this error label in place of a counter, and skip the
                    // MaxLength, prefill and counter setup below.
                    stack.Children.Add(mobilelblText);
                }
                // Text questions: a MAXLENGTH of 0 or blank falls back to 254, and a prefill is
                // shown and appended after "+" to the AutomationId, as for editors.
                if (!(formsQA.TYPE?.ToLower() == "number"))
                {
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(formsQA.MAXLENGTH)))
                    {
                        if (formsQA.MAXLENGTH != 0 && !string.IsNullOrEmpty(Convert.ToString(formsQA.MAXLENGTH)))
                        {
                            qEntry.MaxLength = Convert.ToInt32(formsQA.MAXLENGTH);
                        }
                        else
                        {
                            qEntry.MaxLength = 254;
                        }
                    }
                    else
                    {
                        qEntry.MaxLength = 254;
                    }
                    if (!string.IsNullOrWhiteSpace(formsQA.PREFILLTEXT) && !string.IsNullOrEmpty(formsQA.PREFILLTEXT))
                    {
                        qEntry.Text = formsQA.PREFILLTEXT;
                        lblText.AutomationId = formsQA.QUESTIONNO + formsQA.QUESTIONS + "+" + formsQA.PREFILLTEXT;
                        qEntry.AutomationId = formsQA.QUESTIONNO + formsQA.QUESTIONS + "+" + formsQA.PREFILLTEXT;
                    }
                    else
                    {
                        qEntry.AutomationId = formsQA.QUESTIONNO + formsQA.QUESTIONS;
                        lblText.AutomationId = formsQA.QUESTIONNO + formsQA.QUESTIONS;
                    }
                    if (string.IsNullOrEmpty(qEntry.Text) || string.IsNullOrWhiteSpace(qEntry.Text))
                    {
                        int length = 0;
                        lblText.Text = length.ToString() + "/" + qEntry.MaxLength.ToString();
                    }
                    else
                    {
                        lblText.Text = qEntry?.Text.Length.ToString() + "/" + qEntry.MaxLength.ToString();
                    }
                    borderlessFrame.Margin = new Thickness(0, 0, 0, 0);
                    stack.Children.Add(lblText);
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }
        public async Task SetMinMaxValues(BorderlessEntry entry, FormDataDt formsQA)
        {
        }
        /// <summary>
        /// Handles typing in any entry built by SetEntry. Text entries update their counter and
        /// keep the prefill as a prefix, as Editor_TextChanged does. Number entries re-check the
        /// value against the limits in AutomationId and show or hide the red error label below.
        /// They also reject a fourth decimal digit, and on text that will not parse they hide the
        /// keyboard and show Enter Valid Number.
        /// </summary>
        public async void Entry_TextChanged(object sender, TextChangedEventArgs args)
        {

            try
            {
                double MinValue = 0;
                bool isInt = false;
                double mobileintval = 0;
                string[] ids = new string[1];
                BorderlessEntry qEntry = (BorderlessEntry)sender;
                if (qEntry != null)
                {
                    // The counter is updated only for non-numeric entries. The label after a
                    // number entry is its error label, handled further down.
                    if (!string.IsNullOrEmpty(qEntry.AutomationId) && !string.IsNullOrWhiteSpace(qEntry.AutomationId) && qEntry.Keyboard != Keyboard.Numeric)
                    {
                        if (qEntry.AutomationId.Contains("+"))
                        {
                            ids = qEntry.AutomationId.Split('+');
                        }
                        foreach (var children in stack.Children)
                        {
                            if (qEntry.AutomationId == children.AutomationId && children is Label)
                            {
                                var lbl = (Label)children;
                                if (!string.IsNullOrEmpty(Convert.ToString(qEntry?.Text)) && !string.IsNullOrWhiteSpace(Convert.ToString(qEntry?.Text))) lbl.Text = qEntry?.Text.Length.ToString() + "/" + qEntry.MaxLength.ToString();
                                else lbl.Text = 0.ToString() + "/" + qEntry.MaxLength.ToString();
                                break;
                            }
                        }
                    }
                    // A blank text entry gets its prefill, if any, put back at once.
                    if (string.IsNullOrEmpty(qEntry.Text) || string.IsNullOrWhiteSpace(qEntry.Text))
                    {
                        if (qEntry.Keyboard != Keyboard.Numeric)
                        {
                            if (ids != null && ids.Length > 1)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(ids[1])) && !string.IsNullOrWhiteSpace(Convert.ToString(ids[1])))
                                {
                                    qEntry.Text = Convert.ToString(ids[1]);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (qEntry.Keyboard != Keyboard.Numeric)
                        {
                            if (ids != null && ids.Length > 1)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(ids[1])) && !string.IsNullOrWhiteSpace(Convert.ToString(ids[1])))
                                {
                                    if (!qEntry.Text.StartsWith(Convert.ToString(ids[1])))
                                    {
                                        qEntry.Text = Convert.ToString(ids[1]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Numeric branch. The limits come from parts [1] and [2] of
                            // "question+min+max", and TryParse leaves 0 for a missing limit,
                            // meaning none.
                            if (!string.IsNullOrEmpty(qEntry.AutomationId) && !string.IsNullOrWhiteSpace(qEntry.AutomationId))
                            {
                                var idss = qEntry.AutomationId.Split('+');
                                Double.TryParse(idss?[1], out MinValue);
                                Double.TryParse(idss?[2], out double MaxValue);
                                if (!string.IsNullOrWhiteSpace(qEntry.Text))
                                {
                                    // Text with more than one '.' is rejected before parsing.
                                    // Example: "1.2.3" leaves isInt false and, being non-blank,
                                    // leads to the Enter Valid Number alert.
                                    if (qEntry.Text.Count(f => f == '.') <= 1)
                                    {
                                        isInt = Double.TryParse(qEntry.Text, out mobileintval);
                                        if (isInt != true)
                                        {
                                            isInt = false;
                                        }
                                    }
                                    else
                                    {
                                        isInt = false;
                                    }
                                }

                                // Continues for a number that parsed or for blank text. Blank text
                                // hides the error label and restores the 10-unit bottom margin.
                                if (isInt == true || (isInt == false && string.IsNullOrWhiteSpace(qEntry.Text)))
                                {
                                    foreach (var children in stack.Children)
                                    {
                                        if (qEntry.AutomationId == children.AutomationId && children is Label)
                                        {
                                            var lbl = (Label)children;

                                            if (!string.IsNullOrEmpty(Convert.ToString(qEntry?.Text)) && !string.IsNullOrWhiteSpace(Convert.ToString(qEntry?.Text)))
                                            {

                                                // The limit message is re-evaluated only when the
                                                // entry's TextColor is red or no limit is set.
                                                // Otherwise the error label keeps its current state.
                                                if (qEntry.TextColor == Color.Red || (MinValue == 0 && MaxValue == 0))
                                                {
                                                    qEntry.Margin = new Thickness(0, 0, 0, 0);
                                                    // Uses the same limit rules and messages as
                                                    // ValidateEntryValues, so the inline hint and the
                                                    // submit message agree. Example: limits 1 and 10
                                                    // with 12 typed shows "Enter number from 1 to 10".
                                                    if (MinValue != 0 && MaxValue != 0)
                                                    {
                                                        if (MinValue <= mobileintval && mobileintval <= MaxValue)
                                                        {
                                                            lbl.IsVisible = false;
                                                            qEntry.Margin = new Thickness(0, 0, 0, 10);
                                                        }
                                                        else
                                                        {
                                                            if (MinValue != MaxValue)
                                                            {
                                                                lbl.IsVisible = true;
                                                                lbl.Text = "Enter number from " + MinValue.ToString() + " to " + MaxValue.ToString();
                                                            }
                                                            else
                                                            {
                                                                if (mobileintval != MinValue)
                                                                {
                                                                    lbl.IsVisible = true;
                                                                    lbl.Text = "Enter number as " + MinValue.ToString();
                                                                }
                                                                else
                                                                {
                                                                    lbl.IsVisible = false;
                                                                    qEntry.Margin = new Thickness(0, 0, 0, 10);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else if (MinValue != 0 && MaxValue == 0)
                                                    {
                                                        if (MinValue <= mobileintval)
                                                        {
                                                            lbl.IsVisible = false;

                                                            qEntry.Margin = new Thickness(0, 0, 0, 10);
                                                        }
                                                        else
                                                        {
                                                            lbl.IsVisible = true;
                                                            lbl.Text = "Enter number greater than or equal to " + Convert.ToString(MinValue);
                                                        }
                                                    }
                                                    else if (MaxValue != 0 && MinValue == 0)
                                                    {
                                                        if (mobileintval <= MaxValue)
                                                        {
                                                            lbl.IsVisible = false;
                                                            qEntry.Margin = new Thickness(0, 0, 0, 10);
                                                        }
                                                        else
                                                        {
                                                            lbl.IsVisible = true;
                                                            lbl.Text = "Enter number from " + Convert.ToString(MinValue) + " to " + Convert.ToString(MaxValue);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        lbl.IsVisible = false;
                                                        qEntry.Margin = new Thickness(0, 0, 0, 10);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                lbl.IsVisible = false;
                                                qEntry.Margin = new Thickness(0, 0, 0, 10);
                                            }
                                            break;
                                        }
                                    }

                                    // Guards the decimal places: when more than three digits
                                    // follow the point, the previous text is restored.
                                    if (!string.IsNullOrEmpty(qEntry.Text) && !string.IsNullOrWhiteSpace(qEntry.Text) && qEntry.Text.Contains("."))
                                    {
                                        var intval = Convert.ToDouble(qEntry.Text);

                                        var intvalarray = qEntry.Text.Split('.');
                                        if (intvalarray?.Length > 1)
                                        {
                                            string decimalpointvalue = intvalarray?[1];

                                            if (!(decimalpointvalue == null || decimalpointvalue == "") || (string.IsNullOrWhiteSpace(Convert.ToString(decimalpointvalue))))
                                            {
                                                // Example: typing "1.2345" after "1.234" puts
                                                // "1.234" back through OldTextValue.
                                                if (decimalpointvalue?.Length > 3)
                                                {
                                                    qEntry.Text = Convert.ToString(args.OldTextValue);
                                                }
                                            }
                                        }

                                    }
                                }
                                else if (!string.IsNullOrWhiteSpace(qEntry.Text))
                                {
                                    // Hides the keyboard before showing the alert. The typed text
                                    // is left as it is.
                                    DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                                    DependencyService.Get<IMessage>().LongAlert("Enter Valid Number");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }


        }
    }
}
