/*
 * Extension and static helpers that reshape strings for display, file names, phone numbers and SQL
 * LIKE patterns, plus fixed-width number formatting. The methods keep no state. The
 * null-or-whitespace checks near the end are used by JustNumbers and CanadianFormatPhone,
 * BuildFormaterString builds the zero runs both PadNumber overloads need, and CanadianFormatPhone
 * calls FormatPhoneString before splitting the digits into groups.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace NORREVO.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// Keeps only characters for which Char.IsDigit is true, so "(780) 555-1234" becomes
        /// "7805551234". Null, empty or whitespace-only input gives an empty string.
        /// </summary>
        public static string JustNumbers(this string input)
        {
            StringBuilder formatted = new StringBuilder();

            if (input.IsNotNullOrEmptyOrWhitespace())
            {
                foreach (char c in input)
                {
                    if (Char.IsDigit(c))
                    {
                        formatted.Append(c);
                    }
                }

                return formatted.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        // https://stackoverflow.com/questions/6758466/how-can-i-use-regex-with-padleft
        public static string PadNumbers(this string input, int numberOfPadding = 6)
        {
            // Left-pads every run of digits to numberOfPadding with zeros, so "A7B12" becomes
            // "A000007B000012". Runs that are already that long or longer are left as they are.
            return Regex.Replace(input, "[0-9]+", match => match.Value.PadLeft(numberOfPadding, '0'));
        }

        public static string RemoveLetters(this string input)
        {
            // Only ASCII letters match, so accented letters and all other characters stay.
            Regex pattern = new Regex("[a-zA-Z]");
            return pattern.Replace(input, "");
        }

        public static string MaxLength(this string input, int maxLength)
        {
            // Input longer than maxLength is cut to its first maxLength characters; shorter input
            // is returned unchanged.
            if (input.Length > maxLength)
            {
                return input.Substring(0, maxLength);
            }
             return input;
        }

        public static string DealWithMissingLineFeeds(this string stringToCheck)
        {
            if (!string.IsNullOrEmpty(stringToCheck))
            {
                // Bare "\n" is expanded to "\r\n" only when the string holds no
                // Environment.NewLine at all. A string with even one such break is left alone,
                // even if its other breaks are bare, and where Environment.NewLine is "\n" any
                // string with a line break is returned unchanged.
                if (!stringToCheck.Contains(Environment.NewLine))
                {
                    return stringToCheck.Replace("\n", "\r\n");
                }
            }

            return stringToCheck;
        }
        public static string PadNumber(this int input, int prefixCount, int suffixCount)
        {
            string formatString = string.Empty;

            // With prefixCount 3 and suffixCount 2 the format is "000.00", so 5 renders as
            // "005.00". A longer number is not cut: 12345 gives "12345.00".
            formatString = BuildFormaterString(prefixCount, '0');

            // With both counts zero the format string is empty, which gives the general format.
            if (suffixCount > 0)
            {
                formatString += ".";
                formatString += BuildFormaterString(suffixCount, '0');
            }

            return input.ToString(formatString);
        }

        public static string First(this string input, int numberofChars)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            // Returns at most numberofChars leading characters, and null or empty input gives an
            // empty string.
            if (input.Length <= numberofChars)
            {
                return input;
            }
            else
            {
                return input.Substring(0, numberofChars);
            }
        }

        public static string PadNumber(this double input, int prefixCount, int suffixCount)
        {
            string formatString = string.Empty;

            // The format is built as in the int overload, and the value is rounded to suffixCount
            // decimals, so 3.14159 with counts 2 and 2 gives "03.14".
            formatString = BuildFormaterString(prefixCount, '0');

            if (suffixCount > 0)
            {
                formatString += ".";
                formatString += BuildFormaterString(suffixCount, '0');
            }

            return input.ToString(formatString);
        }

        public static string ValidFileNameString(this string input)
        {
            string invalidChars;
            // The removed set is the platform's invalid file-name and path characters plus |, ?
            // and &. They are escaped so that none of them closes the character class or forms a
            // range.
            invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()) + "|?&";

            Regex removeChars = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));

            string stringALittleSmaller = removeChars.Replace(input, "").Trim();

            // Throws when the input held nothing but removed characters or whitespace, instead of
            // returning an empty name.
            if (string.IsNullOrEmpty(stringALittleSmaller))
            {
                throw new Exception("Invalid Blank FileName");
            }

            return stringALittleSmaller;
        }

        private static string BuildFormaterString(int charCount, char ch)
        {
            StringBuilder formatString = new StringBuilder();

            // Returns charCount copies of ch; a count of zero or less gives an empty string.
            for (int x = 1; x <= charCount; x++)
            {
                formatString.Append(ch);
            }

            return formatString.ToString();
        }

        public static string FixPhoneNumber(this string input)
        {
            // Input containing "###" is treated as having no phone number and becomes empty, just
            // as in FormatPhoneString.
            if (input.Contains("###"))
            {
                return string.Empty;
            }

            return input;
        }

        public static string CanadianFormatPhone(this string input)
        {
            // FormatPhoneString is used only to reject blank input or input containing "###"; the
            // digit groups are then cut from the original input.
            string working = FormatPhoneString(input);

            if (working.IsNotNullOrEmptyOrWhitespace())
            {
                // Only parentheses, hyphens and spaces are removed, so characters such as "+" or
                // "." stay inside the groups.
                working = input.Replace("(", "");
                working = working.Replace(")", "");
                working = working.Replace("-", "");
                working = working.Replace(" ", "");

                string phonenumber = string.Empty;
                string phoneext = string.Empty;
                string phone_country = string.Empty;
                string phone_area = string.Empty;

                // Groups are cut from the right: the last four characters, the three before them,
                // the three before those, and anything left in front. "(780) 555-1234" gives
                // "7805551234" and then "780-555-1234"; "+1 780 555 1234" gives "+1-780-555-1234";
                // a short "12345" gives only "2345".
                if (working.Length > 3)
                {
                    phoneext = working.Substring(working.Length - 4, 4);
                }

                if (working.Length > 6)
                {
                    phonenumber = working.Substring(working.Length - 7, 3);
                }

                if (working.Length > 9)
                {
                    phone_area = working.Substring(working.Length - 10, 3);
                }

                if (working.Length > 10)
                {
                    phone_country = working.Substring(0, working.Length - 10);
                }

                StringBuilder phone = new StringBuilder();

                if (phone_country.Length > 0)
                {
                    phone.Append(phone_country);
                    phone.Append("-");
                }

                if (phone_area.Length > 0)
                {
                    phone.Append(phone_area);
                    phone.Append("-");
                }

                if (phonenumber.Length > 0)
                {
                    phone.Append(phonenumber);
                    phone.Append("-");
                }

                if (phoneext.Length > 0)
                {
                    phone.Append(phoneext);
                }

                return phone.ToString();
            }

            return string.Empty;
        }

        public static string FormatPhoneString(this string input)
        {
            if (input.Contains("###"))
            {
                return string.Empty;
            }

            return input;
        }

        public static string ConvertToSQLWildcard(this string input)
        {
            string output = input;
            string working = input;

            // "ab*c" becomes "ab%c". Without a "*" the text is wrapped instead, so "abc" becomes
            // "%abc%". Any % or _ already in the input passes through unchanged.
            if (working.IndexOf("*", 0) >= 0)
            {
                output = working.Replace("*", "%");
            }
            else
            {
                output = string.Format("%{0}%", output);
            }

            return output;
        }

        public static bool IsNotNullOrEmptyOrWhitespace(this string input)
        {
            return !(input.IsNullOrEmptyOrWhitespace());
        }

        public static bool IsNullOrEmptyOrWhitespace(this string input)
        {
            bool flag = false;

            // As an extension method this can be called on a null reference, and null, empty and
            // whitespace-only input all count as true.
            if (string.IsNullOrWhiteSpace(input))
            {
                flag = true;
            }

            return flag;
        }

        public static string CurrencyWithLeadingNegativeSign(double value, int trailingZeros)
        {
            if (value < 0)
            {
                // The minus sign goes in front of the dollar sign, so -1234.5 with 2 gives
                // "-$1,234.50". Group and decimal separators come from the current culture.
                return "-$" + (value * (-1)).ToString(string.Format("n{0}", trailingZeros));

            }
            
            return "$" + value.ToString(string.Format("n{0}", trailingZeros));
        }

        public static string RemoveAllCaps(string item)
        {
            string finalString = string.Empty;

            // Blank input returns an empty string.
            if (item.Trim() == "")
                return "";

            string[] words = item.Split(' ');

            foreach (string word in words)
            {
                // A word that starts with NORREVO in any letter case is uppercased in full, so
                // "norrevo's" gives "NORREVO'S".
                if (word.Length >= 7 && word.Substring(0, 7).ToUpper() == "NORREVO")
                {
                    if (word.Length == 3)
                    {
                        finalString = finalString + "NORREVO ";
                    }
                    else
                    {
                        finalString = finalString + word.Substring(0, 3).ToUpper() + word.Substring(3, word.Count() - 3).ToUpper() + " ";
                    }
                    continue;
                }

                // Splitting on single spaces yields empty words wherever spaces repeat. Skipping
                // them collapses runs of spaces to one.
                if (word.Trim() == "")
                {
                    continue;
                }
                // Every other word gets an uppercase first letter and a lowercase rest, so "PIPE
                // crew" becomes "Pipe Crew".
                finalString = finalString + word.Substring(0, 1).ToUpper();
                if (word.Count() > 1)
                {
                    finalString = finalString + word.Substring(1, word.Count() - 1).ToLower();
                }

                finalString = finalString + " ";
            }

            return finalString.Trim();
        }
    }
}
