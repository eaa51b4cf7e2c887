/*
 * Builds a page showing one order-status item's details. The constructor loads the XAML, sets the
 * title and calls ShowBOpage, which makes an OrderStatItemDetViewModel the binding context. It
 * then wraps the XAML content and a column of labels bound to ItemDetails properties in a
 * ScrollView. The PO_ID and CancelledPO labels also respond to taps through the view model's
 * PODetailsCmd.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrdStatItemDetailsScreen : ContentPage
    {
        public OrdStatItemDetailsScreen(string sScreenName)
        {
            // Must run before ShowBOpage, which reads the Content that the XAML creates.
            InitializeComponent();

            Title = sScreenName;
            ShowBOpage(sScreenName);
        }

        #region Display BO and bind item detail fields

        void ShowBOpage(string sScreenName)
        {
            OrderStatItemDetViewModel objPORecForm = new OrderStatItemDetViewModel(Navigation, sScreenName);

            if (objPORecForm != null)
            {
                this.BindingContext = objPORecForm;

                // Content is cleared before the XAML view is moved, so the view leaves the page
                // before it becomes a child of the new layout.
                View xamlContent = Content;
                Content = null;

                StackLayout detailsLayout = CreateItemDetailsLayout();
                if (xamlContent != null)
                {
                    // Index 0 keeps the XAML content above the generated labels.
                    detailsLayout.Children.Insert(0, xamlContent);
                }

                // The ScrollView lets the long column of labels scroll on small screens.
                Content = new ScrollView { Content = detailsLayout };
            }
        }

        StackLayout CreateItemDetailsLayout()
        {
            StackLayout layout = new StackLayout();

            layout.Children.Add(CreateBoundLabel("ItemDetails.OrderNo"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.OrderNo"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.MFGPartNo"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.Manufacturer"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.ItemId"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.Supplier"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.Status"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.Line"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.Quantity"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.WorkOrderNo"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.Priority"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.OrderEnteredBy"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.OrderFor"));

            // These two labels run a command when tapped and otherwise display like the others.
            layout.Children.Add(CreatePODetailsLabel("ItemDetails.PO_ID"));
            layout.Children.Add(CreatePODetailsLabel("ItemDetails.CancelledPO"));

            layout.Children.Add(CreateBoundLabel("ItemDetails.OrderDate"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.NeedByDate"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.MachNum"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.ApprovedBy"));
            layout.Children.Add(CreateBoundLabel("ItemDetails.Description"));

            return layout;
        }

        Label CreateBoundLabel(string sPath)
        {
            Label label = new Label();
            // The path resolves against the page's BindingContext, which the label inherits, so
            // ItemDetails is read from the view model.
            label.SetBinding(Label.TextProperty, sPath);
            return label;
        }

        Label CreatePODetailsLabel(string sPath)
        {
            TapGestureRecognizer tapPODetails = new TapGestureRecognizer();
            tapPODetails.SetBinding(TapGestureRecognizer.CommandProperty, "PODetailsCmd");
            // The parameter binds to the label's own path, so the command receives the value
            // shown, such as the PO_ID.
            tapPODetails.SetBinding(TapGestureRecognizer.CommandParameterProperty, sPath);

            Label label = CreateBoundLabel(sPath);
            label.GestureRecognizers.Add(tapPODetails);
            return label;
        }

        #endregion
    }
}
