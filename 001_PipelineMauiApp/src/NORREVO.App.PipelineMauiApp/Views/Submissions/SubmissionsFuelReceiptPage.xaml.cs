/*
 * Code-behind for the fuel receipt form. It creates the view model around a new receipt dated
 * today and forwards field, equipment, image and submit events to it.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.Common;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class SubmissionsFuelReceiptPage : ContentPage
{
    private readonly SubmissionsFuelReceiptViewModel viewModel;

    public SubmissionsFuelReceiptPage()
    {
        InitializeComponent();
        BindingContext = viewModel = new SubmissionsFuelReceiptViewModel(new FuelTransactionEntity { ReceiptDate = DateTime.Today });
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        viewModel.OnAppearing();
    }

    private async void OnDataChanged(object sender, EventArgs e)
    {
        await viewModel.ValidateData(true, false);
    }

    /// <summary>
    /// The equipment check runs before the same validation that OnDataChanged performs.
    /// </summary>
    private async void OnEquipmentChanged(object sender, EventArgs e)
    {
        await viewModel.CheckEquipmentItems();
        await viewModel.ValidateData(true, false);
    }

    private async void OnCaptureImageClicked(object sender, EventArgs e)
    {
        await viewModel.CaptureOrSelectImageAsync(true);
    }

    private async void OnSelectImageClicked(object sender, EventArgs e)
    {
        await viewModel.CaptureOrSelectImageAsync(false);
    }

    private async void SubmitOnClicked(object sender, EventArgs e)
    {
        // Validation runs again on submit, and any non-blank message blocks it.
        string msg = await viewModel.ValidateData(true, false);
        if (msg.IsNotNullOrEmptyOrWhitespace())
        {
            await DisplayAlert("Error", msg, "OK");
            return;
        }

        // The success alert and the pop to the root of the stack happen only when the submit
        // succeeds; a false result leaves the form open.
        if (await viewModel.SubmitFuelReceipt())
        {
            await DisplayAlert("Success", "Fuel receipt submitted", "OK");
            await Navigation.PopToRootAsync();
        }
    }
}
