/*
 * Prepares the login page and the links out of it. Loading clears the password, restores the last
 * user name from secure storage, and makes sure the device has a lasting DUserIdPact identifier,
 * creating and storing one when none exists. The ForgotPassword and ForgotEmployeeNumber commands
 * open PasswordLoggedOutViewModel with a query parameter naming which case to handle. Both
 * commands do nothing while IsBusy is set.
 */
using System;
using System.Threading.Tasks;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Devices;
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.DataStore;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class LoginViewModel : BaseViewModel
{
    private readonly INavigation _navigation;

    public LoginViewModel()
    {
    
        ForgotPassword = new Command(OnForgotPassword);
        ForgotEmployeeNumber = new Command(OnForgotEmployeeNumber);

    }
    public async Task Loading()
    {
        IsBusy = true;
        try
        {
            UserName = string.Empty;

            try
            {
                // Each storage step has its own try/catch. A failed user-name read is therefore
                // logged and does not stop the device id setup below.
                if (await SecureStorage.GetAsync("Username") != null)
                {
                    UserName = await SecureStorage.GetAsync("Username");
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            Password = "";


            try
            {
                // An id already held in GlobalData is kept. Otherwise the stored id is reused, and
                // only when none is stored is a new one made and saved, so it lasts across
                // restarts.
                if (Common.StringExtensions.IsNullOrEmptyOrWhitespace(GlobalData.DeviceInformation.DUserIdPact))
                {
                    if (await SecureStorage.GetAsync("DeviceIdPact") != null)
                    {
                        GlobalData.DeviceInformation.DUserIdPact = await SecureStorage.GetAsync("DeviceIdPact");
                    }
                    else
                    {
                        // The new id is the device idiom name, a dash and a Guid, for example
                        // "Phone-" followed by the 36 characters of the Guid.
                        GlobalData.DeviceInformation.DUserIdPact = Microsoft.Maui.Devices.DeviceInfo.Current.Idiom.ToString() + "-" + Guid.NewGuid().ToString();
                        await SecureStorage.SetAsync("DeviceIdPact", GlobalData.DeviceInformation.DUserIdPact);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        finally
        {
            IsBusy = false;
        }
    }

    string userName;
    public string UserName
    {
        get => userName;
        set => SetProperty(ref userName, value);
    }

    string password;
    public string Password
    {
        get => password;
        set => SetProperty(ref password, value);
    }
    public Command ForgotPassword { get; }
    public Command ForgotEmployeeNumber { get; }

    public async void OnForgotPassword()
    {
        if (IsBusy)
            return;

        await Navigation.NavigateToAsync<PasswordLoggedOutViewModel>(queryParameter: "ResetPassword");
    }

    public async void OnForgotEmployeeNumber()
    {
        if (IsBusy)
            return;

        await Navigation.NavigateToAsync<PasswordLoggedOutViewModel>(queryParameter: "EmployeeNumber");
    }

    bool _isPopupVisible;
    public bool IsPopupVisible
    {
        get => _isPopupVisible;
        set => SetProperty(ref _isPopupVisible, value);
    }

}
