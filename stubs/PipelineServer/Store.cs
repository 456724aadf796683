// Stand-in for the Pipeline server's data: the in-memory store, seeded from seed.json, with its employees, tokens and time-sheet rules.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using NORREVO.Entities;

namespace PipelineServer
{
    public class Employee
    {
        public string EmployeeID { get; set; }
        public int CorpID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool HasDomainAccount { get; set; }
        public ExplorerEmployeeType EmployeeType { get; set; }
        public string JobTitle { get; set; }
        public string Department { get; set; }
        public string SupervisorID { get; set; }
        public string TimeApproverID { get; set; }
        public string Group { get; set; }
        public List<string> ApproverGroups { get; set; } = new();
        public double VacationBank { get; set; }
        public double VacationAccrualPerMonth { get; set; }
        public List<string> Doors { get; set; } = new();
        public PipelineEmployeeEntity Profile { get; set; } = new();
        public PipelineCapabilitiesEntity Capabilities { get; set; } = new();
        public List<EmployeeCourseEntity> Courses { get; set; } = new();

        public string DisplayName => $"{(string.IsNullOrEmpty(Profile.CommonName) ? Profile.LegalFirstName : Profile.CommonName)} {Profile.LegalLastName}";
        public string Unit => EmployeeType == ExplorerEmployeeType.Hourly ? "hours" : "days";
    }

    public class Job : PipeLineEmpTimeJobLookUpEntity
    {
        public List<string> CostCodes { get; set; } = new();
    }

    public class Equipment
    {
        public string EqID { get; set; }
        public string UnitNo { get; set; }
        public string Description { get; set; }
        public int CategoryKey { get; set; }
        public bool Active { get; set; } = true;
        public bool HasOdometer { get; set; }
        public bool HasHourMeter { get; set; }
        public bool CanTransferFuelFrom { get; set; }
        public bool IsTractor { get; set; }
        public bool IsTrailer { get; set; }
    }

    public class Door : DoorAccessCapabilitiesEntity
    {
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }

    public class Question : QuestionOptionsEntity
    {
        public int Key { get; set; }
        public int DefinitionKey { get; set; }
    }

    public class Answer
    {
        public int MessageKey { get; set; }
        public int QuestionKey { get; set; }
        public string EmpID { get; set; }
        public string Text { get; set; }
        public DateTime Date { get; set; }
    }

    public class Document : PipelineDocumentEntity
    {
        public string FileName { get; set; }
        public string Text { get; set; }
        public string Base64 { get; set; }
        public byte[] Bytes => Base64 != null ? Convert.FromBase64String(Base64) : System.Text.Encoding.UTF8.GetBytes(Text ?? "");
    }

    public class Retorque : TireRetorqueEntity
    {
        public string EqID { get; set; }
        public DateTime DueDate { get; set; }
        public bool Completed { get; set; }
    }

    public class RadiusRecord : RadiusRecordEntity
    {
        public string EmpID { get; set; }
    }

    public class Upload
    {
        public string Kind { get; set; }
        public string Key { get; set; }
        public string FileName { get; set; }
        public string EmpID { get; set; }
        public byte[] Bytes { get; set; }
    }

    public class Seed
    {
        public DateTime PayPeriodAnchor { get; set; }
        public List<Employee> Employees { get; set; } = new();
        public List<PipelineContactEntity> Contacts { get; set; } = new();
        public List<LandingPageEntity> LandingLinks { get; set; } = new();
        public List<Job> Jobs { get; set; } = new();
        public List<PipeLineEmpTimeCostCodeLookUpEntity> CostCodes { get; set; } = new();
        public List<EquipCategoryEntity> EquipmentCategories { get; set; } = new();
        public List<Equipment> Equipment { get; set; } = new();
        public List<TimeSheetDaySumEntity> Days { get; set; } = new();
        public List<TimeSheetItemEntity> Items { get; set; } = new();
        public List<Door> Doors { get; set; } = new();
        public List<PipelineMessageEntity> Messages { get; set; } = new();
        public List<Question> Questions { get; set; } = new();
        public List<Answer> Answers { get; set; } = new();
        public List<Document> Documents { get; set; } = new();
        public List<DispBaseEntity> Locations { get; set; } = new();
        public List<JobPostingStub> Postings { get; set; } = new();
        public List<EmpScheduleHolidaysEntity> Holidays { get; set; } = new();
        public List<EmpScheduleStubEntity> Shifts { get; set; } = new();
        public List<WorkSchedulerEntity> WorkSchedules { get; set; } = new();
        public List<EmpVacationRequestEntity> VacationRequests { get; set; } = new();
        public List<PipeMillProductionEntity> Production { get; set; } = new();
        public List<Retorque> Retorques { get; set; } = new();
        public List<RadiusRecord> RadiusRecords { get; set; } = new();
        public List<EquipmentRepairRequestsEntity> RepairRequests { get; set; } = new();
        public List<FuelTransactionEntity> FuelTransactions { get; set; } = new();
        public List<EquipMeterReadingEntity> MeterReadings { get; set; } = new();
    }

