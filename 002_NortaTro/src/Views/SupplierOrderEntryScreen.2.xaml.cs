using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.Helpers;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SupplierOrderEntryScreen : ContentPage
    {
        /// <summary>
        /// Builds the whole entry form in code; every control binds by property name to the page's
        /// BindingContext, so a renamed view-model property silently leaves its control empty or
        /// inert rather than failing to compile.
        /// </summary>
        private void BuildOrderEntryLayout()
        {
            var heartIcon = new Image();
            heartIcon.SetBinding(Image.SourceProperty, "HeartIcon");

            var storeLabel = new Label();
            storeLabel.SetBinding(Label.TextProperty, "WOStore");

            var workOrderEntry = new Entry();
            workOrderEntry.SetBinding(Entry.TextProperty, "WORKORDER");

            var clearWorkOrderButton = new Button { Text = "Clear" };
            clearWorkOrderButton.SetBinding(Button.CommandProperty, "ClearWOCmd");

            var historyButton = new Button { Text = "History" };
            historyButton.SetBinding(VisualElement.IsVisibleProperty, "ShowHistoryBTnVisible");
            historyButton.SetBinding(Button.CommandProperty, "HistoryBtnCmd");

            var userEntry = new Entry();
            userEntry.SetBinding(Entry.TextProperty, "userID");

            var assetEntry = new Entry();
            assetEntry.SetBinding(Entry.TextProperty, "ASSETID");

            var makeEntry = new Entry();
            makeEntry.SetBinding(Entry.TextProperty, "Make");

            var modelEntry = new Entry();
            modelEntry.SetBinding(Entry.TextProperty, "MODEL");

            var serialEntry = new Entry();
            serialEntry.SetBinding(Entry.TextProperty, "SERIALNO");

            var shipToLabel = new Label();
            shipToLabel.SetBinding(Label.TextProperty, "SHIPTO");
            var shipToTap = new TapGestureRecognizer();
            // The ship-to, vendor and vendor address labels all bind the same DropDownCmd with no
            // CommandParameter, so the command cannot tell from its argument which label was
            // tapped.
            shipToTap.SetBinding(TapGestureRecognizer.CommandProperty, "DropDownCmd");
            shipToLabel.GestureRecognizers.Add(shipToTap);

            // Assigned to a field rather than a local so members outside this method can reach the
            // list; visibility and height both come from the view model, so the list takes space
            // only while ShipToListVisible is true.
            shiptoListView = new ListView();
            shiptoListView.SetBinding(VisualElement.IsVisibleProperty, "ShipToListVisible");
            shiptoListView.SetBinding(VisualElement.HeightRequestProperty, "ShipToListHeight");

            var vendorLabel = new Label();
            vendorLabel.SetBinding(Label.TextProperty, "VENDORID");
            var vendorTap = new TapGestureRecognizer();
            vendorTap.SetBinding(TapGestureRecognizer.CommandProperty, "DropDownCmd");
            vendorLabel.GestureRecognizers.Add(vendorTap);

            var vendorAddressLabel = new Label();
            vendorAddressLabel.SetBinding(Label.TextProperty, "VendorAddr");
            var vendorAddressTap = new TapGestureRecognizer();
            vendorAddressTap.SetBinding(TapGestureRecognizer.CommandProperty, "DropDownCmd");
            vendorAddressLabel.GestureRecognizers.Add(vendorAddressTap);

            // The address label sits inside its own StackLayout held in a field, so that container
            // can be reached separately from the label.
            addresstext = new StackLayout { Children = { vendorAddressLabel } };

            addressListView = new ListView();
            addressListView.SetBinding(VisualElement.IsVisibleProperty, "AddressListVisible");
            addressListView.SetBinding(VisualElement.HeightRequestProperty, "AddressListHeight");

            // Kept in a field so other members of the page can reach the phone label; tapping it
            // runs PhoneNumberTapped, while the adjacent Copy label runs CopyToClipboardTapped.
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
            // Visibility is bound on the surrounding stack, so the number and its Copy action show
            // or hide together.
            phoneStack.SetBinding(VisualElement.IsVisibleProperty, "PhoneNumberStack");

            var uriLink = new Label();
            uriLink.SetBinding(VisualElement.IsVisibleProperty, "URIFLAG");

            var pickupCheckBox = new CheckBox();
            pickupCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsPickupChecked");

            var commentsEditor = new Editor();
            commentsEditor.SetBinding(Editor.TextProperty, "USERCOMMENTS");

            var fileList = new CollectionView();
            fileList.SetBinding(ItemsView.ItemsSourceProperty, "FileNameList");

            var attachButton = new Button { Text = "Attach" };
            attachButton.SetBinding(Button.CommandProperty, "AttachFileCmd");

            var submitButton = new Button { Text = "Submit" };
            submitButton.SetBinding(Button.CommandProperty, "SubmitCmd");

            // Children stack top to bottom in this order; each dropdown list follows the label
            // that opens it, and the ScrollView keeps lower controls such as Submit reachable when
            // the lists expand.
            Content = new ScrollView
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
        }
    }
}
