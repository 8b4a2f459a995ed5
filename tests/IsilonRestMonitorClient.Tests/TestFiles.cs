/*
 * Creates unique temporary folders and writes the settings file the code under test reads, then
 * points IsilonRestConfig.FilenameAppConfig at it so later GetConfig calls or service starts use
 * it.
 */
using System;
using System.IO;
using IsilonRestMonitorClientConfig;
using Xunit;

// The code under test keeps its settings in static fields: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IsilonRestMonitorClient.Tests
{
    /// <summary>Temporary folders and the settings file (IsilonMonitor.xml) the tests write.</summary>
    public static class TestFiles
    {
        public static string NewFolder()
        {
            // The N format gives the GUID as 32 hex digits without dashes, so each call gets a new
            // folder name.
            var folder = Path.Combine(Path.GetTempPath(), "isilon-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Writes a settings file and points IsilonRestConfig at it.</summary>
        public static void WriteSettings(string folder, string configExtra, string emailExtra, string filers)
        {
            var path = Path.Combine(folder, "IsilonMonitor.xml");
            // configExtra goes inside config before FilerList, and emailExtra at the end of email;
            // the mail password is stored encrypted, and both recipient blocks have an empty cc.
            File.WriteAllText(path,
                "<IsilonMonitor><config>" + configExtra + "<FilerList>" + filers + "</FilerList></config>" +
                "<email><smtp value=\"127.0.0.1\"/><user value=\"mailer\"/>" +
                "<password value=\"" + Encryption.Encrypt("mailpass") + "\"/><from value=\"monitor@client.example\"/>" +
                "<plaintext><to value=\"plain@client.example\"/><cc value=\"\"/><rensaria value=\"false\"/></plaintext>" +
                "<encrypted><to value=\"encrypted@client.example\"/><cc value=\"\"/><rensaria value=\"false\"/></encrypted>" +
                emailExtra + "</email></IsilonMonitor>");
            IsilonRestConfig.FilenameAppConfig = path;
        }

        public static string Filer(string name, string ip, string ipSecondary, string password,
            bool cloud = false, bool quota = false, bool snapshot = false)
        {
            // The password is encrypted as the settings file holds it; the flags are written with
            // bool's ToString, as True or False.
            return string.Format("<filer name=\"{0}\" ip=\"{1}\" ipSecondary=\"{2}\" username=\"admin\" password=\"{3}\" guid=\"\" " +
                "cloudPoolStatus=\"{4}\" quotaStatus=\"{5}\" snapshotStatus=\"{6}\"/>",
                name, ip, ipSecondary, Encryption.Encrypt(password), cloud, quota, snapshot);
        }
    }
}
