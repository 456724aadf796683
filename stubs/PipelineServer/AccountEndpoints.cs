// Stand-in for the Pipeline server's account calls: login and tokens, profile, capabilities, landing page, passwords, contacts, courses.
using NORREVO.Entities;

namespace PipelineServer
{
    public static partial class PipelineServerApp
    {
        public class PasswordChange
        {
            public string OldPassword { get; set; }
            public string NewPassword1 { get; set; }
            public string NewPassword2 { get; set; }
        }

        static void MapAccount(RouteGroupBuilder api, Store s)
        {
            api.MapPost("Login", (PipelineLoginModel m) =>
            {
                var emp = s.FindLogin(m?.UserId);
                if (emp == null || emp.Password != m.Pwd)
                {
                    return Fail<PipelineLoginResponse>("Invalid user name or password.");
                }
                Console.WriteLine($"[PipelineServer] {emp.UserName} logged in from {m.ApplicationName} {m.ApplicationVersion} ({m.OSVersion}, {m.ExtendedLoginInfo})");
                return Ok(s.IssueTokens(emp));
            });
            api.MapPost("RefreshToken", (TokenRefreshModel m) =>
            {
                var tokens = s.Refresh(m);
                return tokens == null ? Fail<PipelineLoginResponse>("The refresh token is not valid; please log in again.") : Ok(tokens);
            });
            api.MapGet("MyProfile", (HttpContext c) => Ok(Me(c).Profile));
            api.MapGet("PipelineCapabilities", (HttpContext c) =>
            {
                var emp = Me(c);
                emp.Capabilities.FirstNameLastName = $"{emp.Profile.LegalFirstName} {emp.Profile.LegalLastName}";
                return Ok(emp.Capabilities);
            });
            api.MapPost("LandingPage", (HttpContext c, LandingPageRequest m) =>
            {
                var emp = Me(c);
                var caps = emp.Capabilities;
                var messages = s.Data.Messages.Where(x => x.EmpID == emp.EmployeeID).ToList();
                var items = new List<LandingPageEntity>
                {
                    Landing("My Info", $"Welcome! {emp.DisplayName} #{emp.CorpID}", $"{emp.JobTitle}, {emp.Department}", LandingPageType.Button, "", "\ue7fd"),
                    Landing("My Info", "Messages", $"Unread: {messages.Count(x => !x.IsRead)}\r\nNeeds Response: {messages.Count(x => x.NeedToRespond && !x.IsRespondedTo)}",
                        LandingPageType.QuickLink, "Notifications", "\ue0c9")
                };
                if (caps.Timesheets)
                {
                    var start = s.PeriodStart(DateTime.Today);
                    var open = s.Data.Days.Count(d => d.PACTEmpID == emp.EmployeeID && d.TsWorkDate >= start && d.TsApproved == 0 && d.TsReadyForApproval == 0);
                    items.Add(Landing("Payroll", "Timesheets", $"{open} day(s) not yet submitted this pay period", LandingPageType.QuickLink, "Timesheets", "\ue8b5"));
                }
                if (caps.VacationRequests)
                {
                    var pending = s.Data.VacationRequests.Count(r => r.EmpID == emp.EmployeeID && r.RequestStatus == VacationRequestStatus.NeedsApproval);
                    items.Add(Landing("Payroll", "Time Off", $"{pending} request(s) awaiting approval", LandingPageType.QuickLink, "TimeOff", "\ue539"));
                }
                items.Add(Landing("Company", "Locations", $"{s.Data.Locations.Count(l => l.Active > 0)} locations", LandingPageType.QuickLink, "Locations", "\ue55f"));
                items.Add(Landing("Company", "Job Postings", $"{s.Data.Postings.Count} open posting(s)", LandingPageType.QuickLink, "JobPostings", "\ue8f9"));
                if (caps.ErrAvailable)
                {
                    var receipts = s.Data.FuelTransactions.Count(f => f.EmpID == emp.EmployeeID && !f.IsDeleted);
                    items.Add(Landing("Submissions", "Fuel Purchase", $"{receipts} receipt(s) submitted", LandingPageType.QuickLink, "FuelPurchase", "\ue546"));
                }
                items.AddRange(s.Data.LandingLinks);
                return Ok(new LandingPageResult { Items = items });
            });
            api.MapPost("UpdateProfile", (HttpContext c, EmployeeInfoUpdateDataEntity m) =>
            {
                var p = Me(c).Profile;
                if (m == null || string.IsNullOrWhiteSpace(m.Address) || string.IsNullOrWhiteSpace(m.City))
                {
                    return Fail("An address and city are required.", false);
                }
                (p.HomeAddress, p.HomeCity, p.HomeProv, p.HomePostalCode, p.HomeEmail, p.HomePhone, p.HomeCell) =
                    (m.Address, m.City, m.Province, m.PostalCode, m.PersonalEmail, m.HomePhone, m.HomeCell);
                (p.Emergency1ContactName, p.Emergency1ContactRelation, p.Emergency1ContactPhone1, p.Emergency1ContactPhone2) = (m.C1Name, m.C1Relation, m.C1PhoneNo, m.C1PhoneNo2);
                (p.Emergency2ContactName, p.Emergency2ContactRelation, p.Emergency2ContactPhone1, p.Emergency2ContactPhone2) = (m.C2Name, m.C2Relation, m.C2PhoneNo, m.C2PhoneNo2);
                Console.WriteLine($"[PipelineServer] Profile update request from {Me(c).UserName}");
                return Ok(true);
            });
            api.MapGet("CheckIfUserHasDomainAccount", (HttpContext c, string employeeId) =>
            {
                var emp = s.Employee(employeeId) ?? Me(c);
                return Ok(emp.HasDomainAccount);
            });
            api.MapPost("ResetUserPassword", (HttpContext c, PasswordChange m) =>
            {
                var emp = Me(c);
                if (emp.HasDomainAccount)
                {
                    return Fail("Your password is your Windows (domain) password; change it on a company Windows computer.", false);
                }
                if (m == null || emp.Password != m.OldPassword)
                {
                    return Fail("Incorrect password.", false);
                }
                if (m.NewPassword1 != m.NewPassword2)
                {
                    return Fail("The new passwords do not match.", false);
                }
                var problem = Store.PasswordProblem(m.NewPassword1) ?? (m.NewPassword1 == m.OldPassword ? "The new password must differ from the old one." : null);
                if (problem != null)
                {
                    return Fail(problem, false);
                }
                emp.Password = m.NewPassword1;
                return Ok(true);
            });
            api.MapPost("SendPasswordResetCode", (TwoFactorEntity m) =>
            {
                var emp = s.Data.Employees.FirstOrDefault(e => e.CorpID == m?.NewCorpID && !string.IsNullOrEmpty(e.Password));
                if (emp == null)
                {
                    return Ok("Error: no employee has that employee number.");
                }
                if (emp.HasDomainAccount)
                {
                    return Ok("This employee signs in with a domain account: reset the password from a company Windows computer.");
                }
                var code = s.NewResetCode(emp);
                var phone = new string((emp.Profile.HomeCell ?? "").Where(char.IsDigit).ToArray());
                Console.WriteLine($"[PipelineServer] Password reset code for employee {emp.CorpID} (device {m.DeviceID}): {code}");
                return Ok("A reset code was sent by text to the phone " + (phone.Length >= 4 ? $"ending in {phone[^4..]}." : "on file."));
            });
            api.MapPost("CheckPasswordResetCode", (TwoFactorEntity m) =>
                Ok(s.CheckResetCode(s.Data.Employees.FirstOrDefault(e => e.CorpID == m?.NewCorpID), m?.GeneratedCode, false) ? "VALID" : "NOT VALID"));
            api.MapPost("ResetUserPasswordWithTwoFactor", (TwoFactorEntity m) =>
            {
                var emp = s.Data.Employees.FirstOrDefault(e => e.CorpID == m?.NewCorpID);
                var problem = Store.PasswordProblem(m?.OtherText);
                if (problem != null)
                {
                    return Fail<string>(problem);
                }
                if (!s.CheckResetCode(emp, m.GeneratedCode, true))
                {
                    return Fail<string>("The reset code is not valid; codes expire after 15 minutes or one use.");
                }
                emp.Password = m.OtherText;
                return Ok("VALID");
            });
            api.MapPost("SendEmployeeNumber", (TwoFactorEntity m) =>
            {
                var wanted = (m?.OtherText ?? "").Trim();
                var digits = new string(wanted.Where(char.IsDigit).ToArray());
                var emp = s.Data.Employees.FirstOrDefault(e => !string.IsNullOrEmpty(e.Password) &&
                    (new[] { e.Profile.WorkEmail, e.Profile.HomeEmail }.Any(x => string.Equals(x, wanted, StringComparison.OrdinalIgnoreCase))
                    || (digits.Length >= 7 && new[] { e.Profile.HomePhone, e.Profile.HomeCell }.Any(x => new string((x ?? "").Where(char.IsDigit).ToArray()).EndsWith(digits)))));
                if (emp == null)
                {
                    return Ok("Error: no employee has that phone number or e-mail address.");
                }
                Console.WriteLine($"[PipelineServer] Employee number {emp.CorpID} sent to {wanted}");
                return Ok($"Your employee number was sent to {wanted}.");
            });
            api.MapGet("ContactList", () => Ok(s.Data.Employees.Select(e => new PipelineContactEntity
            {
                EmpID = e.EmployeeID, Name = e.DisplayName, JobTitle = e.JobTitle, Department = e.Department, Phone = e.Profile.HomeCell, Email = e.Profile.WorkEmail
            }).Concat(s.Data.Contacts).OrderBy(x => x.Name).ToList()));
            api.MapGet("MyCourses", (HttpContext c) => Ok(Me(c).Courses));
            api.MapGet("CourseCertificateWithID", (HttpContext c, int id) =>
            {
                var course = Me(c).Courses.FirstOrDefault(x => x.EmployeeCourseKey == id && x.HasCertificate);
                return course == null ? Results.NotFound() : Results.File(System.Text.Encoding.UTF8.GetBytes(
                    $"NORREVO certificate of completion\n\n{Me(c).DisplayName} completed {course.CourseName} on {course.CompletedDate:MMMM d, yyyy}." +
                    (course.ExpiryDate.HasValue ? $"\nValid until {course.ExpiryDate:MMMM d, yyyy}." : "")), "text/plain", $"Certificate-{id}.txt");
            });
        }

        static LandingPageEntity Landing(string department, string title, string description, LandingPageType type, string navigation, string icon) =>
            new LandingPageEntity { Department = department, Title = title, Description = description, LandingType = type, Navigation = navigation, IconGoogle = icon };
    }
}
