/*
 * Creates a PayrollEntryListViewModel, binds it to the page and passes each appearance of the page
 * on to it.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class PayrollEntryListPage : ContentPage
{
    PayrollEntryListViewModel ViewModel { get; }
    
    public PayrollEntryListPage()
    {
        InitializeComponent();

        // The same instance is kept in ViewModel so OnAppearing reaches the bound object.
        BindingContext = ViewModel = new PayrollEntryListViewModel();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await ViewModel.OnAppearing();
    }
}
