/*
 * Drives the submission screens: equipment repair requests and tire retorques, fuel receipts
 * scanned or entered by hand, fuel transfers, meter readings, the submissions menu with its email
 * and inventory search, and daily radius records. Each test logs in through the shared fixture,
 * fills fields by name, taps SUBMIT, and checks the single alert in Page.AlertLog and the page it
 * lands on. It then reads the matching list back and often deletes its own entry there. Pictures
 * come from Png, which writes small PNG files into a per-test temporary folder that Dispose
 * removes. Row turns a printed list into the index of the row holding some text, so that row's
 * image can be tapped.
 */
using System.Buffers.Binary;
using System.IO.Hashing;
using System.Text.RegularExpressions;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using NORREVO.App.PipelineMauiApp.Views;
using SkiaSharp;
using Xunit;

namespace NORREVO.Pipeline.Tests.App
{
    [Collection("App")]
    public class SubmissionJobsTests : IDisposable
    {
        private readonly AppFixture fixture;
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("submission-jobs-").FullName;

        public SubmissionJobsTests(AppFixture fixture) => this.fixture = fixture;

        // Leaves the app logged out, as the other app tests expect to find it.
        public void Dispose()
        {
            // Removes the folder and every picture Png wrote into it.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RepairRequestWithAPhotoIsListedAsMineAndForItsUnit()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            // A random six-character suffix makes the note unique, so the lists below show this
            // run's request rather than one left by an earlier test on the same server.
            var note = "Cracked mirror " + Guid.NewGuid().ToString("N")[..6];
            driver.Tap("Equipment Repair");
            driver.Tap("Submit a Request");
            driver.Tap("Tractors");
            driver.Tap("T112 - Peterbilt 567 Tractor");
            // Queues the picture so the next Camera tap takes it; the form then lists it as Image
            // 1.
            driver.Photo(Png());
            driver.Tap("Camera");
            Assert.Contains("Image 1", driver.Print());
            driver.Type("Odometer", "987");
            driver.Type("Hour Meter", "65");
            Page.AlertLog.Clear();
            driver.Tap("SUBMIT");
            // Notes are required: the alert shows and the submit page stays.
            Assert.Equal("Error: Please describe the problem in the notes [OK] -> OK", Page.AlertLog.Single());
            Assert.IsType<ERRSubmitPage>(driver.CurrentPage);

            driver.Type("Notes", note);
            Page.AlertLog.Clear();
            driver.Tap("SUBMIT");
            Assert.Equal("Success: Repair request submitted [OK] -> OK", Page.AlertLog.Single());
            Assert.IsType<ERRMainPage>(driver.CurrentPage);

            driver.Tap("Submitted Requests");
            var mine = driver.Print();
            Assert.Contains(note, mine);
            // Meter values are listed with one decimal place, so 987 shows as "987.0 km".
            Assert.Contains("987.0 km", mine);
            Assert.Contains("65.0 hours", mine);
            driver.Back();
            driver.Tap("View Requests for Unit");
            driver.Tap("Tractors");
            driver.Tap("T112 - Peterbilt 567 Tractor");
            Assert.Contains(note, driver.Print());
            // The unit's list holds exactly this request.
            Assert.Contains("(1 rows)", driver.Print());

            // Opens the page by its type name rather than through the menu.
            driver.Go(typeof(ERRViewRequestsPage).FullName);
            Assert.Contains("Label \"T112\"", driver.Print());
            driver.Type("textSearch", "T112");
            Assert.Contains("DXCollectionView #collectionView (1 rows)", driver.Print());
        }

        [Fact]
        public void TireRetorqueNeedsTheOdometerAndThenLeavesTheList()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Equipment Repair");
            driver.Tap("Submit a Tire Retorque");
            driver.Type("textSearch", "TR220");
            // Taps the first row left after the search, the TR220 unit.
            driver.Tap("collectionView", 0);
            Assert.IsType<ERRRetorqueSubmitPage>(driver.CurrentPage);
            Page.AlertLog.Clear();
            driver.Tap("SUBMIT");
            // Without an odometer the save fails with this alert, and the page stays.
            Assert.Equal("Error: Error Trying to save retorque [Ok] -> Ok", Page.AlertLog.Single());
            Assert.IsType<ERRRetorqueSubmitPage>(driver.CurrentPage);

