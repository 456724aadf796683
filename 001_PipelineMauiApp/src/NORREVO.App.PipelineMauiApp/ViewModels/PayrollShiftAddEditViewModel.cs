/*
 * Backs the page for editing one payroll day: shift 1 and optional shift 2 times, an employee note
 * and a subsistence flag. Shell navigation passes an id to ApplyQueryAttributes, which stores it
 * decoded in HEmpTID. OnAppearing then calls LoadItemId, which fetches the day summary from
 * PayrollEntryDaySumDataStore and fills the bindable shift properties. They come from the day's
 * own start/end entries or, when it has none, from the nearest of the 13 earlier days that has
 * entries. OnSave validates through CheckData, writes changed values back into PayrollDayItem, and
 * calls UpdateItemAsync only when something changed before navigating back.
 */
using System.Web;
using System.Windows.Input;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

/// <inheritdoc />
public class PayrollShiftAddEditViewModel : BaseViewModel, IQueryAttributable
{
    #region Public properties

    /// <summary>
    ///     View Name
    /// </summary>
    public const string ViewName = "PayrollShiftAddEditPage";

    #region Bindable Commands

    /// <summary>
    ///     View Save Button
    /// </summary>
    public ICommand SaveButton { get; }

    #endregion

    #region Bindable Command Property Behaviors

    /// <summary>
    ///     Can Edit Shift Information
    /// </summary>
    public bool CanEditShiftInformation
    {
        // LoadItemId sets this to true when the day has no entries yet, or when an existing day's
        // IsReadOnlyEnum is None.
        get => canEditShiftInformation;
        set
        {
            SetProperty(ref canEditShiftInformation, value);
        }
    }

    /// <summary>
    /// Holds the work date plus a time of day. OnSave compares it with entry 0's StartDT, and
    /// CheckData requires it to be strictly before Shift1EndTime.
    /// </summary>
    public DateTime Shift1StartTime
    {
        get => shift1StartTime;
        set
        {
            SetProperty(ref shift1StartTime, value);
        }
    }

    public DateTime Shift1EndTime
    {
        get => shift1EndTime;
        set
        {
            SetProperty(ref shift1EndTime, value);
        }
    }

    /// <summary>
    /// Read-only summary built by LoadItemId. For example, 7:00 to 17:30 in an English culture
    /// reads "Shift 1: 7:00 AM - 5:30 PM (10.50 hrs)".
    /// </summary>
    public string Shift1Text
    {
        get => shift1Text;
        set  { SetProperty(ref shift1Text, value); }
    }

    public double Shift1Hours
    {
        get => shift1Hours;
        set
        {
            SetProperty(ref shift1Hours, value);
        }
    }

    public string Shift1Icon
    {
        get => shift1Icon;
        set
        {
            SetProperty(ref shift1Icon, value);
        }
    }

    public Color Shift1IconColor
    {
        get => shift1IconColor;
        set
        {
            SetProperty(ref shift1IconColor, value);
        }
    }

    /// <summary>
    /// Each load path in LoadItemId sets this to "MaterialIconsOutline", the same value as the
    /// field's initial one.
    /// </summary>
    public string Shift1IconFontFamily
    {
        get => shift1IconFontFamily;
        set
        {
            SetProperty(ref shift1IconFontFamily, value);
        }
    }

    public string Shift1ErrorText
    {
        get => shift1ErrorText;
        set
        {
            SetProperty(ref shift1ErrorText, value);
        }
    }

    public bool HasShift2StartError
    {
        get => hasShift2StartError;
        set
        {
            SetProperty(ref hasShift2StartError, value);
        }
    }

    /// <summary>
    /// CheckData sets this when shift 2 does not start strictly after shift 1 ends, and clears it
    /// at the start of every full check.
    /// </summary>
    public string Shift2StartErrorText { get => shift2StartErrorText; set { SetProperty(ref shift2StartErrorText, value); } }

