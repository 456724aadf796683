/*
 * Shows the notification list, builds its own view model as the binding context, and passes each
 * page appearance on to it.
 */
using DevExpress.Maui.CollectionView;
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class NotificationListPage : ContentPage
{
    private NotificationListViewModel ViewModel { get; }

    public NotificationListPage()
    {
        InitializeComponent();
        // One instance serves both the bindings and the property, so OnAppearing acts on the
        // object the page shows.
        BindingContext = ViewModel = new NotificationListViewModel();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.OnAppearing();
    }
}
