/*
 * View model for a page that shows one day of payroll time for an employee record and lets the
 * user move on to the shift, work item and status editors. Shell navigation hands it an id through
 * ApplyQueryAttributes, and OnAppearing later passes that stored id to LoadItemId. LoadItemId
 * fetches the day summary and its work items from two data stores. It then fills the bindable
 * shift, hours, note, status and submit properties and rebuilds the two observable lists shown on
 * the page. It also compares shift hours with item hours and sets CanEditShiftInformation, which
 * decides whether the command handlers navigate or show an error alert.
 */
using NORREVO.App.PipelineMauiApp.Models; 
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using System.Collections.ObjectModel; 
using System.Web; 
using System.Windows.Input;
using NORREVO.Common;

namespace NORREVO.App.PipelineMauiApp.ViewModels 
{
    public class PayrollEntryAddEditViewModel : BaseViewModel, IQueryAttributable 
    {
            public const string ViewName = "PayrollEntryAddEditPage"; 

            /// <summary>
            /// Backing field for CanEditShiftInformation; it stays false until LoadItemId finds a
            /// day that is neither read-only nor marked ready for approval.
            /// </summary>
            private bool canEditShiftInformation = false;

            public ICommand CancelButton { get; }
            public ICommand SaveButton { get; }
            public ICommand ShiftEditButton { get; }
            public ICommand AddWorkItem { get; }
            public ICommand ChangeStatusButton { get; } 
            public Command<TripleLineItem> EditWorkItem { get; }

            public bool CanEditShiftInformation 
            {
                get => canEditShiftInformation;
                set => SetProperty(ref canEditShiftInformation, value);
            }
            private bool canEditStatusSupervisor = false;
            /// <summary>
            /// Starts as an empty entity so the command handlers can read its flags before a load
            /// finishes; LoadItemId replaces it with the record fetched for the current id.
            /// </summary>
            public TimeSheetDaySumEntity PayrollDayItem { get; set; } = new TimeSheetDaySumEntity();
            public List<TimeSheetItemEntity> PayrollItemList { get; set; } = new List<TimeSheetItemEntity>(); //we build from these into the TripleLineItem List
            public List<TimeEntryQuickListEntity> QuickListEntities { get; set; } = new List<TimeEntryQuickListEntity>();
            public bool CanEditStatusSupervisor 
            {
                get => canEditStatusSupervisor;
                set => SetProperty(ref canEditStatusSupervisor, value);
            }
            /// <summary>
            /// One row per shift of the day in start-time order, built by processDaySingleItem and
            /// cleared on every load.
            /// </summary>
            public ObservableCollection<DoubleLineItem> DaySumList { get; } = new ObservableCollection<DoubleLineItem>();
            /// <summary>
            /// One row per work item, built by processSingleItem and cleared on every load.
            /// </summary>
            public ObservableCollection<TripleLineItem> DaySumItemList { get; } = new ObservableCollection<TripleLineItem>();

            /// <summary>
            /// Set only by ApplyQueryAttributes and read by OnAppearing, so the query must be
            /// applied before the page appears for a load to happen.
            /// </summary>
            private string _HEmpTID = string.Empty;

            /// <summary>
            /// Placeholder shift times; LoadItemId resets them to fixed times on the work date and
            /// overwrites them with real shift times when shifts exist.
            /// </summary>
            private DateTime shift1StartTime = DateTime.Now; 
            private DateTime shift1EndTime = DateTime.Now;
            private string shift1Text = string.Empty;
            private string shift1Hours = string.Empty;
            private string shift1Icon = string.Empty ;
            private Microsoft.Maui.Graphics.Color shift1IconColor = Microsoft.Maui.Graphics.Colors.Grey;
            public string shift1IconFontFamily = "MaterialIconsOutline";
            public DateTime Shift1StartTime { get => shift1StartTime; set { SetProperty(ref shift1StartTime, value); } }
            public DateTime Shift1EndTime { get => shift1EndTime; set { SetProperty(ref shift1EndTime, value); } }
            public string Shift1Text { get => shift1Text; set { SetProperty(ref shift1Text, value); } }
            public string Shift1Hours { get => shift1Hours; set { SetProperty(ref shift1Hours, value); } }
            public string Shift1Icon { get => shift1Icon; set { SetProperty(ref shift1Icon, value); } }
            public Microsoft.Maui.Graphics.Color Shift1IconColor { get => shift1IconColor; set { SetProperty(ref shift1IconColor, value); } }
            public string Shift1IconFontFamily { get => shift1IconFontFamily; set { SetProperty(ref shift1IconFontFamily, value); } }

