/*
 * Builds Shell routes from view-model types and navigates, with an optional escaped id query.
 */
namespace NORREVO.App.PipelineMauiApp.Services;

public class NavigationService
{
    public Task NavigateToAsync<TViewModel>(object queryParameter = null)
    {
        // Strips the last nine characters, so ContactsViewModel gives ContactsPage in MainPage's
        // namespace; a shorter name throws.
        string route = $"{typeof(Views.MainPage).Namespace}.{typeof(TViewModel).Name[..^"ViewModel".Length]}Page";

        if (queryParameter != null)
            route += "?id=" + Uri.EscapeDataString(queryParameter.ToString());

        return Shell.Current.GoToAsync(route);
    }

    public Task GoBackAsync() => Shell.Current.GoToAsync("..");
}
