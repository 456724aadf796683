/*
 * Page code-behind that creates its view model once as the binding context, reloads equipment each
 * time the page appears, and passes button events to that view model.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class SubmissionsSubmitReadingPage : ContentPage
{
	SubmissionsReadingsViewModel viewModel;
    public SubmissionsSubmitReadingPage()
	{
		InitializeComponent();
       
        BindingContext = viewModel = new SubmissionsReadingsViewModel();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        viewModel.LoadEquipment();
    }

    async void SubmitOnClicked(object sender, EventArgs e)
    {
        var success = await viewModel.SubmitReading();
        // A false result keeps the user on this page, while a successful submit pops back to the
        // navigation root.
        if (success)
        {
            await Navigation.PopToRootAsync();
        }
    }

    async void CheckEquipment(object sender, EventArgs e)
    {
        await viewModel.CheckEquipmentItems();
    }
}
