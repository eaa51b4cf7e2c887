/*
 * Builds the order list page in code, binding its header, search bar, list and approve or decline
 * buttons to binding-context properties.
 */
namespace NortaTro.Views
{   
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using NortaTro.Common;
    using NortaTro.Controls;

    /// <summary>
    /// This class has XAML elements and event handlers functions for Order List screen.
    /// </summary>
    public partial class OrderListScreen : ContentPage
    {
        /// <summary>
        /// The root grid overlays the no-records label on the content, and the item template is
        /// given this page and its layouts.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(Shell.TitleViewProperty, new TitleView());

            // Header with title, favourites, select all and filter
            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(12),
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var titleLabel = new Label
            {
                Style = (Style)Application.Current.Resources["PageHeading"],
                HorizontalOptions = LayoutOptions.Start
            };
            titleLabel.SetBinding(Label.TextProperty, "TitlePage");
            headerLayout.Children.Add(titleLabel);

            var favouriteFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["FavPageIcon"],
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var favouriteTap = new TapGestureRecognizer();
            favouriteTap.SetBinding(TapGestureRecognizer.CommandProperty, "FavPageCmd");
            favouriteFrame.GestureRecognizers.Add(favouriteTap);
            var heartImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            heartImage.SetBinding(Image.SourceProperty, "HeartIcon");
            favouriteFrame.Content = heartImage;
            headerLayout.Children.Add(favouriteFrame);

            var selectAllFrame = new Frame
            {
                BackgroundColor = Color.White,
                BorderColor = (Color)Application.Current.Resources["ViewiconBrdr"],
                Padding = new Thickness(0),
                CornerRadius = 2,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 29,
                HeightRequest = 29
            };
            selectAllFrame.SetBinding(VisualElement.IsVisibleProperty, "SelectAllVisiblity");
            var selectAllTap = new TapGestureRecognizer();
            selectAllTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectAllCmd");
            selectAllFrame.GestureRecognizers.Add(selectAllTap);
            selectAllFrame.Content = new Image
            {
                Source = "select_all_grey",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            headerLayout.Children.Add(selectAllFrame);

            var filterFrame = new Frame
            {
                BorderColor = (Color)Application.Current.Resources["ViewiconBrdr"],
                Padding = new Thickness(0),
                CornerRadius = 2,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 29,
                HeightRequest = 29
            };
            filterFrame.SetBinding(VisualElement.IsVisibleProperty, "FilterVisiblity");
            var filterTap = new TapGestureRecognizer();
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "FilterCmd");
            filterFrame.GestureRecognizers.Add(filterTap);
            filterFrame.Content = new Image
            {
                Source = "filter_icon",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            headerLayout.Children.Add(filterFrame);

            // Search bar
            var searchFrame = new Frame
            {
                BorderColor = (Color)Application.Current.Resources["Searchborder"],
                Padding = new Thickness(16, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 20,
                HeightRequest = 40,
                Margin = new Thickness(30, 0, 30, 8),
                HasShadow = false
            };
            searchFrame.SetBinding(VisualElement.IsVisibleProperty, "IsSearchBarVisible");

            var searchLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            Searchbar = new BorderlessEntry
            {
                PlaceholderColor = (Color)Application.Current.Resources["Placeholderclr"],
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ReturnType = ReturnType.Search,
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                IsTextPredictionEnabled = false,
                IsSpellCheckEnabled = false,
                AutomationId = "OrderStatusSrchTxt"
            };
            Searchbar.SetBinding(Entry.TextProperty, "SearchTxt");
            Searchbar.SetBinding(Entry.PlaceholderProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "Search" }).ProvideValue(null));
            Searchbar.TextChanged += Searchbar_TextChanged;
            Searchbar.SetBinding(Entry.ReturnCommandProperty, "SearchOrderCmd");
            searchLayout.Children.Add(Searchbar);

            searchLayout.Children.Add(new Image
            {
                Source = "searchicon",
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                AutomationId = "OrderStatusSrchIcon"
            });
            searchFrame.Content = searchLayout;

