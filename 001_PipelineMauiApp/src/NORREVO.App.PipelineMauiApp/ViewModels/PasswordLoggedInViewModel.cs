/*
 * Lets a signed-in employee change their password. OnAppearing clears the three entry fields and
 * asks the web client whether the employee has a domain account. A yes from the server turns the
 * new-password entry off; any other answer, including no response, turns it on. The SetNewPassword
 * command runs OnSetNewPassword, which checks the old password locally and validates the new one
 * through CheckPasswordEntry before sending all three values to the server. On success it stores
 * the new password in secure storage, logs in again with the corporate id and the new password,
 * and clears the fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.Maui.Networking;
using System.Security.Cryptography;
using DevExpress.Maui.Scheduler;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Microsoft.Maui.Graphics.Text;
using System.Web;
using File = System.IO.File;
using SkiaSharp;
using Sentry;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    /// <summary>
    /// Implements IQueryAttributable, but ApplyQueryAttributes ignores its parameters, so all
    /// screen state lives in the bound string and bool properties below.
    /// </summary>
    public class PasswordLoggedInViewModel : BaseViewModel, IQueryAttributable
    {
        public const string ViewName = "PasswordLoggedInPage";

        private bool _isPopupVisible;
        private bool _isBusy;
        
        /// <summary>
        /// Backs EnableNewPasswordEntry, which only OnAppearing sets, from the domain-account
        /// check.
        /// </summary>
        private bool _enableNewPasswordEntry;
        
        public string OldPassword
        {
            get => _oldPassword;
            set { SetProperty(ref _oldPassword, value); }
        }
        
        public string NewPassword1
        {
            get => _newPassword1;
            set { SetProperty(ref _newPassword1, value); }
        }
        
        public string NewPassword2
        {
            get => _newPassword2;
            set { SetProperty(ref _newPassword2, value); }
        }
        
        public string NewPasswordButtonText
        {
            get => _newPasswordButtonText;
            set { SetProperty(ref _newPasswordButtonText, value); }
        }
        public bool EnableNewPasswordEntry
        {
            get => _enableNewPasswordEntry;
            set {SetProperty(ref _enableNewPasswordEntry, value); }
        }
        

        /// <summary>
        /// Backing strings start empty so the Length checks in OnSetNewPassword and
        /// CheckPasswordEntry work before the user types anything.
        /// </summary>
        private string _oldPassword = string.Empty;
        private string _newPassword1 = string.Empty;
        private string _newPassword2 = string.Empty;
        private string _newPasswordButtonText = string.Empty;

        public PasswordLoggedInViewModel()
        {
            Title = "Password Reset";

            // Command does not await the async void handler, so the handler guards re-entry itself
            // with _isBusy.
            SetNewPassword = new Command(OnSetNewPassword);

           
        }

        public override async Task InitializeAsync(object parameter)
        {
           
        }

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
        }
        
        public async void OnAppearing()
        {
            try
            {
                // Drops a second call while an earlier domain-account check is still waiting on
                // the server.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                
                // Cleared on each appearance so passwords from an earlier attempt are not shown
                // again.
                OldPassword = string.Empty;
                NewPassword1 = string.Empty;
                NewPassword2 = string.Empty;
                
                ServiceResponse<bool> serverResponse =
                    await PipelineAppWebClient.Client.CheckIfUserHasDomainAccount(GlobalData.PactInformation.Employee.EmployeeID);

                if (serverResponse != null)
                {
                    // Only a successful response whose Data is true disables entry; a failed call,
                    // a false result or a null response all leave entry enabled.
                    if (serverResponse.Success && serverResponse.Data)
                    {
                        EnableNewPasswordEntry = false;
                        
                    }
                    else
                    {
                        EnableNewPasswordEntry = true;
                        
                    }
                }
                else
                {
                    EnableNewPasswordEntry = true;
                    
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICommand SetNewPassword { get; }

        #region Command Actions

        /// <summary>
        /// Checks run in this order: old-password length, old differs from new, the full rule set,
        /// then the server call. Any exception is shown as an alert with its message.
        /// </summary>
        public async void OnSetNewPassword()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            try
            {
                // A purely local check: an old password shorter than five characters is reported
                // as incorrect without calling the server.
                if (OldPassword.Length < 5)
                {
                    await Shell.Current.DisplayAlert("Error", "Your old password was incorrect.", "OK");
                }
                else if (OldPassword == NewPassword1)
                {
                    await Shell.Current.DisplayAlert("Error", "Your old password and new password must be different", "OK");
                }
                else
                {
                    // CheckPasswordEntry returns the literal "VALID" or a short reason; the else
                    // branch shows that reason in the alert.
                    string passwordValid = await CheckPasswordEntry();

                    if (passwordValid == "VALID")
                    {
                        ServiceResponse<bool> serverResponse =
                            await PipelineAppWebClient.Client.ResetUserPassword(OldPassword,NewPassword1,NewPassword2);

                        if (serverResponse != null)
                        {
                            if (serverResponse.Success && serverResponse.Data)
                            {
                                try
                                {
                                    // Stored under the "Password" key. A storage failure is logged
                                    // but does not stop the success path.
                                    await SecureStorage.SetAsync("Password", NewPassword1);
                                }
                                catch (Exception e1)
                                {
                                    Services.Crashes.LogException(e1);
                                }
                                await Shell.Current.DisplayAlert("Success", "Your password has been updated.", "OK");
                                // Runs before the fields are cleared because it reads
                                // NewPassword1.
                                await PipelineAppWebClient.Client.LoginUserPassword(GlobalData.PactInformation.EmployeeCorpId, NewPassword1);
                                OldPassword = string.Empty;
                                NewPassword1 = string.Empty;
                                NewPassword2 = string.Empty;
                            }
                            else if (serverResponse.Message.ToUpper().Contains("INCORRECT PASSWORD"))
                            {
                                // A server message containing "INCORRECT PASSWORD" in any letter
                                // case gets the same wording as the local length check; other
                                // messages are shown as sent.
                                await Shell.Current.DisplayAlert("Error", "Your old password was incorrect.", "OK");
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert("Not Valid", serverResponse.Message, "OK");
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Not Valid", "No Server Response", "OK");
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Not Valid", await CheckPasswordEntry(), "OK");
                    }
                }
            }
            catch (Exception e)
            {
                await Shell.Current.DisplayAlert("Error",e.Message, "OK");
            }
            finally
            {
                _isBusy = false;
            }

            _isBusy = false;
        }

        #endregion
        
        #region Helpers

        /// <summary>
        /// Tests rules in order and returns the first failing reason, so the user sees one problem
        /// at a time; the confirmation match is checked last. Example: "abc12345" passes the length
        /// and number checks, then returns "Missing Uppercase". Nothing is awaited, so the task
        /// completes synchronously.
        /// </summary>
        public async Task<string> CheckPasswordEntry()
        {
            if (NewPassword1.Length < 8)
                return "Not Long Enough";

            if (!NewPassword1.Any(char.IsNumber))
                return "Missing Number";

            if (!NewPassword1.Any(char.IsUpper))
                return "Missing Uppercase";

            if (!NewPassword1.Any(char.IsLower))
                return "Missing Lowercase";
            
            // The pattern also allows only ASCII letters and digits, eight or more. "Abcdef1!"
            // passes every check above but fails here with "Password Error" because of the '!'.
            if (!Regex.IsMatch(NewPassword1, @"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)[a-zA-Z\d]{8,}$"))
                return "Password Error";
            
            if (NewPassword1 != NewPassword2)
                return "Confirmation Password Does Not Match";

            return "VALID";
        }

        #endregion
    }
}
