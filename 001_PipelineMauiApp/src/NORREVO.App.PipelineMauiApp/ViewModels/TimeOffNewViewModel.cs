/*
 * Backs the form for a new time-off request: it holds the entered dates, day counts, bereavement
 * flag and note, validates them, and sends them to the data store. CheckData sets the button text,
 * the two date error strings and SaveEnabled. It runs after OnAppearing and after every unfocus,
 * and OnSave submits only when it returns true. The employee type from global data decides whether
 * paid and unpaid day counts (salaried) or an hourly bank (hourly) are sent. IsBusy blocks
 * re-entry, and CheckData refuses to validate while it is set.
 */
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.Entities;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class TimeOffNewViewModel : BaseViewModel
{
    public TimeOffRequestsDataItem timeOffRequestsDataItem;
    public const string ViewName = "TimeOffNewPage";
    string notes;
    string requestVacationButtonText;
    DateTime startDate;
    DateTime endDate;
    double daysRequested;
    double unpaidDaysRequested;
    double hourlyBankRequested;
    bool bereavement;
    bool saveEnabled;
    bool isSalary;
    bool isHourly;
    string _fromDateError;
    string _toDateError;

    public string RequestVacationButtonText { get => requestVacationButtonText; set => SetProperty(ref requestVacationButtonText, value); }
    public bool IsSalary { get => isSalary; set => SetProperty(ref isSalary, value); }
    public bool IsHourly { get => isHourly; set => SetProperty(ref isHourly, value); }
    public bool SaveEnabled { get => saveEnabled; set => SetProperty(ref saveEnabled, value); }
    public string Notes { get => notes; set => SetProperty(ref notes, value); }
    public DateTime StartDate { get => startDate; set => SetProperty(ref startDate, value); }
    public DateTime EndDate { get => endDate; set => SetProperty(ref endDate, value); }
    public double DaysRequested { get => daysRequested; set => SetProperty(ref daysRequested, value); }
    public double UnpaidDaysRequested { get => unpaidDaysRequested; set => SetProperty(ref unpaidDaysRequested, value); }
    public double HourlyBankRequested { get => hourlyBankRequested; set => SetProperty(ref hourlyBankRequested, value); }
    public bool Bereavement { get => bereavement; set => SetProperty(ref bereavement, value); }
    public string FromDateError { get => _fromDateError; set => SetProperty(ref _fromDateError, value); }
    public string ToDateError { get => _toDateError; set => SetProperty(ref _toDateError, value); }

    public Command SaveCommand { get; }
    public Command Unfocused { get; }

    public TimeOffNewViewModel()
    {
        timeOffRequestsDataItem = new TimeOffRequestsDataItem();
        notes = string.Empty;
        // Defaults are tomorrow and the day after, both at midnight.
        startDate = DateTime.Now.AddDays(1).Date;
        endDate = DateTime.Now.AddDays(2).Date;
        requestVacationButtonText = string.Empty;
        _fromDateError = string.Empty;
        _toDateError = string.Empty;
        SaveCommand = new Command(OnSave);
        Unfocused = new Command(OnUnfocused);
        // Every property change re-raises SaveCommand's can-execute notification, so bound
        // controls re-query it.
        PropertyChanged +=
            (_, __) => SaveCommand.ChangeCanExecute();
        // The same two adjustments run in OnAppearing and after a successful submit. The reset
        // start keeps the current time of day, and the reset end is today plus seven days, not
        // start plus seven.
        if (StartDate.Date <= DateTime.Now.Date)
        {
            StartDate = DateTime.Now.AddDays(1);
        }
        if (EndDate.Date <= StartDate.Date)
        {
            EndDate = DateTime.Now.AddDays(7);
        }
    }

    public async void OnAppearing()
    {
        try
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            if (StartDate.Date <= DateTime.Now.Date)
            {
                StartDate = DateTime.Now.AddDays(1);
            }
            if (EndDate.Date <= StartDate.Date)
            {
                EndDate = DateTime.Now.AddDays(7);
            }
            // Any employee type other than Salaried is treated as hourly.
            if (GlobalData.PactInformation.ExplorerEmployeeType == ExplorerEmployeeType.Salaried)
            {
                IsSalary = true;
                IsHourly = false;
            }
            else
            {
                IsSalary = false;
                IsHourly = true;
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            IsBusy = false;
        }
        // Runs after the finally block has cleared IsBusy, because CheckData returns false without
        // validating while busy. The early return above skips it.
        await CheckData();
    }

    /// <summary>
    /// Validation is re-run whenever a field loses focus; the busy toggle makes it return without
    /// validating if busy on entry.
    /// </summary>
    public async void OnUnfocused()
    {
        try
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
        }
        finally
        {
            IsBusy = false;
        }
        await CheckData();
    }

    /// <summary>
    /// Returns false without submitting when busy. There is no catch, so an exception from the
    /// store reaches the caller after finally clears IsBusy.
    /// </summary>
    public async Task<bool> SubmitTimeOffRequest()
    {
        try
        {
            if (IsBusy)
            {
                return false;
            }
            IsBusy = true;
            // Disabled up front so the button cannot fire again while the store call is in flight.
            SaveEnabled = false;
            var newRequest = new TimeOffRequestViewWrapper();
            newRequest.SetStartingDate(StartDate);
            newRequest.SetEndingDate(EndDate);
            // Amounts that do not apply to the employee type are sent as null. For example, an
            // hourly employee with DaysRequested 3 sends null days and only HourlyBankRequested.
            newRequest.UnpaidDaysRequested = IsSalary ? (double?)UnpaidDaysRequested : null;
            newRequest.DaysRequested = IsSalary ? (double?)DaysRequested : null;
            newRequest.HourlyBankRequested = IsHourly ? (double?)HourlyBankRequested : null;
            newRequest.Bereavement = Bereavement;
            newRequest.EmployeeNote = Notes;
            newRequest.RequestDate = DateTime.Now;
            newRequest.RequestStatus = VacationRequestStatus.Requested;
            newRequest.CreatedDate = DateTime.Now;
            newRequest.CreatedBy = GlobalData.PactInformation.Employee.EmployeeID;
            newRequest.EmpID = GlobalData.PactInformation.Employee.EmployeeID;
            newRequest.EmployeeName = GlobalData.PactInformation.Employee.Name;
            // On success the form is reset, an alert is shown and navigation goes back. On failure
            // only SaveEnabled is restored, so the user can retry with the same entries.
            if (await TimeOffRequestsDataStore.AddItemAsync(newRequest))
            {
                if (StartDate.Date <= DateTime.Now.Date)
                {
                    StartDate = DateTime.Now.AddDays(1);
                }
                if (EndDate.Date <= StartDate.Date)
                {
                    EndDate = DateTime.Now.AddDays(7);
                }
                Notes = "";
                DaysRequested = 0;
                UnpaidDaysRequested = 0;
                HourlyBankRequested = 0;
                Bereavement = false;
                RequestVacationButtonText = "Request Vacation";
                SaveEnabled = false;
                await Shell.Current.CurrentPage.DisplayAlert("Successful", "Your vacation request as been submitted", "OK");
                await Navigation.GoBackAsync();
                return true;
            }
            else
            {
                SaveEnabled = true;
                return false;
            }
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Rules are checked in order and the first failure sets the message. For example, a start on
    /// the 5th and an end on the 3rd reports the date order and never reaches the future-date
    /// check. The result is wrapped in Task.FromResult, so no real asynchronous work happens.
    /// </summary>
    public async Task<bool> CheckData()
    {
        bool isValid = false;
        if (IsBusy)
        {
            return await Task.FromResult(false);
        }
        FromDateError = string.Empty;
        ToDateError = string.Empty;
        // Compares full date-times, so a start equal to the end also fails.
        if (StartDate >= EndDate)
        {
            RequestVacationButtonText = "Start date must be before end date";
            isValid = false;
            ToDateError = "End date must be after start date";
        }
        else if (StartDate.Date <= DateTime.Now.Date)
        {
            RequestVacationButtonText = "Start date must be in future";
            isValid = false;
            FromDateError = "Start date must be in future";
        }
        else if (Bereavement == false && isSalary == true && UnpaidDaysRequested + DaysRequested <= 0)
        {
            RequestVacationButtonText = "Must enter vacation time";
            isValid = false;
        }
        else if (Notes!.Count() > 200)
        {
            RequestVacationButtonText = "Note too long";
            isValid = false;
        }
        else
        {
            RequestVacationButtonText = "Submit Vacation Request";
            isValid = true;
        }
        SaveEnabled = isValid;
        return await Task.FromResult(isValid);
    }

    /// <summary>
    /// Validation runs again on save, so a submit never relies on a stale SaveEnabled.
    /// </summary>
    async void OnSave()
    {
        if (await CheckData())
        {
            await SubmitTimeOffRequest();
        }
    }
}
