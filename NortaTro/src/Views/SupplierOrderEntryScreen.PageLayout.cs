/*
 * Builds the order form in code, binding each control by name to the binding context, with a
 * dimmed pick-list overlay on top.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.Resources;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SupplierOrderEntryScreen : ContentPage
    {
        private ListView shiptoListView, addressListView;
        private StackLayout addresstext;
        private Label PhoneNumberText;

        private void InitializeComponent()
        {
            var heartIcon = new Image();
            heartIcon.SetBinding(Image.SourceProperty, "HeartIcon");
            var heartTap = new TapGestureRecognizer();
            heartTap.Tapped += Favpage_Tapped;
            heartIcon.GestureRecognizers.Add(heartTap);

            var storeLabel = new Label();
            storeLabel.SetBinding(Label.TextProperty, "WOStore");

            var workOrderEntry = new Entry { Placeholder = AppResources.WorkOrder };
            workOrderEntry.SetBinding(Entry.TextProperty, "WORKORDER");

            var clearWorkOrderButton = new Button { Text = "Clear" };
            clearWorkOrderButton.SetBinding(Button.CommandProperty, "ClearWOCmd");

            var historyButton = new Button { Text = "History" };
            historyButton.SetBinding(VisualElement.IsVisibleProperty, "ShowHistoryBTnVisible");
            historyButton.SetBinding(Button.CommandProperty, "HistoryBtnCmd");

            var userEntry = new Entry { Placeholder = AppResources.EmployeeID };
            userEntry.SetBinding(Entry.TextProperty, "userID");

            var assetEntry = new Entry { Placeholder = AppResources.AssetID };
            assetEntry.SetBinding(Entry.TextProperty, "ASSETID");

            var makeEntry = new Entry { Placeholder = AppResources.Make };
            makeEntry.SetBinding(Entry.TextProperty, "Make");

            var modelEntry = new Entry { Placeholder = AppResources.Model };
            modelEntry.SetBinding(Entry.TextProperty, "MODEL");

            var serialEntry = new Entry { Placeholder = AppResources.SerialNo };
            serialEntry.SetBinding(Entry.TextProperty, "SERIALNO");

            var shipToLabel = new Label();
            shipToLabel.SetBinding(Label.TextProperty, "SHIPTO");
            // The ship-to, vendor and vendor address labels share DropDownCmd; the parameter names
            // the list to open.
            var shipToTap = new TapGestureRecognizer { CommandParameter = "ShipToList" };
            shipToTap.SetBinding(TapGestureRecognizer.CommandProperty, "DropDownCmd");
            shipToLabel.GestureRecognizers.Add(shipToTap);

            shiptoListView = new ListView();
            shiptoListView.SetBinding(VisualElement.IsVisibleProperty, "ShipToListVisible");
            shiptoListView.SetBinding(VisualElement.HeightRequestProperty, "ShipToListHeight");

            var vendorLabel = new Label();
            vendorLabel.SetBinding(Label.TextProperty, "VENDORID");
            var vendorTap = new TapGestureRecognizer { CommandParameter = "SiteBU" };
            vendorTap.SetBinding(TapGestureRecognizer.CommandProperty, "DropDownCmd");
            vendorLabel.GestureRecognizers.Add(vendorTap);

            var vendorAddressLabel = new Label();
            vendorAddressLabel.SetBinding(Label.TextProperty, "VendorAddr");
            var vendorAddressTap = new TapGestureRecognizer { CommandParameter = "VendorAddress" };
            vendorAddressTap.SetBinding(TapGestureRecognizer.CommandProperty, "DropDownCmd");
            vendorAddressLabel.GestureRecognizers.Add(vendorAddressTap);

            addresstext = new StackLayout { Children = { vendorAddressLabel } };

            addressListView = new ListView();
            addressListView.SetBinding(VisualElement.IsVisibleProperty, "AddressListVisible");
            addressListView.SetBinding(VisualElement.HeightRequestProperty, "AddressListHeight");
            addressListView.ItemTemplate = CreateDropDownItemTemplate();

            // The vendor's addresses (AddrListBO), opened by the vendor address label.
            var vendorAddressListView = new CollectionView { ItemTemplate = CreateAddressItemTemplate() };
            vendorAddressListView.SetBinding(ItemsView.ItemsSourceProperty, "AddrList");
            vendorAddressListView.SetBinding(VisualElement.IsVisibleProperty, "AddrDDVisibility");

            PhoneNumberText = new Label();
            PhoneNumberText.SetBinding(Label.TextProperty, "VendorPhone");
            var phoneTap = new TapGestureRecognizer();
            phoneTap.SetBinding(TapGestureRecognizer.CommandProperty, "PhoneNumberTapped");
            PhoneNumberText.GestureRecognizers.Add(phoneTap);

            var copyIcon = new Label { Text = "Copy" };
            var copyTap = new TapGestureRecognizer();
            copyTap.SetBinding(TapGestureRecognizer.CommandProperty, "CopyToClipboardTapped");
            copyIcon.GestureRecognizers.Add(copyTap);

            var phoneStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { PhoneNumberText, copyIcon }
            };
            phoneStack.SetBinding(VisualElement.IsVisibleProperty, "PhoneNumberStack");

            var uriLink = new Label();
            uriLink.SetBinding(VisualElement.IsVisibleProperty, "URIFLAG");

            var pickupCheckBox = new CheckBox();
            pickupCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsPickupChecked");

            var commentsEditor = new Editor { Placeholder = AppResources.Comments };
            commentsEditor.SetBinding(Editor.TextProperty, "USERCOMMENTS");

            var fileList = new CollectionView { ItemTemplate = FileNameItemTemplate };
            fileList.SetBinding(ItemsView.ItemsSourceProperty, "FileNameList");

            var attachButton = new Button { Text = "Attach" };
            attachButton.SetBinding(Button.CommandProperty, "AttachFileCmd");

            var submitButton = new Button { Text = "Submit" };
            submitButton.SetBinding(Button.CommandProperty, "SubmitCmd");

            var scrollView = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        heartIcon,
                        storeLabel,
                        workOrderEntry,
                        clearWorkOrderButton,
                        historyButton,
                        userEntry,
                        assetEntry,
                        makeEntry,
                        modelEntry,
                        serialEntry,
                        shipToLabel,
                        shiptoListView,
                        vendorLabel,
                        addresstext,
                        addressListView,
                        vendorAddressListView,
                        phoneStack,
                        uriLink,
                        pickupCheckBox,
                        commentsEditor,
                        fileList,
                        attachButton,
                        submitButton
                    }
                }
            };

            // The shared pick list of vendors and ship-tos (DropDownCmd "SiteBU" / "ShipToList").
            var dropDownListView = new ListView { BackgroundColor = Color.White, Margin = new Thickness(30, 80), VerticalOptions = LayoutOptions.Center, ItemTemplate = CreateDropDownItemTemplate() };
            dropDownListView.SetBinding(ListView.ItemsSourceProperty, "DDList");
            dropDownListView.SetBinding(ListView.SelectedItemProperty, "SelectedDDItem", BindingMode.TwoWay);
            var dropDown = new Grid { BackgroundColor = Color.FromRgba(0, 0, 0, 0.4), Children = { dropDownListView } };
            dropDown.SetBinding(VisualElement.IsVisibleProperty, "DDownVisible");
            var closeDropDownTap = new TapGestureRecognizer();
            closeDropDownTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseDropDownCmd");
            dropDown.GestureRecognizers.Add(closeDropDownTap);
            Content = new Grid { Children = { scrollView, dropDown } };
        }
    }
}