            private DateTime shift2StartTime = DateTime.Now;
            private DateTime shift2EndTime = DateTime.Now;
            private string shift2Text = string.Empty;
            private string shift2Hours = string.Empty;
            public DateTime Shift2StartTime { get => shift2StartTime; set { SetProperty(ref shift2StartTime, value); } }
            public DateTime Shift2EndTime { get => shift2EndTime; set { SetProperty(ref shift2EndTime, value); } }
            public string Shift2Text { get => shift2Text; set { SetProperty(ref shift2Text, value); } }
            public string Shift2Hours { get => shift2Hours; set { SetProperty(ref shift2Hours, value); } }

            private bool hasShift2 = false;
            /// <summary>
            /// Derived from HasShift2 and has no field of its own; the HasShift2 setter raises its
            /// change notice so bindings to it refresh.
            /// </summary>
            public bool Has1ShiftOnly { get => !HasShift2; }
            public bool HasShift2 { get => hasShift2; set { SetProperty(ref hasShift2, value, onChanged: () => OnPropertyChanged(nameof(Has1ShiftOnly))); } }
            private bool canSelectShift2 = true;
            public bool CanSelectShift2 { get => canSelectShift2; set { SetProperty(ref canSelectShift2, value); } }

            private string shiftTotalHours = string.Empty;
            public string ShiftTotalHours { get => shiftTotalHours; set { SetProperty(ref shiftTotalHours, value); } }
            private string itemTotalHours = string.Empty;
            public string ItemTotalHours { get => itemTotalHours; set { SetProperty(ref itemTotalHours, value); } }

            private string statusText = string.Empty;
            public string StatusText { get => statusText; set { SetProperty(ref statusText, value); } }
            private string statusIcon = string.Empty;
            public string StatusIcon { get => statusIcon; set { SetProperty(ref statusIcon, value); } }
            private Microsoft.Maui.Graphics.Color statusIconColor = Microsoft.Maui.Graphics.Colors.Grey;
            public Microsoft.Maui.Graphics.Color StatusIconColor { get => statusIconColor; set { SetProperty(ref statusIconColor, value); } }

            private string _submitText = string.Empty;
            private string _submitIcon = string.Empty;
            private bool _showSubmitText = false;
            public string SubmitText { get => _submitText; set { SetProperty(ref _submitText, value); } }
            public string SubmitIcon { get => _submitIcon; set { SetProperty(ref _submitIcon, value); } }
            public bool ShowSubmitText { get => _showSubmitText; set { SetProperty(ref _showSubmitText, value); } }

            private bool hasSubsistance = false;
            public bool HasSubsistance { get => hasSubsistance; set { SetProperty(ref hasSubsistance, value); } }

            /// <summary>
            /// Hours-reconciliation state, set by the comparison of shift hours and item hours near
            /// the end of LoadItemId.
            /// </summary>
            private bool showHoursMatch = false;
            private bool hoursMatch = false;
            private string hoursStatus = string.Empty;
            private string hoursIcon = "\uE002";
            private Microsoft.Maui.Graphics.Color hoursIconColor = Microsoft.Maui.Graphics.Colors.Grey;
            public bool ShowHoursMatch { get => showHoursMatch; set { SetProperty(ref showHoursMatch, value); } }
            public bool HoursMatch { get => hoursMatch; set { SetProperty(ref hoursMatch, value); } }
            public string HoursStatus { get => hoursStatus; set { SetProperty(ref hoursStatus, value); } }
            public string HoursIcon { get => hoursIcon; set { SetProperty(ref hoursIcon, value); } }
            public Microsoft.Maui.Graphics.Color HoursIconColor { get => hoursIconColor; set { SetProperty(ref hoursIconColor, value); } }

            private string employeeNote = string.Empty;
            private bool hasEmpNote = false;
            public string EmployeeNote { get => employeeNote; set { SetProperty(ref employeeNote, value); } }
            public bool HasEmpNote { get => hasEmpNote; set { SetProperty(ref hasEmpNote, value); } }

