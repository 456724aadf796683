/*
 * Code-behind for a notification detail page that creates its own view model as binding context,
 * forwards appearing and disappearing events to it, and opens the notification's link in the
 * browser on tap, or shows an error alert when no link is set.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NotificationDetailPage
{
    private NotificationDetailViewModel ViewModel { get; }

    public NotificationDetailPage()
    {
        InitializeComponent();

        // One instance serves as both binding context and lifecycle target.
        BindingContext = ViewModel = new NotificationDetailViewModel();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ViewModel.OnDisappearing();
    }

    private async void URL_Tapped(object sender, TappedEventArgs e)
    {
        if (ViewModel.Notification != null
          && !string.IsNullOrEmpty(ViewModel.Notification.URL))
        {
            await Browser.OpenAsync(ViewModel.Notification.URLLink ?? "");
        }
        else
        {
            await DisplayAlert("Error", "No website found", "OK");
        }
    }
}
