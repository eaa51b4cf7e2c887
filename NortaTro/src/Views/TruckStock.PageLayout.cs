/*
 * Builds the truck stock search page in code: a search entry in a rounded frame, a header with
 * list and grid toggle buttons, an empty filter grid, and a result collection with a no-records
 * label in the same grid cell. Tapping a toggle sends "List" or "Grid" to SelectViewCmd. The bound
 * Mode changes the collection layout through a converter, and a template selector picks list or
 * grid cells, which CreateItemCell builds on each template load.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Behaviors;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.Converter;
using NortaTro.Resources;
using CollectionView = Sharpnado.CollectionView.RenderedViews.CollectionView;
using CollectionLayoutChangedEventArgs = Sharpnado.CollectionView.RenderedViews.CollectionLayoutChangedEventArgs;

namespace NortaTro.Views {
    
    
    public partial class TruckStock : global::Xamarin.Forms.ContentPage {
        /// <summary>
        /// Created and registered in the page's name scope under the same name by
        /// InitializeComponent; its TextChanged goes to Searchbar_TextChanged.
        /// </summary>
        private BorderlessEntry Searchbar;
        /// <summary>
        /// Created in InitializeComponent; its CollectionLayoutChanging event goes to
        /// searchThumbView_CollectionLayoutChanging.
        /// </summary>
        private CollectionView searchThumbView;

        /// <summary>
        /// The templates and selector are built before the collection, because its ItemTemplate
        /// takes the selector. Both the entry's Unfocused event and the collection's scroll start
        /// run CollectioViewScrolledCmd. Bindings without a source resolve against the page's
        /// BindingContext.
        /// </summary>
        private void InitializeComponent() {
            var titleView = new TitleView();
            var resources = new ResourceDictionary();

            Searchbar = new BorderlessEntry();
            searchThumbView = new CollectionView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Searchbar", Searchbar);
            if (Searchbar.StyleId == null) {
                Searchbar.StyleId = "Searchbar";
            }
            nameScope.RegisterName("searchThumbView", searchThumbView);
            if (searchThumbView.StyleId == null) {
                searchThumbView.StyleId = "searchThumbView";
            }
            this.Resources = resources;

            var listTemplate = new DataTemplate();
            var listTemplateLoader = new ListTemplateLoader();
            listTemplateLoader.parentValues = new object[] { listTemplate, resources, this };
            listTemplateLoader.root = this;
            ((IDataTemplate)listTemplate).LoadTemplate = listTemplateLoader.LoadDataTemplate;
            resources.Add("ListTemplate", listTemplate);

            var gridTemplate = new DataTemplate();
            var gridTemplateLoader = new GridTemplateLoader();
            gridTemplateLoader.parentValues = new object[] { gridTemplate, resources, this };
            gridTemplateLoader.root = this;
            ((IDataTemplate)gridTemplate).LoadTemplate = gridTemplateLoader.LoadDataTemplate;
            resources.Add("GridTemplate", gridTemplate);

            var templateSelector = new SearchResultDataTemplateSelector();
            templateSelector.ListViewTemplate = listTemplate;
            templateSelector.GridViewTemplate = gridTemplate;
            resources.Add("DataTemplateSelector", templateSelector);

            this.SetValue(global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.SetValue(Shell.TitleViewProperty, titleView);

            var rootGrid = new Grid();
            rootGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*"));

            var mainLayout = new StackLayout();
            mainLayout.SetValue(StackLayout.SpacingProperty, 0d);
            mainLayout.SetValue(VisualElement.BackgroundColorProperty, Color.White);
            mainLayout.SetValue(Grid.RowProperty, 0);

            var searchBarLayout = new StackLayout();
            searchBarLayout.SetValue(StackLayout.SpacingProperty, 0d);
            searchBarLayout.BackgroundColor = (Color)Application.Current.Resources["GARDETRAPrimaryBlue"];

            var searchFrame = new Frame();
            searchFrame.BackgroundColor = (Color)Application.Current.Resources["SRSearchbarbg"];
            searchFrame.SetValue(View.MarginProperty, new Thickness(16d));
            searchFrame.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            searchFrame.SetValue(Frame.CornerRadiusProperty, 20f);
            searchFrame.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new Thickness(16d, 0d));
            searchFrame.SetValue(Frame.HasShadowProperty, false);
            searchFrame.SetValue(VisualElement.HeightRequestProperty, 45d);
            searchFrame.SetValue(VisualElement.MinimumHeightRequestProperty, 45d);

            var searchGrid = new Grid();
            searchGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("0.95*,0.05*"));
            searchGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);

            Searchbar.SetBinding(Entry.TextProperty, "SearchTxt");
            Searchbar.SetBinding(Entry.PlaceholderProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "Search" }).ProvideValue(null));
            Searchbar.SetValue(Entry.TextColorProperty, Color.White);
            Searchbar.SetValue(Entry.PlaceholderColorProperty, Color.White);
            Searchbar.TextChanged += this.Searchbar_TextChanged;
            Searchbar.SetValue(Entry.FontSizeProperty, 15d);
            Searchbar.SetValue(Grid.ColumnProperty, 0);
            Searchbar.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            Searchbar.SetValue(Entry.ReturnTypeProperty, ReturnType.Search);
            Searchbar.SetValue(Entry.ClearButtonVisibilityProperty, ClearButtonVisibility.WhileEditing);
            Searchbar.SetValue(Entry.IsTextPredictionEnabledProperty, false);
            Searchbar.SetValue(InputView.IsSpellCheckEnabledProperty, false);
            Searchbar.SetValue(Element.AutomationIdProperty, "SRSearchText");

            var unfocusedBehavior = new EventToCommandBehavior();
            unfocusedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Unfocused");
            unfocusedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "CollectioViewScrolledCmd");
            Searchbar.Behaviors.Add(unfocusedBehavior);
            searchGrid.Children.Add(Searchbar);

            var searchIcon = new Image();
            searchIcon.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("search_white"));
            searchIcon.SetValue(VisualElement.WidthRequestProperty, 15d);
            searchIcon.SetValue(Grid.ColumnProperty, 1);
            searchIcon.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            searchIcon.SetValue(Element.AutomationIdProperty, "SRSearchIcon");
            searchGrid.Children.Add(searchIcon);

            searchFrame.SetValue(ContentView.ContentProperty, searchGrid);
            searchBarLayout.Children.Add(searchFrame);
            mainLayout.Children.Add(searchBarLayout);

            var headerLayout = new StackLayout();
            headerLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            headerLayout.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new Thickness(16d, 16d, 16d, 12d));
            headerLayout.SetValue(StackLayout.SpacingProperty, 8d);
            headerLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "SearchResult" }).ProvideValue(null));
            titleLabel.Style = (Style)Application.Current.Resources["PageHeading"];
            titleLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
            headerLayout.Children.Add(titleLabel);

            var listViewFrame = new Frame();
            listViewFrame.BackgroundColor = (Color)Application.Current.Resources["DarkYellow"];
            listViewFrame.SetValue(Frame.BorderColorProperty, Color.White);
            listViewFrame.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new Thickness(0d));
            listViewFrame.SetValue(Frame.CornerRadiusProperty, 4f);
            listViewFrame.SetValue(Frame.HasShadowProperty, false);
            listViewFrame.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            listViewFrame.SetValue(VisualElement.WidthRequestProperty, 29d);
            listViewFrame.SetValue(VisualElement.HeightRequestProperty, 29d);
            listViewFrame.SetValue(Element.AutomationIdProperty, "SRListViewImg");

            var listViewTrigger = new DataTrigger(typeof(Frame));
            listViewTrigger.Binding = new Binding("ListViewImg");
            listViewTrigger.Value = "listview_black";
            listViewTrigger.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = Color.White
            });
            listViewTrigger.Setters.Add(new Setter {
                Property = Frame.BorderColorProperty,
                Value = Application.Current.Resources["ViewiconBrdr"]
            });
            listViewFrame.Triggers.Add(listViewTrigger);

            var listViewTap = new TapGestureRecognizer();
            listViewTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectViewCmd");
            listViewTap.SetValue(TapGestureRecognizer.CommandParameterProperty, "List");
            listViewFrame.GestureRecognizers.Add(listViewTap);

            var listViewImage = new Image();
            listViewImage.SetBinding(Image.SourceProperty, "ListViewImg");
            listViewImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            listViewImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            listViewImage.SetValue(VisualElement.WidthRequestProperty, 15d);
            listViewFrame.SetValue(ContentView.ContentProperty, listViewImage);
            headerLayout.Children.Add(listViewFrame);

            var gridViewFrame = new Frame();
            gridViewFrame.SetValue(VisualElement.BackgroundColorProperty, Color.White);
            gridViewFrame.BorderColor = (Color)Application.Current.Resources["ViewiconBrdr"];
            gridViewFrame.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new Thickness(0d));
            gridViewFrame.SetValue(Frame.CornerRadiusProperty, 4f);
            gridViewFrame.SetValue(Frame.HasShadowProperty, false);
            gridViewFrame.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            gridViewFrame.SetValue(VisualElement.WidthRequestProperty, 29d);
            gridViewFrame.SetValue(VisualElement.HeightRequestProperty, 29d);
            gridViewFrame.SetValue(Element.AutomationIdProperty, "SRGridViewImg");

            var gridViewTrigger = new DataTrigger(typeof(Frame));
            gridViewTrigger.Binding = new Binding("GridViewImg");
            gridViewTrigger.Value = "gridview_white";
            gridViewTrigger.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = Application.Current.Resources["DarkYellow"]
            });
            gridViewTrigger.Setters.Add(new Setter {
                Property = Frame.BorderColorProperty,
                Value = Color.White
            });
            gridViewFrame.Triggers.Add(gridViewTrigger);

            var gridViewTap = new TapGestureRecognizer();
            gridViewTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectViewCmd");
            gridViewTap.SetValue(TapGestureRecognizer.CommandParameterProperty, "Grid");
            gridViewFrame.GestureRecognizers.Add(gridViewTap);

            var gridViewImage = new Image();
            gridViewImage.SetBinding(Image.SourceProperty, "GridViewImg");
            gridViewImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            gridViewImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            gridViewImage.SetValue(VisualElement.WidthRequestProperty, 15d);
            gridViewFrame.SetValue(ContentView.ContentProperty, gridViewImage);
            headerLayout.Children.Add(gridViewFrame);
            mainLayout.Children.Add(headerLayout);

            var filterGrid = new Grid();
            filterGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,auto,auto"));
            filterGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("auto,auto"));
            filterGrid.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            filterGrid.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new Thickness(16d, 0d, 0d, 16d));
            mainLayout.Children.Add(filterGrid);

            var separator = new BoxView();
            separator.SetValue(VisualElement.BackgroundColorProperty, Color.WhiteSmoke);
            separator.SetValue(VisualElement.HeightRequestProperty, 2d);
            separator.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            mainLayout.Children.Add(separator);

            var listGrid = new Grid();
            listGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*"));
            listGrid.SetValue(Grid.RowSpacingProperty, 0d);
            listGrid.SetValue(Grid.ColumnSpacingProperty, 0d);
            listGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);

            searchThumbView.SetBinding(CollectionView.ItemsSourceProperty, "SearchList");
            searchThumbView.SetValue(CollectionView.CollectionPaddingProperty, new Thickness(16d));
            searchThumbView.SetValue(CollectionView.ItemSpacingProperty, 16);
            searchThumbView.ViewCacheSize = 5;
            var listModeConverter = new ListModeToListLayout();
            var modeBinding = new Binding("Mode");
            modeBinding.Converter = (IValueConverter)((IMarkupExtension)listModeConverter).ProvideValue(null);
            searchThumbView.SetBinding(CollectionView.CollectionLayoutProperty, modeBinding);
            searchThumbView.ItemTemplate = templateSelector;
            searchThumbView.CollectionLayoutChanging += this.searchThumbView_CollectionLayoutChanging;
            searchThumbView.SetValue(Grid.RowProperty, 0);
            searchThumbView.SetBinding(CollectionView.ScrollBeganCommandProperty, "CollectioViewScrolledCmd");
            listGrid.Children.Add(searchThumbView);

            var noRecordsLabel = new Label();
            noRecordsLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "NoRecFound" }).ProvideValue(null));
            noRecordsLabel.SetValue(Label.FontFamilyProperty, "RobotoBold");
            noRecordsLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
            noRecordsLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            noRecordsLabel.SetBinding(VisualElement.IsVisibleProperty, "SearchListErrMsg");
            noRecordsLabel.SetValue(Grid.RowProperty, 0);
            listGrid.Children.Add(noRecordsLabel);

            mainLayout.Children.Add(listGrid);
            rootGrid.Children.Add(mainLayout);
            this.SetValue(ContentPage.ContentProperty, rootGrid);
        }

        /// <summary>
        /// One truck stock item (a SearchListBO): picture, description, identifiers, quantity
        /// and the item's own favourite, add-to-cart and details commands. The grid cell stacks
        /// the picture above the text; the list cell puts it beside.
        /// </summary>
        private static ViewCell CreateItemCell(bool grid) {
            // A width of -1 leaves the width unset, so the grid image takes the width the layout
            // gives it, while the list image is a fixed 70 by 70.
            var image = new Image { Aspect = Aspect.AspectFit, HeightRequest = grid ? 90d : 70d, WidthRequest = grid ? -1d : 70d };
            image.SetBinding(Image.SourceProperty, "ImgUrl");

            var details = new StackLayout { Spacing = 2d, HorizontalOptions = LayoutOptions.FillAndExpand };
            var description = new Label { FontFamily = "RobotoMedium", FontSize = 14d, MaxLines = 2, LineBreakMode = LineBreakMode.TailTruncation };
            description.SetBinding(Label.TextProperty, "CatalogDesc");
            details.Children.Add(description);
            // Each pair gives a resource caption and the item property shown after it.
            foreach (var (caption, path) in new[] { (AppResources.ItemID, "ItemId"), (AppResources.Manufacturer, "Manufacturer"), (AppResources.MfgPartNum, "MFGPartNumber"), (AppResources.QuantityOnHand, "qtyonhand") }) {
                var label = new Label { FontSize = 12d, MaxLines = 1, LineBreakMode = LineBreakMode.TailTruncation };
                // The format puts the caption before the value, so a quantity of 3 shows as the
                // caption followed by ": 3".
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: caption + ": {0}"));
                details.Children.Add(label);
            }
            var supplier = new Label { FontSize = 12d, MaxLines = 1, LineBreakMode = LineBreakMode.TailTruncation };
            supplier.SetBinding(Label.TextProperty, "Supplier");
            details.Children.Add(supplier);

            var actions = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8d };
            var reduce = new Button { Text = "-", WidthRequest = 36d };
            reduce.SetBinding(Button.CommandProperty, "ReduceQuantity");
            // Binding "." passes the cell's own item as the parameter, so the command knows which
            // item to change; the other item commands do the same.
            reduce.SetBinding(Button.CommandParameterProperty, ".");
            var quantity = new Entry { Keyboard = Keyboard.Numeric, WidthRequest = 50d, HorizontalTextAlignment = TextAlignment.Center };
            quantity.SetBinding(Entry.TextProperty, "Quantity");
            var add = new Button { Text = "+", WidthRequest = 36d };
            add.SetBinding(Button.CommandProperty, "AddQuantity");
            add.SetBinding(Button.CommandParameterProperty, ".");
            var addToCart = new Button { Text = AppResources.AddToCart, HorizontalOptions = LayoutOptions.FillAndExpand };
            addToCart.SetBinding(Button.CommandProperty, "AddtoCartCmd");
            addToCart.SetBinding(Button.CommandParameterProperty, ".");
            addToCart.SetBinding(VisualElement.IsEnabledProperty, "AddToCartBtnEnabled");
            var favourite = new Image { WidthRequest = 24d, HeightRequest = 24d };
            favourite.SetBinding(Image.SourceProperty, "Favicon");
            var favouriteTap = new TapGestureRecognizer();
            favouriteTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddFavCmd");
            favouriteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            favourite.GestureRecognizers.Add(favouriteTap);
            actions.Children.Add(reduce);
            actions.Children.Add(quantity);
            actions.Children.Add(add);
            actions.Children.Add(addToCart);
            actions.Children.Add(favourite);
            details.Children.Add(actions);

            // The grid cell stacks the picture above the details, and the list cell puts it to
            // their left.
            var body = new StackLayout { Orientation = grid ? StackOrientation.Vertical : StackOrientation.Horizontal, Spacing = 8d };
            body.Children.Add(image);
            body.Children.Add(details);
            // A tap anywhere on the card that no inner control handles opens the item's details
            // through GoToCatItemViewCmd.
            var card = new Frame { HasShadow = false, CornerRadius = 9f, Padding = new Thickness(10d), BorderColor = Color.LightGray, Content = body };
            var detailsTap = new TapGestureRecognizer();
            detailsTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoToCatItemViewCmd");
            detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            card.GestureRecognizers.Add(detailsTap);
            return new ViewCell { View = card };
        }

        /// <summary>
        /// Supplies the list template's LoadTemplate delegate, so each load builds a new list cell.
        /// </summary>
        private sealed class ListTemplateLoader {
            internal object[] parentValues;
            internal TruckStock root;

            internal object LoadDataTemplate() {
                return CreateItemCell(false);
            }
        }

        /// <summary>
        /// Same as ListTemplateLoader, but builds grid cells.
        /// </summary>
        private sealed class GridTemplateLoader {
            internal object[] parentValues;
            internal TruckStock root;

            internal object LoadDataTemplate() {
                return CreateItemCell(true);
            }
        }
    }
}
