/*
 * Sorts free-form equipment unit numbers into a few letter, digit and dash shapes, then cuts them
 * into prefix, number and suffix. UnitNumberMatchType is the one classifier. GetUnitNumberPrefix,
 * UnitNumberNumericPortionPadded, UnitNumberNumericPortion and UnitNumberSuffix each call it and
 * cut their piece according to the shape it reports. NORREVOUnitNumberPadded trims the input once
 * and joins prefix, zero-padded number and suffix, leaving out the dash. Every public method
 * except the classifier catches all exceptions and returns null, and no state is kept between
 * calls.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace NORREVO.Common
{
    public class EquipmentUtilities
    {
        /// <summary>
        /// Values are set explicitly rather than by position: TwoLettersNumbersDashNumbers is 7
        /// although it is declared before AllLetters (5) and AllNumbers (6), so anything that
        /// compares or stores the numbers must use these exact values.
        /// </summary>
        public enum MatchType
        {
            /// <summary>
            /// Only the classifier's internal starting value; UnitNumberMatchType turns it into
            /// NoMatch, so callers never receive it.
            /// </summary>
            Undefined = -1,
            NoMatch = 0,
            /// <summary>
            /// e.g. A123.
            /// </summary>
            OneLetterThenNumbers = 1,
            /// <summary>
            /// e.g. AB123.
            /// </summary>
            TwoLettersThenNumbers = 2,
            /// <summary>
            /// e.g. ABC123.
            /// </summary>
            ThreeLettersThenNumbers = 3,
            /// <summary>
            /// e.g. AB12-3C: two letters, digits, dash, digits and exactly one final letter.
            /// </summary>
            TwoLettersNumbersDashNumbersOneLetter = 4,
            /// <summary>
            /// e.g. AB12-3.
            /// </summary>
            TwoLettersNumbersDashNumbers = 7,
            AllLetters = 5,
            /// <summary>
            /// e.g. 12345.
            /// </summary>
            AllNumbers = 6
        }

        //---------------------------------------------------------------------
        public static string NORREVOUnitNumberPadded(string NORREVOUnitNumber)
        {
            // Trace for "AB12-3C": prefix "AB", numeric "0012" (the digits before the dash padded
            // to four), suffix "3C", result "AB00123C", so the dash is not kept. "A5" gives
            // "A0005". "12345" stays "12345" because PadLeft never truncates.
            try
            {
                StringBuilder UnitNo = new StringBuilder();

                //Get the unit number prefix.
                string UnitNumberPrefix = GetUnitNumberPrefix(NORREVOUnitNumber?.Trim());

                // Null or whitespace pieces are skipped, so a shape with no prefix or no suffix
                // just contributes nothing.
                if (!string.IsNullOrWhiteSpace(UnitNumberPrefix))
                {
                    UnitNo.Append(UnitNumberPrefix);
                }

                //Get number
                string UnitNumberNumeric = UnitNumberNumericPortionPadded(NORREVOUnitNumber?.Trim());

                if (!string.IsNullOrWhiteSpace(UnitNumberNumeric))
                {
                    UnitNo.Append(UnitNumberNumeric);
                }

                //get suffix
                string UnitSuffix = UnitNumberSuffix(NORREVOUnitNumber?.Trim());

                if (!string.IsNullOrWhiteSpace(UnitSuffix))
                {
                    UnitNo.Append(UnitSuffix);
                }

                // The builder is empty only when no shape matched or the input was blank. The raw,
                // untrimmed input is then returned, or "No Unit" for null or whitespace input.
                if (string.IsNullOrEmpty(UnitNo.ToString()))
                {
                    if (string.IsNullOrWhiteSpace(NORREVOUnitNumber))
                    {
                        return "No Unit";
                    }
                    else
                    {
                        return NORREVOUnitNumber;
                    }
                }
                else
                {
                    return UnitNo.ToString();
                }
            }
            catch
            {
                // An unexpected failure yields null, which is distinct from the "No Unit" text
                // used for blank input.
                return null;
            }
        }



        //---------------------------------------------------------------------
        public static string UnitNumberSuffix(string NORREVOUnitNumber)
        {
            // Only the two dash shapes have a suffix: everything after the first dash. "AB12-3C"
            // gives "3C" and "AB12-3" gives "3". Every other shape, blank input and any failure
            // return null.
            try
            {
                if (!string.IsNullOrWhiteSpace(NORREVOUnitNumber))
                {

                    //determine the pattern matching ... this will change how the extraction happens.
                    MatchType mtype = UnitNumberMatchType(NORREVOUnitNumber.Trim());
                    switch (mtype)
                    {
                        case MatchType.TwoLettersNumbersDashNumbersOneLetter:
                            int indx = NORREVOUnitNumber.IndexOf("-");
                            // Length - indx - 1 counts the characters after the dash. For
                            // "AB12-3C" indx is 4 and the length is 7, so 2 characters are taken:
                            // "3C".
                            return NORREVOUnitNumber.Substring(indx + 1, NORREVOUnitNumber.Length - indx - 1);

                        case MatchType.TwoLettersNumbersDashNumbers:
                            int dashIndex = NORREVOUnitNumber.IndexOf("-");
                            return NORREVOUnitNumber.Substring(dashIndex + 1, NORREVOUnitNumber.Length - dashIndex - 1);

                        default:
                            return null;
                    }

                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Returns the leading letters of the lettered shapes: one, two or three letters, and the
        /// first two for both dash shapes. AllNumbers and NoMatch give null. The classifier ignores
        /// surrounding spaces, but Substring cuts from the start of the string as passed, so every
        /// caller here passes a trimmed value.
        /// </summary>
        public static string GetUnitNumberPrefix(string NORREVOUnitNumber)
        {
            string unitNumberPrefix = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(NORREVOUnitNumber))
                {
                    switch (UnitNumberMatchType(NORREVOUnitNumber))
                    {
                        // Substring keeps the letter's original case.
                        case MatchType.OneLetterThenNumbers:
                            unitNumberPrefix = NORREVOUnitNumber.Substring(0, 1);
                            break;
                        case MatchType.TwoLettersThenNumbers:
                            unitNumberPrefix = NORREVOUnitNumber.Substring(0, 2);
                            break;
                        case MatchType.ThreeLettersThenNumbers:
                            unitNumberPrefix = NORREVOUnitNumber.Substring(0, 3);
                            break;
                        case MatchType.TwoLettersNumbersDashNumbersOneLetter:
                            unitNumberPrefix = NORREVOUnitNumber.Substring(0, 2);
                            break;
                        case MatchType.TwoLettersNumbersDashNumbers:
                            unitNumberPrefix = NORREVOUnitNumber.Substring(0, 2);
                            break;
                        default:
                            unitNumberPrefix = null;
                            break;
                    }
                    return unitNumberPrefix;
                }
                else
                {
                    return null;
                }

            }
            catch
            {
                return null;
            }
        }


        //---------------------------------------------------------------------
        public static string UnitNumberNumericPortionPadded(string NORREVOUnitNumber)
        {
            // Null input throws at the Trim call inside the try and comes back as null from the
            // catch.
            try
            {
                //Get the unit number prefix.
                string UnitNumberPrefix = GetUnitNumberPrefix(NORREVOUnitNumber.Trim());
                // Minimum width of the numeric part; longer digit runs are left as they are.
                int NumberOfChars = 4;

                if (!string.IsNullOrWhiteSpace(NORREVOUnitNumber))
                {
                    string UnitNum = string.Empty;

                    // AllNumbers and NoMatch have no prefix, so the whole string is used as the
                    // numeric part.
                    if (string.IsNullOrWhiteSpace(UnitNumberPrefix))
                    {
                        UnitNum = NORREVOUnitNumber;
                    }
                    else
                    {
                        UnitNum = NORREVOUnitNumber.Replace(UnitNumberPrefix, string.Empty);
                    }

                    // Examples: "B7" gives UnitNum "7" and then "0007". "AB12-3C" gives UnitNum
                    // "12-3C", keeps "12" before the dash and returns "0012". "42" (AllNumbers)
                    // returns "0042". NoMatch returns null.
                    switch (UnitNumberMatchType(NORREVOUnitNumber))
                    {
                        case MatchType.OneLetterThenNumbers:
                            return UnitNum.ToString().PadLeft(NumberOfChars, '0');

                        case MatchType.TwoLettersThenNumbers:
                            return UnitNum.ToString().PadLeft(NumberOfChars, '0');

                        case MatchType.ThreeLettersThenNumbers:
                            return UnitNum.ToString().PadLeft(NumberOfChars, '0');

                        case MatchType.TwoLettersNumbersDashNumbersOneLetter:
                                //pad left the first chars before the "-"
                            int idx = UnitNum.IndexOf("-");
                            // Pads only the digits before the first dash; the part after the dash
                            // is handled by UnitNumberSuffix.
                            return UnitNum.Substring(0, idx).PadLeft(NumberOfChars, '0');

                        case MatchType.TwoLettersNumbersDashNumbers:
                                //pad left the first chars before the "-"
                            int indx = UnitNum.IndexOf("-");
                            return UnitNum.Substring(0, indx).PadLeft(NumberOfChars, '0');

                        case MatchType.AllNumbers:
                            return UnitNum.PadLeft(NumberOfChars, '0');

                        default:
                            return null;
                    }
                }
                else
                {
                    return null;
                }

            }
            catch
            {
                return null;
            }
        }


        //---------------------------------------------------------------------
        public static int? UnitNumberNumericPortion(string NORREVOUnitNumber)
        {
            // Same extraction as UnitNumberNumericPortionPadded, but the digits are parsed to an
            // int rather than padded, so leading zeros vanish: "AB0042" gives 42 and "AB12-3C"
            // gives 12. Null input, NoMatch, and digit runs beyond Int32 range (OverflowException
            // from Convert.ToInt32, caught here) all return null.
            try
            {
                string UnitNumberPrefix = GetUnitNumberPrefix(NORREVOUnitNumber.Trim());

                if (!string.IsNullOrWhiteSpace(NORREVOUnitNumber))
                {
                    string UnitNum = string.Empty;

                    if (string.IsNullOrWhiteSpace(UnitNumberPrefix))
                    {
                        UnitNum = NORREVOUnitNumber;
                    }
                    else
                    {
                        UnitNum = NORREVOUnitNumber.Replace(UnitNumberPrefix, string.Empty);
                    }

                    switch (UnitNumberMatchType(NORREVOUnitNumber))
                    {
                            // Stacked case labels share one body. Once the prefix is removed, only
                            // digits remain for these three shapes.
                            case MatchType.OneLetterThenNumbers: //fall through
                            case MatchType.TwoLettersThenNumbers: //fall through 
                            case MatchType.ThreeLettersThenNumbers:
                                // Leading zeros are accepted: "A0007" gives 7.
                                return System.Convert.ToInt32(UnitNum);

                            case MatchType.TwoLettersNumbersDashNumbersOneLetter:
                                    //make the substring from the beginning to the dash
                                    int idx = UnitNum.IndexOf("-");
                                    return System.Convert.ToInt32(UnitNum.Substring(0, idx));

                            case MatchType.TwoLettersNumbersDashNumbers:
                                //make the substring from the beginning to the dash
                                int indx = UnitNum.IndexOf("-");
                                return System.Convert.ToInt32(UnitNum.Substring(0, indx));

                            case MatchType.AllNumbers:
                                return System.Convert.ToInt32(UnitNum);

                            default:
                                return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch 
            {
                return null;
            } 
        }

        //---------------------------------------------------------------------
        public static MatchType UnitNumberMatchType(string NORREVOUnitNumber)
        {
            // Tests anchored patterns one by one and returns on the first match. All patterns are
            // anchored at both ends and differ in letter count or dash layout, so at most one can
            // match and the order does not change the result. A null argument throws
            // NullReferenceException here; the calling methods catch it.
            MatchType retVal = MatchType.Undefined;

            if ( retVal == MatchType.Undefined )
            {
                // Letters are ASCII a–z and A–Z only, and digits are 0–9. "A" alone fails because
                // + needs at least one digit.
                Regex regex_OneLetterOnlyThenNumberOnly = new Regex("^[a-zA-Z][0-9]+$");
                
                // Spaces around the input are ignored by the Trim, but an inner space such as "A
                // 12" breaks every pattern.
                if (regex_OneLetterOnlyThenNumberOnly.IsMatch(NORREVOUnitNumber.Trim()))
                {
                    retVal = MatchType.OneLetterThenNumbers;
                    return retVal;
                }
            }

            if (retVal == MatchType.Undefined)
            {
                Regex regex_TwoLettersOnlyThenNumberOnly = new Regex("^[a-zA-Z][a-zA-Z][0-9]+$");
                if (regex_TwoLettersOnlyThenNumberOnly.IsMatch(NORREVOUnitNumber.Trim()))
                {
                    retVal = MatchType.TwoLettersThenNumbers;
                    return retVal;
                }
            }

            if (retVal == MatchType.Undefined)
            {
                // Four or more leading letters, as in "ABCD1", match none of the lettered
                // patterns.
                Regex regex_ThreeLettersOnlyThenNumberOnly = new Regex("^[a-zA-Z][a-zA-Z][a-zA-Z][0-9]+$");
                if (regex_ThreeLettersOnlyThenNumberOnly.IsMatch(NORREVOUnitNumber.Trim()))
                {
                    retVal = MatchType.ThreeLettersThenNumbers;
                    return retVal;
                }
            }

            if (retVal == MatchType.Undefined)
            {
                Regex regex_NumberOnly = new Regex("^[0-9]+$");
                if (regex_NumberOnly.IsMatch(NORREVOUnitNumber.Trim()))
                {
                    retVal = MatchType.AllNumbers;
                    return retVal;
                }
            }

            if (retVal == MatchType.Undefined)
            {
                // "AB12-3C" matches here, "AB12-3" falls through to the next test, and "AB12-C"
                // matches neither dash pattern because both need digits after the dash.
                Regex regex_TwoLettersNumbersDashNumbersOneLetter = new Regex("^[a-zA-Z][a-zA-Z][0-9]+[-][0-9]+[a-zA-Z]$");
                if (regex_TwoLettersNumbersDashNumbersOneLetter.IsMatch(NORREVOUnitNumber.Trim()))
                {
                    retVal = MatchType.TwoLettersNumbersDashNumbersOneLetter;
                    return retVal;
                }
            }

            if (retVal == MatchType.Undefined)
            {
                Regex regex_TwoLettersNumbersDashNumbers = new Regex("^[a-zA-Z][a-zA-Z][0-9]+[-][0-9]+$");

                if (regex_TwoLettersNumbersDashNumbers.IsMatch(NORREVOUnitNumber.Trim()))
                {
                    retVal = MatchType.TwoLettersNumbersDashNumbers;
                    return retVal;
                }
            }


            if (retVal == MatchType.Undefined)
            {
                // Any other input, such as "ABCD1", "A1B" or letters only, is reported as NoMatch.
                return MatchType.NoMatch;
            }

            return retVal;
        }
        
    }
}
