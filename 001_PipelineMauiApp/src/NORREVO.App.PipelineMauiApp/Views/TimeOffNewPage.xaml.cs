/*
 * Hosts the new time-off form: it creates its own view model as binding context and forwards page
 * appearance and data re-checks to it.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;
using DevExpress.Maui.Editors;

namespace NORREVO.App.PipelineMauiApp.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TimeOffNewPage : ContentPage
{
    public TimeOffNewPage()
    {
        InitializeComponent();
        // One instance serves both bindings and the handlers below.
        BindingContext = ViewModel = new TimeOffNewViewModel ();
    }
    TimeOffNewViewModel ViewModel { get; }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.OnAppearing();
    }
    void CheckDataAgain(object sender, EventArgs e)
    {
        // Re-runs the view model's data check.
        ViewModel.CheckData();
    }
}
