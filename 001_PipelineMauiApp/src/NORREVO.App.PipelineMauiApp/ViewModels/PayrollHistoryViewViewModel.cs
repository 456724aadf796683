/*
 * Loads one payroll day by id and turns it into display state for a read-only detail page.
 * LoadItemId is reached from Shell query navigation through ApplyQueryAttributes or from
 * InitializeAsync. It fetches the day summary and its time-sheet items from two data stores, fills
 * the status, note, shift and hours-match properties, and rebuilds the two observable lists.
 * processDaySingleItem maps each shift into a two-line row, and processSingleItem maps each item
 * into a three-line row with an icon from CommonMauiDataProcessing. Derived flags are refreshed
 * from the setters of the values they negate.
 */
using System.Collections.ObjectModel;
using System.Web;
using System.Windows.Input;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using DevExpress.Maui.CollectionView;
using DevExpress.Maui.Controls;
using DevExpress.Maui.DataGrid;
using Color = Microsoft.Maui.Graphics.Color;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

/// <summary>
/// Implements IQueryAttributable so Shell navigation hands its query dictionary to
/// ApplyQueryAttributes.
/// </summary>
public class PayrollHistoryViewViewModel : BaseViewModel, IQueryAttributable
{
    public const string ViewName = "PayrollHistoryViewPage";

    public ICommand CancelButton { get; }

    private string shift1Time = string.Empty;
    public string Shift1Time
    {
        get => shift1Time;
        set => this.SetProperty(ref shift1Time, value);
    }

    private string shift1Hours = string.Empty;
    public string Shift1Hours
    {
        get => shift1Hours;
        set => this.SetProperty(ref shift1Hours, value);
    }

    private string shift1Icon = string.Empty;
    public string Shift1Icon
    {
        get => shift1Icon;
        set => this.SetProperty(ref shift1Icon, value);
    }
    private Color shift1IconColor = Colors.Grey;
    public Color Shift1IconColor
    {
        get => shift1IconColor;
        set => this.SetProperty(ref shift1IconColor, value);
    }
    public string shift1IconFontFamily = FontFamilies.MaterialIconsOutline;
    public string Shift1IconFontFamily
    {
        get => shift1IconFontFamily;
        set => this.SetProperty(ref shift1IconFontFamily, value);
    }

    private string shift2Time = string.Empty;
    public string Shift2Time
    {
        get => shift2Time;
        set => this.SetProperty(ref shift2Time, value);
    }

    private string shift2Hours = string.Empty;
    public string Shift2Hours
    {
        get => shift2Hours;
        set => this.SetProperty(ref shift2Hours, value);
    }

    /// <summary>
    /// Computed from HasShift2 with no backing field, so bindings only see it change because the
    /// HasShift2 setter raises its notification.
    /// </summary>
    public bool Has1ShiftOnly => !HasShift2;
    private bool hasShift2 = false;
    public bool HasShift2
    {
        get => hasShift2;
        set => this.SetProperty(ref hasShift2, value, onChanged: () => OnPropertyChanged(nameof(Has1ShiftOnly)));
    }

    private string shiftTotalHours = string.Empty;
    public string ShiftTotalHours
    {
        get => shiftTotalHours;
        set => this.SetProperty(ref shiftTotalHours, value);
    }
    private string itemTotalHours = string.Empty;
    public string ItemTotalHours
    {
        get => itemTotalHours;
        set => this.SetProperty(ref itemTotalHours, value);
    }


    private string statusText = string.Empty;
    public string StatusText
    {
        get => statusText;
        set => this.SetProperty(ref statusText, value);
    }

    private string statusIcon = string.Empty;
    public string StatusIcon
    {
        get => statusIcon;
        set => this.SetProperty(ref statusIcon, value);
    }
    private Color statusIconColor = Colors.Grey;
    public Color StatusIconColor
    {
        get => statusIconColor;
        set => this.SetProperty(ref statusIconColor, value);
    }

    private bool hasSubsistance = false;
    public bool HasSubsistance
    {
        get => hasSubsistance;
        set => this.SetProperty(ref hasSubsistance, value);
    }


    private bool showHoursMatch = false;
    public bool ShowHoursMatch
    {
        get => showHoursMatch;
        set => this.SetProperty(ref showHoursMatch, value);
    }
    private bool hoursMatch = false;
    public bool HoursMatch
    {
        get => hoursMatch;
        set => this.SetProperty(ref hoursMatch, value, onChanged: () => OnPropertyChanged(nameof(HoursDoNotMatch)));
    }
    /// <summary>
    /// Computed like Has1ShiftOnly; its change notification comes from the HoursMatch setter.
    /// </summary>
    public bool HoursDoNotMatch => !HoursMatch;

