/*
 * Drives the app through a HostDriver against the shared test server to check account jobs:
 * logout, contacting support, home links and counts, changing and resetting passwords, finding an
 * employee number, profile update requests and the app information page. Each test starts the app
 * through the fixture's LogIn or its own Logout-then-Start sequence. It then taps and types by
 * element name and reads the rendered page from Print. Outside effects are read back from
 * HostLog.Requests for browser and email, and from Page.AlertLog for alerts; each log is cleared
 * right before the action under test. Tests that change a password restore it in a finally block,
 * because every app test shares one server and its accounts.
 */
using System.Text.RegularExpressions;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Storage;
using NORREVO.App.PipelineMauiApp;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.Views;
using NORREVO.Entities;
using NORREVO.Pipeline.HttpClient;
using Xunit;

namespace NORREVO.Pipeline.Tests.App
{
    /// <summary>
    /// Shares the one AppFixture server and app-data folder with the other app test classes, so
    /// xUnit never runs these tests in parallel with theirs.
    /// </summary>
    [Collection("App")]
    public class AccountJobsTests
    {
        private readonly AppFixture fixture;

        public AccountJobsTests(AppFixture fixture) => this.fixture = fixture;

        [Fact]
        public async Task LogoutClearsTheLoginAndTheDataStores()
        {
            // This account's messages include the welcome message, which the second account must
            // not see after the switch below.
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Messages");
            Assert.Contains("Welcome to the new Pipeline app", driver.Print());

            // Logout must land on the logged-out home page, whose flyout ends with just these two
            // items.
            driver.Tap("Logout");
            Assert.IsType<HomePage>(driver.CurrentPage);
            Assert.Contains("Flyout: Contact Support | Logout" + Environment.NewLine, driver.Print());
            // Both the stored auth token and the static employee record must be gone after Logout.
            Assert.Null(await SecureStorage.GetAsync("AuthToken"));
            Assert.Null(GlobalData.PactInformation.Employee.EmployeeID);

            // Logs in as the other account; its message list must come from the server afresh, not
            // from the previous user's cached data stores.
            driver.Go("LoginPage");
            driver.Type("User", "tbeck");
            driver.Type("Pass", "Operator22");
            driver.Tap("loginButton");
            driver.Tap("Messages");
            var page = driver.Print();
            Assert.Contains("Shop hours change", page);
            Assert.DoesNotContain("Welcome to the new Pipeline app", page);
        }

        [Fact]
        public void ContactSupportComposesAnEmailOrSaysItIsNotSupported()
        {
            var driver = new HostDriver();
            driver.Start(MauiProgram.CreateMauiApp());
            // Cleared after Start so that only the request from the Contact Support tap is
            // counted.
            HostLog.Requests.Clear();
            driver.Tap("Contact Support");
            Assert.StartsWith("Email: to support@pipeline-help.example; subject Pipeline Support;", Assert.Single(HostLog.Requests));

            // ComposeSupported is static and shared by all tests in the collection, so it is set
            // back to true in finally even when an assertion fails.
            Email.ComposeSupported = false;
            try
            {
                Assert.StartsWith("Error: Email not supported on this device", Alert(driver, "Contact Support"));
                // Still just the one earlier request: with composing unsupported, the tap only
                // raises the alert.
                Assert.Single(HostLog.Requests);
            }
            finally
            {
                Email.ComposeSupported = true;
            }
        }

        [Fact]
        public void LoggedOutHomeOpensCompanyLinksInTheBrowser()
        {
            var driver = new HostDriver();
            // Logging out before Start leaves no stored token, so the app starts on the logged-out
            // HomePage.
            driver.Run(async () => await PipelineAppWebClient.Client.Logout());
            driver.Start(MauiProgram.CreateMauiApp());
            Assert.IsType<HomePage>(driver.CurrentPage);
            HostLog.Requests.Clear();
            driver.Tap("Driven Piles");
            Assert.Equal("Browser: https://www.company.example/what-we-do/steel-driven-piling/", Assert.Single(HostLog.Requests));
        }

