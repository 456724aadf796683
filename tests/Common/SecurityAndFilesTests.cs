/*
 * Round-trips the shared serialization and crypto helpers and checks them against .NET's own
 * primitives. It covers entity XML through strings and files, both plain and passphrase-protected,
 * SHA-512 and MD5 hashes, AES-CBC output with the helpers' byte layout, and employee and fuel-card
 * field encryption whose keys are read from environment variables. The file test works in its own
 * temporary folder and deletes it afterwards.
 */
using System.Security.Cryptography;
using System.Text;
using NORREVO.Common;
using Xunit;
using Employee = NORREVO.Common.SecurityUtils.EmployeeSecurity;
using FuelCard = NORREVO.Common.SecurityUtils.FuelCardSecurity;

namespace NORREVO.Pipeline.Tests.Common
{
    public class SecurityAndFilesTests
    {
        /// <summary>
        /// The markup characters in LogInfo test XML escaping, and the entity's ToString is
        /// compared against the serialized XML.
        /// </summary>
        private static readonly PactLoggingEntity Entity = new PactLoggingEntity { LogType = "General", LogInfo = "line <1> & more", ExtraNumber = 2.5 };

        [Fact]
        public void XmlStringsRoundTrip()
        {
            string xml = SerializationUtils.SerializeToXmlString(Entity);
            Assert.Contains("<LogInfo>line &lt;1&gt; &amp; more</LogInfo>", xml);
            // Deserializing and calling ToString must give the same XML back, through both the
            // generic and the Type-based overloads.
            Assert.Equal(xml, SerializationUtils.DeserializeFromXmlString<PactLoggingEntity>(xml).ToString());
            Assert.Equal(xml, SerializationUtils.DeserializeFromXmlString(SerializationUtils.SerializeToXmlString((object)Entity), typeof(PactLoggingEntity)).ToString());
        }

