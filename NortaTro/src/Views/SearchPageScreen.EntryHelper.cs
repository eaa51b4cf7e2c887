/*
 * Nests a private helper in the search page whose one method pairs a string with a true flag.
 */
using Acr.UserDialogs;
using System;
using System.Timers;
using NortaTro.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Models;
using NortaTro.State;
using GalrovikApi;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPageScreen : ContentPage
    {
        private sealed class SearchEntryHelper
        {
            private static ValueTuple<string, bool> CreateEntry(string value)
            {
                // The string passes through as given, so null yields (null, true).
                return new ValueTuple<string, bool>(value, true);
            }
        }
    }
}
