// Stand-in for the Pipeline server's time calls: time sheets and their look-ups, approvals, time off and schedules.
using System.Text.Json;
using NORREVO.Entities;

namespace PipelineServer
{
    public static partial class PipelineServerApp
    {
        static void MapTime(RouteGroupBuilder api, Store s)
        {
            api.MapGet("EmployeeTimeSummaryPayPeriods", (HttpContext c) =>
                Ok(Enumerable.Range(0, 4).Select(i => s.PeriodStart(DateTime.Today).AddDays(-14 * i)).Select(start => new TimeSheetPayPeriodSumEntity
                {
                    HEmpPPID = $"{Me(c).EmployeeID}-{Store.PeriodNumber(start)}", PayPeriod = Store.PeriodNumber(start), PPEndDate = start.AddDays(13)
                }).ToList()));
            api.MapGet("EmployeeTimeSummaryDays", (HttpContext c, int payPeriod) =>
            {
                var emp = Me(c);
                var start = s.PeriodOf(payPeriod);
                if (start == null)
                {
                    return Fail<List<TimeSheetDaySumEntity>>($"Pay period {payPeriod} is not known.");
                }
                var days = new List<TimeSheetDaySumEntity>();
                for (var date = start.Value; date < start.Value.AddDays(14) && date <= DateTime.Today; date = date.AddDays(1))
                {
                    var day = s.Data.Days.FirstOrDefault(d => d.PACTEmpID == emp.EmployeeID && d.TsWorkDate.Date == date);
                    if (day == null)
                    {
                        day = new TimeSheetDaySumEntity { HEmpTID = "", PACTEmpID = emp.EmployeeID, TsWorkDate = date, NewCorpID = emp.CorpID.ToString() };
                        Store.Normalize(day);
                        day.IsReadOnly = s.IsLocked(date) ? 1 : 0;
                        day.PayPeriod = payPeriod;
                        day.IsNew = true;
                        days.Add(day);
                    }
                    else
                    {
                        days.Add(s.Summed(day));
                    }
                }
                return Ok(days);
            });
            api.MapGet("EmployeeTimeItemsForDay", (HttpContext c, string hEmpTID) =>
            {
                var day = s.Day(hEmpTID);
                return day != null && (day.PACTEmpID == Me(c).EmployeeID || s.ApproversOf(day).Contains(Me(c)))
                    ? Ok(s.ItemsOf(s.Summed(day).HEmpTID)) : Ok(new List<TimeSheetItemEntity>());
            });
            api.MapPost("SaveTimeSheetDay", (HttpContext c, TimeSheetDaySumEntity m) =>
            {
                var emp = Me(c);
                var day = s.Day(m.HEmpTID);
                var error = day == null
                    ? (s.Data.Days.Any(d => d.PACTEmpID == emp.EmployeeID && d.TsWorkDate.Date == m.TsWorkDate.Date) ? TimeEntrySaveErrorFlag.SuccessDayLinkedWithAnotherIdError : DayError(s, m.TsWorkDate))
                    : day.PACTEmpID != emp.EmployeeID ? TimeEntrySaveErrorFlag.UnauthorizedUserError : DayError(s, day.TsWorkDate, day);
                if (error != TimeEntrySaveErrorFlag.NoError)
                {
                    m.ErrorSaveDescFlagEnum = error;
                    m.ErrorSaveLevelFlagEnum = TimeEntrySaveErrorLevelFlag.ErrorDidNotSave;
                    return Ok(m);
                }
                var shifts = (m.TsEmpStartEndT ?? new()).OrderBy(x => x.StartDT).ToList();
                if (shifts.Any(x => x.EndDT <= x.StartDT) || shifts.Zip(shifts.Skip(1)).Any(p => p.Second.StartDT < p.First.EndDT))
                {
                    return Fail<TimeSheetDaySumEntity>("Each shift must end after it starts, and shifts may not overlap.");
                }
                var supervisor = s.Employee(m.TsSupervisorID);
                if (day == null)
                {
                    day = new TimeSheetDaySumEntity { HEmpTID = string.IsNullOrEmpty(m.HEmpTID) ? Guid.NewGuid().ToString() : m.HEmpTID, PACTEmpID = emp.EmployeeID, TsWorkDate = m.TsWorkDate.Date };
                    s.Data.Days.Add(day);
                }
                day.TsEmpStartEndT = shifts;
                day.TsEmpNotes = m.TsEmpNotes;
                day.TsSubsistance = m.TsSubsistance > 0 ? 1 : 0;
                day.TsReadyForApproval = m.TsReadyForApproval > 0 && s.ItemsOf(day.HEmpTID).Any() ? 1 : 0;
                day.TsSupervisorID = supervisor?.EmployeeID ?? "";
                day.TsSupervisorName = supervisor?.DisplayName ?? "";
                day.CompEntOn = m.CompEntOn;
                day.NewCorpID = emp.CorpID.ToString();
                Store.Normalize(day);
                return Ok(s.Summed(day));
            });
            api.MapPost("SaveTimeSheetEntry", (HttpContext c, TimeSheetItemEntity m) => SaveItem(s, Me(c), m, false));
            api.MapPost("RemoveTimeSheetSubItem", (HttpContext c, TimeSheetItemEntity m) => SaveItem(s, Me(c), m, true));
            api.MapPost("MarkTimeAsReady", (HttpContext c, TimeReadyUpdateEntity m) =>
            {
                var day = s.Day(m.HEmpTID);
                if (day == null || day.PACTEmpID != Me(c).EmployeeID)
                {
                    return Fail("That day is not one of yours.", false);
                }
                if (DayError(s, day.TsWorkDate, day) != TimeEntrySaveErrorFlag.NoError)
                {
                    return Fail("The day is approved or its pay period is locked.", false);
                }
                var supervisor = s.Employee(m.SupervisorId);
                if (m.ReadyStatus > 0 && !s.ItemsOf(day.HEmpTID).Any())
                {
                    return Fail("Enter work items before marking the day ready.", false);
                }
                day.TsReadyForApproval = m.ReadyStatus > 0 ? 1 : 0;
                day.TsSupervisorID = supervisor?.EmployeeID ?? "";
                day.TsSupervisorName = supervisor?.DisplayName ?? "";
                return Ok(true);
            });
            api.MapGet("GetSupervisors", (HttpContext c) => Ok(s.Data.Employees.Where(e => e.Capabilities.IsSupervisor && e.EmployeeID != Me(c).EmployeeID)
                .Select(e => new EmployeeStubEntity { EmpID = e.EmployeeID, DisplayFirstOrCommonLast = e.DisplayName }).ToList()));
            api.MapGet("EmployeeTimeJobLookup", () => Ok(s.Data.Jobs.Cast<PipeLineEmpTimeJobLookUpEntity>().ToList()));
            api.MapGet("EmployeeTimeCostCodeLookup", (string jobId) =>
            {
                var job = s.Data.Jobs.FirstOrDefault(j => j.JobId == jobId);
                return Ok(s.Data.CostCodes.Where(cc => job == null || job.CostCodes.Contains(cc.CostCodeNumber)).Select(cc => new PipeLineEmpTimeCostCodeLookUpEntity
                {
                    JobNumber = job?.JobNumber ?? "", CostCodeNumber = cc.CostCodeNumber, CostCodeDescriptionRaw = cc.CostCodeDescriptionRaw,
                    EquipmentNeeded = cc.EquipmentNeeded, EquipmentNotPossible = cc.EquipmentNotPossible
                }).ToList());
            });
            api.MapGet("EmployeeTimeJobCCRecentLookup", (HttpContext c) => Ok(Recent(s, Me(c))));
            api.MapGet("TimeSheetEquipmentList", () => Ok(s.Data.Equipment.Where(e => e.Active)
                .Select(e => new PipeLineEquipmentEntity { EqID = e.EqID, EqNumber = e.UnitNo, EqDescriptionRaw = e.Description }).ToList()));
            api.MapGet("BrowseDayCacheQuickItems", (HttpContext c, string empId) =>
                Ok(Recent(s, s.Employee(empId) ?? Me(c)).Select(_ => new TimeEntryQuickListEntity()).ToList()));

            api.MapGet("GetTimeEntryApprovalsAll", (HttpContext c) => Ok(Pending(s, d => s.ApproversOf(d).Contains(Me(c)))));
            api.MapGet("ApprovalsFromGroups", (HttpContext c) => Ok(Pending(s, d => Me(c).ApproverGroups.Contains(s.Employee(d.PACTEmpID)?.Group ?? ""))));
            api.MapGet("GetSupervisorApprovals", (HttpContext c) => Ok(Pending(s, d => d.TsSupervisorID == Me(c).EmployeeID)));
            api.MapGet("GetAllDayInfo", (HttpContext c, string hEmpTID) =>
            {
                var day = s.Day(hEmpTID);
                if (day == null || (day.PACTEmpID != Me(c).EmployeeID && !s.ApproversOf(day).Contains(Me(c))))
                {
                    return Fail<PipelineTimeEntryApprovalSummaryEntity>("Day not found.");
                }
                return Ok(new PipelineTimeEntryApprovalSummaryEntity { Day = s.Summed(day), SubItems = s.ItemsOf(day.HEmpTID) });
            });
            api.MapGet("ApproveTime", (HttpContext c, bool approved, string note, string hEmpTID) =>
            {
                var day = s.Day(hEmpTID);
                if (day == null || !s.ApproversOf(day).Contains(Me(c)))
                {
                    return Fail("You are not an approver of this day.", false);
                }
                if (day.TsApproved > 0 || day.TsReadyForApproval == 0)
                {
                    return Fail("The day is not waiting for approval.", false);
                }
                if (!approved && (note ?? "").Trim().Length < 10)
                {
                    return Fail("A reason of at least 10 characters is required to deny a day.", false);
                }
                day.TsApproved = approved ? 1 : 0;
                day.TsIssue = approved ? day.TsIssue : 1;
                day.TsReadyForApproval = approved ? 1 : 0;
                day.TsManagerNotes = approved ? day.TsManagerNotes : note.Trim();
                s.Summed(day);
                return Ok(true);
            });

            api.MapGet("VacationRequest", (HttpContext c, string empId) => Ok(new TimeOffRequestWrapper { EmployeeType = (s.Employee(empId) ?? Me(c)).EmployeeType }));
            api.MapGet("MyVacationRequests", (HttpContext c) => Ok(s.Data.VacationRequests.Where(r => r.EmpID == Me(c).EmployeeID)
                .OrderByDescending(r => r.StartingDate).Select(r => new TimeOffRequestViewWrapper(r)).ToList()));
            api.MapPost("SaveVacationRequest", (HttpContext c, EmpVacationRequestEntity m) => Ok(SaveVacation(s, Me(c), m)));
            api.MapPost("CancelVacationRequest", (HttpContext c, EmpVacationRequestEntity m) =>
            {
                var request = s.Data.VacationRequests.FirstOrDefault(r => r.EmpVacationRequestKey == m.EmpVacationRequestKey && r.EmpID == Me(c).EmployeeID);
                if (request == null || request.RequestStatus != VacationRequestStatus.NeedsApproval)
                {
                    return Ok(new TimeOffRequestResponseWrapper { Saved = false, ErrorMessage = "Only requests that still need approval can be cancelled.", VacationRequest = request ?? m });
                }
                request.RequestStatus = VacationRequestStatus.Canceled;
                request.ModifiedBy = Me(c).EmployeeID;
                request.ModifiedDate = DateTime.Now;
                return Ok(new TimeOffRequestResponseWrapper { Saved = true, VacationRequest = request });
            });
            api.MapGet("MyVacationBankInfo", (HttpContext c) =>
            {
                var emp = Me(c);
                var (pending, upcoming) = Booked(s, emp);
                var monthsLeft = 12 - DateTime.Today.Month;
                return Ok(new List<string>
                {
                    $"Banked ({emp.VacationBank:0.0} {emp.Unit}) as of {DateTime.Today:MMM d, yyyy}",
                    $"{pending:0.0} {emp.Unit} requested, waiting for approval",
                    $"{upcoming:0.0} {emp.Unit} approved for upcoming time off",
                    $"By the end of {DateTime.Today:yyyy}: {emp.VacationBank - pending - upcoming + emp.VacationAccrualPerMonth * monthsLeft:0.0} {emp.Unit}"
                });
            });

            api.MapGet("WorkScheduleForEmployee", (HttpContext c) => Ok(s.Data.WorkSchedules
                .Where(w => w.Resources?.Employees?.Any(e => e.EmpID == Me(c).EmployeeID) == true).OrderBy(w => w.ScheduledDateTime)
                .Select(w =>
                {
                    w.Resources.Equipment.ForEach(e => e.Equipment = s.Data.Equipment.Where(x => x.EqID == e.EqID).Select(Stub).FirstOrDefault());
                    w.ResourcesJson = JsonSerializer.Serialize(w.Resources);
                    return w;
                }).ToList()));
            api.MapGet("ScheduledEmployeeShifts", (HttpContext c) => Ok(s.Data.Shifts.Where(x => x.EmpID == Me(c).EmployeeID).OrderBy(x => x.SchStartTime).ToList()));
            api.MapGet("StatHolidayList", () => Ok(Enumerable.Range(DateTime.Today.Year, 2).SelectMany(year => s.Data.Holidays.Select(h => new EmpScheduleHolidaysEntity
            {
                SchHolID = $"{h.SchHolID}-{year}", Date = new DateTime(year, h.Date.Month, h.Date.Day), Description = h.Description, Active = h.Active
            })).OrderBy(h => h.Date).ToList()));
        }

