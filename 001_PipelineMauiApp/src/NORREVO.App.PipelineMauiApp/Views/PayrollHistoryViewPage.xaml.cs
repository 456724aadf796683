/*
 * Page that builds its own view model, binds to it, and forwards each appearance to the view
 * model's OnAppearing.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class PayrollHistoryViewPage : ContentPage
    {
        public PayrollHistoryViewPage()
        {
            InitializeComponent();
            BindingContext = ViewModel = new PayrollHistoryViewViewModel();
        }

        PayrollHistoryViewViewModel ViewModel { get; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs every time the page appears, not only after construction.
            ViewModel.OnAppearing();
        }
    }
}
