/*
 * Time-off requests with their approval and processing trail. Start and end dates are held as
 * text: typed accessors parse that text with the invariant culture, and the setters write it back
 * as year-month-day. A view wrapper copies a request's settable properties into itself and adds
 * display text and a read-only flag.
 */
using System.Globalization;

namespace NORREVO.Entities
{
    public class EmpVacationRequestEntity
    {
        public int EmpVacationRequestKey { get; set; }
        public string EmpID { get; set; }
        public string EmployeeName { get; set; }
        public ExplorerEmployeeType EmployeeType { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public double? DaysRequested { get; set; }
        public double? UnpaidDaysRequested { get; set; }
        public double? HourlyBankRequested { get; set; }
        public bool Bereavement { get; set; }
        public string EmployeeNote { get; set; }
        public DateTime RequestDate { get; set; }
        public VacationRequestStatus RequestStatus { get; set; }
        public bool IsNew { get; set; }
        public bool IsDeleted { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public DateTime? AccruedDate { get; set; }
        public DateTime? ApprovalDate { get; set; }
        public string ApprovalNote { get; set; }
        public string ApprovedById { get; set; }
        public string ApprovedByName { get; set; }
        public DateTime? ProcessedDate { get; set; }
        public string ProcessedById { get; set; }
        public string ProcessedByName { get; set; }
        public string ProcessingNote { get; set; }

        /// <summary>
        /// Parsed afresh on each read, giving null for null or unparseable text.
        /// </summary>
        public DateTime? StartingDate => ParseDate(StartDate);
        public DateTime? EndingDate => ParseDate(EndDate);

        /// <summary>
        /// A date is written as yyyy-MM-dd, so its time of day is lost and reading it back gives
        /// midnight; null stores null.
        /// </summary>
        public void SetStartingDate(DateTime? date) => StartDate = FormatDate(date);
        public void SetEndingDate(DateTime? date) => EndDate = FormatDate(date);

        static string FormatDate(DateTime? date) => date?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// TryParse accepts any date form the invariant culture reads, not only the one FormatDate
        /// writes.
        /// </summary>
        static DateTime? ParseDate(string text) =>
            DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
    }

    public class TimeOffRequestViewWrapper : EmpVacationRequestEntity, ICloneable
    {
        public TimeOffRequestViewWrapper()
        {
        }

        /// <summary>
        /// Copies each writable property declared on EmpVacationRequestEntity, while the wrapper's
        /// own text and read-only fields keep their defaults. The computed dates need no copy
        /// because they follow from StartDate and EndDate. A null request leaves every field at its
        /// default.
        /// </summary>
        public TimeOffRequestViewWrapper(EmpVacationRequestEntity request)
        {
            if (request != null)
            {
                foreach (var property in typeof(EmpVacationRequestEntity).GetProperties().Where(p => p.CanWrite))
                {
                    property.SetValue(this, property.GetValue(request));
                }
            }
        }

        public string TitleText { get; set; }
        public string SubText { get; set; }
        public string StatusText { get; set; }
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Shallow copy of the wrapper together with all of its inherited fields.
        /// </summary>
        public object Clone() => MemberwiseClone();
    }

    public class TimeOffRequestWrapper
    {
        public ExplorerEmployeeType EmployeeType { get; set; }
    }

    public class TimeOffRequestResponseWrapper
    {
        public bool Saved { get; set; }
        public string ErrorMessage { get; set; }
        public EmpVacationRequestEntity VacationRequest { get; set; }
    }
}