        static TimeEntrySaveErrorFlag DayError(Store s, DateTime date, TimeSheetDaySumEntity day = null) =>
            s.IsLocked(date) ? TimeEntrySaveErrorFlag.PayPeriodLocked
            : day?.TsApproved > 0 ? TimeEntrySaveErrorFlag.EmployeeDayAlreadyApprovedError : TimeEntrySaveErrorFlag.NoError;

        static ServiceResponse<TimeSheetItemEntity> SaveItem(Store s, Employee emp, TimeSheetItemEntity m, bool remove)
        {
            var day = s.Day(m?.HEmpTID);
            var error = day == null || day.PACTEmpID != emp.EmployeeID ? TimeEntrySaveErrorFlag.UnauthorizedUserError : DayError(s, day.TsWorkDate, day);
            if (error != TimeEntrySaveErrorFlag.NoError)
            {
                m.ErrorSaveDescFlagEnum = error;
                m.ErrorSaveLevelFlagEnum = TimeEntrySaveErrorLevelFlag.ErrorDidNotSave;
                return Ok(m);
            }
            var old = s.Data.Items.FirstOrDefault(i => i.SEmpTID == m.SEmpTID && i.HEmpTID == day.HEmpTID);
            if (remove)
            {
                if (old == null)
                {
                    return Fail<TimeSheetItemEntity>("That work item is not on the day.");
                }
                s.Data.Items.Remove(old);
            }
            else
            {
                var problem = FillItem(s, m);
                if (problem == null && s.ItemsOf(day.HEmpTID).Where(i => i != old).Sum(i => i.Hours) + m.Hours > 24)
                {
                    problem = "A day can't have more than 24 hours of work items.";
                }
                if (problem != null)
                {
                    return Fail<TimeSheetItemEntity>(problem);
                }
                if (old != null)
                {
                    s.Data.Items.Remove(old);
                }
                m.SEmpTID = string.IsNullOrEmpty(m.SEmpTID) ? Guid.NewGuid().ToString() : m.SEmpTID;
                m.CompEntOn ??= "";
                s.Data.Items.Add(m);
            }
            s.Summed(day);
            m.ErrorSaveDescFlagEnum = TimeEntrySaveErrorFlag.NoError;
            m.ErrorSaveLevelFlagEnum = TimeEntrySaveErrorLevelFlag.Success;
            return Ok(m);
        }

