using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Storage;
using NORREVO.App.PipelineMauiApp;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.Views;
using PipelineServer;
using Xunit;

namespace NORREVO.Pipeline.Tests.App
{
    // The app keeps static state (GlobalData, the client, the data stores' caches): its tests share one
    // server and one app-data folder, and run one at a time.
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// xunit calls InitializeAsync before the first test of the collection and DisposeAsync after
    /// the last.
    /// </summary>
    public sealed class AppFixture : IAsyncLifetime
    {
        private WebApplication server;

        public string Url { get; private set; }

        // The server's data, for what another user or device changes while the app is open.
        public Store Store => server.Services.GetRequiredService<Store>();

        public async Task InitializeAsync()
        {
            // A new folder for each run keeps stored files from earlier runs out. DisposeAsync
            // deletes FileSystem.AppDataDirectory recursively.
            Environment.SetEnvironmentVariable("MAUI_APPDATA", Path.Combine(Path.GetTempPath(), "pipeline-app-tests-" + Guid.NewGuid().ToString("N")));
            server = await PipelineServerApp.StartAsync();
            Url = server.Address();
            // The app finds the server through this preference; the App Information test checks it
            // shows this URL.
            Preferences.Default.Set("PipelineServerUrl", Url);
        }

        // The app started afresh after the app's own Logout, then logged in on its LoginPage as a user does.
        public HostDriver LogIn(string user, string password)
        {
            var driver = new HostDriver();
            // Logging out first stops the app from resuming the previous test's login.
            driver.Run(async () => await PipelineAppWebClient.Client.Logout());
            driver.Start(MauiProgram.CreateMauiApp());
            driver.Go("LoginPage");
            driver.Type("User", user);
            driver.Type("Pass", password);
            driver.Tap("loginButton");
            Assert.IsType<HomeLoggedInPage>(driver.CurrentPage);
            return driver;
        }

        public async Task DisposeAsync()
        {
            // The server is stopped before the folder is deleted.
            await server.StopAsync();
            await server.DisposeAsync();
            Directory.Delete(FileSystem.AppDataDirectory, true);
        }
    }
}