    /// <summary>
    /// CheckData sets this when shift 2's end is not after its start.
    /// </summary>
    public string Shift2ErrorText
    {
        get => shift2ErrorText;
        set {  SetProperty(ref shift2ErrorText, value);}
    }

    /// <summary>
    /// Only checked and saved while HasShift2 is true. CheckData then requires it to be later than
    /// Shift1EndTime.
    /// </summary>
    public DateTime Shift2StartTime
    {
        get => shift2StartTime;
        set
        {
            SetProperty(ref shift2StartTime, value);
        }
    }

    public DateTime Shift2EndTime
    {
        get => shift2EndTime;
        set
        {
            SetProperty(ref shift2EndTime, value);
        }
    }

    public string Shift2Text
    {
        get => shift2Text;
        set  { SetProperty(ref shift2Text, value); }
    }

    public double Shift2Hours
    {
        get => shift2Hours;
        set
        {
            SetProperty(ref shift2Hours, value);
            
        }
    }

    /// <summary>
    /// Computed inverse of HasShift2 with no backing field. HasShift2's setter therefore raises its
    /// change notification.
    /// </summary>
    public bool Has1ShiftOnly => !HasShift2;

    public bool HasShift2
    {
        get => hasShift2;
        set
        {
            // The onChanged callback makes bindings to Has1ShiftOnly refresh whenever shift 2 is
            // switched on or off.
            SetProperty(ref hasShift2, value, onChanged: () => OnPropertyChanged(nameof(Has1ShiftOnly)));
        }
    }

    public bool CanSelectShift2 { get => canSelectShift2;
        set => SetProperty(ref canSelectShift2, value);
    }

    /// <summary>
    /// Set only when an existing day with entries is loaded. It sums all entries, e.g. 7:00–11:00
    /// plus 13:00–17:00 gives "8.00 hrs".
    /// </summary>
    public string ShiftTotalHours
    {
        get => shiftTotalHours;
        set
        {
            SetProperty(ref shiftTotalHours, value);
        }
    }

    public string ItemTotalHours
    {
        get => itemTotalHours;
        set  { SetProperty(ref itemTotalHours, value); }
    }

    /// <summary>
    /// Written both by OnSave ("Saving...") and by CheckData, which clears it or sets "Fix Time
    /// Error".
    /// </summary>
    public string StatusText
    {
        get => statusText;
        set { SetProperty(ref statusText, value); }
    }


    public string StatusIcon
    {
        get => statusIcon;
        set { SetProperty(ref statusIcon, value); }
    }

    public Color StatusIconColor
    {
        get => statusIconColor;
        set
        {
            SetProperty(ref statusIconColor, value);
        }
    }

    /// <summary>
    /// Loaded as TsSubsistance &gt; 0 and saved as 1 or 0. A stored 2 therefore loads as true, and
    /// the next save writes 1 and counts as an edit.
    /// </summary>
    public bool HasSubsistance
    {
        get => hasSubsistance;
        set
        {
            SetProperty(ref hasSubsistance, value);
        }
    }

    /// <summary>
    ///     Employee Note
    /// </summary>
    public string EmployeeNote
    {
        // OnSave compares this with the stored note after trimming both. A stored "late " against
        // "late" is therefore not an edit.
        get => employeeNote;
        set
        {
            SetProperty(ref employeeNote, value);
        }
    }

    public bool IsSaving
    {
        get => _isSaving;
        set
        {
            SetProperty(ref _isSaving, value);
        }
    }

    /// <summary>
    /// Mirrors CheckData's result. OnSave turns it off while working, and its finally block turns
    /// it back on.
    /// </summary>
    public bool SaveEnabled
    {
        get => saveEnabled;
        set
        {
            SetProperty(ref saveEnabled, value);
        }
    }

    /// <summary>
    /// Replaced wholesale by LoadItemId with the store's result. OnSave edits its TsEmpStartEndT
    /// list in place, treating index 0 as shift 1 and index 1 as shift 2.
    /// </summary>
    public TimeSheetDaySumEntity PayrollDayItem { get; set; } = new();

