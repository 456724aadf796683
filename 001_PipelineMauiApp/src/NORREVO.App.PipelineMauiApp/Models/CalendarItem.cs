/*
 * A bindable appointment record that extends DataItem, and so its Id, with schedule, text,
 * recurrence and linking fields. Every property setter goes through SetProperty, so a bound UI is
 * told about a change only when the new value differs from the stored one. Values are kept exactly
 * as given: the int codes and the recurrence, time-zone and reminder strings are stored without
 * parsing or checks.
 */
namespace NORREVO.App.PipelineMauiApp.Models
{
    public class CalendarItem : DataItem
    {
        /// <summary>
        /// The string fields have no initializer, so they stay null until set, unlike the
        /// empty-string defaults in BasicItem.
        /// </summary>
        int appointmentType;
        bool allDay;
        DateTime start;
        DateTime end;
        string subject;
        string description;
        int status;
        int label;
        string location;
        int calendarId;
        string recurrenceInfo;
        string timeZoneId;
        string reminderInfo;
        string pactKey;
        string parentKey;

        public string ParentKey
        {
            get { return parentKey; }
            set
            {
                // The (Action)null cast selects the single-callback SetProperty overload. A bare
                // null fits both Action and Action<T, T>, so the call would not compile because it
                // is ambiguous.
                SetProperty(ref parentKey, value, (Action)null, nameof(ParentKey));
            }
        }

        public string PactKey
        {
            get { return pactKey; }
            set
            {
                SetProperty(ref pactKey, value, (Action)null, nameof(PactKey));
            }
        }

        public string ReminderInfo
        {
            get { return reminderInfo; }
            set
            {
                SetProperty(ref reminderInfo, value, (Action)null, nameof(ReminderInfo));
            }
        }

        public int AppointmentType
        {
            get { return appointmentType; }
            set
            {
                SetProperty(ref appointmentType, value, (Action)null, nameof(AppointmentType));
            }
        }

        public bool AllDay
        {
            get { return allDay; }
            set
            {
                SetProperty(ref allDay, value, (Action)null, nameof(AllDay));
            }
        }

        public DateTime Start
        {
            get { return start; }
            set
            {
                // DateTime equality compares Ticks and ignores Kind, so assigning the same instant
                // with a different Kind does not update the field and raises no PropertyChanged.
                SetProperty(ref start, value, (Action)null, nameof(Start));
            }
        }

        public DateTime End
        {
            get { return end; }
            set
            {
                // End is set independently of Start, so changing both fires two separate
                // notifications, one per property, in the order the caller sets them.
                SetProperty(ref end, value, (Action)null, nameof(End));
            }
        }

        public string Subject
        {
            get { return subject; }
            set
            {
                SetProperty(ref subject, value, (Action)null, nameof(Subject));
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                SetProperty(ref description, value, (Action)null, nameof(Description));
            }
        }

        public int Status
        {
            get { return status; }
            set
            {
                SetProperty(ref status, value, (Action)null, nameof(Status));
            }
        }

        public int Label
        {
            get { return label; }
            set
            {
                SetProperty(ref label, value, (Action)null, nameof(Label));
            }
        }

        public string Location
        {
            get { return location; }
            set
            {
                SetProperty(ref location, value, (Action)null, nameof(Location));
            }
        }

        public int CalendarId
        {
            get { return calendarId; }
            set
            {
                SetProperty(ref calendarId, value, (Action)null, nameof(CalendarId));
            }
        }

        public string RecurrenceInfo
        {
            get { return recurrenceInfo; }
            set
            {
                SetProperty(ref recurrenceInfo, value, (Action)null, nameof(RecurrenceInfo));
            }
        }

        public string TimeZoneId
        {
            get { return timeZoneId; }
            set
            {
                SetProperty(ref timeZoneId, value, (Action)null, nameof(TimeZoneId));
            }
        }
    }
}