        [Fact]
        public void LoggedInHomeGroupsItemsOpensLinksAndCountsMessages()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            var page = driver.Print();
            // Every expected group heading must be printed as a group row on the logged-in home
            // page.
            Assert.All(new[] { "Company", "Links", "My Info", "Payroll", "Submissions" }, group => Assert.Contains($"group \"{group}\"", page));
            // The pattern matches a literal backslash-n as Print shows it inside the counts label;
            // e.g. "Unread: 2\nNeeds Response: 1" yields 2 and 1, and the flyout must then read
            // "Notifications (2 & 1)".
            var counts = Regex.Match(page, @"Unread: (\d+)\\nNeeds Response: (\d+)");
            Assert.Contains($"| Notifications ({counts.Groups[1]} & {counts.Groups[2]}) |", page);

            HostLog.Requests.Clear();
            // The website item opens in the browser, while Job Postings navigates to a page inside
            // the app.
            driver.Tap("NORREVO website");
            Assert.Equal("Browser: https://norrevo.example/", Assert.Single(HostLog.Requests));
            driver.Tap("Job Postings");
            Assert.IsType<JobPostingsPage>(driver.CurrentPage);
        }

        [Fact]
        public async Task ChangePasswordWhileLoggedIn()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            try
            {
                OpenChangePassword(driver);
                // The whole alert text is compared, including the button shown and the button
                // chosen after the arrow.
                Assert.Equal("Success: Your password has been updated. [OK] -> OK", SubmitPassword(driver, "Pipeline1", "Pipeline7x", "Pipeline7x"));
                Assert.Empty(driver.Errors);
                // Logging in again with the new password shows the server took it; LogIn itself
                // asserts the logged-in home page.
                fixture.LogIn("jmorin", "Pipeline7x");
            }
            finally
            {
                // Runs whether or not the test failed, so the account is back on its usual
                // password for the other tests.
                await RestorePassword("Pipeline7x");
            }
        }

        [Fact]
        public async Task ChangePasswordChecksTheRulesTheOldPasswordAndDomainAccounts()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            try
            {
                OpenChangePassword(driver);
                // Every case is submitted on the same open page and only the start of its alert is
                // checked. The first and last rows give a wrong old password, around the checks on
                // sameness, length, digit, uppercase, allowed characters and confirmation.
                foreach (var (old, new1, new2, alert) in new[]
                {
                    ("abc", "Pipeline7x", "Pipeline7x", "Error: Your old password was incorrect."),
                    ("Pipeline1", "Pipeline1", "Pipeline1", "Error: Your old password and new password must be different"),
                    ("Pipeline1", "Pipe7x", "Pipe7x", "Not Valid: Not Long Enough"),
                    ("Pipeline1", "Pipelinexx", "Pipelinexx", "Not Valid: Missing Number"),
                    ("Pipeline1", "pipeline7x", "pipeline7x", "Not Valid: Missing Uppercase"),
                    ("Pipeline1", "Pipeline-7x", "Pipeline-7x", "Not Valid: Password Error"),
                    ("Pipeline1", "Pipeline7x", "Pipeline8x", "Not Valid: Confirmation Password Does Not Match"),
                    ("Pipeline2", "Pipeline7x", "Pipeline7x", "Error: Your old password was incorrect.")
                })
                {
                    Assert.StartsWith(alert, SubmitPassword(driver, old, new1, new2));
                }
            }
            finally
            {
                await RestorePassword("Pipeline7x");
            }

            // This is a domain account: its change-password page shows the Windows notice and no
            // submit button.
            driver = fixture.LogIn("tbeck", "Operator22");
            OpenChangePassword(driver);
            var page = driver.Print();
            Assert.Contains("you must use your Windows account and password", page);
            Assert.DoesNotContain("SubmitNewPassword", page);
        }

        [Fact]
        public async Task ResetAForgottenPasswordByCode()
        {
            var driver = OpenLoggedOutPassword("Forgot My Password");
            try
            {
                // The reset code reaches the test only through the server's console output, so the
                // send runs inside CaptureConsole.
                var console = CaptureConsole(() => SendResetCode(driver, "10231"));
                // Takes the six digits printed after the employee number in that console line.
                var code = Regex.Match(console, @"Password reset code for employee 10231 .*: (\d{6})").Groups[1].Value;
                driver.Type("ResetCode", code);
                driver.Tap("VerifyResetCode");
                driver.Type("NewPassword", "Pipeline7x");
                driver.Type("ConfirmPassword", "Pipeline7x");
                Assert.Equal("Success: Your password has been updated. [OK] -> OK", Alert(driver, "SubmitNewPassword"));
                // After success the app leaves the password page for LoginPage.
                Assert.IsType<LoginPage>(driver.CurrentPage);
                fixture.LogIn("jmorin", "Pipeline7x");
            }
            finally
            {
                await RestorePassword("Pipeline7x");
            }
        }

        [Fact]
        public void ForgottenPasswordChecksTheNumberTheCodeAndDomainAccounts()
        {
            var driver = OpenLoggedOutPassword("Forgot My Password");
            // A three-digit number and an unknown five-digit one give different alerts, the second
            // prefixed "Result:", and the page then goes back to LoginPage.
            Assert.StartsWith("Error: Invalid Employee Number", SendResetCode(driver, "123"));
            Assert.StartsWith("Result: Error: no employee has that employee number.", SendResetCode(driver, "99999"));
            Assert.IsType<LoginPage>(driver.CurrentPage);

            // A fresh app, because the failed send above left the password page.
            driver = OpenLoggedOutPassword("Forgot My Password");
            SendResetCode(driver, "10231");
            // A five-digit code and a wrong six-digit code are both refused, and the page never
            // offers the new-password step.
            foreach (var code in new[] { "12345", "000000" })
            {
                driver.Type("ResetCode", code);
                Assert.StartsWith("Not Valid: Not Valid, check your entry.", Alert(driver, "VerifyResetCode"));
            }
            Assert.DoesNotContain("SubmitNewPassword", driver.Print());

            driver = OpenLoggedOutPassword("Forgot My Password");
            // For the domain account no alert appears (Alert returns null); the page shows the
            // Windows notice and no code entry.
            Assert.Null(SendResetCode(driver, "10488"));
            var page = driver.Print();
            Assert.Contains("Your Windows Password Is Used To Login", page);
            Assert.DoesNotContain("VerifyResetCode", page);
        }

        [Fact]
        public void FindMyEmployeeNumber()
        {
            var driver = OpenLoggedOutPassword("Forgot Employee Number");
            driver.Type("textFindEmployeeNumber", "jmorin@mail.example");
            // Assigned inside the lambda so the console text and the alert are both captured from
            // one tap.
            string alert = null;
            Assert.Contains("Employee number 10231 sent to jmorin@mail.example", CaptureConsole(() => alert = Alert(driver, "buttonFindEmployeeNumber")));
            Assert.StartsWith("Result: Your employee number was sent to jmorin@mail.example.", alert);
            Assert.IsType<LoginPage>(driver.CurrentPage);

            driver = OpenLoggedOutPassword("Forgot Employee Number");
            driver.Type("textFindEmployeeNumber", "abc");
            Assert.StartsWith("Error: Invalid Phone or Email", Alert(driver, "buttonFindEmployeeNumber"));
            driver.Type("textFindEmployeeNumber", "nobody@mail.example");
            // An unknown address gets the server's message, with its doubled "Error:", rather than
            // the format error.
            Assert.StartsWith("Error: Error: no employee has that phone number or e-mail address.", Alert(driver, "buttonFindEmployeeNumber"));
        }

        [Fact]
        public async Task RequestAProfileUpdateWithItsFormatChecks()
        {
            var driver = fixture.LogIn("tbeck", "Operator22");
            driver.Tap("Settings");
            driver.Tap("Update Profile");
            // A lower-case postal code without a separator and a phone without dashes are both
            // refused; each invalid field is printed with a trailing "!".
            driver.Type("postalCode", "t9e0b2");
            driver.Type("cellPhone", "5875550177");
            Assert.StartsWith("Error: Please resolve errors before resubmitting", Alert(driver, "Request Information Update"));
            var page = driver.Print();
            Assert.Contains("#postalCode [Postal Code/ZIP] \"t9e0b2\" !", page);
            Assert.Contains("#cellPhone [Cell Phone] \"5875550177\" !", page);
            // An untouched valid field carries no error mark.
            Assert.DoesNotContain("#c1Phone1 [Phone 1] \"587-555-0178\" !", page);

            driver.Type("postalCode", "T9E-0B3");
            driver.Type("cellPhone", "587-555-0179");
            driver.Type("Address", "14 Sunset Blvd");
            driver.Type("Name", "Robin Beck");
            Assert.StartsWith("Success: Your information update request has been submitted", Alert(driver, "Request Information Update"));
            // Reads the profile back through the app's client to show the request changed the
            // server's record.
            var profile = (await PipelineAppWebClient.Client.MyProfile()).Data;
            Assert.Equal(("14 Sunset Blvd", "T9E-0B3", "587-555-0179"), (profile.HomeAddress, profile.HomePostalCode, profile.HomeCell));
            driver.Back();
            driver.Tap("Update Profile");
            // Reopening the form shows the saved emergency contact name right under its heading.
            Assert.Contains("Label \"Emergency Contact 1\"" + Environment.NewLine + "TextEdit [Name] \"Robin Beck\"", driver.Print());

            // Puts the original values back on the shared server so other tests and later runs see
            // the same profile; the result is not checked.
            driver.Type("Name", "Dana Beck");
            driver.Type("postalCode", "T9E-0B2");
            driver.Type("cellPhone", "587-555-0177");
            driver.Type("Address", "12 Sunset Blvd");
            driver.Tap("Request Information Update");
        }

        [Fact]
        public void SettingsMenuAndAppInformation()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Settings");
            driver.Tap("App Information");
            var page = driver.Print();
            Assert.Contains("Label \"Jordan Morin 10231\"", page);
            // The page shows the server address the fixture wrote to preferences.
            Assert.Contains($"Label \"{fixture.Url}\"", page);
            HostLog.Requests.Clear();
            driver.Tap("Send To Support");
            // Send To Support records one request whose text includes the employee line.
            Assert.Contains("Employee: Jordan Morin 10231", Assert.Single(HostLog.Requests));
        }

        /// <summary>
        /// Used by both change-password tests; fails at once if Settings does not lead to the
        /// logged-in password page.
        /// </summary>
        private static void OpenChangePassword(HostDriver driver)
        {
            driver.Tap("Settings");
            driver.Tap("Change Password");
            Assert.IsType<PasswordLoggedInPage>(driver.CurrentPage);
        }

        /// <summary>
        /// Fills the three fields and returns the single alert from submitting, or null when none
        /// is shown.
        /// </summary>
        private static string SubmitPassword(HostDriver driver, string old, string new1, string new2)
        {
            driver.Type("OldPassword", old);
            driver.Type("NewPassword", new1);
            driver.Type("ConfirmPassword", new2);
            return Alert(driver, "SubmitNewPassword");
        }

        /// <summary>
        /// Same start as the fixture's LogIn, but it stops on LoginPage and follows a
        /// forgotten-password or employee-number link.
        /// </summary>
        private HostDriver OpenLoggedOutPassword(string link)
        {
            var driver = new HostDriver();
            driver.Run(async () => await PipelineAppWebClient.Client.Logout());
            driver.Start(MauiProgram.CreateMauiApp());
            driver.Go("LoginPage");
            driver.Tap(link);
            Assert.IsType<PasswordLoggedOutPage>(driver.CurrentPage);
            return driver;
        }

        /// <summary>
        /// Returns the alert from sending, or null when the page shows none.
        /// </summary>
        private static string SendResetCode(HostDriver driver, string number)
        {
            driver.Type("textEmployeeNumber", number);
            return Alert(driver, "SendResetCode");
        }

        // The one alert (or none) that tapping shows.
        private static string Alert(HostDriver driver, string tap)
        {
            // Cleared first so alerts from earlier steps are not counted; SingleOrDefault throws
            // when one tap raises two alerts.
            Page.AlertLog.Clear();
            driver.Tap(tap);
            return Page.AlertLog.SingleOrDefault();
        }

        // The server stand-in prints what it "sends" (reset codes, employee numbers) on its console.
        private static string CaptureConsole(Action action)
        {
            // Console.Out is process-wide, so the original writer is put back in finally even if
            // the action throws.
            var original = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            // Read after restoring, so it holds only what was written during the action.
            return writer.ToString();
        }

        private async Task RestorePassword(string changed)
        {
            // A separate client, not the app's static one, so restoring leaves the app's login
            // state alone.
            using var client = new PipelineHttpClient { BaseAddress = new Uri(fixture.Url) };
            // Resets only when the changed password still logs in; if the test never got as far as
            // changing it, the login fails and nothing is done.
            if ((await client.Login(new PipelineLoginModel { UserId = "jmorin", Pwd = changed })).Success)
            {
                // Sets the usual password back, passing the changed one as the old password.
                await client.ResetUserPassword(changed, "Pipeline1", "Pipeline1");
            }
        }
    }
}
