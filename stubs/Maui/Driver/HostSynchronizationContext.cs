// Stands in for the phone's UI thread: one queue of posted work that the host pumps on its own thread, a count of the
// async void handlers still running, and a count of the HTTP requests in flight, so the host knows when the app has settled.
using System.Collections.Concurrent;
using System.Diagnostics;

namespace Microsoft.Maui.Controls.Hosting
{
    public sealed class HostSynchronizationContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback Callback, object State)> _queue = new();
        readonly AutoResetEvent _signal = new(false);
        int _operations;

        static HostSynchronizationContext()
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        public int Operations => Volatile.Read(ref _operations);
        public static int Requests => Volatile.Read(ref HttpWatch.Pending);
        public bool Busy => !_queue.IsEmpty || Operations > 0 || Requests > 0;

        /// <summary>
        /// Unlike the base SynchronizationContext, which hands posted work to the thread pool, work
        /// waits in this queue until RunPending is called; CreateCopy likewise returns this
        /// instance rather than a new one.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Enqueue((d, state));
            _signal.Set();
        }

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
            _signal.Set();
        }

        public bool RunPending(Action<Exception> onError)
        {
            var ran = false;
            while (_queue.TryDequeue(out var work))
            {
                ran = true;
                try
                {
                    work.Callback(work.State);
                }
                catch (Exception ex)
                {
                    onError(ex);
                }
            }
            return ran;
        }

        public void Wait(int milliseconds) => _signal.WaitOne(milliseconds);

        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public static int Pending;

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(this, (name, a, b) => name.StartsWith("System.Net.Http.HttpRequestOut"));
                }
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key.EndsWith(".Start"))
                {
                    Interlocked.Increment(ref Pending);
                }
                else if (value.Key.EndsWith(".Stop"))
                {
                    Interlocked.Decrement(ref Pending);
                }
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
