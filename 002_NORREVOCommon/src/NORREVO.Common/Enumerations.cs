/*
 * Declares the enumerations the library shares for attachments, date-range queries, employees,
 * field tickets and invoice queries. No member sets an explicit value, so each takes its position
 * counted from zero, and reordering or inserting members changes the numbers of every member after
 * it.
 */
namespace NORREVO.Common
{
    public enum AttachmentsEntityType
    {
        /// <summary>
        /// None is first, so it is the value 0 and the default of an uninitialised field of this
        /// type.
        /// </summary>
        None,

        FieldTicket,

        JobInfo,

        HeatDocument,

        Certification,

        PipelineDocument,

        ErrPicture,

        Invoicing,

        Equipment,

        Messages,

        HRInfo,

        MobileData,
        
        Permits,

        NCR,
        SecureCert,
        
        Reports,

        ProjectManagement,

        Receipts,

        Covid,
    }

    public enum AttachmentsType
    {
        ManagedFile,

        UNCFile,

        URL
    }

    public enum DateRangeQueryType
    {
        NormalRange,

        SingleDay,

        AllFuture,

        AllPast,
    }

    public enum EmployeeWorkingStatus
    {
        Working,

        PartTime,

        Contract,

        MaternityLeave,

        School,

        LeaveOfAbsence,

        NoLongerWorking
    }

    public enum FieldTicketExportStatus
    {
        None,
            
        Exported,

        PartiallyVerified,

        Verified
    }

    public enum FieldTicketInstallType
    {
        None,

        AddOnSpliced,

        Battered,

        Hauling,

        InstallLater,

        SupplyOnly,

        Vertical,

        IsReturn
    }

    /// <summary>
    /// SharedFunctions.PropertlyFormatFieldTicketNumber adds a prefix for each of these types
    /// except None, which makes it throw.
    /// </summary>
    public enum FieldTicketType
    {
        None,
        
        FieldTicket,

        BillOfLading,

        Hydrovac
    }
    
    public enum FieldTicketWorkerType
    {
        None,

        Operator,

        Rigger,

        Supervisor,

        Driver,

        Other
    }
}

namespace NORREVO.Common
{
    /// <summary>
    /// SharedFunctions.QueryInvoiceStatusText turns each member into display text.
    /// </summary>
    public enum QueryInvoiceStatus
    {
        AlreadyInvoiced,

        NeedToInvoice,

        Both
    }

    /// <summary>
    /// SharedFunctions.QueryDateRangeText gives the display text, and LastOneYear is shown as "Last
    /// Full Year".
    /// </summary>
    public enum QueryDateRange
    {
        LastThreeMonths,

        LastSixMonths,

        LastOneYear,

        LastTwoYears,

        LastThreeYears,

        LastFourYears,

        All
    }
}
