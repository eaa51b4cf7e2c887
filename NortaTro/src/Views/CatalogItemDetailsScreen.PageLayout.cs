/*
 * Lays out the catalogue item details page in code, binding each label, button, tab and link to
 * view-model members by name or path. The bindings resolve against the page's binding context, so
 * the controls show their data only once a context with those members is set.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class CatalogItemDetailsScreen : ContentPage
    {
        /// <summary>
        /// These controls are built in InitializeComponent and stay null until it has run.
        /// </summary>
        private Frame CountFrame;
        private CarouselView carouselView;
        private IndicatorView indicator;
        private StackLayout CatDetails;
        private StackLayout Links;
        private StackLayout AlsoFitsDetails;
        private StackLayout AlsoFitsList;
        private Label longdesc;

        public CatalogItemDetailsScreen()
        {
            // Calls the code-built InitializeComponent declared below, which builds the whole
            // layout.
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code: header, image carousel, descriptions and catalogue details,
        /// quantity and add to cart, the detail tabs, links, also-fits and the related items.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetBinding(TitleProperty, nameof(CatItemDetViewModel.PageTitle));
            Shell.SetTitleView(this, new Controls.TitleView());

            var partNoLabel = new Label { FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
            partNoLabel.SetBinding(Label.TextProperty, "CatItemDetailsObj.CatDetailsObj.MfgPartNo");
            partNoLabel.SetBinding(TouchEffect.LongPressCommandProperty, nameof(CatItemDetViewModel.LongPressCommand));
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
            CountFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.IsImageCountVisible));
            var countLabel = new Label();
            countLabel.SetBinding(Label.TextProperty, nameof(CatItemDetViewModel.ImageCount));
            CountFrame.Content = countLabel;

            indicator = new IndicatorView { HorizontalOptions = LayoutOptions.Center };
            carouselView = new CarouselView
            {
                HeightRequest = 300,
                IndicatorView = indicator
            };
            carouselView.ItemTemplate = CreateImageCarouselItemTemplate();
            carouselView.PositionChanged += carouselView_PositionChanged;
            carouselView.SetBinding(ItemsView.ItemsSourceProperty, nameof(CatItemDetViewModel.ImageCarouselList));
            carouselView.SetBinding(CarouselView.PositionProperty, nameof(CatItemDetViewModel.Position));
            indicator.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.IsImageCountVisible));

            var imageGrid = new Grid();
            imageGrid.Children.Add(carouselView);
            imageGrid.Children.Add(CountFrame);
            var editTap = new TapGestureRecognizer();
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CatItemDetViewModel.EditTapcmd));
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
            foreach (var label in CreateDetailLabels())
            {
                CatDetails.Children.Add(label);
            }

            // The stock the warehouse holds, under the heading the view model sets (quantity available or ships by).
            var stockHeading = new Label();
            stockHeading.SetBinding(Label.TextProperty, nameof(CatItemDetViewModel.QtyAvailableHeading));
            var stockLabel = new Label();
            stockLabel.SetBinding(Label.TextProperty, "CatItemDetailsObj.CatDetailsObj.QtyAvailable");
            var stockRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { stockHeading, stockLabel } };
            stockRow.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.QuantityAvailableVisible));

            var quantityEntry = new Entry { StyleId = "QuantityEntry", Keyboard = Keyboard.Numeric, WidthRequest = 70, HorizontalTextAlignment = TextAlignment.Center };
            quantityEntry.SetBinding(Entry.TextProperty, "CatItemDetailsObj.CatDetailsObj.OrderQty");
            var addToCart = new Button { HorizontalOptions = LayoutOptions.FillAndExpand };
            addToCart.SetBinding(Button.TextProperty, Translate("AddToCart"));
            addToCart.SetBinding(Button.CommandProperty, nameof(CatItemDetViewModel.AddToCartCmd));
            addToCart.SetBinding(VisualElement.IsEnabledProperty, nameof(CatItemDetViewModel.AddToCartBtnEnabled));
            var quantityLabel = new Label { VerticalOptions = LayoutOptions.Center };
            quantityLabel.SetBinding(Label.TextProperty, Translate("Quantity"));
            var cartRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { quantityLabel, quantityEntry, addToCart } };
            cartRow.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.addtocartVisible));

            var attributes = new StackLayout();
            attributes.SetBinding(BindableLayout.ItemsSourceProperty, "CatItemDetailsObj.Attributes");
            BindableLayout.SetItemTemplate(attributes, new DataTemplate(new AttributeRowTemplate { root = this }.LoadDataTemplate));
            attributes.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.CatDetailsVisible));

            var tabs = new StackLayout();
            var tabDetails = new StackLayout();
            foreach (var (key, command, visible, screen) in new[]
            {
                ("CatItemDetails", nameof(CatItemDetViewModel.CatDetailsCmd), "", ""),
                ("ItemDetails", nameof(CatItemDetViewModel.ItemDetailsCmd), nameof(CatItemDetViewModel.ItemDetailsVisible), "ItemDetails"),
                ("Issues", nameof(CatItemDetViewModel.IssuesCmd), nameof(CatItemDetViewModel.IssuesVisible), "Issues"),
                ("BinLocation", nameof(CatItemDetViewModel.BinLocationCmd), nameof(CatItemDetViewModel.BinLocationVisible), "BinLoc"),
                ("PurchaseHistory", nameof(CatItemDetViewModel.PurchaseHistCmd), nameof(CatItemDetViewModel.PurchaseHistVisible), "PurchaseHist"),
                ("Transactions", nameof(CatItemDetViewModel.TransactionsCmd), nameof(CatItemDetViewModel.TransactionsVisible), "Transactions"),
                ("Links", nameof(CatItemDetViewModel.LinksTapCmd), "", ""),
                ("AlsoFits", nameof(CatItemDetViewModel.AlsoFtisCmd), "", "")
            })
            {
                var tab = new Button();
                tab.SetBinding(Button.TextProperty, Translate(key));
                tab.SetBinding(Button.CommandProperty, command);
                tabs.Children.Add(tab);
                if (screen != "")
                {
                    // Each loaded tab offers its full rows on SpecificItemDetScreen.
                    var details = new Button { CommandParameter = screen };
                    details.SetBinding(Button.TextProperty, Translate("ViewDetails"));
                    details.SetBinding(Button.CommandProperty, nameof(CatItemDetViewModel.MoreDetailsCmd));
                    details.SetBinding(VisualElement.IsVisibleProperty, visible);
                    tabDetails.Children.Add(details);
                }
            }

            Links = new StackLayout();
            Links.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.LinksVisible));
            foreach (var (link, visible) in new[]
            {
                ("SpecificationsLink", "IsSpecfLinkVisible"), ("DatasheetLink", "IsDataSheetLinkVisible"),
                ("InstallationLink", "IsInstallationLinkVisible"), ("MSDSLink", "IsMSDSLinkVisible"),
                ("PartsDiagramLink", "IsPartsDiagLinkVisible"), ("CADDrawingLink", "IsCADDrawingLinkVisible")
            })
            {
                var linkLabel = new Label { TextDecorations = TextDecorations.Underline };
                linkLabel.SetBinding(Label.TextProperty, "CatItemDetailsObj." + link);
                linkLabel.SetBinding(VisualElement.IsVisibleProperty, "CatItemDetailsObj." + visible);
                var linkTap = new TapGestureRecognizer();
                linkTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CatItemDetViewModel.LinkCmd));
                linkTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "CatItemDetailsObj." + link);
                linkLabel.GestureRecognizers.Add(linkTap);
                Links.Children.Add(linkLabel);
            }

            AlsoFitsList = new StackLayout();
            AlsoFitsList.SetBinding(BindableLayout.ItemsSourceProperty, nameof(CatItemDetViewModel.AlsoFitsCollection));
            BindableLayout.SetItemTemplate(AlsoFitsList, CreateAlsoFitItemTemplate());
            AlsoFitsDetails = new StackLayout { Children = { AlsoFitsList } };
            AlsoFitsDetails.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.AlsoFitsVisible));

            var root = new StackLayout
            {
                Padding = 10,
                Children = { header, imageGrid, indicator, CatDetails, stockRow, cartRow, tabs, attributes, tabDetails, Links, AlsoFitsDetails, CreateRelatedItemsSection() }
            };
            root.SetBinding(VisualElement.OpacityProperty, nameof(CatItemDetViewModel.Opacity));
            Content = new ScrollView { Content = root };
        }
    }
}
