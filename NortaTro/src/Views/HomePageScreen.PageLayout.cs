/*
 * Builds the home page in code: a two-column tile list whose header shows bound work-order details
 * and a greeting, with a spinner shown instead while the list is empty.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.ViewModels;
using ZXing.Net.Mobile.Forms;

namespace NortaTro.Views
{
    public partial class HomePageScreen : ContentPage
    {
        private Span Invitetxt;
        private Span UserName;

        private void InitializeComponent()
        {
            Shell.SetTitleView(this, new TitleView());

            var storeLabel = new Label
            {
                Style = Resource<Style>("WOGrid"),
                FontFamily = "RobotoMedium",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(storeLabel, 0);
            Grid.SetRow(storeLabel, 0);
            var storeCaption = new Span();
            storeCaption.SetBinding(Span.TextProperty, Translate("Store"));
            storeLabel.FormattedText = new FormattedString { Spans = { storeCaption, new Span { Text = ":" } } };

            var storeNameLabel = new Label
            {
                Style = Resource<Style>("WOGrid"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = "RobotoMedium",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "StoreName"
            };
            Grid.SetColumn(storeNameLabel, 1);
            Grid.SetRow(storeNameLabel, 0);
            storeNameLabel.SetBinding(Label.TextProperty, "WorkOrderDetails.ShipToAddress");

            var trackingLabel = new Label
            {
                Style = Resource<Style>("WOGrid"),
                FontFamily = "RobotoMedium",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(trackingLabel, 1);
            Grid.SetColumn(trackingLabel, 0);
            var trackingCaption = new Span();
            trackingCaption.SetBinding(Span.TextProperty, Translate("HomeTracking"));
            trackingLabel.FormattedText = new FormattedString { Spans = { trackingCaption, new Span { Text = "#:" } } };

            var trackingNumberLabel = new Label
            {
                Style = Resource<Style>("WOGrid"),
                FontFamily = "RobotoMedium",
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "WorkOrderNumber"
            };
            trackingNumberLabel.SetBinding(Label.TextProperty, "TrackingNum");

            var copyTap = new TapGestureRecognizer();
            copyTap.SetBinding(TapGestureRecognizer.CommandProperty, "CopyTextCommand");
            copyTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "TrackingNum");
            var copyImage = new Image
            {
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 19,
                Margin = new Thickness(0, 0, 0, 6),
                Source = new FontImageSource
                {
                    Glyph = "\uE14D",
                    FontFamily = "MaterialDesignIcons",
                    Color = Resource<Color>("DarkYellow")
                },
                GestureRecognizers = { copyTap }
            };

            var historyTap = new TapGestureRecognizer();
            historyTap.SetBinding(TapGestureRecognizer.CommandProperty, "HistoryBtnCmd");
            var historyImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = new FontImageSource
                {
                    Glyph = "\uE889",
                    FontFamily = "MaterialDesignIcons",
                    Color = Resource<Color>("DarkYellow")
                },
                GestureRecognizers = { historyTap }
            };
            var historyFrame = new Frame
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(8),
                HeightRequest = 18,
                WidthRequest = 18,
                CornerRadius = 18f,
                BackgroundColor = Color.White,
                BorderColor = Resource<Color>("EntryFrameBorder"),
                HasShadow = false,
                Content = historyImage
            };
            historyFrame.SetBinding(VisualElement.IsVisibleProperty, "ShowHistoryBTnVisible");
            Grid.SetRow(historyFrame, 1);
            Grid.SetColumn(historyFrame, 2);

            var trackingStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { trackingNumberLabel, copyImage, historyFrame }
            };
            Grid.SetRow(trackingStack, 1);
            Grid.SetColumn(trackingStack, 1);

            var workOrderGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnSpacing = 8
            };
            Grid.SetColumn(workOrderGrid, 0);
            workOrderGrid.SetBinding(VisualElement.IsVisibleProperty, "WOVisibility");
            workOrderGrid.Children.Add(storeLabel);
            workOrderGrid.Children.Add(storeNameLabel);
            workOrderGrid.Children.Add(trackingLabel);
            workOrderGrid.Children.Add(trackingStack);

            var clearLabel = new Label
            {
                TextColor = Resource<Color>("TextColor"),
                FontSize = 12,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontFamily = "RobotoBold",
                TextTransform = TextTransform.None
            };
            clearLabel.SetBinding(Label.TextProperty, Translate("ClearWO#"));

            var clearTap = new TapGestureRecognizer();
            clearTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClearWOCmd");
            var clearFrame = new Frame
            {
                Padding = new Thickness(10),
                BackgroundColor = Resource<Color>("DarkYellow"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HasShadow = false,
                CornerRadius = 4f,
                GestureRecognizers = { clearTap },
                Content = clearLabel
            };
            clearFrame.SetBinding(VisualElement.IsVisibleProperty, "WOVisibility");
            Grid.SetRow(clearFrame, 0);
            Grid.SetColumn(clearFrame, 1);

            var workOrderRow = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(0.40, GridUnitType.Star) }
                },
                Margin = new Thickness(0, 8, 0, 8)
            };
            workOrderRow.SetBinding(VisualElement.IsVisibleProperty, "WOVisibility");
            workOrderRow.Children.Add(workOrderGrid);
            workOrderRow.Children.Add(clearFrame);

            var separator = new BoxView
            {
                BackgroundColor = Color.WhiteSmoke,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Invitetxt = new Span { FontFamily = "RobotoMedium" };
            UserName = new Span();
            var headingLabel = new Label
            {
                Style = Resource<Style>("PageHeading"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FormattedText = new FormattedString { Spans = { Invitetxt, UserName } }
            };
            var headingStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { headingLabel }
            };

            var header = new StackLayout
            {
                Margin = new Thickness(0),
                Spacing = 0,
                Children = { workOrderRow, separator, headingStack }
            };

            var tilesView = new CollectionView
            {
                Margin = new Thickness(16, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 2 },
                Header = header,
                ItemTemplate = new DataTemplate(LoadTileTemplate)
            };
            tilesView.SetBinding(ItemsView.ItemsSourceProperty, "TileList");
            tilesView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListEmpty", converter: Resource<IValueConverter>("NegativeBoolean")));

            var loadingIndicator = new ActivityIndicator
            {
                Color = Resource<Color>("DarkYellow"),
                IsRunning = true,
                IsVisible = true
            };
            var loadingRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { loadingIndicator }
            };
            var emptyState = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 16,
                Children = { loadingRow }
            };
            emptyState.SetBinding(VisualElement.IsVisibleProperty, "IsListEmpty");

            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                Children = { tilesView, emptyState }
            };
        }

        private object LoadTileTemplate()
        {
            return new HomePageTileView();
        }

        /// <summary>
        /// Page resources win over application resources; a missing key or wrong type throws.
        /// </summary>
        private T Resource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        private static BindingBase Translate(string key)
        {
            // Gets the binding from the translate extension, passing no service provider.
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