    public class Store
    {
        class Session
        {
            public string EmpID, AuthToken, RefreshToken;
            public DateTime AuthExpires, RefreshExpires;
            public Session Next;
        }

        class ResetCode
        {
            public string EmpID, Code;
            public DateTime Expires;
        }

        readonly List<Session> sessions = new();
        readonly List<ResetCode> resetCodes = new();
        readonly int tokenSeconds, refreshSeconds;

        public Seed Data { get; }
        public List<Upload> Uploads { get; } = new();

        public Store(string seedFile, int tokenLifetimeSeconds, int refreshLifetimeSeconds)
        {
            tokenSeconds = tokenLifetimeSeconds;
            refreshSeconds = refreshLifetimeSeconds;
            Data = JsonSerializer.Deserialize<Seed>(ResolveDates(File.ReadAllText(seedFile), DateTime.Today), JsonSerializerOptions.Web);
            foreach (var day in Data.Days)
            {
                Normalize(day);
                day.TsSupervisorName = Employee(day.TsSupervisorID)?.DisplayName ?? "";
            }
            foreach (var item in Data.Items)
            {
                PipelineServerApp.FillItem(this, item);
            }
        }

        // Seed dates are written relative to today: "@-3" (3 days ago), "@-3T07:30", "@2/D" (date only), "@-1T06:00/US" (MM/dd/yyyy HH:mm).
        static string ResolveDates(string json, DateTime today) =>
            Regex.Replace(json, "\"@(-?\\d+)(?:T(\\d\\d):(\\d\\d))?(/D|/US)?\"", m =>
            {
                var when = today.AddDays(int.Parse(m.Groups[1].Value));
                if (m.Groups[2].Success)
                {
                    when = when.AddHours(int.Parse(m.Groups[2].Value)).AddMinutes(int.Parse(m.Groups[3].Value));
                }
                var format = m.Groups[4].Value == "/D" ? "yyyy-MM-dd" : m.Groups[4].Value == "/US" ? "MM/dd/yyyy HH:mm" : "yyyy-MM-ddTHH:mm:ss";
                return "\"" + when.ToString(format, System.Globalization.CultureInfo.InvariantCulture) + "\"";
            });

        public Employee Employee(string id) => Data.Employees.FirstOrDefault(e => e.EmployeeID == id);

        public Employee FindLogin(string userId) =>
            Data.Employees.FirstOrDefault(e => !string.IsNullOrEmpty(e.Password) && userId != null &&
                (string.Equals(e.UserName, userId.Trim(), StringComparison.OrdinalIgnoreCase) || e.CorpID.ToString() == userId.Trim()
                || string.Equals(e.Profile.WorkEmail, userId.Trim(), StringComparison.OrdinalIgnoreCase)));

        static string NewToken() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        public PipelineLoginResponse IssueTokens(Employee emp) => Pair(NewSession(emp.EmployeeID));

        Session NewSession(string empID)
        {
            var now = DateTime.UtcNow;
            sessions.RemoveAll(s => s.RefreshExpires < now);
            var session = new Session
            {
                EmpID = empID, AuthToken = NewToken(), RefreshToken = NewToken(), AuthExpires = now.AddSeconds(tokenSeconds), RefreshExpires = now.AddSeconds(refreshSeconds)
            };
            sessions.Add(session);
            return session;
        }

        static PipelineLoginResponse Pair(Session session) => new PipelineLoginResponse { AuthToken = session.AuthToken, RefreshToken = session.RefreshToken };

        public Employee Authenticate(string authToken)
        {
            var session = sessions.FirstOrDefault(s => s.AuthToken == authToken && s.AuthExpires > DateTime.UtcNow);
            return session == null ? null : Employee(session.EmpID);
        }

        // A used refresh token keeps answering with its successor for 30 seconds, so calls that failed together can all retry.
        public PipelineLoginResponse Refresh(TokenRefreshModel request)
        {
            var session = sessions.FirstOrDefault(s => s.RefreshToken == request?.RefreshToken && s.RefreshExpires > DateTime.UtcNow);
            if (session == null || (!string.IsNullOrEmpty(request.AuthToken) && request.AuthToken != session.AuthToken))
            {
                return null;
            }
            if (session.Next == null)
            {
                session.Next = NewSession(session.EmpID);
                session.AuthExpires = DateTime.UtcNow;
                session.RefreshExpires = DateTime.UtcNow.AddSeconds(30);
            }
            return Pair(session.Next);
        }

