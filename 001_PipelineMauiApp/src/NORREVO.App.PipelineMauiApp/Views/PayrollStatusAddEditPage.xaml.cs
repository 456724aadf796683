/*
 * Code-behind that creates its own view model and forwards page appearance and two UI events to
 * it.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class PayrollStatusAddEditPage
{
    public PayrollStatusAddEditPage()
    {
        InitializeComponent();
        // One instance serves as both binding context and handler target, so handlers act on the
        // bound data.
        BindingContext = ViewModel = new PayrollStatusAddEditViewModel();
    }

    PayrollStatusAddEditViewModel ViewModel { get; }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Called after the base page handling on each appearance.
        ViewModel.OnAppearing();
    }

    void CheckDataAgain(object sender, EventArgs e)
    {
        ViewModel.CheckData();
    }

    void ClearSupervisor(object sender, EventArgs e)
    {
        ViewModel.ClearSupervisor();
    }
}
