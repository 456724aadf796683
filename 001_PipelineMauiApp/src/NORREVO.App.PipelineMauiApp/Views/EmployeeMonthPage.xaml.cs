/*
 * Code-behind for a scheduler page: the constructor creates the view model and makes it the
 * binding context, each appearance asks it to load, and each tap on an appointment is handed to
 * it.
 */
using DevExpress.Maui.Scheduler;
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class EmployeeMonthPage : ContentPage
    {
        EmployeeMonthViewModel ViewModel { get; }

        public EmployeeMonthPage()
        {
            InitializeComponent();
            BindingContext = ViewModel = new EmployeeMonthViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await ViewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private async void OnTap(object sender, SchedulerGestureEventArgs e)
        {
            if (e?.AppointmentInfo?.Appointment is null)
                return;

            var info = e.AppointmentInfo;
            
            // The whole AppointmentInfo goes to the view model, not only the description; taps
            // without an appointment return early and never reach here.
            await ViewModel.OnItemClicked(info);
        }
    }
}
