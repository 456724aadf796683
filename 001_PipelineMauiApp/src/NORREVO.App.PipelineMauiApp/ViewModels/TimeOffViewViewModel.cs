/*
 * Shows one time-off request read-only and lets the employee cancel it while it still awaits
 * approval and starts after today. LoadItemId fetches the request by id and fills the display
 * texts, worker-type flags and status presentation. It is reached either through InitializeAsync
 * with a string parameter or through ApplyQueryAttributes with the URL-decoded "id" query entry.
 * The status switch decides CancelVisible, and CancelEnabled copies it. OnCancel deletes through
 * the data store and navigates back on success. An exception while loading ends it and leaves the
 * bound properties as they were.
 */
using NORREVO.Entities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using NORREVO.Common;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class TimeOffViewViewModel : BaseViewModel, IQueryAttributable
{
    public ICommand CancelButton { get; }
    /// <summary>
    /// Null until LoadItemId succeeds; OnCancel reads it without a null check.
    /// </summary>
    public TimeOffRequestViewWrapper timeOffRequest { get; set; }

    public const string ViewName = "TimeOffViewPage";

    string startText = string.Empty;
    string endText = string.Empty;
    string paidDaysText = string.Empty;
    string unpaidDaysText = string.Empty;
    string hourlyBankText = string.Empty;
    string noteText = string.Empty;
    string bereavementText = string.Empty;
    /// <summary>
    /// Starts true and is replaced by the request's Bereavement flag on load.
    /// </summary>
    bool bereavementEnabled = true;

    string statusText = string.Empty;
    /// <summary>
    /// Starts true; only the default status branch hides it.
    /// </summary>
    bool showStatus = true;
    string statusIcon = string.Empty;
    Color statusIconColor = Colors.Black;
    string managerByText = string.Empty;
    string icon = string.Empty;
    Color iconColor = Colors.Grey;
    string requestIcon = string.Empty;
    Color requestIconColor = Colors.Grey;
    bool showError;
    bool removeEnabled = true;
    bool closeEnabled = true;
    bool hourlyWorker;
    bool salariedWorker;
    bool cancelEnabled;
    bool _cancelVisible;

    public string StartText { get => startText; set => SetProperty(ref startText, value); }
    public string EndText { get => endText; set => SetProperty(ref endText, value); }
    public string PaidDaysText { get => paidDaysText; set => SetProperty(ref paidDaysText, value); }
    public string UnpaidDaysText { get => unpaidDaysText; set => SetProperty(ref unpaidDaysText, value); }
    public string HourlyBankText { get => hourlyBankText; set => SetProperty(ref hourlyBankText, value); }
    public string NoteText { get => noteText; set => SetProperty(ref noteText, value); }
    public string BereavementText { get => bereavementText; set => SetProperty(ref bereavementText, value); }
    public bool BereavementEnabled { get => bereavementEnabled; set => SetProperty(ref bereavementEnabled, value); }

    public string Icon { get => icon; set => SetProperty(ref icon, value); }
    public Color IconColor { get => iconColor; set => SetProperty(ref iconColor, value); }
    public string RequestIcon { get => requestIcon; set => SetProperty(ref requestIcon, value); }
    public Color RequestIconColor { get => requestIconColor; set => SetProperty(ref requestIconColor, value); }
    public bool ShowError { get => showError; set => SetProperty(ref showError, value); }
    public bool RemoveEnabled { get => removeEnabled; set => SetProperty(ref removeEnabled, value); }
    public bool CloseEnabled { get => closeEnabled; set => SetProperty(ref closeEnabled, value); }
    public bool HourlyWorker { get => hourlyWorker; set => SetProperty(ref hourlyWorker, value); }
    public bool SalariedWorker { get => salariedWorker; set => SetProperty(ref salariedWorker, value); }
    public string StatusText { get => statusText; set => SetProperty(ref statusText, value); }
    public bool ShowStatus { get => showStatus; set => SetProperty(ref showStatus, value); }
    public string StatusIcon { get => statusIcon; set => SetProperty(ref statusIcon, value); }
    public Color StatusIconColor { get => statusIconColor; set => SetProperty(ref statusIconColor, value); }
    public string ManagerByText { get => managerByText; set => SetProperty(ref managerByText, value); }
    public bool CancelEnabled { get => cancelEnabled; set => SetProperty(ref cancelEnabled, value); }
    public bool CancelVisible { get => _cancelVisible; set => SetProperty(ref _cancelVisible, value); }

    public TimeOffViewViewModel()
    {
        CancelButton = new Command(OnCancel);
    }
    /// <summary>
    /// Acts only for Requested status; any other status makes the command do nothing. IsBusy and
    /// CancelEnabled guard the delete, CancelEnabled is restored only on failure, and on success
    /// the view navigates back after the alert.
    /// </summary>
    async void OnCancel()
    {
        if (timeOffRequest.RequestStatus == VacationRequestStatus.Requested)
        {
            IsBusy = true;
            CancelEnabled = false;
            // The request key is sent as a string, the same form used for loading.
            bool Result = await TimeOffRequestsDataStore.DeleteItemAsync(timeOffRequest!.EmpVacationRequestKey.ToString());
            if (Result == true)
            {
                await Shell.Current.CurrentPage.DisplayAlert("Successful", "Your vacation request has been cancelled", "OK");
                await Navigation.GoBackAsync();
            }
            else
            {
                await Shell.Current.CurrentPage.DisplayAlert("Failed", "Unable to cancel vacation request", "OK");
                CancelEnabled = true;
            }
            IsBusy = false;
        }
    }
    /// <summary>
    /// Only toggles IsBusy; loading happens in LoadItemId, not here.
    /// </summary>
    public async void OnAppearing()
    {
        try
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
        }
        catch (Exception)
        {
        }
        finally
        {
            IsBusy = false;
        }
    }
    /// <summary>
    /// Nothing is updated when the store returns null or the request's StartDate text is null or
    /// empty. StartingDate and EndingDate are then read with .Value and formatted as weekday, short
    /// month, day and year.
    /// </summary>
    public async Task LoadItemId(string id)
    {
        try
        {
            timeOffRequest = await TimeOffRequestsDataStore.GetItemAsync(id);
            if (timeOffRequest != null && !string.IsNullOrEmpty(timeOffRequest.StartDate))
            {
                Title = "Status: " + timeOffRequest.StatusText;
                StartText = "First Day Away\n" + timeOffRequest.StartingDate.Value.ToString("dddd MMM d, yyyy");
                EndText = "Back At Work\n" + timeOffRequest.EndingDate.Value.ToString("dddd MMM d, yyyy");
                // A null amount counts as zero, and zero shows "None". For example, 2.5 paid days
                // shows "Paid Vacation Days Used: 2.5", formatted with one decimal in the current
                // culture.
                var paidDays = timeOffRequest.DaysRequested == null ? 0 : (double)timeOffRequest.DaysRequested;
                PaidDaysText = paidDays == 0 ? "None" : $"Paid Vacation Days Used: {paidDays.ToString("n1")}";
                var unpaidDays = timeOffRequest.UnpaidDaysRequested == null ? 0 : (double)timeOffRequest.UnpaidDaysRequested;

                UnpaidDaysText = unpaidDays == 0 ? "None" : $"Unpaid Vacation Days: {unpaidDays.ToString("n1")}";
                var hourlyBank = timeOffRequest.HourlyBankRequested == null ? 0 : (double)timeOffRequest.HourlyBankRequested;
                HourlyBankText = hourlyBank == 0 ? "None" : $"Hourly Bank Used: {hourlyBank.ToString("n1")}";
                NoteText = String.IsNullOrEmpty(timeOffRequest.EmployeeNote) ? "No Notes Entered" : timeOffRequest.EmployeeNote;
                // The text is empty when the flag is false, so the label shows nothing.
                BereavementText = timeOffRequest.Bereavement == true ? "Bereavement Time" : "";
                BereavementEnabled = timeOffRequest.Bereavement;
                // The worker type comes from the stored request, not from global data as on the
                // new-request form; any type other than Hourly counts as salaried.
                if (timeOffRequest.EmployeeType == ExplorerEmployeeType.Hourly)
                {
                    HourlyWorker = true;
                    SalariedWorker = false;
                }
                else
                {
                    HourlyWorker = false;
                    SalariedWorker = true;
                }
                // Only Requested can show the cancel button. InProcessingByApprover uses a green
                // glyph here, while the list row for the same status is grey.
                switch (timeOffRequest.RequestStatus)
                {
                    case VacationRequestStatus.ApprovedByApprover:
                        // A blank or whitespace approver name falls back to the bare label.
                        ManagerByText = timeOffRequest.ApprovedByName.IsNullOrEmptyOrWhitespace() ? "Approved" : $"Approved by {timeOffRequest.ApprovedByName}";
                        StatusIcon = "\uE834";
                        StatusIconColor = Colors.Green;
                        ShowStatus = true;
                        CancelVisible = false;
                        break;
                    case VacationRequestStatus.EmployeeCancelled:
                        ManagerByText = "Employee Cancelled";
                        StatusIcon = "\uE909";
                        StatusIconColor = Colors.Grey;
                        ShowStatus = true;
                        CancelVisible = false;
                        break;
                    case VacationRequestStatus.Requested:
                        ManagerByText = "Needs Approval";
                        StatusIcon = "\uEF64";
                        StatusIconColor = Colors.Grey;
                        ShowStatus = true;
                        // The start day must be strictly after today. For example, a request
                        // starting today hides the cancel button.
                        if (timeOffRequest.StartingDate.Value.Date > DateTime.Now.Date)
                        {
                            CancelVisible = true;
                        }
                        else
                        {
                            CancelVisible = false;
                        }
                        break;
                    case VacationRequestStatus.InProcessingByApprover:
                        ManagerByText = "Approved - In Processing";
                        StatusIcon = "\uE834";
                        StatusIconColor = Colors.Green;
                        ShowStatus = true;
                        CancelVisible = false;
                        break;
                    case VacationRequestStatus.ProcessedByApprover:
                        ManagerByText = "Approved - Done Processing";
                        StatusIcon = "\uE834";
                        StatusIconColor = Colors.Green;
                        ShowStatus = true;
                        CancelVisible = false;
                        break;
                    case VacationRequestStatus.RejectedByApprover:
                        ManagerByText = timeOffRequest.ApprovedByName.IsNullOrEmptyOrWhitespace() ? "Rejected" : $"Rejected by {timeOffRequest.ApprovedByName}";
                        StatusIcon = "\uE99A";
                        StatusIconColor = Colors.Red;
                        ShowStatus = true;
                        CancelVisible = false;
                        break;
                    // An unrecognised status hides the status area and the cancel button.
                    default:
                        ManagerByText = "";
                        StatusIcon = "";
                        StatusIconColor = Colors.Grey;
                        ShowStatus = false;
                        CancelVisible = false;
                        break;
                }
                // Cancel is enabled exactly when it is visible, and OnCancel disables it during a
                // delete.
                CancelEnabled = CancelVisible;
            }
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// A parameter that is not a string is passed on as null.
    /// </summary>
    public override async Task InitializeAsync(object parameter)
    {
        await LoadItemId(parameter as string);
    }
    /// <summary>
    /// Requires an "id" entry in the query; its value is URL-decoded before the lookup.
    /// </summary>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        string? id = HttpUtility.UrlDecode(query["id"] as string);
        await LoadItemId(id);
    }
}
