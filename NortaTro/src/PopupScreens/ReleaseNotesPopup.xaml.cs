/*
 * Builds the release-notes popup in its constructor: it shows the app version, then reads the
 * current release notes from the app database and shows their task titles with the first note's
 * date. Both tap handlers close the popup with the same "close" result. The history handler also
 * stores a preference flag first. Every step logs and swallows its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReleaseNotesPopup : Xamarin.CommunityToolkit.UI.Views.Popup
    {

        public ReleaseNotesPopup()
        {
            try
            {
                InitializeComponent();

                var appVersion = VersionTracking.CurrentVersion + "." + VersionTracking.CurrentBuild;
                if (Device.RuntimePlatform == Device.Android)
                {
                    appVersion = appVersion.Substring(0, 5);
                }
                AppVersionTxt.Text = "App Version:" + appVersion;
                List<string> notList = new List<string>();

                var data = App.Database.GetCurrentReleaseNotes();

                if (data != null && data.Count > 0)
                {
                    foreach (var item in data)
                    {
                        notList.Add(item.TASK_TITLE);
                    }
                    // Full month name, day without leading zero, four-digit year.
                    Date.Text = data.FirstOrDefault()?.ADD_DTTM.ToString("MMMM d, yyyy");
                    if (notList.Count > 0)
                    {
                        ReleaseNotes.ItemsSource = notList.ToList();
                    }

                }
            }
            catch (Exception ex)
            {
                // Whatever was set before the failure stays shown.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private void CloseButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                Dismiss("close");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private async void History_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Both handlers return "close", so this flag is what tells history apart from a
                // plain close.
                Preferences.Set("IsHistoryClicked", "True");
                Dismiss("close");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


    }
}
