/*
 * Code-behind page that builds its own view model, binds to it, forwards the page's appearing
 * event to it, and re-runs its data check from several input events.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class PayrollItemAddEditPage : ContentPage
    {
        public PayrollItemAddEditPage()
        {
            InitializeComponent();

            // One instance serves as both binding context and handler target, so the handlers
            // check the same data the bindings edit.
            BindingContext = ViewModel = new PayrollItemAddEditViewModel();
        }
        private PayrollItemAddEditViewModel ViewModel { get; }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.OnAppearing();
        }

        private void CheckDataAgain(object sender, EventArgs e)
        {
            ViewModel.CheckData();
        }
        /// <summary>
        /// Overload so the same handler name fits focus events as well as plain ones.
        /// </summary>
        private void CheckDataAgain(object sender, FocusEventArgs e)
        {
            ViewModel.CheckData();
        }
        private void CostCodeChanged(object sender, EventArgs e)
        {
            ViewModel.CheckData();
        }
    }
}
