/*
 * Gives the ItemSupplierList page a parameterless constructor that only builds its XAML-defined
 * layout.
 */
using System.Runtime.CompilerServices;
using NortaTro.BOs;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace NortaTro.Views
{
    public partial class ItemSupplierList : ContentPage
    {
        public ItemSupplierList()
        {
            // Must run before any XAML-named element on the page is used.
            InitializeComponent();
        }


    }
}
