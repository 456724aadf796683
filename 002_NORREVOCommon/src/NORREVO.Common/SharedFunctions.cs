/*
 * Static helpers that turn the query enums into display text, build report header strings from the
 * current local time and the entry assembly's file version, and assemble equipment display names
 * and prefixed ticket numbers. Each method stands alone and keeps no state, and the blank checks
 * come from StringExtensions.
 */
using System;
using NORREVO.Common.Properties;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Diagnostics;

namespace NORREVO.Common
{
    public class SharedFunctions
    {
        public static string QueryInvoiceStatusText(QueryInvoiceStatus value)
        {
            // Values outside the enum give an empty string.
            switch (value)
            {
                case QueryInvoiceStatus.AlreadyInvoiced:
                    return "Already Invoiced";
                case QueryInvoiceStatus.NeedToInvoice:
                    return "Need To Invoice";
                case QueryInvoiceStatus.Both:
                    return "Both";
                default:
                    return "";
            }
        }

        public static string QueryDateRangeText(QueryDateRange value)
        {
            switch (value)
            {
                case QueryDateRange.LastThreeMonths:
                    return "Last Three Months";
                case QueryDateRange.LastSixMonths:
                    return "Last Six Months";
                // LastOneYear is shown as "Last Full Year", not "Last One Year".
                case QueryDateRange.LastOneYear:
                    return "Last Full Year";
                case QueryDateRange.LastTwoYears:
                    return "Last Two Years";
                case QueryDateRange.LastThreeYears:
                    return "Last Three Years";
                case QueryDateRange.LastFourYears:
                    return "Last Four Years";
                case QueryDateRange.All:
                    return "All";
                default:
                    return "";
            }
        }

        public static string PrintedOnDateTimeString()
        {
            // Takes the local time, formatted by the RenderPactDateTimeFormat extension on
            // DateTime.
            return string.Format("Printed on: {0}", DateTime.Now.RenderPactDateTimeFormat());
        }

        public static string SoftwareVersionString()
        {
            // Reads the file version of the entry assembly's file on disk, not the version of this
            // library.
            return string.Format("Software Version: {0}", FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion.ToString());
        }

        public static string ReplaceDashesWith(string input, string replacement)
        {
            // Every hyphen is replaced, so "12-34-5" with "/" gives "12/34/5".
            return Regex.Replace(input, "[-]", replacement);
        }

        public static string DateStringInPactFormat()
        {
            // The inner Format passes the braces as arguments to build "Report Printed Date:
            // {0:MMM dd, yyyy}", which the outer Format then fills with the local time.
            return string.Format(string.Format("Report Printed Date: {0}0:{2}{1}", "{", "}", "MMM dd, yyyy"), DateTime.Now);
        }

        public static string DateTimeStringInPactFormat()
        {
            // Same pattern with a 12-hour clock: hh is the hour and tt is the AM or PM designator.
            return string.Format(string.Format("Report Printed Date: {0}0:{2}{1}", "{", "}", "MMM dd, yyyy hh:mm tt"), DateTime.Now);
        }

        public static string EquipmentDisplayName(string NORREVOUnitNo, string VehicleDescription, string VehicleYear)
        {
            // Joins the non-blank parts with hyphens in the fixed order unit number, description,
            // year, so "T12", a blank description and "2015" give "T12-2015". The fallback text is
            // returned only when all three parts are blank.
            if (NORREVOUnitNo.IsNotNullOrEmptyOrWhitespace() && VehicleDescription.IsNotNullOrEmptyOrWhitespace() && VehicleYear.IsNotNullOrEmptyOrWhitespace())
            {
                return string.Format("{0}-{1}-{2}", NORREVOUnitNo, VehicleDescription, VehicleYear);
            }
            else if (NORREVOUnitNo.IsNotNullOrEmptyOrWhitespace() && VehicleDescription.IsNotNullOrEmptyOrWhitespace())
            {
                return string.Format("{0}-{1}", NORREVOUnitNo, VehicleDescription);
            }
            else if (NORREVOUnitNo.IsNotNullOrEmptyOrWhitespace() && VehicleYear.IsNotNullOrEmptyOrWhitespace())
            {
                return string.Format("{0}-{1}", NORREVOUnitNo, VehicleYear);
            }
            else if (VehicleDescription.IsNotNullOrEmptyOrWhitespace() && VehicleYear.IsNotNullOrEmptyOrWhitespace())
            {
                return string.Format("{0}-{1}", VehicleDescription, VehicleYear);
            }
            else if (NORREVOUnitNo.IsNotNullOrEmptyOrWhitespace())
            {
                return string.Format("{0}", NORREVOUnitNo);
            }
            else if (VehicleDescription.IsNotNullOrEmptyOrWhitespace())
            {
                return string.Format("{0}", VehicleDescription);
            }
            else if (VehicleYear.IsNotNullOrEmptyOrWhitespace())
            {
                return string.Format("{0}", VehicleYear);
            }
            else
            {
                return "No perceptible name";
            }
        }

        public static string PropertlyFormatFieldTicketNumber(string ticketNumber, FieldTicketType TicketType)
        {
            // Adds FT, BL or HV unless the number already starts with it, so "123" as a field
            // ticket becomes "FT123" and "FT123" stays as it is. The prefix test is
            // case-sensitive, so "ft123" becomes "FTft123".
            string output = ticketNumber;

            switch (TicketType)
            {
                case FieldTicketType.FieldTicket:
                    if(!ticketNumber.StartsWith("FT"))
                    {
                        output = string.Format("FT{0}", ticketNumber);
                    }
                    break;
                case FieldTicketType.BillOfLading:
                    if (!ticketNumber.StartsWith("BL"))
                    {
                        output = string.Format("BL{0}", ticketNumber);
                    }
                    break;
                case FieldTicketType.Hydrovac:
                    if (!ticketNumber.StartsWith("HV"))
                    {
                        output = string.Format("HV{0}", ticketNumber);
                    }
                    break;
                // None throws, so a ticket cannot be saved without a type; values outside the enum
                // return the number unchanged.
                case FieldTicketType.None:
                    throw new Exception("The ticket type has not been set.  The ticket cannot be saved without a ticket type.");
            }

            return output;
        }

    }
}
