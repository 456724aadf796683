/*
 * Formats a DateTime in the current culture as abbreviated month, two-digit day, year and 12-hour
 * time with an AM/PM designator.
 */
using System;

namespace NORREVO.Common
{
    public static class DateTimeExtensions
    {
        public static string RenderPactDateTimeFormat(this DateTime input)
        {
            return input.ToString("MMM dd, yyyy hh:mm tt");
        }
    }
}
