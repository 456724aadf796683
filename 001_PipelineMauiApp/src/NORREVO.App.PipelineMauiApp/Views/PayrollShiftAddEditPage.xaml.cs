/*
 * Creates one view model as both binding context and held property, then forwards page appearance
 * and an event handler's call to it.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class PayrollShiftAddEditPage : ContentPage
{
    public PayrollShiftAddEditPage()
    {
        InitializeComponent();

        // Assigning one instance to both keeps the bindings and the forwarded calls on the same
        // state.
        BindingContext = ViewModel = new PayrollShiftAddEditViewModel();
    }

    PayrollShiftAddEditViewModel ViewModel { get; }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        ViewModel.OnAppearing();
    }

    private void CheckDataAgain(object sender, EventArgs e)
    {
        ViewModel.CheckData();
    }
}