    /// <summary>
    /// Set by ApplyQueryAttributes from the navigation query and read by OnAppearing to choose
    /// which day to load.
    /// </summary>
    private string HEmpTID { get; set; } = string.Empty;

    #endregion

    #endregion

    #region Private properties

    private bool canEditShiftInformation;
    private DateTime shift1StartTime;
    private DateTime shift1EndTime;
    private double shift1Hours;
    private bool hasShift2StartError;
    private DateTime shift2StartTime;
    private DateTime shift2EndTime;
    private double shift2Hours;
    private bool hasShift2;
    private bool hasSubsistance;
    private bool _isSaving;
    private bool saveEnabled;

    //The following are all bindings for the shift information that are both read and set.
    private string shift1Text = string.Empty;
    private string shift1Icon = string.Empty;
    private Color shift1IconColor = Colors.Grey;
    public string shift1IconFontFamily = "MaterialIconsOutline";
    private string shift1ErrorText = string.Empty;
    private string shift2StartErrorText = string.Empty;
    private string shift2ErrorText = string.Empty;
    private string shift2Text = string.Empty;
    private bool canSelectShift2 = true;
    private string shiftTotalHours = string.Empty;
    private string itemTotalHours = string.Empty;
    private string statusText = string.Empty;
    private string statusIcon = string.Empty;
    private Color statusIconColor = Colors.Grey;
    private string employeeNote = string.Empty;

    #endregion

    #region Constructors

    /// <summary>
    ///     Class Constructor
    /// </summary>
    public PayrollShiftAddEditViewModel()
    {
        // The command runs async void OnSave, so OnSave's own try/catch is what reports save
        // failures.
        SaveButton = new Command(OnSave);
        Title = "Payroll Day Infomation";
    }

    #endregion

    #region Bindable Commands

