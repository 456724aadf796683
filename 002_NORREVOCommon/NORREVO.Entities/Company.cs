/*
 * Plain data carriers for company-level data: door access capabilities and requests, bases,
 * documents, job postings and pipe mill production runs. Only DispBaseEntity computes anything.
 */
namespace NORREVO.Entities
{
    public class DoorAccessCapabilitiesEntity
    {
        public string CapabilityID { get; set; }
        public string DoorDescription { get; set; }
        public bool AllowRemoteAccess { get; set; }
        public string Icon { get; set; }
        public string IconRemote { get; set; }
    }

    /// <summary>
    /// Pairs a door capability with a latitude and longitude.
    /// </summary>
    public class DoorAccessRequestContainer
    {
        public DoorAccessCapabilitiesEntity Capability { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class DispBaseEntity
    {
        public string BaseName { get; set; }
        public string AddressL1 { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
        public string BackPh { get; set; }
        public string WebPageAddress { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int Active { get; set; }
        public int AttPersonal { get; set; }
        /// <summary>
        /// The upper-cased first character of BaseName, or empty when BaseName is null or empty;
        /// for example, "north" gives "N".
        /// </summary>
        public string Letter => string.IsNullOrEmpty(BaseName) ? string.Empty : BaseName.Substring(0, 1).ToUpperInvariant();
    }

    public class PipelineDocumentEntity
    {
        public int PipeLineDocKey { get; set; }
        public string DocNumber { get; set; }
        public string Title { get; set; }
        public string Department { get; set; }
        public string Keywords { get; set; }
    }

    /// <summary>
    /// DatePosted is not nullable, so an unset value is DateTime.MinValue.
    /// </summary>
    public class JobPostingStub
    {
        public string PostNumber { get; set; }
        public string JobTitle { get; set; }
        public string LocationName { get; set; }
        public DateTime DatePosted { get; set; }
    }

    /// <summary>
    /// DateTimeStart, DateTimeEnd and RolledMinutes are stored separately; nothing here derives one
    /// from the others.
    /// </summary>
    public class PipeMillProductionEntity
    {
        public string NORREVORolledID { get; set; }
        public DateTime DateTimeStart { get; set; }
        public DateTime DateTimeEnd { get; set; }
        public int RolledMinutes { get; set; }
        public int NoOfPipe { get; set; }
        public double CalcLengthM { get; set; }
        public double DBWeight { get; set; }
    }
}
