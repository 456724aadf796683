/*
 * Page that binds its own TimeOffBankViewModel and calls its OnAppearing each time it shows.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class TimeOffBankPage : ContentPage
{
    public TimeOffBankPage()
    {
        InitializeComponent();
        BindingContext = ViewModel = new TimeOffBankViewModel();
    }

    private TimeOffBankViewModel ViewModel { get; }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.OnAppearing();
    }
}