            driver.Type("Odometer", "55000");
            Page.AlertLog.Clear();
            driver.Tap("SUBMIT");
            // A saved retorque raises no alert at all and goes back to the main page.
            Assert.Empty(Page.AlertLog);
            Assert.IsType<ERRMainPage>(driver.CurrentPage);
            driver.Tap("Submit a Tire Retorque");
            // Once retorqued, the unit is no longer offered for retorque, while other units still
            // are.
            Assert.DoesNotContain("TR220", driver.Print());
            Assert.Contains("T105 - Kenworth T880 Tractor", driver.Print());
        }

        [Fact]
        public void ScannedReceiptIsPrefilledFromTheServersReadingAndCanBeDeleted()
        {
            // Yesterday's date goes into the picture's text so the prefilled date can be checked
            // against it.
            var day = DateTime.Today.AddDays(-1);
            var receipt = Png($"HUSKY TRAVEL CENTRE\nUnit PU318\nDate {day:yyyy-MM-dd}\nLitres: 61.5\nTotal: $99.80\n");
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Submissions");
            driver.Tap("Autoscan Fuel Receipt");
            // Scanning stays disabled until a picture is taken.
            Assert.Contains("\"Scan Receipt\" (disabled)", driver.Print());
            driver.Photo(receipt);
            driver.Tap("Camera");
            driver.Tap("Scan Receipt");
            Assert.IsType<SubmissionsFuelReceiptPage>(driver.CurrentPage);
            var form = driver.Print();
            // The date, provider, unit, litres and total are all taken from the text carried in
            // the picture.
            Assert.Contains($"[Receipt Date] {day:yyyy-MM-dd}", form);
            Assert.Contains("[Fuel Provider] \"Husky\"", form);
            Assert.Contains("[Equipment Unit Number] \"PU318\"", form);
            Assert.Contains("[Fuel Amount] 61.5", form);
            Assert.Contains("[Total Cost ($)] 99.8", form);
            Page.AlertLog.Clear();
            driver.Tap("SUBMIT");
            Assert.Equal("Success: Fuel receipt submitted [OK] -> OK", Page.AlertLog.Single());

            driver.Tap("Receipts Submitted");
            Page.AlertLog.Clear();
            // Row finds the index of the list row printed with that text; e.g. for "[0] ... [1]
            // Label \"X\"" it gives 1 for "X". The DXImage at that index is tapped to delete the
            // row.
            driver.Tap("DXImage", Row(driver.Print(), "Husky - PU318"));
            Assert.Equal("Success: Receipt deleted [OK] -> OK", Page.AlertLog.Single());
            Assert.DoesNotContain("Husky - PU318", driver.Print());
        }

        [Fact]
        public void ManualReceiptChecksItsFieldsAndUploadsItsPicture()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Submissions");
            driver.Tap("Manually Fuel Receipt");
            // Missing required fields are listed in one status text, joined by line breaks that
            // Print shows as "\n".
            Assert.Contains("\"Equipment Number Required\\nFuel Liters/Gallons Required\"", driver.Print());
            driver.Type("EquipmentEdit", "T112");
            driver.Type("FuelAmountEdit", "55.5");
            var form = driver.Print();
            Assert.Contains("#StatusLabel \"Provider Required\"", form);
            // SUBMIT stays disabled while any required field is missing.
            Assert.Contains("\"SUBMIT\" (disabled)", form);

            driver.Type("ProviderEdit", "Summit Fleet");
            driver.Photo(Png());
            // Selecting an image takes the queued picture, as Camera does.
            driver.Tap("Select Image");
            driver.Type("TotalCostEdit", "80.25");
            driver.Type("OdometerEdit", "654321");
            Page.AlertLog.Clear();
            driver.Tap("SUBMIT");
            Assert.Equal("Success: Fuel receipt submitted [OK] -> OK", Page.AlertLog.Single());

