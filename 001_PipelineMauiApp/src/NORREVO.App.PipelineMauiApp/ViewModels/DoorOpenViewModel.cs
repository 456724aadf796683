/*
 * Drives the door-open page: it loads one door access capability by id, fills the display texts
 * and icons, and sends an open request on a button press. GetCurrentLocationAsync writes
 * LocationError and ShowError; these flags disable the button after loading and make later presses
 * do nothing. A request reaches the server only within 0.5 km of a fixed reference point or when
 * the door allows remote access, and the reply text picks the alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices.Sensors;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class DoorOpenViewModel : BaseViewModel, IQueryAttributable
{
    public const string ViewName = "DoorOpenPage";

    private string doorText = string.Empty;
    private string doorGateText = string.Empty;
    private string text = string.Empty;
    private string icon = string.Empty;
    private string iconRemote = string.Empty;
    private string locationError = string.Empty;
    private string iconError = string.Empty;
    private bool showError = false;
    private bool buttonEnabled = true;
    /// <summary>
    /// Fixed reference point for the 0.5 km distance check in OnOpenButton.
    /// </summary>
    private Location locationEdmontonOffice = new(53.488808, -113.379520);
    /// <summary>
    /// Holds the last successful fix; if a refresh returns null, the previous value is kept.
    /// </summary>
    private Location locationCurrent = new();
    /// <summary>
    /// Starts an hour in the past, so the first press with no fix taken at load always fetches a
    /// location, because more than 5 minutes have elapsed.
    /// </summary>
    private DateTime locationDateTime = DateTime.Now.AddHours(-1);

    public ICommand OpenButton { get; }

    public DoorAccessCapabilitiesEntity DoorAccessCapabilities { get; set; }

    public DoorOpenViewModel()
    {
        OpenButton = new Command(OnOpenButton);
    }

    private async void OnOpenButton()
    {
        // While a location error is showing, a press does nothing and shows no alert.
        if (ShowError == false)
        {
            // If the check location was more than 5 minutes ago try the check again.
            if ((DateTime.Now - locationDateTime).TotalMinutes > 5)
                locationCurrent = await GetCurrentLocationAsync() ?? locationCurrent;
            // Example: a device 0.3 km from the reference point passes. At 0.8 km it passes only
            // if AllowRemoteAccess is true; otherwise the Too Far Away alert shows without
            // contacting the server.
            if (GeoData.CalculateDistanceKm(locationCurrent.Latitude, locationCurrent.Longitude, locationEdmontonOffice.Latitude, locationEdmontonOffice.Longitude) <= .5 || DoorAccessCapabilities.AllowRemoteAccess == true)
            {
                DoorAccessRequestContainer request = new DoorAccessRequestContainer
                {
                    Capability = DoorAccessCapabilities,
                    Latitude = locationCurrent.Latitude,
                    Longitude = locationCurrent.Longitude
                };

                var response = await PipelineAppWebClient.Client.OpenDoor(request);

                if (response.Success == true)
                {
                    // Success is any reply containing APPROVED in any letter case, or the exact
                    // text for a door without stored coordinates; only then does the page navigate
                    // back.
                    if (response.Data.ToString().ToUpper().Contains("APPROVED") || response.Data.ToString() == "Door does not have a latitude or longitude")
                    {
                        await Shell.Current.CurrentPage.DisplayAlert("Successful", "Request sent to Building Security System", "Thank You");
                        await Navigation.GoBackAsync();
                    }
                    else if (response.Data.ToString() == "Too far from the door.")
                    {
                        // This reply is matched exactly, so different wording or case falls
                        // through to the generic failure alert.
                        await Shell.Current.CurrentPage.DisplayAlert("Too Far Away", "Sorry, Request Failed", "Close");

                    }
                    else
                    {
                        await Shell.Current.CurrentPage.DisplayAlert("Failed", "Sorry, Request Failed", "Close");
                    }
                }
                else
                {
                    // A reply with Success false gets the same generic failure alert.
                    await Shell.Current.CurrentPage.DisplayAlert("Failed", "Sorry, Request Failed", "Close");
                }
            }
            else
            {
                await Shell.Current.CurrentPage.DisplayAlert("Too Far Away", "Sorry, Request Failed", "Close");
            }
        }
    }

    public string DoorText
    {
        get => doorText;
        set => SetProperty(ref doorText, value);
    }

    public string DoorGateText
    {
        get => doorGateText;
        set => SetProperty(ref doorGateText, value);
    }

    public string Icon
    {
        get => icon;
        set => SetProperty(ref icon, value);
    }

    public string IconRemote
    {
        get => iconRemote;
        set => SetProperty(ref iconRemote, value);
    }

    public string LocationError
    {
        get => locationError;
        set => SetProperty(ref locationError, value);
    }

    public string IconError
    {
        get => iconError;
        set => SetProperty(ref iconError, value);
    }

    public bool ShowError
    {
        get => showError;
        set => SetProperty(ref showError, value);
    }

    public bool ButtonEnabled
    {
        get => buttonEnabled;
        set => SetProperty(ref buttonEnabled, value);
    }

    /// <summary>
    /// Looks the door up in DoorAccessDataStore. A missing door, or one with an empty description,
    /// gets error placeholders and a disabled button instead.
    /// </summary>
    public async Task LoadItemId(string id)
    {
        try
        {
            var item = await DoorAccessDataStore.GetItemAsync(id);

            if (item != null && string.IsNullOrEmpty(item.DoorDescription) == false)
            {
                Title = item.DoorDescription;
                DoorAccessCapabilities = item;
                DoorText = item.DoorDescription;
                // Example: a description of North Gate contains GATE after upper-casing, so the
                // button reads Open Gate; anything else reads Open Door.
                DoorGateText = item.DoorDescription.ToUpper().Contains("GATE") == true ? "Open Gate" : "Open Door";
                Icon = item.Icon;
                IconRemote = item.IconRemote;
                LocationError = item.Icon;
                IconError = "\uE000";
                if (item.AllowRemoteAccess == false)
                {
                    // Only doors without remote access need a fix at load. The timestamp lets
                    // presses in the next 5 minutes reuse it, and a failed fetch relabels and
                    // disables the button.
                    locationCurrent = await GetCurrentLocationAsync();
                    locationDateTime = DateTime.Now;
                    if (this.ShowError == true)
                    {
                        DoorGateText = "--Location Error--";
                    }
                    ButtonEnabled = !this.ShowError ? true : false;
                }
                else
                {
                    ButtonEnabled = true;
                }
            }
            else
            {
                Title = "Error Finding Door";
                DoorAccessCapabilities = new DoorAccessCapabilitiesEntity();
                DoorText = "Error Finding Door";
                Icon = "\uE000";
                IconRemote = "\uE000";
                LocationError = "Error Finding Door";
                IconError = "\uE000";
                ButtonEnabled = false;
            }
        }
        catch (Exception ex)
        {
            // Any lookup failure disables the button and shows the exception message.
            ButtonEnabled = false;
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
        }
    }

    public override async Task InitializeAsync(object parameter)
    {
        await LoadItemId(parameter as string);
    }

    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // The query must carry an id key; its value is URL-decoded before the lookup.
        string itemId = System.Web.HttpUtility.UrlDecode(query["id"] as string);
        await LoadItemId(itemId);
    }

    /// <summary>
    /// Returns the device fix at medium accuracy, or null when none is available, and sets
    /// ShowError on every outcome. For example, a 150 m fix is still returned but sets the error
    /// message and ShowError.
    /// </summary>
    public async Task<Location> GetCurrentLocationAsync()
    {
        try
        {
            var request = new GeolocationRequest(GeolocationAccuracy.Medium);
            var location = await Geolocation.GetLocationAsync(request);

            if (location != null)
            {
                if (location.Accuracy > 100)
                {
                    LocationError = "Location accuracy greater than 100m and can not be used.";
                    this.ShowError = true;
                }
                else
                {
                    this.ShowError = false;
                }

                return location;
            }
            else
            {
                LocationError = "Device isn't returning a GPS location.";
                this.ShowError = true;
            }
        }
        catch (FeatureNotSupportedException)
        {
            LocationError = "Feature not supported on device";
            this.ShowError = true;

        }
        catch (PermissionException)
        {
            LocationError = "Location permission denied\nYou Need to grant location access to the\nPipeline App To Use This Feature";
            this.ShowError = true;
        }
        catch (Exception)
        {
            // Unable to get location
            LocationError = "Error trying to get location";
            this.ShowError = true;
        }

        return null;
    }
}
