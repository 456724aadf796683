/*
 * Edits one radius record. Its time entries become bindable models, and the per-status hour totals
 * are kept in sync. SaveRecord validates the entries, writes them back sorted by start time, and
 * sends the record through the web client.
 */
using System.Collections.ObjectModel;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

/// <summary>
/// Value and label pair for the cycle picker; the two options are fixed in ElectedCycleOptions.
/// </summary>
public class ElectedCycleOption
{
    public int Value { get; set; }
    public string DisplayName { get; set; }
}

public class SubmissionsRadiusRecordViewModel : BaseViewModel
{
    public RadiusRecordEntity RadiusRecord { get; }
    public ObservableCollection<RadiusRecordTimeRecordModel> TimeRecords { get; }
    public List<DutyStatusOption> DutyStatusOptions => DutyStatusOption.All;
    public List<ElectedCycleOption> ElectedCycleOptions { get; } = new List<ElectedCycleOption>
    {
        new ElectedCycleOption { Value = 1, DisplayName = "Cycle 1 (70 hours / 7 days)" },
        new ElectedCycleOption { Value = 2, DisplayName = "Cycle 2 (120 hours / 14 days)" }
    };

    private double _offDutyHours;
    public double OffDutyHours { get => _offDutyHours; set => SetProperty(ref _offDutyHours, value); }
    private double _drivingHours;
    public double DrivingHours { get => _drivingHours; set => SetProperty(ref _drivingHours, value); }
    private double _onDutyNotDrivingHours;
    public double OnDutyNotDrivingHours { get => _onDutyNotDrivingHours; set => SetProperty(ref _onDutyNotDrivingHours, value); }
    private double _totalHours;
    public double TotalHours { get => _totalHours; set => SetProperty(ref _totalHours, value); }

    public SubmissionsRadiusRecordViewModel(RadiusRecordEntity radiusRecord)
    {
        RadiusRecord = radiusRecord;
        Title = $"Radius Record {radiusRecord.RecordDate}";
        // A null TimeRecords list starts the editor empty.
        TimeRecords = new ObservableCollection<RadiusRecordTimeRecordModel>(
            (radiusRecord.TimeRecords ?? new List<RadiusRecordTimeRecordEntity>()).Select(x => new RadiusRecordTimeRecordModel(x)));
        // Totals recompute when entries are added or removed, but not when an entry's fields
        // change; ValidateTimeRecords also recomputes them.
        TimeRecords.CollectionChanged += (s, e) => CalculateHours();
    }

    /// <summary>
    /// Each total sums Hours for one DutyStatus, and TotalHours is their sum; for example, 2
    /// off-duty, 5 driving and 1.5 on-duty make 8.5.
    /// </summary>
    public void CalculateHours()
    {
        OffDutyHours = TimeRecords.Where(x => x.DutyStatus == DutyStatusEnum.OffDuty).Sum(x => x.Hours);
        DrivingHours = TimeRecords.Where(x => x.DutyStatus == DutyStatusEnum.Driving).Sum(x => x.Hours);
        OnDutyNotDrivingHours = TimeRecords.Where(x => x.DutyStatus == DutyStatusEnum.OnDutyNotDriving).Sum(x => x.Hours);
        TotalHours = OffDutyHours + DrivingHours + OnDutyNotDrivingHours;
    }

    /// <summary>
    /// Entries are sorted by start. Each must end after it starts, have a defined status, and start
    /// no earlier than the previous entry ends. So 8–12 then 12–14 passes, while 8–12 then 11–14
    /// fails.
    /// </summary>
    public bool ValidateTimeRecords()
    {
        var ordered = TimeRecords.OrderBy(x => x.StartTime).ToList();
        for (int i = 0; i < ordered.Count; i++)
        {
            if (ordered[i].EndTime <= ordered[i].StartTime || !Enum.IsDefined(ordered[i].DutyStatus))
                return false;
            if (i > 0 && ordered[i].StartTime < ordered[i - 1].EndTime)
                return false;
        }
        CalculateHours();
        return true;
    }

    public async Task<bool> SaveRecord()
    {
        // Invalid entries or a save already running return false without a message.
        if (IsBusy || !ValidateTimeRecords())
            return false;

        IsBusy = true;
        try
        {
            // The entities go back in start-time order and replace the record's list.
            RadiusRecord.TimeRecords = TimeRecords.OrderBy(x => x.StartTime).Select(x => x.ToEntity()).ToList();
            var response = await PipelineAppWebClient.Client.SaveRadiusRecord(RadiusRecord);
            return response.Success;
        }
        catch (Exception ex)
        {
            Crashes.LogException(ex);
            return false;
        }
        finally
        {
            IsBusy = false;
        }
    }
}
