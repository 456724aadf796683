/*
 * Checks start-up routing. With no stored token the app opens the logged-out home page without
 * time sheet items. With login values already in secure storage it opens the logged-in page, loads
 * the employee into GlobalData and shows the approver's flyout items.
 */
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
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture fixture;

        public StartTests(AppFixture fixture) => this.fixture = fixture;

        [Fact]
        public async Task StartGoesHomeWithoutAStoredTokenAndLoggedInWithOne()
        {
            var driver = new HostDriver();
            // Logout before Start so secure storage holds no token.
            driver.Run(async () => await PipelineAppWebClient.Client.Logout());
            driver.Start(MauiProgram.CreateMauiApp());
            Assert.IsType<HomePage>(driver.CurrentPage);
            Assert.DoesNotContain("Time Sheets", driver.Print());

            // What an earlier run's login left in secure storage.
            using (var client = new PipelineHttpClient { BaseAddress = new Uri(fixture.Url) })
            {
                // Logs in through a separate client and writes the four values the app reads at
                // start.
                var login = await client.Login(new PipelineLoginModel { UserId = "jmorin", Pwd = "Pipeline1" });
                await SecureStorage.SetAsync("Username", "jmorin");
                await SecureStorage.SetAsync("Password", "Pipeline1");
                await SecureStorage.SetAsync("AuthToken", login.Data.AuthToken);
                await SecureStorage.SetAsync("RToken", login.Data.RefreshToken);
            }

            driver = new HostDriver();
            driver.Start(MauiProgram.CreateMauiApp());
            Assert.IsType<HomeLoggedInPage>(driver.CurrentPage);
            Assert.Equal("Jordan", GlobalData.PactInformation.Employee.LegalFirstName);
            Assert.True(GlobalData.PactInformation.Capabilities.IsTimeApprover);
            // Only the flyout line is checked, since the items must be in the flyout and not just
            // somewhere on the page.
            var flyout = driver.Print().Split('\n').Single(line => line.StartsWith("Flyout:"));
            Assert.Contains("Time Sheets", flyout);
            Assert.Contains("Approve Time Sheets", flyout);
            // The start with a stored token must not record errors.
            Assert.Empty(driver.Errors);
        }
    }
}
