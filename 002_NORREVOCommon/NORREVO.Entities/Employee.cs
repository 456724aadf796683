/*
 * Data carriers for employees: the full profile, editable contact details, app capability flags,
 * stubs, contacts, courses, and landing-page requests and results. None of them has behaviour; the
 * only set-up is LandingPageResult starting with an empty Items list.
 */
namespace NORREVO.Entities
{
    /// <summary>
    /// Full profile: names, logins, home address and phones, and two emergency contacts with two
    /// phone numbers each.
    /// </summary>
    public class PipelineEmployeeEntity
    {
        public string EmployeeID { get; set; }
        public string Name { get; set; }
        public string CommonName { get; set; }
        public string LegalFirstName { get; set; }
        public string LegalLastName { get; set; }
        public string DomainLogin { get; set; }
        public string WorkEmail { get; set; }
        public string HomeAddress { get; set; }
        public string HomeCity { get; set; }
        public string HomeProv { get; set; }
        public string HomePostalCode { get; set; }
        public string HomeEmail { get; set; }
        public string HomePhone { get; set; }
        public string HomeCell { get; set; }
        public string Emergency1ContactName { get; set; }
        public string Emergency1ContactRelation { get; set; }
        public string Emergency1ContactPhone1 { get; set; }
        public string Emergency1ContactPhone2 { get; set; }
        public string Emergency2ContactName { get; set; }
        public string Emergency2ContactRelation { get; set; }
        public string Emergency2ContactPhone1 { get; set; }
        public string Emergency2ContactPhone2 { get; set; }
    }

    /// <summary>
    /// Editable subset of the profile under different names. The C1 and C2 groups have the same
    /// shape as the two emergency contacts, and nothing here maps between the classes.
    /// </summary>
    public class EmployeeInfoUpdateDataEntity
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string Province { get; set; }
        public string PostalCode { get; set; }
        public string PersonalEmail { get; set; }
        public string HomePhone { get; set; }
        public string HomeCell { get; set; }
        public string C1Name { get; set; }
        public string C1Relation { get; set; }
        public string C1PhoneNo { get; set; }
        public string C1PhoneNo2 { get; set; }
        public string C2Name { get; set; }
        public string C2Relation { get; set; }
        public string C2PhoneNo { get; set; }
        public string C2PhoneNo2 { get; set; }
    }

    /// <summary>
    /// Mostly bool flags, plus an int AndroidVersionCode and a string FirstNameLastName.
    /// </summary>
    public class PipelineCapabilitiesEntity
    {
        public int AndroidVersionCode { get; set; }
        public bool Contacts { get; set; }
        public bool Developer { get; set; }
        public bool DoorAccess { get; set; }
        public bool ErrAvailable { get; set; }
        public string FirstNameLastName { get; set; }
        public bool GPS { get; set; }
        public bool Inventory { get; set; }
        public bool IsSupervisor { get; set; }
        public bool IsTimeApprover { get; set; }
        public bool MyCalendar { get; set; }
        public bool PartsRequestAvailable { get; set; }
        public bool PipeMill { get; set; }
        public bool ShowSafety { get; set; }
        public bool Timesheets { get; set; }
        public bool VacationRequests { get; set; }
        public bool ViewBidInfo { get; set; }
        public bool ViewCoilAndHeat { get; set; }
        public bool ViewSchedule { get; set; }
    }

    /// <summary>
    /// Minimal employee reference: an id and a display name.
    /// </summary>
    public class EmployeeStubEntity
    {
        public string EmpID { get; set; }
        public string DisplayFirstOrCommonLast { get; set; }
    }

    /// <summary>
    /// Read by ContactsViewModel: a blank Phone or Email makes it show an alert instead of dialing
    /// or composing.
    /// </summary>
    public class PipelineContactEntity
    {
        public string EmpID { get; set; }
        public string Name { get; set; }
        public string JobTitle { get; set; }
        public string Department { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// Used by CertificationsViewModel. A null CompletedDate means not completed, and a null
    /// ExpiryDate sorts last and never counts as expiring. HasCertificate gates the download, and
    /// EmployeeCourseKey is sent as a string id.
    /// </summary>
    public class EmployeeCourseEntity
    {
        public int EmployeeCourseKey { get; set; }
        public string CourseName { get; set; }
        public string CustomerName { get; set; }
        public bool Required { get; set; }
        public DateTime? CompletedDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public bool HasCertificate { get; set; }
    }

    public class LandingPageRequest
    {
        public string DeviceDescription { get; set; }
        public string AppVersion { get; set; }
        /// <summary>
        /// Phone and Android share value 0, and Tablet and iOS share 1, so the field cannot tell
        /// the aliases apart.
        /// </summary>
        public PipelineClientType PipelineClient { get; set; }
    }

    public class LandingPageResult
    {
        /// <summary>
        /// Starts as an empty list, so a new result has a non-null Items unless null is assigned.
        /// </summary>
        public List<LandingPageEntity> Items { get; set; } = new List<LandingPageEntity>();
    }

    public class LandingPageEntity
    {
        public string Department { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string IconGoogle { get; set; }
        /// <summary>
        /// Chooses among Browser, Button and QuickLink.
        /// </summary>
        public LandingPageType LandingType { get; set; }
        public string Navigation { get; set; }
    }
}
