// Stand-in for DevExpress.Maui.Scheduler: a data storage whose DataSource maps the app's items to appointments through
// AppointmentMappings, and the month and agenda views that list the appointments they show and raise Tap for one.
using System.Collections;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.Scheduler
{
    public class AppointmentMappings
    {
        public string Id { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public string AllDay { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string LabelId { get; set; }
        public string StatusId { get; set; }
        public string Type { get; set; }
        public string RecurrenceInfo { get; set; }
        public string Reminder { get; set; }
    }

    public class AppointmentItem
    {
        public object Id { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public object LabelId { get; set; }
        public object StatusId { get; set; }
        public object SourceObject { get; set; }
    }

    public class AppointmentInfo
    {
        public AppointmentInfo(AppointmentItem appointment)
        {
            Appointment = appointment;
        }

        public AppointmentItem Appointment { get; }
    }

    public class SchedulerGestureEventArgs : EventArgs
    {
        public SchedulerGestureEventArgs(AppointmentInfo appointmentInfo)
        {
            AppointmentInfo = appointmentInfo;
        }

        public AppointmentInfo AppointmentInfo { get; }
    }

    public class DataSource : Element
    {
        public static readonly BindableProperty AppointmentsSourceProperty = BindableProperty.Create(nameof(AppointmentsSource), typeof(IEnumerable), typeof(DataSource));

        public IEnumerable AppointmentsSource { get => (IEnumerable)GetValue(AppointmentsSourceProperty); set => SetValue(AppointmentsSourceProperty, value); }
        public AppointmentMappings AppointmentMappings { get; set; } = new();
    }

    public class SchedulerDataStorage : Element
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(DataSource), typeof(SchedulerDataStorage), propertyChanged: SwapLogicalChild);

        public DataSource DataSource { get => (DataSource)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }

        public IReadOnlyList<AppointmentItem> Appointments
        {
            get
            {
                var map = DataSource?.AppointmentMappings ?? new AppointmentMappings();
                var items = DataSource?.AppointmentsSource?.Cast<object>() ?? Enumerable.Empty<object>();
                // The RecurrenceInfo, Type and Reminder mappings are never read here, so a
                // recurring item gives one appointment. DevExpress instead expands a recurring
                // appointment into its occurrences.
                return items.Select(i => new AppointmentItem
                {
                    Id = DXData.Get(i, map.Id),
                    Start = DXData.Get(i, map.Start) as DateTime? ?? default,
                    End = DXData.Get(i, map.End) as DateTime? ?? default,
                    AllDay = DXData.Get(i, map.AllDay) is true,
                    Subject = DXData.Get(i, map.Subject)?.ToString(),
                    Description = DXData.Get(i, map.Description)?.ToString(),
                    Location = DXData.Get(i, map.Location)?.ToString(),
                    LabelId = DXData.Get(i, map.LabelId),
                    StatusId = DXData.Get(i, map.StatusId),
                    SourceObject = i
                }).OrderBy(a => a.Start).ToList();
            }
        }
    }

    public abstract class SchedulerViewBase : View
    {
        public static readonly BindableProperty DataStorageProperty = BindableProperty.Create(nameof(DataStorage), typeof(SchedulerDataStorage), typeof(SchedulerViewBase), propertyChanged: SwapLogicalChild);
        public static readonly BindableProperty StartProperty = BindableProperty.Create(nameof(Start), typeof(DateTime), typeof(SchedulerViewBase), null, BindingMode.TwoWay,
            defaultValueCreator: b => DateTime.Today);

        public SchedulerDataStorage DataStorage { get => (SchedulerDataStorage)GetValue(DataStorageProperty); set => SetValue(DataStorageProperty, value); }
        public DateTime Start { get => (DateTime)GetValue(StartProperty); set => SetValue(StartProperty, value); }
        public IReadOnlyList<AppointmentItem> Appointments => (DataStorage?.Appointments ?? new List<AppointmentItem>()).Where(Shows).ToList();

        public event EventHandler<SchedulerGestureEventArgs> Tap;

        public void RaiseTap(int index) => Tap?.Invoke(this, new SchedulerGestureEventArgs(new AppointmentInfo(Appointments[index])));

        protected abstract bool Shows(AppointmentItem appointment);
    }

    public class MonthView : SchedulerViewBase
    {
        protected override bool Shows(AppointmentItem appointment)
        {
            var first = new DateTime(Start.Year, Start.Month, 1);
            return appointment.Start < first.AddMonths(1) && (appointment.End > first || appointment.Start >= first);
        }
    }

    public class AgendaView : SchedulerViewBase
    {
        public bool ShowNewAppointmentButton { get; set; } = true;
        public bool ShowEmptyDays { get; set; }

        protected override bool Shows(AppointmentItem appointment) => appointment.End >= Start.Date || appointment.Start >= Start.Date;
    }
}
