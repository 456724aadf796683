/*
 * Timesheet data for payroll: pay-period and day summaries, the start and end spans and the job,
 * cost-code and equipment lines under a day, readiness and approval records, and lookup rows for
 * picking a job, cost code or equipment. The lookup and recent rows derive their display text and
 * code parts on every read through the internal Codes helpers. Those helpers split a code such as
 * AB12 into the letters before the digits and the number formed by the digits.
 */
namespace NORREVO.Entities
{
    public class TimeSheetPayPeriodSumEntity
    {
        public string HEmpPPID { get; set; }
        public int PayPeriod { get; set; }
        public DateTime PPEndDate { get; set; }
    }

    public class TimeSheetDaySumEntity
    {
        public string HEmpTID { get; set; }
        public string PACTEmpID { get; set; }
        public string NewCorpID { get; set; }
        public bool IsNew { get; set; }
        public int PayPeriod { get; set; }
        public DateTime TsWorkDate { get; set; }
        public double TsHoursEnt { get; set; }
        public double TsRegHours { get; set; }
        public double TsOTHours { get; set; }
        public int TsSubsistance { get; set; }
        public int TsApproved { get; set; }
        public int TsIssue { get; set; }
        public int TsReadyForApproval { get; set; }
        public string TsSupervisorID { get; set; }
        public string TsSupervisorName { get; set; }
        public string TsManagerNotes { get; set; }
        public string TsEmpNotes { get; set; }
        public string CompEntOn { get; set; }
        public int IsReadOnly { get; set; }
        /// <summary>
        /// IsReadOnly is stored as an int and cast on every read; the cast does no check, so an int
        /// with no matching TimeEntryReadonlyFlag member gives an undefined enum value rather than
        /// an error.
        /// </summary>
        public TimeEntryReadonlyFlag IsReadOnlyEnum => (TimeEntryReadonlyFlag)IsReadOnly;
        /// <summary>
        /// Starts empty, so a new day can take start and end entries without creating the list
        /// first.
        /// </summary>
        public List<EmpTimeStartEndTEntity> TsEmpStartEndT { get; set; } = new List<EmpTimeStartEndTEntity>();
        public TimeEntrySaveErrorFlag ErrorSaveDescFlagEnum { get; set; }
        public TimeEntrySaveErrorLevelFlag ErrorSaveLevelFlagEnum { get; set; }
    }

    public class EmpTimeStartEndTEntity
    {
        public Guid SETimeID { get; set; }
        public string HEmpTID { get; set; }
        public DateTime StartDT { get; set; }
        public DateTime EndDT { get; set; }
        public bool IsNew { get; set; }
        public int EmpAction { get; set; }
        public int ComDriveApp { get; set; }
    }

    public class TimeSheetItemEntity
    {
        public string SEmpTID { get; set; }
        public string HEmpTID { get; set; }
        public bool IsNew { get; set; }
        public string JobID { get; set; }
        public string JobNo { get; set; }
        public string JobDesc { get; set; }
        public string CC { get; set; }
        public string CCDesc { get; set; }
        public string EqID { get; set; }
        public string EqNo { get; set; }
        public string EqDesc { get; set; }
        public double Hours { get; set; }
        public string EmpNotes { get; set; }
        public string CompEntOn { get; set; }
        public int IsReadOnly { get; set; }
        /// <summary>
        /// Same unchecked int-to-enum cast as on the day summary.
        /// </summary>
        public TimeEntryReadonlyFlag IsReadOnlyEnum => (TimeEntryReadonlyFlag)IsReadOnly;
        public TimeEntrySaveErrorFlag ErrorSaveDescFlagEnum { get; set; }
        public TimeEntrySaveErrorLevelFlag ErrorSaveLevelFlagEnum { get; set; }
    }

    public class TimeReadyUpdateEntity
    {
        public string HEmpTID { get; set; }
        public int ReadyStatus { get; set; }
        public string SupervisorId { get; set; }
        public string SupervisorName { get; set; }
    }

    public class TimeApprovalEntity
    {
        public string HEmpTID { get; set; }
        public string EmpID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime WorkDate { get; set; }
        public string SupervisorID { get; set; }
        public string SupervisorName { get; set; }
        public string ManagerID { get; set; }
        public int ReadyForApproval { get; set; }
    }

    public class PipelineTimeEntryApprovalSummaryEntity
    {
        public TimeSheetDaySumEntity Day { get; set; }
        public List<TimeSheetItemEntity> SubItems { get; set; } = new List<TimeSheetItemEntity>();
    }

    public class TimeEntryQuickListEntity
    {
    }

    public class MobileTimesheetEntity
    {
    }

