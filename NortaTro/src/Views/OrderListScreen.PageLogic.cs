using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderListScreen : ContentPage
    {
        private CollectionView OrderListview;
        private BorderlessEntry Searchbar;
        private Label tip2;
        private readonly OrderListViewModel orderListViewModel;

        /// <summary>
        /// screenName is "OrderApproval" or "RequestorApproval".
        /// </summary>
        public OrderListScreen(string screenName)
        {
            InitializeComponent();
            BindingContext = orderListViewModel = new OrderListViewModel(screenName, this);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await orderListViewModel.PageLoad();
        }

        private void Searchbar_TextChanged(object sender, TextChangedEventArgs e)
        {
            orderListViewModel.SearchOrder();
        }

        public async System.Threading.Tasks.Task<bool> ShowDeclineReasonPopup(OrderListViewModel viewModel)
        {
            object result = await Navigation.ShowPopupAsync(new PopupScreens.ReqAprDeclineReasonPopup(viewModel));
            return result is bool declined && declined;
        }

        /// <summary>
        /// The card of one order in OrderListview: tick box, order number (opens its lines),
        /// work order, requester, date, approver and total.
        /// </summary>
        private sealed class OrderItemTemplate
        {
            internal object[] parentValues;
            internal OrderListScreen root;

            internal object LoadDataTemplate()
            {
                var selection = new CheckBox { VerticalOptions = LayoutOptions.Start };
                selection.SetBinding(CheckBox.IsCheckedProperty, "OrderSelected", BindingMode.TwoWay);
                selection.CheckedChanged += (s, e) => root.orderListViewModel.OnCheckedChanged();

                var orderNo = new Label { FontAttributes = FontAttributes.Bold };
                orderNo.SetBinding(Label.TextProperty, "OrderNo");
                var details = new StackLayout { Spacing = 2, HorizontalOptions = LayoutOptions.FillAndExpand };
                details.Children.Add(orderNo);
                foreach (string path in new[] { "WorkOrder", "EmployeeName", "OrderDate", "PendingApprover", "OrderTotal" })
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, path);
                    details.Children.Add(label);
                }
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OrderTapCmd", source: root));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                details.GestureRecognizers.Add(tap);

                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                row.Children.Add(selection);
                row.Children.Add(details);
                return new Frame { Padding = 8, Margin = new Thickness(8, 4), HasShadow = false, BorderColor = Color.LightGray, Content = row };
            }
        }
    }
}
