/*
 * Edits one timesheet day summary's ready-for-approval flag and supervisor, then sends the change
 * to the server and saves it to the local store. Shell navigation passes the record key in the
 * query, and ApplyQueryAttributes stores it. OnAppearing hands that key to LoadItemId, which loads
 * the record and builds the supervisor picker list. CheckData is the shared gate: LoadItemId runs
 * it after loading and OnSave runs it before sending. It recomputes SaveEnabled and PickerEnabled
 * and normalizes the supervisor fields on PayrollDayItem. SupervisorList and SupervisorNames are
 * filled together, so the same index refers to the same supervisor in both.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using Microsoft.Maui.Controls;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
  public class PayrollStatusAddEditViewModel :
    BaseViewModel,
    IQueryAttributable
  {
    /// <summary>
    /// Set only after LoadItemId has built the supervisor list and reloaded the record; until then
    /// CheckData returns false, so saving is refused.
    /// </summary>
    private bool _doneLoading;
    private bool _isSaving;
    private bool saveEnabled;
    private bool isReady;
    private EmployeeStubEntity _selectedSupervisor = new EmployeeStubEntity();
    public const string ViewName = "PayrollStatusAddEditPage";
    public ICommand SaveButton { get; }

    public ObservableCollection<EmployeeStubEntity> SupervisorList { get; set; } = new ObservableCollection<EmployeeStubEntity>();

    public ObservableCollection<string> SupervisorNames { get; set; } = new ObservableCollection<string>();

    public EmployeeStubEntity SelectedSupervisor
    {
      get => this._selectedSupervisor;
      set => this.SetProperty<EmployeeStubEntity>(ref this._selectedSupervisor, value, nameof (SelectedSupervisor));
    }

    /// <summary>
    /// Starts as an empty entity, and LoadItemId treats an empty HEmpTID on it as not loaded yet
    /// and fetches data only then.
    /// </summary>
    public TimeSheetDaySumEntity _payrollDayItem = new TimeSheetDaySumEntity();

    public TimeSheetDaySumEntity PayrollDayItem
    {
      get => this._payrollDayItem;
      set => this.SetProperty<TimeSheetDaySumEntity>(ref this._payrollDayItem, value, nameof (PayrollDayItem));
    }

    public bool IsSaving
    {
      get => this._isSaving;
      set => this.SetProperty<bool>(ref this._isSaving, value, nameof (IsSaving));
    }

    public bool SaveEnabled
    {
      get => this.saveEnabled;
      set => this.SetProperty<bool>(ref this.saveEnabled, value, nameof (SaveEnabled));
    }

    public bool pickerEnabled = true;

    public bool PickerEnabled
    {
      get => this.pickerEnabled;
      set => this.SetProperty<bool>(ref this.pickerEnabled, value, nameof (PickerEnabled));
    }

    private string _showClearButton = "Never";

    public string ShowClearButton
    {
      get => this._showClearButton;
      set => this.SetProperty<string>(ref this._showClearButton, value, nameof (ShowClearButton));
    }

    public bool IsReady
    {
      get => this.isReady;
      set => this.SetProperty<bool>(ref this.isReady, value, nameof (IsReady));
    }

    public string supervisorText = "Select Supervisor";

    public string SupervisorText
    {
      get => this.supervisorText;
      set => this.SetProperty<string>(ref this.supervisorText, value, nameof (SupervisorText));
    }

    /// <summary>
    /// Record key taken from the navigation query, URL-decoded; OnAppearing passes it to
    /// LoadItemId.
    /// </summary>
    private string HEmpTID { get; set; } = string.Empty;

    public PayrollStatusAddEditViewModel()
    {
      this.SaveButton = new Command(this.OnSave);
      this.Title = "Change Status";
    }

    /// <summary>
    /// Save stays disabled for the whole run so repeated taps do nothing, and the finally block
    /// turns it back on in every case. After CheckData approves, the supervisor name is looked up
    /// by ID in SupervisorList. An ID that is not in the list is cleared together with the name
    /// before sending.
    /// </summary>
    private async void OnSave()
    {
      try
      {
        this.SaveEnabled = false;
        this.IsSaving = true;
        if (await this.CheckData())
        {
          this.SaveEnabled = false;
          this.IsSaving = true;
          // The entity stores readiness as 1 or 0, not as a bool.
          this.PayrollDayItem.TsReadyForApproval = this.IsReady != false ? 1 : 0;
          if (this.SupervisorList.Count > 0 && this.SupervisorList.Where<EmployeeStubEntity>(x => x.EmpID == this.PayrollDayItem.TsSupervisorID).Any<EmployeeStubEntity>())
          {
            this.PayrollDayItem.TsSupervisorName = this.SupervisorList.Where<EmployeeStubEntity>(x => x.EmpID == this.PayrollDayItem.TsSupervisorID).First<EmployeeStubEntity>().DisplayFirstOrCommonLast;
          }
          else
          {
            this.PayrollDayItem.TsSupervisorID = string.Empty;
            this.PayrollDayItem.TsSupervisorName = string.Empty;
          }
          TimeReadyUpdateEntity empData = new TimeReadyUpdateEntity()
          {
            HEmpTID = this.PayrollDayItem.HEmpTID,
            ReadyStatus = this.PayrollDayItem.TsReadyForApproval,
            SupervisorId = this.PayrollDayItem.TsSupervisorID,
            SupervisorName = this.PayrollDayItem.TsSupervisorName
          };
          ServiceResponse<bool> response = await PipelineAppWebClient.Client.MarkTimeAsReady(empData);
          // A failed response only shows an alert with the server message; the local store update
          // and the navigation back below still run.
          if (!response.Success)
            await Shell.Current.DisplayAlert("Error", "Could not save - " + response.Message, "Ok");
          await this.PayrollEntryDaySumDataStore.UpdateItemAsync(this.PayrollDayItem);
          await this.Navigation.GoBackAsync();
        }
      }
      catch (Exception ex)
      {
        await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
      }
      finally
      {
        this.SaveEnabled = true;
        this.IsSaving = false;
      }
    }

    /// <summary>
    /// Leaves SelectedSupervisor as a blank entity rather than null.
    /// </summary>
    public async Task ClearSupervisor() => this.SelectedSupervisor = new EmployeeStubEntity();

    /// <summary>
    /// Returns whether saving may proceed and sets SaveEnabled and PickerEnabled to match. While
    /// IsBusy it changes nothing and returns the current SaveEnabled, and before loading completes
    /// it returns false. An approved record (TsApproved 1 or more) locks both save and picker.
    /// Otherwise it looks up TsSupervisorName in SupervisorList, clears both ID and name when the
    /// ID is not listed, and copies IsReady into TsReadyForApproval.
    /// </summary>
    public async Task<bool> CheckData()
    {
      if (this.IsBusy)
        return await Task.FromResult<bool>(this.SaveEnabled);
      if (!this._doneLoading)
        return await Task.FromResult<bool>(false);
      this.SaveEnabled = false;
      if (this.PayrollDayItem.TsApproved >= 1)
      {
        this.SaveEnabled = false;
        this.PickerEnabled = false;
        return await Task.FromResult<bool>(this.SaveEnabled);
      }
      this.SaveEnabled = true;
      this.PickerEnabled = true;
      if (this.PayrollDayItem != null && this.PayrollDayItem.TsSupervisorID.IsNotNullOrEmptyOrWhitespace())
      {
        if (this.SupervisorList.Count > 0 && this.SupervisorList.Where<EmployeeStubEntity>(x => x.EmpID == this.PayrollDayItem.TsSupervisorID).Any<EmployeeStubEntity>())
        {
          this.PayrollDayItem.TsSupervisorName = this.SupervisorList.Where<EmployeeStubEntity>(x => x.EmpID == this.PayrollDayItem.TsSupervisorID).First<EmployeeStubEntity>().DisplayFirstOrCommonLast;
        }
        else
        {
          this.PayrollDayItem.TsSupervisorID = string.Empty;
          this.PayrollDayItem.TsSupervisorName = string.Empty;
        }
      }
      else
        this.PayrollDayItem.TsSupervisorName = string.Empty;
      this.PayrollDayItem.TsReadyForApproval = this.IsReady != false ? 1 : 0;
      return await Task.FromResult<bool>(this.SaveEnabled);
    }

    /// <summary>
    /// Skips reloading while a load is in progress. Exceptions that reach here are discarded;
    /// LoadItemId shows its own alert for errors raised inside its try.
    /// </summary>
    public async void OnAppearing()
    {
      try
      {
        if (this.IsBusy)
          return;
        await this.LoadItemId(this.HEmpTID);
      }
      catch (Exception ex)
      {
      }
      finally
      {
        this.IsBusy = false;
      }
    }

    public override async Task InitializeAsync(object parameter)
    {
    }

    /// <summary>
    /// A null query or a blank id navigates back instead of leaving a key to load.
    /// </summary>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
      this.HEmpTID = string.Empty;
      if (query == null)
      {
        await this.Navigation.GoBackAsync();
      }
      else
      {
        this.HEmpTID = HttpUtility.UrlDecode(query["id"] as string);
        if (this.HEmpTID.IsNullOrEmptyOrWhitespace())
          await this.Navigation.GoBackAsync();
      }
    }

    /// <summary>
    /// Loads only when PayrollDayItem has no HEmpTID yet, so returning to the page does not rebuild
    /// the list. In that case save and picker are switched off, and the CheckData call in finally
    /// decides their final state.
    /// </summary>
    public async Task LoadItemId(string id)
    {
      try
      {
        this.IsBusy = true;
        if (id.IsNullOrEmptyOrWhitespace())
        {
          await this.Navigation.GoBackAsync();
          return;
        }
        this.Title = "Change Status and Supervisor";
        if (this.PayrollDayItem.HEmpTID.IsNullOrEmptyOrWhitespace())
        {
          this._doneLoading = false;
          this.SaveEnabled = true;
          // This first fetch supplies the pay period and approval state; the record is fetched
          // again at the end into PayrollDayItem.
          TimeSheetDaySumEntity tmpDayItem = await this.PayrollEntryDaySumDataStore.GetItemAsync(id);
          if (tmpDayItem.TsApproved >= 1)
          {
            this.SaveEnabled = false;
            this.PickerEnabled = false;
          }
          this.SupervisorNames.Clear();
          this.SupervisorList.Clear();
          // Entries from this pay period and from the period numbered one lower supply the
          // supervisors used recently.
          IEnumerable<TimeSheetDaySumEntity> itemsCurrentPP = await this.PayrollEntryDaySumDataStore.GetItemListAsync(tmpDayItem.PayPeriod.ToString());
          IEnumerable<TimeSheetDaySumEntity> itemsLastPP = await this.PayrollEntryDaySumDataStore.GetItemListAsync((tmpDayItem.PayPeriod - 1).ToString());
          IEnumerable<EmployeeStubEntity> allSupes = await this.PayrollSupervisorsDataStore.GetItemsAsync(false);
          // Supervisors from the current period go first, ordered by newest work date, each added
          // once and only if the supervisor store also contains them. For example, entries with
          // supervisors A, B, A in that date order give A then B.
          foreach (TimeSheetDaySumEntity timeSheetDaySumEntity in itemsCurrentPP.Where<TimeSheetDaySumEntity>(x => x.TsSupervisorID.IsNotNullOrEmptyOrWhitespace()).OrderByDescending<TimeSheetDaySumEntity, DateTime>(x => x.TsWorkDate).ToList<TimeSheetDaySumEntity>())
          {
            TimeSheetDaySumEntity item = timeSheetDaySumEntity;
            if (!this.SupervisorList.Where<EmployeeStubEntity>(x => x.EmpID == item.TsSupervisorID).Any<EmployeeStubEntity>() && allSupes.Where<EmployeeStubEntity>(x => x.EmpID == item.TsSupervisorID).Any<EmployeeStubEntity>())
            {
              this.SupervisorList.Add(allSupes.Where<EmployeeStubEntity>(x => x.EmpID == item.TsSupervisorID).First<EmployeeStubEntity>());
              this.SupervisorNames.Add(allSupes.Where<EmployeeStubEntity>(x => x.EmpID == item.TsSupervisorID).First<EmployeeStubEntity>().DisplayFirstOrCommonLast);
            }
          }
          // With fewer than three found, the previous period is scanned the same way; with A and B
          // listed, a C from that period becomes third.
          if (this.SupervisorList.Count < 3)
          {
            foreach (TimeSheetDaySumEntity timeSheetDaySumEntity in itemsLastPP.Where<TimeSheetDaySumEntity>(x => x.TsSupervisorID.IsNotNullOrEmptyOrWhitespace()).OrderByDescending<TimeSheetDaySumEntity, DateTime>(x => x.TsWorkDate).ToList<TimeSheetDaySumEntity>())
            {
              TimeSheetDaySumEntity item = timeSheetDaySumEntity;
              if (!this.SupervisorList.Where<EmployeeStubEntity>(x => x.EmpID == item.TsSupervisorID).Any<EmployeeStubEntity>() && allSupes.Where<EmployeeStubEntity>(x => x.EmpID == item.TsSupervisorID).Any<EmployeeStubEntity>())
              {
                this.SupervisorList.Add(allSupes.Where<EmployeeStubEntity>(x => x.EmpID == item.TsSupervisorID).First<EmployeeStubEntity>());
                this.SupervisorNames.Add(allSupes.Where<EmployeeStubEntity>(x => x.EmpID == item.TsSupervisorID).First<EmployeeStubEntity>().DisplayFirstOrCommonLast);
              }
            }
          }
          // Every remaining supervisor follows in alphabetical order of display name, so recent
          // ones sit on top and the full set below.
          foreach (EmployeeStubEntity employeeStubEntity in allSupes.OrderBy<EmployeeStubEntity, string>(x => x.DisplayFirstOrCommonLast).ToList<EmployeeStubEntity>())
          {
            EmployeeStubEntity item = employeeStubEntity;
            if (!this.SupervisorList.Where<EmployeeStubEntity>(x => x.EmpID == item.EmpID).Any<EmployeeStubEntity>())
            {
              this.SupervisorList.Add(item);
              this.SupervisorNames.Add(item.DisplayFirstOrCommonLast);
            }
          }
          this.PayrollDayItem = await this.PayrollEntryDaySumDataStore.GetItemAsync(id);
          // IsReady is true only for a stored value of exactly 1.
          this.IsReady = this.PayrollDayItem.TsReadyForApproval == 1;
          this._doneLoading = true;
        }
        else
        {
          this.SaveEnabled = false;
          this.PickerEnabled = false;
        }
      }
      catch (Exception ex)
      {
        await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
      }
      finally
      {
        // IsBusy must be cleared before CheckData runs, because CheckData otherwise returns early
        // without updating SaveEnabled or PickerEnabled.
        this.IsBusy = false;
        await this.CheckData();
      }
    }
  }
}
