/*
 * One log record, mapped by Dapper.Contrib to the PACTLogging table. Members marked [Computed] are
 * not written to the table. LogInfoWithFixedLineSpacing turns each \n not preceded by \r into
 * \r\n, so "a\nb\r\nc" becomes "a\r\nb\r\nc", and it throws if LogInfo is null.
 */
using Dapper.Contrib.Extensions;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace NORREVO.Common
{
    [Table("PACTLogging")]
    public class PactLoggingEntity
    {
        /// <summary>
        /// ExplicitKey tells Dapper.Contrib that the code supplies this value and the database does
        /// not generate it.
        /// </summary>
        [ExplicitKey]
        public Guid LoggingKey { get; set; }

        /// <summary>
        /// Defaults use local time, not UTC.
        /// </summary>
        public DateTime LogTime { get; set; } = DateTime.Now;

        public string LogType { get; set; } = string.Empty;

        public string LogUser { get; set; } = string.Empty;

        public string ExtraString { get; set; } = string.Empty;

        public string ExtraString2 { get; set; } = string.Empty;

        public string LogDescription { get; set; }

        public DateTime ExtraTime { get; set; } = DateTime.Now;

        public DateTime ExtraTime2 { get; set; } = DateTime.Now;

        public double ExtraNumber { get; set; }

        public double ExtraNumber2 { get; set; }

        public string LogInfo { get; set; } = string.Empty;

        //--------------------
        [Computed]
        public string LogInfoWithFixedLineSpacing => Regex.Replace(LogInfo, @"(?<!\r)\n", "\r\n");

        //--------------------
        [Computed]
        public List<string> FilesToAttach { get; set; } 

        [Computed]
        public bool DeleteFilesAfterLogging { get; set; } = true;


        //--------------------------------------
        public PactLoggingEntity()
        {
            this.FilesToAttach = new List<string>();
        }

        //--------------------------------------
        public override string ToString()
        {
            // TraceListener.TraceData formats an object with ToString, so text listeners on
            // Logging's trace source receive this XML.
            return SerializationUtils.SerializeToXmlString<PactLoggingEntity>(this);
        }
    }
}
