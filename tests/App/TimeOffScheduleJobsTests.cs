/*
 * Drives the app through a logged-in HostDriver to check an employee's time-off requests and
 * schedule views against the text that driver.Print() renders. It also checks any change it makes
 * against the server through PipelineAppWebClient. Every date is an offset from DateTime.Today, so
 * seeded items such as the requests at days 20–25 and 40–42 line up on any run. Two tests change
 * an entity in fixture.Store between taps to stand for a change made elsewhere, then put it back.
 * Each test ends by asserting that driver.Errors is empty.
 */
using System.Text.RegularExpressions;
using DevExpress.Maui.Scheduler;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.Views;
using NORREVO.Entities;
using Xunit;

namespace NORREVO.Pipeline.Tests.App
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another rather than in parallel, so taps
    /// and store edits from different test classes cannot interleave.
    /// </summary>
    [Collection("App")]
    public class TimeOffScheduleJobsTests
    {
        /// <summary>
        /// Gives LogIn, which returns a fresh driver, and Store, whose entities the server serves
        /// and which tests may edit directly.
        /// </summary>
        private readonly AppFixture fixture;

        public TimeOffScheduleJobsTests(AppFixture fixture) => this.fixture = fixture;

        private static DateTime Day(int days) => DateTime.Today.AddDays(days);

        /// <summary>
        /// Must match the list row text exactly. The start date has no year and the return date has
        /// a two-digit year, so changing either format breaks every lookup made with it.
        /// </summary>
        private static string Dates(int start, int end) => $"Start: {Day(start):MMM d} - Return: {Day(end):MMM d, yy}";

        /// <summary>
        /// The same ISO text is used both to type into date fields and to find scheduler items in
        /// the printed page.
        /// </summary>
        private static string Date(int days) => Day(days).ToString("yyyy-MM-dd");

        // The row of a list or scheduler on the printed page whose text holds the given text.
        private static int Row(HostDriver driver, string text)
        {
            // Stays -1 until the first bracketed index is seen, so header text above the first
            // item can never match.
            var row = -1;
            foreach (var line in driver.Print().Split('\n'))
            {
                // A line that starts with indentation and "[n]" begins item n. Lines without that
                // prefix belong to the last item seen.
                var match = Regex.Match(line, @"^\s+\[(\d+)\]");
                // When there is no match, the current row is kept, so text on an item's later
                // lines maps back to that item.
                row = match.Success ? int.Parse(match.Groups[1].Value) : row;
                // The first item whose text contains the search wins, so the search text must be
                // specific enough to hit only the intended row.
                if (row >= 0 && line.Contains(text))
                {
                    return row;
                }
            }
            // Throwing here stops the test before a tap could land on a wrong or missing row.
            throw new InvalidOperationException($"no row shows '{text}'");
        }

        private static async Task<EmpVacationRequestEntity> ServerRequest(string note) =>
            (await PipelineAppWebClient.Client.MyVacationRequests()).Data.SingleOrDefault(r => r.EmployeeNote == note);

        [Fact]
        public void MyRequestsAreListedAndAnApprovedOneOpensWithoutCancel()
        {
            // Navigation is done by tapping visible text or control names. The current page is
            // asserted after each step so that a wrong screen fails early.
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Time Off Requests");
            Assert.IsType<TimeOffListPage>(driver.CurrentPage);
            var page = driver.Print();
            Assert.Contains(Dates(40, 42), page);
            // Paid and unpaid day counts are printed per request. The paid count has one decimal
            // place and the unpaid count has none.
            Assert.Contains("Paid: 2.0 - Unpaid: 0", page);
            Assert.Contains(Dates(-60, -57), page);
            Assert.DoesNotContain("Hourly Bank Used", page);

            driver.Tap("TimeOffListView", Row(driver, Dates(20, 25)));
            Assert.IsType<TimeOffViewPage>(driver.CurrentPage);
            // The detail page puts the request status in its title.
            Assert.Equal("Status: Approved", driver.CurrentPage.Title);
            page = driver.Print();
            Assert.Contains("Approved by Dana Whitford", page);
            Assert.Contains("Family trip", page);
            // Cancellation is offered only while a request is not yet approved, so an approved
            // request shows no cancel button.
            Assert.DoesNotContain("Cancel Vacation Request", page);
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public async Task RequestTimeOffThenViewAndCancelIt()
        {
            // The note is the key that finds this request on the server and in the store.
            const string note = "Time-off job test: cabin week";
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Time Off Requests");
            driver.Tap("ToolbarItem");
            Assert.IsType<TimeOffNewPage>(driver.CurrentPage);
            driver.Type("xStartDate", Date(310));
            driver.Type("xEndDate", Date(315));
            driver.Type("xPaidDays", "3");
            driver.Type("xNotes", note);
            // Cleared right before the tap so the assertion that follows sees only alerts raised
            // by that tap. Entries read as "title: message [buttons] -> chosen answer".
            Page.AlertLog.Clear();
            driver.Tap("RequestVacation");
            Assert.Contains("Successful: Your vacation request as been submitted [OK] -> OK", Page.AlertLog);
            Assert.IsType<TimeOffListPage>(driver.CurrentPage);
            var saved = await ServerRequest(note);
            Assert.Equal(VacationRequestStatus.Requested, saved.RequestStatus);
            Assert.Equal(3.0, saved.DaysRequested);
            Assert.Equal(Day(310), saved.StartingDate);
            Assert.Equal(Day(315), saved.EndingDate);

            driver.Tap("Schedule");
            Assert.Contains($"\"Vacation - Needs Approval\" {Date(310)}", driver.Print());
            driver.Tap("Time Off Requests");
            driver.Tap("TimeOffListView", Row(driver, Dates(310, 315)));
            Assert.Equal("Status: Needs Approval", driver.CurrentPage.Title);
            Assert.Contains("Paid Vacation Days Used: 3.0", driver.Print());

            // approved meanwhile: the cancel fails, and can be tried again
            var request = fixture.Store.Data.VacationRequests.Single(r => r.EmployeeNote == note);
            // Changing the stored entity directly makes the server see an approved request on the
            // next call, while the page still offers cancel.
            request.RequestStatus = VacationRequestStatus.Approved;
            Page.AlertLog.Clear();
            driver.Tap("Cancel Vacation Request");
            Assert.Contains("Failed: Unable to cancel vacation request [OK] -> OK", Page.AlertLog);
            // Put back so that the second cancel, on the same page, can succeed.
            request.RequestStatus = VacationRequestStatus.NeedsApproval;
            Page.AlertLog.Clear();
            driver.Tap("Cancel Vacation Request");
            Assert.Contains("Successful: Your vacation request has been cancelled [OK] -> OK", Page.AlertLog);
            Assert.IsType<TimeOffListPage>(driver.CurrentPage);
            // Both texts resolve to the same row, so the request's own row now shows the cancelled
            // status.
            Assert.Equal(Row(driver, Dates(310, 315)), Row(driver, "Employee Cancelled"));
            Assert.Equal(VacationRequestStatus.Canceled, (await ServerRequest(note)).RequestStatus);
            driver.Tap("Schedule");
            // The cancelled request no longer appears on the agenda as a date range.
            Assert.DoesNotContain($"{Date(310)} - {Date(315)}", driver.Print());
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public async Task NewRequestChecksDatesDaysAndTheServersBankLimit()
        {
            const string note = "Time-off job test: too long";
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Time Off Requests");
            driver.Tap("ToolbarItem");
            // A disabled submit button shows the first unmet rule as its text.
            Assert.Contains("\"Must enter vacation time\" (disabled)", driver.Print());
            driver.Type("xNotes", note);
            driver.Type("xStartDate", Date(320));
            var page = driver.Print();
            // A leading "!" marks a field's validation message in the printed page.
            Assert.Contains("!End date must be after start date", page);
            Assert.Contains("\"Start date must be before end date\" (disabled)", page);

            driver.Type("xEndDate", Date(330));
            // Once the dates are valid, the button falls back to the missing-days rule, because no
            // paid days have been typed yet.
            Assert.Contains("\"Must enter vacation time\" (disabled)", driver.Print());
            driver.Type("xPaidDays", "9");
            // Day 0 is today, which does not count as a future start.
            driver.Type("xStartDate", Date(0));
            page = driver.Print();
            Assert.Contains("!Start date must be in future", page);
            Assert.Contains("\"Start date must be in future\" (disabled)", page);

            driver.Type("xStartDate", Date(320));
            Page.AlertLog.Clear();
            driver.Tap("RequestVacation");
            // The form passes its own checks, but the server refuses nine days. The balance is
            // matched by pattern because it depends on the seeded bank.
            Assert.Single(Page.AlertLog, alert => Regex.IsMatch(alert, @"^Error: Only \d+\.\d days are left in your vacation bank\."));
            Assert.IsType<TimeOffNewPage>(driver.CurrentPage);
            // After the refusal, the page stays open with submit enabled again, so the user can
            // adjust and retry.
            Assert.DoesNotContain("\"Submit Vacation Request\" (disabled)", driver.Print());
            Assert.Null(await ServerRequest(note));
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void VacationBankShowsBankedRequestedUpcomingAndProjected()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Time Off Requests");
            driver.Tap("Vacation Bank");
            Assert.IsType<TimeOffBankPage>(driver.CurrentPage);
            var page = driver.Print();
            // The bank total comes from seed data. Its "as of" date is today in long-year form.
            Assert.Contains($"#BankLabel \" (12.5 days) as of {DateTime.Today:MMM d, yyyy}\"", page);
            Assert.Contains("\"2.0 days requested, waiting for approval\"", page);
            Assert.Contains("\"3.0 days approved for upcoming time off\"", page);
            // The projected figure depends on how much of the year is left, so only its shape is
            // checked.
            Assert.Matches($@"""Projected bank for end of {DateTime.Today.Year}\\n\d+\.\d days""", page);
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void AgendaListsWorkSchedulesShiftsTimeOffAndHolidays()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Schedule");
            Assert.IsType<EmployeeAgendaPage>(driver.CurrentPage);
            Assert.Equal("Jordan Agenda", driver.CurrentPage.Title);
            var page = driver.Print();
            // Agenda items print as their quoted text followed by the start date and time.
            Assert.Contains($"\"#EX410 - Notified: J2417 - Compressor Station Upgrade\" {Date(1)} 06:00", page);
            Assert.Contains($"\"#T112: Available\" {Date(4)} 07:00", page);
            Assert.Contains($"\"Edmonton Head Office\" {Date(1)} 08:00", page);
            // Items that span days print as a start date and an end date separated by a dash.
            Assert.Contains($"\"Vacation - Approved by Dana Whitford\" {Date(20)} - {Date(25)}", page);
            Assert.Contains($"\"Vacation - Needs Approval\" {Date(40)} - {Date(42)}", page);
            // The holiday is next year's, so it is in the future on any run date.
            Assert.Contains($"\"Christmas Day\" {DateTime.Today.Year + 1}-12-25", page);
            Assert.DoesNotContain("EX422", page);
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void MonthCalendarShowsTheMonthAndOpensAnItem()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Schedule");
            driver.Tap("Calendar");
            Assert.IsType<EmployeeMonthPage>(driver.CurrentPage);
            Assert.Equal("Jordan Calendar", driver.CurrentPage.Title);
            // On a month's last day, tomorrow's schedule is a swipe away, in the next month.
            if (Day(1).Month != DateTime.Today.Month)
            {
                // Moves the month view to the month that holds tomorrow, so tomorrow's items are
                // printed.
                driver.Run(() => ((MonthView)driver.CurrentPage.FindByName("monthView")).Start = Day(1));
            }
            Assert.Contains($"\"J2417\" {Date(1)} 06:00", driver.Print());
            // An item that ends on a later day also prints its end date.
            Assert.Contains($"\"J2401\" {Date(1)} 14:00 - {Date(2)}", driver.Print());

            // The month view is tapped by the row index that the printed page gives for the item.
            driver.Tap("monthView", Row(driver, "\"J2417\""));
            Assert.IsType<WorkScheduleDetailsPage>(driver.CurrentPage);
            Assert.Contains("Station 4 tie-in", driver.Print());
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void WorkScheduleDetailsShowMyStatusNotesCrewAndEquipment()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Schedule");
            driver.Tap("agendaView", Row(driver, "#EX410 - Notified"));
            Assert.IsType<WorkScheduleDetailsPage>(driver.CurrentPage);
            var page = driver.Print();
            Assert.Contains("Job: J2417", page);
            Assert.Contains("Notified, Waiting For Dispatch", page);
            Assert.Contains("Notes: Site visit", page);
            // This schedule has no hotel, so the hotel line is left out entirely.
            Assert.DoesNotContain("Hotel:", page);
            // Removing carriage returns lets the two-line pattern match whatever line ending Print
            // uses. Each crew member's name is followed by their role label on the next line.
            Assert.Contains("\"Taylor Beck\"\n    Label \"Operator\"", page.Replace("\r", ""));
            Assert.Contains("TR220 - Lowboy Trailer 50 t", page);
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void ShiftDetailsShowLocationTimesAndHours()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Schedule");
            driver.Tap("agendaView", Row(driver, $"\"Edmonton Head Office\" {Date(1)}"));
            Assert.IsType<EmployeeShiftPage>(driver.CurrentPage);
            var page = driver.Print();
            Assert.Contains($"{Day(1):dddd MMM d, yy}", page);
            Assert.Contains("Location: Edmonton Head Office", page);
            // 8 hours and 16.5 hours after midnight give a shift from 8:00 to 16:30, formatted in
            // the current culture as the page does.
            Assert.Contains($"Time {Day(1).AddHours(8):h:mm tt} - {Day(1).AddHours(16.5):h:mm tt}", page);
            // Interpolating 8.5 uses the current culture's decimal separator, which matches how
            // the page formats the hours.
            Assert.Contains($"Work Hours: {8.5} hours", page);
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void StatHolidayDetailsShowTheHoliday()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Schedule");
            driver.Tap("agendaView", Row(driver, $"\"Christmas Day\" {DateTime.Today.Year + 1}"));
            Assert.IsType<EmpScheduleStatHolidaysPage>(driver.CurrentPage);
            Assert.Equal("Christmas Day", driver.CurrentPage.Title);
            var page = driver.Print();
            // The holiday date appears in the long weekday form with a two-digit year.
            Assert.Contains($"{new DateTime(DateTime.Today.Year + 1, 12, 25):dddd MMM d, yy}", page);
            Assert.Contains("Statutory Holiday: Christmas Day", page);
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void ScheduleListShowsMyWorkSchedulesAndOpensOne()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Schedule");
            driver.Tap("List");
            Assert.IsType<EmployeeScheduleListPage>(driver.CurrentPage);
            var page = driver.Print().Replace("\r", "");
            Assert.DoesNotContain("No schedule items", page);
            // Each list entry prints its date label with the job and its description on the next
            // label.
            Assert.Contains($"\"{Day(1):dddd MMM d}\"\n    Label \"J2417 - Station 4 tie-in\"", page);
            // Units and crew are joined with ", ", and a literal "\n" separates the units from the
            // crew inside one label.
            Assert.Contains("\"EX410 CAT 336, T105 Kenworth, TR220 Lowboy\\nDana Whitford, Taylor Beck, Jordan Morin\"", page);

            driver.Tap("ScheduleList", Row(driver, "Annual equipment inspections"));
            Assert.IsType<WorkScheduleDetailsPage>(driver.CurrentPage);
            page = driver.Print();
            Assert.Contains("Primary Unit: T112", page);
            // A schedule with no job prints no job line, only its primary unit.
            Assert.DoesNotContain("Job:", page);
            Assert.Contains("Riley Chen", page);
            Assert.Empty(driver.Errors);
        }
    }
}
