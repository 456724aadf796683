/*
 * Builds PactLoggingEntity records and hands each one to a shared TraceSource named "Pact3Trace",
 * which passes it to whatever listeners are attached. Every Log overload fills a fresh entity from
 * CreateLoggingEntity and ends in Log(PactLoggingEntity), which cuts the description to 100
 * characters, traces, flushes and swallows any failure. The exception overloads first skip chains
 * marked with ExceptionNoLog, then flatten the messages and the stack trace. Two of them also
 * create the optional LoggingExtensionType, once before writing and once after. The only state
 * shared across calls is the lazily created trace source and the extension type.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace NORREVO.Common
{
    public class Logging
    {
        public const string TraceCategory = "Pact3Trace";
        public const string LogTypeGeneral = "General";
        public const string LogTypeScheduledJob = "ScheduledJob";
        public const string LogTypeError = "Error";
        
        /// <summary>
        /// Optional type set by the host. It must derive from PACTLoggingExtension and have a
        /// public parameterless constructor; otherwise the extension calls fail silently.
        /// </summary>
        public static Type LoggingExtensionType = null;

        private static TraceSource _PactTraceSource;

        public static TraceSource PactTraceSource
        {
            get
            {
                // Created on first access with SourceLevels.All, so the source itself filters out
                // no event type.
                if (_PactTraceSource == null)
                {
                    _PactTraceSource = new TraceSource(TraceCategory, SourceLevels.All);
                }
                return _PactTraceSource;
            }
        }

        /// <summary>
        /// Output is the outer message, then each inner message on its own line from outermost to
        /// innermost, then only the outer exception's stack trace. An exception that was never
        /// thrown has a null StackTrace, which appends nothing.
        /// </summary>
        public static string ExceptionToString(Exception ex)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(ex.Message);

            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
            {
                sb.AppendLine(inner.Message);
            }

            sb.Append(ex.StackTrace);
            return sb.ToString();
        }

        /// <summary>
        /// Starting values for every Log overload: type General, local current time and empty text
        /// fields. LoggingKey, the extra times and the extra numbers keep the entity's own
        /// defaults.
        /// </summary>
        public static PactLoggingEntity CreateLoggingEntity()
        {
            return new PactLoggingEntity()
            {
                LogType = LogTypeGeneral
                ,LogTime = DateTime.Now
                ,LogUser = ""
                ,ExtraString = ""
                ,ExtraString2 = ""
                ,LogInfo = ""
                ,LogDescription = ""
            };
        }
    
        public static void Log(string logInfo)
        {
            PactLoggingEntity pactLoggingEntity = CreateLoggingEntity();
            pactLoggingEntity.LogInfo = logInfo;
            Log(pactLoggingEntity);
        }

        public static void Log(string logInfo, string logType)
        {
            PactLoggingEntity pactLoggingEntity = CreateLoggingEntity();
            pactLoggingEntity.LogInfo = logInfo;
            pactLoggingEntity.LogType = logType;
            Log(pactLoggingEntity);
        }

        public static void Log(string logInfo, string logType, string logUser)
        {
            PactLoggingEntity pactLoggingEntity = CreateLoggingEntity();
            pactLoggingEntity.LogInfo = logInfo;
            pactLoggingEntity.LogType = logType;
            pactLoggingEntity.LogUser = logUser;
            Log(pactLoggingEntity);
        }

        public static void Log(string logInfo, string logType, string logUser, string logDescription)
        {
            PactLoggingEntity pactLoggingEntity = CreateLoggingEntity();
            pactLoggingEntity.LogInfo = logInfo;
            pactLoggingEntity.LogType = logType;
            pactLoggingEntity.LogUser = logUser;
            pactLoggingEntity.LogDescription = logDescription;
            Log(pactLoggingEntity);
        }

        public static void Log(string loginfo, string logType, string logDescription, string extraString, string extraString2, DateTime extraTime, DateTime extraTime2, double extraNumber, double extraNumber2)
        {
            PactLoggingEntity pactLoggingEntity = CreateLoggingEntity();

            pactLoggingEntity.LogInfo = loginfo;
            pactLoggingEntity.LogType = logType;
            pactLoggingEntity.ExtraString = extraString;
            pactLoggingEntity.ExtraString2 = extraString2;
            pactLoggingEntity.ExtraTime = extraTime;
            pactLoggingEntity.ExtraTime2 = extraTime2;
            pactLoggingEntity.ExtraNumber = extraNumber;
            pactLoggingEntity.ExtraNumber2 = extraNumber2;

            Log(pactLoggingEntity);
        }

        /// <summary>
        /// LogDescription longer than 100 characters is cut to its first 100 on the caller's own
        /// entity. Every entry is traced as TraceEventType.Error with id 1 whatever its LogType, so
        /// the severity lives only in the entity's LogType field. Flushing after each entry pushes
        /// it through buffered listeners at once. A null entity or a failing listener is swallowed,
        /// so logging never throws to the caller.
        /// </summary>
        public static void Log(PactLoggingEntity logEntity)
        {
            try
            {
                if(logEntity.LogDescription != null && logEntity.LogDescription.Length > 100)
                {
                    logEntity.LogDescription = logEntity.LogDescription.Substring(0, 100);
                }

                PactTraceSource.TraceData(TraceEventType.Error, 1, logEntity); 
                PactTraceSource.Flush(); 
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Checks the exception and at most four inner exceptions (five passes), so an
        /// ExceptionNoLog nested deeper than that is not detected. Null input returns false.
        /// </summary>
        private static bool ContainsNoLogException(Exception ex)
        {
            int passes = 0;

            Exception currentEx = ex;
            
            try
            {
                while (passes < 5 && currentEx != null)
                {
                    if (currentEx is ExceptionNoLog)
                        return true;

                    passes += 1;
                    currentEx = currentEx.InnerException;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// The extension sees the entity before it is written and the exception after. The string
        /// GetExtendedLogInformation returns is not used here.
        /// </summary>
        public static void Log(Exception ex)
        {
            if (ContainsNoLogException(ex))
                return;

            PactLoggingEntity pactLoggingEntity = CreateLoggingEntity();
            pactLoggingEntity.LogType = LogTypeError;
            pactLoggingEntity.LogDescription = ex.Message;
            pactLoggingEntity.LogInfo = ExceptionToString(ex);

            GetExtendedLogInformation(pactLoggingEntity);

            Log(pactLoggingEntity);

            AdditionalExceptionLogging(ex);
        }

        public static void Log(Exception ex, string userName)
        {
            if (ContainsNoLogException(ex))
                return;

            PactLoggingEntity pactLoggingEntity = CreateLoggingEntity();
            pactLoggingEntity.LogType = LogTypeError;
            pactLoggingEntity.LogUser = userName;
            pactLoggingEntity.LogDescription = ex.Message;
            pactLoggingEntity.LogInfo = ExceptionToString(ex);

            GetExtendedLogInformation(pactLoggingEntity);

            Log(pactLoggingEntity);

            AdditionalExceptionLogging(ex);
        }

        /// <summary>
        /// A new extension instance is built on each call. A missing public parameterless
        /// constructor (GetConstructor returns null), a constructor that throws, or a type that is
        /// not a PACTLoggingExtension all end in the catch and yield an empty string.
        /// </summary>
        public static string GetExtendedLogInformation(PactLoggingEntity logEntity)
        {
            try
            {
                object lodObj;
                if (LoggingExtensionType != null)
                {
                    lodObj = LoggingExtensionType.GetConstructor(new Type[] { }).Invoke(new object[] { });
                    
                    if (lodObj != null)
                    {
                        PACTLoggingExtension lodObjAsInterface = (PACTLoggingExtension)lodObj;
                        return lodObjAsInterface.AddExtraInformation(logEntity);
                    }
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates its own separate extension instance in the same way; any error, including one
        /// thrown by the extension, is swallowed.
        /// </summary>
        public static void AdditionalExceptionLogging(Exception ex)
        {
            try {
                object lodObj;
                
                if (LoggingExtensionType != null)
                {
                    lodObj = LoggingExtensionType.GetConstructor(new Type[] { }).Invoke(new object[] { });
                    
                    if(lodObj != null)
                    {
                        PACTLoggingExtension lodObjAsInterface = (PACTLoggingExtension)lodObj;
                        lodObjAsInterface.AdditionalExceptionLogging(ex);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the log type from the caller and, unlike the other two exception overloads, calls
        /// neither extension hook.
        /// </summary>
        public static void Log(Exception ex, string logType, string userName)
        {
            if (ContainsNoLogException(ex))
                return;

            PactLoggingEntity pactLoggingEntity = CreateLoggingEntity();
            pactLoggingEntity.LogType = logType;
            pactLoggingEntity.LogUser = userName;
            pactLoggingEntity.LogDescription = ex.Message;
            pactLoggingEntity.LogInfo = ExceptionToString(ex);
            Log(pactLoggingEntity);
        }
    }
}
