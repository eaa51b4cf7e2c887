using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Constants;
using NortaTro.Helpers;
using NortaTro.Interfaces;
using NortaTro.Models;
using NortaTro.ViewModels;
using NortaTro.Views.CommonScreens;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CatalogItemDetailsScreen : ContentPage
    {
        CatalogModalViewModel CatModal;

        public CatalogItemDetailsScreen()
        {
            InitializeComponent();
            BuildLayout();
        }

        private void BuildLayout()
        {
            this.SetBinding(TitleProperty, nameof(CatItemDetViewModel.PageTitle));

            var partNoLabel = new Label { FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
            // Paths given as strings reach through CatItemDetailsObj. A renamed property there is
            // not caught at build time, and the label just shows empty.
            partNoLabel.SetBinding(Label.TextProperty, "CatItemDetailsObj.CatDetailsObj.MfgPartNo");
            partNoLabel.SetBinding(TouchEffect.LongPressCommandProperty, nameof(CatItemDetViewModel.LongPressCommand));
            // The long-press parameter is bound to the same path as the text, so the command
            // always receives the value shown.
            partNoLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "CatItemDetailsObj.CatDetailsObj.MfgPartNo");

            var favIcon = new Image { HeightRequest = 30, WidthRequest = 30 };
            favIcon.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.FavIconVisible));
            var favTap = new TapGestureRecognizer();
            favTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CatItemDetViewModel.FavIconCmd));
            favIcon.GestureRecognizers.Add(favTap);
            favIcon.SetBinding(Image.SourceProperty, nameof(CatItemDetViewModel.FavIcon));

            var warehouseLogo = new Image { HeightRequest = 30, WidthRequest = 30 };
            warehouseLogo.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.WarehouseLogoVisible));

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { partNoLabel, new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand, Children = { favIcon, warehouseLogo } } }
            };

            CountFrame = new Frame { Padding = 4, CornerRadius = 10, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };
            // The counter frame and the indicator share IsImageCountVisible, so both appear or
            // hide together.
            CountFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.IsImageCountVisible));
            var countLabel = new Label();
            countLabel.SetBinding(Label.TextProperty, nameof(CatItemDetViewModel.ImageCount));
            CountFrame.Content = countLabel;

            indicator = new IndicatorView { HorizontalOptions = LayoutOptions.Center };
            carouselView = new CarouselView
            {
                HeightRequest = 300,
                IndicatorView = indicator,
                ItemTemplate = new DataTemplate(() =>
                {
                    var image = new Image { Aspect = Aspect.AspectFit };
                    image.SetBinding(Image.SourceProperty, ".");
                    return image;
                })
            };
            carouselView.SetBinding(ItemsView.ItemsSourceProperty, nameof(CatItemDetViewModel.ImageCarouselList));
            carouselView.SetBinding(CarouselView.PositionProperty, nameof(CatItemDetViewModel.Position));
            indicator.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.IsImageCountVisible));

            var imageGrid = new Grid();
            // Added after the carousel so that, in the same default grid cell, the counter draws
            // on top of the images.
            imageGrid.Children.Add(carouselView);
            imageGrid.Children.Add(CountFrame);
            var editTap = new TapGestureRecognizer();
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CatItemDetViewModel.EditTapcmd));
            // The tap sends the whole CatItemDetailsObj as its parameter, not the image at the
            // current position.
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(CatItemDetViewModel.CatItemDetailsObj));
            imageGrid.GestureRecognizers.Add(editTap);

            longdesc = new Label();
            longdesc.SetBinding(Label.TextProperty, nameof(CatItemDetViewModel.Description));
            var descTap = new TapGestureRecognizer();
            descTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CatItemDetViewModel.DescripionCmd));
            longdesc.GestureRecognizers.Add(descTap);

            var extDescLabel = new Label();
            extDescLabel.SetBinding(Label.TextProperty, "CatItemDetailsObj.ExtDescription");
            extDescLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.Exdescvisible));
            extDescLabel.SetBinding(TouchEffect.LongPressCommandProperty, nameof(CatItemDetViewModel.LongPressCommand));
            extDescLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "CatItemDetailsObj.ExtDescription");

            var supDescLabel = new Label();
            supDescLabel.SetBinding(Label.TextProperty, "CatItemDetailsObj.Description");
            supDescLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.Supdescvisible));
            supDescLabel.SetBinding(TouchEffect.LongPressCommandProperty, nameof(CatItemDetViewModel.LongPressCommand));
            supDescLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "CatItemDetailsObj.Description");

            var manufacturerLabel = new Label();
            manufacturerLabel.SetBinding(TouchEffect.LongPressCommandProperty, nameof(CatItemDetViewModel.LongPressCommand));
            manufacturerLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "CatItemDetailsObj.Manufacturer");
            manufacturerLabel.SetBinding(Label.TextProperty, "CatItemDetailsObj.Manufacturer");

            CatDetails = new StackLayout { Children = { longdesc, extDescLabel, supDescLabel, manufacturerLabel } };
            Links = new StackLayout();
            AlsoFitsList = new StackLayout();
            AlsoFitsDetails = new StackLayout { Children = { AlsoFitsList } };

            var root = new StackLayout
            {
                Padding = 10,
                Children = { header, imageGrid, indicator, CatDetails, Links, AlsoFitsDetails }
            };
            // Opacity is on the root, so one view-model value dims the whole screen.
            root.SetBinding(VisualElement.OpacityProperty, nameof(CatItemDetViewModel.Opacity));
            Content = new ScrollView { Content = root };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set here, not in BuildLayout, so the shadow stays off each time the page appears.
            CountFrame.HasShadow = false;
            // Unsubscribes before subscribing because OnAppearing runs on every return to this
            // page. Without it, one SupersMsg would call OnSelectionTrigger once per earlier
            // appearance, reloading and popping several times.
            MessagingCenter.Unsubscribe<TransferToAdditionalProductPage, CatItemDetailsBO>(this, CommonMethods.Commonkeys.SupersMsg);
            MessagingCenter.Subscribe<TransferToAdditionalProductPage, CatItemDetailsBO>(this, CommonMethods.Commonkeys.SupersMsg, OnSelectionTrigger);
        }

        /// <summary>
        /// Runs when a related item is picked on the next screen. Treats the entry one below the
        /// top of NavigationStack as a CatalogItemDetailsScreen and reloads it with arg2's part
        /// numbers. Metal and diamond values come from CommonMethods.TempValues, not from arg2. If
        /// that entry is another page type, the cast yields null and the call throws.
        /// </summary>
        private void OnSelectionTrigger(TransferToAdditionalProductPage arg1, CatItemDetailsBO arg2)
        {
            (GlobalConstants.NavigationStack[GlobalConstants.NavigationStack.Count - 2] as CatalogItemDetailsScreen).GetProductDetails(CommonMethods.TempValues.CurrentMetalWeight,
        CommonMethods.TempValues.CurrentMetalColor, CommonMethods.TempValues.CurrentMetalRate, CommonMethods.TempValues.CurrentDiaRate,
         CommonMethods.TempValues.Finish, arg2.MfgPartNo, arg2.ChainType, arg2.ParentMfgPartNo, arg2.MetalColorFPO);
            
            // Pops only after the screen below has been asked to reload, so the user lands on a
            // page already fetching the chosen item. The returned task is not awaited.
            Navigation.PopAsync();
        }

        private void GotoCartPage()
        {
            Navigation.PushAsync(new CartListScreen());
        }

        /// <summary>
        /// Builds a fresh CatalogModalViewModel on each call, so fields from an earlier load are
        /// not carried over. metalcolor and finish are accepted but not read here.
        /// </summary>
        public void GetProductDetails(string dmetalwght, string sdmetalcolor, string metalrate, string diarate, string finish, string mfgpart, string chaintype, string bulkmfgnopart, string metalcolor)
        {
            CatModal = new CatalogModalViewModel();           
            // The rate arguments are assigned crosswise: diarate goes to goldBasePrice and
            // metalrate goes to diaBasePrice. Keep the order of the call's arguments in step with
            // this if either side changes.
            CatModal.goldBasePrice = diarate;
            CatModal.diaBasePrice = metalrate;
            CustomNavigationParameters param = new CustomNavigationParameters
            {
                ConfigOptionsBO = null,
                isCPass = false,
            };
            CatModal.GetItemCountAndPriceNDesc(mfgpart, chaintype, bulkmfgnopart, param, sdmetalcolor, dmetalwght);
            GetButtonEnableStatus();
        }

        public void GetButtonEnableStatus()
        {
            // The filter flags are cleared unless the stack holds more than two entries and the
            // one below the top matches MANUFACTURER_DETAIL_SCREEN by its ToString() text. The
            // length check comes first so indexing Count - 2 is only reached with at least three
            // entries.
            if (GlobalConstants.NavigationStack.Count <= 2 ||
                (GlobalConstants.NavigationStack[GlobalConstants.NavigationStack.Count - 2]).ToString() != NavigationConstants.MANUFACTURER_DETAIL_SCREEN)
            {
                // Relies on GetProductDetails having already set CatModal. Calling this method
                // first would dereference a null field.
                CatModal.BcFav.AreAllFiltersFalse = false;
                CatModal.BcFav.IsAllAfFiltersFalse = false;
            }
        }
    }
}
