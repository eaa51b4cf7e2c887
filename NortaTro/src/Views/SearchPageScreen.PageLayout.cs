/*
 * Builds the search page's whole view tree in code and drives it through string-path bindings to
 * the page's BindingContext. The top section holds a pickup-only toggle, a search entry with
 * capture and search icons, and a suggestion list. Below that come category, supplier and
 * manufacturer filter rows, a parts list row, and clear/apply buttons. Taps reach bound commands
 * or the page's own event handlers. Static helpers build each filter row as a four-column grid and
 * read styles and colours from application resources.
 */
using System;
using System.ComponentModel;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SearchPageScreen : ContentPage
    {
        /// <summary>
        /// References to views created in InitializeComponent. The manufacturer row itself is not
        /// kept; only its selection frame is.
        /// </summary>
        private BorderlessEntry Searchbar;
        private Grid CategoryGrid;
        private Label CategoryTxt;
        private Frame selcatframe;
        private Image Categoryimg;
        private Grid SupplierGrid;
        private Label Suppliertxt;
        private Frame selsupframe;
        private Image Supplierimg;
        private Frame selmanframe;

        public SearchPageScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the tree from the top down and assigns Content last. Bindings are created without
        /// a source, so they take values only once a BindingContext is set, which this code does
        /// not do.
        /// </summary>
        private void InitializeComponent()
        {
            SetBinding(Page.TitleProperty, Translate("Search"));

            var rootLayout = new StackLayout { Spacing = 0 };
            var scrollView = new ScrollView { VerticalOptions = LayoutOptions.StartAndExpand };
            var mainLayout = new StackLayout { Margin = new Thickness(5, 15, 5, 5) };

            // Pickup suppliers only switch
            var pickupStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 24, 0),
                AutomationId = "WillCallCheckBox"
            };
            pickupStack.SetBinding(VisualElement.IsVisibleProperty, "PickupSupplierVisible");
            var pickupTap = new TapGestureRecognizer();
            pickupTap.Tapped += PickupSupOnlyLabel_Tapped;
            pickupStack.GestureRecognizers.Add(pickupTap);

            var pickupImage = new Image
            {
                HeightRequest = 22,
                WidthRequest = 22,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0),
                Source = new FontImageSource
                {
                    Glyph = "\uE836",
                    FontFamily = "MaterialDesignIcons",
                    Color = (Color)Resource("DarkYellow")
                }
            };
            var pickupTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("PickupSuppliersOnly"),
                Value = "true"
            };
            pickupTrigger.Setters.Add(new Setter
            {
                Property = Image.SourceProperty,
                Value = new FontImageSource
                {
                    Glyph = "\uE86C",
                    FontFamily = "MaterialDesignIcons",
                    Color = (Color)Resource("DarkYellow")
                }
            });
            pickupImage.Triggers.Add(pickupTrigger);
            pickupStack.Children.Add(pickupImage);

            var pickupLabel = new Label
            {
                Style = (Style)Resource("NormalText"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            pickupLabel.SetBinding(Label.TextProperty, Translate("PickupSupplier"));
            pickupStack.Children.Add(pickupLabel);
            mainLayout.Children.Add(pickupStack);

            // Search bar
            var searchFrame = new Frame
            {
                Padding = new Thickness(16, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 25,
                HeightRequest = 51,
                Margin = new Thickness(24, 12, 24, 8),
                HasShadow = true
            };
            searchFrame.SetBinding(VisualElement.IsVisibleProperty, "FromHomePage");
            var searchStack = new StackLayout { Orientation = StackOrientation.Horizontal };

            Searchbar = new BorderlessEntry
            {
                PlaceholderColor = (Color)Resource("Placeholderclr"),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ReturnType = ReturnType.Search,
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                IsTextPredictionEnabled = false,
                IsSpellCheckEnabled = false,
                AutomationId = "SearchInputEntry"
            };
            Searchbar.SetBinding(Entry.TextProperty, "SearchTxt");
            Searchbar.SetBinding(Entry.PlaceholderProperty, Translate("Search"));
            Searchbar.TextChanged += BorderlessEntry_TextChanged;
            Searchbar.SetBinding(Entry.ReturnCommandProperty, "SearchCmd");
            var unfocusedBehavior = new EventToCommandBehavior { EventName = "Unfocused" };
            unfocusedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SearchEntryUnfocusedCmd");
            Searchbar.Behaviors.Add(unfocusedBehavior);
            searchStack.Children.Add(Searchbar);

            var captureImage = new Image
            {
                Source = "capture_icon_black",
                Margin = new Thickness(0, 0, 5, 0)
            };
            var captureTap = new TapGestureRecognizer();
            captureTap.SetBinding(TapGestureRecognizer.CommandProperty, "ImageSearchCmd");
            captureImage.GestureRecognizers.Add(captureTap);
            searchStack.Children.Add(captureImage);

            var searchIcon = new Image
            {
                Source = "searchicon",
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                AutomationId = "SearchIconBtn"
            };
            searchIcon.SetBinding(VisualElement.IsVisibleProperty, "CatIconVisible");
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchCmd");
            searchIcon.GestureRecognizers.Add(searchTap);
            searchStack.Children.Add(searchIcon);

            searchFrame.Content = searchStack;
            mainLayout.Children.Add(searchFrame);

            // Suggestions and filters
            var contentGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var suggestionFrame = new Frame
            {
                Margin = new Thickness(24, 8, 24, 0),
                Padding = new Thickness(8),
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                BorderColor = Color.LightGray,
                CornerRadius = 15
            };
            Grid.SetRow(suggestionFrame, 0);
            suggestionFrame.SetBinding(VisualElement.IsVisibleProperty, "SugListVisible");

            var suggestionList = new CollectionView();
            suggestionList.SetBinding(ItemsView.ItemsSourceProperty, "SugList");
            suggestionList.SetBinding(VisualElement.HeightRequestProperty, "SugListHeight");
            suggestionList.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            suggestionList.ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem;
            suggestionList.SetBinding(SelectableItemsView.SelectedItemProperty, "SugListTap", BindingMode.TwoWay);
            suggestionList.SelectionMode = SelectionMode.Single;
            suggestionList.ItemTemplate = CreateSuggestionTemplate();
            suggestionFrame.Content = suggestionList;
            contentGrid.Children.Add(suggestionFrame);

            var filterStack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(16),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(filterStack, 1);

            // Category
            CategoryGrid = CreateFilterGrid("CategoryBtn");
            var categoryTap = new TapGestureRecognizer();
            categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, "FilterByCategoryCmd");
            CategoryGrid.GestureRecognizers.Add(categoryTap);
            CategoryGrid.Children.Add(CreateFilterIcon("category"));
            CategoryTxt = CreateFilterLabel("Category");
            CategoryGrid.Children.Add(CategoryTxt);
            selcatframe = CreateSelectionFrame("SelectedCatText");
            CategoryGrid.Children.Add(selcatframe);
            Categoryimg = CreateArrow();
            CategoryGrid.Children.Add(Categoryimg);
            filterStack.Children.Add(CategoryGrid);
            filterStack.Children.Add(CreateSeparator());

            // Supplier
            SupplierGrid = CreateFilterGrid("SupplierBtn");
            var supplierTap = new TapGestureRecognizer();
            supplierTap.Tapped += Supplier_Tapped;
            SupplierGrid.GestureRecognizers.Add(supplierTap);
            SupplierGrid.Children.Add(CreateFilterIcon("supplier"));
            Suppliertxt = CreateFilterLabel("Supplier");
            SupplierGrid.Children.Add(Suppliertxt);
            selsupframe = CreateSelectionFrame("SelectedSuppText");
            SupplierGrid.Children.Add(selsupframe);
            Supplierimg = CreateArrow();
            SupplierGrid.Children.Add(Supplierimg);
            filterStack.Children.Add(SupplierGrid);
            filterStack.Children.Add(CreateSeparator());

            // Manufacturer
            var manufacturerGrid = CreateFilterGrid("ManufacturerBtn");
            var manufacturerTap = new TapGestureRecognizer();
            manufacturerTap.Tapped += Manufacturer_Tapped;
            manufacturerGrid.GestureRecognizers.Add(manufacturerTap);
            manufacturerGrid.Children.Add(CreateFilterIcon("manufacturer"));
            manufacturerGrid.Children.Add(CreateFilterLabel("Manufacturer"));
            selmanframe = CreateSelectionFrame("SelectedManfText");
            manufacturerGrid.Children.Add(selmanframe);
            manufacturerGrid.Children.Add(CreateArrow());
            filterStack.Children.Add(manufacturerGrid);
            filterStack.Children.Add(CreateSeparator());

            // Parts list
            var partsStack = new StackLayout
            {
                Spacing = 16,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(16),
                AutomationId = "PartsListBtn"
            };
            var partsTap = new TapGestureRecognizer();
            partsTap.Tapped += BOM_Tapped;
            partsStack.GestureRecognizers.Add(partsTap);
            partsStack.Children.Add(new Image
            {
                Source = "billofmat_icon",
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 16,
                HeightRequest = 16
            });
            var partsLabel = new Label
            {
                Style = (Style)Resource("MediumText"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            partsLabel.SetBinding(Label.TextProperty, Translate("Partslist"));
            partsStack.Children.Add(partsLabel);
            partsStack.Children.Add(new Image
            {
                Source = "orange_arrow",
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 12,
                HeightRequest = 12
            });
            filterStack.Children.Add(partsStack);
            filterStack.Children.Add(CreateSeparator());

            contentGrid.Children.Add(filterStack);
            mainLayout.Children.Add(contentGrid);
            scrollView.Content = mainLayout;
            rootLayout.Children.Add(scrollView);

            // Preference buttons
            var buttonStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 16,
                Margin = new Thickness(16)
            };

            var clearButton = CreatePreferenceButton("ClearPreferences");
            clearButton.Clicked += ClearPreference_Clicked;
            buttonStack.Children.Add(clearButton);

            var applyButton = CreatePreferenceButton("ApplyPreferences");
            applyButton.Clicked += ApplyPreference_Clicked;
            applyButton.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("FromHomePage", converter: (IValueConverter)Resource("BooleanInverter")));
            buttonStack.Children.Add(applyButton);

            rootLayout.Children.Add(buttonStack);
            Content = rootLayout;
        }

        private static BindingBase Translate(string key)
        {
            // The cast selects the generic ProvideValue, so the result comes back as a BindingBase
            // with no further cast. It is called with a null service provider.
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static object Resource(string key)
        {
            // The ResourceDictionary indexer throws for a missing key. Callers cast the result, so
            // a resource of the wrong type fails with an invalid cast.
            return Application.Current.Resources[key];
        }

        private static Grid CreateFilterGrid(string automationId)
        {
            // The four columns hold the icon (auto), the label (fixed 120), the selection frame
            // (star, taking the rest) and the arrow (auto). The other helpers set column indexes 0
            // to 3 to match.
            return new Grid
            {
                ColumnSpacing = 16,
                Padding = new Thickness(16),
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(120) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                AutomationId = automationId
            };
        }

        private static Image CreateFilterIcon(string source)
        {
            var icon = new Image
            {
                Source = source,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 16,
                HeightRequest = 16
            };
            Grid.SetColumn(icon, 0);
            return icon;
        }

        private static Label CreateFilterLabel(string key)
        {
            var label = new Label
            {
                WidthRequest = 120,
                Style = (Style)Resource("MediumText"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, Translate(key));
            // The label's WidthRequest of 120 matches column 1's fixed width.
            Grid.SetColumn(label, 1);
            return label;
        }

        private static Frame CreateSelectionFrame(string textPath)
        {
            var frame = new Frame
            {
                IsVisible = true,
                BackgroundColor = (Color)Resource("DarkYellow"),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(frame, 2);

            // The trigger hides the frame only while the bound text equals the empty string. Any
            // other text leaves the frame visible.
            var emptyTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding(textPath),
                Value = ""
            };
            emptyTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            frame.Triggers.Add(emptyTrigger);

            var content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(8, 4)
            };
            content.Children.Add(new Image
            {
                Source = "select_icon",
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 16,
                HeightRequest = 16
            });
            var selectedLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 15,
                FontFamily = "RobotoRegular",
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Binds to the same path as the trigger, so the shown text and the frame's visibility
            // follow one property.
            selectedLabel.SetBinding(Label.TextProperty, textPath);
            content.Children.Add(selectedLabel);

            frame.Content = content;
            return frame;
        }

        private static Image CreateArrow()
        {
            var arrow = new Image
            {
                Source = "orange_arrow",
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 12,
                HeightRequest = 12
            };
            // Column 3 is the auto-width column, so the arrow sits at the row's far end.
            Grid.SetColumn(arrow, 3);
            return arrow;
        }

        private static BoxView CreateSeparator()
        {
            // Draws a 1-unit-high coloured line across the full width between rows.
            return new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = (Color)Resource("GARDETRAAccentYellow")
            };
        }

        private static Button CreatePreferenceButton(string key)
        {
            // Shared look for the clear and apply buttons. FillAndExpand lets the two buttons
            // split the horizontal stack.
            var button = new Button
            {
                FontSize = 18,
                FontFamily = "RobotoBold",
                TextColor = Color.FromHex("#151723"),
                Padding = new Thickness(0, 16),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = (Color)Resource("DarkYellow"),
                TextTransform = TextTransform.None
            };
            button.SetBinding(Button.TextProperty, Translate(key));
            return button;
        }
    }
}
