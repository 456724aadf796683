/*
 * Drives the signed-out password screens: recovering an employee number from a phone number or
 * email, and resetting a password with a reset code. ApplyQueryAttributes reads the "id" query
 * value and sets the Show and Enabled flags that decide which sections the page displays. The
 * reset path runs in order: OnSendResetCode requests a code for a five-digit employee number,
 * OnVerifyResetCode checks a six-digit code and reveals the new-password entry, and
 * OnSetNewPassword submits the number, code and new password together. The command handlers share
 * the _isBusy flag, so a handler that finds it set returns without calling the server. Outcomes
 * are reported in alerts, several of them followed by navigating back.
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
using Microsoft.VisualBasic;
using SkiaSharp;
using Sentry;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    /// <summary>
    /// The employee number and reset code are stored as typed and cleaned down to digits each time
    /// a handler uses them.
    /// </summary>
    public class PasswordLoggedOutViewModel : BaseViewModel, IQueryAttributable
    {
        public const string ViewName = "PasswordLoggedOutPage";

        private bool _isBusy;
        
        /// <summary>
        /// Visibility and enabled flags bound by the page; ApplyQueryAttributes sets their starting
        /// values and each command step changes them.
        /// </summary>
        private bool _showEmployeeNumberEntry;
        private bool _enabledEmployeeNumberEntry;
        private bool _showSendResetCode;
        

        private bool _enableNewPasswordEntry;
        private bool _isPopupVisible;
        
        public string ResetCode
        {
            get => _resetCode;
            set { SetProperty(ref _resetCode, value); }
        }
        
        public string EmployeeNumber
        {
            get => _employeeNumber;
            set { SetProperty(ref _employeeNumber, value); }
        }
        
        public string FindFromPhoneEmail
        {
            get => _findFromPhoneEmail;
            set { SetProperty(ref _findFromPhoneEmail, value); }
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
        public bool ShowEmployeeNumberEntry
        {
            get => _showEmployeeNumberEntry;
            set { SetProperty(ref _showEmployeeNumberEntry, value); }
        }

        public bool EnabledEmployeeNumberEntry
        {
            get => _enabledEmployeeNumberEntry;
            set { SetProperty(ref _enabledEmployeeNumberEntry, value); }
        }

        public bool ShowSendResetCode
        {
            get => _showSendResetCode;
            set { SetProperty(ref _showSendResetCode, value); }
        }
        
        public bool ShowFindEmployeeNumber
        {
            get { return _showFindEmployeeNumber; }
            set { SetProperty(ref _showFindEmployeeNumber, value); }
        }
        
        public bool ShowVerifyResetCode
        {
            get { return _showVerifyResetCode; }
            set { SetProperty(ref _showVerifyResetCode, value); }
        }
        
        public bool ShowNewPasswordEntry
        {
            get { return _showNewPasswordEntry; }
            set { SetProperty(ref _showNewPasswordEntry, value); }
        }
        public bool EnableNewPasswordEntry
        {
            get => _enableNewPasswordEntry;
            set {SetProperty(ref _enableNewPasswordEntry, value); }
        }
        
        /// <summary>
        /// Set only by OnSendResetCode, when the server reply mentions a domain or a Windows
        /// computer.
        /// </summary>
        public bool IsPopupVisible
        {
            get => _isPopupVisible;
            set {SetProperty(ref _isPopupVisible, value); }
        }

        /// <summary>
        /// Strings start empty so the Trim, Where and Length calls in the handlers work before any
        /// input.
        /// </summary>
        private string _resetCode = string.Empty;
        private string _employeeNumber = string.Empty;
        private string _findFromPhoneEmail = string.Empty;
        private string _newPassword1 = string.Empty;
        private string _newPassword2 = string.Empty;
        private string _newPasswordButtonText = string.Empty;
        /// <summary>
        /// These three section flags default to true, and each branch of ApplyQueryAttributes sets
        /// all three again.
        /// </summary>
        private bool _showFindEmployeeNumber = true;
        private bool _showVerifyResetCode = true;
        private bool _showNewPasswordEntry = true;

        /// <summary>
        /// Holds the decoded "id" value; only ApplyQueryAttributes reads it.
        /// </summary>
        private string _screenFunction = string.Empty;

        public PasswordLoggedOutViewModel()
        {
            Title = "Password Reset";
            
            SendResetCode = new Command(OnSendResetCode);
            FindEmployeeNumber = new Command(OnFindEmployeeNumber);
            VerifyResetCode = new Command(OnVerifyResetCode);
            SetNewPassword = new Command(OnSetNewPassword);
        }

        public override async Task InitializeAsync(object parameter)
        {
           
        }

        /// <summary>
        /// Clears entered values and picks the layout from "id". "ResetPassword" shows the
        /// employee-number entry and send button. "EmployeeNumber" shows only the
        /// find-by-phone-or-email section. "NewEmployee" shows both, and any other value hides
        /// every section.
        /// </summary>
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            NewPassword1 = string.Empty;
            NewPassword2 = string.Empty;
            EmployeeNumber = string.Empty;
            NewPasswordButtonText = string.Empty;

            // The value arrives URL-encoded, so it is decoded before the string comparisons below.
            _screenFunction = HttpUtility.UrlDecode(query["id"] as string);

            if (_screenFunction == "ResetPassword")
            {
                ShowEmployeeNumberEntry = true;
                EnabledEmployeeNumberEntry = true;
                ShowSendResetCode = true;
            
                ShowFindEmployeeNumber = false;
                ShowVerifyResetCode = false;
                ShowNewPasswordEntry = false;
            }
            else if (_screenFunction == "EmployeeNumber")
            {
                ShowEmployeeNumberEntry = false;
                EnabledEmployeeNumberEntry = false;
                ShowSendResetCode = false;
            
                ShowFindEmployeeNumber = true;
                ShowVerifyResetCode = false;
                ShowNewPasswordEntry = false;
            }
            else if (_screenFunction == "NewEmployee")
            {
                ShowEmployeeNumberEntry = true;
                EnabledEmployeeNumberEntry = true;
                ShowSendResetCode = true;
            
                ShowFindEmployeeNumber = true;
                ShowVerifyResetCode = false;
                ShowNewPasswordEntry = false;
            }
            else
            {
                ShowEmployeeNumberEntry = false;
                EnabledEmployeeNumberEntry = false;
                ShowSendResetCode = false;
                
                
                ShowFindEmployeeNumber = false;
                ShowVerifyResetCode = false;
                ShowNewPasswordEntry = false;
            }
        }
        
        /// <summary>
        /// Each command wraps an async void handler that Command does not await, so each handler
        /// guards re-entry with _isBusy and catches its own exceptions.
        /// </summary>
        public ICommand SendResetCode { get; }
        public ICommand FindEmployeeNumber { get; }
        public ICommand VerifyResetCode { get; }
        public ICommand SetNewPassword { get; }

        #region Command Actions
        
        /// <summary>
        /// First reset step. Non-digits are stripped from the entry, so "12-345" becomes 12345. An
        /// entry with no digits makes Int32.Parse throw, and the catch reports it as an invalid
        /// employee number.
        /// </summary>
        public async void OnSendResetCode()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            try
            {
                
                
                int correctedEmpNumber = Int32.Parse(new string(EmployeeNumber.Where(char.IsDigit).ToArray()));

                // Parsing drops leading zeros, so "01234" becomes 1234 and is rejected as having
                // four digits.
                if(correctedEmpNumber.ToString().Length == 5)
                {
                    ServiceResponse<string> serverResponse =
                        await PipelineAppWebClient.Client.SendPasswordResetCode(
                            new TwoFactorEntity()
                            {
                                NewCorpID = correctedEmpNumber,
                                DeviceID = GlobalData.DeviceInformation.DUserIdPact
                            });

                    // A null response falls through with no alert; finally still releases the busy
                    // flag.
                    if (serverResponse != null)
                    {
                        if (serverResponse.Success)
                        {
                            // A reply mentioning a domain or a Windows computer opens the popup
                            // and locks the number entry. One containing "ERROR" is shown and the
                            // page goes back. Any other text is shown and the flow moves on to the
                            // verify-code section.
                            if (serverResponse.Data.ToUpper().Contains("DOMAIN") || serverResponse.Data.ToUpper().Contains("WINDOWS COMPUTER"))
                            {
                                IsPopupVisible = true;
                                EnabledEmployeeNumberEntry = false;
                                ShowSendResetCode = false;
                            }
                            else if (serverResponse.Data.ToUpper().Contains("ERROR"))
                            {
                                await Shell.Current.DisplayAlert("Result", serverResponse.Data, "OK");
                                await Navigation.GoBackAsync();
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert("Result", serverResponse.Data, "OK");
                                EnabledEmployeeNumberEntry = false;
                                ShowSendResetCode = false;
                                ShowVerifyResetCode = true;
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Error", "Error occured", "OK");
                            await Navigation.GoBackAsync();
                        }
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Error", "Invalid Employee Number", "OK");
                }


            }
            catch
            {
                await Shell.Current.DisplayAlert("Error", "Invalid Employee Number", "OK");
            }
            finally
            {
                _isBusy = false;
            }
        }

        /// <summary>
        /// Looks up an employee number from a phone number or email. The trimmed input must be
        /// longer than six characters before it is sent. Every server answer, success or failure,
        /// is shown and then the page goes back.
        /// </summary>
        public async void OnFindEmployeeNumber()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            try
            {
                if (FindFromPhoneEmail.Trim().Length > 6)
                {
                    ServiceResponse<string> serverResponse =
                        await PipelineAppWebClient.Client.SendEmployeeNumber(
                            new TwoFactorEntity()
                            {
                                OtherText = FindFromPhoneEmail.Trim(),
                                DeviceID = GlobalData.DeviceInformation.DUserIdPact
                            });

                    if (serverResponse != null)
                    {
                        if (serverResponse.Success)
                        {
                            // This Contains is case-sensitive, unlike the upper-cased checks
                            // elsewhere. A null Data is not treated as an error; it falls to the
                            // last branch, which shows DataMessage instead.
                            if (serverResponse.Data?.Contains("Error") == true)
                            {
                                await Shell.Current.DisplayAlert("Error", serverResponse.Data, "OK");
                                await Navigation.GoBackAsync();
                            }
                            else if (serverResponse.Data != null)
                            {
                                await Shell.Current.DisplayAlert("Result", serverResponse.Data, "OK");
                                await Navigation.GoBackAsync();
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert("Result", serverResponse.DataMessage, "OK");
                                await Navigation.GoBackAsync();
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Error", "Error occured", "OK");
                            await Navigation.GoBackAsync();
                        }
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Error", "Invalid Phone or Email", "OK");
                }



            }
            catch
            {
                await Shell.Current.DisplayAlert("Error", "Invalid Phone or Email", "OK");
            }
            finally
            {
                _isBusy = false;
            }
        }

        /// <summary>
        /// Second reset step. The employee number is cleaned and checked as in OnSendResetCode, and
        /// the code must have exactly six digits once non-digits are removed; for example, "123
        /// 456" becomes "123456".
        /// </summary>
        public async void OnVerifyResetCode()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            try
            {
                int correctedEmpNumber = Int32.Parse(new string(EmployeeNumber.Where(char.IsDigit).ToArray()));

                string correctedCode = new string(ResetCode.Where(char.IsDigit).ToArray());
                
                if(correctedEmpNumber.ToString().Length == 5 && correctedCode.Length == 6)
                {
                    ServiceResponse<string> serverResponse =
                        await PipelineAppWebClient.Client.CheckPasswordResetCode(
                            new TwoFactorEntity()
                            {
                                NewCorpID = correctedEmpNumber,
                                DeviceID = GlobalData.DeviceInformation.DUserIdPact,
                                GeneratedCode = correctedCode
                            });

                    if (serverResponse != null)
                    {
                        // Only a successful reply whose Data equals "VALID" in any letter case
                        // advances. It hides the send and verify sections, shows the password
                        // entry and labels its button.
                        if (serverResponse.Success && serverResponse.Data.ToUpper() == "VALID")
                        {
                            EnabledEmployeeNumberEntry = false;
                            ShowSendResetCode = false;
            
                            ShowVerifyResetCode = false;
                            ShowNewPasswordEntry = true;
                                
                            NewPasswordButtonText = "Submit Password";
                            EnableNewPasswordEntry = true;
                        }
                        else
                        {
                            // Any other reply gets a generic message, without the server's text.
                            await Shell.Current.DisplayAlert("Not Valid", "Not Valid, check your entry.\n\nAlso, reset codes expire after 15 min or 1 use.", "OK");
                        }
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Not Valid", "Not Valid, check your entry.", "OK");
                }
            }
            catch
            {
                await Shell.Current.DisplayAlert("Not Valid", "Not Valid, check your entry.", "OK");
            }
            finally
            {
                _isBusy = false;
            }
        }

        /// <summary>
        /// Final reset step. The new password is checked locally, then the employee number and
        /// reset code are rebuilt from the fields by the same digit cleaning as before. Those
        /// fields must therefore still hold the values that passed verification.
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
                string passwordValid = await CheckPasswordEntry();

                if (passwordValid == "VALID")
                {
                    ServiceResponse<string> serverResponse =
                        await PipelineAppWebClient.Client.ResetUserPasswordWithTwoFactor(
                            new TwoFactorEntity()
                            {
                                NewCorpID = Int32.Parse(new string(EmployeeNumber.Where(char.IsDigit).ToArray())),
                                DeviceID = GlobalData.DeviceInformation.DUserIdPact,
                                GeneratedCode = new string(ResetCode.Where(char.IsDigit).ToArray()),
                                OtherText = NewPassword1
                            });

                    if (serverResponse != null)
                    {
                        // Success shows a confirmation and navigates back; any other reply shows
                        // the server's Message and keeps the user on the page.
                        if (serverResponse.Success && serverResponse.Data.ToUpper() == "VALID")
                        {
                            await Shell.Current.DisplayAlert("Success", "Your password has been updated.", "OK");
                            await Navigation.GoBackAsync();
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
            catch
            {
                await Shell.Current.DisplayAlert("Not Valid", "Not Valid, check your entry.", "OK");
            }
            finally
            {
                _isBusy = false;
            }
        }

        #endregion
        
        #region Helpers

        /// <summary>
        /// Tests rules in order and returns the first failing reason, with the confirmation match
        /// checked last. Example: "Password1" passes every rule and returns "VALID" if NewPassword2
        /// matches.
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
            
            // The pattern allows only ASCII letters and digits, so a password containing a symbol
            // or accented letter fails here even after the checks above pass.
            if (!Regex.IsMatch(NewPassword1, @"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)[a-zA-Z\d]{8,}$"))
                return "Password Error";
            
            if (NewPassword1 != NewPassword2)
                return "Confirmation Password Does Not Match";

            return "VALID";
        }

        #endregion
    }
}
