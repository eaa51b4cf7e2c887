/*
 * Lets the user pick a reorder reason from a supplied list, add notes, and closes the popup
 * returning a (reason, notes) tuple. The picker handler stores the chosen text in ReasonType,
 * which submit checks before dismissing; cancel returns a fixed "Cancel" marker instead.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using Xamarin.CommunityToolkit.UI.Views;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReorderReasonsPopup : Popup
    {
        /// <summary>
        /// Null until a selection is made; a later index of -1 keeps the previous value.
        /// </summary>
        string ReasonType;
        public ReorderReasonsPopup(List<string> ListOfReasons)
        {
            InitializeComponent();
            ReasonsPicker.ItemsSource = ListOfReasons;
        }

        private void SubmitClicked(object sender, EventArgs e)
        {
            try
            {
                // Reasons containing "other" in any case need notes; any other reason dismisses
                // even with null notes.
                if (!string.IsNullOrEmpty(ReasonType) && !ReasonType.ToLower().Contains("other"))
                {
                    Dismiss(new Tuple<string, string>(ReasonType, ReasonsEntryBox.Text));
                }
                else if (!string.IsNullOrEmpty(ReasonType) && ReasonType.ToLower().Contains("other"))
                {
                    if (!string.IsNullOrWhiteSpace(ReasonsEntryBox.Text))
                    {
                        Dismiss(new Tuple<string, string>(ReasonType, ReasonsEntryBox.Text));
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Please enter notes");
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Please select a reason");
                }


            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void ReasonsPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int selectedIndex = ((Xamarin.Forms.Picker)sender).SelectedIndex;
                if (selectedIndex != -1)
                {
                    // The value comes from ItemsSource, so the constructor's list sets what is
                    // returned.
                    ReasonType = ReasonsPicker.ItemsSource[selectedIndex].ToString();
                }
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Callers can recognise a cancel by the reason string "Cancel" with empty notes.
            Dismiss(new Tuple<string, string>("Cancel",string.Empty));
        }
    }
}
