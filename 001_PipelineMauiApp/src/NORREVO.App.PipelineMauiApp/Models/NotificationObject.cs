/*
 * Base class for bindable models. SetProperty writes a backing field and raises PropertyChanged
 * only when the value actually changes, naming the caller's member unless another name is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NORREVO.App.PipelineMauiApp.Models
{
    public class NotificationObject : INotifyPropertyChanged
    {
        protected bool SetProperty<T>(ref T backingStore, T value, Action onChanged = null, [CallerMemberName] string propertyName = "")
        {
            // EqualityComparer<T>.Default uses T's own equality. An equal value returns false,
            // leaving the field untouched with no callback and no event.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// This overload passes the callback both the old and the new value. The callback runs
        /// after the field is written but before PropertyChanged fires.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, Action<T, T> onChanged, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            T oldValue = backingStore;
            backingStore = value;
            onChanged?.Invoke(oldValue, value);
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