            private string supervisorName = string.Empty;
            private bool hasSupervisor = false;
            private string supervisorNote = string.Empty;
            private bool hasSupervisorNote = false;
            public string SupervisorName { get => supervisorName; set { SetProperty(ref supervisorName, value); } }
            public bool HasSupervisor { get => hasSupervisor; set { SetProperty(ref hasSupervisor, value); } }
            public string SupervisorNote { get => supervisorNote; set { SetProperty(ref supervisorNote, value); } }
            public bool HasSupervisorNote { get => hasSupervisorNote; set { SetProperty(ref hasSupervisorNote, value); } }

            private bool cancelEnabled = false;
            private bool hasItems = false;
            public bool CancelEnabled { get => cancelEnabled; set { SetProperty(ref cancelEnabled, value); } }
            public bool HasItems { get => hasItems; set { SetProperty(ref hasItems, value); } }

            /// <summary>
            /// Binds the add-item, shift-edit, status and item-edit commands to their handlers and
            /// sets the default page title.
            /// </summary>
            public PayrollEntryAddEditViewModel() 
            {
                AddWorkItem = new Command(OnAddWorkItem);
                ShiftEditButton = new Command(OnShiftEditButton);
                ChangeStatusButton = new Command(OnChangeStatus);
                EditWorkItem = new Command<TripleLineItem>(OnEditWorkItem);
                Title = "Payroll Day Infomation";
            }

            /// <summary>
            /// Opens the status editor with the day's HEmpTID as the only parameter, but only when
            /// the day is not read-only; otherwise it does nothing and shows no alert.
            /// </summary>
            async void OnChangeStatus()
            {
                if (PayrollDayItem.IsReadOnlyEnum == TimeEntryReadonlyFlag.enum_IsNotReadOnly)
                { 
                    await Navigation.NavigateToAsync<PayrollStatusAddEditViewModel>($"{PayrollDayItem.HEmpTID.ToString() ?? ""}"); 
                }
            }

            /// <summary>
            /// Opens the item editor for a new item when editing is allowed, passing
            /// "HEmpTID,newGuid,NEW". Otherwise it shows the read-only reason or the
            /// ready-for-approval message; if neither applies, nothing happens.
            /// </summary>
            async void OnAddWorkItem()
            {
                if (CanEditShiftInformation)
                {
                    // A fresh GUID serves as the new item's id, and the trailing NEW flag tells
                    // the editor to create the item rather than load one.
                    await Navigation.NavigateToAsync<PayrollItemAddEditViewModel>($"{PayrollDayItem.HEmpTID.ToString()},{(Guid.NewGuid().ToString())},NEW");  
                }
                else if (PayrollDayItem.IsReadOnlyEnum > TimeEntryReadonlyFlag.enum_IsNotReadOnly)
                { 
                    await Shell.Current.DisplayAlert("Error", "Cannot Edit Because " + PayrollDayItem.IsReadOnlyEnum.ToString(), "Ok");
                }
                else if (PayrollDayItem.TsReadyForApproval == 1)
                {
                   await Shell.Current.DisplayAlert("Error", "Cannot edit because marked Ready For Approval\r\nRemove Ready For Approval and you may edit", "Ok");
                }

            }

            /// <summary>
            /// Same guard chain as OnAddWorkItem, but it navigates to the shift editor with only
            /// the day's HEmpTID.
            /// </summary>
            async void OnShiftEditButton()
            {
                if (CanEditShiftInformation)
                {
                    await Navigation.NavigateToAsync<PayrollShiftAddEditViewModel>($"{PayrollDayItem.HEmpTID.ToString() ?? ""}");
                }
                else if (PayrollDayItem.IsReadOnlyEnum > TimeEntryReadonlyFlag.enum_IsNotReadOnly)
                {
                    await Shell.Current.DisplayAlert("Error", "Cannot Edit Because " + PayrollDayItem.IsReadOnlyEnum.ToString(), "Ok");
                }
                else if (PayrollDayItem.TsReadyForApproval == 1)
                {
                    await Shell.Current.DisplayAlert("Error", "Cannot edit because marked Ready For Approval\r\nRemove Ready For Approval and you may edit", "Ok");
                }
            }

