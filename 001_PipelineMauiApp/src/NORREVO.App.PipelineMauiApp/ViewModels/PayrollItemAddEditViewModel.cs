/*
 * Runs the add/edit screen for one payroll work item: it matches the job, cost code and equipment
 * text the user picks against lookup lists, checks the entry, and saves or deletes it. Shell
 * navigation calls ApplyQueryAttributes first, which stores the header id, item id and new-item
 * flag in static fields shared by every instance. OnAppearing then runs LoadItems, but only while
 * JobList is empty, and then ProcessItem. ProcessItem fills the picker lists and finishes by
 * calling CheckData, which sets the status line and the Save and Remove buttons. IsBusy keeps
 * these loaders from overlapping, and each one clears it in its finally block so the next one can
 * start. OnSave calls CheckData again, copies the chosen values into ItemData, writes it through
 * the data store, records a recent job/cost code entry and navigates back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.Common;
using NORREVO.Entities;
#nullable disable
namespace NORREVO.App.PipelineMauiApp.ViewModels
{
  /// <summary>
  /// Shell calls ApplyQueryAttributes on this view model when it navigates to the page with query
  /// parameters.
  /// </summary>
  public class PayrollItemAddEditViewModel : BaseViewModel, IQueryAttributable
  {
    public const string ViewName = "PayrollItemAddEditPage";
    /// <summary>
    /// These navigation values are static, so they are shared by every instance and keep the last
    /// navigation's values until ApplyQueryAttributes runs again.
    /// </summary>
    private static string _LoadedHEmpTID = string.Empty;
    private static string _LoadedSEmpTID = string.Empty;
    private static bool _isNewItem = false;
    /// <summary>
    /// Holds the recent job/cost code/equipment entry that ProcessItem matched from JobText; its
    /// cost code and equipment are used to prefill the form.
    /// </summary>
    private JobCostCodeRecentEntity _selectRecent = new JobCostCodeRecentEntity();
    private bool costCodeEnabled;
    private PipeLineEmpTimeJobLookUpEntity selectedJob = new PipeLineEmpTimeJobLookUpEntity();
    private PipeLineEmpTimeCostCodeLookUpEntity selectedCostCode = new PipeLineEmpTimeCostCodeLookUpEntity();
    private PipeLineEquipmentEntity selectedEquipment = new PipeLineEquipmentEntity();
    private bool equipmentEnabled;
    private bool equipmentRequired;
    private double hoursWorked;
    private bool saveEnabled;
    private bool showRemove;
    private bool removeEnabled;
    private bool _isSaving;
    private static bool _isFirstLoad = true;

    /// <summary>
    /// Both commands call async void handlers, so the command returns before the save or delete has
    /// finished.
    /// </summary>
    public PayrollItemAddEditViewModel()
    {
      this.Title = "Payroll Work Item";
      this.RemoveButton = new Command(this.OnRemove);
      this.SaveButton = new Command(this.OnSave);
    }

    /// <summary>
    /// Deletes only after the user answers Yes, and navigates back only when the data store reports
    /// that the delete succeeded.
    /// </summary>
    private async void OnRemove()
    {
      if (await Shell.Current.DisplayAlert("Delete?", "Delete This Item?", "Yes", "No"))
      {
        try
        {
          // Both buttons are disabled while the delete runs so a second tap cannot start another
          // delete or a save.
          this.StatusText = "Removing Item...";
          this.StatusIcon = "\uE161";
          this.StatusIconColor = Colors.Green;
          this.SaveEnabled = false;
          this.RemoveEnabled = false;
          this.IsSaving = true;
          if (await PayrollEntryItemsDataStore.DeleteItemAsync(this.ItemData.SEmpTID))
            await this.Navigation.GoBackAsync();
        }
        catch (Exception ex)
        {
        }
        finally
        {
          // The finally block runs after a failed delete, a thrown delete or a successful one, so
          // the buttons are always re-enabled; Remove comes back only if ShowRemove is set.
          this.IsBusy = false;
          this.IsSaving = false;
          this.SaveEnabled = true;
          // ShowRemove is true only for an existing item whose read-only flag is None, as set by
          // CheckData.
          this.RemoveEnabled = this.ShowRemove;
        }
      }
    }

    /// <summary>
    /// Saves only after CheckData passes, and writes to the store only when something differs from
    /// the loaded item.
    /// </summary>
    private async void OnSave()
    {
      try
      {
        // SaveEnabled is false after a failed check or while a save is running, so a tap in that
        // state does nothing.
        if (!this.SaveEnabled)
          return;
        this.StatusText = "Saving...";
        this.StatusIcon = "\uE161";
        this.StatusIconColor = Colors.Green;
        this.SaveEnabled = false;
        this.RemoveEnabled = false;
        this.IsSaving = true;
        // CheckData checks the form again and resolves the selected entities; when it fails, it
        // leaves its red status text on screen.
        if (this.CheckData().Result)
        {
          // CheckData sets SaveEnabled back to true when the form is valid, so the saving state is
          // applied again here.
          this.StatusText = "Saving...";
          this.StatusIcon = "\uE161";
          this.StatusIconColor = Colors.Green;
          this.SaveEnabled = false;
          this.RemoveEnabled = false;
          this.IsSaving = true;
          bool hasChanges = false;
          // The job and cost code are chosen again as the first list entry whose display text
          // contains the current text, so a shorter text can match an earlier entry that also
          // contains it.
          this.SelectedJob = this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumberDescriptionText.Contains(this.JobDescriptionText)).FirstOrDefault<PipeLineEmpTimeJobLookUpEntity>();
          this.SelectedCostCode = this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumberDescriptionText.Contains(this.CostCodeText)).FirstOrDefault<PipeLineEmpTimeCostCodeLookUpEntity>();
          // A blank EquipmentText gives no equipment number. Any other text, including the
          // placeholder, takes the number from SelectedEquipment, which CheckData replaces with a
          // new entity when the cost code allows no equipment.
          string eqNo = this.EquipmentText.IsNullOrEmptyOrWhitespace() ? string.Empty : this.SelectedEquipment.EqNumber;
          if (!this.EquipmentText.IsNullOrEmptyOrWhitespace() && this.EquipmentText != "Select Equipment")
            eqNo = this.SelectedEquipment.EqNumber;
          // A new item always counts as changed. An existing item counts as changed only if its
          // job, cost code, equipment, hours or trimmed notes differ; for example, the same codes
          // with 8.0 hours before and after means nothing is written.
          if (PayrollItemAddEditViewModel._isNewItem)
            hasChanges = true;
          else if (this.ItemData.JobNo != this.SelectedJob.JobNumber || this.ItemData.CC != this.SelectedCostCode.CostCodeNumber || this.ItemData.EqNo != eqNo || this.ItemData.Hours != this.HoursWorked || this.ItemData.EmpNotes.Trim() != this.ItemNote.Trim())
            hasChanges = true;
          else
            hasChanges = false;
          if (hasChanges)
          {
            // The item id comes from the navigation value, and the header id comes from the day
            // summary loaded for that navigation.
            this.ItemData.SEmpTID = PayrollItemAddEditViewModel._LoadedSEmpTID;
            this.ItemData.HEmpTID = this.PayrollDayItem.HEmpTID;
            this.ItemData.EmpNotes = this.ItemNote;
            // Description fields are saved as "number - description" so a list can show them
            // without doing its own lookup.
            this.ItemData.JobDesc = this.SelectedJob.JobNumber + " - " + this.SelectedJob.JobDescriptionRaw;
            this.ItemData.JobNo = this.SelectedJob.JobNumber;
            this.ItemData.JobID = this.SelectedJob.JobId;
            this.ItemData.CCDesc = this.SelectedCostCode.CostCodeNumber + " - " + this.SelectedCostCode.CostCodeDescriptionRaw;
            this.ItemData.CC = this.SelectedCostCode.CostCodeNumber;
            this.ItemData.Hours = this.HoursWorked;
            // Stamps the record with the running app version as its entry source.
            this.ItemData.CompEntOn = "Maui v" + GlobalData.AppInformation.AppVersion;
            // The recent entry starts with empty equipment fields; they are filled below only when
            // equipment is part of the item.
            JobCostCodeRecentEntity AddRecent = new JobCostCodeRecentEntity()
            {
              CostCodeDescriptionRaw = this.selectedCostCode.CostCodeDescriptionRaw,
              CostCodeNumber = this.selectedCostCode.CostCodeNumber,
              EqDescriptionRaw = string.Empty,
              EqID = string.Empty,
              EqNumber = string.Empty,
              EquipmentNeeded = this.SelectedCostCode.EquipmentNeeded,
              EquipmentNotPossible = this.SelectedCostCode.EquipmentNotPossible,
              JobDescriptionRaw = this.SelectedJob.JobDescriptionRaw,
              JobID = this.SelectedJob.JobId,
              JobNumber = this.SelectedJob.JobNumber
            };
            // Equipment fields are set to empty strings when there is no number, so equipment from
            // an earlier version of the item is not kept.
            if (eqNo.IsNullOrEmptyOrWhitespace())
            {
              this.ItemData.EqDesc = "";
              this.ItemData.EqNo = "";
              this.ItemData.EqID = "";
            }
            else
            {
              this.ItemData.EqDesc = $"{this.SelectedEquipment.EqNumber} - {this.SelectedEquipment.EqDescriptionRaw}";
              this.ItemData.EqNo = this.SelectedEquipment.EqNumber;
              this.ItemData.EqID = this.SelectedEquipment.EqID;
              AddRecent.EqNumber = this.SelectedEquipment.EqNumber;
              AddRecent.EqDescriptionRaw = this.SelectedEquipment.EqDescriptionRaw;
              AddRecent.EqID = this.SelectedEquipment.EqID;
            }
            if (PayrollItemAddEditViewModel._isNewItem)
              this.ItemData.IsNew = true;
            else
              this.ItemData.IsNew = false;
            // The recent entry is recorded, and the page is left, only when the update succeeds;
            // otherwise the user stays on the page and the finally block re-enables the buttons.
            if (await PayrollEntryItemsDataStore.UpdateItemAsync(this.ItemData))
            {
              await JobCostCodeRecentDatastore.AddItemAsync(AddRecent);
              await this.Navigation.GoBackAsync();
            }
          }
          else
          {
            // With no changes, the page closes without writing anything.
            await this.Navigation.GoBackAsync();
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception during the save is shown to the user as an alert with its message.
        await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
      }
      finally
      {
        this.IsBusy = false;
        this.IsSaving = false;
        this.SaveEnabled = true;
        this.RemoveEnabled = this.ShowRemove;
      }
    }

    public ICommand RemoveButton { get; }

    public ICommand SaveButton { get; }

    /// <summary>
    /// The day summary loaded from the header id; its HEmpTID is written into the item and its
    /// TsWorkDate forms the page title.
    /// </summary>
    public TimeSheetDaySumEntity PayrollDayItem { get; set; } = new TimeSheetDaySumEntity();

    /// <summary>
    /// The item being edited. LoadItems replaces it with the stored item, or with a new one when no
    /// stored item is found.
    /// </summary>
    public TimeSheetItemEntity ItemData { get; set; } = new TimeSheetItemEntity();

    public JobCostCodeRecentEntity SelectRecent
    {
      get => this._selectRecent;
      set
      {
        this.SetProperty<JobCostCodeRecentEntity>(ref this._selectRecent, value, nameof (SelectRecent));
      }
    }

    /// <summary>
    /// Every job from the lookup store; MakeJobList refills it each time it runs.
    /// </summary>
    public List<PipeLineEmpTimeJobLookUpEntity> JobList { get; set; } = new List<PipeLineEmpTimeJobLookUpEntity>();

    public PipeLineEmpTimeJobLookUpEntity SelectedJob
    {
      get => this.selectedJob;
      set
      {
        this.SetProperty<PipeLineEmpTimeJobLookUpEntity>(ref this.selectedJob, value, nameof (SelectedJob));
      }
    }

    /// <summary>
    /// Recently used job/cost code/equipment combinations. MakeJobList fills in their job id and
    /// description from JobList.
    /// </summary>
    public List<JobCostCodeRecentEntity> JobRecentList { get; set; } = new List<JobCostCodeRecentEntity>();

    /// <summary>
    /// Picker strings, with recent jobs first and then every job. The list is get-only, so the same
    /// instance is cleared and refilled.
    /// </summary>
    public List<string> JobDescriptionList { get; } = new List<string>();

    private string jobText = string.Empty;

    public string JobText
    {
      get => this.jobText;
      set
      {
        this.SetProperty<string>(ref this.jobText, value, nameof (JobText));
        this.OnPropertyChanged(nameof (JobText));
      }
    }

    private string jobNumberText = string.Empty;

    public string JobNumberText
    {
      get => this.jobNumberText;
      set
      {
        this.SetProperty<string>(ref this.jobNumberText, value, nameof (JobNumberText));
        this.OnPropertyChanged(nameof (JobNumberText));
      }
    }

    /// <summary>
    /// Starts as the placeholder. CheckData and OnSave match its value against job display text to
    /// choose SelectedJob.
    /// </summary>
    private string jobDescriptionText = "Select Job Number";

    public string JobDescriptionText
    {
      get => this.jobDescriptionText;
      set
      {
        this.SetProperty<string>(ref this.jobDescriptionText, value, nameof (JobDescriptionText));
      }
    }

    /// <summary>
    /// Cost codes for the selected job, loaded with the key "JobId|JobNumber".
    /// </summary>
    public List<PipeLineEmpTimeCostCodeLookUpEntity> CostCodeList { get; set; } = new List<PipeLineEmpTimeCostCodeLookUpEntity>();

    /// <summary>
    /// Picker strings for cost codes, with recent codes that exist for this job first and then all
    /// of the job's codes, without duplicates.
    /// </summary>
    public List<string> CostCodeDescriptionList { get; } = new List<string>();

    public PipeLineEmpTimeCostCodeLookUpEntity SelectedCostCode
    {
      get => this.selectedCostCode;
      set
      {
        this.SetProperty<PipeLineEmpTimeCostCodeLookUpEntity>(ref this.selectedCostCode, value, nameof (SelectedCostCode));
      }
    }

    /// <summary>
    /// The placeholder "Select Cost Code" is treated the same as an empty value everywhere it is
    /// checked.
    /// </summary>
    private string costCodeText = string.Empty;

    public string CostCodeText
    {
      get => this.costCodeText;
      set
      {
        this.SetProperty<string>(ref this.costCodeText, value, nameof (CostCodeText));
        this.OnPropertyChanged(nameof (CostCodeText));
      }
    }

    public bool CostCodeEnabled
    {
      get => this.costCodeEnabled;
      set
      {
        this.SetProperty<bool>(ref this.costCodeEnabled, value, nameof (CostCodeEnabled));
      }
    }

    /// <summary>
    /// Equipment does not depend on the job; MakeEquipmentList loads the whole equipment list.
    /// </summary>
    public List<PipeLineEquipmentEntity> EquipmentList { get; set; } = new List<PipeLineEquipmentEntity>();

    public List<string> EquipmentDescriptionList { get; } = new List<string>();

    /// <summary>
    /// The placeholder "Select Equipment" counts as no equipment chosen.
    /// </summary>
    private string equipmentText = string.Empty;

    public string EquipmentText
    {
      get => this.equipmentText;
      set
      {
        this.SetProperty<string>(ref this.equipmentText, value, nameof (EquipmentText));
        this.OnPropertyChanged(nameof (EquipmentText));
      }
    }

    public bool EquipmentEnabled
    {
      get => this.equipmentEnabled;
      set
      {
        this.SetProperty<bool>(ref this.equipmentEnabled, value, nameof (EquipmentEnabled));
      }
    }

    public PipeLineEquipmentEntity SelectedEquipment
    {
      get => this.selectedEquipment;
      set
      {
        this.SetProperty<PipeLineEquipmentEntity>(ref this.selectedEquipment, value, nameof (SelectedEquipment));
      }
    }

    /// <summary>
    /// Set from the selected cost code's EquipmentNeeded flag in ProcessItem; CheckData reads the
    /// flag directly.
    /// </summary>
    public bool EquipmentRequired
    {
      get => this.equipmentRequired;
      set
      {
        this.SetProperty<bool>(ref this.equipmentRequired, value, nameof (EquipmentRequired));
      }
    }

    /// <summary>
    /// CheckData accepts only values above 0 and at most 24.
    /// </summary>
    public double HoursWorked
    {
      get => this.hoursWorked;
      set
      {
        this.SetProperty<double>(ref this.hoursWorked, value, nameof (HoursWorked));
        this.OnPropertyChanged(nameof (HoursWorked));
      }
    }

    /// <summary>
    /// Status line shown on the page: red after a failed check, green while a save or delete runs,
    /// and "Save" when the form is valid.
    /// </summary>
    private string statusText = string.Empty;

    public string StatusText
    {
      get => this.statusText;
      set => this.SetProperty<string>(ref this.statusText, value, nameof (StatusText));
    }

    private string statusIcon = string.Empty;

    public string StatusIcon
    {
      get => this.statusIcon;
      set => this.SetProperty<string>(ref this.statusIcon, value, nameof (StatusIcon));
    }

    private Color statusIconColor = Colors.Grey;

    public Color StatusIconColor
    {
      get => this.statusIconColor;
      set => this.SetProperty<Color>(ref this.statusIconColor, value, nameof (StatusIconColor));
    }

    private string itemNote = string.Empty;

    public string ItemNote
    {
      get => this.itemNote;
      set => this.SetProperty<string>(ref this.itemNote, value, nameof (ItemNote));
    }

    public bool SaveEnabled
    {
      get => this.saveEnabled;
      set => this.SetProperty<bool>(ref this.saveEnabled, value, nameof (SaveEnabled));
    }

    public bool ShowRemove
    {
      get => this.showRemove;
      set => this.SetProperty<bool>(ref this.showRemove, value, nameof (ShowRemove));
    }

    public bool RemoveEnabled
    {
      get => this.removeEnabled;
      set
      {
        this.SetProperty<bool>(ref this.removeEnabled, value, nameof (RemoveEnabled));
      }
    }

    public bool IsSaving
    {
      get => this._isSaving;
      set => this.SetProperty<bool>(ref this._isSaving, value, nameof (IsSaving));
    }

    /// <summary>
    /// Checks the form in a fixed order: job, cost code, job match and cost code reload, cost code
    /// match, equipment rules, then hours. The first failure sets a red status and returns false,
    /// and success returns true with Save enabled.
    /// </summary>
    public async Task<bool> CheckData()
    {
      try
      {
        // Returns false without checking while a loader is busy; ProcessItem clears IsBusy before
        // it calls this method.
        if (this.IsBusy)
          return await Task.FromResult<bool>(false);
        this.SaveEnabled = false;
        // Remove is offered only for an existing, non-read-only item; a new item or a null
        // ItemData hides it.
        if (!PayrollItemAddEditViewModel._isNewItem && this.ItemData != null && this.ItemData.IsReadOnlyEnum == TimeEntryReadonlyFlag.None)
        {
          this.RemoveEnabled = true;
          this.ShowRemove = true;
        }
        else
        {
          this.RemoveEnabled = false;
          this.ShowRemove = false;
        }
        // Only the typed job text is checked here; whether it matches a job is handled below.
        if (this.JobText.IsNullOrEmptyOrWhitespace())
        {
          this.SaveEnabled = false;
          this.StatusText = "Missing Job";
          this.StatusIcon = "\uE002";
          this.StatusIconColor = Colors.Red;
          return await Task.FromResult<bool>(this.SaveEnabled);
        }
        if (this.CostCodeText.IsNullOrEmptyOrWhitespace() || this.CostCodeText == "Select Cost Code")
        {
          this.SaveEnabled = false;
          this.StatusText = "Missing Cost Code";
          this.StatusIcon = "\uE002";
          this.StatusIconColor = Colors.Red;
          return await Task.FromResult<bool>(this.SaveEnabled);
        }
        // Picks the job again only when the shown description differs and some job contains it, so
        // a text with no match keeps the current SelectedJob.
        if (this.SelectedJob.JobNumberDescriptionText != this.JobDescriptionText && this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumberDescriptionText.Contains(this.JobDescriptionText)).Any<PipeLineEmpTimeJobLookUpEntity>())
          this.SelectedJob = this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumberDescriptionText.Contains(this.JobDescriptionText)).FirstOrDefault<PipeLineEmpTimeJobLookUpEntity>();
        // Cost codes are reloaded when the list is empty or its first entry belongs to another
        // job; for example, job id "17" with number "1001" is requested with the key "17|1001".
        if (this.CostCodeList.Count == 0 || this.CostCodeList[0].JobNumber != this.SelectedJob.JobNumber)
        {
          IEnumerable<PipeLineEmpTimeCostCodeLookUpEntity> costCodeLookUps = await CostCodeDataStore.GetItemListAsync(this.selectedJob.JobId + "|" + this.selectedJob.JobNumber);
          this.CostCodeList = costCodeLookUps.ToList<PipeLineEmpTimeCostCodeLookUpEntity>();
        }
        // As with the job, the cost code is replaced only when a matching entry exists, and never
        // while the placeholder is shown.
        if (this.SelectedCostCode.CostCodeNumberDescriptionText != this.CostCodeText && this.CostCodeText != "Select Cost Code" && this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumberDescriptionText.Contains(this.CostCodeText)).Any<PipeLineEmpTimeCostCodeLookUpEntity>())
          this.SelectedCostCode = this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumberDescriptionText.Contains(this.CostCodeText)).FirstOrDefault<PipeLineEmpTimeCostCodeLookUpEntity>();
        // SelectedCostCode can be null here after MakeCostCodeList found no exact match; the text
        // is then reset to the placeholder and the check fails.
        if (this.SelectedCostCode == null)
        {
          this.CostCodeText = "Select Cost Code";
          this.SaveEnabled = false;
          this.StatusText = "Invalid Cost Code";
          this.StatusIcon = "\uE002";
          this.StatusIconColor = Colors.Red;
          return await Task.FromResult<bool>(this.SaveEnabled);
        }
        // A cost code that allows no equipment clears the equipment, and this is not an error. One
        // that needs equipment must match an entry in EquipmentList. When neither flag is 1,
        // equipment is not checked.
        if (this.SelectedCostCode.EquipmentNotPossible == 1)
        {
          this.EquipmentText = "Select Equipment";
          this.SelectedEquipment = new PipeLineEquipmentEntity();
        }
        else if (this.SelectedCostCode.EquipmentNeeded == 1)
        {
          if (this.EquipmentText.IsNullOrEmptyOrWhitespace() || this.EquipmentText == "Select Equipment")
          {
            this.SelectedEquipment = new PipeLineEquipmentEntity();
            this.SaveEnabled = false;
            this.EquipmentText = "Select Equipment";
            this.StatusText = "Missing Equipment";
            this.StatusIcon = "\uE002";
            this.StatusIconColor = Colors.Red;
            return await Task.FromResult<bool>(this.SaveEnabled);
          }
          // The first equipment whose display text contains EquipmentText is chosen; text that
          // matches nothing fails as invalid.
          if (this.EquipmentList.Where<PipeLineEquipmentEntity>(x => x.EquipmentNumberDescriptionText.Contains(this.EquipmentText)).Any<PipeLineEquipmentEntity>())
          {
            this.SelectedEquipment = this.EquipmentList.Where<PipeLineEquipmentEntity>(x => x.EquipmentNumberDescriptionText.Contains(this.EquipmentText)).FirstOrDefault<PipeLineEquipmentEntity>();
          }
          else
          {
            this.SelectedEquipment = new PipeLineEquipmentEntity();
            this.SaveEnabled = false;
            this.StatusText = "Invalid Equipment";
            this.StatusIcon = "\uE002";
            this.StatusIconColor = Colors.Red;
            return await Task.FromResult<bool>(this.SaveEnabled);
          }
        }
        // For example, 0 gives the "greater than 0.0" message, 24.5 gives the "less than 24.0"
        // message, and exactly 24 passes.
        if (this.HoursWorked <= 0.0 || this.HoursWorked > 24.0)
        {
          this.SaveEnabled = false;
          if (this.HoursWorked <= 0.0)
            this.StatusText = "Work Hours have to be greater than 0.0";
          else
            this.StatusText = "Work Hours have to be less than 24.0";
          this.StatusIcon = "\uE002";
          this.StatusIconColor = Colors.Red;
          return await Task.FromResult<bool>(this.SaveEnabled);
        }
        // Reached only when every check above has passed.
        this.SaveEnabled = true;
        if (this.SaveEnabled)
          this.StatusText = "Save";
      }
      catch (Exception ex)
      {
        // An exception makes the check fail, and the status from the previous check stays on
        // screen.
        string message = ex.Message;
        return await Task.FromResult<bool>(false);
      }
      return await Task.FromResult<bool>(this.SaveEnabled);
    }

    /// <summary>
    /// Called each time the page appears. Lookup lists and the stored item are loaded only while
    /// JobList is empty; after that, only ProcessItem runs again.
    /// </summary>
    public async void OnAppearing()
    {
      try
      {
        if (this.IsBusy)
          return;
        // LoadItems and ProcessItem each set and clear IsBusy themselves, so they must run one
        // after the other and never at the same time.
        if (this.JobList.Count == 0)
          await this.LoadItems();
        await this.ProcessItem();
      }
      catch (Exception ex)
      {
      }
      finally
      {
        this.IsBusy = false;
      }
    }

    /// <summary>
    /// Does nothing; this page is set up through ApplyQueryAttributes and OnAppearing.
    /// </summary>
    public override async Task InitializeAsync(object parameter)
    {
    }

    /// <summary>
    /// The "id" value must URL-decode to "headerId,itemId,flag". For example, "abc,def,new" sets
    /// both ids and marks the item as new because the flag is compared in upper case; fewer than
    /// three parts raises IndexOutOfRangeException.
    /// </summary>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
      string[] strArray = HttpUtility.UrlDecode(query["id"] as string).Split(",");
      PayrollItemAddEditViewModel._LoadedHEmpTID = strArray[0];
      PayrollItemAddEditViewModel._LoadedSEmpTID = strArray[1];
      if (strArray[2].ToUpper() == "NEW")
        PayrollItemAddEditViewModel._isNewItem = true;
      else
        PayrollItemAddEditViewModel._isNewItem = false;
    }

    /// <summary>
    /// Loads the job lists, the day summary and, for an existing item, the stored item and its form
    /// fields. For a new item it resets the form to placeholders instead.
    /// </summary>
    public async Task<bool> LoadItems()
    {
      if (this.IsBusy)
        return await Task.FromResult<bool>(false);
      this.IsBusy = true;
      try
      {
        await this.MakeJobList();
        this.PayrollDayItem = await PayrollEntryDaySumDataStore.GetItemAsync(PayrollItemAddEditViewModel._LoadedHEmpTID);
        if (!PayrollItemAddEditViewModel._LoadedSEmpTID.IsNullOrEmptyOrWhitespace() && !PayrollItemAddEditViewModel._isNewItem)
        {
          // When the item is not found on the first try, the header's item list is requested and
          // its result discarded, and the item is looked up once more.
          this.ItemData = await PayrollEntryItemsDataStore.GetItemAsync(PayrollItemAddEditViewModel._LoadedSEmpTID);
          if (this.ItemData == null || this.ItemData.SEmpTID.IsNullOrEmptyOrWhitespace())
          {
            await PayrollEntryItemsDataStore.GetItemListAsync(PayrollItemAddEditViewModel._LoadedHEmpTID);
            this.ItemData = await PayrollEntryItemsDataStore.GetItemAsync(PayrollItemAddEditViewModel._LoadedSEmpTID);
            if (this.ItemData == null || this.ItemData.SEmpTID.IsNullOrEmptyOrWhitespace())
            {
              // When the item still cannot be found, a new item with a fresh GUID id is attached
              // to the day's header.
              this.ItemData = new TimeSheetItemEntity();
              this.ItemData.SEmpTID = Guid.NewGuid().ToString();
              this.ItemData.HEmpTID = this.PayrollDayItem.HEmpTID;
            }
            else
            {
              // Fields are copied from the item only while JobText is empty, so text already on
              // the form is not overwritten; an early return still runs the finally block.
              if (!this.JobText.IsNullOrEmptyOrWhitespace() || PayrollItemAddEditViewModel._isNewItem)
                return true;
              await this.LoadItem(this.ItemData);
            }
          }
          else
          {
            if (!this.JobText.IsNullOrEmptyOrWhitespace() || PayrollItemAddEditViewModel._isNewItem)
              return true;
            await this.LoadItem(this.ItemData);
          }
        }
        else if (!PayrollItemAddEditViewModel._LoadedSEmpTID.IsNullOrEmptyOrWhitespace() && PayrollItemAddEditViewModel._isNewItem)
        {
          // A new item starts with the cost code and equipment pickers disabled until a job is
          // chosen.
          this.JobText = "";
          this.SelectedJob = new PipeLineEmpTimeJobLookUpEntity();
          this.SelectedCostCode = new PipeLineEmpTimeCostCodeLookUpEntity();
          // This sets the backing field directly, so no change notification is raised for
          // SelectedEquipment.
          this.selectedEquipment = new PipeLineEquipmentEntity();
          this.CostCodeDescriptionList.Clear();
          this.CostCodeText = "Select Cost Code";
          this.CostCodeEnabled = false;
          this.EquipmentText = "Select Equipment";
          this.EquipmentEnabled = false;
        }
      }
      catch (Exception ex)
      {
      }
      finally
      {
        this.IsBusy = false;
      }
      return true;
    }

    /// <summary>
    /// Matches JobText to a job, trying recent entries before the full job list. It then reloads
    /// the cost codes, sets the equipment state from the cost code's flags, sets the title and
    /// always ends with CheckData.
    /// </summary>
    public async Task<bool> ProcessItem()
    {
      if (this.IsBusy)
        return await Task.FromResult<bool>(false);
      this.IsBusy = true;
      try
      {
        // An empty job resets every later field to its placeholder and disables the cost code and
        // equipment pickers.
        if (this.JobText.Trim().IsNullOrEmptyOrWhitespace())
        {
          this.JobText = "";
          this.JobNumberText = "";
          this.JobDescriptionText = "Select Job Number";
          this.CostCodeEnabled = false;
          this.CostCodeDescriptionList.Clear();
          this.CostCodeText = "Select Cost Code";
          this.EquipmentEnabled = false;
          this.EquipmentText = "Select Equipment";
          this.EquipmentEnabled = false;
        }
        else
        {
          if (this.SelectedJob == null)
            this.SelectedJob = new PipeLineEmpTimeJobLookUpEntity();
          // Matches the job again when none has been chosen yet or when JobText no longer contains
          // the selected job's display text; each case also needs a non-blank JobText.
          if (this.SelectedJob.JobId.IsNullOrEmptyOrWhitespace() && this.JobText.Trim().IsNotNullOrEmptyOrWhitespace() || !this.JobText.Contains(this.SelectedJob.JobNumberDescriptionText) && this.JobText.Trim().IsNotNullOrEmptyOrWhitespace())
          {
            // Uses at most the first 20 characters for the prefix match, so a 30-character text is
            // matched on its first 20.
            string tmpJobText = this.JobText.Length > 20 ? this.JobText.Substring(0, 20) : this.JobText;
            // A recent entry whose text contains the whole JobText wins, and it presets the job,
            // cost code and equipment from that entry together.
            if (this.SelectRecent.JobCostCodeDescriptionText != this.JobText && this.JobRecentList.Where<JobCostCodeRecentEntity>(x => x.JobCostCodeDescriptionText.Contains(this.JobText)).Any<JobCostCodeRecentEntity>())
            {
              this.SelectRecent = this.JobRecentList.Where<JobCostCodeRecentEntity>(x => x.JobCostCodeDescriptionText.Contains(this.JobText)).FirstOrDefault<JobCostCodeRecentEntity>();
              this.SelectedJob = this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumber == this.SelectRecent.JobNumber).FirstOrDefault<PipeLineEmpTimeJobLookUpEntity>();
              this.JobNumberText = this.SelectedJob.JobNumber;
              this.JobDescriptionText = this.SelectedJob.JobNumberDescriptionText;
              // The job's cost codes must be loaded before the recent cost code can be looked up
              // in them.
              await this.MakeCostCodeList();
              if (this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumber == this.SelectRecent.CostCodeNumber).Any<PipeLineEmpTimeCostCodeLookUpEntity>())
              {
                this.SelectedCostCode = this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumber == this.SelectRecent.CostCodeNumber).FirstOrDefault<PipeLineEmpTimeCostCodeLookUpEntity>();
                this.CostCodeText = this.selectedCostCode.CostCodeNumberDescriptionText;
              }
              else
              {
                this.SelectedCostCode = new PipeLineEmpTimeCostCodeLookUpEntity();
                this.CostCodeText = "Select Cost Code";
              }
              // Equipment is preset only when the recent entry has an equipment number. A number
              // that is no longer in the list leaves the placeholder, with the picker enabled.
              if (this.SelectRecent.EqNumber.IsNotNullOrEmptyOrWhitespace())
              {
                if (this.EquipmentList.Count == 0)
                  await this.MakeEquipmentList();
                if (this.EquipmentList.Where<PipeLineEquipmentEntity>(x => x.EqNumber == this.SelectRecent.EqNumber).Any<PipeLineEquipmentEntity>())
                {
                  this.SelectedEquipment = this.EquipmentList.Where<PipeLineEquipmentEntity>(x => x.EqNumber == this.SelectRecent.EqNumber).FirstOrDefault<PipeLineEquipmentEntity>();
                  this.EquipmentEnabled = true;
                  this.EquipmentText = this.SelectedEquipment.EquipmentNumberDescriptionText;
                }
                else
                {
                  this.SelectedEquipment = new PipeLineEquipmentEntity();
                  this.EquipmentEnabled = true;
                  this.EquipmentText = "Select Equipment";
                }
              }
            }
            else if (this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumberDescriptionText.StartsWith(tmpJobText)).Any<PipeLineEmpTimeJobLookUpEntity>())
            {
              this.SelectedJob = this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumberDescriptionText.StartsWith(tmpJobText)).FirstOrDefault<PipeLineEmpTimeJobLookUpEntity>();
              this.JobNumberText = this.SelectedJob.JobNumber;
              // A recent entry for a different job is cleared so its cost code and equipment are
              // not applied to this job.
              if (this.SelectRecent.JobID.IsNotNullOrEmptyOrWhitespace() && this.SelectRecent.JobID != this.SelectedJob.JobId)
                this.SelectRecent = new JobCostCodeRecentEntity();
              this.JobDescriptionText = this.SelectedJob.JobNumberDescriptionText;
            }
          }
          // Runs for every non-empty job, including right after the recent-entry branch has
          // already loaded the list.
          await this.MakeCostCodeList();
          this.CostCodeEnabled = true;
          if (this.CostCodeText.Trim().IsNullOrEmptyOrWhitespace() || this.CostCodeText == "Select Cost Code")
          {
            this.EquipmentText = "Select Equipment";
            this.EquipmentEnabled = false;
          }
          else
          {
            // The cost code is chosen as the first entry containing CostCodeText, both when none
            // is selected and when the selection does not match the text.
            if (this.SelectedCostCode == null && this.CostCodeText.IsNotNullOrEmptyOrWhitespace())
              this.SelectedCostCode = this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumberDescriptionText.Contains(this.CostCodeText)).FirstOrDefault<PipeLineEmpTimeCostCodeLookUpEntity>();
            if (this.SelectedCostCode.CostCodeNumberDescriptionText != this.CostCodeText)
              this.SelectedCostCode = this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumberDescriptionText.Contains(this.CostCodeText)).FirstOrDefault<PipeLineEmpTimeCostCodeLookUpEntity>();
            // A flag value of 1 means the cost code allows no equipment; in that case the picker
            // is disabled.
            if (this.SelectedCostCode.EquipmentNotPossible == 1)
            {
              this.EquipmentText = "Select Equipment";
              this.EquipmentEnabled = false;
            }
            else
            {
              this.EquipmentEnabled = true;
              if (this.SelectedCostCode.EquipmentNeeded == 1)
                this.EquipmentRequired = true;
              else
                this.EquipmentRequired = false;
              await this.MakeEquipmentList();
            }
          }
        }
        // The title shows the work date as abbreviated weekday, abbreviated month, day and year.
        this.Title = $"Item For {this.PayrollDayItem.TsWorkDate:ddd MMM d, yyyy}";
      }
      catch (Exception ex)
      {
        string message = ex.Message;
      }
      finally
      {
        // IsBusy is cleared before CheckData, because CheckData does nothing while busy. It runs
        // even after an exception, so the status and buttons match the fields as they are.
        this.IsBusy = false;
        await this.CheckData();
      }
      return true;
    }

    /// <summary>
    /// Copies a stored item into the form. Values found in the lookups show their lookup text.
    /// Values not found show as "number" and "description" on two lines and leave the current
    /// selection unchanged.
    /// </summary>
    private async Task<bool> LoadItem(TimeSheetItemEntity item)
    {
      IEnumerable<PipeLineEmpTimeJobLookUpEntity> jobLookUps = await JobLookUpDataStore.GetItemsAsync(false);
      this.JobList = jobLookUps.ToList<PipeLineEmpTimeJobLookUpEntity>();
      this.JobRecentList = (await JobCostCodeRecentDatastore.GetItemsAsync(false)).ToList<JobCostCodeRecentEntity>();
      await this.MakeJobList();
      if (this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumber == item.JobNo).Count<PipeLineEmpTimeJobLookUpEntity>() != 0)
      {
        this.JobText = this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumber == item.JobNo).FirstOrDefault<PipeLineEmpTimeJobLookUpEntity>().JobNumberDescriptionText;
        this.JobNumberText = this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumber == item.JobNo).FirstOrDefault<PipeLineEmpTimeJobLookUpEntity>().JobNumber;
        this.JobDescriptionText = this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumber == item.JobNo).FirstOrDefault<PipeLineEmpTimeJobLookUpEntity>().JobNumberDescriptionText;
        this.SelectedJob = this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumber == item.JobNo).FirstOrDefault<PipeLineEmpTimeJobLookUpEntity>();
      }
      else
      {
        this.JobText = $"{item.JobNo}\r\n{item.JobDesc}";
        this.JobNumberText = item.JobNo;
        this.JobDescriptionText = $"{item.JobNo}\r\n{item.JobDesc}";
      }
      // Loads the cost codes for SelectedJob. When the item's job was not found, this is whatever
      // job was selected before.
      await this.MakeCostCodeList();
      if (this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumber == item.CC).Count<PipeLineEmpTimeCostCodeLookUpEntity>() != 0)
      {
        this.CostCodeText = this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumber == item.CC).FirstOrDefault<PipeLineEmpTimeCostCodeLookUpEntity>().CostCodeNumberDescriptionText;
        this.SelectedCostCode = this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumber == item.CC).FirstOrDefault<PipeLineEmpTimeCostCodeLookUpEntity>();
      }
      else
        this.CostCodeText = $"{item.CC}\r\n{item.CCDesc}";
      // The equipment list is loaded here only when it is empty; a list already on the page is
      // reused.
      if (this.EquipmentList.Count == 0)
        await this.MakeEquipmentList();
      if (item.EqNo.IsNullOrEmptyOrWhitespace())
        this.EquipmentText = "Select Equipment";
      else if (this.EquipmentList.Where<PipeLineEquipmentEntity>(x => x.EqNumber == item.EqNo).Count<PipeLineEquipmentEntity>() != 0)
        this.EquipmentText = this.EquipmentList.Where<PipeLineEquipmentEntity>(x => x.EqNumber == item.EqNo).FirstOrDefault<PipeLineEquipmentEntity>().EquipmentNumberDescriptionText;
      else
        this.EquipmentText = item.EqNo + "\r\n" + item.EqDesc;
      this.HoursWorked = item.Hours;
      this.ItemNote = item.EmpNotes;
      return await Task.FromResult<bool>(true);
    }

    /// <summary>
    /// Builds the job picker list: first the recent jobs that still have a job id, ordered by
    /// prefix then suffix and without duplicates, then every job ordered by type, prefix and
    /// suffix. The full list is added without checking for duplicates.
    /// </summary>
    private async Task<bool> MakeJobList()
    {
      this.JobDescriptionList.Clear();
      this.JobList = (await JobLookUpDataStore.GetItemsAsync(false)).ToList<PipeLineEmpTimeJobLookUpEntity>();
      this.JobRecentList = (await JobCostCodeRecentDatastore.GetItemsAsync(false)).ToList<JobCostCodeRecentEntity>();
      if (this.JobRecentList.Count > 0)
      {
        foreach (JobCostCodeRecentEntity tmp in this.JobRecentList)
        {
          // Copies the current job id and description onto each recent entry whose job number is
          // in JobList. Entries with no match keep the JobID they already had.
          PipeLineEmpTimeJobLookUpEntity pipeLineEmpTimeJobLookUpEntity = this.JobList.Where<PipeLineEmpTimeJobLookUpEntity>(x => x.JobNumber == tmp.JobNumber).FirstOrDefault<PipeLineEmpTimeJobLookUpEntity>();
          if (pipeLineEmpTimeJobLookUpEntity != null)
          {
            tmp.JobID = pipeLineEmpTimeJobLookUpEntity.JobId;
            tmp.JobDescriptionRaw = pipeLineEmpTimeJobLookUpEntity.JobDescriptionRaw;
          }
        }
        // Only recent entries with a job id are listed; an entry whose JobID is still empty is
        // left out.
        foreach (JobCostCodeRecentEntity jobCostCodeRecentEntity in this.JobRecentList.Where<JobCostCodeRecentEntity>(x => x.JobID.IsNotNullOrEmptyOrWhitespace()).ToList<JobCostCodeRecentEntity>().OrderBy<JobCostCodeRecentEntity, string>(x => x.JobPrefix).ThenBy<JobCostCodeRecentEntity, int>(x => x.JobSuffix).ToList<JobCostCodeRecentEntity>())
        {
          if (!this.JobDescriptionList.Contains(jobCostCodeRecentEntity.JobCostCodeDescriptionText ?? ""))
            this.JobDescriptionList.Add(jobCostCodeRecentEntity.JobCostCodeDescriptionText ?? "");
        }
      }
      foreach (PipeLineEmpTimeJobLookUpEntity timeJobLookUpEntity in this.JobList.OrderBy<PipeLineEmpTimeJobLookUpEntity, string>(x => x.JobType).ThenBy<PipeLineEmpTimeJobLookUpEntity, string>(x => x.JobPrefix).ThenBy<PipeLineEmpTimeJobLookUpEntity, int>(x => x.JobSuffix).ToList<PipeLineEmpTimeJobLookUpEntity>())
        this.JobDescriptionList.Add(timeJobLookUpEntity.JobNumberDescriptionText ?? "");
      return true;
    }

    /// <summary>
    /// Reloads cost codes for SelectedJob, using the key "|" when no job is selected. It rebuilds
    /// the picker list and then matches CostCodeText exactly.
    /// </summary>
    private async Task<bool> MakeCostCodeList()
    {
      if (this.SelectedJob == null)
      {
        IEnumerable<PipeLineEmpTimeCostCodeLookUpEntity> costCodeLookUps = await CostCodeDataStore.GetItemListAsync("|");
        this.CostCodeList = costCodeLookUps.ToList<PipeLineEmpTimeCostCodeLookUpEntity>();
      }
      else
      {
        IEnumerable<PipeLineEmpTimeCostCodeLookUpEntity> costCodeLookUps = await CostCodeDataStore.GetItemListAsync(this.selectedJob.JobId + "|" + this.selectedJob.JobNumber);
        this.CostCodeList = costCodeLookUps.ToList<PipeLineEmpTimeCostCodeLookUpEntity>();
      }
      this.CostCodeDescriptionList.Clear();
      // Recent cost codes are listed first only when a job with an id is selected. Each must exist
      // in this job's list by number, and its display text must also match.
      if (this.JobRecentList.Count > 0 && this.selectedJob != null && !this.selectedJob.JobId.IsNullOrEmptyOrWhitespace())
      {
        foreach (JobCostCodeRecentEntity tmp in this.JobRecentList.OrderBy<JobCostCodeRecentEntity, int>(x => x.CostCodeNumeric).ThenBy<JobCostCodeRecentEntity, string>(x => x.CostCodeText).ToList<JobCostCodeRecentEntity>())
        {
          if (tmp != null && tmp.CostCodeNumber.IsNotNullOrEmptyOrWhitespace() && this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumber == tmp.CostCodeNumber).Any<PipeLineEmpTimeCostCodeLookUpEntity>())
          {
            int num = this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumberDescriptionText == tmp.CostCodeNumberDescriptionText).Count<PipeLineEmpTimeCostCodeLookUpEntity>();
            if (!this.CostCodeDescriptionList.Contains(tmp.CostCodeNumberDescriptionText ?? "") && num > 0)
              this.CostCodeDescriptionList.Add(tmp.CostCodeNumberDescriptionText ?? "");
          }
        }
      }
      // Every cost code for the job is then added in numeric, then text, order, skipping any text
      // already listed.
      foreach (PipeLineEmpTimeCostCodeLookUpEntity costCodeLookUpEntity in this.CostCodeList.OrderBy<PipeLineEmpTimeCostCodeLookUpEntity, int>(x => x.CostCodeNumeric).ThenBy<PipeLineEmpTimeCostCodeLookUpEntity, string>(x => x.CostCodeText).ToList<PipeLineEmpTimeCostCodeLookUpEntity>())
      {
        if (!this.CostCodeDescriptionList.Contains(costCodeLookUpEntity.CostCodeNumberDescriptionText ?? ""))
          this.CostCodeDescriptionList.Add(costCodeLookUpEntity.CostCodeNumberDescriptionText ?? "");
      }
      // Unlike the contains-matching used elsewhere, this needs exact text. No match sets
      // SelectedCostCode to null and restores the placeholder.
      if (!this.CostCodeText.IsNullOrEmptyOrWhitespace() && this.CostCodeText != "Select Cost Code")
      {
        this.SelectedCostCode = this.CostCodeList.Where<PipeLineEmpTimeCostCodeLookUpEntity>(x => x.CostCodeNumberDescriptionText == this.CostCodeText).FirstOrDefault<PipeLineEmpTimeCostCodeLookUpEntity>();
        if (this.SelectedCostCode == null)
          this.CostCodeText = "Select Cost Code";
      }
      return await Task.FromResult<bool>(true);
    }

    /// <summary>
    /// Reloads all equipment and builds the picker list. Recent equipment that still exists comes
    /// first, ordered by number, then all equipment ordered by prefix and suffix, without
    /// duplicates.
    /// </summary>
    private async Task<bool> MakeEquipmentList()
    {
      IEnumerable<PipeLineEquipmentEntity> equipmentLookUps = await EquipmentDataStore.GetItemsAsync(false);
      this.EquipmentList = equipmentLookUps.ToList<PipeLineEquipmentEntity>();
      this.EquipmentDescriptionList.Clear();
      if (this.JobRecentList.Count > 0)
      {
        foreach (JobCostCodeRecentEntity tmp in this.JobRecentList.Where<JobCostCodeRecentEntity>(x => x.EqNumber.IsNotNullOrEmptyOrWhitespace()).OrderBy<JobCostCodeRecentEntity, string>(x => x.EqNumber).ToList<JobCostCodeRecentEntity>())
        {
          PipeLineEquipmentEntity lineEquipmentEntity = this.EquipmentList.Where<PipeLineEquipmentEntity>(x => x.EqNumber == tmp.EqNumber).FirstOrDefault<PipeLineEquipmentEntity>();
          if (lineEquipmentEntity != null && lineEquipmentEntity.EqNumber.IsNotNullOrEmptyOrWhitespace() && !this.EquipmentDescriptionList.Contains(lineEquipmentEntity.EquipmentNumberDescriptionText ?? ""))
            this.EquipmentDescriptionList.Add(lineEquipmentEntity.EquipmentNumberDescriptionText ?? "");
        }
      }
      foreach (PipeLineEquipmentEntity lineEquipmentEntity in this.EquipmentList.OrderBy<PipeLineEquipmentEntity, string>(x => x.EquipmentPrefix).ThenBy<PipeLineEquipmentEntity, int>(x => x.EquipmentSuffix).ToList<PipeLineEquipmentEntity>())
      {
        if (!this.EquipmentDescriptionList.Contains(lineEquipmentEntity.EquipmentNumberDescriptionText ?? ""))
          this.EquipmentDescriptionList.Add(lineEquipmentEntity.EquipmentNumberDescriptionText ?? "");
      }
      return await Task.FromResult<bool>(true);
    }
  }
}
