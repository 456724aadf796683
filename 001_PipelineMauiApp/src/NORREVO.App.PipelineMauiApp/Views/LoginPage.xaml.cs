/*
 * Binds the page to a login view model whose Loading runs each time the page appears. The button
 * handler sends the entered user name and password through the shared web client, then goes to the
 * logged-in home page or shows a failure popup.
 */
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LoginPage : ContentPage
{
    private LoginViewModel _Model;

    public LoginPage()
    {
        InitializeComponent();

        BindingContext = _Model = new LoginViewModel();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

		await _Model.Loading();
    }

    protected async void OnButtonClicked(object sender, EventArgs e)
    {
        // IsBusy drops taps while a login is running, and the finally clears it even if the login
        // call throws.
        if (!_Model.IsBusy)
        {
            _Model.IsBusy = true;

            try
            {
                // Only the login button does any work; any other sender just sets and clears
                // IsBusy.
                if (sender == loginButton)
                {
                    // Login form button.
                    if (await PipelineAppWebClient.Client.LoginUserPassword(_Model.UserName, _Model.Password))
                    {
                        await MainPage.RefreshFlyoutItemsVisible();

                        await Shell.Current.GoToAsync("//HomeLoggedInPage");
                    }
                    else
                    {
                        Popup.Content = new Label() {Text = "Login Failed"};
                        Popup.IsOpen = true;
                    }
                }
            }
            finally
            {
                _Model.IsBusy = false;
            }
        }
    }

}
