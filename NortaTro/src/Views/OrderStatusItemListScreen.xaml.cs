/*
 * Shows one order's item list: the constructor builds a new view model from the passed order and
 * parent view model, binds the page to it and sets the order number as the title. When the page
 * disappears or hardware back is pressed, each listed item is unselected and selection mode is
 * switched off. Exceptions in setup and cleanup are logged through ExceptionHandling instead of
 * propagating.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;
namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderStatusItemListScreen : ContentPage
    {
        OrderStatusViewModel OsVmObj;
        public OrderStatusItemListScreen(NewOrderStatusBO obj,OrderStatusViewModel orderStatusViewModel)
        {
            try
            {
                InitializeComponent();
                OsVmObj = new OrderStatusViewModel(obj, orderStatusViewModel);
                BindingContext = OsVmObj;
                Title = obj.OrderNo;
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // If the view model or its list is null, the foreach throws; the catch logs it and
                // SelectionMode is left unchanged.
                foreach (var item in OsVmObj?.OrderStatusObj?.OdrList)
                {
                    item.IsSelected = false;
                }
                OsVmObj.SelectionMode = false;
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        void CheckBox_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            // Every checkbox change goes to the view model; no exception handling here.
            OsVmObj.SelectItemTapped();
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                foreach (var item in OsVmObj.OrderStatusObj?.OdrList)
                {
                    item.IsSelected =false;
                }
                OsVmObj.SelectionMode = false;
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
            return base.OnBackButtonPressed();
        }
    }
}
