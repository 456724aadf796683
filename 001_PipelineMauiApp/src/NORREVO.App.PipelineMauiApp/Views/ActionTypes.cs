/*
 * Three enumerations of action choices; each member's integer value is its position, starting at
 * 0.
 */
namespace NORREVO.App.PipelineMauiApp.Views
{
    public enum SettingActionType { UpdateProfile, ChangePassword, AppInformation }

    public enum ActionType { SubmitRequest, ViewSubmitted, ViewUnit, SubmitRetorque }

    public enum SubmissionAction { ScanReceipt, SubmitReceipt, TransferFuel, SubmittedReceipts, SubmitReading, SubmittedReadings, ResearchSubmissions, Inventory, RadiusRecords }
}
