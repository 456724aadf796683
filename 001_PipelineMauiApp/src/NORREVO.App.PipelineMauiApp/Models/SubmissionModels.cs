/*
 * Wraps server entities for display. Fuel transactions, repair requests and duty time records each
 * get formatted text properties, and a fixed list maps duty statuses to labels.
 * RadiusRecordTimeRecordModel also converts back: it parses the entity's time strings into
 * DateTime when constructed and writes them in the same fixed format in ToEntity.
 */
using System.Globalization;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Models
{
    public class FuelReceiptItem
    {
        public FuelReceiptItem(FuelTransactionEntity transaction)
        {
            Transaction = transaction;
        }

        public FuelTransactionEntity Transaction { get; }
        /// <summary>
        /// TransactionType 0 marks a receipt; any other value is described as a transfer to
        /// TransferTo.
        /// </summary>
        public bool HasReceipt => Transaction.TransactionType == 0;
        public DateTime? ReceiptDate => Transaction.ReceiptDate;
        public string ReceiptDescription => HasReceipt
            ? $"{Transaction.Provider} - {Transaction.EquipmentUnitNo}"
            : $"Transfer {Transaction.EquipmentUnitNo} to {Transaction.TransferTo}";
        /// <summary>
        /// With en-US formatting, 45.2 litres and a cost of 80 give "45.2 L - $80.00"; a zero or
        /// negative cost drops the price part.
        /// </summary>
        public string ReceiptQuantityAndPrice => $"{Transaction.FuelAmount:n1} L" + (Transaction.TotalCost > 0 ? $" - ${Transaction.TotalCost:n2}" : "");
        public bool HasMeterReadings => Transaction.Odometer > 0 || Transaction.HourMeter > 0;
        /// <summary>
        /// Null entries are dropped before joining. With only an hour meter of 12.5 the text is
        /// "Hour Meter: 12.5 hrs", with no stray comma.
        /// </summary>
        public string MeterReadingsText => string.Join(", ", new[]
        {
            Transaction.Odometer > 0 ? $"Odometer: {Transaction.Odometer:n0} km" : null,
            Transaction.HourMeter > 0 ? $"Hour Meter: {Transaction.HourMeter:n1} hrs" : null
        }.Where(x => x != null));
    }

    public class EquipmentRepairRequestModel
    {
        public EquipmentRepairRequestModel(EquipmentRepairRequestsEntity entity)
        {
            Request = entity;
        }

        public EquipmentRepairRequestsEntity Request { get; }
        public string RequestDescription => Request.UnitNo;
        public string RequestDate => Request.CreatedDate.ToString("MMM d, yyyy");
        public string RequestNote => Request.RequestNote;
        /// <summary>
        /// Zero or negative readings become an empty string instead of "0.0 km".
        /// </summary>
        public string OdometerReading => Request.Odometer > 0 ? $"{Request.Odometer:n1} km" : string.Empty;
        public string HoursReading => Request.HourMeter > 0 ? $"{Request.HourMeter:n1} hours" : string.Empty;
        public string RequestStatus => Request.Status;
    }

    public class DutyStatusOption
    {
        public DutyStatusEnum DutyStatus { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// A single static list; changing an option changes it for every reader of All.
        /// </summary>
        public static List<DutyStatusOption> All { get; } = new List<DutyStatusOption>
        {
            new DutyStatusOption { DutyStatus = DutyStatusEnum.OffDuty, DisplayName = "Off Duty" },
            new DutyStatusOption { DutyStatus = DutyStatusEnum.Driving, DisplayName = "Driving" },
            new DutyStatusOption { DutyStatus = DutyStatusEnum.OnDutyNotDriving, DisplayName = "On Duty Not Driving" }
        };
    }

    public class RadiusRecordTimeRecordModel
    {
        /// <summary>
        /// 24-hour month/day/year pattern used for both parsing and writing, so a round trip keeps
        /// minutes but drops seconds.
        /// </summary>
        public const string TimeFormat = "MM/dd/yyyy HH:mm";

        public RadiusRecordTimeRecordModel(RadiusRecordTimeRecordEntity entity)
        {
            StartTime = Parse(entity.StartTime);
            EndTime = Parse(entity.EndTime);
            DutyStatus = entity.DutyStatus;
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DutyStatusEnum DutyStatus { get; set; }
        public double Hours => (EndTime - StartTime).TotalHours;

        public RadiusRecordTimeRecordEntity ToEntity() => new RadiusRecordTimeRecordEntity
        {
            StartTime = StartTime.ToString(TimeFormat, CultureInfo.InvariantCulture),
            EndTime = EndTime.ToString(TimeFormat, CultureInfo.InvariantCulture),
            DutyStatus = DutyStatus
        };

        /// <summary>
        /// Tries the invariant culture first, then the current culture, with the same pattern. Text
        /// that fits neither, including null, becomes today at midnight, so when both times fail
        /// Hours is 0.
        /// </summary>
        static DateTime Parse(string text) =>
            DateTime.TryParseExact(text, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var value)
            || DateTime.TryParseExact(text, TimeFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out value) ? value : DateTime.Today;
    }
}
