/*
 * Turns enum values into display text and adds one date helper. Two thread-safe caches mean the
 * reflection work for each key is done once: AttributeDescriptions gathers all
 * DescriptionAttribute texts of an enum type, and Description maps one value to its attribute text
 * or, if it has none, to its name. The EnumDescription overloads use no reflection and map three
 * specific enums through fixed switch tables. StartDateOfWeek rolls a date back to a chosen first
 * weekday.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;


namespace NORREVO.Common
{
    /// <summary>
    /// Converts an enum that defined text descriptions using the
    /// System.ComponentModel -> Description Attribute to the 
    /// text description.
    /// </summary>
    public static class EnumerationExtensions
    {
        /// <summary>
        /// Keyed by enum type and filled by AttributeDescriptions. Every caller gets the same list
        /// instance, so a caller that changes the list changes the result of every later call.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, List<string>> DescriptionCache = new ConcurrentDictionary<Type, List<string>>();

        public static List<string> AttributeDescriptions(Type genericEnumerationType)
        {
            List<string> descriptions;
            if (DescriptionCache.TryGetValue(genericEnumerationType, out descriptions)) return descriptions;

            descriptions = new List<string>();
            // Enum.GetNames orders members by underlying value. Members without a
            // DescriptionAttribute add nothing, so a position in the list need not match any enum
            // value.
            foreach (var n in Enum.GetNames(genericEnumerationType))
            {
                foreach (DescriptionAttribute att in genericEnumerationType.GetField(n).GetCustomAttributes(typeof(DescriptionAttribute), true))
                {
                    descriptions.Add(att.Description);
                }
            }
            // If two threads build the same type at once, TryAdd keeps the first list, and the
            // other caller still returns its own equal list.
            DescriptionCache.TryAdd(genericEnumerationType, descriptions);
            return descriptions;
        }


        /// <summary>
        /// Get the enum description from the enum attribute, since enums are 
        /// statically cached, and called frequently, a cachedDescriptions 
        /// dictionary caches the descriptions
        /// </summary>
        private static readonly ConcurrentDictionary<(Enum enum_, string enum_as_string), string> cachedDescriptions = new ConcurrentDictionary<(Enum enum_, string enum_as_string), string>();
        public static string Description(this Enum value)
        {
            // The key pairs the value with its text form, so a flags combination such as "A, B"
            // gets its own entry.
            if (cachedDescriptions.TryGetValue((value, $"{value}"), out var description)) return description;

            // GetField finds no field for a combined or undefined value, so those fall back to
            // their ToString text, which is also cached. Only the first DescriptionAttribute is
            // used.
            return value?.GetType()?.GetField($"{value}") is FieldInfo fieldInfo
                        && fieldInfo?.GetCustomAttributes(typeof(DescriptionAttribute), false) is DescriptionAttribute[] attributes
                        && 0 < attributes.Count()
                        && attributes[0].Description is string descriptionAttribute ?
                            cachedDescriptions[(value, $"{value}")] = descriptionAttribute
                            : cachedDescriptions[(value, $"{value}")] = $"{value}";
        }

        public static DateTime StartDateOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6. For a Thursday with a Monday start,
            // diff = 4 - 1 = 3, giving the Monday three days earlier. For a Sunday, 0 - 1 = -1 is
            // wrapped to 6, giving the previous Monday.
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            // Date drops the time of day, so the result is always midnight.
            return dt.AddDays(-1 * diff).Date;
        }


        #region Enum Helper Extensions
        /// <summary>
        /// Return the friendly description for the Field Ticket Type
        /// </summary>
        /// <param name="enumType">The type to locate</param>
        /// <returns></returns>
        public static string EnumDescription(this FieldTicketType enumType)
        {
            var desc = "";
            // desc is never assigned, so any value not listed returns it as is.
            switch (enumType)
            {
                case FieldTicketType.None:
                    return "None";
                case FieldTicketType.FieldTicket:
                    return "Field Ticket";
                case FieldTicketType.Hydrovac:
                    return "Hydro Vac";
                case FieldTicketType.BillOfLading:
                    return "Bill Of Lading";
                default:
                    return desc;
            }
        }

        /// <summary>
        /// Return the friendly description for the Field Ticket Worker Type
        /// </summary>
        /// <param name="enumType">The type to locate</param>
        /// <returns></returns>
        public static string EnumDescription(this FieldTicketWorkerType enumType)
        {
            var desc = "";
            // Values not listed leave desc at its initial value.
            switch (enumType)
            {
                case FieldTicketWorkerType.Operator:
                    desc = "Operator";
                    break;
                case FieldTicketWorkerType.Rigger:
                    desc = "Rigger";
                    break;
                case FieldTicketWorkerType.Supervisor:
                    desc = "Supervisor";
                    break;
                case FieldTicketWorkerType.Driver:
                    desc = "Driver";
                    break;
                case FieldTicketWorkerType.Other:
                    desc = "Other";
                    break;
                case FieldTicketWorkerType.None:
                    desc = "None";
                    break;
            }

            return desc;
        }

        // Extensions
        public static string EnumDescription(this FuelCardStatus input)
        {
            var desc = string.Empty;
            switch (input)
            {
                case FuelCardStatus.Active:
                    desc = "Active";
                    break;
                case FuelCardStatus.Cancelled:
                    desc = "Cancelled";
                    break;
                case FuelCardStatus.Expired:
                    desc = "Expired";
                    break;
                case FuelCardStatus.LostStolen:
                    return "Lost/Stolen";
                case FuelCardStatus.OnHold:
                    return "On Hold";
                // Any status not listed maps to "None", unlike the worker-type overload, which
                // returns its initial value.
                default:
                    return "None";
            }
            return desc;
        }
        #endregion
    }
}
