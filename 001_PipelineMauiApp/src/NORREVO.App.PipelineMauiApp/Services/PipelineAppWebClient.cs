/*
 * An app-wide HTTP client that adds device details, credential persistence and post-login setup on
 * top of the shared base client. The static Client singleton is the instance the app uses. On
 * success, Login saves tokens and credentials to SecureStorage, then fills GlobalData with the
 * employee profile, employee type, corp id and capabilities before navigating with Shell.
 * IsAuthenticated and StoredLoginTry restore a session from SecureStorage, while Logout clears
 * tokens, global state and every local data store it lists.
 */
using System.Text.RegularExpressions;
using Sentry;
using System.Threading.Tasks;
using NORREVO.Common;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.Entities;
using NORREVO.Pipeline.HttpClient;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace NORREVO.App.PipelineMauiApp.Services
{
    public class PipelineAppWebClient : PipelineHttpClient
    {
        /// <summary>
        /// _Client is created lazily on the first read of Client. The server URL preference is read
        /// only at that moment, so changing it later does not affect an existing instance.
        /// </summary>
        private static PipelineAppWebClient _Client;
        public static PipelineAppWebClient Client
        {
            get
            {
                if (_Client is null)
                {
                    _Client = new PipelineAppWebClient(Preferences.Default.Get("PipelineServerUrl", "https://pipeline.example/"));
                }
                return _Client;
            }
        }

        /// <summary>
        /// BaseAddress comes from new Uri, which throws UriFormatException if the stored preference
        /// is not an absolute URL. The device strings use the same format as LoginUserPassword,
        /// e.g. OSVersion reads like "Android - 14".
        /// </summary>
        public PipelineAppWebClient(string rootUrl) : base()
        {
            BaseAddress = new Uri(rootUrl);
            UseCookieRefreshToken = false;
            ApplicationName = "Pipeline";
            ApplicationName = AppInfo.Name;
            OSVersion = $"{DeviceInfo.Platform} - {DeviceInfo.VersionString}";
            ApplicationVersion = AppInfo.VersionString;
            ExtendedLoginInfo = DeviceInfo.Manufacturer + " " + DeviceInfo.Model;
        }

        /// <summary>
        /// Same setup as the URL-only constructor, but hands the given HttpClientHandler to the
        /// base client.
        /// </summary>
        public PipelineAppWebClient(string rootUrl, HttpClientHandler handler) : base(handler)
        {
            BaseAddress = new Uri(rootUrl);
            UseCookieRefreshToken = false;
            ApplicationName = "Pipeline";
            ApplicationName = AppInfo.Name;
            OSVersion = $"{DeviceInfo.Platform} - {DeviceInfo.VersionString}";
            ApplicationVersion = AppInfo.VersionString;
            ExtendedLoginInfo = DeviceInfo.Manufacturer + " " + DeviceInfo.Model;
        }

        /// <summary>
        /// Login always returns the base result unchanged; everything else here is side effects.
        /// Post-login setup runs only when no employee with a first name is loaded yet, so a repeat
        /// login for an already loaded employee saves tokens but does not navigate.
        /// </summary>
        override public async Task<ServiceResponse<PipelineLoginResponse>> Login(PipelineLoginModel request)
        {
            ServiceResponse<PipelineLoginResponse> retValue = await base.Login(request);

            if (retValue.Success)
            {
                // The tokens are held in memory first. A SecureStorage failure below is swallowed
                // and does not undo the login.
                AuthToken = retValue.Data.AuthToken;
                RToken = retValue.Data.RefreshToken;

                try
                {
                    // Username and password are saved so StoredLoginTry can log in again later;
                    // the tokens are saved for IsAuthenticated.
                    await SecureStorage.SetAsync("Username", request.UserId);
                    await SecureStorage.SetAsync("Password", request.Pwd);
                    await SecureStorage.SetAsync("AuthToken", AuthToken);
                    await SecureStorage.SetAsync("RToken", RToken);
                }
                catch (Exception)
                {
                }

                if (GlobalData.PactInformation.Employee is null || string.IsNullOrEmpty(GlobalData.PactInformation.Employee.LegalFirstName))
                {
                    // The profile and follow-up calls go through the static Client singleton,
                    // which is not necessarily this instance.
                    ServiceResponse<PipelineEmployeeEntity> response = await PipelineAppWebClient.Client.MyProfile();
                    if (response.Success)
                    {
                        // use Sentry SDK as usual
                        SentrySdk.ConfigureScope(scope =>
                        {
                            // Later Sentry events carry this employee's login, work email and id.
                            scope.User = new SentryUser
                            {
                                Username = response.Data.DomainLogin,
                                Email = response.Data.WorkEmail,
                                Id = response.Data.EmployeeID
                            };
                        });

                        GlobalData.PactInformation.Employee = await Task<PipelineEmployeeEntity>.Run(() =>
                        {
                            return response.Data;
                        });

                        // The logged-in and connected flags are set as soon as the profile is
                        // loaded, before employee type, corp id and capabilities are fetched.
                        GlobalData.ConnectionInformation.IsLoggedIn = true;
                        GlobalData.ConnectionInformation.IsConnected = true;
                        // The employee type comes from the time-off request response. If that call
                        // fails, the employee is treated as Salaried.
                        var responseVacationStuff = await PipelineAppWebClient.Client.VacationRequest("");
                        if (responseVacationStuff.Success)
                        {
                            GlobalData.PactInformation.ExplorerEmployeeType =
                                (await Task<TimeOffRequestWrapper>.Run(() =>
                                {
                                    return responseVacationStuff.Data;
                                })).EmployeeType;
                        }
                        else
                        {
                            GlobalData.PactInformation.ExplorerEmployeeType = ExplorerEmployeeType.Salaried;
                        }

                        // LoadCorpID is awaited before capabilities load and navigation, so
                        // EmployeeCorpId is already set, or left empty, when the next page opens.
                        bool isDone = await Task<bool>.Run(() => LoadCorpID()); //becuase the Global variable get set here
                        

                        //Load Capabilities
                        var responseCapabilities = await Client.PipelineCapabilities();
                        // Only a successful capabilities response leads to the logged-in home
                        // route. On failure, a placeholder with every listed flag false and the
                        // name "Error" is stored and the plain home route is used.
                        if (responseCapabilities.Success)
                        {
                            GlobalData.PactInformation.Capabilities = await Task<PipelineCapabilitiesEntity>.Run(() =>
                            {
                                return responseCapabilities.Data;
                            });

                            await Shell.Current.GoToAsync("//HomeLoggedInPage");
                        }
                        else
                        {
                            GlobalData.PactInformation.Capabilities = new PipelineCapabilitiesEntity()
                            {
                                AndroidVersionCode = 0,
                                Contacts = false,
                                Developer = false,
                                DoorAccess = false,
                                ErrAvailable = false,
                                FirstNameLastName = "Error",
                                GPS = false,
                                Inventory = false,
                                IsSupervisor = false,
                                IsTimeApprover = false,
                                PartsRequestAvailable = false,
                                PipeMill = false,
                                ShowSafety = false,
                                Timesheets = false,
                                VacationRequests = false,
                                ViewBidInfo = false,
                                ViewCoilAndHeat = false,
                                ViewSchedule = false
                            };
                            await Shell.Current.GoToAsync("//HomePage");
                        }


                    }
                    else
                    {
                        // A failed profile call leaves IsLoggedIn unchanged and goes to the plain
                        // home route, even though the login itself succeeded.
                        await Shell.Current.GoToAsync("//HomePage");
                    }

                }

            }
            else
            {
                // A failed login shows an alert, and the unsuccessful result is still returned to
                // the caller.
                await Shell.Current.DisplayAlert("Error", "Login Failed", "OK");
            }

            return retValue;
        }

        /// <summary>
        /// Builds the login model from the given credentials plus the same device details as the
        /// constructor. It sends the model through the singleton and reduces the result to its
        /// Success flag.
        /// </summary>
        public async Task<bool> LoginUserPassword(string UserId, string Password)
        {
            var data = new PipelineLoginModel()
            {
                UserId = UserId,
                Pwd = Password,
                ApplicationName = AppInfo.Name,
                OSVersion = $"{DeviceInfo.Platform} - {DeviceInfo.VersionString}",
                ApplicationVersion = AppInfo.VersionString,
                ExtendedLoginInfo = DeviceInfo.Manufacturer + " " + DeviceInfo.Model
            };

            var retValue = await PipelineAppWebClient.Client.Login(data);

            return retValue.Success;
        }

        public async Task<bool> StoredLoginTry()
        {
            // There is no try/catch here, so a SecureStorage exception propagates to the caller.
            // Missing entries come back as null and are passed on as they are; after Logout the
            // password entry is gone, so a null password is sent.
            var userName = await SecureStorage.GetAsync("Username");
            var password = await SecureStorage.GetAsync("Password");
            return await LoginUserPassword(userName, password);
        }

        /// <summary>
        /// Checks only that a token is present, not that the server still accepts it. An empty
        /// in-memory token triggers one reload of both tokens from SecureStorage; read errors go to
        /// Crashes.LogException and count as no token.
        /// </summary>
        public async Task<bool> IsAuthenticated()
        {
            if (string.IsNullOrEmpty(AuthToken))
            {
                try
                {
                    AuthToken = await SecureStorage.GetAsync("AuthToken");
                    RToken = await SecureStorage.GetAsync("RToken");
                }
                catch (Exception e)
                {
                    Crashes.LogException(e);
                }
            }

            return !string.IsNullOrEmpty(AuthToken);
        }

        public static void LogException(Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }

        /// <summary>
        /// Clears the in-memory tokens and the stored password and tokens, but leaves the stored
        /// username. Global session state is reset, with Capabilities replaced by a default
        /// instance rather than null.
        /// </summary>
        public async Task<bool> Logout()
        {
            AuthToken = string.Empty;
            RToken = string.Empty;
            try
            {
                SecureStorage.Remove("Password");
                SecureStorage.Remove("AuthToken");
                SecureStorage.Remove("RToken");
            }
            catch (Exception e)
            {
                Crashes.LogException(e);
            }

            GlobalData.ConnectionInformation.IsLoggedIn = false;
            GlobalData.PactInformation.Employee = null;
            GlobalData.PactInformation.EmployeeCorpId = string.Empty;
            GlobalData.PactInformation.Capabilities = new PipelineCapabilitiesEntity();
            // Each data store is created fresh only to clear its items. The 23 clears run one
            // after another, and an exception from any of them stops the rest and escapes without
            // returning true.
            var doorAccessDataStore = new DoorAccessDataStore();
            var timeOffRequestsDataStore = new TimeOffRequestsDataStore();
            var timeApprovalDataStore = new TimeApprovalDataStore();
            var pipeMillProductionDataStore = new PipeMillProductionDataStore();
            var payrollEntryDaySumDataStore = new PayrollEntryDaySumDataStore();
            var payrollEntryItemsDataStore = new PayrollEntryItemsDataStore();
            var payrollEntryPayPeriodSumDataStore = new PayrollEntryPayPeriodSumDataStore();
            var pipelineMessageDataStore = new PipelineMessageDataStore();
            var jobLookUpDataStore = new JobLookUpDataStore();
            var jobCostCodeRecentDatastore = new JobCostCodeRecentDatastore();
            var costCodeLookUpDataStore = new CostCodeLookUpDataStore();
            var equipmentDataStore = new EquipmentDataStore();
            var equipStubDataStore = new EquipStubDataStore();
            var payrollSupervisorsDataStore = new PayrollSupervisorsDataStore();
            var timeApprovalSummaryDataStore = new TimeApprovalSummaryDataStore();
            var timeApprovalSupervisorDataStore = new TimeApprovalSupervisorDataStore();
            var timeSheetItemDataStore = new TimeSheetItemDataStore();
            var workSchedulerDataStore = new WorkSchedulerDataStore();
            var contactDataStore = new ContactDataStore();
            var pipelineQuestionOptionsDataStore = new PipelineQuestionOptionsDataStore();
            var pipelineResponseQuestionDataStore = new PipelineResponseQuestionDataStore();
            var timeEntryQuickListDataStore = new TimeEntryQuickListDataStore();
            var empScheduleStubDataStore = new EmpScheduleStubDataStore();

            //clearall items
            await doorAccessDataStore.ClearAllItemsAsync(true);
            await timeOffRequestsDataStore.ClearAllItemsAsync(true);
            await timeApprovalDataStore.ClearAllItemsAsync(true);
            await pipeMillProductionDataStore.ClearAllItemsAsync(true);
            await payrollEntryDaySumDataStore.ClearAllItemsAsync(true);
            await payrollEntryItemsDataStore.ClearAllItemsAsync(true);
            await payrollEntryPayPeriodSumDataStore.ClearAllItemsAsync(true);
            await pipelineMessageDataStore.ClearAllItemsAsync(true);
            await jobLookUpDataStore.ClearAllItemsAsync(true);
            await jobCostCodeRecentDatastore.ClearAllItemsAsync(true);
            await costCodeLookUpDataStore.ClearAllItemsAsync(true);
            await equipmentDataStore.ClearAllItemsAsync(true);
            await equipStubDataStore.ClearAllItemsAsync(true);
            await payrollSupervisorsDataStore.ClearAllItemsAsync(true);
            await timeApprovalSummaryDataStore.ClearAllItemsAsync(true);
            await timeApprovalSupervisorDataStore.ClearAllItemsAsync(true);
            await timeSheetItemDataStore.ClearAllItemsAsync(true);
            await workSchedulerDataStore.ClearAllItemsAsync(true);
            await contactDataStore.ClearAllItemsAsync(true);
            await pipelineQuestionOptionsDataStore.ClearAllItemsAsync(true);
            await pipelineResponseQuestionDataStore.ClearAllItemsAsync(true);
            await timeEntryQuickListDataStore.ClearAllItemsAsync(true);
            await empScheduleStubDataStore.ClearAllItemsAsync(true);

            return true;
        }

        /// <summary>
        /// Always returns true; the outcome shows only in
        /// GlobalData.PactInformation.EmployeeCorpId. That value is cleared first, so a failed
        /// lookup leaves it empty rather than stale.
        /// </summary>
        public async Task<bool> LoadCorpID()
        {
            GlobalData.PactInformation.EmployeeCorpId = string.Empty;

            // A device id is created once and reused. It is read from SecureStorage when present,
            // otherwise built as the idiom name, a hyphen and a new GUID and then saved. Errors go
            // to Crashes.LogException and the id may stay empty.
            if (GlobalData.DeviceInformation.DUserIdPact.IsNullOrEmptyOrWhitespace())
            {
                try
                {
                    if (await SecureStorage.GetAsync("DeviceIdPact") is not null)
                    {
                        GlobalData.DeviceInformation.DUserIdPact =
                    (await SecureStorage.GetAsync("DeviceIdPact")).ToString();
                    }
                    else
                    {
                        GlobalData.DeviceInformation.DUserIdPact = Microsoft.Maui.Devices.DeviceInfo.Current.Idiom.ToString() + "-" + Guid.NewGuid().ToString();
                        await SecureStorage.SetAsync("DeviceIdPact", GlobalData.DeviceInformation.DUserIdPact);
                    }

                }
                catch (System.Exception ex)
                {
                    Crashes.LogException(ex);
                }
            }

            LandingPageRequest reqRequest = new LandingPageRequest()
            {
                DeviceDescription = GlobalData.DeviceInformation.DeviceModel,
                AppVersion = GlobalData.AppInformation.AppVersion,
                PipelineClient = GlobalData.DeviceInformation.DevicePlatform == "Android"
                    ? PipelineClientType.Phone
                    : PipelineClientType.Tablet
            };

            //Load Communications
            var response = await Client.LandingPage(reqRequest);

            if (response.Success)
            {
                // Only landing-page items whose Title contains "Welcome!" are kept, and only the
                // first of those is examined.
                List<LandingPageEntity> lstCommunications = (await Task<List<LandingPageEntity>>.Run(() =>
                {
                    return response.Data.Items;
                })).Where(x => x.Title.Contains("Welcome!")).ToList();

                if (lstCommunications.Count > 0)
                {
                    // The corp id is the first run of digits in that title, e.g. "Welcome!
                    // Employee 4521 (crew 7)" gives "4521". A title with no digits leaves the id
                    // empty.
                    const string pattern = @"\d+";

                    var matchResults = Regex.Matches(lstCommunications[0].Title, pattern);
                    if (matchResults.Count > 0)
                    {
                        GlobalData.PactInformation.EmployeeCorpId = matchResults[0].Value.ToString();
                    }
                }
            }

            return true;
        }
    }
}
