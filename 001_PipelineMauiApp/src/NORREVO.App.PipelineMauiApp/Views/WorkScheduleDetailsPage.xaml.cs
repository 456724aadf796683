/*
 * Page that makes its own WorkScheduleDetailsViewModel the binding context and calls its
 * OnAppearing each time the page shows.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class WorkScheduleDetailsPage : ContentPage
    {
        private WorkScheduleDetailsViewModel ViewModel { get; }

        public WorkScheduleDetailsPage()
        {
            InitializeComponent();
            BindingContext = ViewModel = new WorkScheduleDetailsViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }
    }
}
