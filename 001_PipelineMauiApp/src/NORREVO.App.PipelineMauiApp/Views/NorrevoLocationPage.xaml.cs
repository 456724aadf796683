/*
 * Code-behind that binds the page to one view model, refreshes it whenever the page appears, and
 * opens a popup for the entity whose info button was tapped; the call and directions handlers then
 * use that entity's phone number and coordinates.
 */
using DevExpress.Maui.CollectionView;
using NORREVO.App.PipelineMauiApp.ViewModels;
using Microsoft.Maui.ApplicationModel.Communication;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class NorrevoLocationPage : ContentPage
{
    NorrevoLocationViewModel viewModel = new NorrevoLocationViewModel();

    public NorrevoLocationPage()
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        viewModel.OnAppearing();
    }

    void OnInfoClick(object? sender, EventArgs e)
    {
        // The popup anchor is set even when the sender is not a DXButton.
        viewModel.PlacementTarget = sender;

        if (sender is DevExpress.Maui.Core.DXButton button)
        {   
            viewModel.SelectedEntity = button.CommandParameter as Entities.DispBaseEntity;
            // A toggle, so tapping any info button while the popup is open closes it, even if the
            // selection changes.
            viewModel.IsOpenPopup = !viewModel.IsOpenPopup;
            Console.WriteLine(viewModel.SelectedEntity?.BackPh);
        }
        else 
        {
            Console.WriteLine("Button is null, or CommandParameter could not be cast");
        }
    }
    void OnCallClick(object? sender, EventArgs e)
	{
		var phoneNumber = viewModel.SelectedEntity?.BackPh; 
		Console.WriteLine("Phone number: " + phoneNumber);
        // With no number or no dialer support, nothing happens and the popup stays open.
        if (!string.IsNullOrEmpty(phoneNumber) && Microsoft.Maui.ApplicationModel.Communication.PhoneDialer.Default.IsSupported)
        {
			Console.WriteLine("Calling phone number");
            viewModel.IsOpenPopup = false;
            PhoneDialer.Default.Open(phoneNumber);
        }
	}
	async void OnDirectionsClick(object? sender, EventArgs e)
	{
		// Invariant formatting keeps '.' as the decimal point (e.g. "52.5,13.4"), so the comma
		// separates only latitude and longitude.
		var address = FormattableString.Invariant($"{viewModel.SelectedEntity?.Latitude},{viewModel.SelectedEntity?.Longitude}");
		await Launcher.OpenAsync("https://www.google.com/maps/dir/?api=1&destination=" + address + "&travelmode=driving");
	}
}
