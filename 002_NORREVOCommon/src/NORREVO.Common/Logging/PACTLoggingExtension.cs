/*
 * Base for the type assigned to Logging.LoggingExtensionType, which Logging creates through its
 * public parameterless constructor.
 */
using System;

namespace NORREVO.Common
{
    public abstract class PACTLoggingExtension
    {
        public abstract string AddExtraInformation(PactLoggingEntity logEntity);

        public abstract void AdditionalExceptionLogging(Exception ex);
    }
}