            /// <summary>
            /// Same guard chain as OnAddWorkItem, but it passes the tapped row's ItemID with the
            /// EDIT flag so the editor opens that existing item.
            /// </summary>
            async void OnEditWorkItem(TripleLineItem item)
            {
               if (CanEditShiftInformation)
                {
                    await Navigation.NavigateToAsync<PayrollItemAddEditViewModel>($"{PayrollDayItem.HEmpTID.ToString()},{item.ItemID},EDIT");  
                }
                else if (PayrollDayItem.IsReadOnlyEnum > TimeEntryReadonlyFlag.enum_IsNotReadOnly)
                { 
                    await Shell.Current.DisplayAlert("Error", "Cannot Edit Because " + PayrollDayItem.IsReadOnlyEnum.ToString(), "Ok");
                }
                else if (PayrollDayItem.TsReadyForApproval == 1)
                {
                   await Shell.Current.DisplayAlert("Error", "Cannot edit because marked Ready For Approval\r\nRemove Ready For Approval and you may edit", "Ok");
                }
            }

            /// <summary>
            /// Called when the page appears; it reloads the day from the id stored by
            /// ApplyQueryAttributes unless a load is already running.
            /// </summary>
            public async void OnAppearing()
            {
                try
                {
                    // LoadItemId also checks IsBusy, so this early return only skips calls that
                    // arrive while a load is in progress.
                    if (IsBusy) return;

                    if (_HEmpTID.IsNullOrEmptyOrWhitespace()) await Navigation.GoBackAsync(); 

                    await LoadItemId(_HEmpTID);
                }
                catch (Exception ex1)
                {
                    return; 
                }
                finally
                {
                    // Clears IsBusy again on every exit path, including the early return above.
                    IsBusy = false;
                }

            }

            public override async Task InitializeAsync(object parameter)
            {
            }

            /// <summary>
            /// Reads the "id" entry from the Shell query, URL-decodes it and stores it for
            /// OnAppearing; a null query or a blank decoded id navigates back instead.
            /// </summary>
            public async void ApplyQueryAttributes(IDictionary<string, object> query)
            {
                 
                    // Cleared first so that, when this query is rejected, the id from an earlier
                    // visit is not reused by OnAppearing.
                    _HEmpTID = string.Empty; 

                    if (query == null) 
                    {
                        await Navigation.GoBackAsync();
                        return;
                    }
                    else 
                    {
                        string id = (query["id"] as string); 
                        // Query values can arrive URL-encoded, so decoding here lets the stored id
                        // match what the data stores expect.
                        id = HttpUtility.UrlDecode(id); 

                        if (id.IsNullOrEmptyOrWhitespace()) 
                        {
                            await Navigation.GoBackAsync();
                            return;
                        }
                        else
                        {
                            this._HEmpTID = id;  
                        }
                    }  

                
            }

