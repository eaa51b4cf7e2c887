/*
 * Builds the filter page's whole view tree in code rather than XAML: a search bar, a suggestion
 * list, a pair of description radio options, a filter-type list with a fixed header, and an apply
 * button. Every interactive control binds by property path to the page's BindingContext, so it
 * only works once the view model is assigned. Visibility of the sections is driven by the
 * FiltertypeVisibility, SugListVisible and ProductviewVisibility flags. Translated text comes from
 * TranslateExtension bindings, and colors are looked up in the application resources.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SearchResultFilterScreen : ContentPage
    {
        /// <summary>
        /// Kept as a field so the rest of the partial class can reach the entry after
        /// InitializeComponent assigns it.
        /// </summary>
        private BorderlessEntry Searchbar;

	    public SearchResultFilterScreen()
        {
            InitializeComponent();
       }

        /// <summary>
        /// The order of root.Children.Add calls fixes the vertical order on screen. Content is
        /// assigned last, so the page shows nothing until the whole tree is built.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetBinding(TitleProperty, Translate("Filter"));

            var refreshItem = new ToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                IconImageSource = new FontImageSource
                {
                    Glyph = "\uEB32",
                    FontFamily = "MaterialDesignIcons",
                    Size = 25,
                    Color = ResourceColor("Grey")
                }
            };
            refreshItem.SetBinding(MenuItem.CommandProperty, "RefreshCmd");
            ToolbarItems.Add(refreshItem);

            var root = new StackLayout { Spacing = 0 };

            // Search bar
            var searchArea = new StackLayout
            {
                Spacing = 0,
                BackgroundColor = ResourceColor("GARDETRAPrimaryBlue")
            };

            var searchFrame = new Frame
            {
                BackgroundColor = ResourceColor("SRSearchbarbg"),
                Margin = new Thickness(16),
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 20,
                Padding = new Thickness(16, 0),
                HasShadow = false,
                HeightRequest = 45
            };
            searchFrame.SetBinding(IsVisibleProperty, "FiltertypeVisibility");

            var searchRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            Searchbar = new BorderlessEntry
            {
                TextColor = Color.White,
                PlaceholderColor = Color.White,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ReturnType = ReturnType.Search,
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                IsTextPredictionEnabled = false,
                IsSpellCheckEnabled = false
            };
            Searchbar.SetBinding(Entry.TextProperty, "SearchTxt");
            Searchbar.SetBinding(Entry.PlaceholderProperty, Translate("Search"));
            Searchbar.SetBinding(Entry.ReturnCommandProperty, "SearchCmd");
            Searchbar.TextChanged += Searchbar_TextChanged;
            searchRow.Children.Add(Searchbar);

            var searchIcon = new Image
            {
                Source = "search_white",
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.End
            };
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchCmd");
            searchIcon.GestureRecognizers.Add(searchTap);
            searchRow.Children.Add(searchIcon);

            searchFrame.Content = searchRow;
            searchArea.Children.Add(searchFrame);
            root.Children.Add(searchArea);

            // Suggestions
            var suggestionFrame = new Frame
            {
                Margin = new Thickness(24, 0, 24, 0),
                Padding = new Thickness(8),
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                BorderColor = Color.LightGray,
                CornerRadius = 15
            };
            suggestionFrame.SetBinding(IsVisibleProperty, "SugListVisible");

            var suggestionList = new CollectionView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                SelectionMode = SelectionMode.Single,
                ItemTemplate = CreateTextItemTemplate()
            };
            suggestionList.SetBinding(ItemsView.ItemsSourceProperty, "SugList");
            suggestionList.SetBinding(HeightRequestProperty, "SugListHeight");
            suggestionList.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("SugListTap", BindingMode.TwoWay));

            suggestionFrame.Content = suggestionList;
            root.Children.Add(suggestionFrame);

            // Description choice
            var descriptionArea = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(8, 16)
            };
            descriptionArea.SetBinding(IsVisibleProperty, "ProductviewVisibility");
            descriptionArea.Children.Add(CreateDescriptionOption("IsCatDesc", "CatDesc"));
            descriptionArea.Children.Add(CreateDescriptionOption("IsClientDesc", "ClientDesc"));
            root.Children.Add(descriptionArea);

            var topSeparator = CreateSeparator(0.25);
            topSeparator.SetBinding(IsVisibleProperty, "FiltertypeVisibility");
            root.Children.Add(topSeparator);

            // Filter types
            var filterTypeList = new CollectionView
            {
                ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SelectionMode = SelectionMode.Single,
                Header = CreateFilterTypeHeader(),
                ItemTemplate = LoadDataTemplate()
            };
            filterTypeList.SetBinding(ItemsView.ItemsSourceProperty, "FilterTypeList");
            filterTypeList.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("SelectedFilterType", BindingMode.TwoWay));
            filterTypeList.SetBinding(IsVisibleProperty, "FiltertypeVisibility");
            root.Children.Add(filterTypeList);

            // Apply button
            var applyButton = new Button
            {
                FontSize = 18,
                FontFamily = "RobotoBold",
                TextColor = Color.FromHex("#151723"),
                Padding = new Thickness(40, 16),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = ResourceColor("DarkYellow"),
                Margin = new Thickness(16),
                TextTransform = TextTransform.None
            };
            applyButton.SetBinding(Button.TextProperty, Translate("ApplyFilter"));
            applyButton.SetBinding(Button.CommandProperty, "ApplyFilterCmd");
            root.Children.Add(applyButton);

            Content = root;
        }

        /// <summary>
        /// Both options share GroupName "Desc", so checking one radio unchecks the other;
        /// checkedPath names the view-model flag each one binds to.
        /// </summary>
        private StackLayout CreateDescriptionOption(string checkedPath, string textKey)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0)
            };

            var radio = new RadioButton
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ResourceColor("GARDETRAAccentYellow"),
                GroupName = "Desc",
                Padding = new Thickness(0)
            };
            radio.SetBinding(RadioButton.IsCheckedProperty, checkedPath);
            row.Children.Add(radio);

            var label = new Label
            {
                FontSize = 17,
                FontFamily = "RobotoMedium",
                Margin = new Thickness(0, 5, 0, 0),
                TextColor = ResourceColor("GARDETRAPrimaryBlue"),
                VerticalOptions = LayoutOptions.Start
            };
            // The label text is a translation binding, not literal text, so textKey must be a
            // translation key.
            label.SetBinding(Label.TextProperty, Translate(textKey));
            row.Children.Add(label);

            return row;
        }

        /// <summary>
        /// The header sits above the filter-type items and scrolls with them. The truck-stock and
        /// marketplace rows and their separators are created with IsVisible false and no visibility
        /// binding, though their checkboxes are still bound. Only the product-view row and its
        /// separator follow FiltertypeVisibility.
        /// </summary>
        private StackLayout CreateFilterTypeHeader()
        {
            var header = new StackLayout { Spacing = 0 };

            var truckStockRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(24, 20, 10, 20),
                IsVisible = false
            };
            var truckStockLabel = CreateHeaderLabel("TruckStock");
            // Only this header label is centered vertically; the marketplace label keeps its
            // default alignment.
            truckStockLabel.VerticalTextAlignment = TextAlignment.Center;
            truckStockRow.Children.Add(truckStockLabel);
            var storeroomCheck = new CheckBox
            {
                HorizontalOptions = LayoutOptions.End,
                Color = ResourceColor("GARDETRAAccentYellow")
            };
            storeroomCheck.SetBinding(CheckBox.IsCheckedProperty, "IsStoreroom");
            truckStockRow.Children.Add(storeroomCheck);
            header.Children.Add(truckStockRow);

            var truckStockSeparator = CreateSeparator(0.5);
            truckStockSeparator.IsVisible = false;
            header.Children.Add(truckStockSeparator);

            var marketplaceRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(24),
                IsVisible = false
            };
            marketplaceRow.Children.Add(CreateHeaderLabel("GARDETRAMarketplaceItems"));
            var marketplaceCheck = new CheckBox
            {
                HorizontalOptions = LayoutOptions.End,
                Color = ResourceColor("GARDETRAAccentYellow"),
                Margin = new Thickness(0),
                WidthRequest = 25
            };
            marketplaceCheck.SetBinding(CheckBox.IsCheckedProperty, "IsSDIMPItem");
            marketplaceRow.Children.Add(marketplaceCheck);
            header.Children.Add(marketplaceRow);

            var marketplaceSeparator = CreateSeparator(0.5);
            marketplaceSeparator.IsVisible = false;
            header.Children.Add(marketplaceSeparator);

            var productViewRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(24)
            };
            productViewRow.SetBinding(IsVisibleProperty, "FiltertypeVisibility");
            // A tap anywhere in the row runs ProductViewCmd, because the recognizer is on the row
            // and not on the chevron.
            var productViewTap = new TapGestureRecognizer();
            productViewTap.SetBinding(TapGestureRecognizer.CommandProperty, "ProductViewCmd");
            productViewRow.GestureRecognizers.Add(productViewTap);
            productViewRow.Children.Add(CreateHeaderLabel("ProductView"));
            productViewRow.Children.Add(new Image
            {
                Source = "right_chevron",
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 12,
                HeightRequest = 6
            });
            header.Children.Add(productViewRow);

            var productViewSeparator = CreateSeparator(0.5);
            productViewSeparator.SetBinding(IsVisibleProperty, "FiltertypeVisibility");
            header.Children.Add(productViewSeparator);

            return header;
        }

        private static Label CreateHeaderLabel(string textKey)
        {
            var label = new Label
            {
                FontSize = 17,
                FontFamily = "RobotoMedium",
                TextColor = ResourceColor("GARDETRAPrimaryBlue"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            label.SetBinding(Label.TextProperty, Translate(textKey));
            return label;
        }

        /// <summary>
        /// The height sets the line thickness: 0.25 for the line above the filter list and 0.5
        /// between header rows.
        /// </summary>
        private static BoxView CreateSeparator(double height)
        {
            return new BoxView
            {
                BackgroundColor = Color.FromHex("#AAB0BE"),
                HeightRequest = height,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// The markup extension is cast to IMarkupExtension&lt;BindingBase&gt; so ProvideValue
        /// returns a binding that SetBinding can apply. No service provider is passed.
        /// </summary>
        private static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Application.Current must already be set. A missing key makes the resource indexer throw,
        /// and a resource that is not a Color makes the cast throw.
        /// </summary>
        private static Color ResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }
    }
}
