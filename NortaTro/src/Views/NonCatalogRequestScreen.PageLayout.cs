/*
 * Builds the request form in code: bound entries in a scroll above Cancel, Reset and Done, plus
 * two dimmed overlays that view-model flags show and hide.
 */
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Resources;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class NonCatalogRequestScreen : ContentPage
    {
        private ScrollView scroll;
        private Frame MFGNO_Frame, MFG_Name_Frame, Qty_Frame, Desc_Frame;
        private BorderlessEntry MFG_Entry, MFG_Name_Entry, Desc_Entry;

        public NonCatalogRequestScreen()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SetBinding(Shell.TabBarIsVisibleProperty, "Tabbarvisible");

            var root = new Grid();

            var mainGrid = new Grid();
            mainGrid.SetBinding(IsVisibleProperty, "MaingridVisible");
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            scroll = new ScrollView();
            scroll.Scrolled += scroll_Scrolled;
            var form = new StackLayout { Padding = new Thickness(15), Spacing = 10 };

            // Quick item entry: with the box ticked, an item ID (Search), or the manufacturer and part number below
            // (Check Catalog), opens the catalogue item.
            var catCheck = new CheckBox { StyleId = "CatalogCheck" };
            catCheck.SetBinding(CheckBox.IsCheckedProperty, "IsCatCheck");
            form.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { catCheck, new Label { Text = AppResources.QuickItemEntry, VerticalOptions = LayoutOptions.Center } } });
            var itemGrid = new Grid();
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var itemEntry = new BorderlessEntry { Placeholder = AppResources.ItemID };
            itemEntry.SetBinding(Entry.TextProperty, "QuickItemID");
            itemGrid.Children.Add(new Frame { Padding = new Thickness(10, 0), HasShadow = false, Content = itemEntry }, 0, 0);
            var itemButton = new Button { Text = AppResources.Search };
            itemButton.SetBinding(Button.CommandProperty, "CheckQuickItemCmd");
            itemGrid.Children.Add(itemButton, 1, 0);
            form.Children.Add(itemGrid);

            MFGNO_Frame = new Frame { Padding = new Thickness(10, 0), HasShadow = false };
            MFG_Entry = new BorderlessEntry { Placeholder = AppResources.MfgPartNum };
            MFG_Entry.SetBinding(Entry.TextProperty, "MFGNumber");
            MFG_Entry.Unfocused += MFG_Entry_Unfocused;
            MFGNO_Frame.Content = MFG_Entry;
            MFGNO_Frame.Triggers.Add(CreateErrorTrigger("MFGNumError"));
            form.Children.Add(MFGNO_Frame);

            MFG_Name_Frame = new Frame { Padding = new Thickness(10, 0), HasShadow = false };
            MFG_Name_Entry = new BorderlessEntry { Placeholder = AppResources.ManufacturerName };
            MFG_Name_Entry.SetBinding(Entry.TextProperty, "MFGName");
            MFG_Name_Frame.Content = MFG_Name_Entry;
            MFG_Name_Frame.Triggers.Add(CreateErrorTrigger("MFGNameError"));
            form.Children.Add(MFG_Name_Frame);

            var checkCatalogButton = new Button { Text = AppResources.CheckCatalog };
            checkCatalogButton.SetBinding(Button.CommandProperty, "CheckCatalogCmd");
            form.Children.Add(checkCatalogButton);

            var supplierEntry = new BorderlessEntry { Placeholder = AppResources.Supplier };
            supplierEntry.SetBinding(Entry.TextProperty, "RcmdSupplier");
            form.Children.Add(new Frame { Padding = new Thickness(10, 0), HasShadow = false, Content = supplierEntry });

            var supplierPartEntry = new BorderlessEntry { Placeholder = AppResources.SupplierPartNum };
            supplierPartEntry.SetBinding(Entry.TextProperty, "SupplierPartNumber");
            form.Children.Add(new Frame { Padding = new Thickness(10, 0), HasShadow = false, Content = supplierPartEntry });

            Desc_Entry = new BorderlessEntry { Placeholder = AppResources.Descr };
            Desc_Entry.SetBinding(Entry.TextProperty, "Description");
            Desc_Frame = new Frame { Padding = new Thickness(10, 0), HasShadow = false, Content = Desc_Entry };
            Desc_Frame.Triggers.Add(CreateErrorTrigger("DescError"));
            form.Children.Add(Desc_Frame);

            var qtyGrid = new Grid();
            qtyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            qtyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            qtyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var qtyEntry = new BorderlessEntry { Keyboard = Keyboard.Numeric, Placeholder = AppResources.Qty };
            qtyEntry.SetBinding(Entry.TextProperty, "Quantity");
            Qty_Frame = new Frame { Padding = new Thickness(10, 0), HasShadow = false, Content = qtyEntry };
            Qty_Frame.Triggers.Add(CreateErrorTrigger("QtyError"));
            qtyGrid.Children.Add(Qty_Frame, 0, 0);

            var uomInfoImage = new Image { VerticalOptions = LayoutOptions.Center };
            uomInfoImage.SetBinding(IsVisibleProperty, "UOMInfoVisible");
            var uomInfoTap = new TapGestureRecognizer();
            uomInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, "UOMInfoTapped");
            uomInfoImage.GestureRecognizers.Add(uomInfoTap);
            qtyGrid.Children.Add(uomInfoImage, 2, 0);

            var uomLabel = new Label { VerticalOptions = LayoutOptions.Center };
            uomLabel.SetBinding(Label.TextProperty, "UOM");
            var uomFrame = new Frame { Padding = new Thickness(10), HasShadow = false, Content = uomLabel };
            var uomTap = new TapGestureRecognizer();
            uomTap.SetBinding(TapGestureRecognizer.CommandProperty, "UOMDDTappedCmd");
            uomFrame.GestureRecognizers.Add(uomTap);
            qtyGrid.Children.Add(uomFrame, 1, 0);

            form.Children.Add(qtyGrid);

            var fileList = new CollectionView { HeightRequest = 100, ItemTemplate = new DataTemplate(new FileNameTemplate().LoadDataTemplate) };
            fileList.SetBinding(ItemsView.ItemsSourceProperty, "FileNameList");
            form.Children.Add(fileList);

            var attachButton = new Button { Text = AppResources.Upload };
            attachButton.SetBinding(Button.CommandProperty, "AttachFileCmd");
            form.Children.Add(attachButton);

            scroll.Content = form;
            mainGrid.Children.Add(scroll, 0, 0);

            var buttonGrid = new Grid { Padding = new Thickness(15, 10) };
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var cancelButton = new Button { Text = AppResources.Cancel };
            cancelButton.SetBinding(Button.CommandProperty, "CancelCmd");
            buttonGrid.Children.Add(cancelButton, 0, 0);

            var resetButton = new Button { Text = AppResources.Reset };
            resetButton.SetBinding(Button.CommandProperty, "ResetCmd");
            buttonGrid.Children.Add(resetButton, 1, 0);

            // SaveCmd acts on "Done" (save, then open the cart) or "More" (save and stay).
            var saveButton = new Button { Text = AppResources.Done, CommandParameter = "Done" };
            saveButton.SetBinding(Button.CommandProperty, "SaveCmd");
            var saveFrame = new Frame { Padding = 0, HasShadow = false, Content = saveButton };
            var saveTap = new TapGestureRecognizer { CommandParameter = "Done" };
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, "SaveCmd");
            saveFrame.GestureRecognizers.Add(saveTap);
            buttonGrid.Children.Add(saveFrame, 2, 0);

            mainGrid.Children.Add(buttonGrid, 0, 1);
            root.Children.Add(mainGrid);

            var uomDropDown = new Grid { BackgroundColor = Color.FromRgba(0, 0, 0, 0.4) };
            uomDropDown.SetBinding(IsVisibleProperty, "UOMDDVisible");
            var uomCloseTap = new TapGestureRecognizer();
            uomCloseTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseListCmd");
            uomDropDown.GestureRecognizers.Add(uomCloseTap);
            var uomListView = new ListView
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(30, 80),
                VerticalOptions = LayoutOptions.Center
            };
            var uomTemplate = new UomTemplate { root = this };
            uomListView.ItemTemplate = new DataTemplate(() => new ViewCell { View = (View)uomTemplate.LoadDataTemplate() });
            uomListView.SetBinding(ListView.ItemsSourceProperty, "UOMList");
            uomListView.SetBinding(ListView.SelectedItemProperty, "SelectedUOMItem", BindingMode.TwoWay);
            uomDropDown.Children.Add(uomListView);
            root.Children.Add(uomDropDown);

            var uomInfoPopup = new Grid { BackgroundColor = Color.FromRgba(0, 0, 0, 0.4) };
            uomInfoPopup.SetBinding(IsVisibleProperty, "UOMInfoTextVisible");
            var infoCloseTap = new TapGestureRecognizer();
            infoCloseTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseListCmd");
            uomInfoPopup.GestureRecognizers.Add(infoCloseTap);
            var warningLabel = new Label();
            warningLabel.SetBinding(Label.TextProperty, "UOMWarningText");
            uomInfoPopup.Children.Add(new Frame
            {
                Margin = new Thickness(30),
                VerticalOptions = LayoutOptions.Center,
                Content = warningLabel
            });
            root.Children.Add(uomInfoPopup);

            Content = root;
        }

        /// <summary>
        /// Turns a frame's border red while the named view-model flag is true; the setter is undone
        /// once the flag is no longer true.
        /// </summary>
        private static DataTrigger CreateErrorTrigger(string errorPath)
        {
            var trigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding(errorPath),
                Value = true
            };
            trigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.Red });
            return trigger;
        }
    }
}
