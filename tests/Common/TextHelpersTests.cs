/*
 * Checks the shared text, unit-number, enum, numeric, report-formatting and geographic helpers by
 * feeding them sample inputs and comparing exact outputs. The constructor switches to invariant
 * culture before each test, so currency symbols, separators and month names do not depend on the
 * machine.
 */
using System.Globalization;
using NORREVO.Common;
using Xunit;
using static NORREVO.Common.EquipmentUtilities;

namespace NORREVO.Pipeline.Tests.Common
{
    public class TextHelpersTests
    {
        public TextHelpersTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void StringHelpersReshapeText()
        {
            Assert.Equal("4035551234", "(403) 555-1234".JustNumbers());
            // Every run of digits is padded to six places: 12 becomes 000012 and 3 becomes 000003.
            Assert.Equal("A000012B000003", "A12B3".PadNumbers());
            Assert.Equal("1234", "ab12cD34".RemoveLetters());
            Assert.Equal("abc", "abcdef".MaxLength(3));
            // The arguments are integer digits then decimal places: 5 with (3, 0) gives 005, and
            // 3.14159 with (2, 2) gives 03.14.
            Assert.Equal("005", 5.PadNumber(3, 0));
            Assert.Equal("03.14", 3.14159.PadNumber(2, 2));
            Assert.Equal("1-403-555-1234", "1 (403) 555-1234".CanadianFormatPhone());
            // A pattern with no digits gives an empty string.
            Assert.Equal("", "###-####".CanadianFormatPhone());
            Assert.Equal("ab%", "ab*".ConvertToSQLWildcard());
            // Without an asterisk the text is wrapped in % on both sides; with one, only the
            // asterisk becomes %.
            Assert.Equal("%ab%", "ab".ConvertToSQLWildcard());
            Assert.Equal("-$1,234.50", StringExtensions.CurrencyWithLeadingNegativeSign(-1234.5, 2));
            // The double space is collapsed and PIPE and yard are title-cased, while the first
            // word is expected in capitals.
            Assert.Equal("NORREVO Pipe Yard", StringExtensions.RemoveAllCaps("norrevo PIPE  yard"));
            // Path-invalid characters and & are dropped and the ends are trimmed.
            Assert.Equal("report.xml", " re/port|?&.xml ".ValidFileNameString());
            // When nothing survives the cleanup the helper throws.
            Assert.Equal("Invalid Blank FileName", Assert.Throws<Exception>(() => " /|? ".ValidFileNameString()).Message);
        }

        [Fact]
        public void UnitNumbersArePaddedAndSplit()
        {
            // After trimming, the letter prefix is kept and the number is padded to four digits.
            Assert.Equal("T0012", NORREVOUnitNumberPadded(" T12 "));
            Assert.Equal("0123", NORREVOUnitNumberPadded("123"));
            // The dash is dropped and the suffix after it is appended: PU + 0045 + 3A.
            Assert.Equal("PU00453A", NORREVOUnitNumberPadded("PU45-3A"));
            Assert.Equal("PU00453", NORREVOUnitNumberPadded("PU45-3"));
            Assert.Equal("No Unit", NORREVOUnitNumberPadded("  "));
            Assert.Equal("3A", UnitNumberSuffix("PU45-3A"));
            Assert.Equal(45, UnitNumberNumericPortion("PU45-3A"));
            Assert.Equal(77, UnitNumberNumericPortion("0077"));
            // A pattern that does not match is returned unchanged and yields no numeric portion.
            Assert.Equal(EquipmentUtilities.MatchType.NoMatch, UnitNumberMatchType("12-AB"));
            Assert.Equal("12-AB", NORREVOUnitNumberPadded("12-AB"));
            Assert.Null(UnitNumberNumericPortion("12-AB"));
            // Eleven digits overflow an int, so the numeric portion is null.
            Assert.Null(UnitNumberNumericPortion("T99999999999"));
        }

        [Fact]
        public void EnumsDescribeThemselves()
        {
            Assert.Equal("Petro-Canada", FuelProviderType.PetroCanada.Description());
            // BillOfLading is expected back exactly as the member name.
            Assert.Equal("BillOfLading", FieldTicketType.BillOfLading.Description());
            // Descriptions come back in the enum's declaration order.
            Assert.Equal(new[] { "Petro-Canada", "Shell", "UFA", "Co-op", "Husky", "Other", "Summit Fleet" }, EnumerationExtensions.AttributeDescriptions(typeof(FuelProviderType)));
            Assert.Equal("Hydro Vac", FieldTicketType.Hydrovac.EnumDescription());
            Assert.Equal("Rigger", FieldTicketWorkerType.Rigger.EnumDescription());
            Assert.Equal("Lost/Stolen", FuelCardStatus.LostStolen.EnumDescription());
            // A Wednesday afternoon maps back to the previous Saturday at midnight.
            Assert.Equal(new DateTime(2024, 5, 11), new DateTime(2024, 5, 15, 13, 45, 0).StartDateOfWeek(DayOfWeek.Saturday));
        }

