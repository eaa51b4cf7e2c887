using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>Password self-service, the forced change after sign-in error "4" and Forgot Password.</summary>
    [Collection("Phone")]
    public class PasswordTests
    {
        readonly PhoneFixture fixture;

        public PasswordTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>TNEW only here: the change and the reset both alter its password on the backend stand-in.</summary>
        [Fact]
        public void UserWhoMustChangeThePasswordChangesItThenAsksForAReset()
        {
            fixture.SignIn("TNEW", "Start#2024ok");
            var page = Assert.IsType<ChangePasswordScreen>(fixture.Page);
            Assert.Equal("TNEW", ((ChangePasswordViewModel)page.BindingContext).ID);

            // The new password needs ten characters with upper and lower case, a digit and a symbol.
            var said = NewPassword("Start#2024ok", "Renewed2024pw");
            Assert.Contains($"[alert] {AppResources.Alert}: {AppResources.PwdValidation}", said);
            fixture.Send("answer OK");
            Assert.IsType<ChangePasswordScreen>(fixture.Page);

            said = NewPassword("Start#2024ok", "Renewed#2024pw");
            fixture.Send("answer OK");
            Assert.Contains($"[alert] {AppResources.Alert}: ", said);
            Assert.IsType<LoginScreen>(fixture.Page);
            fixture.SignIn("TNEW", "Renewed#2024pw");
            Assert.IsType<HomePageScreen>(fixture.Page);
            fixture.SignOut();

            fixture.Send("tap \"Sign in with\"");
            fixture.Send($"tap \"{AppResources.ForgotPass}\"");
            fixture.Send($"type \"{AppResources.EnterLoginId}\" TNEW");
            fixture.Send($"type \"{AppResources.EnterEmailAddress}\" tom.new@tarrow");
            said = fixture.Send($"tap \"{AppResources.ResetPass}\"");
            Assert.Contains("[toast] " + AppResources.ValidEmail, said);
            Assert.IsType<ForgotPasswordScreen>(fixture.Page);

            fixture.Send($"type \"{AppResources.EnterEmailAddress}\" tom.new@tarrow.example");
            said = fixture.Send($"tap \"{AppResources.ResetPass}\"");
            fixture.Send("answer OK");
            Assert.Contains($"[alert] {AppResources.Alert}: ", said);
            Assert.IsType<LoginScreen>(fixture.Page);
        }

        string NewPassword(string old, string password)
        {
            fixture.Send($"type \"{AppResources.EnterOldPassword}\" {old}");
            fixture.Send($"type \"{AppResources.EnterNewPassword}\" {password}");
            fixture.Send($"type \"{AppResources.ReEnterNewPassword}\" {password}");
            return fixture.Send($"tap \"{AppResources.UpdateBtn}\"");
        }
    }
}
