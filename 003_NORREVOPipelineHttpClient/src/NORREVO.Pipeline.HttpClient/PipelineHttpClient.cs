/*
 * A typed HTTP client for the server's "api/Pipeline/" endpoints. Each public method maps to one
 * endpoint name under that prefix and does one of three things: sends a GET with an escaped query
 * string, posts a request object, or uploads a stream with an id and file name, all through the
 * shared GetServiceResponse, PostServiceResponse and UploadFile helpers. Login fills blank
 * application and device fields from the client's own properties, posts them, and on success
 * stores the returned token. The AuthToken setter turns that token into the default Bearer
 * Authorization header, so later calls on this instance carry it; calls that need it must
 * therefore come after a successful Login or an explicit AuthToken assignment. RefreshToken only
 * posts and returns the result, and OnRefreshTokenFailed clears both stored tokens.
 */
using System.Globalization;
using System.Net.Http.Headers;
using NORREVO.Entities;

namespace NORREVO.Pipeline.HttpClient
{
    /// <summary>
    /// Inherits HttpClient so that DefaultRequestHeaders, which the AuthToken setter changes,
    /// applies to every request this instance sends through the extension helpers.
    /// </summary>
    public class PipelineHttpClient : System.Net.Http.HttpClient
    {
        /// <summary>
        /// The trailing slash lets endpoint names be appended directly, so Api + "Login" gives
        /// "api/Pipeline/Login".
        /// </summary>
        private const string Api = "api/Pipeline/";
        /// <summary>
        /// Written only through the AuthToken setter, which keeps this field and the Authorization
        /// header in step; assigning the field directly would leave the header stale.
        /// </summary>
        private string authToken;

        public PipelineHttpClient() : base()
        {
        }

        /// <summary>
        /// The base HttpClient(handler) constructor disposes the handler when this client is
        /// disposed, so the caller should not reuse that handler elsewhere.
        /// </summary>
        public PipelineHttpClient(HttpClientHandler handler) : base(handler)
        {
        }

        public string AuthToken
        {
            get => authToken;
            set
            {
                authToken = value;
                // A null or empty token removes the Authorization header entirely rather than
                // sending a "Bearer" header with no value.
                DefaultRequestHeaders.Authorization = string.IsNullOrEmpty(value) ? null : new AuthenticationHeaderValue("Bearer", value);
            }
        }

        /// <summary>
        /// Login fills this only when UseCookieRefreshToken is false, and OnRefreshTokenFailed
        /// clears it; nothing else in this class reads it.
        /// </summary>
        public string RToken { get; set; }
        /// <summary>
        /// When true, Login leaves RToken exactly as it was, even after a successful login that
        /// returned a refresh token.
        /// </summary>
        public bool UseCookieRefreshToken { get; set; }
        public string ApplicationName { get; set; }
        public string OSVersion { get; set; }
        public string ApplicationVersion { get; set; }
        /// <summary>
        /// These four values are used only by Login, as defaults for request fields that arrive
        /// null or empty.
        /// </summary>
        public string ExtendedLoginInfo { get; set; }

        public virtual async Task<ServiceResponse<PipelineLoginResponse>> Login(PipelineLoginModel request)
        {
            // Each field is replaced only when the caller left it null or empty, and the caller's
            // request object is modified in place. For example, a request with ApplicationName
            // null and a client ApplicationName of "Field" is sent with "Field", while a non-empty
            // request value is kept. If the client default is also null, the field is sent as
            // null.
            request.ApplicationName = string.IsNullOrEmpty(request.ApplicationName) ? ApplicationName : request.ApplicationName;
            request.OSVersion = string.IsNullOrEmpty(request.OSVersion) ? OSVersion : request.OSVersion;
            request.ApplicationVersion = string.IsNullOrEmpty(request.ApplicationVersion) ? ApplicationVersion : request.ApplicationVersion;
            request.ExtendedLoginInfo = string.IsNullOrEmpty(request.ExtendedLoginInfo) ? ExtendedLoginInfo : request.ExtendedLoginInfo;

            var response = await this.PostServiceResponse<PipelineLoginResponse>(Api + "Login", request, false);
            // Only a successful response with data touches the tokens; a failed login leaves the
            // previous AuthToken, header and RToken in place.
            if (response.Success && response.Data != null)
            {
                // Assigning through the property also rewrites the Bearer header, so a success
                // that carries an empty AuthToken removes the header.
                AuthToken = response.Data.AuthToken;
                if (!UseCookieRefreshToken)
                {
                    RToken = response.Data.RefreshToken;
                }
            }
            return response;
        }

