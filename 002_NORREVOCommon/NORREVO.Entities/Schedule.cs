/*
 * Work schedules with the employees and equipment assigned to each, plus single-employee schedule
 * entries and holidays. A work schedule carries its resources as JSON text. Resources is filled
 * from that text only when Deserialize is called, and the call leaves it holding non-null employee
 * and equipment lists.
 */
using System.Text.Json;

namespace NORREVO.Entities
{
    public class WorkSchedulerEntity
    {
        public int WorkScheduleID { get; set; }
        public DateTime ScheduledDateTime { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public string BidID { get; set; }
        public string BidNumber { get; set; }
        public string FRe { get; set; }
        public string BaseName { get; set; }
        public string NonJobWorkReference { get; set; }
        public string PrimaryEqNumber { get; set; }
        public string ResourcesJson { get; set; }
        public WorkScheduleResourcesEntity Resources { get; set; }

        /// <summary>
        /// A four-digit year followed by a two-digit month and day, so these strings sort in date
        /// order; the custom format uses the current culture's calendar.
        /// </summary>
        public string ScheduleDateyyyyMMdd => ScheduledDateTime.ToString("yyyyMMdd");

        public void Deserialize()
        {
            // Blank or missing JSON leaves any Resources already set in place. Malformed JSON
            // throws a JsonException, and property names must match in case, which is the
            // System.Text.Json default.
            if (!string.IsNullOrWhiteSpace(ResourcesJson))
            {
                Resources = JsonSerializer.Deserialize<WorkScheduleResourcesEntity>(ResourcesJson);
            }
            // JSON of null, or lists given as null, still end up as empty objects here, so callers
            // can enumerate without null checks.
            Resources ??= new WorkScheduleResourcesEntity();
            Resources.Employees ??= new List<WorkScheduleEmployeeEntity>();
            Resources.Equipment ??= new List<WorkScheduleEquipmentEntity>();
        }
    }

    public class WorkScheduleResourcesEntity
    {
        public List<WorkScheduleEmployeeEntity> Employees { get; set; } = new List<WorkScheduleEmployeeEntity>();
        public List<WorkScheduleEquipmentEntity> Equipment { get; set; } = new List<WorkScheduleEquipmentEntity>();
    }

    public class WorkScheduleEmployeeEntity
    {
        public string EmpID { get; set; }
        public string EmployeeName { get; set; }
        public int EmpItemType { get; set; }
        public int OrderNo { get; set; }
        public string Notes { get; set; }
        public string HotelInfo { get; set; }
        public WorkSchedulePersonalNotifications NotificationStatus { get; set; }
    }

    public class WorkScheduleEquipmentEntity
    {
        public string EqID { get; set; }
        public string UnitDisplay { get; set; }
        public int OrderNo { get; set; }
        public EquipStubEntity Equipment { get; set; }
    }

    public static class WorkScheduleResources
    {
        static readonly string[] EmployeeTypes = { "Operator", "Driver", "Swamper", "Supervisor" };

        /// <summary>
        /// Indexes the fixed names: 0 gives Operator and 3 gives Supervisor, while any negative or
        /// larger value gives an empty string rather than throwing.
        /// </summary>
        public static string WorkSchedulerEmployeeTypesString(int empItemType) =>
            empItemType >= 0 && empItemType < EmployeeTypes.Length ? EmployeeTypes[empItemType] : string.Empty;
    }

    public class EmpScheduleStubEntity
    {
        public string EmpSchID { get; set; }
        public string EmpID { get; set; }
        public DateTime SchDate { get; set; }
        public DateTime SchStartTime { get; set; }
        public DateTime SchEndTime { get; set; }
        public string SchLocation { get; set; }
        public double SchLunchBreak { get; set; }
        /// <summary>
        /// Hours between start and end, less the lunch break in hours: 07:00 to 15:30 with 0.5
        /// gives 8.5 - 0.5 = 8. An end before the start gives a negative value.
        /// </summary>
        public double SchHours => (SchEndTime - SchStartTime).TotalHours - SchLunchBreak;
    }

    public class EmpScheduleHolidaysEntity
    {
        public string SchHolID { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public int Active { get; set; }
    }
}
