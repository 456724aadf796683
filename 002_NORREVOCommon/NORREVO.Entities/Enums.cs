/*
 * Enums for app and entity data, most of them giving several names to one value, plus a display
 * helper for radius record progress. Because aliases share values, converting a value back to text
 * may yield any of its names, so compare values, not names.
 */
using System.ComponentModel;
using NORREVO.Common;

namespace NORREVO.Entities
{
    /// <summary>
    /// Salaried and Salary are both 1.
    /// </summary>
    public enum ExplorerEmployeeType
    {
        Hourly = 0,
        Salaried = 1,
        Salary = 1
    }

    /// <summary>
    /// Six states, 0 to 5, each with two to four names; for example, Approved and
    /// ApprovedByApprover are both 1.
    /// </summary>
    public enum VacationRequestStatus
    {
        Requested = 0,
        NeedsApproval = 0,
        New = 0,
        Created = 0,
        Approved = 1,
        ApprovedByApprover = 1,
        Rejected = 2,
        RejectedByApprover = 2,
        Denied = 2,
        Cancelled = 3,
        Canceled = 3,
        EmployeeCancelled = 3,
        InProcessingByApprover = 4,
        PartiallyProcessed = 4,
        ProcessedApprovedConvert312 = 4,
        Deferred = 4,
        ProcessedByApprover = 5,
        Processed = 5,
        ProcessedApprovedReOpenPR = 5,
        Hold = 5
    }

    /// <summary>
    /// Codes 0 to 7; codes 1 to 7 each have two or three names, and PayPeriodLocked, for example,
    /// is 4.
    /// </summary>
    public enum TimeEntrySaveErrorFlag
    {
        NoError = 0,
        SuccessDayLinkedWithAnotherIdError = 1,
        CannotSaveDay_AlreadyExists_AnotherRecordId = 1,
        UnauthorizedUserError = 2,
        CannotSaveDay_UnAuthourizedUser = 2,
        EmployeeNotActiveError = 3,
        CannotSaveDay_InactiveEmployee = 3,
        PayPeriodIsLockedError = 4,
        CannotSaveDay_PayPeriodIsLocked_IsClosedOut = 4,
        PayPeriodLocked = 4,
        WeekAlreadyApprovedError = 5,
        CannotSaveDay_ThisWeekHasBeenApproved = 5,
        WeekLocked = 5,
        EmployeeDayAlreadyApprovedError = 6,
        CannotSaveDay_ThisDayHasBeenApproved = 6,
        DayIsLockedError = 7,
        CannotSaveDay_ThisDayIsManagerLocked = 7
    }

    /// <summary>
    /// Three levels with two names each: 0 is success, 1 is warning and 2 is error.
    /// </summary>
    public enum TimeEntrySaveErrorLevelFlag
    {
        NoError = 0,
        Success = 0,
        Warning = 1,
        ErrorWithSaveSomewhere = 1,
        Error = 2,
        ErrorDidNotSave = 2
    }

    public enum TimeEntryReadonlyFlag
    {
        None = 0,
        enum_IsNotReadOnly = 0
    }

    /// <summary>
    /// Its only member is 1, so default(HPortalTimeSheetIsReadOnly) is 0, which has no name.
    /// </summary>
    public enum HPortalTimeSheetIsReadOnly
    {
        Unapproved = 1
    }

    /// <summary>
    /// Values 0 to 6, with two or three names each.
    /// </summary>
    public enum WorkSchedulePersonalNotifications
    {
        None = 0,
        Open = 0,
        Pending = 1,
        Planned = 1,
        TriedToContactAndIsStandingBy = 1,
        NotificationSent = 2,
        Notified = 2,
        StartMyShiftAfterHotelCheckIn = 2,
        GoodToGo = 3,
        ContactMeWhenOnTheWay = 3,
        Messaged = 4,
        LeftVoicemail = 4,
        Reply = 5,
        Buddys = 5,
        ILLReturnYourCall = 5,
        OnBreak = 6,
        Break = 6,
        RelaxMyShiftIsOver = 6
    }

    public enum PipelineClientType
    {
        Phone = 0,
        Android = 0,
        Tablet = 1,
        iOS = 1
    }

    public enum LandingPageType
    {
        Browser,
        Button,
        QuickLink
    }

    public enum QuestionTypeEnum
    {
        TrueFalse,
        YesNo,
        MultiLine,
        Acknowledgment
    }

    /// <summary>
    /// Mobile is the only entry type, with value 0.
    /// </summary>
    public enum FuelTransactionEntryType
    {
        Mobile
    }

    /// <summary>
    /// Implicit values 0 to 2. SubmissionsRadiusRecordViewModel sums hours per value and rejects
    /// undefined ones through Enum.IsDefined.
    /// </summary>
    public enum DutyStatusEnum
    {
        OffDuty,
        Driving,
        OnDutyNotDriving
    }

    public enum RadiusRecordProgressEnum
    {
        [Description("No Entry")]
        NoEntry,
        [Description("In Progress")]
        InProgress,
        [Description("Complete")]
        Complete
    }

    /// <summary>
    /// ToReadableString forwards to the Description extension from NORREVO.Common.
    /// </summary>
    public static class RadiusRecordProgressExtensions
    {
        public static string ToReadableString(this RadiusRecordProgressEnum progress) => progress.Description();
    }
}