        // Checks a work item against the jobs, cost codes and equipment, and fills its numbers and descriptions from them.
        public static string FillItem(Store s, TimeSheetItemEntity item)
        {
            var job = s.Data.Jobs.FirstOrDefault(j => j.JobId == item.JobID || (string.IsNullOrEmpty(item.JobID) && j.JobNumber == item.JobNo));
            var cc = s.Data.CostCodes.FirstOrDefault(x => x.CostCodeNumber == item.CC && job?.CostCodes.Contains(x.CostCodeNumber) == true);
            var eq = s.Data.Equipment.FirstOrDefault(e => e.EqID == item.EqID || (string.IsNullOrEmpty(item.EqID) && !string.IsNullOrEmpty(item.EqNo) && e.UnitNo == item.EqNo));
            if (item.Hours <= 0 || item.Hours > 24)
            {
                return "Work hours must be more than 0 and at most 24.";
            }
            if (job == null || cc == null)
            {
                return job == null ? "Unknown job." : $"Cost code {item.CC} is not open on job {job.JobNumber}.";
            }
            if (cc.EquipmentNeeded == 1 && eq == null)
            {
                return $"Cost code {cc.CostCodeNumber} needs a unit of equipment.";
            }
            eq = cc.EquipmentNotPossible == 1 ? null : eq;
            (item.JobID, item.JobNo, item.JobDesc, item.CCDesc) = (job.JobId, job.JobNumber, job.JobDescriptionRaw, cc.CostCodeDescriptionRaw);
            (item.EqID, item.EqNo, item.EqDesc) = (eq?.EqID ?? "", eq?.UnitNo ?? "", eq?.Description ?? "");
            Store.Normalize(item);
            return null;
        }