    private string hoursStatus = string.Empty;
    public string HoursStatus
    {
        get => hoursStatus;
        set => this.SetProperty(ref hoursStatus, value);
    }

    private string hoursIcon = string.Empty;
    public string HoursIcon
    {
        get => hoursIcon;
        set => this.SetProperty(ref hoursIcon, value);
    }
    private Color hoursIconColor = Colors.Grey;
    public Color HoursIconColor
    {
        get => hoursIconColor;
        set => this.SetProperty(ref hoursIconColor, value);
    }

    /// <summary>
    /// Replaced on each LoadItemId call by the store result, which LoadItemId checks for null
    /// before reading fields.
    /// </summary>
    public TimeSheetDaySumEntity PayrollDayItem { get; set; } = new TimeSheetDaySumEntity();
    public List<TimeSheetItemEntity> PayrollItemList { get; set; } = new List<TimeSheetItemEntity>();

    /// <summary>
    /// Cleared and refilled on each load, one row per shift in start-time order.
    /// </summary>
    public ObservableCollection<DoubleLineItem> DaySumList { get; } = new ObservableCollection<DoubleLineItem>();
    /// <summary>
    /// Cleared and refilled on each load, one row per time-sheet item in the order the store
    /// returns them.
    /// </summary>
    public ObservableCollection<TripleLineItem> DaySumItemList { get; } = new ObservableCollection<TripleLineItem>();

    private string employeeNote = string.Empty;
    public string EmployeeNote
    {
        get => employeeNote;
        set => this.SetProperty(ref employeeNote, value);
    }
    private bool hasEmpNote = false;
    public bool HasEmpNote
    {
        get => hasEmpNote;
        set => this.SetProperty(ref hasEmpNote, value);
    }
    private string supervisorName = string.Empty;
    public string SupervisorName
    {
        get => supervisorName;
        set => this.SetProperty(ref supervisorName, value);
    }
    private bool hasSupervisor = false;
    public bool HasSupervisor
    {
        get => hasSupervisor;
        set => this.SetProperty(ref hasSupervisor, value);
    }
    private string supervisorNote = string.Empty;
    public string SupervisorNote
    {
        get => supervisorNote;
        set => this.SetProperty(ref supervisorNote, value);
    }
    private bool hasSupervisorNote = false;
    public bool HasSupervisorNote
    {
        get => hasSupervisorNote;
        set => this.SetProperty(ref hasSupervisorNote, value);
    }
    private bool cancelEnabled = false;
    public bool CancelEnabled
    {
        get => cancelEnabled;
        set => this.SetProperty(ref cancelEnabled, value);
    }

    public PayrollHistoryViewViewModel()
    {
        CancelButton = new Command(OnCancel);
        Title = "Payroll Day Infomation";
    }

    private async void OnCancel()
    {
    }

    public async void OnAppearing()
    {
        // Returns at once while another operation holds IsBusy, so overlapping calls do nothing.
        if (IsBusy) return;
        
        IsBusy = true;
        try
        {
        }
        catch (Exception ex)
        {

        }
        finally
        {
            IsBusy = false;
        }
    }

