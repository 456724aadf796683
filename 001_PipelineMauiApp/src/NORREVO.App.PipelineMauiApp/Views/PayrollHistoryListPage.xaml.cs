/*
 * Creates a payroll-history view model, binds the page to it, and passes each page appearance on
 * to that model.
 */
using Microsoft.Maui.Controls;
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class PayrollHistoryListPage : ContentPage
    {
        public PayrollHistoryListPage()
        {
            InitializeComponent();
            // The same instance serves as binding context and ViewModel, so OnAppearing reaches
            // the object the XAML bindings read.
            BindingContext = ViewModel = new PayrollHistoryListViewModel();
        }

        PayrollHistoryListViewModel ViewModel { get; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }
    }
}
