/*
 * Drives the app's time-sheet screens: the current-period list, day entry with shifts, work items
 * and ready status, field and server validation, history, and supervisor approval. Tests navigate
 * by tapping printed text or indexed controls and type into named fields. They then check both the
 * printed page and the day as returned by GetAllDayInfo for its id. To stand for changes made
 * elsewhere, a test flips flags on fixture.Store.Day entities and then resets the flags it set.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.App.PipelineMauiApp.Views;
using NORREVO.Entities;
using Xunit;

namespace NORREVO.Pipeline.Tests.App
{
    // jmorin enters time (on today, or on his seeded days d101 and d102 with nothing left changed); rchen keeps an overdue
    // forced message no test answers; C9 approves tbeck's d206 and denies his d205.
    [Collection("App")]
    public class TimeSheetJobsTests
    {
        /// <summary>
        /// Supplies LogIn and the Store whose day entities the server reads.
        /// </summary>
        private readonly AppFixture fixture;

        public TimeSheetJobsTests(AppFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// The day's label on the time-sheet list and history pages, used both to tap a day and to
        /// find its row.
        /// </summary>
        static string Day(int days) => DateTime.Today.AddDays(days).ToString("ddd MMM d, yyyy");

        /// <summary>
        /// Fetches one day's full summary, with its shifts, notes, flags and work items, straight
        /// from the server by day id.
        /// </summary>
        static async Task<PipelineTimeEntryApprovalSummaryEntity> Server(string hEmpTID) => (await PipelineAppWebClient.Client.GetAllDayInfo(hEmpTID)).Data;

        /// <summary>
        /// Logs in as jmorin, opens the day at the given offset by its label and asserts the edit
        /// page is showing. For example, OpenDay(-1) opens yesterday, the seeded d101.
        /// </summary>
        HostDriver OpenDay(int days)
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Time Sheets");
            driver.Tap(Day(days));
            Assert.IsType<PayrollEntryAddEditPage>(driver.CurrentPage);
            return driver;
        }

        [Fact]
        public void CurrentPeriodListsTheDaysAndOverdueNotificationsBlockEntry()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Time Sheets");
            var list = driver.Print();
            // Yesterday is seeded as unfinished with 8 hours, and the day before as ready.
            // Carriage returns are removed so the multi-line pattern matches.
            Assert.Contains($"Label \"{Day(-1)}\"\n    Label \"Unfinished\"\n    Label \"Hours: 8.00\"", list.Replace("\r", ""));
            Assert.Contains($"Label \"{Day(-2)}\"\n    Label \"Ready - Waiting Approval\"", list.Replace("\r", ""));
            Assert.DoesNotContain("Overdue notification", list);

            driver = fixture.LogIn("rchen", "Mill2024");
            driver.Tap("Time Sheets");
            // rchen's overdue message puts a warning banner on the list.
            Assert.Contains("Overdue notification(s) must be addressed before time can be entered.", driver.Print());
            Page.AlertLog.Clear();
            // Tapping a day while a notification is overdue raises an alert and leaves the list
            // showing instead of opening the day.
            driver.Tap(Day(0));
            Assert.Contains(Page.AlertLog, alert => alert.StartsWith("Urgent Notification(s): You have 1 overdue notifications"));
            Assert.IsType<PayrollEntryListPage>(driver.CurrentPage);
        }

        [Fact]
        public async Task EnterADayWithShiftsAWorkItemAndMarkItReady()
        {
            var driver = OpenDay(0);
            // Read from the view model before any edits so that later server checks target the day
            // that was opened.
            var id = ((PayrollEntryAddEditViewModel)driver.CurrentPage.BindingContext).PayrollDayItem.HEmpTID;
            driver.Tap("DXButton");
            driver.Type("xShift1StartTime", "07:00");
            driver.Type("xShift1EndTime", "12:00");
            driver.Type("xShift2Check", "true");
            driver.Type("xShift2StartTime", "12:30");
            driver.Type("xShift2EndTime", "17:00");
            driver.Type("xSubsistance", "true");
            driver.Type("xDayNotes", "Valve inspection at KP 12");
            driver.Tap("SaveShiftData");
            var page = driver.Print();
            // Shift 1 from 07:00 to 12:00 is 5 h and shift 2 from 12:30 to 17:00 is 4.5 h, giving
            // 9.50 h in total.
            Assert.Contains("Shift Info - 9.50 h", page);
            Assert.Contains("Subsistance", page);
            Assert.Contains("Valve inspection at KP 12", page);

            driver.Tap("DXButton", 1);
            driver.Type("xPayrollJob", "J2401");
            driver.Type("xPayrollCostCode", "200 - Excavation");
            driver.Type("xPayrollEquipment", "EX410");
            driver.Type("xHours", "6");
            driver.Tap("SaveShiftData");
            page = driver.Print();
            Assert.Contains("Work Items - 6.00 h", page);
            // 9.50 shift hours against 6.00 item hours shows the mismatch warning.
            Assert.Contains("Shift Hours 9.50 h\\nDon't Match Item Hours 6.00 h", page);

            // Index 0 of the collection view is the item just added, which opens for editing.
            driver.Tap("DXCollectionView", 0);
            driver.Type("xHours", "9");
            driver.Tap("SaveShiftData");
            page = driver.Print();
            Assert.Contains("Work Items - 9.00 h", page);
            // With 9.00 item hours against 9.50 shift hours, the warning no longer shows.
            Assert.DoesNotContain("Don't Match", page);

            driver.Tap("DXButton", 0);
            Assert.IsType<PayrollStatusAddEditPage>(driver.CurrentPage);
            driver.Type("SupervisorList", "Dana Whitford");
            driver.Type("xReady", "true");
            driver.Tap("SaveShiftData");
            page = driver.Print();
            Assert.Contains("Ready For Approval", page);
            Assert.Contains("Supervisor: Dana Whitford", page);

            var day = await Server(id);
            // Durations come back in shift order: 5 hours, then 4.5.
            Assert.Equal(new[] { 5.0, 4.5 }, day.Day.TsEmpStartEndT.Select(s => (s.EndDT - s.StartDT).TotalHours));
            // Flags are stored as integers, and the supervisor is stored by id rather than by
            // name.
            Assert.Equal((1, "Valve inspection at KP 12", 1, "1003"), (day.Day.TsSubsistance, day.Day.TsEmpNotes, day.Day.TsReadyForApproval, day.Day.TsSupervisorID));
            var item = Assert.Single(day.SubItems);
            // The server stores ids ("J1", "EQ6") and the bare cost code rather than the labels
            // typed in the form.
            Assert.Equal(("J1", "200", "EQ6", 9.0), (item.JobID, item.CC, item.EqID, item.Hours));

            // approved meanwhile: taking the day back from approval fails, and says so
            fixture.Store.Day(id).TsApproved = 1;
            driver.Tap("DXButton", 0);
            driver.Type("xReady", "false");
            Page.AlertLog.Clear();
            driver.Tap("SaveShiftData");
            // Reset before the assertions so that a failing assertion cannot leave the day
            // approved for other tests.
            fixture.Store.Day(id).TsApproved = 0;
            Assert.Contains("Error: Could not save - The day is approved or its pay period is locked. [Ok] -> Ok", Page.AlertLog);
            // The failed save left the ready flag set on the server.
            Assert.Equal(1, (await Server(id)).Day.TsReadyForApproval);
            Assert.Empty(driver.Errors);
        }

        [Fact]
        public void ShiftTimesMustEndAfterTheyStartAndFollowEachOther()
        {
            var driver = OpenDay(-1);
            driver.Tap("DXButton", 1);
            Assert.IsType<PayrollShiftAddEditPage>(driver.CurrentPage);
            driver.Type("xShift1EndTime", "07:00");
            // An end time equal to the start time is rejected, and the save button is removed from
            // the page.
            Assert.Contains("!End Time must be after Start Time", driver.Print());
            Assert.DoesNotContain("SaveShiftData", driver.Print());
            driver.Type("xShift1EndTime", "12:00");
            driver.Type("xShift2Check", "true");
            // Shift 2 must start after shift 1 ends, so 11:00 against a 12:00 end is refused.
            driver.Type("xShift2StartTime", "11:00");
            Assert.Contains("!Shift 2 start time must be after shift 1 end time", driver.Print());
            driver.Type("xShift2StartTime", "13:00");
            driver.Type("xShift2EndTime", "12:30");
            var page = driver.Print();
            // The failing field prints its label, its full date and time, and its error on one
            // line.
            Assert.Contains("[Shift 2 End Time] " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + " 12:30 !End Time must be after Start Time", page);
            Assert.Contains("Fix Time Error", page);
            driver.Type("xShift2EndTime", "16:30");
            // Once every time is valid, the save button appears enabled.
            Assert.Contains("DXButton #SaveShiftData \"Save\"", driver.Print());
        }

        [Fact]
        public async Task WorkItemChecksRemovingAnItemAndTheLockOfAReadyDay()
        {
            var driver = OpenDay(-1);
            driver.Tap("DXButton", 2);
            // A new item starts with no job, and the page names that as the missing field.
            Assert.Contains("Label \"Missing Job\"", driver.Print());
            driver.Type("xPayrollJob", "J2401");
            driver.Type("xPayrollCostCode", "210 - Backfill");
            var page = driver.Print();
            Assert.Contains("Label \"Missing Equipment\"", page);
            // This job needs equipment, so save stays disabled until equipment is chosen.
            Assert.Contains("DXButton #SaveShiftData \"Save\" (disabled)", page);
            driver.Type("xPayrollJob", "OH900");
            driver.Type("xPayrollCostCode", "900 - Safety Training");
            page = driver.Print();
            // With this overhead job, no equipment field is shown. The only remaining rule is that
            // hours must be above zero.
            Assert.DoesNotContain("xPayrollEquipment", page);
            Assert.Contains("Label \"Work Hours have to be greater than 0.0\"", page);
            driver.Type("xHours", "0.5");
            driver.Tap("SaveShiftData");
            // The day's seeded 8.00 h plus 0.5 h gives 8.50 h.
            Assert.Contains("Work Items - 8.50 h", driver.Print());
            Assert.Equal(3, (await Server("d101")).SubItems.Count);

            driver.Tap("DXCollectionView", 2);
            Page.AlertLog.Clear();
            // The answer is queued before the tap so the delete confirmation receives "Yes".
            driver.Answer("Yes");
            driver.Tap("RemoveShiftData");
            Assert.Equal("Delete?: Delete This Item? [Yes|No] -> Yes", Assert.Single(Page.AlertLog));
            Assert.Contains("Work Items - 8.00 h", driver.Print());
            // Only the item that was added is removed, and the two seeded items keep their ids.
            Assert.Equal(new[] { "d101-1", "d101-2" }, (await Server("d101")).SubItems.Select(i => i.SEmpTID));

            driver.Back();
            driver.Tap(Day(-2));
            // The ready day shows a single bare DXButton line, so the other editing buttons are
            // absent.
            Assert.Single(driver.Print().Split('\n'), line => line.Trim() == "DXButton");
            Page.AlertLog.Clear();
            driver.Tap("DXCollectionView", 0);
            // Tapping an item on a ready day raises an error and stays on the day page.
            Assert.StartsWith("Error: Cannot edit because marked Ready For Approval", Assert.Single(Page.AlertLog));
            Assert.IsType<PayrollEntryAddEditPage>(driver.CurrentPage);
        }

        [Fact]
        public async Task JobSelectionSetsTheJobOfAnItem()
        {
            var driver = OpenDay(-1);
            // Opens the job picker directly for item d101-2 by route and query id.
            driver.Go("NORREVO.App.PipelineMauiApp.Views.PayrollEntryJobSelectionPage?id=d101-2");
            // The group header counts the jobs offered.
            Assert.Contains("group \"Job Jobs: 2\"", driver.Print());
            driver.Type("searchBar", "2401");
            driver.Tap("J2401");
            Assert.IsType<PayrollEntryAddEditPage>(driver.CurrentPage);
            Assert.Contains("Label \"J2401\"", driver.Print());
            Assert.Equal("J1", (await Server("d101")).SubItems.Single(i => i.SEmpTID == "d101-2").JobID);

            driver.Go("NORREVO.App.PipelineMauiApp.Views.PayrollEntryJobSelectionPage?id=d101-2");
            driver.Type("searchBar", "Compressor");
            driver.Tap("J2417");
            Assert.Equal("J2", (await Server("d101")).SubItems.Single(i => i.SEmpTID == "d101-2").JobID);
        }

        [Fact]
        public void HistoryListsPastPeriodsAndOpensAnApprovedDay()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Time Sheets");
            driver.Tap("History");
            var page = driver.Print();
            Assert.IsType<PayrollHistoryListPage>(driver.CurrentPage);
            // History rows show regular hours, and "---" when there is no overtime.
            Assert.Contains($"Label \"{Day(-29)}\"\n    Label \"Reg: 8.00 / OT: ---\"", page.Replace("\r", ""));
            // Days of the current period are not listed in history.
            Assert.DoesNotContain(Day(-1), page);

            driver.Tap(Day(-29));
            Assert.IsType<PayrollHistoryViewPage>(driver.CurrentPage);
            page = driver.Print();
            Assert.Contains($"\"{Day(-29)}\"", page);
            // Each value is checked as its own label on the approved day's page.
            foreach (var text in new[] { "Approved", "Supervisor: Dana Whitford", "J2401", "100 - Mobilization", "8.00 hrs" })
            {
                Assert.Contains($"Label \"{text}\"", page);
            }
        }

        [Fact]
        public async Task ApproverApprovesADayAndDeniesOneOnlyWithAReason()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Approve Time Sheets");
            // The approval page uses a two-digit year, unlike Day. Its first day is tbeck's, nine
            // days back.
            var shown = DateTime.Today.AddDays(-9).ToString("ddd MMM d, yy");
            Assert.Contains($"Label \"Taylor Beck\"\nLabel \"{shown}\"", driver.Print().Replace("\r", ""));
            Assert.Contains("Label \"500 - Equipment Repair\"", driver.Print());
            // the days after it approved meanwhile: the page keeps the day it shows
            var others = new[] { "d205", "d202", "d201" }.Select(fixture.Store.Day).ToList();
            others.ForEach(d => d.TsApproved = 1);
            driver.Tap("Approve");
            // Approve acted on the day that was shown, and the page kept showing it.
            Assert.Equal(1, (await Server("d206")).Day.TsApproved);
            Assert.Contains($"Label \"Taylor Beck\"\nLabel \"{shown}\"", driver.Print().Replace("\r", ""));
            // Reset so that d205 can be denied below and other tests see the seeded flags.
            others.ForEach(d => d.TsApproved = 0);

            driver.Tap("Supervisor");
            Assert.Contains(DateTime.Today.AddDays(-8).ToString("ddd MMM d, yy"), driver.Print());
            driver.Tap("Deny");
            driver.Type("Deny Reason", "too short");
            Page.AlertLog.Clear();
            driver.Tap("Deny - Mark For Employee To Fix");
            // This reason is refused with an alert, and the day stays ready.
            Assert.Equal("Error: You must enter a reject reason. [Ok] -> Ok", Assert.Single(Page.AlertLog));
            Assert.Equal(1, (await Server("d205")).Day.TsReadyForApproval);
            driver.Type("Deny Reason", "Split the excavation hours by station");
            driver.Tap("Deny - Mark For Employee To Fix");
            var denied = (await Server("d205")).Day;
            // Denying sets the issue flag, clears ready and approved, and stores the reason as
            // manager notes.
            Assert.Equal((1, 0, 0, "Split the excavation hours by station"), (denied.TsIssue, denied.TsReadyForApproval, denied.TsApproved, denied.TsManagerNotes));

            driver.Tap("Groups");
            // The Groups view lists the day two days back.
            Assert.Contains(DateTime.Today.AddDays(-2).ToString("ddd MMM d, yy"), driver.Print());
            Assert.Empty(driver.Errors);
        }
    }
}
