/*
 * Checks a nine-character battery serial number as the user types and decides whether the unit is
 * young enough to order. The constructor builds the view model from the source object that matches
 * the caller's mode and makes it the binding context. The text-changed handler then writes the
 * error text, the error state and the date-limit flag into that same view model for the page
 * bindings to show. The two tap handlers only turn expander arrows.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views.FormPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnersysForm : ContentPage
    {
        EnersysFormViewModel EnerVM;
        /// <summary>
        /// Letter table for the second serial character: a letter's index is added to startYear, so
        /// 'G' at index 2 gives startYear + 2. It holds exactly the twenty letters E to Z without O
        /// and Q, which matches the check in SerialNumberChanged, so IndexOf cannot return -1 after
        /// that check passes.
        /// </summary>
        string y = "EFGHIJKLMNPRSTUVWXYZ";
        /// <summary>
        /// Twelve letters for the third character: the index plus one is the month, so 'B' gives
        /// month 2.
        /// </summary>
        string m = "ABCDEFGHIJKL";
        int startYear = 2006;
        public EnersysForm(string WhichObj, string FormAttr, CatItemDetailsBO DetailsObj = null, SearchListBO SearchrcObj = null, OrderLineItemBO ShoppingCartBO = null)
        {
            InitializeComponent();

            // Only the source object that matches the mode is passed on; the other two are sent as
            // null even if the caller supplied them.
            switch (WhichObj)
            {
                case "SearchList":
                    {
                        BindingContext = EnerVM = new EnersysFormViewModel(WhichObj, FormAttr, null, SearchrcObj, null);
                        break;
                    }

                case "ItemDetails":
                    {
                        BindingContext = EnerVM = new EnersysFormViewModel(WhichObj, FormAttr, DetailsObj, null, null);
                        break;
                    }

                case "ShoppingCart":
                    {
                        BindingContext = EnerVM = new EnersysFormViewModel(WhichObj, FormAttr, null, null, ShoppingCartBO);
                        SubmitButton.Text = "Update Cart";
                        break;
                    }
                // An unknown mode shows an alert and pops the page, and EnerVM stays null.
                default:
                    {
                        Shell.Current.DisplayAlert(NortaTro.Resources.AppResources.Alert, NortaTro.Resources.AppResources.Anunknowninternalerroroccured, NortaTro.Resources.AppResources.Ok);
                        Navigation.PopAsync();
                        break;
                    }
            }
        }

        private async void SerialNumberChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Any other length goes to the else branch, which clears all state, so partial
                // input never keeps an old error.
                if (e.NewTextValue.Length == 9)
                {
                    var SerialNumber = e.NewTextValue;
                    var ErrText = "";
                    // The four checks do not stop at the first failure, so every failing position
                    // is reported at once.
                    if (SerialNumber[0] != 'C' && SerialNumber[0] != 'R' && SerialNumber[0] != 'M')
                    {
                        ErrText += "First digit must be any of the following (C,R,M) \n";
                        EnerVM.IsError = true;

                    }
                    if ((SerialNumber[1] < 'E' || SerialNumber[1] > 'Z') || SerialNumber[1] == 'O' || SerialNumber[1] == 'Q')
                    {
                        ErrText += "Second digit is not valid. See Reference Sheet. \n";
                        EnerVM.IsError = true;
                    }
                    if (SerialNumber[2] < 'A' || SerialNumber[2] > 'L')
                    {
                        ErrText += "Third digit is not Valid. See Reference Sheet. \n";
                        EnerVM.IsError = true;
                    }

                    // The length is nine, so Substring(3, 6) takes exactly the last six
                    // characters.
                    if (!int.TryParse(SerialNumber.Substring(3, 6), out _))
                    {
                        ErrText += "Last 6 digit must be only numbers \n";
                        EnerVM.IsError = true;
                    }

                    EnerVM.ErrorLabel = ErrText;

                    // This is reached only when every character passed, so both IndexOf calls
                    // below find their letter in the tables.
                    if (string.IsNullOrWhiteSpace(ErrText))
                    {
                        EnerVM.IsError = false;
                        int Year = startYear + y.IndexOf(SerialNumber[1]);
                        int Month = m.IndexOf(SerialNumber[2]) + 1;
                        DateTime SerialNumberDate = new DateTime(Year, Month, 1);

                        // The cutoff is the first of the current month three years back. A serial
                        // date before it gives a negative difference and marks the unit as over
                        // age.
                        DateTime dateThreeYearsAgo = new DateTime(DateTime.Now.Year - 3, DateTime.Now.Month, 1);
                        TimeSpan difference = SerialNumberDate - dateThreeYearsAgo;

                        // A serial date later than now is rejected. If it is less than a year
                        // ahead and in another month, the month letter is blamed; otherwise the
                        // year letter is.
                        if ((DateTime.Now - SerialNumberDate).TotalDays < 0)
                        {

                            if ((SerialNumberDate - DateTime.Now).TotalDays < 365 && Month != DateTime.Now.Month)
                            {
                                ErrText += "Third digit is not Valid. See Reference Sheet. \n";
                                EnerVM.IsError = true;
                            }
                            else
                            {
                                ErrText += "Second digit is not valid. See Reference Sheet. \n";
                                EnerVM.IsError = true;
                            }
                            EnerVM.ErrorLabel = ErrText;
                            return;
                        }

                        // Example: a serial dated exactly on the cutoff gives zero days and counts
                        // as within the limit.
                        if (difference.TotalDays < 0)
                        {
                            EnerVM.IsWithinDateLimit = false;
                            string alert = "This battery unit is more than 3 years old and requires a complete replacement. However, replacement batteries are not currently available through zenrilin, please consult with your manager or vendor management office (vmo) or order a replacement through service channel via home office realty procurement solutions (rps) - sorry for any inconvenience this may cause.";
                            await DisplayAlert("", alert, "Ok");
                        }
                        else
                        {
                            EnerVM.IsWithinDateLimit = true;
                        }
                    }

                }
                else
                {
                    EnerVM.ErrorLabel = "";
                    EnerVM.IsError = false;
                    EnerVM.IsWithinDateLimit = false;
                }
            }
            catch (Exception Except)
            {

                // Exceptions are logged here instead of escaping the async void handler.
                ExceptionHandling.writeExceptionData(Except.ToString(), false);
            }


        }

        private async void Sheet_Tapped(object sender, EventArgs e)
        {
            // RelRotateTo adds to the current rotation, so each tap flips the arrow between its
            // two directions.
            await sheet_arrow.RelRotateTo(180, 250, Easing.Linear);  //rotation 180 degree
        }

        private async void Battery_Tapped(object sender, EventArgs e)
        {
            // The battery arrow flips the same relative way as the sheet arrow.
            await battery_arrow.RelRotateTo(180, 250, Easing.Linear);  //rotation 180 degree
        }
    }
}