            /// <summary>
            /// Rebuilds all page state for one day. It resets the status and submit display, loads
            /// the day summary and fills the shift and note fields, then loads the work items. It
            /// then works out the hours match, status, submit and edit flags. IsBusy is set for the
            /// whole run and cleared in finally.
            /// </summary>
            public async Task LoadItemId(string id)
            {
                // Returns at once while another load is running, so overlapping calls do not clear
                // and refill the lists at the same time.
                if (IsBusy) return;

                try
                {
                    IsBusy = true;
                    if (id.IsNullOrEmptyOrWhitespace()) await Navigation.GoBackAsync(); 

                    StatusText = string.Empty;
                    StatusIcon = string.Empty;
                    StatusIconColor = Microsoft.Maui.Graphics.Colors.Grey;

                    // Stays false unless every step below completes, because it is set to true
                    // only near the end of the try block.
                    CancelEnabled = false;

                    SubmitIcon = string.Empty;
                    SubmitText = string.Empty;
                    ShowSubmitText = false;
                     
                    // Running totals compared later: DaySumHours is the sum of shift durations and
                    // ItemSumHours is the sum of item hours; both stay 0 when there is no data.
                    double DaySumHours = 0.00;
                    double ItemSumHours = 0.00;
                    CanEditShiftInformation = false;
                     
                     
                        // The day and its items are both fetched by the same id.
                        PayrollDayItem = await PayrollEntryDaySumDataStore.GetItemAsync(id); 
                        // The day fields are filled only when a record comes back with a non-empty
                        // PACTEmpID; the item list below is loaded either way.
                        if (PayrollDayItem != null && !string.IsNullOrEmpty(PayrollDayItem.PACTEmpID))
                        {
                         
                        // The title becomes the work date as a short weekday, short month name,
                        // day and four-digit year.
                        Title = $"{PayrollDayItem.TsWorkDate:ddd MMM d, yyyy}";
                        SupervisorName = PayrollDayItem.TsSupervisorName.IsNullOrEmptyOrWhitespace() == true ? String.Empty : "Supervisor: " + PayrollDayItem.TsSupervisorName;
                        HasSupervisor = !PayrollDayItem.TsSupervisorName.IsNullOrEmptyOrWhitespace();
                        SupervisorNote = PayrollDayItem.TsManagerNotes.IsNullOrEmptyOrWhitespace() == true ? String.Empty : "Note: " + PayrollDayItem.TsManagerNotes;
                        HasSupervisorNote = !PayrollDayItem.TsManagerNotes.IsNullOrEmptyOrWhitespace();
                        EmployeeNote = PayrollDayItem.TsEmpNotes.IsNullOrEmptyOrWhitespace() == true ? String.Empty : PayrollDayItem.TsEmpNotes;
                        HasEmpNote = !PayrollDayItem.TsEmpNotes.IsNullOrEmptyOrWhitespace();
                        HasSubsistance = PayrollDayItem.TsSubsistance > 0 ? true : false;
                        // Unlike CanEditShiftInformation, this ignores the ready-for-approval
                        // flag, so status changes stay possible after the day is submitted.
                        CanEditStatusSupervisor = PayrollDayItem.IsReadOnlyEnum == TimeEntryReadonlyFlag.enum_IsNotReadOnly ? true : false;

                        // Resets the editor times to fixed times on the work date (7:00 to 16:00,
                        // and 13:00 to 17:00 for a second shift) and puts the first shift in the
                        // "please enter" state; these values remain when the day has no shifts.
                        this.Shift1StartTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(7, 0, 0);
                        this.Shift1EndTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(16, 0, 0);
                        this.Shift2StartTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(13, 0, 0);
                        this.Shift2EndTime = PayrollDayItem.TsWorkDate.Date + new TimeSpan(17, 0, 0); 
                        this.Shift1Hours = string.Empty;
                        this.Shift2Hours = string.Empty;
                        this.Shift1Text = "No Shift Data - Please Enter";
                        this.Shift1Hours = "";
                        this.Shift1Icon = "\uE99A";
                        this.Shift1IconColor = Microsoft.Maui.Graphics.Colors.Red;
                        this.Shift1IconFontFamily = "MaterialIconsOutline";
                        this.HasShift2 = false;


                        // With no shifts, the text depends on submission: an unsubmitted day asks
                        // for entry, while a day already marked ready for approval only reports
                        // that nothing was entered and gets a different icon.
                        if (PayrollDayItem.TsEmpStartEndT.Count == 0)
                        {
                            if (PayrollDayItem.TsReadyForApproval == 0)
                            { 
                                this.Shift1Text = "No Shift Data - Please Enter";
                                this.Shift1Hours = "";
                                this.Shift1Icon = "\uE99A";
                                this.Shift1IconColor = Microsoft.Maui.Graphics.Colors.Red;
                                this.Shift1IconFontFamily = "MaterialIconsOutline";
                                this.HasShift2 = false;
                            }
                            else
                            {
                                this.Shift1Text = "No Shift Data Entered";
                                this.Shift1Hours = "";
                                this.Shift1Icon = "\uF108";
                                this.Shift1IconColor = Microsoft.Maui.Graphics.Colors.Red;
                                this.Shift1IconFontFamily = "MaterialIconsOutline";
                                this.HasShift2 = false;
                            }
                        }

 

                        List<EmpTimeStartEndTEntity> shifts = new List<EmpTimeStartEndTEntity>();
                        DaySumList.Clear();

                        if (PayrollDayItem.TsEmpStartEndT != null && PayrollDayItem.TsEmpStartEndT.Count > 0)
                        {
                            // Sorting by start time makes shifts[0] the earliest shift and
                            // shifts[1] the next one. Only these two fill the Shift1 and Shift2
                            // fields, while every shift goes into DaySumList and the total.
                            shifts = PayrollDayItem.TsEmpStartEndT.OrderBy(x => x.StartDT).ToList();
                            // Example: shifts of 7:00 to 11:00 and 11:30 to 15:30 give 4 + 4 = 8
                            // hours, shown as "8.00 h"; a total of zero or less shows as empty
                            // text.
                            DaySumHours = PayrollDayItem.TsEmpStartEndT.Sum(x => (x.EndDT - x.StartDT).TotalHours);
                            ShiftTotalHours = DaySumHours <= 0 ? "" : DaySumHours.ToString("0.00")+ " h";

                            foreach (var dayItem in shifts)
                            {
                                DaySumList.Add(await processDaySingleItem(dayItem));
                            }

                            if (shifts.Count > 0)
                            {
                                Shift1Text = shifts[0].StartDT.ToString("h:mm tt") + " - " + shifts[0].EndDT.ToString("h:mm tt");
                                Shift1StartTime = shifts[0].StartDT; 
                                Shift1EndTime = shifts[0].EndDT;  
                                // Hours use the "n2" format, so a 7:00 AM to 3:30 PM shift shows
                                // "8.50 h".
                                Shift1Hours = (shifts[0].EndDT - shifts[0].StartDT).TotalHours.ToString("n2") + " h";
                                Shift1Icon = "\uEAA8";
                                Shift1IconColor = Microsoft.Maui.Graphics.Colors.Gray;
                                Shift1IconFontFamily = "MaterialIconsOutline";
                                // Cleared here so that a day reloaded with one shift no longer
                                // shows a second shift from an earlier load; the next block sets
                                // it again when a second shift exists.
                                HasShift2 = false;
                            }

                            if (shifts.Count > 1)
                            {
                                Shift2Text = shifts[1].StartDT.ToString("h:mm tt") + " - " + shifts[1].EndDT.ToString("h:mm tt");
                                Shift2StartTime = shifts[1].StartDT;
                                Shift2EndTime = shifts[1].EndDT;
                                Shift2Hours = (shifts[1].EndDT - shifts[1].StartDT).TotalHours.ToString("n2") + " h"; 
                                HasShift2 = true;
                            }
                        }

                        // Editing needs both conditions: the day is not read-only and it has not
                        // been marked ready for approval. This flag gates the add, shift-edit and
                        // item-edit commands, and processSingleItem uses the same test for its
                        // edit icon.
                        if (PayrollDayItem.IsReadOnlyEnum == TimeEntryReadonlyFlag.enum_IsNotReadOnly &&
                            PayrollDayItem.TsReadyForApproval == 0)
                        {
                            CanEditShiftInformation = true;
                        }
                        else
                        {
                            CanEditShiftInformation = false;
                        }
                        }

                        // Work items for the same id; their Hours values make up ItemSumHours,
                        // which feeds the totals, the hours match and the status.
                        PayrollItemList = (await PayrollEntryItemsDataStore.GetItemListAsync(id)).ToList();  
                        DaySumItemList.Clear();
                        if (PayrollItemList != null && PayrollItemList.Count() > 0)
                        {
                            HasItems = true;

                            ItemSumHours = PayrollItemList.Sum(x => x.Hours);
                            foreach (var item in PayrollItemList)
                            {
                                DaySumItemList.Add(await processSingleItem(item));
                            }
                        }
                        else
                        {
                            this.HasItems = false;
                            this.DaySumItemList.Clear();
                        }

                        if (PayrollItemList.Count() > 0)
                        {
                            ItemTotalHours = ItemSumHours.ToString("0.00") + " h";
                        }
                        else
                        {
                            ItemTotalHours = "";
                        }
                        

                        // Shift hours may exceed item hours by up to one hour and still count as a
                        // match. Example with 9 shift hours: items of 10 h give a red mismatch, 9
                        // h or 8.5 h give a match, and 7 h give a yellow mismatch.
                        if (DaySumHours < ItemSumHours) { ShowHoursMatch = true; HoursStatus = $"Shift Hours {DaySumHours:n2} h\nDon't Match Item Hours {ItemSumHours:n2} h"; HoursIcon = "\uE002"; HoursIconColor = Microsoft.Maui.Graphics.Colors.Red; HoursMatch = false; }
                        else if (DaySumHours == ItemSumHours) { ShowHoursMatch = false; HoursStatus = "Hours Match"; HoursIcon = "\uE834"; HoursIconColor = Microsoft.Maui.Graphics.Colors.Green; HoursMatch = true; }
                        else if (DaySumHours >= ItemSumHours && DaySumHours <= (ItemSumHours + 1.00)) { ShowHoursMatch = false; HoursStatus = "Hours Match"; HoursIcon = "\uE834"; HoursIconColor = Microsoft.Maui.Graphics.Colors.Green; HoursMatch = true; }
                        else { ShowHoursMatch = true; HoursStatus = $"Shift Hours {DaySumHours:n2} h\nDon't Match Item Hours {ItemSumHours:n2} h"; HoursIcon = "\uE002"; HoursIconColor = Microsoft.Maui.Graphics.Colors.Yellow; HoursMatch = false; }

                        // With no shifts, DaySumHours is 0, so any item hours would count as a red
                        // mismatch; this hides that message, but HoursMatch and HoursStatus keep
                        // the mismatch values.
                        if (PayrollDayItem.TsEmpStartEndT.Count == 0) { ShowHoursMatch = false; }
                        // Copies the item total into the loaded day record, and ShowSubmitText
                        // below reads this updated value; this method does not save it.
                        if (PayrollDayItem.TsHoursEnt != ItemSumHours) { PayrollDayItem.TsHoursEnt = ItemSumHours; }
                        // Checked in order: approved, then an issue that has been resubmitted,
                        // then an open issue, then ready for approval, then item hours above zero,
                        // and otherwise nothing entered. The icon and color lines below follow the
                        // same order.
                        StatusText = PayrollDayItem.TsApproved > 0 ? "Approved" : PayrollDayItem.TsIssue > 0 && PayrollDayItem.TsReadyForApproval > 0 ? "Had Issue - Resubmitted For Approval" : PayrollDayItem.TsIssue > 0 ? "Issue - See Supervisor Notes" : PayrollDayItem.TsReadyForApproval > 0 ? "Ready For Approval" : ItemSumHours > 0 ? "Entering" : "Nothing Entered";
                        StatusIcon = PayrollDayItem.TsApproved > 0 ? "\uE5CA" : PayrollDayItem.TsIssue > 0 && PayrollDayItem.TsReadyForApproval > 0 ? "\uEF64" : PayrollDayItem.TsIssue > 0 ? "\uE002" : PayrollDayItem.TsReadyForApproval > 0 ? "\uEF64" : ItemSumHours > 0 ? "\uEF4A" : "\uF108";
                        StatusIconColor = PayrollDayItem.TsApproved > 0 ? Microsoft.Maui.Graphics.Colors.Green : PayrollDayItem.TsIssue > 0 && PayrollDayItem.TsReadyForApproval > 0 ? Microsoft.Maui.Graphics.Colors.Orange : PayrollDayItem.TsIssue > 0 ? Microsoft.Maui.Graphics.Colors.Red : PayrollDayItem.TsReadyForApproval > 0 ? Microsoft.Maui.Graphics.Colors.Green : ItemSumHours > 0 ? Microsoft.Maui.Graphics.Colors.Grey : Microsoft.Maui.Graphics.Colors.Grey;

                        CancelEnabled = true;

                        SubmitText = "";
                        // An approved day gets no submit text; otherwise the label toggles between
                        // "Un-Submit" for a day already marked ready and "Submit" for one that is
                        // not.
                        if (PayrollDayItem.TsApproved == 0) { SubmitText = PayrollDayItem.TsReadyForApproval > 0 ? "Un-Submit" : "Submit"; }
                        SubmitIcon = PayrollDayItem.TsApproved > 0 ? "\uE8DC" : PayrollDayItem.TsIssue > 0 ? "\uE3C9" : PayrollDayItem.TsReadyForApproval > 0 ? "\uE3C9" : ItemSumHours > 0 ? "\uE3C9" : "\uE15B";
                        // Hidden for approved days; otherwise shown only when TsHoursEnt, which
                        // now equals the item total, is above zero.
                        ShowSubmitText = PayrollDayItem.TsApproved > 0 ? false : PayrollDayItem.TsHoursEnt > 0 ? true : false;

                     
                }
                catch (Exception ex1)
                { 
                    return; 
                }
                finally 
                { 
                    IsBusy = false; 
                }
            }

