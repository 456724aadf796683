/*
 * Number helpers: IsNumeric tests whether a value parses as a number or a boolean, and the Val
 * overloads convert to a number, falling back to 0.
 */
using System;
using System.Globalization;

namespace NORREVO.Common
{
    public class NumericHelper
    {
        //========================================
        public static bool IsNumeric(object expression)
        {
            if (expression == null)
                return false;

            double number;
            if (expression is string)
            {
                CultureInfo NumberCulture;
                // A leading $ switches to en-US so that, with NumberStyles.Any, the currency
                // symbol and thousands commas parse: "$1,234.50" is numeric. Other strings use the
                // invariant culture.
                if (((string)expression).StartsWith("$"))
                {
                    NumberCulture = new CultureInfo("en-US");
                }
                else
                {
                    NumberCulture = CultureInfo.InvariantCulture;
                }

                if (Double.TryParse((string)expression, NumberStyles.Any, NumberCulture, out number))
                    return true;
            }
            else if (Double.TryParse(expression.ToString(), out number))
            {
                return true;
            }

            bool theBool;
            // "True" and "false" also count as numeric.
            if (Boolean.TryParse(expression.ToString(), out theBool))
                return true;

            return false;
        }

        // ==========================================
        public static double Val(string expression)
        {
            double returnValue = 0;
            if (expression != null)
            {
                // Tries ever shorter prefixes under the current culture and keeps the first that
                // parses: "12abc" tries "12abc", "12ab" and "12a", then returns 12 for "12". A
                // failed TryParse sets returnValue to 0, so text with no numeric prefix returns 0.
                for (int i = expression.Length; i > 0; i--)
                {
                    if (Double.TryParse(expression.Substring(0, i), out returnValue))
                    {
                        break;
                    }
                }
            }
            return returnValue;
        }

        // ==========================================
        public static double Val(object expression)
        {
            if (expression == null)
                return 0;

            double number;
            if (Double.TryParse(expression.ToString(), out number))
                return number;

            bool theBool;
            // Boolean true maps to -1 and false to 0.
            if (Boolean.TryParse(expression.ToString(), out theBool))
                return theBool ? -1 : 0;

            DateTime theDate;
            // Date text yields only its day of the month.
            if (DateTime.TryParse(expression.ToString(), out theDate))
                return theDate.Day;

            return 0;
        }

        // ==========================================
        public static int Val(char expression)
        {
            int returnValue;
            // A digit character gives its value ('7' gives 7); any other character gives 0.
            if (int.TryParse(expression.ToString(), out returnValue))
                return returnValue;

            return 0;
        }
    }
}
