// Stand-in for CommunityToolkit.Maui's registration call: the app uses no toolkit control or alert, only the
// builder extension MauiProgram makes, so there is nothing to register.
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}
