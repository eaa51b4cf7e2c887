/*
 * Shows a page bound to a filter view model built from the given table, and forwards each table
 * the view model passes on as this page's PassDataset1 event.
 */
using System;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterList : ContentPage
    {
        SRFilterViewModel sRFilterViewModel;
        public FilterList(DataTable FilterTable)
        {
            InitializeComponent();
            sRFilterViewModel = new SRFilterViewModel(FilterTable);
            // Re-raises with this page as sender; if nothing subscribes to PassDataset1, the table
            // is dropped.
            sRFilterViewModel.PassDs += (s, dt) => { PassDataset1?.Invoke(this, dt); };
            BindingContext = sRFilterViewModel;
        }
        public event EventHandler<DataTable> PassDataset1;
    }
}
