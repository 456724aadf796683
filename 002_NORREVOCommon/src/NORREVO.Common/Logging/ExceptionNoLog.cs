/*
 * Marker exception: Logging's exception overloads write nothing when this type is the logged
 * exception or one of its first four inner exceptions.
 */
using System;

namespace NORREVO.Common
{
    public class ExceptionNoLog : Exception
    {
        public ExceptionNoLog()
        {
        }

        public ExceptionNoLog(string message)
            : base(message)
        {
        }

        public ExceptionNoLog(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
