/*
 * Page that makes its own EmpScheduleStatHolidaysViewModel the binding context and calls its
 * OnAppearing each time the page shows.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class EmpScheduleStatHolidaysPage : ContentPage
    {
        private EmpScheduleStatHolidaysViewModel ViewModel { get; }

        public EmpScheduleStatHolidaysPage()
        {
            InitializeComponent();
            BindingContext = ViewModel = new EmpScheduleStatHolidaysViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }
    }
}