    public async Task LoadItemId(string id)
    {
        IsBusy = true;
        try
        {
            // Status and list state is reset first, so a reload never appends to or keeps the
            // previous day's rows.
            StatusText = string.Empty;
            StatusIcon = string.Empty;
            StatusIconColor = Colors.Grey;
            CancelEnabled = false;
            DaySumList.Clear();
            DaySumItemList.Clear();
            double daySumHours = 0;
            double itemSumHours = 0;
            PayrollDayItem = await PayrollEntryDaySumDataStore.GetItemAsync(id);
            // The detail sections are filled only for a record with an employee id; otherwise
            // those properties keep their earlier values, apart from the status fields reset
            // above.
            if (PayrollDayItem is not null && !string.IsNullOrEmpty(PayrollDayItem.PACTEmpID))
            {
                Title = PayrollDayItem.TsWorkDate.ToString("ddd MMM d, yyyy") ?? "";

                // The checks run in a fixed order, so Approved wins over Issue, Issue over Ready,
                // and Ready over Entering; a day with none of these flags above zero gets an empty
                // status.
                StatusText = PayrollDayItem.TsApproved > 0 ? "Approved" : PayrollDayItem.TsIssue > 0 ? "Issue" : PayrollDayItem.TsReadyForApproval > 0 ? "Ready" : PayrollDayItem.TsHoursEnt > 0 ? "Entering" : "";
                StatusIcon = PayrollDayItem.TsApproved > 0 ? "\uE5CA" : PayrollDayItem.TsIssue > 0 ? "\uE002" : PayrollDayItem.TsReadyForApproval > 0 ? "\uEF64" : PayrollDayItem.TsHoursEnt > 0 ? "\uEF4A" : "";
                // Approved and Ready share green, Issue is red, and every other case is grey.
                StatusIconColor = PayrollDayItem.TsApproved > 0 ? Colors.Green : PayrollDayItem.TsIssue > 0 ? Colors.Red : PayrollDayItem.TsReadyForApproval > 0 ? Colors.Green : PayrollDayItem.TsHoursEnt > 0 ? Colors.Grey : Colors.Grey;

                // Each note gets its label prefix only when the source has visible characters, and
                // the paired Has flag repeats that same test.
                SupervisorName = PayrollDayItem.TsSupervisorName.IsNullOrEmptyOrWhitespace() ? string.Empty : $"Supervisor: {PayrollDayItem.TsSupervisorName}";
                HasSupervisor = !PayrollDayItem.TsSupervisorName.IsNullOrEmptyOrWhitespace();
                SupervisorNote = PayrollDayItem.TsManagerNotes.IsNullOrEmptyOrWhitespace() ? string.Empty : $"Supervisor Note: {PayrollDayItem.TsManagerNotes}";
                HasSupervisorNote = !PayrollDayItem.TsManagerNotes.IsNullOrEmptyOrWhitespace();
                EmployeeNote = PayrollDayItem.TsEmpNotes.IsNullOrEmptyOrWhitespace() ? string.Empty : $"Employee Note: {PayrollDayItem.TsEmpNotes}";
                HasEmpNote = !PayrollDayItem.TsEmpNotes.IsNullOrEmptyOrWhitespace();
                HasSubsistance = PayrollDayItem.TsSubsistance > 0;

                // Sorting by start time makes shifts[0] the earliest shift, which the Shift1
                // properties depend on.
                var shifts = PayrollDayItem.TsEmpStartEndT.OrderBy(x => x.StartDT).ToList();

                // Total daySum hours
                daySumHours = PayrollDayItem.TsEmpStartEndT.Sum(x => (x.EndDT - x.StartDT).TotalHours);
                // Shifts of 7:00–11:30 and 12:00–16:00 sum to 4.5 + 4.0, shown as "8.50 hrs".
                ShiftTotalHours = $"{daySumHours:n2} hrs";

                foreach (var dayItem in shifts)
                {
                    DaySumList.Add(await processDaySingleItem(dayItem));
                }

                // Cleared before the count checks, so a one-shift day does not keep a second shift
                // from a previously loaded day.
                Shift1Time = string.Empty;
                Shift1Hours = string.Empty;
                Shift2Time = string.Empty;
                Shift2Hours = string.Empty;
                if (shifts.Count == 0)
                {
                    Shift1Time = "No Shift Entered";
                    Shift1Hours = "";
                    Shift1Icon = "\uE99A";
                    Shift1IconColor = Colors.Red;
                    Shift1IconFontFamily = FontFamilies.MaterialIconsOutline;
                    HasShift2 = false;
                }
                if (shifts.Count > 0)
                {
                    Shift1Time = shifts[0].StartDT.ToString("h:mm tt") + " - " + shifts[0].EndDT.ToString("h:mm tt");
                    // For example, 7:00 AM to 3:30 PM gives a span of 8.5 hours, shown as "8.50
                    // hrs".
                    Shift1Hours = (shifts[0].EndDT - shifts[0].StartDT).TotalHours.ToString("n2") + " hrs";
                    Shift1Icon = "\uE8B5";
                    Shift1IconColor = Colors.Grey;
                    Shift1IconFontFamily = FontFamilies.MaterialIconsOutline;
                    HasShift2 = false;
                }
                // Only the first two shifts reach the summary fields; any further shifts appear
                // only in DaySumList.
                if (shifts.Count > 1)
                {
                    Shift2Time = shifts[1].StartDT.ToString("h:mm tt") + " - " + shifts[1].EndDT.ToString("h:mm tt");
                    Shift2Hours = (shifts[1].EndDT - shifts[1].StartDT).TotalHours.ToString("n2") + " hrs";
                    HasShift2 = true;
                }
            }
            // Items are fetched with the same id whether or not the day record above was found.
            PayrollItemList = (await PayrollEntryItemsDataStore.GetItemListAsync(id)).ToList();
            if (PayrollItemList is not null && PayrollItemList.Count() > 0)
            {
                itemSumHours = PayrollItemList.Sum(x => x.Hours);
                foreach (var item in PayrollItemList)
                {
                    DaySumItemList.Add(await processSingleItem(item));
                }
            }
            // The items total line appears only with more than one item, because a single item's
            // hours are already on its own row.
            if (PayrollItemList.Count() > 1)
            {
                ItemTotalHours = $"Items: {itemSumHours:n2} hrs";
            }
            else
            {
                ItemTotalHours = "";
            }

            // One hour of slack is allowed when items exceed shift time. With shifts of 8.0 hours,
            // items totalling 8.75 give 8.0 >= 7.75, which is a match. Items totalling 9.5 give
            // 8.0 >= 8.5, which is false, so the hours don't match. When shift time is greater
            // than or equal to item time, the hours always match.
            if (daySumHours >= itemSumHours - 1)
            {
                ShowHoursMatch = true;

                HoursStatus = "Hours Match";
                HoursIcon = "\uE834";
                HoursIconColor = Colors.Green;
                HoursMatch = true;
            }
            else
            {
                ShowHoursMatch = true;

                HoursStatus = "Hours Don't Match";
                HoursIcon = "\uE002";
                HoursIconColor = Colors.Red;
                HoursMatch = false;
            }

            // With no shifts entered there is nothing to compare against, so the indicator
            // computed above is hidden.
            if (PayrollDayItem.TsEmpStartEndT.Count == 0)
            {
                ShowHoursMatch = false;
            }
        }
        catch (Exception ex)
        {
            // Any failure during loading is reported to the user as an alert with the exception
            // message, and the fields keep whatever was set before the failure.
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            
        }
        finally
        {
            // Runs on success and failure alike, so the busy flag is released even after an error.
            IsBusy = false;
        }
    }
    