        /// <summary>
        /// Unlike Login, this stores neither the new access token nor the refresh token on the
        /// client; it only returns the server's response.
        /// </summary>
        public virtual Task<ServiceResponse<PipelineLoginResponse>> RefreshToken(TokenRefreshModel request) =>
            this.PostServiceResponse<PipelineLoginResponse>(Api + "RefreshToken", request, false);

        /// <summary>
        /// Going through the AuthToken property also drops the Authorization header, so later calls
        /// go out without credentials until the next Login. Because the method is virtual,
        /// subclasses can add their own handling.
        /// </summary>
        public virtual void OnRefreshTokenFailed()
        {
            AuthToken = null;
            RToken = null;
        }

        /// <summary>
        /// Builds "name?key=value&amp;..." and escapes only the values, with a null value sent as
        /// empty. For example, ("id", "a b") gives "api/Pipeline/ViewMessage?id=a%20b", and a call
        /// with no pairs adds no "?" at all. Keys are written as given.
        /// </summary>
        private Task<ServiceResponse<T>> Get<T>(string name, params (string Key, string Value)[] query) =>
            this.GetServiceResponse<T>(Api + name + (query.Length == 0 ? "" : "?" + string.Join("&", query.Select(q => q.Key + "=" + Uri.EscapeDataString(q.Value ?? "")))));

        /// <summary>
        /// Passes no third argument to PostServiceResponse, whereas Login and RefreshToken pass
        /// false.
        /// </summary>
        private Task<ServiceResponse<T>> Post<T>(string name, object request) => this.PostServiceResponse<T>(Api + name, request);

        /// <summary>
        /// The id is sent under the form key "id"; the public upload methods pass their key
        /// argument here.
        /// </summary>
        private Task<ServiceResponse<T>> Upload<T>(string name, Stream stream, string id, string fileName) =>
            this.UploadFile<T>(Api + name, stream, new Dictionary<string, string> { ["id"] = id }, fileName);

        /// <summary>
        /// The "s" sortable pattern yyyy-MM-ddTHH:mm:ss with the invariant culture produces the
        /// same digits on every locale. It drops fractional seconds, adds no time-zone offset and
        /// ignores the DateTime's Kind.
        /// </summary>
        private static string Date(DateTime value) => value.ToString("s", CultureInfo.InvariantCulture);

        /// <summary>
        /// A thin instance wrapper that passes this client, with its current Authorization header,
        /// to the shared download helper.
        /// </summary>
        public Task<string> DownloadFileAsync(string url, IProgress<double> progress, CancellationToken token, string downloadDirectory) =>
            PipelineHttpExtensions.DownloadFileAsync(this, url, progress, token, downloadDirectory);

        // Account and profile
        public Task<ServiceResponse<PipelineEmployeeEntity>> MyProfile() => Get<PipelineEmployeeEntity>("MyProfile");
        public Task<ServiceResponse<PipelineCapabilitiesEntity>> PipelineCapabilities() => Get<PipelineCapabilitiesEntity>("PipelineCapabilities");
        public Task<ServiceResponse<LandingPageResult>> LandingPage(LandingPageRequest request) => Post<LandingPageResult>("LandingPage", request);
        public Task<ServiceResponse<bool>> UpdateProfile(EmployeeInfoUpdateDataEntity request) => Post<bool>("UpdateProfile", request);
        public Task<ServiceResponse<bool>> CheckIfUserHasDomainAccount(string employeeId) => Get<bool>("CheckIfUserHasDomainAccount", ("employeeId", employeeId));
        /// <summary>
        /// Both new passwords are sent exactly as given; this method does not compare them before
        /// posting.
        /// </summary>
        public Task<ServiceResponse<bool>> ResetUserPassword(string oldPassword, string newPassword1, string newPassword2) =>
            Post<bool>("ResetUserPassword", new { OldPassword = oldPassword, NewPassword1 = newPassword1, NewPassword2 = newPassword2 });
        public Task<ServiceResponse<string>> SendPasswordResetCode(TwoFactorEntity request) => Post<string>("SendPasswordResetCode", request);
        public Task<ServiceResponse<string>> CheckPasswordResetCode(TwoFactorEntity request) => Post<string>("CheckPasswordResetCode", request);
        public Task<ServiceResponse<string>> ResetUserPasswordWithTwoFactor(TwoFactorEntity request) => Post<string>("ResetUserPasswordWithTwoFactor", request);
        public Task<ServiceResponse<string>> SendEmployeeNumber(TwoFactorEntity request) => Post<string>("SendEmployeeNumber", request);

