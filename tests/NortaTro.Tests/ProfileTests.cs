using System.Linq;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>
    /// The alternate approver and the User Profile tabs (My Account, Order Status Emails, Alternate Approval)
    /// as RGRANT, whose profile no other test uses; each test leaves what it changes as it found it.
    /// </summary>
    [Collection("Phone")]
    public class ProfileTests
    {
        readonly PhoneFixture fixture;

        public ProfileTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AlternateApproverIsChosenShownOnTheNextLoadAndRemoved()
        {
            fixture.SignIn("RGRANT", "Approve#2024ok");
            try
            {
                fixture.Send($"tap \"{AppResources.UserProfile}\"");
                fixture.Send($"tap \"{AppResources.Alternateapproval}\"");
                Assert.Equal("Select Approver", Approver().ApprovorName);
                Assert.Contains("[toast] " + AppResources.AValidApprovalNameMustbeSelected, fixture.Send("tap Submit"));

                fixture.Send("tap \"Select Approver\"");
                fixture.Send("tap \"Mark Brown - MBROWN\"");
                Assert.Contains("[toast] " + AppResources.RequestorApproverdetailsinsertedSuccessfully, fixture.Send("tap Submit"));
                fixture.Send($"tap \"{AppResources.MyAccount}\"");
                fixture.Send($"tap \"{AppResources.Alternateapproval}\"");
                Assert.Equal(("Mark Brown - MBROWN", "Update"), (Approver().ApprovorName, Approver().Buttontxt));

                fixture.Send("tap trash");
                Assert.Contains("[toast] " + AppResources.RequestorapproverdetailsdeletedSuccessfully, fixture.Send("answer Yes"));
                fixture.Send($"tap \"{AppResources.MyAccount}\"");
                fixture.Send($"tap \"{AppResources.Alternateapproval}\"");
                Assert.Equal(("Select Approver", "Submit"), (Approver().ApprovorName, Approver().Buttontxt));
            }
            finally
            {
                fixture.SignOut();
            }
        }

        [Fact]
        public void MyAccountShowsTheUserSuggestsStoresAndShipTosAndTakesTheLanguageAndBiometricSwitch()
        {
            fixture.SignIn("RGRANT", "Approve#2024ok");
            try
            {
                var shown = fixture.Send($"tap \"{AppResources.UserProfile}\"") + fixture.Send("show");
                Assert.IsType<UserProfileScreen>(fixture.Page);
                foreach (var line in new[] { "Label UserIDLabel \"RGRANT\"", "Entry FirstNameEntry = \"Rita\"", "Entry LastNameEntry = \"Grant\"",
                    "Entry EmailEntry = \"rita.grant@tarrow.example\"", "Entry PhoneEntry = \"555-0104\"", "Entry HomeStoreEntry = \"0200\"" })
                {
                    Assert.Contains(line, shown);
                }

                fixture.Send("type HomeStoreEntry Jop");
                fixture.Send("tap \"Store 0200 Joplin\"");
                fixture.Send("type DefaultShipToEntry Spring");
                fixture.Send("tap \"Store 0100 Springfield\"");
                fixture.Send("tap DefaultShipToCheckBox");
                var profile = (UserProfileViewModel)fixture.Page.BindingContext;
                Assert.Equal(("Store 0200 Joplin", "Store 0100 Springfield", true), fixture.Run(() => (profile.HomeStore, profile.DefaultShipTo, profile.IsDefaultShipto)));

                // The phone stand-in has no fingerprint or face sensor.
                Assert.Contains("[toast] " + AppResources.FeatureNotSupported, fixture.Send("tap BiometricSwitch"));
                Assert.False(fixture.Run(() => profile.IsBiometricEnrolled));

                // The language is applied on leaving the page.
                fixture.Send($"pick LangPicker \"{AppResources.GermanLang}\"");
                fixture.Send($"tap \"{AppResources.OrderStatusEmails}\"");
                Assert.Equal("de-DE", App.LanguageCode);
                fixture.Send($"tap \"{AppResources.MyAccount}\"");
                fixture.Send($"pick LangPicker \"{AppResources.EngLang}\"");
                fixture.Send($"tap \"{AppResources.OrderStatusEmails}\"");
                Assert.Equal("en-GB", App.LanguageCode);
            }
            finally
            {
                fixture.SignOut();
            }
        }

        /// <summary>The password is changed and changed back, each time signing in again with the new one.</summary>
        [Fact]
        public void MyAccountChangesThePasswordThatKeepsTheRule()
        {
            fixture.SignIn("RGRANT", "Approve#2024ok");
            fixture.Send($"tap \"{AppResources.UserProfile}\"");
            Assert.Contains($"[alert] {AppResources.Alert}: {AppResources.PwdValidation}", ChangePassword("Approve#2024ok", "Approve2025ok"));
            fixture.Send("answer OK");
            Assert.IsType<ChangePwdModalScreen>(fixture.Phone.Screen.Top);

            Assert.Contains("[alert] ", ChangePassword("Approve#2024ok", "Approve#2025ok"));
            fixture.Send("answer OK");
            Assert.IsType<LoginScreen>(fixture.Page);
            LogIn("Approve#2025ok");
            Assert.IsType<HomePageScreen>(fixture.Page);

            fixture.Send($"tap \"{AppResources.UserProfile}\"");
            ChangePassword("Approve#2025ok", "Approve#2024ok");
            fixture.Send("answer OK");
            LogIn("Approve#2024ok");
            Assert.IsType<HomePageScreen>(fixture.Page);
            fixture.SignOut();
        }

        /// <summary>Signs in again on the sign-in page the change leads to (the user's records are still there).</summary>
        void LogIn(string password)
        {
            fixture.Send("tap \"Sign in with\"");
            fixture.Send("type \"Login ID\" RGRANT");
            fixture.Send($"type pwdTxt {password}");
            fixture.Send("tap \"LOG IN\"");
        }

        [Fact]
        public void OrderStatusEmailChoicesAreSavedAndShownOnTheNextLoad()
        {
            fixture.SignIn("RGRANT", "Approve#2024ok");
            try
            {
                fixture.Send($"tap \"{AppResources.UserProfile}\"");
                fixture.Send($"tap \"{AppResources.OrderStatusEmails}\"");
                Assert.Equal(new[] { AppResources.Approved, AppResources.Created, AppResources.Delivered }, Ticked());

                fixture.Send($"tap \"{AppResources.Cancelled}\"");
                fixture.Send($"tap \"{AppResources.Approved}\"");
                Assert.Contains("[toast] " + AppResources.EmailPreferences, fixture.Send("tap Submit"));
                fixture.Send($"tap \"{AppResources.MyAccount}\"");
                fixture.Send($"tap \"{AppResources.OrderStatusEmails}\"");
                Assert.Equal(new[] { AppResources.Cancelled, AppResources.Created, AppResources.Delivered }, Ticked());

                fixture.Send($"tap \"{AppResources.Cancelled}\"");
                fixture.Send($"tap \"{AppResources.Approved}\"");
                fixture.Send("tap Submit");
            }
            finally
            {
                fixture.SignOut();
            }
        }

        AlternateApprovalVM Approver() => (AlternateApprovalVM)fixture.Page.BindingContext;

        string[] Ticked() => fixture.Run(() => ((OrderStatusMailViewModel)Xamarin.Forms.Shell.Current.CurrentPage.BindingContext).OSEList.Where(i => i.IsTrue).Select(i => i.OSEItem).ToArray());

        /// <summary>Opens Change Password on My Account and submits it; returns what the phone printed.</summary>
        string ChangePassword(string old, string password)
        {
            if (!(fixture.Phone.Screen.Top is ChangePwdModalScreen))
            {
                fixture.Send("tap ChangePasswordButton");
            }
            fixture.Send($"type OldPwd {old}");
            fixture.Send($"type NewPwd {password}");
            fixture.Send($"type ConfirmNewPwd {password}");
            return fixture.Send("tap Submit");
        }
    }
}
