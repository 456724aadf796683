/*
 * Hooks a listener onto the shared logging trace source, logs a plain entry and two exceptions,
 * then checks the entries that arrived. A GUID tag keeps only this test's entries, because the
 * trace source is static and other code may log at the same time.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using NORREVO.Common;
using Xunit;

namespace NORREVO.Pipeline.Tests.Common
{
    public class LoggingTests
    {
        /// <summary>
        /// Keeps every data object traced to it as a logging entity and ignores plain text writes.
        /// </summary>
        private sealed class Capture : TraceListener
        {
            public readonly ConcurrentQueue<PactLoggingEntity> Entries = new ConcurrentQueue<PactLoggingEntity>();

            public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
            {
                Entries.Enqueue((PactLoggingEntity)data);
            }

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
            }
        }

        [Fact]
        public void LogEntriesReachTheTraceSource()
        {
            string tag = Guid.NewGuid().ToString();
            var capture = new Capture();
            // The listener is removed in finally so it does not stay on the static source for
            // later tests.
            Logging.PactTraceSource.Listeners.Add(capture);
            try
            {
                // The 150-character description is expected back cut to 100 characters.
                Logging.Log(tag, Logging.LogTypeScheduledJob, "jdoe", new string('d', 150));
                // An exception becomes an error entry: its message is the description and the
                // inner message lands in LogInfo.
                Logging.Log(new Exception("outer " + tag, new InvalidOperationException("inner cause")), "jdoe");
                // An exception whose inner exception is ExceptionNoLog produces no entry, which is
                // why only two are expected.
                Logging.Log(new Exception(tag, new ExceptionNoLog("quiet")));
            }
            finally
            {
                Logging.PactTraceSource.Listeners.Remove(capture);
            }

            var mine = capture.Entries.Where(e => e.LogInfo.Contains(tag)).ToList();
            Assert.Equal(2, mine.Count);
            // The queue keeps arrival order, so index 0 is the first Log call.
            Assert.Equal((Logging.LogTypeScheduledJob, "jdoe", new string('d', 100)), (mine[0].LogType, mine[0].LogUser, mine[0].LogDescription));
            Assert.Equal((Logging.LogTypeError, "jdoe", "outer " + tag), (mine[1].LogType, mine[1].LogUser, mine[1].LogDescription));
            Assert.Contains("inner cause", mine[1].LogInfo);
        }
    }
}
