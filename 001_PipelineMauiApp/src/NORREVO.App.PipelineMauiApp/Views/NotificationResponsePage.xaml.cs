/*
 * Builds its own view model, sets it as the page's binding context, and passes appearance and
 * checkbox-change events on to it.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class NotificationResponsePage : ContentPage
{
    private NotificationResponseViewModel ViewModel { get; }
    
    public NotificationResponsePage()
    {
        InitializeComponent();

        BindingContext = ViewModel = new NotificationResponseViewModel();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        ViewModel.OnAppearing();
    }
    
    /// <summary>
    /// The sender and event arguments are dropped, so the view model is only told that a value
    /// changed.
    /// </summary>
    private void CheckChangedAgain(object sender, EventArgs e)
    {
        ViewModel.CheckedValueChanged();
    }
}