        // Messages
        public Task<ServiceResponse<List<PipelineMessageEntity>>> Messages() => Get<List<PipelineMessageEntity>>("Messages");
        public Task<ServiceResponse<PipelineMessageEntity>> ViewMessage(string id) => Get<PipelineMessageEntity>("ViewMessage", ("id", id));
        public Task<ServiceResponse<int>> OverdueForceMessageCount() => Get<int>("OverdueForceMessageCount");
        public Task<ServiceResponse<List<PipelineResponseQuestionStub>>> Questions(string responseDefinitionKey) =>
            Get<List<PipelineResponseQuestionStub>>("Questions", ("responseDefinitionKey", responseDefinitionKey));
        public Task<ServiceResponse<QuestionOptionsEntity>> ViewQuestion(string id) => Get<QuestionOptionsEntity>("ViewQuestion", ("id", id));
        /// <summary>
        /// The answer text travels in the query string of a GET and is percent-escaped like any
        /// other value, so characters such as "&amp;" or "=" in it cannot split the query.
        /// </summary>
        public Task<ServiceResponse<QuestionResult>> AnswerQuestion(string messageKey, string questionKey, string answer) =>
            Get<QuestionResult>("AnswerQuestion", ("messageKey", messageKey), ("questionKey", questionKey), ("answer", answer));
        public Task<ServiceResponse<bool>> FinishedQuestions(string messageKey) => Get<bool>("FinishedQuestions", ("messageKey", messageKey));

        // Company
        public Task<ServiceResponse<List<JobPostingStub>>> JobListing() => Get<List<JobPostingStub>>("JobListing");
        public Task<ServiceResponse<List<PipelineDocumentEntity>>> DocumentBrowse() => Get<List<PipelineDocumentEntity>>("DocumentBrowse");
        public Task<ServiceResponse<List<DispBaseEntity>>> AllLocations() => Get<List<DispBaseEntity>>("AllLocations");
        public Task<ServiceResponse<List<PipelineContactEntity>>> ContactList() => Get<List<PipelineContactEntity>>("ContactList");
        public Task<ServiceResponse<List<DoorAccessCapabilitiesEntity>>> DoorAccessList() => Get<List<DoorAccessCapabilitiesEntity>>("DoorAccessList");
        public Task<ServiceResponse<string>> OpenDoor(DoorAccessRequestContainer request) => Post<string>("OpenDoor", request);
        public Task<ServiceResponse<List<EmployeeCourseEntity>>> MyCourses() => Get<List<EmployeeCourseEntity>>("MyCourses");

