/*
 * Shows landing items from the web client in a data grid and routes row taps to the browser or the
 * view model. Data loads each time the page appears and when the refresh handler fires. Each load
 * rebuilds the grid's collection, and a message item can add unread counts to the title of the
 * Notifications entry in the Shell.
 */
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.Entities;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class HomeLoggedInPage : ContentPage
{
    private ObservableCollection<LandingPageEntity> _landingItems;
    private LandingPageResult _landingPage { get; set; }

    public HomeLoggedInPage()
    {
        InitializeComponent();

        // The same view model instance serves as the binding context and the target of the refresh
        // flag and item handling.
        BindingContext = ViewModel = new HomeLoggedInViewModel();

        ItemTapped = new Command<LandingPageEntity>(OnItemSelected);
        // Row taps on the grid go through this command, so OnItemSelected receives the tapped
        // entity.
        datagrid.RowTapCommand = ItemTapped;
    }

    public Command<LandingPageEntity> ItemTapped { get; }

    async void OnItemSelected(LandingPageEntity item)
    {
        if (item != null)
        {
            // Browser items open their Navigation value externally, Button items do nothing here,
            // and every other type goes to the view model.
            if (item.LandingType == LandingPageType.Browser)
            {
                await Browser.OpenAsync(item.Navigation);
            }
            else if (item.LandingType != LandingPageType.Button)
            {
                await ViewModel.OnItemSelectedVM(item);
            }
        }
    }

    private async Task LoadDataAsync()
    {
        ViewModel.IsRefreshing = true;

        LandingPageRequest request = new LandingPageRequest
        {
            DeviceDescription = GlobalData.DeviceInformation.DeviceModel,
            AppVersion = GlobalData.AppInformation.AppVersion,
            PipelineClient = DeviceInfo.Current.Platform == DevicePlatform.Android ? PipelineClientType.Android : PipelineClientType.iOS
        };

        // This stays null when the Shell has no item with this ClassId, and every later title
        // change checks for that.
        var flyNotifications = Shell.Current.Items.Where(x => x.ClassId == "Notifications").FirstOrDefault();
        bool updatedNotifications = false;

        var response = await PipelineAppWebClient.Client.LandingPage(request);

        if (response.Success)
        {
            var items = await Task.Run(() => response.Data.Items);
            _landingItems = new ObservableCollection<LandingPageEntity>(items);
            _landingPage = response.Data;
            foreach (var item in _landingItems)
            {
                if (item.Title.ToUpper().Contains("MESSAGE"))
                {
                    item.IconGoogle = "\ue0c9";

                    // For example, "Unread: 3\r\nNeeds Response: 1" becomes "(3 & 1)".
                    var notificationsInformation = item.Description.Replace("Unread: ", "(").Replace("\r\nNeeds Response: ", " & ") + ")";

                    // Counts are shown only when an employee with a non-empty ID is set.
                    if (GlobalData.PactInformation.Employee != null && !string.IsNullOrEmpty(GlobalData.PactInformation.Employee.EmployeeID) && flyNotifications is not null)
                    {
                        flyNotifications.Title = $"Notifications {notificationsInformation}";
                        updatedNotifications = true;
                    }
                }
            }
        }
        else
        {
            // A failed response leaves the grid with an empty list.
            _landingItems = new ObservableCollection<LandingPageEntity>();
            _landingPage = new LandingPageResult { };
        }

        // The title goes back to plain "Notifications" when no message item set it, including
        // after a failed response.
        if (flyNotifications is not null && !updatedNotifications)
        {
            flyNotifications.Title = "Notifications";
            updatedNotifications = true;
        }

        datagrid.ItemsSource = _landingItems;
        datagrid.RefreshData();

        ViewModel.IsRefreshing = false;
    }

    HomeLoggedInViewModel ViewModel { get; }

    protected async override void OnAppearing()
    {
        base.OnAppearing();

        ViewModel.OnAppearing();
        // The data reloads on every appearance, not only the first.
        await LoadDataAsync();
        
    }
    private void datagrid_PullToRefresh(object sender, EventArgs e)
    {
    }
    private async void RefreshData(object sender, EventArgs e)
    {
        await LoadDataAsync();
    }
}
