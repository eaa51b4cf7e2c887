/*
 * Keeps the colours of chosen check boxes as comma-separated text. The constructor builds the page
 * and binds it to a new view model. Door height holds any number of colours, each toggled on every
 * change, while the monitor choice holds one colour, set by a check or a tab tap.
 */
using System;
using System.Linq;
using AWXamarinEssentials;
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Helpers;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChaseDoorForm : ContentPage
    {
        ChaseDoorViewModel viewModel = new ChaseDoorViewModel();
        public ChaseDoorForm()
        {
            InitializeComponent();
            this.BindingContext = viewModel;
        }

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // This runs on both check and uncheck, so the colour is toggled by whether it is in
            // the string, not by e.Value.
            if (sender is CheckBox chkBox)
            {
                // Entries are stored with a trailing comma, so an entry is found with its comma
                // (a colour's text holds commas of its own).
                if (DoorHeight.Contains(chkBox.Color.ToString() + ","))
                {
                    DoorHeight = DoorHeight.Replace(chkBox.Color.ToString() + ",", "");
                }
                else
                {
                    DoorHeight = DoorHeight + chkBox.Color + ",";
                }
            }
        }

        private void CheckBoxMonitor_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Unchecking is ignored; only checking a box changes the monitor choice.
            if (e.Value == true)
            {
                if (sender is CheckBox chkBox)
                {
                    var val = MonitorRequired.Split(',');
                    if (val.Contains(chkBox.Color.ToString()))
                    {
                        MonitorRequired = MonitorRequired.Replace(chkBox.Color.ToString() + ",", "").Replace(",", "");
                    }
                    else
                    {
                        // This replaces the whole string, so checking one box and then another
                        // leaves only the second colour's text and a comma.
                        MonitorRequired = chkBox.Color + ",";
                    }
                }
            }
        }

        private void Tab01_SelectedIndexChanged(object sender, TabTappedEventArgs e)
        {
            // Only the tapped tab's first child is looked at; any other child leaves the choice
            // unchanged.
            if (e.SelectedTabView.Children[0] is CheckBox chk)
            {
                MonitorRequired= MonitorRequired= chk.Color + ",";
            }
        }
    }
}
