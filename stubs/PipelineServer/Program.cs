// Stand-in for the company's Pipeline server (not available here): an ASP.NET Core minimal API on 127.0.0.1 answering
// each PipelineHttpClient call with ServiceResponse<T> JSON, computed from an in-memory store seeded from seed.json.
using System.Net;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using NORREVO.Entities;

namespace PipelineServer
{
    public static partial class PipelineServerApp
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        static readonly string[] Anonymous = { "Login", "RefreshToken", "SendPasswordResetCode", "CheckPasswordResetCode", "ResetUserPasswordWithTwoFactor", "SendEmployeeNumber", "JobListing", "AllLocations" };

        public static void Main(string[] args) => Build(args).Run();

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var urls = builder.Configuration["urls"] ?? DefaultUrl;
            foreach (var url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var host = new Uri(url.Replace("*", "0.0.0.0").Replace("+", "0.0.0.0")).Host;
                if (host != "localhost" && !(IPAddress.TryParse(host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip)))
                {
                    throw new ArgumentException($"The Pipeline server stand-in binds to 127.0.0.1 only, not {url}");
                }
            }
            builder.WebHost.UseUrls(urls);
            var store = new Store(builder.Configuration["SeedFile"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"),
                builder.Configuration.GetValue("TokenLifetimeSeconds", 300), builder.Configuration.GetValue("RefreshTokenLifetimeSeconds", 7 * 24 * 3600));
            builder.Services.AddSingleton(store);
            var app = builder.Build();

            var gate = new SemaphoreSlim(1);
            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try
                {
                    var path = context.Request.Path.Value ?? "";
                    if (path.StartsWith("/api/Pipeline/", StringComparison.OrdinalIgnoreCase) && !Anonymous.Any(a => path.Equals("/api/Pipeline/" + a, StringComparison.OrdinalIgnoreCase)))
                    {
                        var header = context.Request.Headers.Authorization.ToString();
                        var emp = header.StartsWith("Bearer ") ? store.Authenticate(header.Substring(7).Trim()) : null;
                        if (emp == null)
                        {
                            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                            return;
                        }
                        context.Items["emp"] = emp;
                    }
                    await next();
                }
                finally
                {
                    gate.Release();
                }
            });

            var api = app.MapGroup("api/Pipeline");
            MapAccount(api, store);
            MapTime(api, store);
            MapCompany(api, store);
            return app;
        }

        public static async Task<WebApplication> StartAsync(string url = "http://127.0.0.1:0", params string[] args)
        {
            var app = Build(args.Concat(new[] { "--urls", url }).ToArray());
            await app.StartAsync();
            return app;
        }

        public static string Address(this WebApplication app) =>
            app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/') + "/";

        static Employee Me(HttpContext context) => (Employee)context.Items["emp"];

        static ServiceResponse<T> Ok<T>(T data) => new ServiceResponse<T> { Data = data };

        static ServiceResponse<T> Fail<T>(string message, T data = default) => new ServiceResponse<T> { Data = data, DataSuccess = false, DataMessage = message };
    }
}
