/*
 * Fuel transactions and radius-record logs submitted from the app. A fuel transaction can be
 * copied with Clone or overwritten in place from another with CopyFrom. Its provider choices come
 * from FuelProviderType through EnumerationExtensions. A radius record keeps its date as text and
 * parses it on request.
 */
using System.Globalization;
using NORREVO.Common;

namespace NORREVO.Entities
{
    public class FuelTransactionEntity : ICloneable
    {
        public Guid EmpTripFuelTransactionKey { get; set; }
        public string EmpID { get; set; }
        public string EmployeeDisplayName { get; set; }
        public DateTime? ReceiptDate { get; set; }
        public string Provider { get; set; }
        public string EquipmentId { get; set; }
        public string EquipmentUnitNo { get; set; }
        public string TransferTo { get; set; }
        public string TransferToEqID { get; set; }
        public double FuelAmount { get; set; }
        public double TotalCost { get; set; }
        public double? Odometer { get; set; }
        public double? HourMeter { get; set; }
        public int TransactionType { get; set; }
        public FuelTransactionEntryType EntryType { get; set; }
        public bool InSlipTank { get; set; }
        public bool ReceiptAttached { get; set; }
        public bool IsNew { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Builds a new list on each call, so a caller can change it without affecting later calls.
        /// </summary>
        public static List<string> ProviderChoices() => new List<string>(EnumerationExtensions.AttributeDescriptions(typeof(FuelProviderType)));

        public object Clone() => MemberwiseClone();

        /// <summary>
        /// Copies every public property that has a setter, keys and flags included, so afterwards
        /// this instance matches the source. A null source makes reflection throw; it is not
        /// skipped.
        /// </summary>
        public void CopyFrom(FuelTransactionEntity source)
        {
            foreach (var property in typeof(FuelTransactionEntity).GetProperties().Where(p => p.CanWrite))
            {
                property.SetValue(this, property.GetValue(source));
            }
        }
    }

    public class FuelTransactionAIEntity
    {
        public FuelTransactionEntity FuelTransactionEntity { get; set; }
    }

    public class RadiusRecordEntity
    {
        public string RecordDate { get; set; }
        public string DriverName { get; set; }
        public int ElectedCycle { get; set; }
        public string Remarks { get; set; }
        public RadiusRecordProgressEnum Progress { get; set; }
        public List<RadiusRecordTimeRecordEntity> TimeRecords { get; set; } = new List<RadiusRecordTimeRecordEntity>();

        /// <summary>
        /// Parsed with the invariant culture on each call; null or unparseable text gives
        /// DateTime.MinValue rather than an error.
        /// </summary>
        public DateTime GetRecordDate() =>
            DateTime.TryParse(RecordDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.MinValue;
    }

    public class RadiusRecordTimeRecordEntity
    {
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public DutyStatusEnum DutyStatus { get; set; }
    }
}
