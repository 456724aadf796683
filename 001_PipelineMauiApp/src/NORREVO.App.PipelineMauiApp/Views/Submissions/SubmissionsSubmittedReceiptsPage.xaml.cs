/*
 * Shows the submitted fuel receipts and lets the user delete them. The view model is both the
 * page's binding context and its field, the list reloads each time the page appears, and a delete
 * animates the button, removes the tapped row's transaction through the view model, then reloads
 * the list and shows an alert.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class SubmissionsSubmittedReceiptsPage : ContentPage
    {
        private SubmissionsFuelReceiptViewModel viewModel;
        public SubmissionsSubmittedReceiptsPage()
        {
            InitializeComponent();
            // The chained assignment keeps the field and BindingContext on one instance, so loads
            // and deletes act on what the UI binds to.
            BindingContext = viewModel = new SubmissionsFuelReceiptViewModel(new Entities.FuelTransactionEntity());
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so returning to the page refreshes the list.
            viewModel.LoadReceipts();
        }
        private async void DeleteOnClicked(object sender, EventArgs e)
        {
            await AnimateButton(sender as VisualElement);
            if (sender is BindableObject bindable)
            {
                // The button inherits its row's binding context, so a sender bound to anything
                // else does nothing.
                if (bindable.BindingContext is Models.FuelReceiptItem item)
                {
                    if (await viewModel.DeleteFuelReceipt(item.Transaction))
                    {
                        viewModel.LoadReceipts();  // Reload the list
                        await DisplayAlert("Success", "Receipt deleted", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Error", "Failed to delete receipt", "OK");
                    }
                }
            }
        }
        private async Task AnimateButton(VisualElement? button)
        {
            if (button != null)
            {
                // The two 50 ms steps are awaited, so the delete starts about 100 ms after the
                // tap.
                await button.ScaleTo(0.9, 50);   // Animate the button by scaling it down
                await button.ScaleTo(1.0, 50);   // Scale back to original size
            }
        }
        private void DeleteOnClicked(object sender, TappedEventArgs e)
        {

        }
    }
}
