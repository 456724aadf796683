/*
 * Exception type that carries only a message and an optional inner exception, adding no members of
 * its own, so code can catch or filter it by type alone.
 */
using System;

namespace NORREVO.Common
{
    public class PactGeneratedException : Exception
    {
        // ==========================================
        public PactGeneratedException()
        {}

        // ==========================================
        public PactGeneratedException(string message) : base(message)
        {}

        // ==========================================
        public PactGeneratedException(string message, Exception innerException) : base(message, innerException)
        {}
    }
}
