/*
 * Builds the home page's controls in code and binds each one, by property path, to the view model
 * set as BindingContext. It then fills that view model from database lookups. The constructor only
 * creates the layout. getHomePageList must run after BindingContext holds a HomePageViewModel;
 * otherwise every cast yields null and the first property access throws. UserName and Invitetxt
 * are assigned here and shared with the loading code, which writes their text later. The clear
 * command, once confirmed, reloads tiles, flags, address and tracking number the same way the
 * first load does.
 */
using System;
using NortaTro.Helper;
using NortaTro.ViewModels;
using NortaTro.Views.OrderTracking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Views.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using NortaTro.DAL;
using System.Net.Http;
using Newtonsoft.Json;
using System.IO.IsolatedStorage;
using NortaTro.BOs;
using NortaTro.Template;
using System.Collections.ObjectModel;
using NortaTro.Queues;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageScreen : ContentPage
    {
        public HomePageScreen()
        {
            InitializeComponent();
            // InitializeLayout runs after InitializeComponent, so the Content it assigns replaces
            // whatever content the page had before.
            InitializeLayout();
        }

        private void InitializeLayout()
        {
            // These spans are kept as members so getHomePageList can change their text later
            // without rebuilding the labels.
            UserName = new Span();
            Invitetxt = new Span();

            var userNameLabel = new Label { FormattedText = new FormattedString() };
            userNameLabel.FormattedText.Spans.Add(UserName);

            var tileList = new CollectionView();
            // String paths resolve against the BindingContext inherited from the page, so these
            // bindings show nothing until a view model is assigned.
            tileList.SetBinding(ItemsView.ItemsSourceProperty, "TileList");
            // The tile list is shown while IsListEmpty is true, and getHomePageList sets it true
            // only when at least one tile was loaded.
            tileList.SetBinding(VisualElement.IsVisibleProperty, "IsListEmpty");

            var workOrderLayout = new StackLayout();
            workOrderLayout.SetBinding(VisualElement.IsVisibleProperty, "WOVisibility");

            var workOrderDetailsLayout = new StackLayout();
            workOrderDetailsLayout.SetBinding(VisualElement.IsVisibleProperty, "WOVisibility");

            var shipToAddressLabel = new Label();
            shipToAddressLabel.SetBinding(Label.TextProperty, "WorkOrderDetails.ShipToAddress");

            var trackingNumLabel = new Label();
            trackingNumLabel.SetBinding(Label.TextProperty, "TrackingNum");

            var copyButton = new Button();
            copyButton.SetBinding(Button.CommandProperty, "CopyTextCommand");
            // The button passes TrackingNum as a parameter, but the command set in getHomePageList
            // ignores it and reads the view model itself.
            copyButton.SetBinding(Button.CommandParameterProperty, "TrackingNum");

            var historyButton = new Button();
            historyButton.SetBinding(VisualElement.IsVisibleProperty, "ShowHistoryBTnVisible");
            historyButton.SetBinding(Button.CommandProperty, "HistoryBtnCmd");

            var clearButton = new Button();
            // The clear button uses the same WOVisibility flag as the order details, so it appears
            // only when there is tracking data to clear.
            clearButton.SetBinding(VisualElement.IsVisibleProperty, "WOVisibility");
            clearButton.SetBinding(Button.CommandProperty, "ClearWOCmd");

            workOrderDetailsLayout.Children.Add(shipToAddressLabel);
            workOrderDetailsLayout.Children.Add(trackingNumLabel);
            workOrderDetailsLayout.Children.Add(copyButton);
            workOrderLayout.Children.Add(workOrderDetailsLayout);
            workOrderLayout.Children.Add(historyButton);
            workOrderLayout.Children.Add(clearButton);

            var inviteLabel = new Label { FormattedText = new FormattedString() };
            inviteLabel.FormattedText.Spans.Add(Invitetxt);

            var inviteLayout = new StackLayout();
            // The invite section shares IsListEmpty with the tile list, so the two always show or
            // hide together.
            inviteLayout.SetBinding(VisualElement.IsVisibleProperty, "IsListEmpty");
            inviteLayout.Children.Add(inviteLabel);

            var pageLayout = new StackLayout();
            pageLayout.Children.Add(userNameLabel);
            pageLayout.Children.Add(tileList);
            pageLayout.Children.Add(workOrderLayout);
            pageLayout.Children.Add(inviteLayout);

            // Wrapping the stacked sections in a ScrollView lets them scroll when they are taller
            // than the screen.
            Content = new ScrollView { Content = pageLayout };
        }

        public void getHomePageList()
        {
            // Clearing the old collection before replacing it empties it for anything still bound
            // to it.
            if ((this.BindingContext as HomePageViewModel).TileList != null)
            {
                (this.BindingContext as HomePageViewModel).TileList.Clear();
            }

            (this.BindingContext as HomePageViewModel).TileList = new ObservableCollection<BOs.HomePageTile>(DBOperations.GetHomePageOptionsFromDb());
            // With 3 tiles, Count is 3 and IsListEmpty becomes true, showing the tiles and the
            // invite section. With 0 tiles it becomes false and both are hidden.
            if ((this.BindingContext as HomePageViewModel).TileList.Count <= 0)
                (this.BindingContext as HomePageViewModel).IsListEmpty = false;
            else
                (this.BindingContext as HomePageViewModel).IsListEmpty = true;
            // The database returns the flag as a string, and only the exact text "True" turns the
            // section on; "true", "False" or null all give false.
            if (DBOperations.GetWOTrackingVisiblity() == "True")
                (this.BindingContext as HomePageViewModel).WOVisibility = true;
            else
                (this.BindingContext as HomePageViewModel).WOVisibility = false;
            if (DBOperations.GetWOTrackingVisiblity() == "True")
                (this.BindingContext as HomePageViewModel).WOVisibility = true;
            else
                (this.BindingContext as HomePageViewModel).WOVisibility = false;
            (this.BindingContext as HomePageViewModel).WorkOrderDetails.ShipToAddress = DBOperations.GetShipToAddress();
            // A null address is replaced with an empty string so the bound label shows blank text.
            if ((this.BindingContext as HomePageViewModel).WorkOrderDetails.ShipToAddress == null)
                (this.BindingContext as HomePageViewModel).WorkOrderDetails.ShipToAddress = "";
            (this.BindingContext as HomePageViewModel).TrackingNum = DBOperations.GetWOTrackingNumber();
            if ((this.BindingContext as HomePageViewModel).TrackingNum == string.Empty)
                (this.BindingContext as HomePageViewModel).TrackingNum = "";
            Invitetxt.Text = "Invite Friends";
            // A stored name N is shown as "N!"; with no stored name the label shows just "!".
            UserName.Text = Preferences.Get(Constants.UserName, string.Empty) + "!";
            (this.BindingContext as HomePageViewModel).CopyTextCommand = new Command((obj) =>
            {
                // TrackingNum is read when the button is tapped, not when the command is built, so
                // a later reload copies the new number.
                Helper.Clipboard.CopytoClipboard((this.BindingContext as HomePageViewModel).TrackingNum);
            });
            // History button visibility comes from its own database flag, with the same exact
            // "True" rule.
            if (DBOperations.GetHistoryOrderVisibility() == "True")
                (this.BindingContext as HomePageViewModel).ShowHistoryBTnVisible = true;
            else
                (this.BindingContext as HomePageViewModel).ShowHistoryBTnVisible = false;

            (this.BindingContext as HomePageViewModel).HistoryBtnCmd = new Command((obj) =>
            {
                // Each tap pushes a new RequisitionHistoryList page onto the navigation stack.
                this.Navigation.PushAsync(new RequisitionHistoryList());
            });

            (this.BindingContext as HomePageViewModel).WOVisibility = DBOperations.GetWOTrackingVisiblity() == "True";
            (this.BindingContext as HomePageViewModel).ClearWOCmd = new Command(async (obj) =>
            {
                // DisplayAlert returns true only when "Yes" is chosen; "No" leaves every value
                // unchanged.
                bool answer = await DisplayAlert("Alert", "Are you sure you want to delete your last ordered details?", "Yes", "No");
                if (answer)
                {
                    this.BindingContext = (this.BindingContext as HomePageViewModel);
                    this.UserName.Text = Preferences.Get(Constants.UserName, String.Empty) + "!";
                    this.Invitetxt.Text = "Invite Friends";


                    (this.BindingContext as HomePageViewModel).TileList = new ObservableCollection<BOs.HomePageTile>(DBOperations.GetHomePageOptionsFromDb());
                    // This uses the same count rule as the first load, so after a reload the tiles
                    // and invite section again show only if at least one tile exists.
                    if ((this.BindingContext as HomePageViewModel).TileList.Count <= 0)
                        (this.BindingContext as HomePageViewModel).IsListEmpty = false;
                    else
                        (this.BindingContext as HomePageViewModel).IsListEmpty = true;

                    if (DBOperations.GetWOTrackingVisiblity() == "True")
                        (this.BindingContext as HomePageViewModel).WOVisibility = true;
                    else
                        (this.BindingContext as HomePageViewModel).WOVisibility = false;

                    if (DBOperations.GetWOTrackingVisiblity() == "True")
                        (this.BindingContext as HomePageViewModel).WOVisibility = true;
                    else
                        (this.BindingContext as HomePageViewModel).WOVisibility = false;
                    (this.BindingContext as HomePageViewModel).WorkOrderDetails.ShipToAddress = DBOperations.GetShipToAddress();
                    // Null is again turned into an empty string so the address label never binds
                    // to null.
                    if ((this.BindingContext as HomePageViewModel).WorkOrderDetails.ShipToAddress == null)
                        (this.BindingContext as HomePageViewModel).WorkOrderDetails.ShipToAddress = "";
                    (this.BindingContext as HomePageViewModel).TrackingNum = DBOperations.GetWOTrackingNumber();
                    if ((this.BindingContext as HomePageViewModel).TrackingNum == string.Empty)
                        (this.BindingContext as HomePageViewModel).TrackingNum = "";
                }
            });
        }
    }
}