        // Time sheets
        public Task<ServiceResponse<List<TimeSheetPayPeriodSumEntity>>> EmployeeTimeSummaryPayPeriods() => Get<List<TimeSheetPayPeriodSumEntity>>("EmployeeTimeSummaryPayPeriods");
        /// <summary>
        /// Formatting with the invariant culture keeps locale-specific digits or signs out of the
        /// query value.
        /// </summary>
        public Task<ServiceResponse<List<TimeSheetDaySumEntity>>> EmployeeTimeSummaryDays(int payPeriod) =>
            Get<List<TimeSheetDaySumEntity>>("EmployeeTimeSummaryDays", ("payPeriod", payPeriod.ToString(CultureInfo.InvariantCulture)));
        public Task<ServiceResponse<List<TimeSheetItemEntity>>> EmployeeTimeItemsForDay(string hEmpTID) => Get<List<TimeSheetItemEntity>>("EmployeeTimeItemsForDay", ("hEmpTID", hEmpTID));
        public Task<ServiceResponse<TimeSheetDaySumEntity>> SaveTimeSheetDay(TimeSheetDaySumEntity request) => Post<TimeSheetDaySumEntity>("SaveTimeSheetDay", request);
        public Task<ServiceResponse<TimeSheetItemEntity>> SaveTimeSheetEntry(TimeSheetItemEntity request) => Post<TimeSheetItemEntity>("SaveTimeSheetEntry", request);
        public Task<ServiceResponse<TimeSheetItemEntity>> RemoveTimeSheetSubItem(TimeSheetItemEntity request) => Post<TimeSheetItemEntity>("RemoveTimeSheetSubItem", request);
        public Task<ServiceResponse<bool>> MarkTimeAsReady(TimeReadyUpdateEntity request) => Post<bool>("MarkTimeAsReady", request);
        public Task<ServiceResponse<List<EmployeeStubEntity>>> GetSupervisors() => Get<List<EmployeeStubEntity>>("GetSupervisors");
        public Task<ServiceResponse<List<PipeLineEmpTimeJobLookUpEntity>>> EmployeeTimeJobLookup() => Get<List<PipeLineEmpTimeJobLookUpEntity>>("EmployeeTimeJobLookup");
        public Task<ServiceResponse<List<PipeLineEmpTimeCostCodeLookUpEntity>>> EmployeeTimeCostCodeLookup(string jobId) =>
            Get<List<PipeLineEmpTimeCostCodeLookUpEntity>>("EmployeeTimeCostCodeLookup", ("jobId", jobId));
        public Task<ServiceResponse<List<JobCostCodeRecentEntity>>> EmployeeTimeJobCCRecentLookup() => Get<List<JobCostCodeRecentEntity>>("EmployeeTimeJobCCRecentLookup");
        public Task<ServiceResponse<List<PipeLineEquipmentEntity>>> TimeSheetEquipmentList() => Get<List<PipeLineEquipmentEntity>>("TimeSheetEquipmentList");
        public Task<ServiceResponse<List<TimeEntryQuickListEntity>>> BrowseDayCacheQuickItems(string empId) => Get<List<TimeEntryQuickListEntity>>("BrowseDayCacheQuickItems", ("empId", empId));

        // Time approval
        public Task<ServiceResponse<List<TimeApprovalEntity>>> GetTimeEntryApprovalsAll() => Get<List<TimeApprovalEntity>>("GetTimeEntryApprovalsAll");
        public Task<ServiceResponse<List<TimeApprovalEntity>>> ApprovalsFromGroups() => Get<List<TimeApprovalEntity>>("ApprovalsFromGroups");
        public Task<ServiceResponse<List<TimeApprovalEntity>>> GetSupervisorApprovals() => Get<List<TimeApprovalEntity>>("GetSupervisorApprovals");
        public Task<ServiceResponse<PipelineTimeEntryApprovalSummaryEntity>> GetAllDayInfo(string hEmpTID) => Get<PipelineTimeEntryApprovalSummaryEntity>("GetAllDayInfo", ("hEmpTID", hEmpTID));
        /// <summary>
        /// Writes lowercase "true"/"false" explicitly, because bool.ToString would give
        /// "True"/"False".
        /// </summary>
        public Task<ServiceResponse<bool>> ApproveTime(bool approved, string note, string hEmpTID) =>
            Get<bool>("ApproveTime", ("approved", approved ? "true" : "false"), ("note", note), ("hEmpTID", hEmpTID));

        // Time off
        public Task<ServiceResponse<TimeOffRequestWrapper>> VacationRequest(string empId) => Get<TimeOffRequestWrapper>("VacationRequest", ("empId", empId));
        public Task<ServiceResponse<List<TimeOffRequestViewWrapper>>> MyVacationRequests() => Get<List<TimeOffRequestViewWrapper>>("MyVacationRequests");
        public Task<ServiceResponse<TimeOffRequestResponseWrapper>> SaveVacationRequest(EmpVacationRequestEntity request) => Post<TimeOffRequestResponseWrapper>("SaveVacationRequest", request);
        public Task<ServiceResponse<TimeOffRequestResponseWrapper>> CancelVacationRequest(EmpVacationRequestEntity request) => Post<TimeOffRequestResponseWrapper>("CancelVacationRequest", request);
        public Task<ServiceResponse<List<string>>> MyVacationBankInfo() => Get<List<string>>("MyVacationBankInfo");