        static List<JobCostCodeRecentEntity> Recent(Store s, Employee emp) =>
            s.Data.Items.Select(i => (Item: i, Day: s.Day(i.HEmpTID))).Where(x => x.Day?.PACTEmpID == emp.EmployeeID)
                .OrderByDescending(x => x.Day.TsWorkDate).GroupBy(x => (x.Item.JobNo, x.Item.CC, x.Item.EqNo)).Take(10).Select(g => g.First().Item)
                .Select(i =>
                {
                    var cc = s.Data.CostCodes.FirstOrDefault(x => x.CostCodeNumber == i.CC);
                    return new JobCostCodeRecentEntity
                    {
                        JobID = i.JobID, JobNumber = i.JobNo, JobDescriptionRaw = i.JobDesc, CostCodeNumber = i.CC, CostCodeDescriptionRaw = i.CCDesc,
                        EquipmentNeeded = cc?.EquipmentNeeded ?? 0, EquipmentNotPossible = cc?.EquipmentNotPossible ?? 0, EqID = i.EqID, EqNumber = i.EqNo, EqDescriptionRaw = i.EqDesc
                    };
                }).ToList();

        static List<TimeApprovalEntity> Pending(Store s, Func<TimeSheetDaySumEntity, bool> mine) =>
            s.Data.Days.Where(d => d.TsReadyForApproval > 0 && d.TsApproved == 0 && mine(d)).Select(d =>
            {
                var emp = s.Employee(d.PACTEmpID);
                return new TimeApprovalEntity
                {
                    HEmpTID = d.HEmpTID, EmpID = d.PACTEmpID, FirstName = emp?.Profile.LegalFirstName, LastName = emp?.Profile.LegalLastName, WorkDate = d.TsWorkDate,
                    SupervisorID = d.TsSupervisorID, SupervisorName = d.TsSupervisorName, ManagerID = emp?.TimeApproverID, ReadyForApproval = d.TsReadyForApproval
                };
            }).OrderBy(a => a.WorkDate).ToList();

