/*
 * Data holders for equipment records. Apart from a shallow copy, only the equipment stub derives
 * anything: it splits its unit number through EquipmentUtilities into a text prefix and a numeric
 * part, using an empty string and 0 when those helpers return null.
 */
using NORREVO.Common;

namespace NORREVO.Entities
{
    public class EquipStubEntity : ICloneable
    {
        public string EqID { get; set; }
        public string NORREVOUnitNo { get; set; }
        public string DispatchUnitWithDescription { get; set; }
        public string PipelineUnitWithDescription { get; set; }
        public bool Active { get; set; }
        public bool HasOdometer { get; set; }
        public bool HasHourMeter { get; set; }
        public bool CanTransferFuelFrom { get; set; }
        public bool isTractor { get; set; }
        public bool isTrailer { get; set; }
        /// <summary>
        /// Computed on each read from the current NORREVOUnitNo, so it follows any later change to
        /// the unit number; an empty string replaces a null from the helper.
        /// </summary>
        public string UnitPrefix => EquipmentUtilities.GetUnitNumberPrefix(NORREVOUnitNo) ?? string.Empty;
        /// <summary>
        /// Also computed on each read; 0 replaces a null from the helper, so a null result reads
        /// the same as a real unit number of 0.
        /// </summary>
        public int UnitNumber => EquipmentUtilities.UnitNumberNumericPortion(NORREVOUnitNo) ?? 0;

        /// <summary>
        /// Shallow copy, but every stored property is a string or a bool, so changing a property on
        /// the copy leaves the original untouched.
        /// </summary>
        public object Clone() => MemberwiseClone();
    }

    public class EquipCategoryEntity
    {
        public int EquipCategoryKey { get; set; }
        public string Description { get; set; }
    }

    public class EquipmentRepairRequestsEntity
    {
        public Guid EquipmentRepairRequestKey { get; set; }
        public string EqID { get; set; }
        public string UnitNo { get; set; }
        public string EmpID { get; set; }
        public double Odometer { get; set; }
        public double HourMeter { get; set; }
        public string RequestNote { get; set; }
        public string Status { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class TireRetorqueEntity
    {
        public string TireRetorqueKey { get; set; }
        public double CompletedOdometer { get; set; }
    }

    public class TireRetorqueWithEqUnitEntity : TireRetorqueEntity
    {
        public string DisplayText { get; set; }
    }

    public class EquipMeterReadingEntity
    {
        public Guid EquipMeterReadingKey { get; set; }
        public string EqID { get; set; }
        public string EmpID { get; set; }
        public string EquipmentDescription { get; set; }
        public double Odometer { get; set; }
        public double Hourmeter { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