        public string NewResetCode(Employee emp)
        {
            resetCodes.RemoveAll(c => c.EmpID == emp.EmployeeID);
            var code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            resetCodes.Add(new ResetCode { EmpID = emp.EmployeeID, Code = code, Expires = DateTime.UtcNow.AddMinutes(15) });
            return code;
        }

        public bool CheckResetCode(Employee emp, string code, bool use)
        {
            var found = resetCodes.FirstOrDefault(c => emp != null && c.EmpID == emp.EmployeeID && c.Code == new string((code ?? "").Where(char.IsDigit).ToArray()) && c.Expires > DateTime.UtcNow);
            if (found != null && use)
            {
                resetCodes.Remove(found);
            }
            return found != null;
        }

        public static string PasswordProblem(string password) =>
            password == null || !Regex.IsMatch(password, @"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)[a-zA-Z\d]{8,}$")
                ? "The password needs 8 or more letters and digits, with an uppercase letter, a lowercase letter and a number." : null;

        // Pay periods run 14 days from the seed's anchor; a period is numbered yyyyNN by the year of its first day.
        public DateTime PeriodStart(DateTime date) => Data.PayPeriodAnchor.AddDays(Math.Floor((date.Date - Data.PayPeriodAnchor).TotalDays / 14) * 14);

        public static int PeriodNumber(DateTime start) => start.Year * 100 + (start.DayOfYear - 1) / 14 + 1;

        public DateTime? PeriodOf(int number)
        {
            for (var start = PeriodStart(DateTime.Today); start > DateTime.Today.AddYears(-2); start = start.AddDays(-14))
            {
                if (PeriodNumber(start) == number)
                {
                    return start;
                }
            }
            return null;
        }

        public bool IsLocked(DateTime date) => PeriodStart(date).AddDays(13 + 5) < DateTime.Today;

        public TimeSheetDaySumEntity Day(string hEmpTID) => Data.Days.FirstOrDefault(d => d.HEmpTID == hEmpTID);

        public List<TimeSheetItemEntity> ItemsOf(string hEmpTID) => Data.Items.Where(i => i.HEmpTID == hEmpTID).ToList();

        public TimeSheetDaySumEntity Summed(TimeSheetDaySumEntity day)
        {
            var emp = Employee(day.PACTEmpID);
            day.PayPeriod = PeriodNumber(PeriodStart(day.TsWorkDate));
            day.TsHoursEnt = ItemsOf(day.HEmpTID).Sum(i => i.Hours);
            var regular = emp?.EmployeeType == ExplorerEmployeeType.Hourly ? 8.0 : 24.0;
            day.TsRegHours = Math.Min(day.TsHoursEnt, regular);
            day.TsOTHours = day.TsHoursEnt - day.TsRegHours;
            day.IsReadOnly = day.TsApproved > 0 || IsLocked(day.TsWorkDate) ? 1 : 0;
            day.IsNew = false;
            day.ErrorSaveDescFlagEnum = TimeEntrySaveErrorFlag.NoError;
            day.ErrorSaveLevelFlagEnum = TimeEntrySaveErrorLevelFlag.NoError;
            foreach (var item in ItemsOf(day.HEmpTID))
            {
                item.IsReadOnly = day.IsReadOnly;
            }
            return day;
        }

        public static void Normalize(TimeSheetDaySumEntity day)
        {
            day.TsEmpStartEndT ??= new();
            day.TsSupervisorID ??= "";
            day.TsSupervisorName ??= "";
            day.TsManagerNotes ??= "";
            day.TsEmpNotes ??= "";
            day.CompEntOn ??= "";
            day.NewCorpID ??= "";
            foreach (var shift in day.TsEmpStartEndT)
            {
                shift.HEmpTID = day.HEmpTID;
                shift.IsNew = false;
                if (shift.SETimeID == Guid.Empty)
                {
                    shift.SETimeID = Guid.NewGuid();
                }
            }
        }

        public static void Normalize(TimeSheetItemEntity item)
        {
            item.JobID ??= "";
            item.JobNo ??= "";
            item.JobDesc ??= "";
            item.CC ??= "";
            item.CCDesc ??= "";
            item.EqID ??= "";
            item.EqNo ??= "";
            item.EqDesc ??= "";
            item.EmpNotes ??= "";
            item.CompEntOn ??= "";
            item.IsNew = false;
        }

        public List<Employee> ApproversOf(TimeSheetDaySumEntity day)
        {
            var emp = Employee(day.PACTEmpID);
            return Data.Employees.Where(a => a.EmployeeID != emp?.EmployeeID && (a.EmployeeID == day.TsSupervisorID || a.EmployeeID == emp?.TimeApproverID
                || (emp?.Group != null && a.ApproverGroups.Contains(emp.Group)))).ToList();
        }
    }
}