        [Fact]
        public void PlainAndProtectedFilesRoundTrip()
        {
            string xml = Entity.ToString(), dir = Path.Combine(Path.GetTempPath(), "norrevo-tests-" + Guid.NewGuid().ToString("N"));
            string plain = Path.Combine(dir, "plain.xml"), secret = Path.Combine(dir, "secret.xml");
            Directory.CreateDirectory(dir);
            try
            {
                Assert.True(SerializationUtils.SerializeToXmlFile(Entity, plain));
                // Writing to an existing file without the overwrite flag throws, and the flag on
                // the next line allows it.
                Assert.Throws<Exception>(() => SerializationUtils.SerializeToXmlFile(Entity, plain));
                Assert.True(SerializationUtils.SerializeToXmlFile(Entity, plain, true));
                Assert.Equal(xml, SerializationUtils.DeserializeFromXmlFile<PactLoggingEntity>(plain).ToString());
                // Reading a file that does not exist yet surfaces as a plain Exception.
                Assert.Throws<Exception>(() => SerializationUtils.DeserializeFromXmlFile<PactLoggingEntity>(secret));
                SerializationUtils.ProtectSerializeToXmlFile(Entity, secret, "s3cret", "iv phrase");
                // The protected file must not show element names in the clear.
                Assert.DoesNotContain("LogInfo", File.ReadAllText(secret));
                Assert.Equal(xml, SerializationUtils.ProtectDeserializeFromXmlFile<PactLoggingEntity>(secret, "s3cret", "iv phrase").ToString());
                // ComputeFileHash is expected to be the lowercase hex MD5 of the file bytes.
                Assert.Equal(Convert.ToHexString(MD5.HashData(File.ReadAllBytes(secret))).ToLowerInvariant(), SecurityUtils.ComputeFileHash(secret));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HashAndAesMatchTheFramework()
        {
            // The helper must give the known SHA-512 digest of abc, checked by its opening hex
            // digits.
            Assert.StartsWith("ddaf35a193617aba", SecurityUtils.ComputeHash("abc"));
            Assert.Equal(Convert.ToHexString(SHA512.HashData(Encoding.ASCII.GetBytes("pipe"))).ToLowerInvariant(), SecurityUtils.ComputeHash("pipe"));
            string c1 = SecurityUtils.ProtectStringAES("hello pipe", "secret");
            // Two encryptions of the same text differ, so each call must use a fresh IV.
            Assert.NotEqual(c1, SecurityUtils.ProtectStringAES("hello pipe", "secret"));
            Assert.Equal("hello pipe", SecurityUtils.UnProtectStringAES(c1, "secret"));
            byte[] raw = Convert.FromBase64String(c1), key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray(), iv = new byte[16];
            using Aes aes = Aes.Create();
            // Rebuilds the helper's key with PBKDF2: SHA-1, 1000 iterations, 32 bytes.
            aes.Key = Rfc2898DeriveBytes.Pbkdf2("secret", Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"), 1000, HashAlgorithmName.SHA1, 32);
            // The ciphertext layout is a 4-byte IV length (16), then the 16-byte IV, then the CBC
            // data from offset 20.
            Assert.Equal(16, BitConverter.ToInt32(raw, 0));
            Assert.Equal("hello pipe", Encoding.UTF8.GetString(aes.DecryptCbc(raw.AsSpan(20), raw.AsSpan(4, 16))));
            aes.Key = key;
            byte[] expected = aes.EncryptCbc(Encoding.UTF8.GetBytes("fuel 42"), iv);
            // With a caller-given key and IV, both EncryptString helpers must match plain AES-CBC
            // with PKCS7 padding byte for byte.
            Assert.Equal(expected, SecurityUtils.EncryptString("fuel 42", key, iv));
            Assert.Equal(expected, SerializationUtils.EncryptString("fuel 42", key, iv));
            Assert.Equal("fuel 42", SecurityUtils.DecryptStringFromBytes(expected, key, iv));
            // An empty plaintext is refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => SecurityUtils.ProtectStringAES("", "secret"));
        }

        [Fact]
        public void EmployeeAndFuelCardSecretsRoundTrip()
        {
            // Invariant culture keeps the month abbreviation in the birthdate text English.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            foreach (string name in new[] { "EMPLOYEE_DL", "EMPLOYEE_SN", "EMPLOYEE_BD", "FUELCARD_CN", "FUELCARD_PN" })
                Environment.SetEnvironmentVariable("NORREVO_" + name + "_KEY", (name + "_key_from_setting").PadRight(32, '0'));
            string sin = "123456789", bds = null, dl = "AB-1234", blank = " ", none = null;
            DateTime? bd = new DateTime(1980, 2, 29), noDate = null;
            // Fills bds from bd and replaces the licence text with its ciphertext.
            Employee.GetEncryptedSI(ref sin, ref bds, ref bd, ref dl);
            Assert.Equal((Employee.EncryptDLicense("AB-1234"), Employee.EncryptBDay(bd)), (dl, bds));
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.ASCII.GetBytes(Environment.GetEnvironmentVariable("NORREVO_EMPLOYEE_DL_KEY"));
                // The licence ciphertext is Base64 of AES-CBC under the EMPLOYEE_DL key with an
                // all-zero IV.
                Assert.Equal("AB-1234", Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(dl), new byte[16])));
            }
            Assert.Equal(("123456789", "AB-1234", "1980-Feb-29"), (Employee.DecryptSIN(sin), Employee.DecryptDriversLicense(dl), Employee.DecryptBirthdate(bds)));
            bd = null;
            // Decrypting with bd cleared must rebuild the date from the birthdate text.
            Employee.GetDecryptedSI(ref sin, ref bds, ref bd, ref dl);
            Assert.Equal(("123456789", "1980-Feb-29", (DateTime?)new DateTime(1980, 2, 29), "AB-1234"), (sin, bds, bd, dl));
            // Whitespace or null inputs and a null date all come back as empty strings.
            Employee.GetEncryptedSI(ref blank, ref bds, ref noDate, ref none);
            Assert.Equal(("", "", ""), (blank, bds, none));
            string card = FuelCard.GetEncryptedCardNumber("7083 0512"), pin = FuelCard.GetEncryptedPIN("7083 0512");
            // The same text gives different ciphertexts as a card number and as a PIN.
            Assert.NotEqual(card, pin);
            Assert.Equal(("7083 0512", "7083 0512"), (FuelCard.GetDecryptedCardNumber(card), FuelCard.GetDecryptedPIN(pin)));
            Assert.Equal("", FuelCard.GetEncryptedPIN(" "));
            // Text that is not Base64 turns into a plain Exception with a fixed message.
            Assert.Equal("Decyrption Failed", Assert.Throws<Exception>(() => FuelCard.GetDecryptedPIN("not base64!")).Message);
        }
    }
}