        [Fact]
        public void NumericHelpersReadNumbers()
        {
            // Currency signs and thousands separators still count as numeric, and so does the text
            // True.
            Assert.True(NumericHelper.IsNumeric("$1,234.50"));
            Assert.True(NumericHelper.IsNumeric(42));
            Assert.True(NumericHelper.IsNumeric("True"));
            Assert.False(NumericHelper.IsNumeric("12a"));
            Assert.Equal(3.5, NumericHelper.Val("3.5kg"));
            // Val reads true as -1, a leading number from text, and a digit character as its digit
            // value rather than its character code.
            Assert.Equal(-1, NumericHelper.Val((object)true));
            Assert.Equal(17, NumericHelper.Val((object)"2024-05-17"));
            Assert.Equal(7, NumericHelper.Val('7'));
        }

        [Fact]
        public void ReportTextHelpersFormat()
        {
            Assert.Equal("Need To Invoice", SharedFunctions.QueryInvoiceStatusText(QueryInvoiceStatus.NeedToInvoice));
            Assert.Equal("Last Full Year", SharedFunctions.QueryDateRangeText(QueryDateRange.LastOneYear));
            Assert.Equal("2024/05/17", SharedFunctions.ReplaceDashesWith("2024-05-17", "/"));
            Assert.Equal("T12-Truck-2020", SharedFunctions.EquipmentDisplayName("T12", "Truck", "2020"));
            // A blank middle part is skipped together with its dash.
            Assert.Equal("T12-2020", SharedFunctions.EquipmentDisplayName("T12", " ", "2020"));
            // When every part is blank a fixed fallback name is returned.
            Assert.Equal("No perceptible name", SharedFunctions.EquipmentDisplayName(null, "", " "));
            Assert.Equal("May 17, 2024 02:05 PM", new DateTime(2024, 5, 17, 14, 5, 0).RenderPactDateTimeFormat());
            Assert.Equal("Report Printed Date: " + DateTime.Now.ToString("MMM dd, yyyy"), SharedFunctions.DateStringInPactFormat());
            // A bare number gets its type's prefix, an already prefixed number is kept, and the
            // None type throws.
            Assert.Equal("HV7", SharedFunctions.PropertlyFormatFieldTicketNumber("7", FieldTicketType.Hydrovac));
            Assert.Equal("FT7", SharedFunctions.PropertlyFormatFieldTicketNumber("FT7", FieldTicketType.FieldTicket));
            Assert.Throws<Exception>(() => SharedFunctions.PropertlyFormatFieldTicketNumber("7", FieldTicketType.None));
        }

        [Fact]
        public void GeoDataMeasuresGreatCircles()
        {
            // One degree of latitude on a 6371 km sphere is 6371 × π / 180 ≈ 111.19 km.
            Assert.Equal(6371 * Math.PI / 180, GeoData.CalculateDistanceKm(0, 0, 1, 0), 6);
            // Two points 180° apart on the equator lie half the circumference apart.
            Assert.Equal(6371 * Math.PI, GeoData.CalculateDistanceKm(0, 0, 0, 180), 6);
            double la1 = 51.0447 * Math.PI / 180, la2 = 53.5461 * Math.PI / 180, dLon = 0.5781 * Math.PI / 180;
            // Spherical law of cosines with the same 6371 km radius, used as the reference for the
            // helper.
            double calgaryEdmonton = 6371 * Math.Acos(Math.Sin(la1) * Math.Sin(la2) + Math.Cos(la1) * Math.Cos(la2) * Math.Cos(dLon));
            Assert.InRange(calgaryEdmonton, 275, 285);
            Assert.Equal(calgaryEdmonton, GeoData.CalculateDistanceKm(51.0447, -114.0719, 53.5461, -113.4938), 6);
            Assert.False(GeoData.IsLatitudeValid(90.01));
            Assert.True(GeoData.IsLongitudeValid(-180));
            // Expected list sizes: 13 provinces and territories plus 50 states gives 63.
            Assert.Equal((13, 50, 63), (GeoData.ProviceList().Count, GeoData.StateList().Count, GeoData.ProvinceStateList().Count));
        }
    }
}
