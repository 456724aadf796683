/*
 * Holds the application's permission name constants together with hashing, id and encryption
 * helpers built on System.Security.Cryptography. There are three encryption paths. EncryptString
 * and DecryptStringFromBytes take a raw key and IV. ProtectStringAES and UnProtectStringAES derive
 * the key from a shared secret and the fixed _salt, and put a random IV in front of the base64
 * output. The nested EmployeeSecurity and FuelCardSecurity classes read raw keys from environment
 * variables and pass a fixed IV literal to the first path. GenerateOldSchoolId keeps process-wide
 * state behind a lock so it can number ids made within the same second.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;


namespace NORREVO.Common
{
    public class SecurityUtils
    {
        // using this definition style to allow the else where in code these consts can be used in the attributes, but clean code look here
        public const string PermissionDevelopment = "NORREVO.Administration.Developer";
        public const string PermissionHoursLimitManagerBeta = "NORREVO.General.HoursLimitManagerBeta";
        public const string PermissionUserSecurityAdmin = "NORREVO.Administration.UserPermissions";
        public const string PermissionUserSecurityView = "NORREVO.Administration.PermissionView";
        public const string PermissionPatchMap = "NORREVO.General.PatchMap";
        public const string PermissionAdjustTheme = "NORREVO.General.AdjustTheme";
        public const string PermissionChatBot = "NORREVO.General.Chatbot";

        // Pipe Mill Permissions
        public const string PermissionPipeMillView = "NORREVO.PipeMill.View";
        public const string PermissionCoilAdministration = "NORREVO.PipeMill.CoilAdministration";
        public const string PermissionPipeMillAnalytics = "NORREVO.PipeMill.Analytics";

        // Equipment Manager Permissions
        public const string PermissionEquipmentAdmin = "NORREVO.Equipment.Admin";
        public const string PermissionEquipmentManage = "NORREVO.Equipment.NewManager";
        public const string PermissionEquipmentView = "NORREVO.Equipment.View";
        public const string PermissionEquipmentChange = "NORREVO.Equipment.Change";

        // Equipment Error Manager Permissions
        public const string PermissionEquipmentErrView = "NORREVO.Equipment.ErrView";
        public const string PermissionEquipmentErrTechnician = "NORREVO.Equipment.ErrChange";
        public const string PermissionEquipmentErrManager = "NORREVO.Equipment.ErrAdmin";

        //Equipment Fuel Manager Permissions
        public const string PermissionEquipmentFuelCardView = "NORREVO.Equipment.FuelCardView";
        public const string PermissionEquipmentFuelCardChange = "NORREVO.Equipment.FuelCardChange";
        public const string PermissionEquipmentFuelReconciliation = "NORREVO.Equipment.FuelReconciliation";

        // Equipment Manager Admin Permissions
        public const string PermissionEquipmentPriceChange = "NORREVO.Equipment.EquipmentPriceChange";
        public const string PermissionEquipmentPriceMapping = "NORREVO.Equipment.EquipmentPriceMapping";

        // Dispatching
        public const string PermissionDispatchLoadLists = "NORREVO.Dispatch.LoadLists";
        public const string PermissionDispatchWorkScheduler = "NORREVO.Dispatch.WorkScheduler";
        public const string PermissionDispatchWorkSchedulerEdit = "NORREVO.Dispatch.WorkScheduler.Edit";

        public const string PermissionSafetyView = "NORREVO.Safety.View";
        public const string PermissionSafetyHSEAdmin = "NORREVO.Safety.NewHSEModule";

        public const string PermissionSafetyUpdateDocumentCerts = "NORREVO.Safety.EditCourseAttendance";
        public const string PermissionSafetyCreateExemption = "NORREVO.Safety.CreateExemption";

        // Pipeline
        public const string PermissionPipelineAdminView = "NORREVO.Pipeline.AdminView";
        public const string PermissionPipelineFeedAdmin = "NORREVO.Pipeline.FeedAdmin";
        public const string PermissionPipelineDocumentAdmin = "NORREVO.Pipeline.DocumentAdmin";
        public const string PermissionPipelineDocumentSecurityAdmin = "NORREVO.Pipeline.DocumentSecurityAdmin";

        // Time Tracking
        public const string PermissionEmployeeView = "NORREVO.Employee.View";
        public const string PermissionEmployeeEdit = "NORREVO.Employee.Edit";
        public const string PermissionEmployeeAdmin = "NORREVO.Employee.Admin";

        // Employee
        public const string PermissionEmployeeDriversLicenseView = "NORREVO.Employee.DriversLicenseView";
        public const string PermissionEmployeePersonalInfoView = "NORREVO.Employee.PersonalInfoView";
        public const string PermissionEmployeePersonalInfoEdit = "NORREVO.Employee.PersonalInfoEdit";
        public const string PermissionEmployeeEmergencyContactView = "NORREVO.Employee.EmergencyContactView";
        public const string PermissionEmployeeEmergencyContactEdit = "NORREVO.Employee.EmergencyContactEdit";
        public const string PermissionEmployeeSensitiveInformationView = "NORREVO.Employee.SensitiveInformationView";
        public const string PermissionEmployeeSensitiveInformationEdit = "NORREVO.Employee.SensitiveInformationEdit";
        public const string PermissionEmployeeSchedulerView = "NORREVO.Employee.SchedulerView";
        public const string PermissionEmployeeBulletin = "NORREVO.Employee.BulletinManager";
        public const string PermissionEmployeeBuildingSecurity = "NORREVO.Employee.BuildingSecurity";
        public const string PermissionEmployeeCareersView = "NORREVO.Employee.Careers";
        public const string PermissionEmployeeCareersEdit = "NORREVO.Employee.CareersEdit";
        public const string PermissionEmployeeCareersAdmin = "NORREVO.Employee.CareersAdmin";
        public const string PermissionEmployeeVacationAdminView = "NORREVO.Employee.VacationAdminView";
        public const string PermissionEmployeeVacationAdminEdit = "NORREVO.Employee.VacationAdminEdit";
        public const string PermissionEmployeeVaccineView = "NORREVO.Employee.VaccineView";
        public const string PermissionEmployeeVaccineEdit = "NORREVO.Employee.VaccineEdit";
        public const string PermissionEmployeeVacationViewAllPeople = "NORREVO.Employee.VacationViewAllPeople";
        public const string PermissionEmployeeOnboardingView = "NORREVO.Employee.OnboardingView";
        public const string PermissionEmployeeOnboardingEdit = "NORREVO.Employee.OnboardingEdit";
        public const string PermissionEmployeeAccountantPayrollExport = "NORREVO.Employee.AccountantPayrollExport";
        // New
        public const string PermissionEmployeeHRAdmin = "NORREVO.Employee.HRAdmin";

        // GPS Permission
        public const string PermissionDispatchGPSView = "NORREVO.Dispatch.GPS";

        // Dashboards
        public const string PermissionDashboardView = "NORREVO.Dashboard.View";
        public const string PermissionDBBidAnalyzer = "NORREVO.Dashboard.FieldTicketAnalyzer";
        public const string PermissionDBEquipmentHours = "NORREVO.Dashboard.EquipmentHours";
        public const string PermissionDBBidFunnel = "NORREVO.Dashboard.BidFunnel";
        public const string PermissionDBPipeCoilAnalitics = "NORREVO.Dashboard.PipeCoilAnalytics";
        public const string PermissionDBEquipmentOperatorStats = "NORREVO.Dashboard.EquipmentOperatorStats";
        public const string PermissionDBEmployeeHours = "NORREVO.Dashboard.EmployeeHours";
        public const string PermissionDBCompliance = "NORREVO.Dashboard.Compliance";
        public const string PermissionDBEmployeeHoursByJob = "NORREVO.Dashboard.EmployeeHoursByJob";
        public const string PermissionDBFieldTicketsToEmployeeHours = "NORREVO.Dashboard.FieldTicketsToEmployeeHours";
        public const string PermissionViewJobStatus = "NORREVO.Dashboard.JobStatus";
        // Dashboards for Business Intelligence
        public const string PermissionBusiunessIntelBranchManager = "NORREVO.Dashboard.BusiunessIntelBranchManager";
        public const string PermissionBusiunessIntelAccountantFullAccess = "NORREVO.Dashboard.BusiunessIntelAccountantFullAccess";

        // Invoice Permission

        public const string PermissionInvoicingView = "NORREVO.Invoice.View";
        public const string PermissionInvoicingEdit = "NORREVO.Invoice.Edit";

        public const string PermissionInvoicingAdminAccess = "NORREVO.Invoice.Administration";
        public const string PermissionInvoicingSubmissionView = "NORREVO.Invoice.SubmissionView";

        // Estimation Permission

        public const string PermissionEstimationOldVersion = "NORREVO.Estimation.OldVersion";

        public const string PermissionEstimationView = "NORREVO.Estimation.View";
        public const string PermissionEstimationEdit = "NORREVO.Estimation.Edit";
        public const string PermissionEstimationAdmin = "NORREVO.Estimation.Administration";
        public const string PermissionEstimationChangeBidStatus = "NORREVO.Estimation.ChangeBidStatus";
        public const string PermissionEstimationEngineeringApproval = "NORREVO.Estimation.EngineeringApproval";
        public const string PermissionEstimationViewDetails = "NORREVO.Estimation.View.BidDetails";
        public const string PermissionEstimationViewFiles = "NORREVO.Estimation.View.Files";

        // This permission alows user to edit attached files and add and edit direction pages, but still NOT edit anything else
        public const string PermissionEstimationEditFiles = "NORREVO.Estimation.View.EditFiles";
        public const string PermissionEstimationEditDirections = "NORREVO.Estimation.View.EditDirections";

        public const string PermissionEstimationPriceAnalysis = "NORREVO.Estimation.PriceAnalysis";

        // Trackable Inventory Permission
        public const string PermissionTrackableInventoryView = "NORREVO.Trackable.InventoryView";
        public const string PermissionTrackableInventoryEdit = "NORREVO.Trackable.InventoryEdit";
        public const string PermissionTrackableInventorySecure = "NORREVO.Trackable.SecureAccess";

        // Parts Inventory Requests Permissions
        public const string PermissionPartsView = "NORREVO.Parts.View";
        public const string PermissionPartsManager = "NORREVO.Parts.Manager";
        public const string PermissionPartsApprover = "NORREVO.Parts.Approver";

        // PPE Permissions
        public const string PermissionPPECreateOrder = "NORREVO.PPE.CreateOrder";
        public const string PermissionPPEFullfillOrder = "NORREVO.PPE.FullFillOrder";
        public const string PermissionPPEAdmin = "NORREVO.PPE.Administration";

        public const string PermissionEstimationBranchOverride = "NORREVO.Estimation.BranchAccessOverride";

        // Customer Permissions
        public const string PermissionCustomerView = "NORREVO.Customer.View";
        public const string PermissionCustomerEdit = "NORREVO.Customer.Edit";
        public const string PermissionCustomerAdmin = "NORREVO.Customer.Admin";

        // Field Ticket
        public const string FieldTicketAdmin = "NORREVO.FieldTickets.Admin";
        public const string FieldTicketsView = "NORREVO.FieldTickets.View";
        public const string FieldTicketsChange = "NORREVO.FieldTickets.Change";
        public const string FieldTicketsDelete = "NORREVO.FieldTickets.Delete";
        public const string FieldTicketsAudit = "NORREVO.FieldTickets.Audit";
        public const string FieldTicketsMarkComplete = "NORREVO.FieldTickets.MarkComplete";
        public const string PermissionFieldTicketsTempReportView = "NORREVO.FieldTickets.TempReportView";
        public const string FieldTicketsCustomerPortalAdmin = "NORREVO.FieldTickets.CustomerPortalAdmin";

        // Pile Reports
        public const string PermissionPileReportAdmin = "NORREVO.PileReports.Admin";
        public const string PermissionPileReportView = "NORREVO.PileReports.View";
        public const string PermissionPileReportEdit = "NORREVO.PileReports.Edit";
        public const string PermissionPileReportNCRView = "NORREVO.PileReports.NCRView";
        public const string PermissionPileReportNCRAdmin = "NORREVO.PileReports.NCRAdmin";
        public const string PermissionPileReportNCRManager = "NORREVO.PileReports.NCRManage";
        public const string PermissionPileReportsApproval = "NORREVO.PileReports.CanApprove";

        //PipeMillMonitor View
        public const string PermissionPipeMillMonitorView = "NORREVO.PipeMillMonitor.View";

        // Manufacture Repair Permissions
        public const string PermissionPipeManufactureRepairAdmin = "NORREVO.Materials.ManRepair.Admin";
        public const string PermissionPipeManufactureRepairView = "NORREVO.Materials.ManRepair.View";
        public const string PermissionPipeManufactureRepairPowerUser = "NORREVO.Materials.ManRepair.PowerUser";
        public const string PermissionPipeManufactureRepairShopUser = "NORREVO.Materials.ManRepair.ShopUser";
        public const string PermissionPipeManufactureRepairInspector = "NORREVO.Materials.ManRepair.Insepctor";

        // Project Managment Permissions
        public const string PermissionProjectManagementView = "NORREVO.ProjectManagement.View";
        public const string PermissionProjectManagementManage = "NORREVO.ProjectManagement.Manage";
        public const string PermissionProjectManagementAdmin = "NORREVO.ProjectManagement.Admin";
        public const string PermissionProjectManagementNewChangeDetails = "NORREVO.ProjectManagement.NewChangeDetails";

        // Legacy Permissions
        public const string LegacyPactLogin = "NORREVO.Legacy.PactLogin";
        public const string LegacyEstimationLogin = "NORREVO.Legacy.EstimationLogin";
        public const string LegacyETimeSheetLogin = "NORREVO.Legacy.EmployeeTimeSheetLogin";
        public const string LegacyEmployeeTimeGroupLogin = "NORREVO.Legacy.EmployeeTimeGroupLogin";
        public const string LegacyPileAdj = "NORREVO.Legacy.PileAdjustLogin";
        public const string LegacyTallyAccessHauledBy = "NORREVO.LegacyTallyAccessHauledBy";
        public const string LegacyTallyAccessTalliedBy = "NORREVO.LegacyTallyAccessTalliedBy";
        public const string LegacyTallyAccessLogin = "NORREVO.LegacyTallyLogin";
        public const string LegacyHaulBidFullAccess = "NORREVO.Legacy.HaulBidFullAccess";
        public const string LegacyViewJobSummaryReport = "NORREVO.Legacy.ViewJobSummaryReport";
        public const string LegacyViewTimeReportW = "NORREVO.Legacy.ViewEmployeeTimeReportW";
        public const string LegacyViewTimeReport = "NORREVO.Legacy.ViewEmployeeTimeReport";

        public const string DDPactLogin = "PACT1-1";
        public const string DDEstimationLogin = "Est1-L1";
        public const string DDEmployeeTimeSheetLogin = "ETS1-LI";
        public const string DDHaulBidFullAccessLogin = "HLBid1-L1";
        public const string DDHaulBidReadOnlyLogin = "HLBid-R1";
        public const string DDPipeInventoryAdjustment = "PIAdj-1";
        public const string DDTallyAccessHauledBy = "TS11-HB1";
        public const string DDTallyAccessTalliedBy = "TS11-TB1";
        public const string DDTallyAccessLogin = "TS11-UL1";
        public const string DDEmployeeTimeGroup = "EmpTimGrp1-L1";

        #region Public Methods

        /// <summary>
        /// Hashes the ASCII bytes of the input with SHA-512 and returns 128 lowercase hex
        /// characters. Characters outside ASCII are encoded as '?', so strings that differ only in
        /// such characters hash the same.
        /// </summary>
        public static string ComputeHash(string input)
        {
            using (SHA512 sha512Hash = SHA512.Create())
            {
                // ConvertStringToArryOfByte runs before any hashing, so a null input throws from
                // Encoding.ASCII.GetBytes.
                return SecurityUtils.ConvertArryOfByteToHashString(sha512Hash.ComputeHash(SecurityUtils.ConvertStringToArryOfByte(input)));
            }
        }

        /// <summary>
        /// Streams the file through MD5 instead of loading it whole and returns 32 lowercase hex
        /// characters. Because the algorithm differs from ComputeHash, outputs of the two methods
        /// cannot be compared. A missing file throws from File.OpenRead.
        /// </summary>
        public static string ComputeFileHash(string filePath)
        {
            using (MD5 md5 = MD5.Create())
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    return SecurityUtils.ConvertArryOfByteToHashString(md5.ComputeHash(stream));
                }
            }
        }

        /// <summary>
        /// Guards _LastTime and _LastIndex, which every caller in the process shares.
        /// </summary>
        static object _OldSchoolLock = new object();
        /// <summary>
        /// Starts at type initialization, so a first call in that same second already gets index 1
        /// instead of 0.
        /// </summary>
        static DateTime _LastTime = System.DateTime.Now;
        static int _LastIndex = 0;
        /// <summary>
        /// Builds an id in the form prefix-timestamp-index, where the index counts calls within one
        /// wall-clock second. Three calls in the same second get suffixes 0, 1 and 2, and the first
        /// call in a new second starts again at 0.
        /// </summary>
        public static string GenerateOldSchoolId(string prefix, bool includeMillionths)
        {
            int idx = 0;
            var currtime = System.DateTime.Now;

            lock (_OldSchoolLock)
            {
                // Integer division by TicksPerSecond compares whole seconds, so calls a few
                // milliseconds apart share one second and get increasing indices.
                if (currtime.Ticks / TimeSpan.TicksPerSecond == _LastTime.Ticks / TimeSpan.TicksPerSecond)
                {
                    _LastIndex++;
                    idx = _LastIndex;
                }
                else
                {
                    // A new second becomes the reference and counting restarts. idx keeps its
                    // initial 0 for this call.
                    _LastTime = currtime;
                    _LastIndex = 0;
                }
            }

            // MM/dd/yyyy hh:mm.ss tt IS SERIOUSLY 100% required when in EST they use D/M/YYYY and a period for a the time separator
            // if I add a dash to the input format in attempt to help out, the EST format command will crash.

            if (includeMillionths)
            {
                // hh is a 12-hour clock, so tt is needed to tell morning from afternoon. fffffff
                // adds seven fractional-second digits to the timestamp.
                return $"{prefix}-{currtime:MM/dd/yyyy hh:mm.ss tt-fffffff}-{idx}";
            }
            return $"{prefix}-{currtime:MM/dd/yyyy hh:mm.ss tt}-{idx}";
        }


        #endregion


        #region Helper_Methods

        /// <summary>
        /// Renders each byte as two lowercase hex digits, so the result is twice as long as the
        /// array. For example, 0x0A becomes "0a" and 0xFF becomes "ff".
        /// </summary>
        public static string ConvertArryOfByteToHashString(byte[] input)
        {
            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < input.Length; i++)
            {
                sBuilder.Append(input[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// ASCII gives one byte per char, and non-ASCII chars become '?'. The environment keys of
        /// the nested classes also pass through here, so a 32-character ASCII value gives a 32-byte
        /// AES key.
        /// </summary>
        public static byte[] ConvertStringToArryOfByte(string input)
        {
            return System.Text.Encoding.ASCII.GetBytes(input);
        }

        /// <summary>
        /// Encrypts the UTF-8 text of plainText with AES, using the library defaults of CBC mode
        /// and PKCS7 padding. It returns raw cipher bytes without the IV. Decrypt with
        /// DecryptStringFromBytes and the same key and IV. Empty text is rejected with the same
        /// ArgumentNullException as null.
        /// </summary>
        public static byte[] EncryptString(string plainText, byte[] Key, byte[] IV)
        {
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }

            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException("Key");
            }

            if (IV == null || IV.Length == 0)
            {
                throw new ArgumentNullException("IV");
            }

            using (Aes aesAlg = Aes.Create("AesManaged"))
            {
                // The key must be 16, 24 or 32 bytes and the IV 16 bytes, or these setters throw a
                // CryptographicException.
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create a encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (var msEncrypt = new MemoryStream())
                {
                    // PKCS7 always pads up to the next 16-byte block, so 10 bytes of text give 16
                    // cipher bytes and 16 bytes give 32.
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                        // This runs only after the StreamWriter's using block has ended. Disposing
                        // the writer flushes and closes the CryptoStream, which writes the final
                        // padded block; reading the bytes earlier would miss that block.
                        return msEncrypt.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Decrypts the given cipher bytes with AES using the given key and IV.
        /// </summary>
        /// <param name="cipherText">The cipher text to decrypt</param>
        /// <param name="Key">The Key</param>
        /// <param name="IV">The IV</param>
        /// <returns>The string that was decrypted</returns>
        public static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }

            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException("Key");
            }

            if (IV == null || IV.Length == 0)
            {
                throw new ArgumentNullException("IV");
            }

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null;

            // Create an Aes object
            // with the specified key and IV.
            using (Aes aesAlg = Aes.Create("AesManaged"))
            {
                // Key and IV must match those used by EncryptString. A mismatch usually shows up
                // as a padding CryptographicException while reading, rather than as wrong text.
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // StreamReader decodes as UTF-8 by default, which matches the StreamWriter
                        // in EncryptString.
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }

        /// <summary>
        /// Fixed salt shared by ProtectStringAES and UnProtectStringAES. Changing these bytes
        /// changes every derived key, so strings protected before the change can no longer be read.
        /// </summary>
        private static byte[] _salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

        /// <summary>
        /// Encrypt the given string using AES.  The string can be decrypted using
        /// UnProtectStringAES().  The sharedSecret parameters must match.
        /// </summary>
        /// <param name="plainText">The text to encrypt.</param>
        /// <param name="sharedSecret">A password used to generate a key for encryption.</param>
        public static string ProtectStringAES(string plainText, string sharedSecret)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                throw new ArgumentNullException("plainText");
            }

            if (string.IsNullOrEmpty(sharedSecret))
            {
                throw new ArgumentNullException("sharedSecret");
            }

            string outStr = null;  // Encrypted string to return
            Aes aesAlg = null;     // Aes object used to encrypt the data.

            try
            {
                // generate the key from the shared secret and the salt
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, _salt);

                // Create an Aes object
                aesAlg = Aes.Create("AesManaged");
                // KeySize defaults to 256 bits, so 256 / 8.0 = 32 bytes are taken. This
                // Rfc2898DeriveBytes constructor uses PBKDF2 with SHA-1 and 1000 iterations, and
                // UnProtectStringAES must repeat the derivation exactly.
                aesAlg.Key = key.GetBytes(Convert.ToInt32(aesAlg.KeySize / 8.0));

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // prepend IV to the array
                using (var msEncrypt = new MemoryStream())
                {
                    // No IV is set, so Aes.Create has generated a random one, and the same input
                    // encrypts differently on each call. The IV must therefore travel with the
                    // data. The layout is a 4-byte length in machine byte order, then the IV, then
                    // the cipher text; a 16-byte IV gives a 20-byte header.
                    msEncrypt.Write(BitConverter.GetBytes(aesAlg.IV.Length), 0, 4);
                    msEncrypt.Write(aesAlg.IV, 0, aesAlg.IV.Length);

                    // The CryptoStream appends after the header, so the IV stays unencrypted at
                    // the front, where ReadByteArray expects it.
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer closes the CryptoStream, which writes the last
                        // padded block and also closes msEncrypt. MemoryStream.ToArray still
                        // returns the bytes after the stream is closed.
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                    }

                    // Return the encrypted bytes from the memory stream.
                    outStr = Convert.ToBase64String(msEncrypt.ToArray());
                }
            }
            finally
            {
                // Clear the Aes object.
                if (aesAlg != null)
                {
                    // Runs whether encryption succeeded or threw, releasing the algorithm object
                    // and its key.
                    aesAlg.Clear();
                }
            }

            // Return the encrypted string.
            return outStr;
        }

        /// <summary>
        /// Decrypt the given string.  Assumes the string was encrypted using
        /// ProtectStringAES(), using an identical sharedSecret.
        /// </summary>
        /// <param name="cipherText">The text to decrypt.</param>
        /// <param name="sharedSecret">A password used to generate a key for decryption.</param>
        public static string UnProtectStringAES(string cipherText, string sharedSecret)
        {
            // Null or empty text fails here. Text that is not valid base64 fails later in
            // Convert.FromBase64String with a FormatException.
            if (string.IsNullOrEmpty(cipherText))
            {
                throw new ArgumentNullException("cipherText");
            }

            if (string.IsNullOrEmpty(sharedSecret))
            {
                throw new ArgumentNullException("sharedSecret");
            }

            // Declare the Aes object
            // used to decrypt the data.
            Aes aesAlg = null;

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null;

            // The finally block releases aesAlg even when derivation, parsing or decryption
            // throws, and the exception still reaches the caller.
            try
            {
                // generate the key from the shared secret and the salt
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, _salt);

                // Create the streams used for decryption.                
                using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    // Create an Aes object
                    // with the specified key and IV.
                    aesAlg = Aes.Create("AesManaged");
                    // Derives the same 32-byte key as ProtectStringAES from the secret and _salt.
                    // A different secret gives a different key and usually a padding
                    // CryptographicException.
                    aesAlg.Key = key.GetBytes(Convert.ToInt32(aesAlg.KeySize / 8.0));
                    // Get the initialization vector from the encrypted stream
                    aesAlg.IV = ReadByteArray(msDecrypt);

                    // Create a decrytor to perform the stream transform.
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    // ReadByteArray has left msDecrypt just past the IV, so the CryptoStream reads
                    // only the cipher text.
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            finally
            {
                // Clear the Aes object.
                if (aesAlg != null)
                {
                    aesAlg.Clear();
                }
            }

            return plaintext;
        }

        /// <summary>
        /// A small helper function used when decrypting.
        /// </summary>
        /// <param name="s">The stream to read.</param>
        /// <returns>A new byte array that was read from the stream.</returns>        
        private static byte[] ReadByteArray(Stream s)
        {
            // Reads the 4-byte length prefix written by ProtectStringAES. BitConverter uses the
            // machine's byte order on both sides.
            byte[] rawLength = new byte[sizeof(int)];
            // A single Read may return fewer bytes than asked for, and any short read is treated
            // as malformed input.
            if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
            {
                throw new SystemException("Stream did not contain properly formatted byte array");
            }

            // A prefix that decodes to 16 allocates a 16-byte buffer for the IV. A negative
            // decoded length makes the allocation throw an OverflowException.
            byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw new SystemException("Did not read byte array properly");
            }

            return buffer;
        }

        #endregion


        /// <summary>
        /// Stores driver's licence, SIN and birth date values as base64 AES cipher text, each under
        /// its own key, using EncryptString and DecryptStringFromBytes.
        /// </summary>
        public class EmployeeSecurity
        {
            /// <summary>
            /// Each key is read from its environment variable and converted to ASCII bytes on every
            /// access. An unset variable makes GetBytes throw ArgumentNullException, and the value
            /// must be 16, 24 or 32 characters to be a valid AES key.
            /// </summary>
            static byte[] DriversLicenseKey => ConvertStringToArryOfByte(Environment.GetEnvironmentVariable("NORREVO_EMPLOYEE_DL_KEY"));
            static byte[] SINKey => ConvertStringToArryOfByte(Environment.GetEnvironmentVariable("NORREVO_EMPLOYEE_SN_KEY"));
            static byte[] BirthDateKey => ConvertStringToArryOfByte(Environment.GetEnvironmentVariable("NORREVO_EMPLOYEE_BD_KEY"));


            /// <summary>
            /// Decrypts in place through ref parameters. An input that IsNotNullOrEmptyOrWhitespace
            /// rejects is left as it is; every other input is replaced by its decrypted text.
            /// birthDate is reset to null and set again only when BirthDateString decrypts and
            /// parses. Values change one at a time, so if a later step throws, the earlier
            /// parameters already hold plain text.
            /// </summary>
            public static void GetDecryptedSI(ref string SIN, ref string BirthDateString, ref DateTime? birthDate, ref string DriversLicense)
            {
                try
                {
                    birthDate = null;
                    if (DriversLicense.IsNotNullOrEmptyOrWhitespace())
                    {
                        DriversLicense = DecryptValue(DriversLicense, DriversLicenseKey);
                    }

                    if (SIN.IsNotNullOrEmptyOrWhitespace())
                    {
                        SIN = DecryptValue(SIN, SINKey);
                    }

                    string decrypted = null;
                    if (BirthDateString.IsNotNullOrEmptyOrWhitespace())
                    {
                        decrypted = DecryptValue(BirthDateString, BirthDateKey);
                        // DateTime.Parse follows the current culture, so a decrypted text such as
                        // 2001-Mar-05 parses only where that month abbreviation is recognized.
                        birthDate = DateTime.Parse(decrypted);
                        BirthDateString = decrypted;
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, such as a missing key, bad base64 or an unparseable date, is
                    // wrapped with the original kept as InnerException.
                    throw new Exception("Decyrption Failed", ex);
                }
            }

            /// <summary>
            /// Returns the decrypted text without parsing it. There is no blank check, so empty
            /// input reaches DecryptStringFromBytes and throws ArgumentNullException there.
            /// </summary>
            public static string DecryptBirthdate(string birthDate)
            {
                return (DecryptValue(birthDate, BirthDateKey)).Replace(".", ".");
            }

            /// <summary>
            /// Like DecryptBirthdate, passes the input straight to DecryptValue with no blank check
            /// and no exception wrapping. DecryptSIN does the same with SINKey.
            /// </summary>
            public static string DecryptDriversLicense(string DL)
            {
                return DecryptValue(DL, DriversLicenseKey);
            }

            public static string DecryptSIN(string SIN)
            {
                return DecryptValue(SIN, SINKey);
            }

            /// <summary>
            /// Shared decrypt step: base64 text becomes bytes, which are then decrypted with the
            /// given key and the fixed IV literal. Every encrypt method in this class passes that
            /// same literal, so both sides must keep it identical.
            /// </summary>
            static string DecryptValue(string Value, byte[] key)
            {
                return DecryptStringFromBytes(Convert.FromBase64String(Value), key, Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA=="));
            }

            public static string EncryptBDay(DateTime? birthDate)
            {
                if (birthDate.HasValue)
                {
                    // Formats the date with the invariant culture as yyyy-MMM-dd and strips any
                    // periods before encrypting. A null date gives string.Empty instead of cipher
                    // text.
                    return Convert.ToBase64String(EncryptString(birthDate.Value.ToString("yyyy-MMM-dd", CultureInfo.InvariantCulture).Replace(".", ""), BirthDateKey, Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==")));
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Checks only string.IsNullOrEmpty, so whitespace-only text is still encrypted.
            /// GetEncryptedSI uses IsNotNullOrEmptyOrWhitespace instead.
            /// </summary>
            public static string EncryptDLicense(string licenseNo)
            {
                if (!string.IsNullOrEmpty(licenseNo))
                {
                    return Convert.ToBase64String(EncryptString(licenseNo, DriversLicenseKey, Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==")));
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Encrypts in place through ref parameters and never leaves a null: inputs that
            /// IsNotNullOrEmptyOrWhitespace rejects become string.Empty. The incoming
            /// BirthDateString is ignored and replaced by the encryption of birthDate.
            /// </summary>
            public static void GetEncryptedSI(ref string SIN, ref string BirthDateString, ref DateTime? birthDate, ref string DriversLicense)
            {
                try
                {
                    if (DriversLicense.IsNotNullOrEmptyOrWhitespace())
                    {
                        DriversLicense = Convert.ToBase64String(EncryptString(DriversLicense, DriversLicenseKey, Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==")));
                    }
                    else
                    {
                        DriversLicense = string.Empty;
                    }

                    if (SIN.IsNotNullOrEmptyOrWhitespace())
                    {
                        SIN = Convert.ToBase64String(EncryptString(SIN, SINKey, Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==")));
                    }
                    else
                    {
                        SIN = string.Empty;
                    }

                    if (birthDate.HasValue)
                    {
                        // string.Format takes the month abbreviation from the current culture,
                        // whereas EncryptBDay uses the invariant culture. The two can therefore
                        // produce different cipher text for the same date.
                        BirthDateString = Convert.ToBase64String(EncryptString(string.Format("{0:yyyy-MMM-dd}", birthDate.Value), BirthDateKey, Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==")));
                    }
                    else
                    {
                        BirthDateString = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    // As in GetDecryptedSI, parameters handled before the failing step may already
                    // hold cipher text when this is thrown.
                    throw new Exception("Encyrption Failed", ex);
                }
            }
        }

        /// <summary>
        /// Applies the same base64 AES pattern as EmployeeSecurity to fuel card numbers and PINs,
        /// each under its own environment-variable key and the same fixed IV literal.
        /// </summary>
        public class FuelCardSecurity
        {
            /// <summary>
            /// Read on each access, like the EmployeeSecurity keys, and the value must be 16, 24 or
            /// 32 ASCII characters.
            /// </summary>
            static byte[] CardNumberKey => ConvertStringToArryOfByte(Environment.GetEnvironmentVariable("NORREVO_FUELCARD_CN_KEY"));
            static byte[] PINKey => ConvertStringToArryOfByte(Environment.GetEnvironmentVariable("NORREVO_FUELCARD_PN_KEY"));
            static byte[] tmp3 => ConvertStringToArryOfByte(Environment.GetEnvironmentVariable("NORREVO_FUELCARD_XX_KEY"));


            /// <summary>
            /// Input that IsNotNullOrEmptyOrWhitespace rejects returns string.Empty without reading
            /// the key, so a missing variable matters only when there is something to decrypt.
            /// </summary>
            public static string GetDecryptedCardNumber(string CardNumber)
            {
                string decrypted = string.Empty;
                try
                {
                    if (CardNumber.IsNotNullOrEmptyOrWhitespace())
                    {
                        decrypted = DecryptValue(CardNumber, CardNumberKey);
                    }
                }
                catch (Exception ex)
                {
                    // Wraps key, base64 and padding failures alike, keeping the cause as
                    // InnerException.
                    throw new Exception("Decyrption Failed", ex);
                }

                return decrypted;
            }
            public static string GetDecryptedPIN(string PIN)
            {
                string decrypted = string.Empty;
                try
                {
                    if (PIN.IsNotNullOrEmptyOrWhitespace())
                    {
                        decrypted = DecryptValue(PIN, PINKey);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Decyrption Failed", ex);
                }

                return decrypted;
            }
            /// <summary>
            /// Same steps as EmployeeSecurity.DecryptValue, which is private to that class. It
            /// pairs with GetEncryptedCardNumber and GetEncryptedPIN, which use the same IV
            /// literal.
            /// </summary>
            static string DecryptValue(string Value, byte[] key)
            {
                return DecryptStringFromBytes(Convert.FromBase64String(Value), key, Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA=="));
            }

            /// <summary>
            /// Returns string.Empty for rejected input and base64 cipher text otherwise;
            /// GetDecryptedCardNumber reverses it with the same key.
            /// </summary>
            public static string GetEncryptedCardNumber(string CardNumber)
            {
                string encrytped = string.Empty;
                try
                {
                    if (CardNumber.IsNotNullOrEmptyOrWhitespace())
                    {
                        encrytped = Convert.ToBase64String(EncryptString(CardNumber, CardNumberKey, Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==")));
                    }

                }
                catch (Exception ex)
                {
                    throw new Exception("Encyrption Failed", ex);
                }

                return encrytped;
            }
            /// <summary>
            /// Same steps as GetEncryptedCardNumber but with PINKey, so a value encrypted here can
            /// be decrypted only by GetDecryptedPIN.
            /// </summary>
            public static string GetEncryptedPIN(string PIN)
            {
                string encrytped = string.Empty;
                try
                {
                    if (PIN.IsNotNullOrEmptyOrWhitespace())
                    {
                        encrytped = Convert.ToBase64String(EncryptString(PIN, PINKey, Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==")));
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Encyrption Failed", ex);
                }

                return encrytped;
            }
        }
    }
}