            /// <summary>
            /// Turns one shift into a two-line list row showing the start-to-end time text and its
            /// duration. For example, 6:00 AM to 2:30 PM gives "6:00 AM - 2:30 PM" and "8.50 h".
            /// </summary>
            async Task<DoubleLineItem> processDaySingleItem(EmpTimeStartEndTEntity dayItem)
            {
                DoubleLineItem entity = new DoubleLineItem();
                entity.ParentID = dayItem.HEmpTID;
                entity.ItemID = dayItem.SETimeID.ToString() ?? "";
                entity.Date1 = dayItem.StartDT;
                entity.Date2 = dayItem.EndDT;
                entity.IconFontFamily = "MaterialIconsOutline";
                entity.IconRightFontFamily = "MaterialIconsOutline";
                entity.LeftTopText = entity.Date1.ToString("h:mm tt") + " - " + entity.Date2.ToString("h:mm tt");
                entity.LeftBottomText = "";
                double hours = (dayItem.EndDT - dayItem.StartDT).TotalHours;
                entity.RightTopText = hours.ToString("n2") + " h";
                entity.RightBottomText = "";
                entity.HasRightIcon = false;
                entity.HasLeftIcon = false;
                entity.RightBottomText = String.Empty;

                // Nothing in this method is awaited, so the returned task is already complete.
                return await Task.FromResult(entity);
            }

