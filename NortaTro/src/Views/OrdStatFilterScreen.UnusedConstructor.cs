/*
 * Sets up the order status filter page by creating its view model with the page's Navigation and
 * wiring control events so user choices flow into that view model. Selecting an employee copies
 * the name, a checkbox shows or hides the custom date grid and sets the matching view model flag,
 * and each date picker writes a formatted date to the view model and to its label.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Views;
using Xamarin.Essentials;
using NortaTro.ViewModels;
using NortaTro.Service;
using NortaTro.Database;
using NortaTro.Models.GData;
using NortaTro.Models.EODData;
using NortaTro.Models.EODData.Dto;
using NortaTro.Models;
using Newtonsoft.Json;
using NortaTro.Models.EmployeeData;
using NortaTro.Models.EmployeeData.Dto;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrdStatFilterScreen : ContentPage
    {
        private OrdStatFilterViewModel Vm{ get { return BindingContext as OrdStatFilterViewModel; } }

        public OrdStatFilterScreen()
        {
            InitializeComponent();

            // Set before any handler can fire, since every handler dereferences Vm.
            BindingContext = new OrdStatFilterViewModel(Navigation);

            this.EmpList.SelectionChanged += (sender, e) =>
            {
                if (this.EmpList.SelectedItems.Count > 0)
                    Vm.EmployeeName = (this.EmpList.SelectedItem as Employee).EmployeeName;

                // Runs on every selection change, including when the selection becomes empty.
                Vm.ClearEmployeeCmd.Execute(this);

            };

            this.allowCustomDatePick.CheckedChanged += (sender, e) =>
            {

                if(e.Value)
                {
                    this.customDateGrid.IsVisible = true;
                    Vm.AllowUserToPickCustomDate = true;
                }
                else
                {
                    this.customDateGrid.IsVisible = false;
                    Vm.AllowUserToPickCustomDate = false;
                }
            };

            DateTime date = DateTime.Now;
            // The labels show today, but OFromDate and OToDate are not set here; only the
            // DateSelected handlers assign them.
            this.OrderFromDate.Text = date.ToString("MM/dd/yyyy");
            this.OrderTODate.Text = date.ToString("MM/dd/yyyy");
            

            this.dtorderFromdate.DateSelected += (sender, e) =>
            {
                // In this format the "/" becomes the current culture's date separator.
                Vm.OFromDate = dtorderFromdate.Date.ToString("MM/dd/yyyy");
                this.OrderFromDate.Text = dtorderFromdate.Date.ToString("MM/dd/yyyy");
                
            };

            


            this.dtorderTodate.DateSelected += (sender, e) =>
            {
                Vm.OToDate = dtorderTodate.Date.ToString("MM/dd/yyyy");
                this.OrderTODate.Text = dtorderTodate.Date.ToString("MM/dd/yyyy");
            };
        }
    }
}
