/*
 * Code-behind for a scheduler page: it creates its own view model and binds to it, has the view
 * model load on every appearance, and forwards taps on appointments to it as the appointment's
 * description string.
 */
using DevExpress.Maui.Scheduler;
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class EmployeeAgendaPage : ContentPage
    {
        EmployeeAgendaViewModel ViewModel { get; }

        public EmployeeAgendaPage()
        {
            InitializeComponent();
            BindingContext = ViewModel = new EmployeeAgendaViewModel();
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
            // Taps on empty cells carry no appointment and are ignored, so Description is never
            // read from null.
            if (e?.AppointmentInfo?.Appointment is null)
                return;

            await ViewModel.OnItemClicked(e.AppointmentInfo.Appointment.Description);
        }
    }
}