            /// <summary>
            /// Turns one work item into a three-line list row showing the job number, cost code and
            /// equipment on the left and the hours, a notes marker and the equipment number on the
            /// right. It also sets an icon chosen from the job and cost-code description, and shows
            /// the edit icon only when the item can be edited.
            /// </summary>
            async Task<TripleLineItem> processSingleItem(TimeSheetItemEntity item)
            {
                TripleLineItem entity = new TripleLineItem();
                entity.ParentID = item.HEmpTID;
                entity.ItemID = item.SEmpTID;
                entity.IconFontFamily = "MaterialIconsOutline";
                entity.IconRightFontFamily = "MaterialIconsOutline";

                entity.LeftTopText = item.JobNo ?? "";
                // The code is prefixed only when the description does not already contain it: CC
                // "100" with description "100 Labor" shows "100 Labor", while description "Labor"
                // shows "100 - Labor". An empty CC always counts as contained, so the description
                // is shown alone.
                if (item.CCDesc.Contains(item.CC)) { entity.LeftMiddleText = item.CCDesc ?? ""; }
                else { entity.LeftMiddleText = item.CC + " - " + item.CCDesc; }
                
                // Same rule for equipment: the number is prefixed only when the description does
                // not already contain it.
                if (item.EqDesc.Contains(item.EqNo)) { entity.LeftBottomText = item.EqDesc ?? ""; }
                else { entity.LeftBottomText = item.EqNo + " - " + item.EqDesc ;}
                 
                entity.RightTopText = item.Hours.ToString("n2") + " h";
                // A blank equipment number, or one beginning with "00000 " followed by a space,
                // leaves the bottom-right text empty.
                if (!item.EqNo.IsNullOrEmptyOrWhitespace() && !item.EqNo.StartsWith("00000 "))
                {
                    entity.RightBottomText = item.EqNo ?? "";
                }
                else
                {
                    entity.RightBottomText = "";
                }

                if (!item.EmpNotes.IsNullOrEmptyOrWhitespace())
                {
                    // Only a marker is shown in the row; the note text itself is not copied.
                    entity.RightMiddleText = "*notes*";
                }
                else
                {
                    entity.RightMiddleText = String.Empty;
                }

                // The icon, its color and its font family come from the shared helper, and this
                // font family replaces the one set at the top of the method.
                var imageData = await CommonMauiDataProcessing.PayrollItemIcon(item.JobNo, item.CCDesc); 
                entity.Icon = imageData.Icon;
                entity.IconColor = imageData.IconColor;
                entity.IconFontFamily = imageData.IconFontFamily;

                entity.HasLeftIcon = true;
                entity.HasRightIcon = false;

                // The edit icon appears only when the whole day is editable (not read-only and not
                // ready for approval) and the item's own IsReadOnly is 0.
                if (PayrollDayItem.IsReadOnlyEnum == TimeEntryReadonlyFlag.enum_IsNotReadOnly &&
                    item.IsReadOnly == 0 && PayrollDayItem.TsReadyForApproval == 0)
                {
                    entity.HasRightIcon = true;
                }
                else
                {
                    entity.HasRightIcon = false;
                }

                return await Task.FromResult(entity);
            }
    }
}
