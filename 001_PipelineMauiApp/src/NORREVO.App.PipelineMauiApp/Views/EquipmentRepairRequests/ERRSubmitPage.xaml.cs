/*
 * Lets a user attach images to a repair request for one equipment record and then submit it. A
 * single view model is both the binding context and the target of every event handler. Button and
 * image-tap events are forwarded to that view model. A successful submit returns navigation to the
 * root page.
 */
using DevExpress.Maui.CollectionView;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.App.PipelineMauiApp.ViewModels.EquipmentRepairRequest;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;
public partial class ERRSubmitPage : ContentPage
{
    ERRSubmitViewModel viewModel;
    public ERRSubmitPage(EquipStubEntity equipment)
    {
        InitializeComponent();
        BindingContext = viewModel = new ERRSubmitViewModel(equipment);
    }

    private async void SubmitOnClicked(object sender, EventArgs e)
    {
        Console.WriteLine("Submit clicked");
        if (await viewModel.SubmitAndUploadImageAsync())
        {
            // Navigation happens only when submit and upload report true; otherwise the page stays
            // open with its entered data.
            await Navigation.PopToRootAsync();
        }
    }

    private async void OnCaptureImageClicked(object sender, EventArgs e)
    {
        // The flag picks the source: true captures a new photo, false selects an existing image.
        await viewModel.CaptureOrSelectImageAsync(true);
    }
    private async void OnSelectImageClicked(object sender, EventArgs e)
    {
        await viewModel.CaptureOrSelectImageAsync(false);
    }

    private async void OnImageClicked(object sender, CollectionViewGestureEventArgs e)
    {
        // The cast uses as, so a tapped item of another type is passed on as null.
        var item = e.Item as ImageStreamItem;
        await viewModel.RemoveImage(item);
    }
}