        static double Amount(EmpVacationRequestEntity r) =>
            r.EmployeeType == ExplorerEmployeeType.Hourly ? r.HourlyBankRequested ?? 0 : r.DaysRequested ?? 0;

        static (double Pending, double Upcoming) Booked(Store s, Employee emp)
        {
            var mine = s.Data.VacationRequests.Where(r => r.EmpID == emp.EmployeeID && !r.Bereavement).ToList();
            return (mine.Where(r => r.RequestStatus == VacationRequestStatus.NeedsApproval).Sum(Amount),
                mine.Where(r => r.RequestStatus == VacationRequestStatus.Approved && r.StartingDate >= DateTime.Today).Sum(Amount));
        }

        static TimeOffRequestResponseWrapper SaveVacation(Store s, Employee emp, EmpVacationRequestEntity m)
        {
            var start = m?.StartingDate;
            var end = m?.EndingDate;
            string problem = null;
            var (pending, upcoming) = Booked(s, emp);
            var asked = emp.EmployeeType == ExplorerEmployeeType.Hourly ? m?.HourlyBankRequested ?? 0 : m?.DaysRequested ?? 0;
            var clash = s.Data.VacationRequests.FirstOrDefault(r => r.EmpID == emp.EmployeeID && r.StartingDate < end && start < r.EndingDate
                && r.RequestStatus != VacationRequestStatus.Canceled && r.RequestStatus != VacationRequestStatus.Rejected);
            if (start == null || end == null || end <= start)
            {
                problem = "The day back at work must come after the first day away.";
            }
            else if (start < DateTime.Today)
            {
                problem = "Time off can't start in the past.";
            }
            else if (clash != null)
            {
                problem = $"You already asked for time off from {clash.StartingDate:MMM d} to {clash.EndingDate:MMM d}.";
            }
            else if (!m.Bereavement && asked + (emp.EmployeeType == ExplorerEmployeeType.Hourly ? 0 : m.UnpaidDaysRequested ?? 0) <= 0)
            {
                problem = $"Enter the {emp.Unit} you are asking for.";
            }
            else if (!m.Bereavement && asked > emp.VacationBank - pending - upcoming)
            {
                problem = $"Only {emp.VacationBank - pending - upcoming:0.0} {emp.Unit} are left in your vacation bank.";
            }
            if (problem != null)
            {
                return new TimeOffRequestResponseWrapper { Saved = false, ErrorMessage = problem, VacationRequest = m };
            }
            var request = m;
            request.EmpVacationRequestKey = s.Data.VacationRequests.Select(r => r.EmpVacationRequestKey).DefaultIfEmpty(0).Max() + 1;
            (request.EmpID, request.EmployeeName, request.EmployeeType, request.CreatedBy) = (emp.EmployeeID, emp.DisplayName, emp.EmployeeType, emp.EmployeeID);
            (request.RequestStatus, request.RequestDate, request.CreatedDate, request.IsNew, request.IsDeleted) = (VacationRequestStatus.Requested, DateTime.Now, DateTime.Now, false, false);
            s.Data.VacationRequests.Add(request);
            return new TimeOffRequestResponseWrapper { Saved = true, VacationRequest = request };
        }
    }
}
