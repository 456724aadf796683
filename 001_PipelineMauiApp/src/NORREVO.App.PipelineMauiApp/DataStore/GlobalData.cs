/*
 * Holds app-wide static state and read-only environment details for the MAUI app, grouped into
 * nested static classes. AppInformation and DeviceInformation expose values from the platform's
 * AppInfo and DeviceInfo. Their get-only properties capture those values once, when each class is
 * first used, while the AllInfoString and DeviceVirtual members read the platform again on every
 * access. PactInformation carries the signed-in employee, the employee's capabilities, support and
 * R&D mail text built from the employee's name, and a fuel transaction with its receipt images
 * that other code fills and reads. ConnectionInformation holds two settable flags that start
 * false.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;

using NORREVO.App.PipelineMauiApp;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.Entities;


namespace NORREVO.App.PipelineMauiApp.DataStore
{

    public static class GlobalData
    {
        public static class AppInformation
        {
            /// <summary>
            /// The get-only initializers run once when AppInformation is first touched, so these
            /// values stay fixed for the life of the process.
            /// </summary>
            public static string AppName { get; } = AppInfo.Current.Name;
            public static string AppVersion { get; } = AppInfo.Current.VersionString;
            public static string AppBuildNumber { get; } = AppInfo.Current.BuildString;
            public static string AppReqTheme { get; } = AppInfo.Current.RequestedTheme.ToString();
            public static string AppSettingsUI { get; } = AppInfo.Current.ToString();
            public static string AppDescription { get; } = "NORREVO Pipeline Maui App";

            /// <summary>
            /// Builds multi-line text with one "Label: value" line each, reading AppInfo again on
            /// every get instead of using the cached properties above.
            /// </summary>
            public static string AppAllInfoString
            {
                get
                {
                    var stringBuilder = new StringBuilder();

                    stringBuilder.AppendLine($"Name: {AppInfo.Current.Name}");
                    stringBuilder.AppendLine($"Version: {AppInfo.Current.VersionString}");
                    stringBuilder.AppendLine($"Build: {AppInfo.Current.BuildString}");
                    stringBuilder.AppendLine($"Requested Theme: {AppInfo.Current.RequestedTheme}");
                    stringBuilder.AppendLine($"Settings: {AppInfo.Current.ToString()}");
                    stringBuilder.AppendLine("AppDescription: NORREVO Pipeline Maui App");

                    return stringBuilder.ToString();
                }
            }
        }


        public static class DeviceInformation
        {
            public static string DeviceModel { get; } = DeviceInfo.Current.Model;
            public static string DeviceManufacturer { get; } = DeviceInfo.Current.Manufacturer;
            public static string DeviceName { get; } = DeviceInfo.Current.Name;
            public static string DeviceOsVersion { get; } = DeviceInfo.Current.VersionString;
            public static string DeviceIdiom { get; } = DeviceInfo.Current.Idiom.ToString();
            public static string DevicePlatform { get; } = DeviceInfo.Current.Platform.ToString();
            /// <summary>
            /// A read never yields null: a null stored value is replaced with an empty string, so
            /// setting null reads back as "".
            /// </summary>
            public static string DUserIdPact { 
                get
                {
                    if (dUserIdPact == null)
                    { dUserIdPact = ""; }
                    return dUserIdPact;
                }
                set 
                {
                    dUserIdPact = value;
                } 
            }

            private static string dUserIdPact = string.Empty;

            public static string Device { get; } = DeviceInfo.Current.Model;

            /// <summary>
            /// Evaluated on each access and produces text such as "Virtual device? True" when
            /// running on an emulator.
            /// </summary>
            public static string DeviceVirtual => $"Virtual device? {DeviceInfo.Current.DeviceType == DeviceType.Virtual}";

            public static string DeviceAllInfoString
            {
                get
                {
                    var stringBuilder = new StringBuilder();

                    stringBuilder.AppendLine($"Model: {DeviceInfo.Current.Model}");
                    stringBuilder.AppendLine($"Manufacturer: {DeviceInfo.Current.Manufacturer}");
                    stringBuilder.AppendLine($"Name: {DeviceInfo.Current.Name}");
                    stringBuilder.AppendLine($"OS Version: {DeviceInfo.Current.VersionString}");
                    stringBuilder.AppendLine($"Idiom: {DeviceInfo.Current.Idiom}");
                    stringBuilder.AppendLine($"Platform: {DeviceInfo.Current.Platform}");
                    stringBuilder.AppendLine($"Virtual device? {DeviceInfo.Current.DeviceType == DeviceType.Virtual}");

                    return stringBuilder.ToString();
                }
            }

        }

        public static class PactInformation
        {
            private static string employeeCorpId;

            /// <summary>
            /// Follows the same null-to-empty rule as DUserIdPact; the field starts null, so the
            /// first read stores and returns "".
            /// </summary>
            public static string EmployeeCorpId { get { if (employeeCorpId == null) { employeeCorpId = ""; } return employeeCorpId; } set { employeeCorpId = value; } }

            private static PipelineEmployeeEntity employee;
            /// <summary>
            /// Creates an empty employee on first read, so the Name-based subject and body texts
            /// below never see a null Employee; assigning null gives a new empty employee on the
            /// next read.
            /// </summary>
            public static PipelineEmployeeEntity Employee { get { if (employee == null) { employee = new PipelineEmployeeEntity(); } return employee; } set { employee = value; } }

            /// <summary>
            /// Defaults to Hourly until something assigns another type.
            /// </summary>
            public static ExplorerEmployeeType ExplorerEmployeeType { get; set; } = ExplorerEmployeeType.Hourly;

            private static PipelineCapabilitiesEntity capabilities;
            /// <summary>
            /// Uses the same lazy default as Employee: a null field becomes a new empty
            /// capabilities object on read.
            /// </summary>
            public static PipelineCapabilitiesEntity Capabilities { get { if (capabilities == null) { capabilities = new PipelineCapabilitiesEntity(); } return capabilities; } set { capabilities = value; } }


            public static string SupportEmail { get; set; } = "support@company.example";
            /// <summary>
            /// Rebuilt on every read, so it reflects whichever Employee is current at that moment.
            /// </summary>
            public static string SupportSubject => "Pipeline Support from " + Employee.Name;
            public static string SupportBody => "Support ticket created for " + Employee.Name + " \r\n\r\n Please detail your problem below:\r\n";


        public static string ResearchAndDevelopmentEmail { get; set; } = "rad@company.example";
        /// <summary>
        /// Still inside PactInformation, so Employee here refers to the same lazily created
        /// property.
        /// </summary>
        public static string ResearchAndDevelopmentSubject => "Pipeline R&D from " + Employee.Name;
        public static string ResearchAndDevelopmentBody => "R&D ticket created for " + Employee.Name + " \r\n\r\n Please detail your problem below:\r\n";


            /// <summary>
            /// Shared mutable state: the whole app uses one fuel transaction and one receipt image
            /// list, both created when the class is initialized.
            /// </summary>
            public static FuelTransactionEntity FuelTransaction { get; set; } = new FuelTransactionEntity();
            public static List<ImageStreamItem> FuelReceiptImages { get; set; } = new List<ImageStreamItem>();


        }

        public static class ConnectionInformation
        {
            private static bool isConnected = false;
            private static bool isLoggedIn = false;

            /// <summary>
            /// Plain wrappers over the private fields that only store and return the value; callers
            /// are responsible for setting them.
            /// </summary>
            public static bool IsConnected { get { return isConnected; } set { isConnected = value; } }
            public static bool IsLoggedIn { get { return isLoggedIn; } set { isLoggedIn = value; } }

        }


    }
}
