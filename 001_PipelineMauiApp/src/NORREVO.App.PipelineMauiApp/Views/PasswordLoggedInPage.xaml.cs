/*
 * Creates and binds its own view model, then tells it each time the page appears.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class PasswordLoggedInPage : ContentPage
{
    public PasswordLoggedInPage()
    {
        InitializeComponent();
        // Stored separately so OnAppearing can reach it without casting BindingContext.
        BindingContext = ViewModel = new PasswordLoggedInViewModel();
    }

    PasswordLoggedInViewModel ViewModel { get; }

    private void CheckDataAgain(object sender, EventArgs e)
    {
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.OnAppearing();
    }
}
