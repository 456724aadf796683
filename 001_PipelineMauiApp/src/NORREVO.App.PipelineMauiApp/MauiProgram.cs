/*
 * Builds the app. It starts error reporting with a DSN read from the SENTRY_DSN environment
 * variable and adds the UI libraries and icon fonts. It then registers the web client, auth and
 * navigation services as singletons, and registers as transient the pages and view models that
 * reflection finds.
 */
using CommunityToolkit.Maui;
using DevExpress.Maui;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.ViewModels;
using Sentry;

namespace NORREVO.App.PipelineMauiApp;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        SentrySdk.Init(o => o.Dsn = Environment.GetEnvironmentVariable("SENTRY_DSN") ?? string.Empty);

        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseDevExpress()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("MaterialIconsOutlined-Regular.otf", "MaterialIconsOutline");
                fonts.AddFont("MaterialIcons-Regular.ttf", "MaterialIcons");
                // The same font file is registered under a second alias, so XAML can use either
                // name.
                fonts.AddFont("MaterialIcons-Regular.ttf", "MaterialIconsReg");
                fonts.AddFont("fa-sharp-light-300.otf", "FaSharpLight");
            });

        // The factory runs once, so every injected consumer gets the client returned at that first
        // resolution.
        builder.Services.AddSingleton(_ => PipelineAppWebClient.Client);
        builder.Services.AddSingleton<AuthService>();
        builder.Services.AddSingleton<NavigationService>();

        // pages and view models, as Shell creates them: each one whose constructor takes only the services above and view models
        foreach (var type in typeof(MauiProgram).Assembly.GetTypes().Where(t => !t.IsAbstract
            && (t.IsSubclassOf(typeof(Page)) || t.IsSubclassOf(typeof(BaseViewModel)))
            && t.GetConstructors().Any(c => c.GetParameters().All(p => p.ParameterType.Namespace == typeof(AuthService).Namespace || p.ParameterType.IsSubclassOf(typeof(BaseViewModel))))))
        {
            // Transient, so each resolution builds a new page or view model.
            builder.Services.AddTransient(type);
        }

        return builder.Build();
    }
}