            // Search tip
            var tipSpan = new Span
            {
                FontFamily = "RobotoMedium",
                FontSize = 14
            };
            tipSpan.SetBinding(Span.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "Tip" }).ProvideValue(null));
            var searchHintSpan = new Span();
            searchHintSpan.SetBinding(Span.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "OrdApprovalSearch" }).ProvideValue(null));
            var tipText = new FormattedString();
            tipText.Spans.Add(tipSpan);
            tipText.Spans.Add(new Span { Text = " " });
            tipText.Spans.Add(searchHintSpan);

            tip2 = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(24, 0, 24, 8),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                FormattedText = tipText
            };
            tip2.SetBinding(VisualElement.IsVisibleProperty, "IsSearchBarVisible");

            var separator = new BoxView
            {
                BackgroundColor = Color.WhiteSmoke,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Order list
            var refreshView = new RefreshView
            {
                RefreshColor = (Color)Application.Current.Resources["DarkYellow"]
            };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshCmd");

            OrderListview = new CollectionView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                SelectionMode = SelectionMode.None,
                Margin = new Thickness(10, 10, 10, 0),
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { VerticalItemSpacing = 0 }
            };
            OrderListview.SetBinding(ItemsView.ItemsSourceProperty, "OrderList");
            refreshView.Content = OrderListview;

            // Approve / decline buttons
            var actionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(16),
                Spacing = 24,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            actionLayout.SetBinding(VisualElement.IsVisibleProperty, "PAStatus_ADBtnVisible");

            var declineButton = new Button
            {
                TextColor = Color.White,
                FontSize = 15,
                FontFamily = "RobotoBold",
                BackgroundColor = (Color)Application.Current.Resources["Decline_Color"],
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            declineButton.SetBinding(Button.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "DECLINE" }).ProvideValue(null));
            declineButton.SetBinding(Button.CommandProperty, "DeclineCmd");
            declineButton.SetBinding(VisualElement.IsVisibleProperty, "PAStatus_ADBtnVisible");
            actionLayout.Children.Add(declineButton);

            var approveButton = new Button
            {
                TextColor = Color.White,
                FontSize = 15,
                FontFamily = "RobotoBold",
                BackgroundColor = (Color)Application.Current.Resources["Approve_Color"],
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            approveButton.SetBinding(Button.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "APPROVE" }).ProvideValue(null));
            approveButton.SetBinding(Button.CommandProperty, "ApproveCmd");
            approveButton.SetBinding(VisualElement.IsVisibleProperty, "PAStatus_ADBtnVisible");
            actionLayout.Children.Add(approveButton);

            var contentLayout = new StackLayout { Spacing = 0 };
            contentLayout.Children.Add(headerLayout);
            contentLayout.Children.Add(searchFrame);
            contentLayout.Children.Add(tip2);
            contentLayout.Children.Add(separator);
            contentLayout.Children.Add(refreshView);
            contentLayout.Children.Add(actionLayout);

            // No records message
            var noRecordsLabel = new Label
            {
                Style = (Style)Application.Current.Resources["NoRecFound"],
                FontFamily = "RobotoBold",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noRecordsLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "NoRecFound" }).ProvideValue(null));
            noRecordsLabel.SetBinding(VisualElement.IsVisibleProperty, "NoRecordsError");

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentLayout);
            rootGrid.Children.Add(noRecordsLabel);

            var itemTemplate = new DataTemplate();
            var templateLoader = new OrderItemTemplate
            {
                parentValues = new object[] { itemTemplate, OrderListview, refreshView, contentLayout, rootGrid, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            OrderListview.ItemTemplate = itemTemplate;

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Searchbar", Searchbar);
            if (Searchbar.StyleId == null)
            {
                Searchbar.StyleId = "Searchbar";
            }
            nameScope.RegisterName("tip2", tip2);
            if (tip2.StyleId == null)
            {
                tip2.StyleId = "tip2";
            }
            nameScope.RegisterName("OrderListview", OrderListview);
            if (OrderListview.StyleId == null)
            {
                OrderListview.StyleId = "OrderListview";
            }

            Content = rootGrid;
        }
    }
}
