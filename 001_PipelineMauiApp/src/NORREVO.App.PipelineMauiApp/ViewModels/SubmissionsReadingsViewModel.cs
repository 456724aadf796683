/*
 * Backs the meter-reading screen. It loads equipment that has an odometer or hour meter, submits a
 * new reading through the web client, and lists or soft-deletes past readings. CheckEquipmentItems
 * sets HasOdometer, HasHourMeter and SubmitEnabled from the current selection. SubmitReading
 * relies on those flags, so the check must run after the equipment or meter values change.
 */
using System.Collections.ObjectModel;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class SubmissionsReadingsViewModel : BaseViewModel
{
    public ObservableCollection<EquipStubEntity> AllEquipment { get; } = new ObservableCollection<EquipStubEntity>();
    public ObservableCollection<EquipMeterReadingEntity> AllMeterReadings { get; } = new ObservableCollection<EquipMeterReadingEntity>();

    /// <summary>
    /// Form target; it is replaced with a fresh instance after each successful submit.
    /// </summary>
    private EquipMeterReadingEntity _newReading = new EquipMeterReadingEntity();
    public EquipMeterReadingEntity NewReading
    {
        get => _newReading;
        set => SetProperty(ref _newReading, value);
    }
    private bool _hasOdometer;
    public bool HasOdometer
    {
        get => _hasOdometer;
        set => SetProperty(ref _hasOdometer, value);
    }
    private bool _hasHourMeter;
    public bool HasHourMeter
    {
        get => _hasHourMeter;
        set => SetProperty(ref _hasHourMeter, value);
    }
    private bool _submitEnabled;
    public bool SubmitEnabled
    {
        get => _submitEnabled;
        set => SetProperty(ref _submitEnabled, value);
    }

    public SubmissionsReadingsViewModel()
    {
        Title = "Meter Readings";
    }

    public async void LoadEquipment()
    {
        var equipment = await EquipStubDataStore.GetItemsAsync();
        AllEquipment.Clear();
        // Units numbered 0 or without either meter are left out; the rest sort by prefix, then by
        // number.
        foreach (var eq in equipment.Where(x => x.UnitNumber != 0 && (x.HasOdometer || x.HasHourMeter)).OrderBy(x => x.UnitPrefix).ThenBy(x => x.UnitNumber))
            AllEquipment.Add(eq);
        // Re-checks because the current EqID may only now match a loaded unit.
        await CheckEquipmentItems();
    }

    public async Task CheckEquipmentItems()
    {
        var stub = AllEquipment.FirstOrDefault(x => x.EqID == NewReading.EqID);
        HasOdometer = stub?.HasOdometer == true;
        HasHourMeter = stub?.HasHourMeter == true;
        // For example, a unit with only an hour meter and Hourmeter 0 leaves Submit disabled even
        // if Odometer is filled.
        SubmitEnabled = stub != null && ((HasOdometer && NewReading.Odometer > 0) || (HasHourMeter && NewReading.Hourmeter > 0));
        await Task.CompletedTask;
    }

    public async Task<bool> SubmitReading()
    {
        if (IsBusy)
            return false;

        var stub = AllEquipment.FirstOrDefault(x => x.EqID == NewReading.EqID);
        string msg = stub == null ? "Equipment Unit Number Required" : string.Empty;
        // The message follows the unit's meters: with both it is "Odometer or Hour Meter
        // Required", and with one it names that meter.
        if (stub != null && !((HasOdometer && NewReading.Odometer > 0) || (HasHourMeter && NewReading.Hourmeter > 0)))
            msg = HasOdometer && HasHourMeter ? "Odometer or Hour Meter Required" : HasOdometer ? "Odometer Required" : "Hour Meter Required";
        if (msg.IsNotNullOrEmptyOrWhitespace())
        {
            await Shell.Current.DisplayAlert("Error", msg, "OK");
            return false;
        }

        IsBusy = true;
        SubmitEnabled = false;
        try
        {
            // Each submit gets a new key.
            NewReading.EquipMeterReadingKey = Guid.NewGuid();
            NewReading.EmpID = GlobalData.PactInformation.Employee.EmployeeID;
            NewReading.EquipmentDescription = stub.PipelineUnitWithDescription;
            NewReading.CreatedDate = DateTime.Now;
            // Readings for meters the unit lacks are zeroed before saving.
            if (!HasOdometer)
                NewReading.Odometer = 0;
            if (!HasHourMeter)
                NewReading.Hourmeter = 0;

            var response = await PipelineAppWebClient.Client.SaveMeterReading(NewReading);
            if (!response.Success)
            {
                await Shell.Current.DisplayAlert("Error", response.Message ?? "Reading not saved", "OK");
                return false;
            }

            await Shell.Current.DisplayAlert("Success", "Reading submitted", "OK");
            NewReading = new EquipMeterReadingEntity();
            return true;
        }
        catch (Exception ex)
        {
            Crashes.LogException(ex);
            return false;
        }
        finally
        {
            IsBusy = false;
            // Re-runs the check against whichever reading is current, including the fresh one
            // after a success.
            await CheckEquipmentItems();
        }
    }

    /// <summary>
    /// There is no busy check and no catch here: a failed response keeps the current list, and a
    /// thrown error still resets IsBusy.
    /// </summary>
    public async void LoadReadings()
    {
        IsBusy = true;
        try
        {
            var response = await PipelineAppWebClient.Client.MyMeterReadings();
            if (response.Success)
            {
                AllMeterReadings.Clear();
                // Soft-deleted readings are hidden, and the newest come first.
                foreach (var reading in response.Data.Where(x => !x.IsDeleted).OrderByDescending(x => x.CreatedDate))
                    AllMeterReadings.Add(reading);
            }
        }
        finally
        {
            IsBusy = false;
        }
    }

    public async Task<bool> DeleteReading(EquipMeterReadingEntity reading)
    {
        try
        {
            // Deletion is a save with IsDeleted set; the flag stays set on the passed object if
            // the save fails.
            reading.IsDeleted = true;
            var response = await PipelineAppWebClient.Client.SaveMeterReading(reading);
            return response.Success;
        }
        catch (Exception ex)
        {
            Crashes.LogException(ex);
            return false;
        }
    }
}
