/*
 * Tests IsilonRestConfig and Encryption against files the tests write: GetConfig over a file from
 * TestFiles.WriteSettings, password and whole-file encryption round trips, command lookups by
 * frequency, and the API response log under the executable's folder. The config class keeps
 * everything in static members, so each test sets the paths it needs (FilenameAppConfig,
 * Isiloncommand, isiloncommandfrequence) before calling in.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using IsilonRestMonitorClientConfig;
using Xunit;

namespace IsilonRestMonitorClient.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void GetConfigReadsValuesDefaultsAndDecryptsPasswords()
        {
            // Elements left out of this file (pause minutes, temp file cleanup, attachment
            // compression, recipient) are what the default asserts below check.
            TestFiles.WriteSettings(TestFiles.NewFolder(),
                "<host_IpPort value=\"http://#:9000\"/>",
                "<SmtpPort value=\"2525\"/><StartTLS value=\"true\"/><reportTimesValues value=\"05:30,06:00\"/>",
                TestFiles.Filer("filer1", "10.0.0.1", "10.0.0.2", "secret", cloud: true, snapshot: true));

            IsilonRestConfig.GetConfig();

            Assert.Equal("http://#:9000", IsilonRestConfig.HostIpPort);
            Assert.Equal(2525, IsilonRestConfig.SmtpPort);
            Assert.True(IsilonRestConfig.StartTls);
            Assert.Equal(new[] { "05:30", "06:00" }, IsilonRestConfig.ReportTimesValues);
            // WriteSettings stores this password encrypted, so this checks that GetConfig decrypts
            // it.
            Assert.Equal("mailpass", IsilonRestConfig.EmailPassword);
            Assert.Equal("plain@client.example", IsilonRestConfig.EmailPlaintextTo);
            Assert.False(IsilonRestConfig.EmailEncryptedRensaria);
            // defaults where an element is missing
            Assert.Equal(2, IsilonRestConfig.MinutesToPause);
            Assert.True(IsilonRestConfig.CleanUpTempfiles);
            Assert.True(IsilonRestConfig.CompressEmailAttchment);
            // Without a recipient element, EmailRecipient takes the value of EmailRensaria.
            Assert.Equal(IsilonRestConfig.EmailRensaria, IsilonRestConfig.EmailRecipient);

            // Filer is read through Cast<object>, and Single fails unless exactly one filer was
            // parsed.
            var filer = (IsilonRestFiler)Assert.Single(IsilonRestConfig.Filer.Cast<object>());
            Assert.Equal("10.0.0.2", filer.IpSecondary);
            Assert.Equal("secret", filer.Password);
            Assert.True(filer.CloudPoolStatus);
            // Quota was left at its false default in TestFiles.Filer.
            Assert.False(filer.QuotaStatus);
            Assert.True(filer.SnapshotStatus);
        }

        [Fact]
        public void PasswordEncryptionRoundTripsAndLeavesPlainValues()
        {
            var encrypted = Encryption.Encrypt("p@ssw0rd");

            Assert.NotEqual("p@ssw0rd", encrypted);
            Assert.Equal("p@ssw0rd", Encryption.Decrypt(encrypted));
            // A value not in encrypted form comes back unchanged from Decrypt, so plain passwords
            // in the settings file still work.
            Assert.Equal("admin", Encryption.Decrypt("admin"));
        }

        [Fact]
        public void EncryptFileThenDecryptFileGivesBackTheBytes()
        {
            var folder = TestFiles.NewFolder();
            // 1000 bytes of i*7 truncated to a byte, so i = 40 gives 280, stored as 24.
            var bytes = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(Path.Combine(folder, "plain"), bytes);

            Encryption.EncryptFile(Path.Combine(folder, "plain"), Path.Combine(folder, "enc"));
            Encryption.DecryptFile(Path.Combine(folder, "enc"), Path.Combine(folder, "dec"));

            Assert.NotEqual(bytes, File.ReadAllBytes(Path.Combine(folder, "enc")));
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(folder, "dec")));
        }

        [Fact]
        public void CommandLookupsReadTheFileOfTheirFrequency()
        {
            var folder = TestFiles.NewFolder();
            IsilonRestConfig.Isiloncommand = Path.Combine(folder, "today.xml");
            IsilonRestConfig.isiloncommandfrequence = Path.Combine(folder, "frequence.xml");
            File.WriteAllText(IsilonRestConfig.Isiloncommand,
                "<CommandList><cmd name=\"nodes\" value=\"/platform/5/cluster/nodes\"><command value=\"/platform/3/cluster/nodes\"/></cmd>" +
                "<cmd name=\"status\" value=\"/platform/1/storagepool/status\"/></CommandList>");
            File.WriteAllText(IsilonRestConfig.isiloncommandfrequence,
                "<CommandList><cmd name=\"status\" value=\"/platform/3/storagepool/status\"/></CommandList>");

            // The frequency argument picks the file: "today" reads Isiloncommand and "15" reads
            // isiloncommandfrequence, which holds a different path under the same name.
            Assert.Equal("/platform/1/storagepool/status", IsilonRestConfig.getApiUrlByName("status", false, "today"));
            Assert.Equal("/platform/3/storagepool/status", IsilonRestConfig.getApiUrlByName("status", false, "15"));
            // The multiple lookup joins the cmd value, a '#', and the serialized inner command
            // elements; a cmd with none ends in a bare '#'.
            Assert.Equal("/platform/5/cluster/nodes#<command value=\"/platform/3/cluster/nodes\" />",
                IsilonRestConfig.getMultipleApiUrlByName("nodes", false, "today"));
            Assert.Equal("/platform/1/storagepool/status#", IsilonRestConfig.getMultipleApiUrlByName("status", false, "today"));
            // Names not found give an empty string rather than an exception.
            Assert.Equal("", IsilonRestConfig.getApiUrlByName("nodes", false, "0"));
            Assert.Equal("", IsilonRestConfig.getMultipleApiUrlByName("unknown", false, "today"));
        }

        [Fact]
        public void ApiResponseLogKeepsOnlyTodaysFolder()
        {
            var logs = Path.GetDirectoryName(Application.ExecutablePath) + "/isilonAPILogs";
            var today = DateTime.Now.ToString("dd-MMM-yyyy");
            Directory.CreateDirectory(logs + "/01-Jan-2000/old");
            var doc = new XmlDocument();
            doc.LoadXml("<nodes>3</nodes>");

            // Writes under isilonAPILogs/<today>/<filer>/ and removes the folders of other days,
            // as the two asserts check.
            IsilonRestConfig.WriteAPIResponse(doc, "nodes", "filer1");

            Assert.Equal("3", XElement.Load(logs + "/" + today + "/filer1/wmIsilon -nodesCDATA-guid.xml").Value);
            Assert.False(Directory.Exists(logs + "/01-Jan-2000"));

            // DeleteFolder then removes the remaining day folder as well, leaving the log root
            // empty.
            IsilonRestConfig.DeleteFolder();

            Assert.Empty(Directory.GetDirectories(logs));
        }
    }
}
