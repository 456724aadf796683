/*
 * Logs in as the hourly account, checks the employee data loaded into GlobalData and that approval
 * items are hidden, then checks that a wrong password raises a login-failed alert and stays on
 * LoginPage.
 */
using Microsoft.Maui.Controls;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Views;
using NORREVO.Entities;
using Xunit;

namespace NORREVO.Pipeline.Tests.App
{
    [Collection("App")]
    public class AccountTests
    {
        private readonly AppFixture fixture;

        public AccountTests(AppFixture fixture) => this.fixture = fixture;

        [Fact]
        public void LogInLoadsTheEmployeeAndAWrongPasswordFails()
        {
            var driver = fixture.LogIn("tbeck", "Operator22");
            Assert.Equal("10488", GlobalData.PactInformation.EmployeeCorpId);
            Assert.Equal(ExplorerEmployeeType.Hourly, GlobalData.PactInformation.ExplorerEmployeeType);
            Assert.DoesNotContain("Approve Time Sheets", driver.Print());

            driver.Tap("Logout");
            driver.Go("LoginPage");
            driver.Type("User", "tbeck");
            driver.Type("Pass", "wrong");
            // Cleared so only alerts from this login attempt are searched.
            Page.AlertLog.Clear();
            driver.Tap("loginButton");
            Assert.Contains(Page.AlertLog, alert => alert.StartsWith("Error: Login Failed"));
            Assert.IsType<LoginPage>(driver.CurrentPage);
        }
    }
}
