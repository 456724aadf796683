/*
 * Shows submitted meter readings through a view model that also serves as the page's binding
 * context. Readings reload whenever the page appears. The delete handler animates the tapped
 * button, deletes that row's reading, then reloads and reports the outcome.
 */
namespace NORREVO.App.PipelineMauiApp.Views;


using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.Entities;


public partial class SubmissionsSubmittedReadingsPage : ContentPage
{
    SubmissionsReadingsViewModel viewModel;
    public SubmissionsSubmittedReadingsPage()
	{
		InitializeComponent();
        BindingContext = viewModel = new SubmissionsReadingsViewModel();
    }

    protected override void OnAppearing()
    {
        viewModel.LoadReadings();
    }

    private async void DeleteOnClicked(object sender, EventArgs e)
    {
        await AnimateButton(sender as VisualElement);

        // The reading is the tapped element's binding context, so any other context silently does
        // nothing.
        if (sender is BindableObject { } obj && obj.BindingContext is EquipMeterReadingEntity reading)
        {
            if (await viewModel.DeleteReading(reading))
            {
                viewModel.LoadReadings();
                await DisplayAlert("Success", "Reading deleted", "OK");
            }
            else
            {
                await DisplayAlert("Error", "Failed to delete reading", "OK");
            }
        }
    }

    /// <summary>
    /// Shrinks to 90% and back, 50 ms each way; null is skipped.
    /// </summary>
    private async Task AnimateButton(VisualElement button)
    {
        if (button != null)
        {
            await button.ScaleTo(0.9, 50, Easing.Default);
            await button.ScaleTo(1.0, 50, Easing.Default);
        }
    }
}
