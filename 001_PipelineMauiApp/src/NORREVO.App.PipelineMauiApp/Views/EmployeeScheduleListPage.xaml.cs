/*
 * Page that binds its own EmployeeScheduleListViewModel and calls its OnAppearing each time the
 * page shows.
 */
using DevExpress.Maui.CollectionView;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class EmployeeScheduleListPage : ContentPage
    {
        private EmployeeScheduleListViewModel ViewModel { get; }

        public EmployeeScheduleListPage()
        {
            InitializeComponent();
            BindingContext = ViewModel = new EmployeeScheduleListViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }

        private async void OnItemTapped(object sender, CollectionViewGestureEventArgs e)
        {
            // Only TripleLineItem rows navigate, passing their ItemID to the details view model.
            if (e.Item is TripleLineItem item)
            {
                await ViewModel.Navigation.NavigateToAsync<WorkScheduleDetailsViewModel>(item.ItemID);
            }
        }
    }
}
