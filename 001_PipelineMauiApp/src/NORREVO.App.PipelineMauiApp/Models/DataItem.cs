/*
 * Adds an integer Id to the change-notifying base; setting an equal Id raises no PropertyChanged.
 */
namespace NORREVO.App.PipelineMauiApp.Models
{
    public class DataItem : NotificationObject
    {
        private int id;

        public int Id
        {
            get { return id; }
            set
            {
                SetProperty(ref id, value, (Action)null, nameof(Id));
            }
        }
    }
}
