/*
 * Hosts the app's shell navigation. It handles the flyout menu's support-email and logout
 * commands, and shows or hides flyout entries by login state and by capability flags in the shared
 * global data. OnAppearing and logout both call RefreshFlyoutItemsVisible, which reads
 * Shell.Current and so expects this page to be the current shell.
 */
using DevExpress.Maui.Controls;
using NORREVO.App.PipelineMauiApp.Effects;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.ViewModels;
using System.Web;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class MainPage : Shell
{
	public MainPage()
	{
		InitializeComponent();
        // The same view model instance serves as the binding context and is kept in ViewModel so
        // OnAppearing can forward to it.
        BindingContext = ViewModel = new MainViewModel();
	}

    MainViewModel ViewModel { get; }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.OnAppearing();

        await RefreshFlyoutItemsVisible();
    }

    private async void OnMenuItemClicked(object sender, EventArgs e)
    {
        // Items are matched by their visible text, and any other text falls through and does
        // nothing.
        switch (((MenuItem)sender).Text)
        {
            case "Contact Support":
                if (Email.Default.IsComposeSupported)
                {
                    EmailMessage message = new()
                    {
                        Subject = $"Pipeline Support",
                        Body = $"Support ticket created \r\n\r\n Please detail your problem below:\r\n",
                        BodyFormat = EmailBodyFormat.PlainText,
                        To = new List<string> { "support@pipeline-help.example" },
                    };

                    await Email.Default.ComposeAsync(message);
                }
                else
                {
                    await DisplayAlert("Error", "Email not supported on this device", "OK");
                }
                break;

            case "Logout":
                await PipelineAppWebClient.Client.Logout();
                // Refreshing after logout sees an unauthenticated client and hides every flyout
                // item before navigating home.
                await RefreshFlyoutItemsVisible();
                await Shell.Current.GoToAsync("//HomePage");
                break;
        }
    }

    public static async Task RefreshFlyoutItemsVisible()
    {
        // This cast throws if the current shell is not a MainPage.
        var mainShell = (MainPage)Shell.Current;
        var authenticated = await PipelineAppWebClient.Client.IsAuthenticated();

        // This blanket pass is narrowed by the lines below. For example, when authenticated but
        // Timesheets is false, the timesheet item ends up hidden.
        foreach (var item in mainShell.Items)
        {
            if (item is FlyoutItem flyItem)
            {
                flyItem.FlyoutItemIsVisible = authenticated;
            }
        }

        // When not authenticated, && short-circuits, so the capability data is never read.
        mainShell.flyoutTimeSheet.FlyoutItemIsVisible = authenticated && DataStore.GlobalData.PactInformation.Capabilities.Timesheets;
        mainShell.flyoutTimeOffRequests.FlyoutItemIsVisible = authenticated && DataStore.GlobalData.PactInformation.Capabilities.VacationRequests;
        mainShell.flyoutItemApproveTimesheets.FlyoutItemIsVisible = authenticated && (DataStore.GlobalData.PactInformation.Capabilities.IsTimeApprover || DataStore.GlobalData.PactInformation.Capabilities.IsSupervisor);
        mainShell.flyoutItemDoorAccess.FlyoutItemIsVisible = authenticated && DataStore.GlobalData.PactInformation.Capabilities.DoorAccess;
        mainShell.flyoutItemContacts.FlyoutItemIsVisible = authenticated && DataStore.GlobalData.PactInformation.Capabilities.Contacts;
        mainShell.flyoutItemPipeMillProduction.FlyoutItemIsVisible = authenticated && DataStore.GlobalData.PactInformation.Capabilities.PipeMill;
        mainShell.flyoutItemEmployeeScheduleList.FlyoutItemIsVisible = authenticated && DataStore.GlobalData.PactInformation.Capabilities.MyCalendar;
    }
}
