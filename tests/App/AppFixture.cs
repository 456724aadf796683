using Microsoft.AspNetCore.Builder;
using Microsoft.Maui.Storage;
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

    public sealed class AppFixture : IAsyncLifetime
    {
        private WebApplication server;

        public string Url { get; private set; }

        public async Task InitializeAsync()
        {
            Environment.SetEnvironmentVariable("MAUI_APPDATA", Path.Combine(Path.GetTempPath(), "pipeline-app-tests-" + Guid.NewGuid().ToString("N")));
            server = await PipelineServerApp.StartAsync();
            Url = server.Address();
            Preferences.Default.Set("PipelineServerUrl", Url);
        }

        public async Task DisposeAsync()
        {
            await server.StopAsync();
            await server.DisposeAsync();
            Directory.Delete(FileSystem.AppDataDirectory, true);
        }
    }
}