    public class PipeLineEmpTimeJobLookUpEntity
    {
        public string JobId { get; set; }
        public string JobNumber { get; set; }
        public string JobDescriptionRaw { get; set; }
        public string JobType { get; set; }
        /// <summary>
        /// Built through Codes.Text: JobNumber J104 with description Road gives J104 - Road, and a
        /// null or empty JobNumber gives an empty string even when a description is set.
        /// </summary>
        public string JobNumberDescriptionText => Codes.Text(JobNumber, JobDescriptionRaw);
        /// <summary>
        /// Characters before the first digit, trimmed: AB 104 gives AB, and a number with no digits
        /// gives the whole trimmed text.
        /// </summary>
        public string JobPrefix => Codes.Prefix(JobNumber);
        /// <summary>
        /// The first run of digits as an int: AB 104 gives 104, and a number with no digits gives
        /// 0.
        /// </summary>
        public int JobSuffix => Codes.Number(JobNumber);
    }

    public class PipeLineEmpTimeCostCodeLookUpEntity
    {
        public string JobNumber { get; set; }
        public string CostCodeNumber { get; set; }
        public string CostCodeDescriptionRaw { get; set; }
        public int EquipmentNeeded { get; set; }
        public int EquipmentNotPossible { get; set; }
        public string CostCodeNumberDescriptionText => Codes.Text(CostCodeNumber, CostCodeDescriptionRaw);
        /// <summary>
        /// Code 12A gives 12 here and A from CostCodeText; 1A2 gives 1 here, because only the first
        /// run of digits counts, and A from CostCodeText.
        /// </summary>
        public int CostCodeNumeric => Codes.Number(CostCodeNumber);
        public string CostCodeText => Codes.Letters(CostCodeNumber);
    }

    public class PipeLineEquipmentEntity
    {
        public string EqID { get; set; }
        public string EqNumber { get; set; }
        public string EqDescriptionRaw { get; set; }
        public string EquipmentNumberDescriptionText => Codes.Text(EqNumber, EqDescriptionRaw);
        public string EquipmentPrefix => Codes.Prefix(EqNumber);
        public int EquipmentSuffix => Codes.Number(EqNumber);
    }

    public class JobCostCodeRecentEntity
    {
        public string JobID { get; set; }
        public string JobNumber { get; set; }
        public string JobDescriptionRaw { get; set; }
        public string CostCodeNumber { get; set; }
        public string CostCodeDescriptionRaw { get; set; }
        public int EquipmentNeeded { get; set; }
        public int EquipmentNotPossible { get; set; }
        public string EqID { get; set; }
        public string EqNumber { get; set; }
        public string EqDescriptionRaw { get; set; }
        public string JobPrefix => Codes.Prefix(JobNumber);
        public int JobSuffix => Codes.Number(JobNumber);
        public int CostCodeNumeric => Codes.Number(CostCodeNumber);
        public string CostCodeText => Codes.Letters(CostCodeNumber);
        public string CostCodeNumberDescriptionText => Codes.Text(CostCodeNumber, CostCodeDescriptionRaw);
        /// <summary>
        /// Empty without a job number; otherwise the job text, the cost-code text and the bare
        /// equipment number, joined by slashes. Job J1 Site, cost code 100 Dig and equipment E7
        /// give J1 - Site / 100 - Dig / E7; without an EqNumber the last slash and part are left
        /// off.
        /// </summary>
        public string JobCostCodeDescriptionText => string.IsNullOrEmpty(JobNumber) ? string.Empty
            : $"{Codes.Text(JobNumber, JobDescriptionRaw)} / {CostCodeNumberDescriptionText}" + (string.IsNullOrEmpty(EqNumber) ? "" : $" / {EqNumber}");
    }

    /// <summary>
    /// String helpers shared by the lookup rows; each one treats a null code as empty, so none of
    /// them throws on null.
    /// </summary>
    internal static class Codes
    {
        /// <summary>
        /// The description is not checked, so number 100 with a null description gives 100 followed
        /// by a dash and a space.
        /// </summary>
        internal static string Text(string number, string description) => string.IsNullOrEmpty(number) ? string.Empty : $"{number} - {description}";

        internal static string Prefix(string code) => new string((code ?? "").TakeWhile(c => !char.IsDigit(c)).ToArray()).Trim();

        /// <summary>
        /// Skips to the first digit and reads only that run, so a sign is dropped: -5 gives 5 and
        /// X12Y34 gives 12. A code with no digits, or with a run too long for an int, gives 0.
        /// </summary>
        internal static int Number(string code) =>
            int.TryParse(new string((code ?? "").SkipWhile(c => !char.IsDigit(c)).TakeWhile(char.IsDigit).ToArray()), out var n) ? n : 0;

        /// <summary>
        /// Drops every digit wherever it sits, while Prefix stops at the first one: A1B2 gives AB
        /// here but A from Prefix.
        /// </summary>
        internal static string Letters(string code) => new string((code ?? "").Where(c => !char.IsDigit(c)).ToArray()).Trim();
    }
}