    /// <summary>
    /// Sets a saving status and then validates through CheckData. It then reconciles the shift
    /// entries, note and subsistence flag with PayrollDayItem, tracking whether anything differs.
    /// It stores the item only when hasEdit is true, and navigates back after a successful store or
    /// when nothing changed.
    /// </summary>
    private async void OnSave()
    {
        try
        {
            StatusText = "Saving...";
            StatusIcon = "\uE161";
            StatusIconColor = Colors.Green;
            // Because SaveEnabled is false here, a CheckData call that returns early for a busy or
            // blank item returns false, and nothing is saved.
            SaveEnabled = false;
            IsSaving = true;
            if (await CheckData())
            {
                // CheckData clears StatusText and StatusIcon and sets SaveEnabled true on success,
                // so the saving state is applied again after it passes.
                StatusText = "Saving...";
                StatusIcon = "\uE161";
                StatusIconColor = Colors.Green;
                SaveEnabled = false;
                IsSaving = true;
                var hasEdit = false;
                // An existing first entry is overwritten only when its start or end differs. It is
                // marked as not new either way.
                if (PayrollDayItem.TsEmpStartEndT.Count > 0)
                {
                    if (PayrollDayItem.TsEmpStartEndT[0].StartDT != Shift1StartTime ||
                        PayrollDayItem.TsEmpStartEndT[0].EndDT != Shift1EndTime)
                    {
                        hasEdit = true;
                        PayrollDayItem.TsEmpStartEndT[0].StartDT = Shift1StartTime;
                        PayrollDayItem.TsEmpStartEndT[0].EndDT = Shift1EndTime;

                    }
                    PayrollDayItem.TsEmpStartEndT[0].IsNew = false;
                }
                else
                {
                    // A day with no entries gets a new entry with a fresh Guid, linked to the
                    // day's HEmpTID and flagged IsNew.
                    hasEdit = true;
                    PayrollDayItem.TsEmpStartEndT.Add(new EmpTimeStartEndTEntity
                    {
                        SETimeID = Guid.NewGuid(),
                        HEmpTID = PayrollDayItem.HEmpTID,
                        StartDT = Shift1StartTime,
                        EndDT = Shift1EndTime,
                        IsNew = true,
                        EmpAction = 0,
                        ComDriveApp = 0
                    });
                }

                // The backing field holds the same value as HasShift2, so this follows the shift 2
                // toggle on the page.
                if (hasShift2)
                {
                    if (PayrollDayItem.TsEmpStartEndT.Count > 1)
                    {
                        if (PayrollDayItem.TsEmpStartEndT[1].StartDT != Shift2StartTime ||
                            PayrollDayItem.TsEmpStartEndT[1].EndDT != Shift2EndTime)
                        {
                            hasEdit = true;
                            PayrollDayItem.TsEmpStartEndT[1].StartDT = Shift2StartTime;
                            PayrollDayItem.TsEmpStartEndT[1].EndDT = Shift2EndTime;

                        }
                        PayrollDayItem.TsEmpStartEndT[1].IsNew = false;
                    }
                    else
                    {
                        hasEdit = true;
                        PayrollDayItem.TsEmpStartEndT.Add(new EmpTimeStartEndTEntity
                        {
                            SETimeID = Guid.NewGuid(),
                            HEmpTID = PayrollDayItem.HEmpTID,
                            StartDT = Shift2StartTime,
                            EndDT = Shift2EndTime,
                            IsNew = true,
                            EmpAction = 0,
                            ComDriveApp = 0
                        });
                    }
                }
                else
                {
                    // Turning shift 2 off removes only the entry at index 1. With three entries,
                    // the count drops to two.
                    if (PayrollDayItem.TsEmpStartEndT.Count > 1)
                    {
                        hasEdit = true;
                        PayrollDayItem.TsEmpStartEndT.RemoveAt(1);
                    }
                }

                // Whitespace-only differences at either end do not count as an edit, although a
                // real change stores the untrimmed note.
                if (PayrollDayItem.TsEmpNotes.Trim() != EmployeeNote.Trim())
                {
                    hasEdit = true;
                    PayrollDayItem.TsEmpNotes = EmployeeNote;
                }
                // Compares against the 1/0 form of the checkbox, so any stored value other than 0
                // or 1 always counts as changed.
                if (PayrollDayItem.TsSubsistance != (HasSubsistance ? 1 : 0))
                {
                    hasEdit = true;
                    PayrollDayItem.TsSubsistance = HasSubsistance ? 1 : 0;
                }
                // Stamped with the app version on every save, but not counted as an edit, so on
                // its own it does not trigger UpdateItemAsync.
                PayrollDayItem.CompEntOn = $"Maui v{GlobalData.AppInformation.AppVersion}";

                if (hasEdit)
                {
                    var response = await PayrollEntryDaySumDataStore.UpdateItemAsync(PayrollDayItem);
                    // When the store reports failure, the page stays open, and the finally block
                    // re-enables Save so the user can retry.
                    if (response)
                    {
                        await Navigation.GoBackAsync();
                    }
                }
                else
                {
                    await Navigation.GoBackAsync();
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception surfaces as an alert. The finally block below still resets the busy
            // and saving flags.
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            return;
        }
        finally
        { 
            // Runs on every exit path, so the Save button is re-enabled even after validation
            // fails or the store call throws.
            IsBusy = false;
            IsSaving = false;
            SaveEnabled = true;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Validates the editable fields and returns the resulting SaveEnabled. Along the way it sets
    /// the error and status strings the page shows. While IsBusy, or with no item or a blank
    /// HEmpTID, it returns the current SaveEnabled untouched and shows no messages.
    /// </summary>
    public async Task<bool> CheckData()
    {
        if (IsBusy || PayrollDayItem == null || PayrollDayItem.HEmpTID.IsNullOrEmptyOrWhitespace())
            return await Task.FromResult(SaveEnabled);
        // Clears earlier messages first, so an error fixed since the last check does not stay on
        // screen.
        SaveEnabled = false;
        StatusText = string.Empty;
        Shift1ErrorText = string.Empty;
        Shift2StartErrorText = string.Empty;
        Shift2ErrorText = string.Empty;
        StatusIcon = string.Empty;
        // Any approval, read-only or ready-for-approval flag of 1 or more locks saving without
        // showing a message.
        if (PayrollDayItem.TsApproved >= 1 || PayrollDayItem.IsReadOnly >= 1 ||
            PayrollDayItem.TsReadyForApproval >= 1)
        {
            SaveEnabled = false;
            return await Task.FromResult(SaveEnabled);
        }

        // Equal times fail as well. For example, 7:00 to 7:00 is rejected.
        if (Shift1EndTime <= Shift1StartTime)
        {
            StatusIcon = "\uE002";
            StatusIconColor = Colors.Red;
            Shift1ErrorText = "End Time must be after Start Time";
            StatusText = "Fix Time Error";
            return await Task.FromResult(SaveEnabled);
        }

        if (HasShift2)
        {
            // The gap must be positive. Shift 1 ending at 12:00 with shift 2 starting at 12:00 is
            // rejected.
            if (Shift2StartTime <= Shift1EndTime)
            {
                StatusIcon = "\uE002";
                StatusIconColor = Colors.Red;
                Shift2StartErrorText = "Shift 2 start time must be after shift 1 end time";
                StatusText = "Fix Time Error";
                return await Task.FromResult(SaveEnabled);
            }

            if (Shift2EndTime <= Shift2StartTime)
            {
				StatusIcon = "\uE002";
				StatusIconColor = Colors.Red;
                Shift2ErrorText = "End Time must be after Start Time";
                StatusText = "Fix Time Error";
                return await Task.FromResult(SaveEnabled);
            }
        }

        // Only reached when shift 1 and, if enabled, shift 2 both pass.
        SaveEnabled = true;
        return await Task.FromResult(SaveEnabled);
    }

    /// <summary>
    /// Skips loading while a load is in progress. Load errors are swallowed here, and IsBusy is
    /// always cleared afterwards.
    /// </summary>
    public async void OnAppearing()
    {
        try
        {
            if (IsBusy) return;

            // Depends on ApplyQueryAttributes having set HEmpTID before the page appears. A blank
            // id makes LoadItemId navigate back.
            await LoadItemId(HEmpTID);
        }
        catch (Exception)
        {
            return;
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <inheritdoc />
    public override async Task InitializeAsync(object parameter)
    {
    }

    #region IQueryAttributable

    /// <inheritdoc />
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // Cleared first, so a failed or empty query never leaves the previous id in place for the
        // next load.
        HEmpTID = string.Empty;
        if (query == null)
        {
            await Navigation.GoBackAsync();
            return;
        }

        // The id arrives URL-encoded under the "id" key. A blank result sends the user back
        // instead of loading.
        HEmpTID = HttpUtility.UrlDecode(query["id"] as string);
        if (HEmpTID.IsNullOrEmptyOrWhitespace())
        {
            await Navigation.GoBackAsync();
        }
    }

    #endregion

    #endregion

    #region DataStore retrieval methods

    /// <summary>
    ///     Get the Item ID
    /// </summary>
    public async Task LoadItemId(string id)
    {
        // While IsBusy is true, OnAppearing will not start another load, and CheckData returns
        // early.
        IsBusy = true;
        try
        {
            if (id.IsNullOrEmptyOrWhitespace())
            {
                await Navigation.GoBackAsync();
                return;
            }
            var totalHours = 0.0;
            var shifts = new List<EmpTimeStartEndTEntity>();

            StatusText = string.Empty;
            StatusIcon = string.Empty;
            StatusIconColor = Colors.Grey;
            // Editing stays off until the loaded item shows whether the day is new or editable.
            CanEditShiftInformation = false;
            var result = await PayrollEntryDaySumDataStore.GetItemAsync(id);
            PayrollDayItem = result;
            // Title shows the work date as abbreviated weekday, abbreviated month, day and year.
            Title = $"{PayrollDayItem.TsWorkDate:ddd MMM d, yyyy}";
            // A day with no entries starts editable with defaults on its own date: 07:00–17:30 for
            // shift 1 and 13:00–17:00 for shift 2, with shift 2 off.
            if (PayrollDayItem.TsEmpStartEndT.Count() == 0)
            {
                EmployeeNote = string.Empty;
                HasSubsistance = false;
                CanEditShiftInformation = true;

                // Using .Date drops any time part of TsWorkDate, so the default start is exactly
                // 07:00 on that day.
                Shift1StartTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(7, 00, 0);
                Shift1EndTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(17, 30, 0);
                Shift2StartTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(13, 00, 0);
                Shift2EndTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(17, 00, 0);

                Shift1Text = "No Shift Data - Please Enter";
                Shift1Hours = 0;
                Shift2Hours = 0;
                Shift1Icon = "\uE99A";
                Shift1IconColor = Colors.Red;
                Shift1IconFontFamily = "MaterialIconsOutline";
                HasShift2 = false;

                //Look back over the previous days for shifts to prefill
                if (PayrollDayItem.TsEmpStartEndT.Count == 0)
                {
                    // Checks the 13 previous days, nearest first, looking each up by its date
                    // formatted as "MMMM dd, yyyy". The first day with entries supplies the
                    // prefill, and the break stops the search. If none has entries, the defaults
                    // above remain.
                    for (var i = 1; i < 14; i++)
                    {
                        var tmp = (await PayrollEntryDaySumDataStore.GetItemListAlternativeIDAsync(PayrollDayItem
                            .TsWorkDate.AddDays(i * -1).ToString("MMMM dd, yyyy"))).ToList();
                        if (tmp.Count > 0)
                            if (tmp?[0].TsEmpStartEndT != null && tmp?[0].TsEmpStartEndT.Count > 0)
                            {
                                // Sorting by StartDT makes the earliest entry shift 1 and the next
                                // one shift 2.
                                shifts = tmp![0].TsEmpStartEndT.OrderBy(x => x.StartDT).ToList();
                                if (shifts.Count == 0)
                                {
                                    Shift1Text = "No Shift Data - Please Enter";
                                    Shift1Hours = 0;
                                    Shift1Icon = "\uE99A";
                                    Shift1IconColor = Colors.Red;
                                    Shift1IconFontFamily = "MaterialIconsOutline";
                                    HasShift2 = false;
                                }

                                if (shifts.Count > 0)
                                {
                                    Shift1Text =
                                        $"Shift 1: {shifts[0].StartDT:h:mm tt} - {shifts[0].EndDT:h:mm tt} ({(shifts[0].EndDT - shifts[0].StartDT).TotalHours:n2} hrs)";
                                    // Only the time of day is copied onto this work date, so an
                                    // earlier day's 07:15 start becomes 07:15 on this day.
                                    Shift1StartTime = PayrollDayItem.TsWorkDate.Date + shifts[0].StartDT.TimeOfDay;
                                    Shift1EndTime = PayrollDayItem.TsWorkDate.Date + shifts[0].EndDT.TimeOfDay;
                                    Shift1Hours = 0;
                                    Shift1Icon = "\uE8B5";
                                    Shift1IconColor = Colors.Grey;
                                    Shift1IconFontFamily = "MaterialIconsOutline";
                                    HasShift2 = false;
                                }

                                if (shifts.Count > 1)
                                {
                                    Shift2Text =
                                        $"Shift 2: {shifts[1].StartDT:h:mm tt} - {shifts[1].EndDT:h:mm tt} ({(shifts[1].EndDT - shifts[1].StartDT).TotalHours:n2} hrs)";
                                    Shift2StartTime = PayrollDayItem.TsWorkDate.Date + shifts[1].StartDT.TimeOfDay;
                                    Shift2EndTime = PayrollDayItem.TsWorkDate.Date + shifts[1].EndDT.TimeOfDay;
                                    Shift2Hours = 0;
                                    HasShift2 = true;
                                }

                                break;
                            }
                    }
                }
            }
            else if (PayrollDayItem != null && !string.IsNullOrEmpty(PayrollDayItem.PACTEmpID))
            {
                EmployeeNote = PayrollDayItem.TsEmpNotes.IsNullOrEmptyOrWhitespace()
                    ? string.Empty
                    : PayrollDayItem.TsEmpNotes;
                HasSubsistance = PayrollDayItem.TsSubsistance > 0;
                // Existing days are editable only when the read-only flag is None, matching the
                // locks CheckData applies.
                CanEditShiftInformation = PayrollDayItem.IsReadOnlyEnum == TimeEntryReadonlyFlag.None;
                if(PayrollDayItem.TsEmpStartEndT != null && PayrollDayItem.TsEmpStartEndT.Count > 0)
                {
                    shifts = PayrollDayItem.TsEmpStartEndT.OrderBy(x => x.StartDT).ToList();
                    // Sums every entry, not just the first two. Entries of 2, 3 and 1 hours give
                    // "6.00 hrs".
                    totalHours = PayrollDayItem.TsEmpStartEndT.Sum(x => (x.EndDT - x.StartDT).TotalHours);
                    ShiftTotalHours = $"{totalHours:n2} hrs";
                    if (shifts.Count == 0)
                    {
                        Shift1Text = "No Shift Data - Please Enter";
                        Shift1Hours = 0;
                        Shift1Icon = "\uE99A";
                        Shift1IconColor = Colors.Red;
                        Shift1IconFontFamily = "MaterialIconsOutline";
                        HasShift2 = false;
                        Shift1StartTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(7, 00, 0);
                        Shift1EndTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(17, 30, 0);
                        Shift2StartTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(13, 00, 0);
                        Shift2EndTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(17, 00, 0);
                    }

                    if (shifts.Count > 0)
                    {
                        Shift1Text =
                            $"Shift 1: {shifts[0].StartDT:h:mm tt} - {shifts[0].EndDT:h:mm tt} ({(shifts[0].EndDT - shifts[0].StartDT).TotalHours:n2} hrs)";
                        Shift1StartTime = PayrollDayItem.TsWorkDate.Date + shifts[0].StartDT.TimeOfDay;
                        Shift1EndTime = PayrollDayItem.TsWorkDate.Date + shifts[0].EndDT.TimeOfDay;
                        Shift1Hours = 0;
                        Shift1Icon = "\uE8B5";
                        Shift1IconColor = Colors.Grey;
                        Shift1IconFontFamily = "MaterialIconsOutline";
                        // HasShift2 is reset here and only set again below when a second entry
                        // exists.
                        HasShift2 = false;
                    }
                    else
                    {
                        Shift1StartTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(7, 00, 0);
                        Shift1EndTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(17, 30, 0);
                    }

                    if (shifts.Count > 1)
                    {
                        Shift2Text =
                            $"Shift 2: {shifts[1].StartDT:h:mm tt} - {shifts[1].EndDT:h:mm tt} ({(shifts[1].EndDT - shifts[1].StartDT).TotalHours:n2} hrs)";
                        Shift2StartTime = PayrollDayItem.TsWorkDate.Date + shifts[1].StartDT.TimeOfDay;
                        Shift2EndTime = PayrollDayItem.TsWorkDate.Date + shifts[1].EndDT.TimeOfDay;
                        Shift2Hours = 0;
                        HasShift2 = true;
                    }
                    else
                    {
                        // With fewer than two entries, shift 2 gets the 13:00–17:00 default in
                        // case the user switches it on.
                        Shift2StartTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(13, 00, 0);
                        Shift2EndTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(17, 00, 0);
                    }
                }

                await CheckData();
            }
        }
        catch (Exception ex)
        {
            // Load errors are only written to the console. The finally block still clears IsBusy
            // and re-validates.
            Console.WriteLine("Error: " + ex.Message);
        }
        finally
        {
            IsBusy = false;
            // Runs after IsBusy is cleared, because CheckData returns early while busy. This call
            // therefore produces the validation state shown after loading.
            await CheckData();
        }
    }

    #endregion
}