            driver.Tap("Receipts Submitted");
            var list = driver.Print();
            Assert.Contains("Summit Fleet - T112", list);
            // The list shows amount and cost together, "55.5 L - $80.25".
            Assert.Contains("55.5 L - $80.25", list);
            driver.Tap("DXImage", Row(list, "Summit Fleet - T112"));
            // The alert from this delete is not checked; only the row's removal is.
            Assert.DoesNotContain("Summit Fleet - T112", driver.Print());
        }

        [Fact]
        public void FuelTransferChecksItsUnitsAndDate()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Submissions");
            driver.Tap("Transfer Fuel");
            // With nothing entered, all three missing items are listed.
            Assert.Contains("\"Transfer From Equipment Missing\\nTransfer To Equipment Missing\\nFuel Amount Missing\"", driver.Print());
            driver.Type("TransferFromEdit", "FT505");
            driver.Type("TransferToEdit", "FT505");
            driver.Type("FuelAmountEdit", "30");
            // The same unit on both sides is refused.
            Assert.Contains("#StatusLabel \"Transfer From Unit can not be the same as Transfer To Unit\"", driver.Print());
            driver.Type("TransferToEdit", "EX410");
            driver.Type("HourMeterEdit", "4321.5");
            // A date three days ahead is refused and keeps SUBMIT disabled.
            driver.Type("TransferDateEdit", DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"));
            var form = driver.Print();
            Assert.Contains("#StatusLabel \"Date Error - Time travel doesn't exist", form);
            Assert.Contains("\"SUBMIT\" (disabled)", form);

            driver.Type("TransferDateEdit", DateTime.Today.ToString("yyyy-MM-dd"));
            Page.AlertLog.Clear();
            driver.Tap("SUBMIT");
            Assert.Equal("Success: Fuel transfer submitted [OK] -> OK", Page.AlertLog.Single());
            driver.Tap("Receipts Submitted");
            var list = driver.Print();
            Assert.Contains("Transfer FT505 to EX410", list);
            // The hour meter is shown with a thousands separator and one decimal, so 4321.5 shows
            // as "4,321.5 hrs".
            Assert.Contains("Hour Meter: 4,321.5 hrs", list);
            driver.Tap("DXImage", Row(list, "Transfer FT505 to EX410"));
            Assert.DoesNotContain("Transfer FT505 to EX410", driver.Print());
        }

        [Fact]
        public void MeterReadingIsCheckedAgainstTheLastOneAndCanBeDeleted()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Submissions");
            driver.Tap("Submit Meter Reading");
            driver.Type("Equipment Unit Number", "FT505");
            driver.Type("Odometer", "50");
            Page.AlertLog.Clear();
            driver.Tap("SUBMIT");
            // The server's last odometer for this unit is 88340, so 50 is refused and the page
            // stays.
            Assert.Equal("Error: The odometer is below the last reading (88340). [OK] -> OK", Page.AlertLog.Single());
            Assert.IsType<SubmissionsSubmitReadingPage>(driver.CurrentPage);

            driver.Type("Odometer", "90125");
            Page.AlertLog.Clear();
            driver.Tap("SUBMIT");
            Assert.Equal("Success: Reading submitted [OK] -> OK", Page.AlertLog.Single());
            driver.Tap("Meter Readings Submitted");
            var list = driver.Print();
            // Saved readings are shown with a thousands separator, so 90125 shows as "90,125 km".
            Assert.Contains("Odometer: 90,125 km", list);
            Page.AlertLog.Clear();
            driver.Tap("DXImage", Row(list, "Odometer: 90,125 km"));
            Assert.Equal("Success: Reading deleted [OK] -> OK", Page.AlertLog.Single());
            Assert.DoesNotContain("90,125", driver.Print());
        }

        [Fact]
        public void SubmissionsMenuComposesTheResearchEmailAndSearchesInventory()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Submissions");
            // Nine entries on the submissions menu.
            Assert.Contains("DXCollectionView #collectionView (9 rows)", driver.Print());
            HostLog.Requests.Clear();
            driver.Tap("Research and Development");
            // The research item composes an email to its fixed address instead of opening a page.
            Assert.StartsWith("Email: to rad@research.example; subject Research and Development Submission", HostLog.Requests.Single());
            // ComposeSupported is static, so it goes back to true in finally even when the alert
            // check fails.
            Email.ComposeSupported = false;
            try
            {
                Page.AlertLog.Clear();
                driver.Tap("Research and Development");
                Assert.Equal("Error: Email not supported on this device [OK] -> OK", Page.AlertLog.Single());
            }
            finally
            {
                Email.ComposeSupported = true;
            }

            driver.Tap("Inventory");
            // Inventory lists eight units; searching "pickup" keeps the two pickups and drops
            // T105.
            Assert.Contains("#CountLabel \"8 units\"", driver.Print());
            driver.Type("textSearch", "pickup");
            var found = driver.Print();
            Assert.Contains("PU301 - Ford F-350 Pickup", found);
            Assert.Contains("PU318 - Ram 3500 Pickup", found);
            Assert.DoesNotContain("T105", found);
        }

        [Fact]
        public void RadiusRecordChecksItsTimeRecordsAndSavesTheDay()
        {
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Submissions");
            driver.Tap("Radius Records");
            // Today starts with no record; the regex allows any whitespace between the date label
            // and the status label.
            Assert.Matches($"{today}\"\\s+Label \"No Entry\"", driver.Print());
            driver.Tap(today);
            Assert.IsType<RadiusRecordViewPage>(driver.CurrentPage);
            driver.Type("Remarks", "Hauled pipe to spread 3");
            driver.Tap("Edit Time Records");
            driver.Tap("Add New Time Record");
            // An end time of 00:00 fails validation, so saving stays on the hours page.
            driver.Type("End Time", "00:00");
            Page.AlertLog.Clear();
            driver.Tap("Save Time Records");
            Assert.StartsWith("Validation Error: Please ensure all time records", Page.AlertLog.Single());
            Assert.IsType<RadiusRecordHourViewPage>(driver.CurrentPage);

            driver.Type("End Time", "10:30");
            driver.Tap("Save Time Records");
            // With the end time at 10:30, the record shows 10.5 driving hours.
            Assert.Matches("Driving Hours:\"\\s+Label \"10.5\"", driver.Print());
            Page.AlertLog.Clear();
            driver.Tap("Save");
            Assert.Equal("Success: Record Saved [OK] -> OK", Page.AlertLog.Single());
            // A saved day shows In Progress and keeps its remarks and hours when reopened.
            Assert.Matches($"{today}\"\\s+Label \"In Progress\"", driver.Print());
            driver.Tap(today);
            Assert.Contains("[Remarks] \"Hauled pipe to spread 3\"", driver.Print());
            Assert.Matches("Total Hours:\"\\s+Label \"10.5\"", driver.Print());
        }

        // A small picture; with text, the text rides in a tEXt chunk after the header, where a re-encoding loses it.
        private string Png(string text = null)
        {
            // A unique name inside the test's folder, so pictures never clash.
            var path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".png");
            // An 8 by 8 bitmap filled with one colour, then encoded as PNG.
            using var bitmap = new SKBitmap(8, 8);
            bitmap.Erase(SKColors.OrangeRed);
            using var image = SKImage.FromBitmap(bitmap);
            using var data = image.Encode(SKEncodedImageFormat.Png, 100);
            // Copied to a list so the text chunk can be inserted in the middle.
            var bytes = data.ToArray().ToList();
            if (text != null)
            {
                // Chunk type, keyword, NUL separator and text, in Latin-1 as tEXt chunks require;
                // the type's four bytes are part of this array.
                var chunk = System.Text.Encoding.Latin1.GetBytes("tEXtComment\0" + text);
                var framed = new byte[chunk.Length + 8];
                // The length field counts only the data after the type, hence minus 4; e.g. text
                // "A" gives a 13-byte chunk, a length of 9 and a 21-byte framed chunk.
                BinaryPrimitives.WriteInt32BigEndian(framed, chunk.Length - 4);
                chunk.CopyTo(framed, 4);
                // The CRC covers type and data and goes last, big-endian.
                BinaryPrimitives.WriteUInt32BigEndian(framed.AsSpan(chunk.Length + 4), Crc32.HashToUInt32(chunk));
                // Offset 33 is just past the 8-byte signature and the 25-byte IHDR chunk, the
                // first place another chunk may go.
                bytes.InsertRange(33, framed);
            }
            File.WriteAllBytes(path, bytes.ToArray());
            return path;
        }

        // The list row that shows the text.
        private static int Row(string print, string text) =>
            int.Parse(Regex.Matches(print[..print.IndexOf(text)], @"\[(\d+)\]").Last().Groups[1].Value);
    }
}
