/*
 * Builds the employee agenda shown by the calendar view from six local data stores: time-sheet day
 * sums, time-off requests, work schedules, schedule stubs and statutory holidays. Each load syncs
 * a per-source cache list against its store, adds new records, replaces changed ones and drops
 * missing ones. Each change also removes the matching entry from CalendarItems, which is linked to
 * its source record by PactKey. Any cached record left without a calendar entry is then turned
 * into one by the matching process method. Clicks are routed back to a detail page by finding
 * which cache holds the clicked key.
 */
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.Common;
using NORREVO.Entities;
using NORREVO.Support.UiSupport;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    /// <summary>
    /// View model behind the agenda page; it keeps its caches between appearances, so later loads
    /// apply only the differences from the stores instead of rebuilding the calendar.
    /// </summary>
    class EmployeeAgendaViewModel : BaseViewModel, IQueryAttributable
    {
        #region Constructor
        /// <summary>
        /// Starts with an empty calendar collection; it is filled on the first OnAppearing and
        /// updated in place afterwards.
        /// </summary>
        public EmployeeAgendaViewModel()
        {
            Title = "Agenda";

            CalendarItems = new ObservableCollection<CalendarItem>();
        }
        #endregion

        #region Public Const
        public const string ViewName = "EmployeeAgendaPage";
        #endregion

        #region Public Attributes
        /// <summary>
        /// Observable so the bound calendar sees each add and remove; every entry's PactKey is the
        /// string form of its source record's key, which is how sync passes and OnItemClicked find
        /// it again.
        /// </summary>
        public ObservableCollection<CalendarItem> CalendarItems { get; private set; }
        #endregion

        #region Public Attributes

        /// <summary>
        /// Caches of what is currently on the calendar, one per source; a record's presence here
        /// means it has, or is about to get, a calendar entry with its key as PactKey.
        /// </summary>
        public List<WorkSchedulerEntity> ScheduleItems { get; set; } = new List<WorkSchedulerEntity>();
        public List<EmpScheduleStubEntity> ScheduleItemsStub { get; set; } = new List<EmpScheduleStubEntity>();
        public List<TimeOffRequestViewWrapper> TimeOffRequests { get; set; } = new List<TimeOffRequestViewWrapper>();
        public List<TimeSheetDaySumEntity> TimeSheetDaySumList { get; set; } = new List<TimeSheetDaySumEntity>();
        public List<EmpScheduleHolidaysEntity> EmpStatHolidays { get; set; } = new List<EmpScheduleHolidaysEntity>();
        /// <summary>
        /// Maps a category name or a work schedule BidID to a calendar label number; it is seeded
        /// on first load and grows as unseen BidIDs are met, so the same bid keeps one label across
        /// loads.
        /// </summary>
        private List<Tuple<string, int>> LabelItemsPactIdInt = new List<Tuple<string, int>>();
        private DateTime startDate = DateTime.Now;
        public DateTime StartDate { get => this.startDate; set => this.SetProperty<DateTime>(ref this.startDate, value, nameof(StartDate)); }


        /// <summary>
        /// Set together with HasNoRecords at the end of each successful load so the two always end
        /// up opposite; both start false until the first load finishes.
        /// </summary>
        private bool hasRecords = false;
        public bool HasRecords { get => hasRecords; set => this.SetProperty(ref this.hasRecords, value, nameof(HasRecords)); }

        private bool hasNoRecords;
        public bool HasNoRecords { get => hasNoRecords; set => this.SetProperty(ref this.hasNoRecords, value, nameof(HasNoRecords)); }

        #endregion

        /// <summary>
        /// Entry point from the page; the whole load runs on every appearance.
        /// </summary>
        public async Task OnAppearing()
        {
            IsBusy = true;

            await ExecuteLoadItemsCommand(); ;
        }
        /// <summary>
        /// Syncs each source in turn using the same steps: find new or changed rows, find removed
        /// rows, then add calendar entries for cached rows that lack one. Any exception stops the
        /// remaining sources and is shown as an alert.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            try
            {
                // Reads the signed-in employee from GlobalData, which must already be populated,
                // or the load fails into the catch block.
                this.Title = GlobalData.PactInformation.Employee.CommonName + " Agenda";
                


                List<string> Ids = new List<string>();

                // Seeding must happen before any process method runs, because
                // processEmployeeScheduleStubItem reads the EmployeeShift label without a
                // fallback. After seeding the map holds five entries, so the first new BidID gets
                // label 5 and the next gets label 6.
                if (LabelItemsPactIdInt.Count == 0)
                {
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("TimeSheet", 0));
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("TimeOff", 1));
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("Available", 2));
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("Break", 3));
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("EmployeeShift", 7));


                }

                var sumItemsDb = await PayrollEntryDaySumDataStore.GetItemsAsync();
                List<TimeSheetDaySumEntity> timeSheetDaySumDb = sumItemsDb.ToList();
                // Only day sums from the last 60 days that have an issue, are ready for approval
                // or are approved enter the cache; a day with only hours entered is not shown.
                foreach (var item in timeSheetDaySumDb.Where(x => x.TsWorkDate>=DateTime.Now.AddDays(-60) && (x.TsIssue>0 || x.TsReadyForApproval>0 || x.TsApproved>0)).ToList())
                {
                    if (!TimeSheetDaySumList.Where(x => x.HEmpTID == item.HEmpTID).Any())
                    {
                        TimeSheetDaySumList.Add(item);
                    }
                    else
                    {
                        TimeSheetDaySumEntity data = TimeSheetDaySumList.Where(x => x.HEmpTID == item.HEmpTID).FirstOrDefault();
                        // A cached day counts as changed only when hours entered, issue,
                        // subsistance or approved differ; a change in ready-for-approval alone
                        // leaves the old calendar entry in place.
                        if (data.TsHoursEnt != item.TsHoursEnt || data.TsIssue != item.TsIssue || data.TsSubsistance != item.TsSubsistance || data.TsApproved != item.TsApproved)
                        {
                            TimeSheetDaySumList.Remove(TimeSheetDaySumList.Where(x => x.HEmpTID == item.HEmpTID).FirstOrDefault());
                            // The stale calendar entry is removed here so that the rebuild pass
                            // below creates a fresh one from the new data.
                            CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == item.HEmpTID).FirstOrDefault());
                            TimeSheetDaySumList.Add(item);
                        }
                    }
                }
                Ids = new List<string>();
                // A cached day is dropped when the store no longer has it with any of the three
                // flags. This check does not apply the 60-day window, so a day that ages past it
                // stays on the calendar.
                foreach (var item in TimeSheetDaySumList)
                {
                    if (!timeSheetDaySumDb.Where(x => x.HEmpTID == item.HEmpTID && (x.TsIssue > 0 || x.TsReadyForApproval > 0 || x.TsApproved > 0)).Any())
                    {
                        Ids.Add(item.HEmpTID.ToString());
                    }
                }
                if (Ids.Count > 0)
                {
                    foreach (string id in Ids)
                    {
                        TimeSheetDaySumList.Remove(TimeSheetDaySumList.Where(x => x.HEmpTID.ToString() == id).FirstOrDefault());
                        CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == id).FirstOrDefault());
                    }
                }

                // Creates entries only for cached days without one, which covers new days and the
                // changed ones whose entries were removed above.
                foreach (var data in TimeSheetDaySumList)
                {
                    if (!CalendarItems.Where(x => x.PactKey == data.HEmpTID.ToString()).Any())
                    {
                        CalendarItems.Add(await processTimeSheetItem(data));
                    }
                }

                //==================================

                var allTimeOffItemsDb = await TimeOffRequestsDataStore.GetItemsAsync();
                // Time-off requests enter the cache when they start within the last 60 days and
                // are neither cancelled nor denied; a null starting date fails the comparison and
                // is skipped. A change is detected only through ModifiedDate.
                List<TimeOffRequestViewWrapper> allTimeOffRequestsDb = allTimeOffItemsDb.ToList();
                //Find any Updated Items
                foreach (var item in allTimeOffRequestsDb.Where(x => x.StartingDate >= DateTime.Now.AddDays(-60) && x.RequestStatus != VacationRequestStatus.Cancelled && x.RequestStatus!=VacationRequestStatus.Denied).ToList())
                {

                    // A request that is new to the cache is added without a calendar entry; the
                    // rebuild pass below supplies one.
                    if (!TimeOffRequests.Where(x => x.EmpVacationRequestKey == item.EmpVacationRequestKey).Any())
                    {
                        TimeOffRequests.Add(item);
                    }
                    else if (TimeOffRequests.Where(x => x.EmpVacationRequestKey == item.EmpVacationRequestKey).FirstOrDefault().ModifiedDate != item.ModifiedDate)
                    {
                        TimeOffRequests.Remove(TimeOffRequests.Where(x => x.EmpVacationRequestKey == item.EmpVacationRequestKey).FirstOrDefault());
                        CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == item.EmpVacationRequestKey.ToString()).FirstOrDefault());
                        TimeOffRequests.Add(item);
                    }
                }
                //Find any Deleted Items
                Ids = new List<string>();
                // Drops cached requests that are gone from the store or have since become
                // cancelled or denied, along with their calendar entries.
                foreach (var item in TimeOffRequests)
                {
                    if (!allTimeOffRequestsDb.Where(x => x.EmpVacationRequestKey == item.EmpVacationRequestKey && x.RequestStatus != VacationRequestStatus.Cancelled && x.RequestStatus != VacationRequestStatus.Denied).Any())
                    {
                        Ids.Add(item.EmpVacationRequestKey.ToString());
                    }
                }
                if (Ids.Count > 0)
                {
                    foreach(string id in Ids)
                    {
                        TimeOffRequests.Remove(TimeOffRequests.Where(x => x.EmpVacationRequestKey.ToString() == id).FirstOrDefault());
                        CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == id).FirstOrDefault());
                    }
                }


                // The status test repeats the cache filter, so processTimeOffItem's null return is
                // not reached from here.
                foreach (var data in TimeOffRequests)
                {
                    if (!CalendarItems.Where(x => x.PactKey == data.EmpVacationRequestKey.ToString()).Any() && data.RequestStatus != VacationRequestStatus.Cancelled && data.RequestStatus != VacationRequestStatus.Denied)
                    {
                        CalendarItems.Add(await processTimeOffItem(data));
                    }
                }

                //==================================

                List<WorkSchedulerEntity> workSchedulerEntityDb = (await WorkSchedulerDataStore.GetItemsAsync()).ToList();
                //Find any Updated Items
                foreach (var item in workSchedulerEntityDb)
                {
                    // Work schedules use no date window; every row in the store is cached, and a
                    // changed ModifiedDate causes a rebuild.
                    if (!ScheduleItems.Where(x => x.WorkScheduleID == item.WorkScheduleID).Any())
                    {
                        ScheduleItems.Add(item);
                    }
                    else if (ScheduleItems.Where(x => x.WorkScheduleID == item.WorkScheduleID).FirstOrDefault().ModifiedDate != item.ModifiedDate)
                    {
                        ScheduleItems.Remove(ScheduleItems.Where(x => x.WorkScheduleID == item.WorkScheduleID).FirstOrDefault());
                        CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == item.WorkScheduleID.ToString()).FirstOrDefault());
                        ScheduleItems.Add(item);
                    }
                }
                //Find any Deleted Items
                Ids = new List<string>();
                // Keys are compared as strings here, the same form used for PactKey.
                foreach(WorkSchedulerEntity item in ScheduleItems)
                {
                    if (!workSchedulerEntityDb.Where(x => x.WorkScheduleID.ToString() == item.WorkScheduleID.ToString()).Any())
                    {
                        Ids.Add(item.WorkScheduleID.ToString());
                    }
                }
                if (Ids.Count > 0)
                {
                    foreach (string id in Ids)
                    {
                        ScheduleItems.Remove(ScheduleItems.Where(x => x.WorkScheduleID.ToString() == id).FirstOrDefault());
                        CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == id).FirstOrDefault());
                    }
                }

                // processWorkScheduleItem as shown always returns an item; the null check keeps an
                // empty result off the calendar.
                foreach (var data in ScheduleItems)
                {
                    if (!CalendarItems.Where(x => x.PactKey == data.WorkScheduleID.ToString()).Any())
                    {
                        CalendarItem calItem = await processWorkScheduleItem(data);
                        if (calItem != null)
                        {
                            CalendarItems.Add(calItem);
                        }
                    }
                }

                // Stubs use a different pattern from the sources above. Calendar entries are
                // removed only for cached stubs missing from the store, and then the cache is
                // rebuilt from scratch, so a stub that changed but kept its EmpSchID keeps its old
                // calendar entry.
                List<EmpScheduleStubEntity> allSchedulerStubs = (await EmpScheduleStubDataStore.GetItemsAsync()).ToList();
                foreach (var data in ScheduleItemsStub.Where(x => !allSchedulerStubs.Any(y => y.EmpSchID == x.EmpSchID)))
                    CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == data.EmpSchID.ToString()).FirstOrDefault());
                // Clearing must come after the removal query above, which reads the old cache
                // contents.
                ScheduleItemsStub.Clear();
                // Newest SchDate first; when the store returns the same EmpSchID more than once,
                // only the newest row is kept.
                foreach (var data in allSchedulerStubs.OrderByDescending(x => x.SchDate).ToList())
                {
                    if (!ScheduleItemsStub.Where(x => x.EmpSchID == data.EmpSchID).Any())
                    {
                        ScheduleItemsStub.Add(data);
                    }
                }
                // Stubs belonging to other employees or with a blank EmpSchID get a null result
                // and no entry, yet they stay in the cache and count toward HasRecords.
                foreach (var data in ScheduleItemsStub)
                {
                    if (!CalendarItems.Where(x => x.PactKey == data.EmpSchID.ToString()).Any())
                    {
                        CalendarItem cItem = await processEmployeeScheduleStubItem(data);
                        if (cItem != null)
                        {
                            CalendarItems.Add(cItem);
                        }
                    }
                }

                //Stat Holidays
                List<EmpScheduleHolidaysEntity> empStats = (await EmpScheduleHolidaysDataStore.GetItemsAsync()).ToList();
                // Holidays follow the stub pattern: remove entries for holidays that are gone,
                // then rebuild the cache newest date first with no duplicate SchHolID.
                foreach (var data in EmpStatHolidays.Where(x => !empStats.Any(y => y.SchHolID == x.SchHolID)))
                    CalendarItems.Remove(CalendarItems.Where(x => x.PactKey == data.SchHolID.ToString()).FirstOrDefault());
                EmpStatHolidays.Clear();
                foreach (var data in empStats.OrderByDescending(x => x.Date).ToList())
                {
                    if (!EmpStatHolidays.Where(x => x.SchHolID == data.SchHolID).Any())
                    {
                        EmpStatHolidays.Add(data);
                    }
                }

                // This pass walks the store list rather than the cache, so a SchHolID repeated in
                // the store is still added only once because of the PactKey check.
                foreach (var data in empStats)
                {
                    if (!CalendarItems.Where(x => x.PactKey == data.SchHolID.ToString()).Any())
                    {
                        // Holidays are built inline as 24-hour blocks from their date with label
                        // 1, the same label seeded for TimeOff, so both share a calendar colour.
                        CalendarItems.Add(new CalendarItem()
                        {
                            Id = CalendarItems.Count(),
                            AppointmentType = AppointmentType.Normal,
                            AllDay = false,
                            Start = data.Date,
                            End = data.Date.AddHours(24),
                            Subject = data.Description,
                            Description = data.SchHolID.ToString() ?? "",
                            Location = "Canada",
                            Status = AppointmentStatus.Free,
                            Label = 1,
                            CalendarId = 0,
                            PactKey = data.SchHolID.ToString(),
                            ParentKey = string.Empty
                        });
                    }
                }




                // Emptiness is judged from the five caches rather than from CalendarItems; for
                // example, two stubs for another employee give no entries but still set HasRecords
                // to true.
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
                // Caches and the calendar keep whatever state the sync reached before the failure;
                // the next appearance continues from there.
                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");

            }
            finally
            {
                // Runs after the alert is dismissed as well, so the busy indicator always clears.
                IsBusy = false;
            }
        }


        /// <summary>
        /// Builds the calendar entry for one work schedule, with the subject and label depending on
        /// this employee's notification status in the schedule's resources. An entry is still
        /// returned, with an empty subject and label 0, when the employee is not listed.
        /// </summary>
        async Task<CalendarItem> processWorkScheduleItem(WorkSchedulerEntity item)
        {
            // Resources are filled by Deserialize when absent or empty, which changes the cached
            // entity itself.
            if(item.Resources == null || item.Resources.Employees.Count==0)
            {
                item.Deserialize();
            }
            int label = 0;
            string subject = string.Empty;
            string jobStatus = string.Empty;
            if (item.Resources != null && item.Resources.Employees.Count > 0)
            {
                // Only the first matching resource row for the signed-in employee is used.
                var empInfo = item.Resources.Employees.Where(x => x.EmpID == GlobalData.PactInformation.Employee.EmployeeID).ToList();
                if (empInfo.Count > 0)
                {
                    // Break takes precedence over everything else: subject Break, label 3,
                    // matching the seeded Break entry.
                    if (empInfo[0].NotificationStatus == WorkSchedulePersonalNotifications.Break)
                    {
                        subject = "Break";
                        label = 3;
                    }
                    else
                    {
                        if (empInfo[0].NotificationStatus == WorkSchedulePersonalNotifications.GoodToGo)
                        {
                            jobStatus = "Good to Go";
                        }
                        else if (empInfo[0].NotificationStatus == WorkSchedulePersonalNotifications.Planned)
                        {
                            jobStatus = "Pending";
                            subject = (item.BidNumber.IsNotNullOrEmptyOrWhitespace() ? $"#{item.PrimaryEqNumber} - {jobStatus}: {item.BidNumber} - {item.FRe}" : "#" + item.PrimaryEqNumber);
                        }
                        else if (empInfo[0].NotificationStatus == WorkSchedulePersonalNotifications.Notified)
                        {
                            jobStatus = "Notified";
                            subject = (item.BidNumber.IsNotNullOrEmptyOrWhitespace() ? $"#{item.PrimaryEqNumber} - {jobStatus}: {item.BidNumber} - {item.FRe}" : "#" + item.PrimaryEqNumber);
                        }
                        else if (empInfo[0].NotificationStatus == WorkSchedulePersonalNotifications.Buddys || empInfo[0].NotificationStatus == WorkSchedulePersonalNotifications.Messaged)
                        {
                            jobStatus = "Message";
                            subject = (item.BidNumber.IsNotNullOrEmptyOrWhitespace() ? $"#{item.PrimaryEqNumber} - {jobStatus}: {item.BidNumber} - {item.FRe}" : "#" + item.PrimaryEqNumber);
                        }
                        else
                        {
                            jobStatus = empInfo[0].NotificationStatus.ToString();
                            subject = (item.BidNumber.IsNotNullOrEmptyOrWhitespace() ? $"#{item.PrimaryEqNumber} - {jobStatus}: {item.BidNumber} - {item.FRe}" : "#" + item.PrimaryEqNumber);
                        }
                        // This block sets the final subject, replacing any subject set by the
                        // status branches above. An open slot with no bid becomes Available with
                        // label 2; for example, equipment 12 gives "#12: Available".
                        if (item.BidNumber.IsNullOrEmptyOrWhitespace() && empInfo[0].NotificationStatus == WorkSchedulePersonalNotifications.Open)
                        {
                            subject = "#" + item.PrimaryEqNumber + ": Available";
                            label = 2;
                        }
                        else
                        {
                            // Each distinct BidID gets the next free number the first time it is
                            // seen and then keeps it, so all schedules of one bid share a label.
                            if (!LabelItemsPactIdInt.Where(x => x.Item1 == item.BidID).Any())
                            {
                                label = LabelItemsPactIdInt.Count;
                                LabelItemsPactIdInt.Add(new Tuple<string, int>(item.BidID, label));
                            }
                            else
                            {
                                label = LabelItemsPactIdInt.Where(x => x.Item1 == item.BidID).FirstOrDefault().Item2;
                            }
                            if (item.BidNumber.IsNullOrEmptyOrWhitespace())
                            {
                                subject = $"#{item.PrimaryEqNumber} - {jobStatus}: Nothing Assigned";
                            }
                            else
                            {
                                subject = $"#{item.PrimaryEqNumber} - {jobStatus}: {item.BidNumber} - {item.FRe}";
                            }
                        }
                    }
                }
            }

            // The entry spans a fixed 12 hours from ScheduledDateTime; its Id is the calendar size
            // at build time, so Ids follow the insertion position.
            return await Task.FromResult(new CalendarItem()
            {
                Id = CalendarItems.Count(),
                AppointmentType = AppointmentType.Normal,
                AllDay = false,
                Start = item.ScheduledDateTime,
                End = item.ScheduledDateTime.AddHours(12),
                Subject = subject,
                Description = item.WorkScheduleID.ToString() ?? "",
                Location = item.BaseName ?? "",
                Status = AppointmentStatus.Free,
                Label = label,
                CalendarId = 0,
                PactKey = item.WorkScheduleID.ToString(),
                ParentKey = string.Empty
            });
        }

        /// <summary>
        /// Returns an entry spanning the stub's own start and end times, or null when EmpSchID is
        /// blank or the stub belongs to a different employee than the signed-in one.
        /// </summary>
        async Task<CalendarItem> processEmployeeScheduleStubItem(EmpScheduleStubEntity item)
        {
            // Depends on the EmployeeShift seed added in ExecuteLoadItemsCommand; this lookup has
            // no fallback when the entry is missing.
            int Label = LabelItemsPactIdInt.Where(x => x.Item1 == "EmployeeShift").FirstOrDefault().Item2;
            string subject = string.Empty;
            string jobStatus = string.Empty;
            // The owner check means stubs for other employees never reach the calendar, even
            // though the caller caches them.
            if (item.EmpSchID.IsNotNullOrEmptyOrWhitespace() && item.EmpID == GlobalData.PactInformation.Employee.EmployeeID)
            {
                return await Task.FromResult(new CalendarItem()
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
                    Label = Label,
                    CalendarId = 0,
                    PactKey = item.EmpSchID.ToString(),
                    ParentKey = string.Empty
                });
            }
            return null;

        }

        /// <summary>
        /// Turns a time-off request into an all-day vacation entry whose subject carries a readable
        /// status; it returns null for cancelled or denied requests.
        /// </summary>
        async Task<CalendarItem> processTimeOffItem(TimeOffRequestViewWrapper item)
        {
            int label = 0;
            // Repeats the caller's filter so the method is also correct when called on its own.
            if (item.RequestStatus == VacationRequestStatus.Cancelled || item.RequestStatus == VacationRequestStatus.Denied)
            {
                return null;
            }
            else
            {
                // Reuses the seeded TimeOff label, registering it at the next free number only if
                // it is absent.
                if (!LabelItemsPactIdInt.Where(x => x.Item1 == "TimeOff").Any())
                {
                    label = LabelItemsPactIdInt.Count;
                    LabelItemsPactIdInt.Add(new Tuple<string, int>("TimeOff", label));
                }
                else
                {
                    label = LabelItemsPactIdInt.Where(x => x.Item1 == "TimeOff").FirstOrDefault().Item2;
                }

                string Status = string.Empty;
                // The Cancelled and Denied arms cannot be reached after the early return above;
                // the default arm leaves the subject as "Vacation - ".
                switch (item.RequestStatus)
                {
                    case VacationRequestStatus.Approved:
                        Status = item.ApprovedByName.IsNullOrEmptyOrWhitespace() ? "Approved" : "Approved by " + item.ApprovedByName;
                        break;
                    case VacationRequestStatus.Cancelled:
                        Status = "Employee Cancelled";
                        break;
                    case VacationRequestStatus.New:
                        Status = "Needs Approval";
                        break;
                    case VacationRequestStatus.ProcessedApprovedConvert312:
                        Status = "Approved - In Processing";
                        break;
                    case VacationRequestStatus.ProcessedApprovedReOpenPR:
                        Status = "Approved - Done Processing";
                        break;
                    case VacationRequestStatus.Denied:
                        Status = item.ApprovedByName.IsNullOrEmptyOrWhitespace() ? "Rejected" : "Rejected by " + item.ApprovedByName;
                        break;
                    default:
                        Status = "";
                        break;
                }

                // StartingDate and EndingDate are read with Value, so both must be set; the entry
                // is all-day from start to end date.
                return await Task.FromResult(new CalendarItem()
                {
                    Id = CalendarItems.Count(),
                    AppointmentType = AppointmentType.Normal,
                    AllDay = true,
                    Start = item.StartingDate.Value,
                    End = item.EndingDate.Value.AddDays(0),
                    Subject = "Vacation - " + Status,
                    Description = item.EmpVacationRequestKey.ToString() ?? "",
                    Location = "",
                    Status = AppointmentStatus.Free,
                    Label = label,
                    CalendarId = 0,
                    PactKey = item.EmpVacationRequestKey.ToString(),
                    ParentKey = string.Empty
                });
            }
        }

        /// <summary>
        /// Builds a payroll entry for one time-sheet day, placed at the recorded start and end
        /// times when present, or else at a default block starting at 06:00.
        /// </summary>
        async Task<CalendarItem> processTimeSheetItem(TimeSheetDaySumEntity item)
        {
            int Label = 0;
            if (!LabelItemsPactIdInt.Where(x => x.Item1 == "TimeSheet").Any())
            {
                Label = LabelItemsPactIdInt.Count;
                LabelItemsPactIdInt.Add(new Tuple<string, int>("TimeSheet", Label));
            }
            else
            {
                Label = LabelItemsPactIdInt.Where(x => x.Item1 == "TimeSheet").FirstOrDefault().Item2;
            }

            // Status precedence is Approved, then Issue, then Ready For Approval, then Entering
            // when hours exist; for example, a day both approved and with an issue shows Approved.
            string Status = item.TsApproved > 0 ? "Approved" : (item.TsIssue > 0 ? "Issue" : (item.TsReadyForApproval > 0 ? "Ready For Approval" : (item.TsHoursEnt>0 ? "Entering" : "Nothing Entered")));
            // With no recorded times the block starts at 06:00 and runs for the regular hours.
            DateTime start = new DateTime(item.TsWorkDate.Year, item.TsWorkDate.Month, item.TsWorkDate.Day, 06, 00, 00);
            // The fractional hours become minutes; for example, TsRegHours 7.5 gives hour
            // floor(13.5) = 13 and minute 0.5 × 60 = 30, so the block ends at 13:30.
            DateTime end = new DateTime(item.TsWorkDate.Year, item.TsWorkDate.Month, item.TsWorkDate.Day, (int)Math.Floor(6 + item.TsRegHours), (int)((item.TsRegHours - Math.Truncate(item.TsRegHours)) * 60), 00);
            // One recorded pair gives its own span; two pairs span from the first start to the
            // second end, covering any gap between them. Any other count keeps the default block.
            if (item.TsEmpStartEndT.Count == 1)
            {
                start = item.TsEmpStartEndT[0].StartDT;
                end = item.TsEmpStartEndT[0].EndDT;
            }
            else if (item.TsEmpStartEndT.Count == 2)
            {
                start = item.TsEmpStartEndT[0].StartDT;
                end = item.TsEmpStartEndT[1].EndDT;
            }
            return await Task.FromResult(new CalendarItem()
            {
                Id = CalendarItems.Count(),
                AppointmentType = AppointmentType.Normal,
                AllDay = false,
                Start = start,
                End = end,
                Subject = "Payroll - " + item.TsHoursEnt.ToString() + " Hrs - " + Status,
                Description = item.HEmpTID.ToString() ?? "",
                Location = "",
                Status = AppointmentStatus.Free,
                Label = Label,
                CalendarId = 0,
                PactKey = item.HEmpTID.ToString(),
                ParentKey = string.Empty
            });
        }

        /// <summary>
        /// Opens the detail page for a clicked calendar entry, passing the key on. The key is
        /// looked up in the caches in a fixed order: schedules, time off, time sheets, stubs and
        /// holidays. The first match wins, and an unknown or blank key does nothing.
        /// </summary>
        public async Task OnItemClicked(string clickedID)
        {
            if (clickedID.IsNullOrEmptyOrWhitespace())
            {
                return;
            }
            // When two sources share the same key string, the earlier cache in this chain decides
            // which page opens.
            if (ScheduleItems.Where(x => x.WorkScheduleID.ToString() == clickedID).Any())
            {
                await Navigation.NavigateToAsync<WorkScheduleDetailsViewModel>(clickedID);
            }
            else if (TimeOffRequests.Where(x => x.EmpVacationRequestKey.ToString() == clickedID).Any())
            {
                await Navigation.NavigateToAsync<TimeOffViewViewModel>(clickedID);
                return;
            }
            else if (TimeSheetDaySumList.Where(x => x.HEmpTID.ToString() == clickedID).Any())
            {
                await Navigation.NavigateToAsync<PayrollHistoryViewViewModel>(clickedID);
                return;
            }
            else if (ScheduleItemsStub.Where(x => x.EmpSchID.ToString() == clickedID).Any())
            {
                await Navigation.NavigateToAsync<EmployeeShiftViewModel>(clickedID);
                return;
            }
            else if (EmpStatHolidays.Where(x => x.SchHolID.ToString() == clickedID).Any())
            {
                await Navigation.NavigateToAsync<EmpScheduleStatHolidaysViewModel>(clickedID);
                return;
            }
        }
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
        }
    }
}
