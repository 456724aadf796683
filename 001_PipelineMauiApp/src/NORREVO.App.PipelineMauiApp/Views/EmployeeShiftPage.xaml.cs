/*
 * A MAUI page creates its own view model, uses it as the binding context, and passes each
 * appearance event on to it.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class EmployeeShiftPage : ContentPage
    {
        private EmployeeShiftViewModel ViewModel { get; }
        public EmployeeShiftPage()
        {
            InitializeComponent();
            // One assignment makes the bindings and the ViewModel property share one instance.
            BindingContext = ViewModel = new EmployeeShiftViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }
    }
}
