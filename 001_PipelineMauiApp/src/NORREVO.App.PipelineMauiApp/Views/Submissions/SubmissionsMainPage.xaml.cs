/*
 * Shows a fixed menu of submission tiles and turns a tapped tile into navigation. The constructor
 * fills Items and makes the page its own binding context, so the XAML list binds to Items.
 * OnItemTapped reads the selected tile from collectionView and pushes the matching page, or opens
 * an email draft. Clearing the selection, both after a tap and in OnAppearing, leaves no tile
 * highlighted on return so the same tile can be chosen again.
 */
using System.Collections.ObjectModel;
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class SubmissionsMainPage : ContentPage
{
    /// <summary>
    /// Assigned once in the constructor without change notification, so it must be filled before
    /// BindingContext points at this page.
    /// </summary>
    public ObservableCollection<SubmissionType> Items { get; set; }
    private SubmissionsMainViewModel ViewModel { get; }
    
    public SubmissionsMainPage()
    {
        InitializeComponent();
        
        // The binding context set here is replaced at the end of the constructor; the view model
        // instance stays reachable through ViewModel.
        BindingContext = ViewModel = new SubmissionsMainViewModel();
        Items = new()
        {
            new SubmissionType() { Title = "Autoscan Fuel Receipt", Icon = "\uE412", Action = SubmissionAction.ScanReceipt },
            new SubmissionType() { Title = "Manually Fuel Receipt", Icon = "\uE546", Action = SubmissionAction.SubmitReceipt},
            new SubmissionType() { Title = "Transfer Fuel", Icon = "\uEB61", Action = SubmissionAction.TransferFuel},
            new SubmissionType() { Title = "Receipts Submitted", Icon = "\uE8B0", Action = SubmissionAction.SubmittedReceipts},
            new SubmissionType() { Title = "Submit Meter Reading", Icon = "\uE9E4", Action = SubmissionAction.SubmitReading},
            new SubmissionType() { Title = "Meter Readings Submitted", Icon = "\uE865", Action = SubmissionAction.SubmittedReadings},
            new SubmissionType() { Title = "Research and Development", Icon = "\uEA4B", Action = SubmissionAction.ResearchSubmissions},
            new SubmissionType() { Title = "Inventory", Icon = "\uE179", Action = SubmissionAction.Inventory},
            new SubmissionType() { Title = "Radius Records", Icon = "\uF04E", Action = SubmissionAction.RadiusRecords},
        };
        // From here on, XAML bindings resolve against this page, so Items is already populated
        // when they first read it.
        BindingContext = this;
        
    }

    private async void OnItemTapped(object? sender, EventArgs e)
    {
        // The cast gives null when nothing is selected, for example after the selection is cleared
        // below or in OnAppearing.
        var action = collectionView.SelectedItem as SubmissionType;

        if (action is not null)
        {
            // Every case except ResearchSubmissions pushes a fresh page instance, so no page state
            // carries over between taps.
            switch(action.Action)
            {
                case SubmissionAction.ScanReceipt:
                    await Navigation.PushAsync(new ImageCapturePage());
                    break;
                case SubmissionAction.SubmitReceipt:
                    await Navigation.PushAsync(new SubmissionsFuelReceiptPage());
                    break;
                case SubmissionAction.TransferFuel:
                    await Navigation.PushAsync(new SubmissionsFuelTransferPage());
                    break;
                case SubmissionAction.SubmittedReceipts:
                    await Navigation.PushAsync(new SubmissionsSubmittedReceiptsPage());
                    break;
                case SubmissionAction.SubmitReading:
                    await Navigation.PushAsync(new SubmissionsSubmitReadingPage());
                    break;
                case SubmissionAction.SubmittedReadings:
                    await Navigation.PushAsync(new SubmissionsSubmittedReadingsPage());
                    break;
                case SubmissionAction.Inventory:
                    await Navigation.PushAsync(new SubmissionsInventoryListPage());
                    break;
                case SubmissionAction.RadiusRecords:
                    await Navigation.PushAsync(new RadiusRecordListPage());
                    break;
                case SubmissionAction.ResearchSubmissions:
                    // Devices without an email composer get an alert instead, so this tile never
                    // throws for lack of email support.
                    if(Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported)
                    {
                        await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(new Microsoft.Maui.ApplicationModel.Communication.EmailMessage
                        {
                            To = new List<string> { "rad@research.example" },
                            Subject = "Research and Development Submission"
                        });
                    }
                    else
                    {
                        await DisplayAlert("Error", "Email not supported on this device", "OK");
                    }
                    break;
            }
            //Reset Item
            collectionView.SelectedItem = null;
        }
    }

    protected override void OnAppearing()
    {
        // Runs again when a pushed page is popped, which clears the tile that was tapped to open
        // it.
        base.OnAppearing();

        collectionView.SelectedItem = null;
    }
}