    public override async Task InitializeAsync(object parameter)
    {
        // A parameter that is not a string reaches LoadItemId as null.
        await LoadItemId(parameter as string);
    }

    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // The id arrives URL-encoded in the navigation query and is decoded before lookup; the
        // query must contain an "id" entry.
        string id = HttpUtility.UrlDecode(query["id"] as string);

        await LoadItemId(id);
    }

    async Task<DoubleLineItem> processDaySingleItem(EmpTimeStartEndTEntity dayItem)
    {
        var item = new DoubleLineItem
        {
            ParentID = dayItem.HEmpTID,
            ItemID = dayItem.SETimeID.ToString(),
            Date1 = dayItem.StartDT,
            Date2 = dayItem.EndDT,
            IconFontFamily = FontFamilies.MaterialIconsOutline,
            IconRightFontFamily = FontFamilies.MaterialIconsOutline,
            LeftTopText = $"{dayItem.StartDT.ToString("h:mm tt")} - {dayItem.EndDT.ToString("h:mm tt")}",
            LeftBottomText = "",
            RightTopText = $"{(dayItem.EndDT - dayItem.StartDT).TotalHours:n2} hrs",
            HasRightIcon = false,
            HasLeftIcon = false,
            RightBottomText = string.Empty
        };

        // The row is built synchronously, so this only wraps it in an already completed task.
        return await Task.FromResult(item);
    }


    async Task<TripleLineItem> processSingleItem(TimeSheetItemEntity item)
    {
        // Parent and item ids are copied onto the row so a selection can be traced back to its
        // time-sheet record.
        var newItem = new TripleLineItem
        {
            ParentID = item.HEmpTID,
            ItemID = item.SEmpTID,
            IconFontFamily = FontFamilies.MaterialIconsOutline,
            IconRightFontFamily = FontFamilies.MaterialIconsOutline,
            LeftTopText = item.JobNo ?? "",
            LeftMiddleText = !item.CCDesc.Contains(item.CC) ? $"{item.CC} - {item.CCDesc}" : (item.CCDesc ?? ""),
            LeftBottomText = !item.EqDesc.Contains(item.EqNo) ? $"{item.EqNo} - {item.EqDesc}" : (item.EqDesc ?? ""),
            RightTopText = $"{item.Hours:n2} hrs",
            RightBottomText = (!item.EqNo.IsNullOrEmptyOrWhitespace() && !item.EqNo.StartsWith("00000 ")) ? (item.EqNo ?? "") : "",
        };

        // The icon, its color and its font family come from the job number and cost-code
        // description. They overwrite the font family set in the initializer.
        var iw = await CommonMauiDataProcessing.PayrollItemIcon(item.JobNo, item.CCDesc);

        newItem.Icon = iw.Icon;
        newItem.IconColor = iw.IconColor;
        newItem.IconFontFamily = iw.IconFontFamily;
        // Item rows always show a left icon and never a right one, unlike shift rows, which show
        // neither.
        newItem.HasLeftIcon = true;
        newItem.HasRightIcon = false;

        return await Task.FromResult(newItem);
    }
}
