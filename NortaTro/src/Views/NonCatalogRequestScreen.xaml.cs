/*
 * Code-behind for a Xamarin.Forms page that hands most of its work to a NonCatReqViewModel built
 * with a reference to the page itself. The constructor makes that view model the binding context
 * and then exposes named XAML controls through public fields. Each time the page appears, it
 * resets the view model's display state and refreshes the favourite icon. It then either checks
 * the stored work order or asks for one. The back button, focus and scroll handlers pass user
 * actions on to the view model or to the two entry controls.
 */
using System;
using NortaTro.Common;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Tables;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NonCatalogRequestScreen : ContentPage
    {
        /// <summary>
        /// Public copies of named XAML elements; they stay null until the constructor assigns them
        /// after InitializeComponent.
        /// </summary>
        public ScrollView scrollView;
        public Frame _MfgNoFrame, _MfgNameFrame, _QtyFrame, _DescFrame;
        NonCatReqViewModel obj;

        public NonCatalogRequestScreen(bool Tabbarvisible)
        {
            try
            {
                // The binding context is set before InitializeComponent, so the XAML bindings
                // resolve against this view model.
                obj = new NonCatReqViewModel(this);
                obj.Tabbarvisible = Tabbarvisible;
                BindingContext = obj;

                InitializeComponent();

                // Named elements exist only after InitializeComponent; copying them any earlier
                // would store null.
                scrollView = scroll;
                _MfgNoFrame = MFGNO_Frame;
                _MfgNameFrame = MFG_Name_Frame;
                _QtyFrame = Qty_Frame;
                _DescFrame = Desc_Frame;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the page may be left only partly built.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                App.IsPushNotificationAndroid = true;
                base.OnAppearing();
                // Hides the main grid and shows the skeleton on every appearance.
                obj.MaingridVisible = false;
                obj.SkeletonVisibility = true;
                obj.IsSourcedNoncatalog = false;
                obj.IsFavPage = App.Database.IsFavPage("NonCatalogRequestScreen");
                obj.HeartIcon = obj.IsFavPage ? "filled_heart" : "empty_heart";
                MessagingCenter.Send("TitleView", "UpdateCartCount");
                MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");

                OrderDetailsTable Header = App.Database.GetOrderHeader();
                // When a stored header has a non-blank work order, it is checked with a
                // single-space argument; otherwise the user is asked for one.
                if (Header != null && !string.IsNullOrWhiteSpace(Header.WorkOrder))
                {
                    obj.CheckWorkOrderNumber(" ");
                }
                else { await obj.AskForWorkOrder(); }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                if (!obj.IsUOMOrDDClosed())
                {
                    // Returning true consumes the back press, keeping the page open while
                    // IsUOMOrDDClosed reports false.
                    return true;
                }
                return base.OnBackButtonPressed();
            }
            catch (Exception) { return false; }
        }

        //Focus out Event

        public void MFG_Entry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Only acts when focus is lost.
                if (!e.IsFocused)
                {
                    obj.MFGUnfocused();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void scroll_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Scrolling unfocuses whichever entry has focus, but only when both entries hold
                // non-blank text.
                if (MFG_Entry.IsFocused && !string.IsNullOrWhiteSpace(MFG_Entry.Text) && !string.IsNullOrWhiteSpace(MFG_Name_Entry.Text))
                {
                    MFG_Entry.Unfocus();
                }
                else if (MFG_Name_Entry.IsFocused && !string.IsNullOrWhiteSpace(MFG_Entry.Text) && !string.IsNullOrWhiteSpace(MFG_Name_Entry.Text))
                {
                    MFG_Name_Entry.Unfocus();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
