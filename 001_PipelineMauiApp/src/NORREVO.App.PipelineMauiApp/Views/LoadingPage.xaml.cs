/*
 * Sends the user on when this page is shown: a signed-out user goes to the home page, while a
 * signed-in user gets the flyout refreshed and goes to the logged-in home page.
 */
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class LoadingPage : ContentPage
{
	private readonly AuthService _authService;

    public LoadingPage(AuthService authService)
	{
		InitializeComponent();
		_authService = authService;
	}

	protected override async void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);

        // Returns early so the flyout refresh runs only for a signed-in user.
        if (!await _authService.IsAuthenticatedAsync())
		{
			await Shell.Current.GoToAsync("//HomePage");

			return;
		}

		await MainPage.RefreshFlyoutItemsVisible();

		await Shell.Current.GoToAsync("//HomeLoggedInPage");
	}
}
