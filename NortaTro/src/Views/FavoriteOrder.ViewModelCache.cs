/*
 * Keeps one FavoriteOrderViewModel alive across visits by storing it in App.Current.Properties
 * when the page disappears and reading it back when it appears. App.IsLoadUpdate first swaps in a
 * fresh view model, but a cached entry still replaces it afterwards. CreateCategoryCell builds a
 * category header row in code whose visibility and tap command come from FilterList rather than
 * from the row's own item.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteOrder : ContentPage
    {
        FavoriteOrderViewModel _viewModel;
        public FavoriteOrder()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // ResetPage runs before the cache lookup, so its fresh view model survives only when
            // no "FavoriteOrderViewModel" entry exists yet.
            if(App.IsLoadUpdate==true)
            {
                ResetPage();
            }
            if (App.Current.Properties.Count > 0)
            {
                if (App.Current.Properties.ContainsKey("FavoriteOrderViewModel"))
                {
                    _viewModel = App.Current.Properties["FavoriteOrderViewModel"] as FavoriteOrderViewModel;

                    BindingContext = _viewModel;
                }
                else
                {
                    // With no cached entry, whatever BindingContext holds (set in XAML or by
                    // ResetPage) is adopted; the as cast yields null if it is another type.
                    _viewModel = BindingContext as FavoriteOrderViewModel;
                }
            }
            else
            {
                _viewModel = BindingContext as FavoriteOrderViewModel;
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Overwrites the entry on every exit, so the next OnAppearing restores this exact
            // instance, or null if _viewModel never got one.
            App.Current.Properties["FavoriteOrderViewModel"] = _viewModel;
        }
        public void ResetPage()
        {
            BindingContext = new FavoriteOrderViewModel();
        }
        public void ResetPointerPosition()
        {
            BindingContext = new FavoriteOrderViewModel();
        }

        DraggableViewCell CreateCategoryCell()
        {
            var categoryCell = new DraggableViewCell
            {
                StyleId = "DraggableViewCells",
                IsDraggable = false
            };

            var categoryLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            // Binding against FilterList lets one flag on the list show or hide every category row
            // at once.
            categoryLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowCategoryList", source: FilterList));

            var categoryTap = new TapGestureRecognizer();
            // The command lives on the list's view model, so the path goes through FilterList's
            // BindingContext, while the parameter "." passes this row's own item.
            categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CategorySelectTapped", source: FilterList));
            categoryTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            categoryLayout.GestureRecognizers.Add(categoryTap);

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 4),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var headerCheckBox = new CheckBox
            {
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center
            };
            headerCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("Headerchecker"));
            object accentColor;
            // Looks up the color on the page first and falls back to the application resources;
            // the cast below requires the value to be a Color.
            if (!Resources.TryGetValue("GARDETRAAccentYellow", out accentColor))
            {
                accentColor = Application.Current.Resources["GARDETRAAccentYellow"];
            }
            headerCheckBox.Color = (Color)accentColor;
            headerLayout.Children.Add(headerCheckBox);

            var categoryLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontFamily = "RobotoBold",
                FontSize = 15,
                TextColor = Color.Black
            };
            categoryLabel.SetBinding(Label.TextProperty, new Binding("OrderCategory"));
            headerLayout.Children.Add(categoryLabel);

            categoryLayout.Children.Add(headerLayout);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#AAB0BE")
            };
            categoryLayout.Children.Add(separator);

            categoryCell.View = categoryLayout;
            return categoryCell;
        }
    }
}
