/*
 * Drives a pay-approval page that steps through time entries one at a time so the user can approve
 * or reject each day. Load fetches entries from TimeApprovalDataStore, filters them by the current
 * Shell section title, drops the signed-in employee's own entries and sorts them by name and date.
 * ShowNextRecord then moves _currentIndex to the next entry whose stored summary is not yet
 * approved, and ShowDayInformation fills the bound properties and the TimeApprovalItems rows. The
 * approve and reject handlers send the decision through the web client, update both local stores
 * and advance; reaching the end of the list reloads it from index -1.
 */
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using System.Collections.ObjectModel;
using System.Web;
using System.Windows.Input;


namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    /// <summary>
    /// Page ViewModel for Time Approval
    /// </summary>

    public class TimeApprovalViewModel : BaseViewModel, IQueryAttributable
    {
        public const string ViewName = "TimeApprovalPage";

        /// <summary>
        /// Static, so the value is shared by every instance of this view model;
        /// ApplyQueryAttributes sets it to the first comma-separated element of the decoded "id"
        /// query value.
        /// </summary>
        private static string _loadedGroupID = string.Empty;
        private static bool _isFirstLoad = true;

        /// <summary>
        /// Title stays "Pay Approval" until ShowDayInformation replaces it with a position such as
        /// "3 of 12", or Load replaces it with a "No ... Records" text.
        /// </summary>
        public TimeApprovalViewModel()
        {
            Title = "Pay Approval";
            RejectButton = new Command(OnReject);
            ApproveButton = new Command(OnApprove);
            NextButton = new Command(OnNext);
            Refresh = new Command(OnRefresh);
            ClosePopup = new Command(OnClosePopup);
        }

        /// <summary>
        /// Load replaces this list with a new one on each call; _currentIndex indexes into it.
        /// </summary>
        public List<TimeApprovalEntity> TimeApprovalList { get; set; } = new List<TimeApprovalEntity>();
        /// <summary>
        /// Rebuilt by ShowDayInformation with one row per sub item of the current summary.
        /// </summary>
        public ObservableCollection<TripleLineItem> TimeApprovalItems { get; } = new ObservableCollection<TripleLineItem>();

        /// <summary>
        /// Summary for the shown entry, fetched by HEmpTID; its Day carries the TsApproved, TsIssue
        /// and TsReadyForApproval flags, the manager notes and the shift list.
        /// </summary>
        PipelineTimeEntryApprovalSummaryEntity currentEntrySummaryList = new PipelineTimeEntryApprovalSummaryEntity();
        TimeApprovalEntity currentTimeApproval = new TimeApprovalEntity();
        bool _hasResubmittedByEmployee = false;
        double hoursWorked = 0;
        bool hasSubsistence = false;
        bool showNoSubsistence = false;
        string shift1Text = string.Empty;
        double shift1Hours = 0;
        string shift2Text = string.Empty;
        double shift2Hours = 0;
        bool hasShift2 = false;
        double shiftHoursTotal = 0;
        double itemTotalHours = 0;
        bool hasItems = false;
        string statusText = string.Empty;
        string statusIcon = string.Empty;
        Color statusIconColor = Colors.Grey;
        string hoursStatus = string.Empty;
        string hoursIcon = string.Empty;
        Color hoursIconColor = Colors.Grey;
        bool cancelEnabled = false;
        bool saveEnabled = false;
        bool saveNotEnabled = true;
        bool removeEnabled = false;
        bool hasRecords = false;
        bool hasNoRecords = false;
        bool hasManagerNotes = false;
        bool showPopup = false;
        string rejectNote = string.Empty;

        public ICommand RejectButton { get; }
        public ICommand ApproveButton { get; }
        public ICommand NextButton { get; }
        public ICommand Refresh { get; }
        public ICommand ClosePopup { get; }

        public PipelineTimeEntryApprovalSummaryEntity CurrentEntrySummaryList
        {
            get => currentEntrySummaryList;
            set => SetProperty(ref currentEntrySummaryList, value);
        }

        public TimeApprovalEntity CurrentTimeApproval
        {
            get => currentTimeApproval;
            set => SetProperty(ref currentTimeApproval, value);
        }

        public bool HasResubmittedByEmployee
        {
            get => _hasResubmittedByEmployee;
            set => SetProperty(ref _hasResubmittedByEmployee, value);
        }

        public double HoursWorked
        {
            get => hoursWorked;
            set
            {
                SetProperty(ref hoursWorked, value);
                OnPropertyChanged();
            }
        }

        public bool HasSubsistence
        {
            get => hasSubsistence;
            set => SetProperty(ref hasSubsistence, value);
        }

        public bool ShowNoSubsistence
        {
            get => showNoSubsistence;
            set => SetProperty(ref showNoSubsistence, value);
        }

        public string Shift1Text
        {
            get => shift1Text;
            set => SetProperty(ref shift1Text, value);
        }

        public double Shift1Hours
        {
            get => shift1Hours;
            set => SetProperty(ref shift1Hours, value);
        }

        public string Shift2Text
        {
            get => shift2Text;
            set => SetProperty(ref shift2Text, value);
        }

        public double Shift2Hours
        {
            get => shift2Hours;
            set => SetProperty(ref shift2Hours, value);
        }

        public bool HasShift2
        {
            get => hasShift2;
            set => SetProperty(ref hasShift2, value);
        }

        public double ShiftHoursTotal
        {
            get => shiftHoursTotal;
            set => SetProperty(ref shiftHoursTotal, value);
        }

        public double ItemTotalHours
        {
            get => itemTotalHours;
            set => SetProperty(ref itemTotalHours, value);
        }

        public bool HasItems
        {
            get => hasItems;
            set => SetProperty(ref hasItems, value);
        }
        public string StatusText
        {
            get => statusText;
            set => SetProperty(ref statusText, value);
        }

        public string StatusIcon
        {
            get => statusIcon;
            set => SetProperty(ref statusIcon, value);
        }

        public Color StatusIconColor
        {
            get => statusIconColor;
            set => SetProperty(ref statusIconColor, value);
        }

        public string HoursStatus
        {
            get => hoursStatus;
            set => SetProperty(ref hoursStatus, value);
        }

        public string HoursIcon
        {
            get => hoursIcon;
            set => SetProperty(ref hoursIcon, value);
        }

        public Color HoursIconColor
        {
            get => hoursIconColor;
            set => SetProperty(ref hoursIconColor, value);
        }


        public bool CancelEnabled
        {
            get => cancelEnabled;
            set => SetProperty(ref cancelEnabled, value);
        }

        public bool SaveEnabled
        {
            get => saveEnabled;
            set => SetProperty(ref saveEnabled, value);
        }

        /// <summary>
        /// Always the inverse of SaveEnabled; CheckData sets the two together.
        /// </summary>
        public bool SaveNotEnabled
        {
            get => saveNotEnabled;
            set => SetProperty(ref saveNotEnabled, value);
        }

        public bool RemoveEnabled
        {
            get => removeEnabled;
            set => SetProperty(ref removeEnabled, value);
        }

        public bool HasRecords
        {
            get => hasRecords;
            set => SetProperty(ref hasRecords, value);
        }

        public bool HasNoRecords
        {
            get => hasNoRecords;
            set => SetProperty(ref hasNoRecords, value);
        }

        public bool HasManagerNotes
        {
            get => hasManagerNotes;
            set => SetProperty(ref hasManagerNotes, value);
        }
        public bool ShowPopup
        {
            get => showPopup;
            set => SetProperty(ref showPopup, value);
        }
        public string RejectNote
        {
            get => rejectNote;
            set => SetProperty(ref rejectNote, value);
        }

        /// <summary>
        /// Shell section title captured in OnAppearing; Load compares it case-insensitively with
        /// "Supervisor" and "Manager", and any other value shows every entry.
        /// </summary>
        string _pageSelection = string.Empty;

        /// <summary>
        /// Submits a rejection. A note under 10 characters after trimming, such as "too late" (8),
        /// is refused, and the popup stays open because the return comes before ShowPopup is
        /// cleared.
        /// </summary>
        private async void OnClosePopup()
        {
            if (RejectNote.Trim().Length < 10)
            {
                await Shell.Current.DisplayAlert("Error", "You must enter a reject reason.", "Ok");
                return;
            }
            var resultApproved = await PipelineAppWebClient.Client.ApproveTime(false, RejectNote, currentTimeApproval.HEmpTID);

            if (resultApproved.Success)
            {
                // On success the day is flagged as an issue and unapproved, and the entry is no
                // longer ready for approval; both stores are updated so later scans and reloads
                // see the new state.
                CurrentEntrySummaryList.Day.TsIssue = 1;
                CurrentEntrySummaryList.Day.TsApproved = 0;
                CurrentTimeApproval.ReadyForApproval = 0;
                var result = await TimeApprovalDataStore.UpdateItemAsync(CurrentTimeApproval);
                await TimeApprovalSummaryDataStore.UpdateItemAsync(CurrentEntrySummaryList);

                // Also clears ReadyForApproval on the list entry with the same HEmpTID, so the
                // in-memory list agrees with the store.
                var x = TimeApprovalList.Where(x => x.HEmpTID == currentTimeApproval.HEmpTID).FirstOrDefault();
                if (x != null) x.ReadyForApproval = 0;

                RejectNote = string.Empty;
                await ShowNextRecord();
            }
            else
                await Shell.Current.DisplayAlert("Error Message", "Could not save - " + resultApproved.Message, "Ok");

            // Runs after both a successful and a failed server call, but never after the
            // short-note alert.
            ShowPopup = false;
        }

        /// <summary>
        /// Index -1 makes the ShowNextRecord call inside Load start scanning at index 0.
        /// </summary>
        private async void OnRefresh()
        {
            _currentIndex = -1;
            await Load();
        }

        /// <summary>
        /// Only opens the note popup; the rejection itself is sent by OnClosePopup.
        /// </summary>
        private async void OnReject()
        {
            ShowPopup = true;
        }

        // Move to next item - if at the end of the list then reload
        private async void OnNext()
        {
            // With 5 entries and index 4 (or higher) the list is reloaded from the start;
            // otherwise ShowNextRecord scans forward from index+1.
            if (_currentIndex >= TimeApprovalList.Count - 1)
            {
                _currentIndex = -1;
                await Load();
                return;
            }
            await ShowNextRecord();
        }

        /// <summary>
        /// Proceeds only if CheckData returns true. On success only the summary's TsApproved is
        /// set; the list entry is unchanged, but ShowNextRecord skips it later because it reads
        /// TsApproved from the summary store.
        /// </summary>
        private async void OnApprove()
        {
            var result = await CheckData();
            if (result)
            {
                var resultApproved = await PipelineAppWebClient.Client.ApproveTime(true, string.Empty, currentTimeApproval.HEmpTID);

                if (resultApproved.Success)
                {
                    CurrentEntrySummaryList.Day.TsApproved = 1;
                    await TimeApprovalSummaryDataStore.UpdateItemAsync(CurrentEntrySummaryList);

                    await ShowNextRecord();
                }
                else
                    await Shell.Current.DisplayAlert("Error Message", "Could not save - " + resultApproved.Message, "Ok");

            }
        }
        // Vhange buttons to show save is ok

        public async Task<bool> CheckData()
        {

            try
            {

                SaveEnabled = true;
                SaveNotEnabled = false;

            }
            catch (Exception ex)
            {

                _ = ex.Message;
                return await Task.FromResult(false);
            }
            return await Task.FromResult(SaveEnabled);
        }


        /// <summary>
        /// The IsBusy check stops overlapping runs. When the Shell section title differs from the
        /// stored one, including on first appearance while _pageSelection is empty, the list is
        /// loaded from the start. Otherwise the index is stepped back one because ShowNextRecord
        /// scans from _currentIndex+1: index 3 becomes 2 and the scan starts again at 3. Exceptions
        /// are swallowed, and IsBusy is cleared in finally.
        /// </summary>
        public async void OnAppearing()
        {
            try
            {
                if (IsBusy) return;

                IsBusy = true;
                if (_pageSelection != Shell.Current.CurrentItem.CurrentItem.Title)
                {
                    _pageSelection = Shell.Current.CurrentItem.CurrentItem.Title;
                    _currentIndex = -1;
                    await Load();
                    await ProcessItem();
                }
                else
                {
                    if (_currentIndex >= 0) _currentIndex--;
                    await Load();
                }

                return;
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
        /// <summary>
        /// Completes at once; the parameter is not read.
        /// </summary>
        public override async Task InitializeAsync(object parameter)
        {
            return;
        }
        /// <summary>
        /// URL-decodes query["id"], splits it on commas and stores the first element; for example
        /// "A12%2CB7" decodes to "A12,B7" and stores "A12".
        /// </summary>
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {

            string[] vals = HttpUtility.UrlDecode(query["id"] as string).Split(',');

            if (vals.Count() > 0)
            {
                if (_loadedGroupID != vals[0])
                {
                    _loadedGroupID = vals[0];
                }
            }
            else
            {
                _loadedGroupID = string.Empty;
            }
        }


        /// <summary>
        /// Position in TimeApprovalList of the shown entry; -1 means nothing has been shown yet, so
        /// the next scan starts at 0.
        /// </summary>
        private int _currentIndex = -1;

        /// <summary>
        /// load data for page to show
        /// </summary>
        /// <returns></returns>
        /// 
        public async Task Load()
        {

            // Load never resets _currentIndex itself; callers set it to -1 first when they want to
            // start from the top.
            TimeApprovalList.Clear();

            IEnumerable<TimeApprovalEntity> vec;
            // Matching uses ToUpper on both sides, so "supervisor" and "SUPERVISOR" both select
            // the supervisor filter; all three branches fetch with GetItemsAsync(true) and differ
            // only in the filter.
            if (_pageSelection.ToUpper() == "Supervisor".ToUpper())
            {
                vec = await TimeApprovalDataStore.GetItemsAsync(true);
                TimeApprovalList = vec.Where(x => x.SupervisorID == GlobalData.PactInformation.Employee.EmployeeID).OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ThenBy(x => x.WorkDate).ToList();
            }
            else if (_pageSelection.ToUpper() == "Manager".ToUpper())
            {
                vec = await TimeApprovalDataStore.GetItemsAsync(true);
                TimeApprovalList = vec.Where(x => x.ManagerID == GlobalData.PactInformation.Employee.EmployeeID).OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ThenBy(x => x.WorkDate).ToList();
            }
            else
            {
                vec = await TimeApprovalDataStore.GetItemsAsync(true);
                TimeApprovalList = vec.OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ThenBy(x => x.WorkDate).ToList();
            }

            // Removes entries whose EmpID is the signed-in employee's ID, so the user's own time
            // never appears in the list.
            TimeApprovalList.RemoveAll(x => x.EmpID == GlobalData.PactInformation.Employee.EmployeeID);
            // With records left, ShowNextRecord continues from the current index; with none, the
            // flags are cleared and the title becomes, for example, "No Manager Records".
            if (TimeApprovalList.Count > 0)
            {
                HasRecords = true;
                HasNoRecords = false;
                await ShowNextRecord();
            }
            else
            {
                HasResubmittedByEmployee = false;
                HasRecords = false;
                HasManagerNotes = false;
                HasNoRecords = true;
                Title = "No " + _pageSelection + " Records";
            }
        }


        /// <summary>
        /// Show or reload list
        /// </summary>
        /// <returns></returns>
        public async Task ShowNextRecord()
        {
            // An empty list leaves fresh, empty entry and summary objects for the bindings.
            if (TimeApprovalList.Count() == 0)
            {
                CurrentTimeApproval = new TimeApprovalEntity();
                CurrentEntrySummaryList = new PipelineTimeEntryApprovalSummaryEntity();
                return;
            }


            // At the last index the list is reloaded from -1, and Load calls back into this method
            // to show the first unapproved entry.
            if (_currentIndex == TimeApprovalList.Count() - 1)
            {
                _currentIndex = -1;
                await Load();
                return;
            }


            else
            for (int i = _currentIndex + 1; i < TimeApprovalList.Count; i++)
                {
                    // Each step fetches the summary by HEmpTID and stops at the first one with
                    // TsApproved <= 0; for example, from index 1 with entries 2 and 3 approved,
                    // entry 4 is shown. If none qualify, the index ends at the last element with
                    // the previous entry still displayed, and the next call reloads.
                    _currentIndex = i;
                    var summary = await TimeApprovalSummaryDataStore.GetItemAsync(TimeApprovalList[_currentIndex].HEmpTID);

                    if (summary.Day.TsApproved <= 0)
                    {
                    CurrentTimeApproval = TimeApprovalList[_currentIndex];
                    CurrentEntrySummaryList = summary;
                    await ShowDayInformation();
                    break;
                    }
                }
        
        }
        /// <summary>
        /// Show the information and fill in fields for information in page
        /// </summary>
        /// <returns></returns>
        public async Task ShowDayInformation()
        {

            // Uses the zero-based index plus one, formatted "n0": index 2 of 10 gives "3 of 10".
            Title = (_currentIndex+1).ToString("n0") + " of " + TimeApprovalList.Count.ToString("n0");

            // Prefills the reject note with the day's existing manager notes.
            RejectNote = currentEntrySummaryList.Day.TsManagerNotes.Trim();

            HasManagerNotes = false;

            if (!currentEntrySummaryList.Day.TsManagerNotes.IsNullOrEmptyOrWhitespace())
                HasManagerNotes = true;

            // With no subsistence, the "no subsistence" flag is shown only when at least one shift
            // was entered.
            if (CurrentEntrySummaryList.Day.TsSubsistance > 0)
            {
                HasSubsistence = true;
                ShowNoSubsistence = false;
            }
            else
            {
                HasSubsistence = false;
                ShowNoSubsistence = true;
                if (CurrentEntrySummaryList.Day.TsEmpStartEndT.Count == 0) ShowNoSubsistence = false;

            }
            // Reset so a second shift from the previously shown entry is not added into the total
            // when this day has one shift or none.
            Shift2Hours = 0;

            if (CurrentEntrySummaryList.Day.TsEmpStartEndT.Count == 0)
            {
                Shift1Text = "No Shift Data Entered";
                Shift1Hours = 0;
                HasShift2 = false;
                
            }
            // One shift is labelled "Shift:" and two or more "Shift 1:"; only the first two shifts
            // are shown and summed. Shifts of 7:00 AM–11:30 AM and 12:00 PM–4:00 PM give 4.5 + 4 =
            // 8.5 hours.
            if (CurrentEntrySummaryList.Day.TsEmpStartEndT.Count > 0)
            {
                if (CurrentEntrySummaryList.Day.TsEmpStartEndT.Count == 1)
                    Shift1Text = "Shift: " + CurrentEntrySummaryList.Day.TsEmpStartEndT[0].StartDT.ToString("h:mm tt") + " - " + CurrentEntrySummaryList.Day.TsEmpStartEndT[0].EndDT.ToString("h:mm tt");
                else
                    Shift1Text = "Shift 1: " + CurrentEntrySummaryList.Day.TsEmpStartEndT[0].StartDT.ToString("h:mm tt") + " - " + CurrentEntrySummaryList.Day.TsEmpStartEndT[0].EndDT.ToString("h:mm tt");
                Shift1Hours = (CurrentEntrySummaryList.Day.TsEmpStartEndT[0].EndDT - CurrentEntrySummaryList.Day.TsEmpStartEndT[0].StartDT).TotalHours;
                HasShift2 = false;
            }
            if (CurrentEntrySummaryList.Day.TsEmpStartEndT.Count > 1)
            {
                Shift2Text = "Shift 2: " + CurrentEntrySummaryList.Day.TsEmpStartEndT[1].StartDT.ToString("h:mm tt") + " - " + CurrentEntrySummaryList.Day.TsEmpStartEndT[1].EndDT.ToString("h:mm tt");
                Shift2Hours = (CurrentEntrySummaryList.Day.TsEmpStartEndT[1].EndDT - CurrentEntrySummaryList.Day.TsEmpStartEndT[1].StartDT).TotalHours;
                HasShift2 = true;
            }

            ShiftHoursTotal = Shift1Hours+ Shift2Hours;

            // Resubmitted means ready for approval and flagged as an issue but not yet approved.
            if (CurrentEntrySummaryList.Day.TsReadyForApproval>0 && CurrentEntrySummaryList.Day.TsIssue>0 && CurrentEntrySummaryList.Day.TsApproved==0)
            {
                HasResubmittedByEmployee = true;
            }
            else
                HasResubmittedByEmployee = false;

            TimeApprovalItems.Clear();
            // ItemTotalHours sums Hours over every sub item; each item becomes one row through
            // processSingleItem.
            if (currentEntrySummaryList!= null && currentEntrySummaryList.SubItems.Count() > 0)
            {
                HasItems = true;

                ItemTotalHours = currentEntrySummaryList.SubItems.Sum(x => x.Hours);

                foreach (var item in currentEntrySummaryList.SubItems)
                {
                    TimeApprovalItems.Add(await processSingleItem(item));
                }
            }
            else
                HasItems = false;

        }


        /// <summary>
        /// The try block is empty, so the only effects are the CheckData call, which sets the save
        /// flags, and clearing IsBusy.
        /// </summary>
        public async Task ProcessItem()
        {
            IsBusy = true;

            try
            {
            }
            finally
            {
                await CheckData();
                IsBusy = false;
            }
        }
        /// <summary>
        /// Builds a two-line row for one shift; 6:00 AM–2:30 PM gives "6:00 AM - 2:30 PM" and "8.50
        /// hrs".
        /// </summary>
        private async Task<DoubleLineItem> processDaySingleItem(EmpTimeStartEndTEntity dayItem)
        {
            var entity = new DoubleLineItem();
            entity.ParentID = dayItem.HEmpTID;
            entity.ItemID = dayItem.SETimeID.ToString();
            entity.Date1 = dayItem.StartDT;
            entity.Date2 = dayItem.EndDT;

            entity.IconFontFamily = "MaterialIconsOutline";
            entity.IconRightFontFamily = "MaterialIconsOutline";

            entity.LeftTopText = entity.Date1.ToString("h:mm tt") + " - " + entity.Date2.ToString("h:mm tt");
            entity.LeftBottomText = "";

            Double hrs = (dayItem.EndDT - dayItem.StartDT).TotalHours;
            entity.RightTopText =  hrs.ToString("n2") + " hrs";
            entity.RightBottomText = "";

            entity.HasRightIcon = false;
            entity.HasLeftIcon = false;
            entity.RightBottomText = string.Empty;

            return await Task.FromResult(entity);
        }

        /// <summary>
        /// Builds a three-line row for one timesheet item: job number, cost code and equipment on
        /// the left, and hours, notes and job description on the right.
        /// </summary>
        private async Task<TripleLineItem> processSingleItem(TimeSheetItemEntity item)
        {
            var entity = new TripleLineItem();
            entity.ParentID = item.HEmpTID;
            entity.ItemID = item.SEmpTID;

            entity.IconFontFamily = "MaterialIconsOutline";
            entity.IconRightFontFamily = "MaterialIconsOutline";

            entity.LeftTopText = item.JobNo ?? "";
            // The cost code is prefixed unless the description already contains it: CC "100" with
            // "Labour" gives "100 - Labour", while "100 Labour" stays unchanged.
            if (!item.CCDesc.Contains(item.CC))
                entity.LeftMiddleText = item.CC + " - " + item.CCDesc;
            else
                entity.LeftMiddleText = item.CCDesc ?? "";

            // Splits EqNo at its first digit and reparses the tail as an int to drop leading
            // zeros, then removes "EqNo -" from EqDesc: "TR0042" with "TR0042 - Pickup" gives
            // "TR42 - Pickup". EqNo must contain a digit, and the tail from that digit must parse
            // as an int; otherwise the slice or int.Parse throws.
            if (!item.EqNo.IsNullOrEmptyOrWhitespace())
            {
                int vehicleIndex = item.EqNo.IndexOfAny("0123456789".ToCharArray());
        
                    string alpha = item.EqNo[..vehicleIndex];
                    int numeric = int.Parse(item.EqNo[vehicleIndex..]);
                    string noZeros = alpha + numeric.ToString() + " - " + item.EqDesc.Replace(item.EqNo + " -", "").Trim();

                    entity.LeftBottomText = noZeros.Trim() ?? "";
                
            }
            else
                entity.LeftBottomText = string.Empty;


            // Formatted with "n2", so 7.5 becomes "7.50".
            entity.RightTopText = item.Hours.ToString("n2") ?? "";
            // A description that starts with the job number has that number removed: "J-204 Pipe
            // install" with JobNo "J-204" gives "Pipe install".
            if (!item.JobDesc.IsNullOrEmptyOrWhitespace())
                entity.RightBottomText = !item.JobDesc.StartsWith(item.JobNo) ? item.JobDesc ?? "" : item.JobDesc.Replace(item.JobNo, "").Trim() ?? "";
            else
                entity.RightBottomText = "";

            if (item.EmpNotes.IsNullOrEmptyOrWhitespace())
                entity.RightMiddleText = string.Empty;
            else
                entity.RightMiddleText = item.EmpNotes.Trim() ?? "";
            
            // The shared helper chooses the icon from the job number and cost code description,
            // and its font family replaces the one set earlier.
            var Icon = await CommonMauiDataProcessing.PayrollItemIcon(item.JobNo, item.CCDesc);

            entity.Icon = Icon.Icon;
            entity.IconColor = Icon.IconColor;
            entity.IconFontFamily = Icon.IconFontFamily;

            entity.HasLeftIcon = true;
            entity.HasRightIcon = false;

            return await Task.FromResult(entity);
        }
    }
}
