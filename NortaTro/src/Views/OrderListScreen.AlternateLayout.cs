/*
 * Builds the order list page entirely in code, with no XAML, and ties each control to a property
 * or command of OrderListViewModel. Each binding path comes from nameof, so renaming a view model
 * member changes the path with it, and the paths resolve against whatever BindingContext the page
 * is given. The search entry and the collection view are kept in page members rather than locals.
 * Everything else lives only inside the content tree set at the end.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class OrderListScreen : ContentPage
    {
        private void BuildLayout()
        {
            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // The title text comes from TitlePage. StartAndExpand lets the label take the spare
            // width of the header row, which pushes the three image buttons to its right end.
            titleLabel.SetBinding(Label.TextProperty, nameof(OrderListViewModel.TitlePage));

            var favouriteButton = new ImageButton { BackgroundColor = Color.Transparent };
            favouriteButton.SetBinding(ImageButton.CommandProperty, nameof(OrderListViewModel.FavPageCmd));
            favouriteButton.SetBinding(ImageButton.SourceProperty, nameof(OrderListViewModel.HeartIcon));

            var selectAllButton = new ImageButton { BackgroundColor = Color.Transparent };
            // Select all and filter each have their own visibility flag, so the view model can
            // show either one without the other.
            selectAllButton.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderListViewModel.SelectAllVisiblity));
            selectAllButton.SetBinding(ImageButton.CommandProperty, nameof(OrderListViewModel.SelectAllCmd));

            var filterButton = new ImageButton { BackgroundColor = Color.Transparent };
            filterButton.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderListViewModel.FilterVisiblity));
            filterButton.SetBinding(ImageButton.CommandProperty, nameof(OrderListViewModel.FilterCmd));

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { titleLabel, favouriteButton, selectAllButton, filterButton }
            };

            Searchbar = new BorderlessEntry();
            // TwoWay sends typed text back to SearchTxt, so SearchOrderCmd, which runs when the
            // return key is pressed, can read the current query from the view model.
            Searchbar.SetBinding(Entry.TextProperty, nameof(OrderListViewModel.SearchTxt), BindingMode.TwoWay);
            Searchbar.SetBinding(Entry.ReturnCommandProperty, nameof(OrderListViewModel.SearchOrderCmd));

            var searchFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(5),
                Content = Searchbar
            };
            searchFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderListViewModel.IsSearchBarVisible));

            var searchLine = new BoxView { HeightRequest = 1, Color = Color.LightGray };
            // The divider shares IsSearchBarVisible with the frame above it, so the line never
            // shows without the search box.
            searchLine.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderListViewModel.IsSearchBarVisible));

            // SelectionMode.None turns off tapping to select a row.
            OrderListview = new CollectionView { SelectionMode = SelectionMode.None };
            OrderListview.SetBinding(ItemsView.ItemsSourceProperty, nameof(OrderListViewModel.OrderList));

            var refreshView = new RefreshView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = OrderListview
            };
            // TwoWay is needed because a pull gesture sets IsRefreshing to true from the view. The
            // spinner only stops once the view model sets it back to false after RefreshCmd
            // finishes.
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(OrderListViewModel.IsRefreshing), BindingMode.TwoWay);
            refreshView.SetBinding(RefreshView.CommandProperty, nameof(OrderListViewModel.RefreshCmd));

            var declineButton = new Button { HorizontalOptions = LayoutOptions.FillAndExpand };
            declineButton.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderListViewModel.PAStatus_ADBtnVisible));
            declineButton.SetBinding(Button.CommandProperty, nameof(OrderListViewModel.DeclineCmd));

            var approveButton = new Button { HorizontalOptions = LayoutOptions.FillAndExpand };
            approveButton.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderListViewModel.PAStatus_ADBtnVisible));
            approveButton.SetBinding(Button.CommandProperty, nameof(OrderListViewModel.ApproveCmd));

            var actionBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { declineButton, approveButton }
            };
            // The row and both buttons bind to PAStatus_ADBtnVisible, so approve and decline
            // always appear or disappear together.
            actionBar.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderListViewModel.PAStatus_ADBtnVisible));

            var noRecordsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noRecordsLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderListViewModel.NoRecordsError));

            // The children stack top to bottom. The refresh view fills the remaining height, so
            // the action bar and the no records label sit below the list.
            Content = new StackLayout
            {
                Children = { header, searchFrame, searchLine, refreshView, actionBar, noRecordsLabel }
            };
        }
    }
}
