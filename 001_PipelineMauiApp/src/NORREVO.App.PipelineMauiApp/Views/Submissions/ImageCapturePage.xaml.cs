/*
 * Page code that creates one ImageScanner view model as its binding context and forwards button
 * clicks to it: true asks it to capture an image, false to select one, and submit is skipped while
 * the model reports busy.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;
namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class ImageCapturePage : ContentPage
    {
        private readonly ImageScanner viewModel;
        public ImageCapturePage()
        {
            InitializeComponent();
            // Bindings and click handlers share this one instance, so their state stays the same.
            BindingContext = viewModel = new ImageScanner();
        }

        private async void SubmitOnClicked(object sender, EventArgs e)
        {
            Console.WriteLine("Submit clicked");
            if (viewModel.IsBusy)
                return;
            await viewModel.Submit();
        }

        private async void OnCaptureImageClicked(object sender, EventArgs e)
        {
            await viewModel.CaptureOrSelectImageAsync(true);
        }

        private async void OnSelectImageClicked(object sender, EventArgs e)
        {
            await viewModel.CaptureOrSelectImageAsync(false);
        }
    }
}
