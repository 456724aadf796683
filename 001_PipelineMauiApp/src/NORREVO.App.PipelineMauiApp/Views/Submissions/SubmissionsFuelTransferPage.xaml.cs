/*
 * Fuel transfer form that reuses the receipt view model with a new transaction dated today. The
 * message from CheckTransferData is shown as a red status on load and after each data or target
 * change. Submitting is refused while that message has visible text.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.Common;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class SubmissionsFuelTransferPage : ContentPage
{
    private readonly SubmissionsFuelReceiptViewModel viewModel;

    public SubmissionsFuelTransferPage()
    {
        InitializeComponent();
        BindingContext = viewModel = new SubmissionsFuelReceiptViewModel(new FuelTransactionEntity { ReceiptDate = DateTime.Today });
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await viewModel.LoadEquipment();
        // Runs the check only after LoadEquipment has finished.
        await CheckTransfer();
    }

    private async Task<string> CheckTransfer()
    {
        string msg = await viewModel.CheckTransferData();
        viewModel.StatusText = msg;
        viewModel.StatusIcon = "\ue002";
        viewModel.StatusIconColor = Colors.Red;
        // The status shows only when the message has visible text; the red icon is set on every
        // call, shown or not.
        viewModel.ShowStatus = msg.IsNotNullOrEmptyOrWhitespace();
        return msg;
    }

    private async void OnDataChanged(object sender, EventArgs e)
    {
        await CheckTransfer();
    }

    private async void OnTransferToChanged(object sender, EventArgs e)
    {
        // A target change reloads the equipment items before checking again.
        await viewModel.CheckEquipmentItems(true);
        await CheckTransfer();
    }

    private async void SubmitOnClicked(object sender, EventArgs e)
    {
        string msg = await CheckTransfer();
        if (msg.IsNotNullOrEmptyOrWhitespace())
        {
            await DisplayAlert("Error", msg, "OK");
            return;
        }

        if (await viewModel.SubmitFuelReceipt())
        {
            await DisplayAlert("Success", "Fuel transfer submitted", "OK");
            // After a successful submit, the navigation stack is popped back to its root page.
            await Navigation.PopToRootAsync();
        }
    }
}
