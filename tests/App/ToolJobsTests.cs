/*
 * Drives the app's two tool screens through the logged-in driver from the shared fixture and
 * checks the text that Print shows for each labelled control. The weight calculator test goes from
 * the empty state through one and fifty piles, then to each error message. The production test
 * works out the expected pile count for each tab from the seeded per-day counts.
 */
using Xunit;

namespace NORREVO.Pipeline.Tests.App
{
    /// <summary>
    /// Joining the App collection makes xUnit share one AppFixture with the other classes in it and
    /// never run them in parallel.
    /// </summary>
    [Collection("App")]
    public class ToolJobsTests
    {
        private readonly AppFixture fixture;

        public ToolJobsTests(AppFixture fixture) => this.fixture = fixture;

        [Fact]
        public void WeightCalculatorWeighsPilesAndChecksTheWall()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Pipe Weight Calculator");
            // Until Calculate is tapped the single-pile label shows n/a.
            Assert.Contains("#weightSingle \"n/a\"", driver.Print());
            driver.Tap("Calculate");
            var one = driver.Print();
            Assert.Contains("#weightSingle \"Single Pile: 1,076 lbs (488 kgs)\"", one);
            Assert.Contains("#loadsAt46000lbs \"1,076 lb Load\"", one);
            driver.Type("pileCount", "50");
            var fifty = driver.Print();
            // 53,787 − 46,000 leaves the 7,787 lb partial load checked below. 53,787 / 2 =
            // 26,893.5 rounds to the 26,894 lbs per equalized load. 500 m over 50 piles means 10 m
            // per pile.
            Assert.Contains("#weightAll \"50 Piles: 53,787 lbs (24,398 kgs)\"", fifty);
            Assert.Contains("#lengthTotal \"Total Length: 500.0 meters (1,640.4 feet)\"", fifty);
            Assert.Contains("#loadsAt46000lbs \"1 Load at 46,000 lbs & 7,787 lb Partial Load\"", fifty);
            Assert.Contains("#loadsEqualized \"or equalized is 2 loads at 26,894 lbs\"", fifty);
            driver.Type("lengthFt", "50");
            // 50 ft × 0.3048 = 15.24 m.
            Assert.Contains("#lengthMeters [Length (m)] 15.24", driver.Print());

            driver.Type("wallIn", "4");
            Assert.Contains("#weightSingle \"Wall is thicker than diameter\"", driver.Print());
            // A zero wall goes back to n/a rather than an error message.
            driver.Type("wallIn", "0");
            Assert.Contains("#weightSingle \"n/a\"", driver.Print());
            driver.Type("wallIn", "0.5");
            driver.Type("pileCount", "0");
            Assert.Contains("#weightSingle \"Pile Count is Zero\"", driver.Print());
        }

        [Fact]
        public void PipeProductionSumsTodayYesterdayThisWeekAndLastWeek()
        {
            // Piles rolled on each seeded day (days from today), as stubs/PipelineServer/seed.json holds them.
            var piles = new Dictionary<int, int> { [0] = 81, [-1] = 99, [-3] = 88, [-5] = 70, [-8] = 85, [-10] = 57, [-12] = 96 };
            // Counts the days back to Monday. DayOfWeek counts Sunday as 0, so a Sunday gives (0 +
            // 6) % 7 = 6 and a Monday gives 0. On a Wednesday monday is -2, so This Week sums days
            // -2..0 (81 + 99 = 180) and Last Week sums days -9..-3 (88 + 70 + 85 = 243).
            var monday = -(((int)DateTime.Today.DayOfWeek + 6) % 7);
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Pipe Production");
            foreach (var (tab, from, to) in new[] { ("Today", 0, 0), ("Yesterday", -1, -1), ("This Week", monday, 0), ("Last Week", monday - 7, monday - 1) })
            {
                driver.Tap(tab);
                var shown = driver.Print();
                Assert.Contains($"\"{tab} Production\"", shown);
                // The n0 format adds the thousands separators the label shows.
                Assert.Contains($"#PileCountLabel \"{piles.Where(p => p.Key >= from && p.Key <= to).Sum(p => p.Value):n0}\"", shown);
            }
            driver.Tap("Yesterday");
            // Only the Yesterday tab is checked for rolled time and weight.
            Assert.Contains("#RolledTimeLabel \"8 hrs 35 mins\"", driver.Print());
            Assert.Contains("#WeightLabel \"45.3 tons / 90,548 lbs\"", driver.Print());
        }
    }
}
