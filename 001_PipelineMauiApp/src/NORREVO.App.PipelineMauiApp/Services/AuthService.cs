/*
 * Client authentication is required first. An active login or a successful stored-login retry then
 * returns true; otherwise it logs out, refreshes flyout visibility and returns false.
 */
using NORREVO.App.PipelineMauiApp.DataStore;

namespace NORREVO.App.PipelineMauiApp.Services;

public class AuthService
{
    public async Task<bool> IsAuthenticatedAsync()
    {
        var client = PipelineAppWebClient.Client;
        if (!await client.IsAuthenticated())
            return false;

        if (GlobalData.ConnectionInformation.IsLoggedIn || await client.StoredLoginTry())
            return true;

        await client.Logout();
        await Views.MainPage.RefreshFlyoutItemsVisible();
        return false;
    }
}
