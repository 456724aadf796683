/*
 * Checks the app's company screens: notifications with their attachments and question responses,
 * job postings, the document library, locations, contacts, door access, and courses with
 * certificates. Each test logs in through the shared fixture, drives pages by element name and
 * reads the Print output. Request and Alert each wrap one action, clear the matching log first and
 * demand exactly one entry, so a step that records nothing or records two things fails. The static
 * device settings the tests change, the email flag and the host location, are restored in finally
 * blocks for the other tests in the collection.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Devices.Sensors;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.Views;
using Xunit;

namespace NORREVO.Pipeline.Tests.App
{
    [Collection("App")]
    public class CompanyJobsTests
    {
        private readonly AppFixture fixture;

        public CompanyJobsTests(AppFixture fixture) => this.fixture = fixture;

        // The Notifications flyout title carries the unread counts, e.g. "Notifications (2 & 1)".
        private static void OpenNotifications(HostDriver driver) => driver.Tap(Shell.Current.Items.First(i => i.Title?.StartsWith("Notifications") == true).Title);

        /// <summary>
        /// Returns the one host request, such as "Browser: ..." or "Launcher: file ...", recorded
        /// while the action ran.
        /// </summary>
        private static string Request(Action action)
        {
            HostLog.Requests.Clear();
            action();
            return Assert.Single(HostLog.Requests);
        }

        /// <summary>
        /// Assert.Single fails when the action raises no alert or more than one.
        /// </summary>
        private static string Alert(Action action)
        {
            Page.AlertLog.Clear();
            action();
            return Assert.Single(Page.AlertLog);
        }

        [Fact]
        public async Task NotificationsListThenReadOneAndOpenItsAttachmentOrLink()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            OpenNotifications(driver);
            var list = driver.Print();
            Assert.IsType<NotificationListPage>(driver.CurrentPage);
            // Three notifications, listed in this order: the refresher first, the welcome message
            // last.
            Assert.Contains("#notificationCollection (3 rows)", list);
            Assert.True(list.IndexOf("Winter driving refresher") < list.IndexOf("Updated Safety Manual"));
            Assert.True(list.IndexOf("Updated Safety Manual") < list.IndexOf("Welcome to the new Pipeline app"));

            driver.Tap("Updated Safety Manual");
            Assert.IsType<NotificationDetailPage>(driver.CurrentPage);
            Assert.Contains("Safety Manual 2025", driver.Print());
            // The attachment is downloaded and handed to the launcher; the request text names the
            // local file.
            var file = Request(() => driver.Tap("View Attached Document"));
            Assert.EndsWith("/downloads/SafetyManual.txt", file);
            // Dropping the "Launcher: file " prefix leaves the path, and that file must hold the
            // downloaded document text.
            Assert.StartsWith("NORREVO Safety Manual", File.ReadAllText(file.Substring("Launcher: file ".Length)));
            // After the message was opened and its document viewed, the server has it marked read.
            var messages = (await PipelineAppWebClient.Client.Messages()).Data;
            Assert.True(messages.Single(m => m.Title == "Updated Safety Manual").IsRead);

            driver.Back();
            driver.Tap("Welcome to the new Pipeline app");
            // A link attachment opens in the browser instead of being downloaded.
            Assert.Equal("Browser: https://norrevo.example/app-guide", Request(() => driver.Tap("View Attached Website")));
        }

        [Fact]
        public async Task AnsweringQuestionsChecksWrongAnswersAndEmptyText()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            OpenNotifications(driver);
            driver.Tap("Winter driving refresher");
            driver.Tap("Respond To Message");
            Assert.IsType<NotificationResponsePage>(driver.CurrentPage);

            // A question that must be answered correctly keeps the user on it.
            driver.Type("Response", "False");
            // The same question stays on screen after the wrong answer.
            Assert.Equal("Incorrect: Leave six seconds or more on ice: the answer is True. [Ok] -> Ok", Alert(() => driver.Tap("Next")));
            Assert.Contains("On ice, you should at least double your following distance.", driver.Print());
            driver.Type("Response", "True");
            driver.Tap("Next");

            // Any other wrong answer is explained, then taken.
            driver.Type("Response", "Brake hard");
            Assert.StartsWith("Incorrect: Ease off the pedals", Alert(() => driver.Tap("Next")));
            Assert.Contains("Describe how you check your tire chains", driver.Print());

            // Two characters are too short, and blank text counts as no response; in both cases
            // Next is disabled and its caption says why.
            driver.Type("xResponseText", "ab");
            Assert.Contains("DXButton \"Please Enter Text\" (disabled)", driver.Print());
            driver.Type("xResponseText", "   ");
            Assert.Contains("DXButton \"Please Enter Response\" (disabled)", driver.Print());
            driver.Type("xResponseText", "Check every link for wear");
            driver.Tap("Next");
            // After the text answer come the acknowledge step and the final submit, which returns
            // to the detail page.
            driver.Tap("Acknowledge");
            driver.Tap("Done and Submit");

            Assert.IsType<NotificationDetailPage>(driver.CurrentPage);
            Assert.Contains("Responded to on", driver.Print());
            // Server state confirms the response was stored.
            var messages = (await PipelineAppWebClient.Client.Messages()).Data;
            Assert.True(messages.Single(m => m.Title == "Winter driving refresher").IsRespondedTo);
        }

        [Fact]
        public void JobPostingsListSearchAndOpenAPostingWhileLoggedOut()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            // After logging out, the logged-out home page still offers Jobs.
            driver.Tap("Logout");
            driver.Tap("Jobs");
            Assert.IsType<JobPostingsPage>(driver.CurrentPage);
            // Print separates lines with the platform newline; removing "\r" lets the expected
            // "\n" match on every platform. The first row is a group header.
            Assert.Contains("#datagrid (3 rows)\n  [0] group \"Edmonton Head Office 1\"", driver.Print().Replace("\r", ""));

            // The search narrows the three rows to two.
            driver.Type("searchBar", "Weld");
            Assert.Contains("#datagrid (2 rows)", driver.Print());
            // Tapping a posting opens its page in the browser, keyed by the posting id.
            Assert.Equal("Browser: https://careers.jobboard.example/ViewPost?PostId=P-2025-011", Request(() => driver.Tap("Pipeline Welder")));
        }

        [Fact]
        public void DocumentLibrarySearchDownloadAndOpenADocument()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Document Library");
            Assert.IsType<DocumentsLibraryListPage>(driver.CurrentPage);
            Assert.Contains("#datagrid (3 rows)", driver.Print());

            // The search narrows the three documents to two.
            driver.Type("searchBar", "chains");
            Assert.Contains("#datagrid (2 rows)", driver.Print());
            // The document is downloaded into the downloads folder and launched; its bytes must
            // start with the PDF header.
            var file = Request(() => driver.Tap("Winter Driving Procedure")).Substring("Launcher: file ".Length);
            Assert.EndsWith("/downloads/WinterDrivingProcedure.pdf", file);
            Assert.StartsWith("%PDF-1.4", File.ReadAllText(file));
        }

        [Fact]
        public void LocationsListCallAndDirectionsWhileLoggedOut()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Logout");
            driver.Tap("Locations");
            var page = driver.Print();
            // Six locations are listed, and the yard is left out.
            Assert.Contains("#collectionView (6 rows)", page);
            Assert.DoesNotContain("Grande Prairie Yard", page);

            // Index 3 selects one location's action button; it is tapped again before each of the
            // two actions.
            driver.Tap("DXButton", 3);
            Assert.Equal("PhoneDialer: 250-555-0400", Request(() => driver.Tap("Call")));
            driver.Tap("DXButton", 3);
            // Directions open a maps URL with the location's latitude and longitude as the
            // destination.
            Assert.Equal("Launcher: https://www.google.com/maps/dir/?api=1&destination=56.2465,-120.8476&travelmode=driving",
                Request(() => driver.Tap("Get Directions")));
        }

        [Fact]
        public void ContactsSearchCallAndEmail()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Contacts");
            Assert.IsType<ContactsList>(driver.CurrentPage);
            Assert.Contains("Tay Beck", driver.Print());

            // The search keeps two contacts and drops the others.
            driver.Type("searchBar", "safety");
            var page = driver.Print();
            Assert.Contains("#collectionView (2 rows)", page);
            Assert.DoesNotContain("Tay Beck", page);
            driver.Tap("Safety Office");
            Assert.Equal("PhoneDialer: 780-555-0111", Request(() => driver.Tap("Call")));
            driver.Tap("Safety Office");
            Assert.StartsWith("Email: to safety@norrevo.example;", Request(() => driver.Tap("Email")));

            // ComposeSupported is static and is restored in finally, so a failure here does not
            // disable email for later tests.
            Email.ComposeSupported = false;
            try
            {
                driver.Tap("Safety Office");
                Assert.Equal("Error: Email not supported on this device [OK] -> OK", Alert(() => driver.Tap("Email")));
            }
            finally
            {
                Email.ComposeSupported = true;
            }
        }

        [Fact]
        public void DoorListShowsOnlyTheUsersDoors()
        {
            var driver = fixture.LogIn("tbeck", "Operator22");
            driver.Tap("Door Access");
            var page = driver.Print();
            Assert.IsType<DoorListPage>(driver.CurrentPage);
            // The hourly account sees only one door, its shop gate.
            Assert.Contains("#DoorListView (1 rows)\n  [0] Label \"Nisku Shop Gate\"", page.Replace("\r", ""));
        }

        [Fact]
        public void OpeningADoorFollowsTheLocationAndDistanceRulesAndTheServer()
        {
            // The host location is static, so it is saved here and restored in finally.
            var before = Geolocation.HostLocation;
            try
            {
                var driver = fixture.LogIn("jmorin", "Pipeline1");
                driver.Tap("Door Access");

                // With no location, the door button is disabled and an error label explains why.
                Geolocation.HostLocation = null;
                driver.Tap("Head Office Front Door");
                Assert.Contains("Button #DoorButton \"--Location Error--\" (disabled)\nLabel #LocationError \"Device isn't returning a GPS location.\"", driver.Print().Replace("\r", ""));
                driver.Back();
                // These are the coordinates that succeed later; only the 500 m accuracy, above the
                // 100 m limit, makes this attempt fail.
                Geolocation.HostLocation = new Location(53.4890, -113.3800) { Accuracy = 500 };
                driver.Tap("Head Office Front Door");
                Assert.Contains("Location accuracy greater than 100m", driver.Print());
                driver.Back();

                // From this point the head office door request is refused and its page stays open,
                // while the shop gate request from the same point is sent.
                driver.Location(53.5461, -113.4938);
                driver.Tap("Head Office Front Door");
                Assert.Equal("Too Far Away: Sorry, Request Failed [Close] -> Close", Alert(() => driver.Tap("DoorButton")));
                Assert.IsType<DoorOpenPage>(driver.CurrentPage);
                driver.Back();
                driver.Tap("Nisku Shop Gate");
                Assert.Equal("Successful: Request sent to Building Security System [Thank You] -> Thank You", Alert(() => driver.Tap("Open Gate")));
                Assert.IsType<DoorListPage>(driver.CurrentPage);

                driver.Location(53.4890, -113.3800);
                driver.Tap("Head Office Front Door");
                Assert.StartsWith("Successful:", Alert(() => driver.Tap("Open Door")));
                Assert.IsType<DoorListPage>(driver.CurrentPage);
            }
            finally
            {
                Geolocation.HostLocation = before;
            }
        }

        [Fact]
        public void CoursesAndTicketsByTabWithTheirCertificates()
        {
            var driver = fixture.LogIn("jmorin", "Pipeline1");
            driver.Tap("Courses And Tickets");
            var page = driver.Print();
            Assert.IsType<CertificationsPage>(driver.CurrentPage);
            Assert.Contains("Label \"Standard First Aid\"", page);
            // Tapping a completed course launches a generated certificate file naming the employee
            // and the course.
            var file = Request(() => driver.Tap("H2S Alive")).Substring("Launcher: file ".Length);
            Assert.Contains("Jordan Morin completed H2S Alive on", File.ReadAllText(file));

            // The Customer tab lists customer courses, including ones not completed.
            driver.Tap("Customer");
            Assert.Contains("Label \"Not completed\"", driver.Print());
            // A course without a certificate raises an alert instead of launching a file.
            Assert.Equal("Ground Disturbance Level II (Keystone Midstream): No certificate on file for this course [OK] -> OK",
                Alert(() => driver.Tap("Ground Disturbance Level II (Keystone Midstream)")));
        }
    }
}