        // Schedule
        public Task<ServiceResponse<List<WorkSchedulerEntity>>> WorkScheduleForEmployee() => Get<List<WorkSchedulerEntity>>("WorkScheduleForEmployee");
        public Task<ServiceResponse<List<EmpScheduleStubEntity>>> ScheduledEmployeeShifts() => Get<List<EmpScheduleStubEntity>>("ScheduledEmployeeShifts");
        public Task<ServiceResponse<List<EmpScheduleHolidaysEntity>>> StatHolidayList() => Get<List<EmpScheduleHolidaysEntity>>("StatHolidayList");

        // Equipment repair requests
        public Task<ServiceResponse<List<EquipStubEntity>>> ActiveEquipment() => Get<List<EquipStubEntity>>("ActiveEquipment");
        public Task<ServiceResponse<List<EquipCategoryEntity>>> EquipmentCategories() => Get<List<EquipCategoryEntity>>("EquipmentCategories");
        public Task<ServiceResponse<List<EquipStubEntity>>> EquipmentInCategory(string categoryKey) => Get<List<EquipStubEntity>>("EquipmentInCategory", ("categoryKey", categoryKey));
        public Task<ServiceResponse<bool>> SubmitErr(EquipmentRepairRequestsEntity request) => Post<bool>("SubmitErr", request);
        /// <summary>
        /// The key argument becomes the upload's "id" form value.
        /// </summary>
        public Task<ServiceResponse<bool>> UploadErrImageAsync(Stream stream, string key, string fileName) => Upload<bool>("UploadErrImageAsync", stream, key, fileName);
        public Task<ServiceResponse<List<EquipmentRepairRequestsEntity>>> MyErrList() => Get<List<EquipmentRepairRequestsEntity>>("MyErrList");
        public Task<ServiceResponse<List<EquipmentRepairRequestsEntity>>> ViewUnitErr(string unitNo) => Get<List<EquipmentRepairRequestsEntity>>("ViewUnitErr", ("unitNo", unitNo));
        public Task<ServiceResponse<List<TireRetorqueWithEqUnitEntity>>> ActiveTireRetorques() => Get<List<TireRetorqueWithEqUnitEntity>>("ActiveTireRetorques");
        public Task<ServiceResponse<bool>> SubmitTireRetorque(TireRetorqueEntity request) => Post<bool>("SubmitTireRetorque", request);

        // Submissions and tools
        public Task<ServiceResponse<List<FuelTransactionEntity>>> MyFuelTransactions() => Get<List<FuelTransactionEntity>>("MyFuelTransactions");
        public Task<ServiceResponse<FuelTransactionEntity>> SaveFuelTransaction(FuelTransactionEntity request) => Post<FuelTransactionEntity>("SaveFuelTransaction", request);
        public Task<ServiceResponse<bool>> UploadFuelReceiptAsync(Stream stream, string key, string fileName) => Upload<bool>("UploadFuelReceiptAsync", stream, key, fileName);
        public Task<ServiceResponse<FuelTransactionAIEntity>> UploadFuelReceiptPictureAsync(Stream stream, string key, string fileName) =>
            Upload<FuelTransactionAIEntity>("UploadFuelReceiptPictureAsync", stream, key, fileName);
        public Task<ServiceResponse<List<EquipMeterReadingEntity>>> MyMeterReadings() => Get<List<EquipMeterReadingEntity>>("MyMeterReadings");
        public Task<ServiceResponse<bool>> SaveMeterReading(EquipMeterReadingEntity request) => Post<bool>("SaveMeterReading", request);
        public Task<ServiceResponse<List<RadiusRecordEntity>>> RadiusRecordList() => Get<List<RadiusRecordEntity>>("RadiusRecordList");
        public Task<ServiceResponse<bool>> SaveRadiusRecord(RadiusRecordEntity request) => Post<bool>("SaveRadiusRecord", request);
        /// <summary>
        /// Both bounds go through Date, so they arrive as sortable local-style timestamps with no
        /// offset and no fractional seconds.
        /// </summary>
        public Task<ServiceResponse<List<PipeMillProductionEntity>>> PLCProductionOutput(DateTime startDate, DateTime endDate) =>
            Get<List<PipeMillProductionEntity>>("PLCProductionOutput", ("startDate", Date(startDate)), ("endDate", Date(endDate)));
    }
}
