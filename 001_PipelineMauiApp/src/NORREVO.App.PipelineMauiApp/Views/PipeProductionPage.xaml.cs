/*
 * Code-behind for the pipe production page: one view model serves as the binding context, is
 * notified on appearing, and reloads when refresh is tapped.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class PipeProductionPage : ContentPage
{
    public PipeProductionPage()
    {
        InitializeComponent();
        BindingContext = ViewModel = new PipeProductionViewModel();
    }

    PipeProductionViewModel ViewModel { get; }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.OnAppearing();
    }

    private async void OnRefreshClicked(object sender, EventArgs e)
    {
        await ViewModel.LoadDataAsync(true);
    }
}
