/*
 * Runs the HTTP client against an in-process server started once per class by the fixture. The
 * server's token lifetime is one second, so a test can wait for expiry and watch the client
 * refresh its tokens and retry. The tests cover login, failure reporting at both the data and
 * transport levels, refresh failure, receipt upload and file download. A stub handler feeds the
 * client a hostile file name without any network.
 */
using System.Net;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Builder;
using NORREVO.Entities;
using NORREVO.Pipeline.HttpClient;
using PipelineServer;
using Xunit;

namespace NORREVO.Pipeline.Tests.HttpClient
{
    public sealed class PipelineServerFixture : IAsyncLifetime
    {
        private WebApplication server;

        public string Url { get; private set; }

        public async Task InitializeAsync()
        {
            // Port 0 lets the OS pick a free port, and Address then reports the bound URL. The
            // one-second token lifetime drives the expiry test.
            server = await PipelineServerApp.StartAsync("http://127.0.0.1:0", "--TokenLifetimeSeconds", "1");
            Url = server.Address();
        }

        public async Task DisposeAsync()
        {
            await server.StopAsync();
            await server.DisposeAsync();
        }
    }

    public class PipelineHttpClientTests : IClassFixture<PipelineServerFixture>
    {
        private readonly string url;

        public PipelineHttpClientTests(PipelineServerFixture fixture) => url = fixture.Url;

        private sealed class TestClient : PipelineHttpClient
        {
            /// <summary>
            /// Counts calls to the refresh-failure hook, then defers to the base behaviour.
            /// </summary>
            public int RefreshFailures;

            public TestClient(string url) : base()
            {
                BaseAddress = new Uri(url);
            }

            public TestClient(string url, HttpClientHandler handler) : base(handler)
            {
                BaseAddress = new Uri(url);
            }

            public override void OnRefreshTokenFailed()
            {
                RefreshFailures++;
                base.OnRefreshTokenFailed();
            }
        }

        // Answers every request with a file whose Content-Disposition name would leave the download folder.
        private sealed class EscapingNameHandler : HttpClientHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var response = new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(new byte[] { 1, 2, 3 }) };
                response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = ".." };
                return Task.FromResult(response);
            }
        }

        /// <summary>
        /// Logs in a fresh client and fails the test if login does not succeed.
        /// </summary>
        private async Task<TestClient> LoggedIn()
        {
            var client = new TestClient(url);
            Assert.True((await client.Login(new PipelineLoginModel { UserId = "jmorin", Pwd = "Pipeline1" })).Success);
            return client;
        }

        [Fact]
        public async Task ResponsesCarryDataOrTheFailure()
        {
            var client = new TestClient(url);
            var refused = await client.Login(new PipelineLoginModel { UserId = "jmorin", Pwd = "wrong" });
            Assert.False(refused.Success);
            Assert.Equal("Invalid user name or password.", refused.Message);
            // A refused login leaves no auth token on the client.
            Assert.Null(client.AuthToken);

            var anonymous = await client.MyProfile();
            Assert.False(anonymous.DataSuccess);
            Assert.Equal("Unauthorized", anonymous.Message);

            // Port 1 on loopback has nothing listening, so the call fails in transport, and
            // Message then falls back to the transport message.
            var offline = await new TestClient("http://127.0.0.1:1/").MyProfile();
            Assert.False(offline.TransportSuccess);
            Assert.Equal(offline.TransportMessage, offline.Message);

            client = await LoggedIn();
            var profile = await client.MyProfile();
            Assert.True(profile.Success);
            Assert.Equal("Jordan Morin", profile.Data.Name);
        }

        [Fact]
        public async Task ExpiredTokenIsRefreshedAndTheCallRetried()
        {
            var client = await LoggedIn();
            var (auth, refresh) = (client.AuthToken, client.RToken);
            // 1500 ms outlasts the one-second token lifetime, so the next call meets an expired
            // token.
            await Task.Delay(1500);

            var days = await client.EmployeeTimeSummaryPayPeriods();
            Assert.True(days.Success);
            Assert.Equal(4, days.Data.Count);
            // Both tokens must have been replaced, and without any refresh failure.
            Assert.NotEqual(auth, client.AuthToken);
            Assert.NotEqual(refresh, client.RToken);
            Assert.Equal(0, client.RefreshFailures);
        }

        [Fact]
        public async Task FailedRefreshCallsOnRefreshTokenFailed()
        {
            var client = await LoggedIn();
            // Tokens the server never issued make both the call and the refresh fail. The hook
            // must fire once and the auth token must end up cleared.
            client.AuthToken = "unknown";
            client.RToken = "unknown";

            var profile = await client.MyProfile();
            Assert.False(profile.Success);
            Assert.Equal(1, client.RefreshFailures);
            Assert.Null(client.AuthToken);
        }

        [Fact]
        public async Task UploadedReceiptIsReadByTheServer()
        {
            var client = await LoggedIn();
            var key = Guid.NewGuid().ToString();
            // The server reads the fields from the uploaded bytes and returns them in an entity
            // carrying the key sent with the upload.
            using var photo = new MemoryStream(System.Text.Encoding.ASCII.GetBytes("PNG tEXt Shell 2025-01-05 unit T105 Litres: 42.5 Total: $70.13"));

            var scan = await client.UploadFuelReceiptPictureAsync(photo, key, "receipt.png");
            Assert.True(scan.Success, scan.Message);
            var receipt = scan.Data.FuelTransactionEntity;
            Assert.Equal(key, receipt.EmpTripFuelTransactionKey.ToString());
            Assert.Equal(("Shell", "T105", 42.5, 70.13), (receipt.Provider, receipt.EquipmentUnitNo, receipt.FuelAmount, receipt.TotalCost));
        }

        [Fact]
        public async Task DownloadTakesTheNameFromContentDisposition()
        {
            var client = await LoggedIn();
            var folder = Path.Combine(Path.GetTempPath(), "pipeline-tests-" + Guid.NewGuid().ToString("N"));
            double progress = 0;
            try
            {
                // The file name comes from the response's Content-Disposition, and the reported
                // progress must reach 100 by the time the call returns.
                var path = await client.DownloadFileAsync("api/Pipeline/DocumentWithID?DocID=1", new SyncProgress(p => progress = p), CancellationToken.None, folder);
                Assert.Equal(Path.Combine(folder, "SafetyManual.txt"), path);
                Assert.StartsWith("NORREVO Safety Manual", File.ReadAllText(path));
                Assert.Equal(100, progress);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public async Task DownloadRefusesANameOutsideTheFolder()
        {
            var client = new TestClient("http://127.0.0.1:1/", new EscapingNameHandler());
            var folder = Path.Combine(Path.GetTempPath(), "pipeline-tests-" + Guid.NewGuid().ToString("N"));
            try
            {
                // The failure arrives wrapped, so the message is checked on the inner exception.
                // The folder exists afterwards, since GetFiles would throw otherwise, but it must
                // hold no file.
                var error = await Assert.ThrowsAsync<Exception>(() => client.DownloadFileAsync("api/Pipeline/DocumentWithID?DocID=1", null, CancellationToken.None, folder));
                Assert.Contains("invalid file name", error.InnerException.Message);
                Assert.Empty(Directory.GetFiles(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Calls the callback inline, unlike Progress&lt;T&gt;, which may post it to a
        /// synchronization context later. That way progress is already set when the awaited
        /// download returns.
        /// </summary>
        private sealed class SyncProgress : IProgress<double>
        {
            private readonly Action<double> report;

            public SyncProgress(Action<double> report) => this.report = report;

            public void Report(double value) => report(value);
        }
    }
}
