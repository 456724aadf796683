/*
 * Shows the app name, version, employee, device, OS, device ID and server address as labelled
 * rows, with the page itself as the binding context. It also lets the user email those same rows
 * to the support address. The rows are built once in the constructor from GlobalData and the web
 * client, so later changes appear only on a new page instance.
 */
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using System.Collections.ObjectModel;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class AppInformationPage : ContentPage
{
    public ObservableCollection<BasicItem> Items { get; set; }

    public AppInformationPage()
    {
        InitializeComponent();

        // Each row's Header and Description1 are also what the email body lists.
        Items = [
            new() { Header = "App", Description1 = GlobalData.AppInformation.AppName, FaIcon = "\uE88E" },
            new() { Header = "Version", Description1 = $"{GlobalData.AppInformation.AppVersion} ({GlobalData.AppInformation.AppBuildNumber})", FaIcon = "\uE923" },
            new() { Header = "Employee", Description1 = $"{GlobalData.PactInformation.Employee.Name} {GlobalData.PactInformation.EmployeeCorpId}".Trim(), FaIcon = "\uE7FD" },
            new() { Header = "Device", Description1 = $"{GlobalData.DeviceInformation.DeviceManufacturer} {GlobalData.DeviceInformation.DeviceModel}", FaIcon = "\uE32C" },
            new() { Header = "Operating System", Description1 = $"{GlobalData.DeviceInformation.DevicePlatform} {GlobalData.DeviceInformation.DeviceOsVersion}", FaIcon = "\uE1B1" },
            new() { Header = "Device ID", Description1 = GlobalData.DeviceInformation.DUserIdPact, FaIcon = "\uE8E8" },
            new() { Header = "Server", Description1 = PipelineAppWebClient.Client.BaseAddress?.ToString() ?? string.Empty, FaIcon = "\uE875" }
        ];

        BindingContext = this;
    }

    private async void OnSendClicked(object sender, EventArgs e)
    {
        // On devices that can't compose email, the user gets an alert and no message is created.
        if (!Email.Default.IsComposeSupported)
        {
            await DisplayAlert("Error", "Email not supported on this device", "OK");
            return;
        }

        await Email.Default.ComposeAsync(new EmailMessage
        {
            Subject = GlobalData.PactInformation.SupportSubject,
            Body = GlobalData.PactInformation.SupportBody + "\r\n" + string.Join("\r\n", Items.Select(x => $"{x.Header}: {x.Description1}")),
            BodyFormat = EmailBodyFormat.PlainText,
            To = new List<string> { GlobalData.PactInformation.SupportEmail }
        });
    }
}
