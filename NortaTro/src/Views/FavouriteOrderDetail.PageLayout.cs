/*
 * Builds the favourite-order page in code as a form of category and subcategory search boxes with
 * their list frames, a notes editor, an error label, an undo pill and an image preview, followed
 * by upload and submit buttons. A dropdown list is added to the root grid after the form, so it
 * draws on top of it. Text changes, focus loss and arrow taps all go to commands found by path on
 * the BindingContext. DataTriggers on YourCategoryExists grey out and disable the subcategory row
 * until a category exists.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;
using System.ComponentModel;
using NortaTro.Common;
using Xamarin.Essentials;
using NortaTro.BOs;
using NortaTro.Models;
using NortaTro.Controls;
using Xamarin.CommunityToolkit.Behaviors;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace NortaTro.Views
{
    public partial class FavouriteOrderDetail : ContentPage
    {
        /// <summary>
        /// These fields are set only in InitializeComponent, so they stay null until it runs.
        /// </summary>
        private BorderlessEntry Order_Id_Entry;
        private ListView CategoryList;
        private BorderlessEntry Sub_Order_Id_Entry;
        private ListView SubCategoryList;
        private BorderlessEditor Order_Desc_Entry;
        private Label Order_Detail_Error;

        /// <summary>
        /// Children are added to the form in display order, so reordering the Add calls moves
        /// controls on screen.
        /// </summary>
        private void InitializeComponent()
        {
            Order_Id_Entry = new BorderlessEntry { StyleId = "Order_Id_Entry" };
            CategoryList = new ListView { StyleId = "CategoryList" };
            Sub_Order_Id_Entry = new BorderlessEntry { StyleId = "Sub_Order_Id_Entry" };
            SubCategoryList = new ListView { StyleId = "SubCategoryList" };
            Order_Desc_Entry = new BorderlessEditor { StyleId = "Order_Desc_Entry" };
            Order_Detail_Error = new Label { StyleId = "Order_Detail_Error" };

            SetBinding(TitleProperty, Translate("AddFavoriteOrder"));

            var form = new StackLayout
            {
                Margin = new Thickness(10, 10, 10, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5)
            };

            form.Children.Add(CreateHeaderLabel("OrderCategory", true));
            form.Children.Add(CreateSearchFrame(Order_Id_Entry, "CategoryText", "Enteryourcategory",
                "CategorySearchTextChange", "CategoryEntryUnFoucused", "Category"));
            form.Children.Add(CreateListFrame(CategoryList, "ShowCategoryvisible", "CateGoryList", CreateCategoryItem));

            form.Children.Add(CreateHeaderLabel("OrderSubCategory", true));
            var subCategoryFrame = CreateSearchFrame(Sub_Order_Id_Entry, "SubCategoryText", "Enteryoursubcategory",
                "SubCategorySearchTextChange", "SubCategoryEntryUnFoucused", "SubCategory");

            var categoryMissingLook = new DataTrigger(typeof(Frame)) { Binding = new Binding("YourCategoryExists"), Value = "false" };
            categoryMissingLook.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("Grey") });
            categoryMissingLook.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.6 });
            subCategoryFrame.Triggers.Add(categoryMissingLook);

            var categoryExistsLook = new DataTrigger(typeof(Frame)) { Binding = new Binding("YourCategoryExists"), Value = "true" };
            categoryExistsLook.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            categoryExistsLook.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
            subCategoryFrame.Triggers.Add(categoryExistsLook);

            var subCategoryRow = (StackLayout)subCategoryFrame.Content;
            var categoryMissingState = new DataTrigger(typeof(StackLayout)) { Binding = new Binding("YourCategoryExists"), Value = "false" };
            categoryMissingState.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            subCategoryRow.Triggers.Add(categoryMissingState);

            var categoryExistsState = new DataTrigger(typeof(StackLayout)) { Binding = new Binding("YourCategoryExists"), Value = "true" };
            categoryExistsState.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            subCategoryRow.Triggers.Add(categoryExistsState);

            form.Children.Add(subCategoryFrame);
            form.Children.Add(CreateListFrame(SubCategoryList, "ShowSubCategoryvisible", "SubCateGoryList", CreateSubCategoryItem));

            var notesLabel = CreateHeaderLabel("Notes", false);
            notesLabel.Margin = new Thickness(0, 15, 0, 0);
            form.Children.Add(notesLabel);

            Order_Desc_Entry.MaxLength = 256;
            Order_Desc_Entry.Style = (Style)FindResource("InputText");
            Order_Desc_Entry.SetBinding(Editor.PlaceholderProperty, Translate("Enteryournotes"));
            form.Children.Add(new Frame
            {
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.LightGray,
                Padding = new Thickness(8),
                Margin = new Thickness(0),
                HasShadow = false,
                Content = Order_Desc_Entry
            });

            Order_Detail_Error.VerticalOptions = LayoutOptions.Start;
            Order_Detail_Error.TextColor = Color.Red;
            Order_Detail_Error.FontSize = 12;
            form.Children.Add(Order_Detail_Error);

            var undoFrame = new Frame
            {
                Padding = new Thickness(5, 2),
                HeightRequest = 30,
                BackgroundColor = Color.White,
                BorderColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 24, 0),
                CornerRadius = 15f,
                HasShadow = false
            };
            undoFrame.SetBinding(IsVisibleProperty, "IsImageVisible");
            undoFrame.VerticalOptions = LayoutOptions.EndAndExpand;
            var undoTap = new TapGestureRecognizer();
            undoTap.SetBinding(TapGestureRecognizer.CommandProperty, "UndoTapped");
            undoFrame.GestureRecognizers.Add(undoTap);

            var undoContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                InputTransparent = true
            };
            undoContent.Children.Add(new ImageButton
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 25,
                Source = new FontImageSource
                {
                    Glyph = "\uE166",
                    FontFamily = "MaterialDesignIcons",
                    Color = Color.Black
                }
            });
            var undoLabel = new Label();
            undoLabel.SetBinding(Label.TextProperty, Translate("Undo"));
            undoLabel.VerticalOptions = LayoutOptions.Center;
            undoContent.Children.Add(undoLabel);
            undoFrame.Content = undoContent;
            form.Children.Add(undoFrame);

            var imageFrame = new Frame();
            imageFrame.SetBinding(IsVisibleProperty, "IsImageVisible");
            imageFrame.BorderColor = Color.LightGray;
            imageFrame.HasShadow = false;
            imageFrame.HeightRequest = 150;
            imageFrame.VerticalOptions = LayoutOptions.EndAndExpand;
            var selectedImage = new Image();
            selectedImage.SetBinding(Image.SourceProperty, "Image");
            selectedImage.Aspect = Aspect.AspectFit;
            imageFrame.Content = selectedImage;
            form.Children.Add(imageFrame);

            var pageGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 4
            };
            pageGrid.Children.Add(form);

            var buttons = new StackLayout { Padding = new Thickness(5) };
            Grid.SetRow(buttons, 1);

            var uploadButton = new Button
            {
                BackgroundColor = Color.Green,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 5
            };
            uploadButton.SetBinding(Button.TextProperty, Translate("UploadImage"));
            uploadButton.TextColor = Color.White;
            uploadButton.WidthRequest = 380;
            uploadButton.SetBinding(Button.CommandProperty, "Uploadtapped");
            uploadButton.FontFamily = "RobotoBold";
            buttons.Children.Add(uploadButton);

            var submitButton = new Button();
            submitButton.SetBinding(Button.TextProperty, Translate("Submit"));
            submitButton.BackgroundColor = Color.Orange;
            submitButton.TextColor = Color.White;
            submitButton.FontAttributes = FontAttributes.Bold;
            submitButton.WidthRequest = 380;
            submitButton.Margin = new Thickness(0, 20, 0, 0);
            submitButton.VerticalOptions = LayoutOptions.Start;
            submitButton.CornerRadius = 5;
            submitButton.Clicked += Button_Clicked;
            buttons.Children.Add(submitButton);
            pageGrid.Children.Add(buttons);

            var rootGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            rootGrid.Children.Add(pageGrid);

            var dropDown = new DropDownListView();
            dropDown.SetBinding(DropDownListView.DDListProperty, "DDownList");
            Grid.SetRow(dropDown, 0);
            dropDown.SetBinding(IsVisibleProperty, "Showlistvisible");
            dropDown.SetBinding(DropDownListView.CloseListCmdProperty, "CloseListCmd");
            dropDown.SetBinding(DropDownListView.SelectedItemProperty, new Binding("DDTap", BindingMode.TwoWay));
            rootGrid.Children.Add(dropDown);

            Content = rootGrid;
        }

        private static BindingBase Translate(string key)
        {
            // The extension is asked for its binding directly, with a null service provider.
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static object FindResource(string key)
        {
            // The ResourceDictionary indexer throws if the key is not defined in the application
            // resources.
            return Application.Current.Resources[key];
        }

        private Label CreateHeaderLabel(string key, bool required)
        {
            var label = new Label { Style = (Style)FindResource("MediumText") };
            var text = new FormattedString();
            var title = new Span();
            title.SetBinding(Span.TextProperty, Translate(key));
            text.Spans.Add(title);
            // A required header gets a red " *" span after the translated title.
            if (required)
            {
                text.Spans.Add(new Span { Text = " *", TextColor = Color.Red, FontSize = 14 });
            }
            label.FormattedText = text;
            return label;
        }

        /// <summary>
        /// Sets up the given entry in place and returns its bordered frame. The frame's Content is
        /// this StackLayout, which the subcategory triggers cast back to.
        /// </summary>
        private Frame CreateSearchFrame(BorderlessEntry entry, string textPath, string placeholderKey,
            string textChangedCommand, string unfocusedCommand, string listType)
        {
            var frame = new Frame
            {
                HeightRequest = 40,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.LightGray,
                Padding = new Thickness(8, 0),
                Margin = new Thickness(0)
            };

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            entry.Margin = new Thickness(0);
            // This 20-character limit applies to both the category and the subcategory entry.
            entry.MaxLength = 20;
            entry.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry.SetBinding(Entry.TextProperty, textPath);
            entry.SetBinding(Entry.PlaceholderProperty, Translate(placeholderKey));
            entry.ClearButtonVisibility = ClearButtonVisibility.WhileEditing;
            entry.Style = (Style)FindResource("InputText");

            // Command paths are bound by name, so each string must match a view-model property
            // exactly or the event does nothing.
            var textChanged = new EventToCommandBehavior { EventName = "TextChanged" };
            textChanged.SetBinding(EventToCommandBehavior.CommandProperty, textChangedCommand);
            entry.Behaviors.Add(textChanged);

            var unfocused = new EventToCommandBehavior { EventName = "Unfocused" };
            unfocused.SetBinding(EventToCommandBehavior.CommandProperty, unfocusedCommand);
            entry.Behaviors.Add(unfocused);
            row.Children.Add(entry);

            var arrow = new Image
            {
                Source = "downwardgrey",
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 10, 0)
            };
            var showList = new TapGestureRecognizer();
            showList.SetBinding(TapGestureRecognizer.CommandProperty, "ShowlistCommand");
            // The list type, "Category" or "SubCategory", lets the single ShowlistCommand tell
            // which arrow was tapped.
            showList.CommandParameter = listType;
            arrow.GestureRecognizers.Add(showList);
            row.Children.Add(arrow);

            frame.Content = row;
            return frame;
        }

        private Frame CreateListFrame(ListView list, string visiblePath, string itemsPath, Func<object> loadItem)
        {
            var frame = new Frame
            {
                BorderColor = Color.LightGray,
                HasShadow = false,
                Padding = new Thickness(10, 0)
            };
            frame.SetBinding(IsVisibleProperty, visiblePath);
            // Both list frames bind to the same Heightoflist, so they always share one height.
            frame.SetBinding(HeightRequestProperty, "Heightoflist");

            list.SetBinding(ListView.ItemsSourceProperty, itemsPath);
            // This separator style only affects iOS.
            list.SetValue(iOSSpecific.ListView.SeparatorStyleProperty, iOSSpecific.SeparatorStyle.FullWidth);
            // The template calls loadItem once for each cell it creates.
            list.ItemTemplate = new DataTemplate(loadItem);

            frame.Content = list;
            return frame;
        }
    }
}
