/*
 * Sets up the app at startup. It loads the App.xaml markup, registers data stores and services
 * with DependencyService so other code can fetch them by type, and registers a navigation route
 * for each page, named by the page type's full name. Only after all of that does it assign the
 * root page. This order means every service and route exists before any page is built.
 */
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.Views;

namespace NORREVO.App.PipelineMauiApp
{
    public partial class App : Application
    {

        /// <summary>
        /// The constructor does all startup work in one pass, with no async steps. Any exception
        /// thrown during registration stops the app before a page is shown.
        /// </summary>
        public App()
        {
            // Runs first so that resources declared in App.xaml are loaded before any page
            // constructed below looks them up.
            InitializeComponent();

            // Register<T>() records the concrete class only. Consumers must call
            // DependencyService.Get with this exact class, not an interface. With Get's default
            // global target, every caller shares one lazily created instance, so any cached data
            // in a store is seen app-wide.
            DependencyService.Register<DoorAccessDataStore>();
            DependencyService.Register<EquipmentDataStore>();
            DependencyService.Register<EquipStubDataStore>();
            DependencyService.Register<JobLookUpDataStore>();
            DependencyService.Register<TimeApprovalDataStore>();
            DependencyService.Register<TimeApprovalSummaryDataStore>();
            DependencyService.Register<TimeOffRequestsDataStore>();
            DependencyService.Register<PipeMillProductionDataStore>();
            DependencyService.Register<PayrollEntryPayPeriodSumDataStore>();
            DependencyService.Register<PayrollEntryDaySumDataStore>();
            DependencyService.Register<PayrollEntryItemsDataStore>();
            DependencyService.Register<CostCodeLookUpDataStore>();
            DependencyService.Register<JobCostCodeRecentDatastore>();
            DependencyService.Register<TimeEntryQuickListDataStore>();
            DependencyService.Register<PayrollSupervisorsDataStore>();
            DependencyService.Register<PipelineMessageDataStore>();
            DependencyService.Register<PipelineQuestionOptionsDataStore>();
            DependencyService.Register<PipelineResponseQuestionDataStore>();
            DependencyService.Register<WorkSchedulerDataStore>();
            DependencyService.Register<EmpScheduleStubDataStore>();
            DependencyService.Register<EmpScheduleHolidaysDataStore>();
            // The navigation, auth and web client services follow the same pattern as the stores.
            // Under the default fetch target, any login or client state they hold is shared by
            // every page that fetches them.
            DependencyService.Register<NavigationService>();
            DependencyService.Register<AuthService>();
            DependencyService.Register<PipelineAppWebClient>();
            // The route string is the type's namespace-qualified name, for example
            // NORREVO.App.PipelineMauiApp.Views.LoginPage. Shell navigation calls must pass this
            // exact string, so renaming a page class or moving its namespace changes its route.
            Routing.RegisterRoute(typeof(LoginPage).FullName, typeof(LoginPage));
            Routing.RegisterRoute(typeof(HomePage).FullName, typeof(HomePage));
            Routing.RegisterRoute(typeof(HomeLoggedInPage).FullName, typeof(HomeLoggedInPage));
            Routing.RegisterRoute(typeof(NorrevoLocationPage).FullName, typeof(NorrevoLocationPage));
            Routing.RegisterRoute(typeof(NotificationListPage).FullName, typeof(NotificationListPage));
            Routing.RegisterRoute(typeof(NotificationDetailPage).FullName, typeof(NotificationDetailPage));
            Routing.RegisterRoute(typeof(NotificationResponsePage).FullName, typeof(NotificationResponsePage));
            Routing.RegisterRoute(typeof(JobPostingsPage).FullName, typeof(JobPostingsPage));
            Routing.RegisterRoute(typeof(DoorListPage).FullName, typeof(DoorListPage));
            Routing.RegisterRoute(typeof(DoorOpenPage).FullName, typeof(DoorOpenPage));
            Routing.RegisterRoute(typeof(TimeOffBankPage).FullName, typeof(TimeOffBankPage));
            Routing.RegisterRoute(typeof(TimeOffListPage).FullName, typeof(TimeOffListPage));
            Routing.RegisterRoute(typeof(TimeOffNewPage).FullName, typeof(TimeOffNewPage));
            Routing.RegisterRoute(typeof(TimeOffViewPage).FullName, typeof(TimeOffViewPage));
            // The payroll pages are registered together. Each full type name is distinct, so no
            // two routes share a name.
            Routing.RegisterRoute(typeof(PayrollEntryListPage).FullName, typeof(PayrollEntryListPage));
            Routing.RegisterRoute(typeof(PayrollHistoryListPage).FullName, typeof(PayrollHistoryListPage));
            Routing.RegisterRoute(typeof(PayrollEntryAddEditPage).FullName, typeof(PayrollEntryAddEditPage));
            Routing.RegisterRoute(typeof(PayrollHistoryViewPage).FullName, typeof(PayrollHistoryViewPage));
            Routing.RegisterRoute(typeof(PayrollShiftAddEditPage).FullName, typeof(PayrollShiftAddEditPage));
            Routing.RegisterRoute(typeof(PayrollItemAddEditPage).FullName, typeof(PayrollItemAddEditPage));
            Routing.RegisterRoute(typeof(PayrollEntryJobSelectionPage).FullName, typeof(PayrollEntryJobSelectionPage));
            Routing.RegisterRoute(typeof(PayrollStatusAddEditPage).FullName, typeof(PayrollStatusAddEditPage));
            Routing.RegisterRoute(typeof(TimeApprovalPage).FullName, typeof(TimeApprovalPage));
            Routing.RegisterRoute(typeof(WeightCalculatorV1Page).FullName, typeof(WeightCalculatorV1Page));
            Routing.RegisterRoute(typeof(EmployeeScheduleListPage).FullName, typeof(EmployeeScheduleListPage));
            Routing.RegisterRoute(typeof(EmployeeAgendaPage).FullName, typeof(EmployeeAgendaPage));
            Routing.RegisterRoute(typeof(EmployeeMonthPage).FullName, typeof(EmployeeMonthPage));
            Routing.RegisterRoute(typeof(PasswordLoggedInPage).FullName, typeof(PasswordLoggedInPage));
            Routing.RegisterRoute(typeof(PasswordLoggedOutPage).FullName, typeof(PasswordLoggedOutPage));
            Routing.RegisterRoute(typeof(AppInformationPage).FullName, typeof(AppInformationPage));
            Routing.RegisterRoute(typeof(SubmissionsMainPage).FullName, typeof(SubmissionsMainPage));
            Routing.RegisterRoute(typeof(SubmissionsFuelReceiptPage).FullName, typeof(SubmissionsFuelReceiptPage));
            Routing.RegisterRoute(typeof(WorkScheduleDetailsPage).FullName, typeof(WorkScheduleDetailsPage));
            Routing.RegisterRoute(typeof(EmployeeShiftPage).FullName, typeof(EmployeeShiftPage));
            Routing.RegisterRoute(typeof(EmpScheduleStatHolidaysPage).FullName, typeof(EmpScheduleStatHolidaysPage));
            // This is the last route. A new page needs its own line here before Shell can navigate
            // to it by name.
            Routing.RegisterRoute(typeof(ERRViewRequestsPage).FullName, typeof(ERRViewRequestsPage));

            // MainPage is assigned last, so its constructor and the pages it creates can already
            // fetch registered services and navigate to registered routes.
            MainPage = new MainPage();
        }
    }
}
