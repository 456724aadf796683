/*
 * Builds and refreshes one signed-in employee's calendar for a DevExpress scheduler. It merges
 * five remote sources into one observable list of calendar items: timesheet day sums, time-off
 * requests, work schedules, shift stubs and holidays. Each load keeps a local cache per source and
 * compares it with a fresh fetch. It drops or rebuilds only the entries whose records vanished or
 * changed, then adds entries for records that still lack one. Every entry carries its source
 * record's id as both PactKey and Description: PactKey keeps entries distinct while merging, and
 * Description routes a tap back to the right detail page. A shared label table assigns label
 * numbers so that equal categories share one label.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using DevExpress.Maui.Scheduler;
using System.Linq;
using System.Collections.ObjectModel;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.Support.UiSupport;
using Sentry.Protocol;
using System.Diagnostics.Metrics;
using System.ComponentModel;
using NORREVO.Common;
using NORREVO.Entities;
using HrData = NORREVO.App.PipelineMauiApp.Models;
using Sentry;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    /// <summary>
    /// The caches and the label table live as long as the instance, so each load reconciles against
    /// what the previous load left behind rather than starting empty.
    /// </summary>
    internal class EmployeeMonthViewModel : BaseViewModel, IQueryAttributable
    {

        public const string ViewName = "EmployeeMonthPage";
        /// <summary>
        /// Work schedule records from the last load. Each fetch is compared against this list to
        /// find added, changed and removed records, and OnItemClicked searches it to route a tapped
        /// entry.
        /// </summary>
        public List<WorkSchedulerEntity> ScheduleItems { get; set; } = new();
        /// <summary>
        /// Shift stub records. Unlike the other caches, this list is cleared and refilled from the
        /// fetch on every load.
        /// </summary>
        public List<EmpScheduleStubEntity> ScheduleItemsStub { get; set; } = new();
        /// <summary>
        /// Time-off requests accepted on the last load: only requests starting within the last 60
        /// days that are neither rejected nor cancelled get added.
        /// </summary>
        public List<TimeOffRequestViewWrapper> TimeOffRequests { get; set; } = new();
        /// <summary>
        /// Timesheet day sums accepted on the last load: only days within the last 60 days with at
        /// least one issue, ready or approved count get added.
        /// </summary>
        public List<TimeSheetDaySumEntity> TimeSheetDaySumList { get; set; } = new();
        /// <summary>
        /// Holiday records, cleared and refilled on every load with the newest date first.
        /// </summary>
        public List<EmpScheduleHolidaysEntity> EmpStatHolidays { get; set; } = new();
       
        /// <summary>
        /// Entries shown by the scheduler. The merge code finds, skips and removes entries only by
        /// PactKey, the source id as text, so entries from different sources with equal id text are
        /// treated as the same entry.
        /// </summary>
        public ObservableCollection<CalendarItem> CalendarItems { get; private set; } = new();
        private Models.TripleLineItem _selectedItem;
        /// <summary>
        /// Pairs of label key and label number. The load seeds them on its first run, and the
        /// process methods extend them. A key not yet present gets the current count as its number,
        /// so the first key added after the five seeds gets 5.
        /// </summary>
        List<Tuple<string, int>> LabelItemsPactIdInt = new();
        private bool hasRecords;
        private bool hasNoRecords;
        private bool _isPopupVisible;
        private DateTime startDate = DateTime.Now;

        public DateTime StartDate
        {
            get => startDate;
            set => SetProperty(ref startDate, value);
        }

        /// <summary>
        /// HasRecords and HasNoRecords are only set together at the end of a load that completes
        /// without error, and then always hold opposite values; before the first load both are
        /// false.
        /// </summary>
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
        public bool IsPopupVisible
        {
            get => _isPopupVisible;
            set => SetProperty(ref _isPopupVisible, value);
        }

        public EmployeeMonthViewModel()
        {
            Title = "Schedule";
            CalendarItems = new ObservableCollection<CalendarItem>();
        }
        /// <summary>
        /// Runs the whole reload each time the page appears. IsBusy is cleared by the load's
        /// finally block, not here.
        /// </summary>
        public async Task OnAppearing()
        {
            IsBusy = true;
            await ExecuteLoadItemsCommand();
        }
        /// <summary>
        /// Reconciles the five sources in a fixed order: timesheets, time off, work schedule,
        /// stubs, holidays. Each new entry takes the collection's count at the moment it is added
        /// as its Id, so the order decides the Ids. Any exception from a fetch or a conversion
        /// skips the remaining sources and shows its message in an alert. The items already merged
        /// stay in place.
        /// </summary>
        private async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;
            try
            {
                // Requires GlobalData to already hold the signed-in employee; a null in that chain
                // throws into the catch below.
                Title = GlobalData.PactInformation.Employee.CommonName + " Calendar";
                var itemsToDelete = new List<string>();

                // Seeds only once per instance. Later code reads the fixed numbers directly:
                // Available is 2 in processWorkScheduleItem, and EmployeeShift is 7 in
                // processEmployeeScheduleStubItem.
                if (LabelItemsPactIdInt.Count == 0)
                {
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("TimeSheet", 0));
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("TimeOff", 1));
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("Available", 2));
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("Break", 3));
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("EmployeeShift", 7));
                }

                #region Payroll History  

                var TimeSheetDaySumListFromRemote = (await PayrollEntryDaySumDataStore.GetItemsAsync(false)).ToList();

                // Ignores a day worked 61 days ago, and also a recent day whose issue, ready and
                // approved counts are all zero. ToList snapshots the filter before the loop adds
                // to the cache.
                foreach (var item in TimeSheetDaySumListFromRemote.Where(x => (x.TsWorkDate >= DateTime.Now.AddDays(-60))
                    && (x.TsIssue > 0 || x.TsReadyForApproval > 0 || x.TsApproved > 0)).ToList())
                {
                    //Add if it does not exist
                    if (!TimeSheetDaySumList.Where(x => x.HEmpTID == item.HEmpTID).Any())
                    {
                        TimeSheetDaySumList.Add(item);
                    }                      
                    else
                    {                         
                        //Has been modified!
                        var oldItem = TimeSheetDaySumList.Where(x => x.HEmpTID == item.HEmpTID).FirstOrDefault();
                        // Only these four fields count as a change. A difference only in
                        // TsRegHours or TsEmpStartEndT leaves the old record and its entry in
                        // place.
                        if (oldItem.TsHoursEnt != item.TsHoursEnt || oldItem.TsIssue != item.TsIssue || oldItem.TsSubsistance != item.TsSubsistance || oldItem.TsApproved != item.TsApproved)
                        {
                            // Removing the calendar entry as well forces the add loop below to
                            // rebuild it from the new record. When no entry exists, Remove gets
                            // null and returns false without error.
                            TimeSheetDaySumList.Remove(TimeSheetDaySumList.Where(x => x.HEmpTID == item.HEmpTID).FirstOrDefault());
                            CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == item.HEmpTID).FirstOrDefault());
                            TimeSheetDaySumList.Add(item);
                        }
                    }
                }

                // Ids are collected first and removed afterwards, because removing from
                // TimeSheetDaySumList while the foreach enumerates it would throw.
                itemsToDelete = new List<string>();
                foreach (var item in TimeSheetDaySumList)
                {
                    // The deletion test repeats the flag filter but not the 60-day window. A
                    // cached day older than 60 days therefore stays as long as the fetch still
                    // returns it with a flag set.
                    if (!TimeSheetDaySumListFromRemote.Where(x => x.HEmpTID == item.HEmpTID && (x.TsIssue > 0 || x.TsReadyForApproval > 0 || x.TsApproved > 0)).Any())
                    {
                        //Deleted
                        itemsToDelete.Add(item.HEmpTID.ToString());
                    }
                }

                if (itemsToDelete.Count > 0)
                {
                    foreach (var id in itemsToDelete)
                    {
                        TimeSheetDaySumList.Remove(TimeSheetDaySumList.Where(x => x.HEmpTID.ToString() == id).FirstOrDefault());
                        CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == id).FirstOrDefault());
                    }
                }

                // Entries are appended in work-date order. The ToList snapshot keeps the loop
                // independent of the cache while entries are built.
                foreach (var data in TimeSheetDaySumList.OrderBy(x=> x.TsWorkDate).ToList())
                    {
                        if (!CalendarItems.Where(x => x.PactKey == data.HEmpTID.ToString()).Any())
                        {
                            // Passes the current entry count as the Id. With three entries
                            // present, the new one gets Id 3.
                            CalendarItems.Add(await processTimeSheetItem(data, CalendarItems.Count()));
                        }
                    }
                #endregion

                #region TimeOff History
                var TimeOffListFromRemote = (await TimeOffRequestsDataStore.GetItemsAsync(false)).ToList();
                // Cache filter: the request starts within the last 60 days and is neither rejected
                // nor cancelled. Requests outside it are neither added nor updated here.
                foreach (var item in TimeOffListFromRemote.Where(x => x.StartingDate >= DateTime.Now.AddDays(-60))
                    .Where(x => x.RequestStatus != VacationRequestStatus.Rejected && x.RequestStatus != VacationRequestStatus.Cancelled).ToList())
                    {
                        //Add if it does not exist
                        if (!TimeOffRequests.Where(x => x.EmpVacationRequestKey == item.EmpVacationRequestKey).Any())
                        {
                            TimeOffRequests.Add(item);
                        }
                        else if (TimeOffRequests.Where(x => x.EmpVacationRequestKey == item.EmpVacationRequestKey).FirstOrDefault().ModifiedDate != item.ModifiedDate)
                        {
                            //Has been modified!
                            TimeOffRequests.Remove(TimeOffRequests.Where(x => x.EmpVacationRequestKey == item.EmpVacationRequestKey).FirstOrDefault());
                            // A different ModifiedDate marks the request as changed. Its entry is
                            // removed so the add loop rebuilds it with the new status and dates.
                            CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == item.EmpVacationRequestKey.ToString()).FirstOrDefault());
                            TimeOffRequests.Add(item);
                       }
                    }

                    itemsToDelete = new List<string>();
                    foreach (var item in TimeOffRequests)
                    {
                        // A cached request is dropped when the fetch no longer returns it, or
                        // returns it as rejected or cancelled. This is how a cancellation removes
                        // the entry from the calendar.
                        if (!TimeOffListFromRemote.Where(x => x.EmpVacationRequestKey == item.EmpVacationRequestKey && x.RequestStatus != VacationRequestStatus.Rejected && x.RequestStatus != VacationRequestStatus.Cancelled).Any())
                        {
                            //Deleted
                            itemsToDelete.Add(item.EmpVacationRequestKey.ToString());
                        }
                    }

                    if (itemsToDelete.Count > 0)
                    {
                        foreach (var id in itemsToDelete)
                        {
                            TimeOffRequests.Remove(TimeOffRequests.Where(x => x.EmpVacationRequestKey.ToString() == id).FirstOrDefault());
                            CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == id).FirstOrDefault());
                        }
                    }


                // Adds entries only for requests that have none yet, so unchanged requests keep
                // their existing entries.
                foreach (var data in TimeOffRequests)
                {
                    if (!CalendarItems.Where(x => x.PactKey == data.EmpVacationRequestKey.ToString()).Any()
                        && (data.RequestStatus != VacationRequestStatus.Cancelled && data.RequestStatus != VacationRequestStatus.Rejected))
                    {
                        CalendarItems.Add(await processTimeOffItem(data, CalendarItems.Count()));
                    }
                }
                #endregion

                #region Work Schedule
                var ScheduleItemsFromRemote = (await WorkSchedulerDataStore.GetItemsAsync(false)).ToList();

                // Work schedule records are cached with no date or status filter. A change is
                // detected only by ModifiedDate.
                foreach (var item in ScheduleItemsFromRemote)
                {
                    //Add if it does not exist
                    if (!ScheduleItems.Where(x => x.WorkScheduleID == item.WorkScheduleID).Any())
                    {
                        ScheduleItems.Add(item);
                    }
                    else if (ScheduleItems.Where(x => x.WorkScheduleID == item.WorkScheduleID).FirstOrDefault().ModifiedDate != item.ModifiedDate)
                    {
                        //Has been modified!
                        ScheduleItems.Remove(ScheduleItems.Where(x => x.WorkScheduleID == item.WorkScheduleID).FirstOrDefault());
                        // Drops the outdated entry so the add loop below rebuilds it from the
                        // changed record.
                        CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == item.WorkScheduleID.ToString()).FirstOrDefault());
                        ScheduleItems.Add(item);
                    }
                }

                itemsToDelete = new List<string>();
                foreach (var item in ScheduleItems)
                {
                    // Compares the ids as text, the same form the entries use as PactKey.
                    if (!ScheduleItemsFromRemote.Where(x => x.WorkScheduleID.ToString() == item.WorkScheduleID.ToString()).Any())
                    {
                        //Deleted
                        itemsToDelete.Add(item.WorkScheduleID.ToString());
                    }
                }

                if (itemsToDelete.Count > 0)
                {
                    foreach (var id in itemsToDelete)
                    {
                        ScheduleItems.Remove(ScheduleItems.Where(x => x.WorkScheduleID.ToString() == id).FirstOrDefault());
                        CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == id).FirstOrDefault());
                    }
                }

                // Builds entries in scheduled-time order. A null result is skipped, so that record
                // is retried on the next load.
                foreach (var data in ScheduleItems.OrderBy(x => x.ScheduledDateTime).ToList())
                {
                    if (!CalendarItems.Where(x => x.PactKey == data.WorkScheduleID.ToString()).Any())
                    {
                        var appData = await processWorkScheduleItem(data);
                        if (appData != null)
                        {
                            CalendarItems.Add(appData);
                        }
                    }
                }
                #endregion

                #region Employees Schedule Stub
                var StubFromRemote = (await EmpScheduleStubDataStore.GetItemsAsync(false)).ToList();
                // Removes entries for stubs that the fetch no longer returns. This must run before
                // the Clear below, because it reads the previous load's cache.
                foreach (var data in ScheduleItemsStub.Where(x => !StubFromRemote.Any(y => y.EmpSchID == x.EmpSchID)))
                    CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == data.EmpSchID.ToString()).FirstOrDefault());

                // Rebuilds the cache from the fetch, keeping the first record for each EmpSchID.
                // Entries of stubs still present keep their earlier content, since no change check
                // is made here.
                ScheduleItemsStub.Clear();
                foreach (var data in StubFromRemote)
                {
                    if (!ScheduleItemsStub.Where(x => x.EmpSchID == data.EmpSchID).Any())
                    {
                        ScheduleItemsStub.Add(data);
                    }                 
                }

                foreach (var data in ScheduleItemsStub)
                {
                    if (!CalendarItems.Where(x => x.PactKey == data.EmpSchID.ToString()).Any())
                    {
                        // Stubs with a blank id or belonging to another employee come back null
                        // and get no entry, though they stay in the cache.
                        var appData = await processEmployeeScheduleStubItem(data);
                        if (appData != null)
                        {
                            CalendarItems.Add(appData);
                        }
                    }
                }
                #endregion

                #region Employees Schedule Holiday
                var HolFromRemote = (await EmpScheduleHolidaysDataStore.GetItemsAsync(false)).ToList();
                // Same pattern as the stubs: drop entries for holidays missing from the fetch,
                // using the previous cache before it is cleared.
                foreach (var data in EmpStatHolidays.Where(x => !HolFromRemote.Any(y => y.SchHolID == x.SchHolID)))
                    CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == data.SchHolID.ToString()).FirstOrDefault());

                EmpStatHolidays.Clear();                
                // Sorting by date only orders the cache. Entries are added in the order the fetch
                // returns them.
                foreach (var data in HolFromRemote.OrderByDescending(x => x.Date).ToList())
                {
                    if (!EmpStatHolidays.Where(x => x.SchHolID == data.SchHolID).Any())
                    {
                        EmpStatHolidays.Add(data);
                    }
                }

                foreach (var data in HolFromRemote)
                {
                    if (!CalendarItems.Where(x => x.PactKey == data.SchHolID.ToString()).Any())
                    {
                        // A holiday becomes a 24-hour entry starting at its Date and uses label 1,
                        // the number seeded for time off.
                        CalendarItems.Add(new HrData.CalendarItem
                        {
                            Id = CalendarItems.Count(),
                            AppointmentType = AppointmentType.Normal,
                            AllDay = false,
                            Start = data.Date,
                            End = data.Date.AddHours(24),
                            Subject = data.Description,
                            Description = data.SchHolID.ToString() ?? "",//Used for Nav to correct picture
                            Location = "Canada",
                            Status = AppointmentStatus.Free,
                            Label = 1,
                            CalendarId = 0,
                            PactKey = data.SchHolID.ToString(),//Used for disctinct keys
                            ParentKey = String.Empty
                        });
                    }
                }
                #endregion


                // Counts the caches, not the calendar entries. A cached stub that belongs to
                // another employee therefore counts as a record even though it shows no entry.
                if ((TimeSheetDaySumList.Count + ScheduleItems.Count + TimeOffRequests.Count + ScheduleItemsStub.Count + EmpStatHolidays.Count) == 0)
                {
                    HasNoRecords = true;
                    HasRecords = false;
                }
                else
                {
                    HasNoRecords = false;
                    HasRecords = true;
                }

            }
            catch (Exception ex)
            {              
                // The alert awaits the user's OK before finally clears IsBusy.
                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds one entry for a work schedule record. The subject and label depend on the
        /// signed-in employee's notification status in the record's resources. Everything runs
        /// synchronously, and the result is wrapped in a completed task.
        /// </summary>
        private async Task<CalendarItem> processWorkScheduleItem(WorkSchedulerEntity item)
        {
            // Deserialize runs when Resources is missing or lists no employees. The null test runs
            // first, so an absent Resources is never read.
            if (item.Resources == null || item.Resources.Employees.Count == 0) { item.Deserialize(); }

            var intLabel = 0;
            // The starting label is keyed by BidID. A BidID not yet in the table gets a new
            // number, and that number is kept when the status branches below leave the label
            // alone.
            if (!LabelItemsPactIdInt.Where(x => x.Item1 == item.BidID).Any())
            {
                intLabel = LabelItemsPactIdInt.Count();
                LabelItemsPactIdInt.Add(new Tuple<string, int>(item.BidID, intLabel));
            }
            else
            {
                intLabel = LabelItemsPactIdInt.Where(x => x.Item1 == item.BidID).FirstOrDefault().Item2;
            }

            string eventString = string.Empty;
            // Default subject: the BidNumber, or "#" plus the equipment number when BidNumber is
            // blank.
            var SubjectText = item.BidNumber.IsNullOrEmptyOrWhitespace() ? ("#" + item.PrimaryEqNumber) : item.BidNumber ?? "";

            if (item.Resources != null && item.Resources.Employees.Count > 0)
            {
                // Finds the signed-in employee among the assigned employees. When they are not
                // assigned, the default subject and the BidID label are used.
                var data = item.Resources.Employees.Where(x => x.EmpID == DataStore.GlobalData.PactInformation.Employee.EmployeeID).FirstOrDefault();
                if (data != null && data.EmpID.IsNotNullOrEmptyOrWhitespace())
                {
                    if (data.NotificationStatus == WorkSchedulePersonalNotifications.OnBreak)
                    {
                        // A break shows as "Break" but keeps the BidID label, not the seeded Break
                        // label 3.
                        SubjectText = "Break";
                    }
                    else
                    {
                        // GoodToGo leaves SubjectText at its default. The label lookup below
                        // therefore keys on the BidNumber, or on "#" plus the equipment number.
                        if (data.NotificationStatus == WorkSchedulePersonalNotifications.GoodToGo)
                        {
                            eventString = "Good to Go";
                        }
                        else if (data.NotificationStatus == WorkSchedulePersonalNotifications.Pending)
                        {
                            eventString = "Pending";
                            // With BidNumber "B1", equipment "E5" and FRe "X", the text is "#E5 -
                            // Pending: B1 - X". It serves as the label key, and the final subject
                            // becomes "B1".
                            SubjectText = item.BidNumber.IsNotNullOrEmptyOrWhitespace() ? ("#" + item.PrimaryEqNumber + " - " + eventString + ": " + item.BidNumber + " - " + item.FRe) : ("#" + item.PrimaryEqNumber);
                        }
                        else if (data.NotificationStatus == WorkSchedulePersonalNotifications.NotificationSent)
                        {
                            eventString = "Notified";
                            SubjectText = item.BidNumber.IsNotNullOrEmptyOrWhitespace() ? ("#" + item.PrimaryEqNumber + " - " + eventString + ": " + item.BidNumber + " - " + item.FRe) : ("#" + item.PrimaryEqNumber);
                        }
                        else if (data.NotificationStatus == WorkSchedulePersonalNotifications.Messaged ||
                                 data.NotificationStatus == WorkSchedulePersonalNotifications.Reply)
                        {
                            eventString = "Message";
                            SubjectText = item.BidNumber.IsNotNullOrEmptyOrWhitespace() ? ("#" + item.PrimaryEqNumber + " - " + eventString + ": " + item.BidNumber + " - " + item.FRe) : ("#" + item.PrimaryEqNumber);
                        }
                        else
                        {
                            // Any other status uses the enum member name as its text. For None
                            // this happens only when a BidNumber is present, because the check
                            // below handles None without one.
                            eventString = (data.NotificationStatus).ToString();
                            SubjectText = item.BidNumber.IsNotNullOrEmptyOrWhitespace() ? ("#" + item.PrimaryEqNumber + " - " + eventString + ": " + item.BidNumber + " - " + item.FRe) : ("#" + item.PrimaryEqNumber);
                        }

                        // An unassigned slot shows the equipment number, or "Available" without
                        // one, and uses the seeded Available label 2.
                        if (item.BidNumber.IsNullOrEmptyOrWhitespace() && data.NotificationStatus == WorkSchedulePersonalNotifications.None)
                        {
                            if (!item.PrimaryEqNumber.IsNullOrEmptyOrWhitespace()) { SubjectText = "#" + item.PrimaryEqNumber; } else { SubjectText = "Available"; }
                            intLabel = 2;
                        }
                        else
                        {
                            //Check to see if we add to Simple Labels
                            if (!LabelItemsPactIdInt.Where(x => x.Item1 == SubjectText).Any())
                            {
                                intLabel = LabelItemsPactIdInt.Count();
                                LabelItemsPactIdInt.Add(new Tuple<string, int>(SubjectText, intLabel));
                            }
                            else if (!LabelItemsPactIdInt.Where(x => x.Item1 == item.BidNumber).Any())
                            {
                                intLabel = LabelItemsPactIdInt.Count();
                                LabelItemsPactIdInt.Add(new Tuple<string, int>(item.BidNumber, intLabel));
                            }
                            else
                            {
                                intLabel = LabelItemsPactIdInt.Where(x => x.Item1 == SubjectText).FirstOrDefault().Item2;
                            }

                            // When a BidNumber exists, the subject shown is the bare BidNumber,
                            // and the status survives only through the label.
                            if (item.BidNumber.IsNullOrEmptyOrWhitespace())
                            {
                                SubjectText = SubjectText ?? "";
                            }
                            else
                            {

                                SubjectText = item.BidNumber ?? "";
                            }
                        }

                    }
                }
            }
            var appItem = new HrData.CalendarItem
            {
                Id = CalendarItems.Count(),
                AppointmentType = AppointmentType.Normal,
                AllDay = false,
                Start = item.ScheduledDateTime,
                End = item.ScheduledDateTime.Hour <= 12 ? item.ScheduledDateTime.AddHours(12) : item.ScheduledDateTime.AddHours(24 - item.ScheduledDateTime.Hour),
                Subject = SubjectText,
                Description = item.WorkScheduleID.ToString() ?? "",
                Location = item.BaseName ?? "",
                Status = AppointmentStatus.Free,
                Label = intLabel,// since there could be an overlap, we set the status as Free.
                CalendarId = 0,
                PactKey = item.WorkScheduleID.ToString(), //Used for disctinct keys
                ParentKey = String.Empty
            };
            return await Task.FromResult(appItem);

        }

        private async Task<CalendarItem> processEmployeeScheduleStubItem(EmpScheduleStubEntity item)
        {
            // Reads the EmployeeShift label, 7 from the seed. This depends on the load having
            // seeded the table first; without that entry FirstOrDefault yields null and the Item2
            // read throws.
            var intLabel = LabelItemsPactIdInt.Where(x => x.Item1 == "EmployeeShift").FirstOrDefault().Item2;


            // Only stubs of the signed-in employee with a non-blank id get an entry. The caller
            // skips the null result otherwise.
            if (item.EmpSchID.IsNotNullOrEmptyOrWhitespace() && item.EmpID == DataStore.GlobalData.PactInformation.Employee.EmployeeID)
                {
                    return await Task.FromResult(
                    new HrData.CalendarItem
                    {
                        Id = CalendarItems.Count(),
                        AppointmentType = AppointmentType.Normal,
                        AllDay = false,
                        Start = item.SchStartTime,
                        End = item.SchEndTime,
                        Subject = item.SchLocation ?? "",
                        Description = item.EmpSchID.ToString() ?? "",
                        Location = item.SchLocation ?? "",
                        Status = AppointmentStatus.Free,
                        Label = intLabel,// since there could be an overlap, we set the status as Free.
                        CalendarId = 0,
                        PactKey = item.EmpSchID.ToString(), //Used for disctinct keys
                        ParentKey = String.Empty
                    });
                }
            return null;
        }

        /// <summary>
        /// Builds an all-day entry for a time-off request, with the Id supplied by the caller.
        /// Rejected and cancelled requests yield null.
        /// </summary>
        private async Task<CalendarItem> processTimeOffItem(TimeOffRequestViewWrapper item, int intId)
        {
            var intLabel = 0;

            if (item.RequestStatus == VacationRequestStatus.Cancelled || item.RequestStatus == VacationRequestStatus.Rejected)
            {
                return null;
            }

            // Normally finds the seeded TimeOff label 1. The add branch only runs if the table
            // lacks that key.
            if (!LabelItemsPactIdInt.Where(x => x.Item1 == "TimeOff").Any())
            {
                intLabel = LabelItemsPactIdInt.Count();
                LabelItemsPactIdInt.Add(new Tuple<string, int>("TimeOff", intLabel));
            }
            else
            {
                intLabel = LabelItemsPactIdInt.Where(x => x.Item1 == "TimeOff").FirstOrDefault().Item2;
            }
            string SubjectText = string.Empty;

            // Maps the status to its subject suffix. Hold also shows as "Approved", and statuses
            // not listed leave the subject as "Vacation-".
            switch (item.RequestStatus)
            {
                case VacationRequestStatus.Approved:
                    SubjectText = "Approved";
                    break;
                case VacationRequestStatus.Cancelled:
                    SubjectText = "Cancelled";
                    break;
                case VacationRequestStatus.Created:
                    SubjectText = "Needs Approval";
                    break;
                case VacationRequestStatus.Deferred:
                    SubjectText = "Processing";
                    break;
                case VacationRequestStatus.Hold:
                    SubjectText = "Approved";
                    break;
                case VacationRequestStatus.Rejected:
                    SubjectText = "Rejected";
                    break;
                default:
                    SubjectText = "";
                    break;
            }


            var appItem = new HrData.CalendarItem
            {
                Id = intId,
                AppointmentType = AppointmentType.Normal,
                AllDay = true,
                Start = (DateTime)item.StartingDate,
                End = ((DateTime)item.EndingDate).AddDays(0),
                Subject = "Vacation-" + SubjectText,
                Description = item.EmpVacationRequestKey.ToString() ?? "",
                Location = "",
                Status = AppointmentStatus.Free,
                Label = intLabel,// since there could be an overlap, we set the status as Free.
                CalendarId = 0,
                PactKey = item.EmpVacationRequestKey.ToString(),//Used for disctinct keys
                ParentKey = String.Empty
            };
            return await Task.FromResult(appItem);
        }

        /// <summary>
        /// Builds a timed entry for one timesheet day. The times come from the entered start/end
        /// pairs when there are one or two, and otherwise from 06:00 plus the regular hours.
        /// </summary>
        private async Task<CalendarItem> processTimeSheetItem(TimeSheetDaySumEntity item, int intId)
        {
            var intLabel = 0;

            if (!LabelItemsPactIdInt.Where(x => x.Item1 == "TimeSheet").Any())
            {
                intLabel = LabelItemsPactIdInt.Count();
                LabelItemsPactIdInt.Add(new Tuple<string, int>("TimeSheet", intLabel));
            }
            else
            {
                intLabel = LabelItemsPactIdInt.Where(x => x.Item1 == "TimeSheet").FirstOrDefault().Item2;
            }

            // Precedence is approved, then issue, then ready, then hours entered. A day with an
            // issue and an approval reads "Approved" here.
            string SubjectText = item.TsApproved > 0 ? "Approved" :
                                      (item.TsIssue > 0 ? "Issue" :
                                      (item.TsReadyForApproval > 0 ? "Ready For Approval" :
                                      (item.TsHoursEnt > 0 ? "Entering" : "Nothing Entered")));

            var startDateEntered = new DateTime(item.TsWorkDate.Year, item.TsWorkDate.Month, item.TsWorkDate.Day, 6, 0, 0);
            // The end is 06:00 plus the regular hours, with the fraction turned into minutes. For
            // 8.5 hours: floor(14.5) = 14 and 0.5 × 60 = 30, so 14:30.
            var endDateEntered = new DateTime(item.TsWorkDate.Year, item.TsWorkDate.Month, item.TsWorkDate.Day, (int)Math.Floor(6 + item.TsRegHours), (int)((item.TsRegHours - Math.Truncate(item.TsRegHours)) * 60), 0);

            //Check for issue
            if (item.TsIssue > 0 && item.TsReadyForApproval == 0)
            {
                SubjectText = "Issue";
            }
            else
            {
                SubjectText = item.TsHoursEnt.ToString() + " Hrs - " + SubjectText;
            }

            //Start date of the job
            if (item.TsEmpStartEndT.Count == 1)
            {
                startDateEntered = item.TsEmpStartEndT[0].StartDT;
                endDateEntered = item.TsEmpStartEndT[0].EndDT;
            }
            else if (item.TsEmpStartEndT.Count == 2)
            {
                //Override the calc times and set it to what they have inputed.
                startDateEntered = item.TsEmpStartEndT[0].StartDT;
                endDateEntered = item.TsEmpStartEndT[1].EndDT;
            }

            var appItem = new HrData.CalendarItem
            {
                Id =  intId,
                AppointmentType = AppointmentType.Normal,
                AllDay = false,
                Start = startDateEntered, 
                End =  endDateEntered, 
                Subject = SubjectText,
                Description = item.HEmpTID.ToString() ?? "",
                Location = "",
                Status = AppointmentStatus.Free,
                Label = intLabel,// since there could be an overlap, we set the status as Free.
                CalendarId = 0,
                PactKey = item.HEmpTID.ToString(),
                ParentKey = String.Empty
            };
            return await Task.FromResult(appItem);
        }

        /// <summary>
        /// Routes a tapped entry to its detail page by matching the entry's Description, the source
        /// id as text, against the caches. The first cache that contains the id wins, in the order
        /// work schedule, time off, timesheet, stub, holiday.
        /// </summary>
        public async Task<bool> OnItemClicked(AppointmentInfo clickedItem)
        {
            if (clickedItem != null && clickedItem.Appointment != null && !clickedItem.Appointment.Description.IsNullOrEmptyOrWhitespace())
            {
                if (ScheduleItems.Where(x => x.WorkScheduleID.ToString() == clickedItem.Appointment.Description).Any())
                {
                    await Navigation.NavigateToAsync<WorkScheduleDetailsViewModel>(clickedItem.Appointment.Description);
                }
                else if (TimeOffRequests.Where(x => x.EmpVacationRequestKey.ToString() == clickedItem.Appointment.Description).Any())
                {
                    await Navigation.NavigateToAsync<TimeOffViewViewModel>(clickedItem.Appointment.Description);
                }
                else if (TimeSheetDaySumList.Where(x => x.HEmpTID.ToString() == clickedItem.Appointment.Description).Any())
                {
                    await Navigation.NavigateToAsync<PayrollHistoryViewViewModel>(clickedItem.Appointment.Description);
                }
                else if (ScheduleItemsStub.Where(x => x.EmpSchID.ToString() == clickedItem.Appointment.Description).Any())
                {
                    await Navigation.NavigateToAsync<EmployeeShiftViewModel>(clickedItem.Appointment.Description);
                }
                else if (EmpStatHolidays.Where(x => x.SchHolID.ToString() == clickedItem.Appointment.Description).Any())
                {
                    await Navigation.NavigateToAsync<EmpScheduleStatHolidaysViewModel>(clickedItem.Appointment.Description);
                }
            }
            // Returns true whether or not any navigation happened.
            return true;

        }

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
        }

    
    }


}
