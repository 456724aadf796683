// Stand-in for MAUI's app host (Microsoft.Maui.Hosting, Microsoft.Maui.Controls.Hosting): MauiAppBuilder with a real
// Microsoft.Extensions.DependencyInjection container; Build() publishes the app as IPlatformApplication.Current.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace Microsoft.Maui.Hosting
{
    public interface IFontCollection
    {
        IFontCollection AddFont(string filename, string alias = null);
    }

    public interface IEffectsBuilder
    {
        IEffectsBuilder Add<TEffect, TPlatformEffect>() where TEffect : RoutingEffect;
    }

    public sealed class MauiAppBuilder : IFontCollection, IEffectsBuilder
    {
        internal MauiAppBuilder()
        {
        }

        public IServiceCollection Services { get; } = new ServiceCollection();
        public IList<(string File, string Alias)> Fonts { get; } = new List<(string, string)>();
        public IList<(Type Effect, Type PlatformEffect)> Effects { get; } = new List<(Type, Type)>();

        public MauiAppBuilder ConfigureFonts(Action<IFontCollection> configureDelegate)
        {
            configureDelegate?.Invoke(this);
            return this;
        }

        public MauiAppBuilder ConfigureEffects(Action<IEffectsBuilder> configureDelegate)
        {
            configureDelegate?.Invoke(this);
            return this;
        }

        IFontCollection IFontCollection.AddFont(string filename, string alias)
        {
            // Fonts and effects are only recorded in these lists, not loaded or registered as MAUI
            // does.
            Fonts.Add((filename, alias));
            return this;
        }

        IEffectsBuilder IEffectsBuilder.Add<TEffect, TPlatformEffect>()
        {
            Effects.Add((typeof(TEffect), typeof(TPlatformEffect)));
            return this;
        }

        public MauiApp Build()
        {
            var app = new MauiApp(Services.BuildServiceProvider());
            IPlatformApplication.Current = app;
            return app;
        }
    }

    public sealed class MauiApp : IPlatformApplication, IDisposable
    {
        IApplication _application;

        internal MauiApp(IServiceProvider services)
        {
            Services = services;
        }

        public IServiceProvider Services { get; }

        public IApplication Application => _application ??= Services.GetRequiredService<IApplication>();

        /// <summary>
        /// useDefaults is ignored: unlike MAUI, no default handlers or services are added, so the
        /// container holds only what the app registers.
        /// </summary>
        public static MauiAppBuilder CreateBuilder(bool useDefaults = true) => new();

        public void Dispose() => (Services as IDisposable)?.Dispose();
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    using Microsoft.Maui.Hosting;

    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder) where TApp : class, IApplication
        {
            builder.Services.AddSingleton<TApp>();
            builder.Services.AddSingleton<IApplication>(sp => sp.GetRequiredService<TApp>());
            return builder;
        }
    }
}
