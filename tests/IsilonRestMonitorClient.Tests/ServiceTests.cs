/*
 * Runs the monitoring Service end to end through OnStart and OnStop, against a ClusterStandIn on a
 * free loopback port and an SmtpSink collecting the mails. It checks the daily and performance
 * reports, the invalid address mail, the secondary address fallback and the locked mail component.
 * xUnit makes a new instance per test, so the constructor resets the static command file paths and
 * MailMan.UnlockedByTest. StartService writes fresh settings and starts a service, and Dispose
 * stops every service before closing the cluster and the sink. The last three tests call getToken
 * and webResponse directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Chilkat;
using IsilonClusterStandIn;
using IsilonRestMonitorClientConfig;
using rensaria.IsilonRestMonitorClient;
using Xunit;

namespace IsilonRestMonitorClient.Tests
{
    /// <summary>The service started as the program starts it, against the cluster stand-in and an SMTP sink.</summary>
    public class ServiceTests : IDisposable
    {
        private const string DailySubject = "Rensaria notification from filer1 (AMR-Isilon)";
        private const string PerformanceSubject = "Rensaria notification from filer1 (AMR-Isilon CPU-Performance)";

        /// <summary>
        /// Exposes the protected OnStart and OnStop so the tests can drive the service without a
        /// service host.
        /// </summary>
        private class TestService : Service
        {
            public void RunOnStart() { OnStart(new string[0]); }
            public void RunOnStop() { OnStop(); }
        }

        private readonly SmtpSink _sink = new SmtpSink();
        private readonly int _port = FreePort();
        private readonly ClusterStandIn _cluster;
        /// <summary>
        /// Every started service is kept here so a later StartService and Dispose can stop it.
        /// </summary>
        private readonly List<TestService> _services = new List<TestService>();

        public ServiceTests()
        {
            _cluster = new ClusterStandIn("127.0.0.1", _port, "admin", "isilon", 3, 2);
            // the command files that ship with the service
            var shipped = AppDomain.CurrentDomain.BaseDirectory;
            IsilonRestConfig.Isiloncommand = Path.Combine(shipped, "Isiloncommand.xml");
            IsilonRestConfig.isiloncommandfrequence = Path.Combine(shipped, "isiloncommandfrequence.xml");
            // Set for every test because the locked-component test turns it off, and the static
            // value would otherwise carry over.
            MailMan.UnlockedByTest = true;
        }

        /// <summary>
        /// Binding to port 0 lets the system pick an unused port; the listener stops at once so the
        /// cluster can bind that port.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void StartService(string ip, string ipSecondary)
        {
            // Stops any earlier service first, so the mails counted come from one running service
            // at a time.
            _services.ForEach(s => s.RunOnStop());
            // host_IpPort points at the cluster port and SmtpPort at the sink; the filer has cloud
            // pool and snapshot checks on and quota off.
            TestFiles.WriteSettings(TestFiles.NewFolder(), "<host_IpPort value=\"http://#:" + _port + "\"/>",
                "<SmtpPort value=\"" + _sink.Port + "\"/>",
                TestFiles.Filer("filer1", ip, ipSecondary, "isilon", cloud: true, snapshot: true));
            var service = new TestService();
            _services.Add(service);
            service.RunOnStart();
        }

        private static XElement PlainReport(string[] mails)
        {
            // Single fails unless exactly one mail went to the plaintext recipient.
            return Unzip(SmtpSink.Attachment(mails.Single(m => m.Contains("plain@client.example"))));
        }

        /// <summary>
        /// Report attachments are gzip-compressed XML; the root element is returned.
        /// </summary>
        private static XElement Unzip(byte[] compressed)
        {
            using (var zip = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
                return XDocument.Load(zip).Root;
        }

        [Fact]
        public void DailyReportIsMailedEncryptedAndAsPlainText()
        {
            StartService("127.0.0.1", "127.0.0.2");

            // Two mails per report: one to the plaintext recipient and one to the encrypted
            // recipient.
            var mails = _sink.WaitFor(DailySubject, 2);

            Assert.Equal(2, mails.Length);
            var folder = TestFiles.NewFolder();
            File.WriteAllBytes(Path.Combine(folder, "report.enc"),
                SmtpSink.Attachment(mails.Single(m => m.Contains("encrypted@client.example"))));
            // The encrypted attachment is EncryptFile of the same gzip data, so after DecryptFile
            // and unzipping it must equal the plaintext report.
            Encryption.DecryptFile(Path.Combine(folder, "report.enc"), Path.Combine(folder, "report.gz"));
            var report = Unzip(File.ReadAllBytes(Path.Combine(folder, "report.gz")));
            Assert.Equal(PlainReport(mails).ToString(), report.ToString());

            Assert.Equal("isilon", report.Name.LocalName);
            Assert.Equal("filer1", (string)report.Attribute("filerName"));
            Assert.Equal(ClusterStandIn.ClusterName, (string)report.Attribute("systemName"));
            Assert.Equal(ClusterStandIn.ClusterGuid, (string)report.Attribute("guid"));
            var commands = report.Element("commandlist");
            var identity = commands.Element("cluster").Element("identity");
            Assert.Equal("1", (string)identity.Attribute("Version"));
            Assert.Contains("cluster/identity", identity.Value);
            // the first path (version 5) is not served, its fallback (version 3) is
            Assert.Equal("3", (string)commands.Element("cluster").Element("nodes").Attribute("Version"));
            // no path is served
            Assert.Equal("False", commands.Element("healthcheck").Value);
            Assert.NotNull(commands.Element("cloud"));
            // No quota element, because the filer's quota check is off.
            Assert.Null(commands.Element("quota"));
            Assert.NotNull(commands.Element("snapshot").Element("snapshots"));
            // the certificate check the round set up for an https cluster refuses an untrusted certificate
            Assert.False(ServicePointManager.ServerCertificateValidationCallback(this, null, null, SslPolicyErrors.RemoteCertificateChainErrors));
            Assert.True(ServicePointManager.ServerCertificateValidationCallback(this, null, null, SslPolicyErrors.None));
        }

        [Fact]
        public void PerformanceReportFollowsOnTheNextTimerRound()
        {
            StartService("127.0.0.1", "127.0.0.2");

            // The performance mail comes a timer round after the daily one, so this waits up to 90
            // seconds instead of 60.
            var report = PlainReport(_sink.WaitFor(PerformanceSubject, 2, 90));

            Assert.Equal("commandlist", report.Name.LocalName);
            Assert.Equal(ClusterStandIn.ClusterName, (string)report.Attribute("systemName"));
            Assert.Contains(ClusterStandIn.ClusterGuid, report.Element("statisticsconfig").Value);
            Assert.Contains("job-summary", report.Element("statisticsjobsummary").Value);
            Assert.Contains("\"nodes=1,2\"", report.Element("statisticssummarysystemnodes").Value);
            Assert.Equal("1", (string)report.Element("statisticsstoragepoolstatus").Attribute("Version"));
        }

        [Fact]
        public void InvalidIpIsMailedOncePerDay()
        {
            // The secondary address has an octet of 256, so it fails the address rule.
            StartService("127.0.0.1", "127.0.0.256");
            _sink.WaitFor(DailySubject, 2);
            StartService("127.0.0.1", "127.0.0.256");

            // The second start sends its daily pair too, four mails in all, yet the invalid
            // address mail is sent only once.
            Assert.Equal(4, _sink.WaitFor(DailySubject, 4).Length);
            Assert.Single(_sink.Mails, m => SmtpSink.Subject(m) == "Error MonitorStream (Isilon) - 127.0.0.256 is not a valid ip-adress !");
        }

        [Fact]
        public void SecondaryIpIsUsedWhenThePrimaryDoesNotAnswer()
        {
            // The cluster was created on the second address given here, so the report names the
            // system only if the service fell back to the secondary.
            StartService("127.0.0.2", "127.0.0.1");

            var report = PlainReport(_sink.WaitFor(DailySubject, 2));

            Assert.Equal(ClusterStandIn.ClusterName, (string)report.Attribute("systemName"));
        }

        [Fact]
        public void LockedMailComponentSendsNothingAndLogsTheUnlockFailure()
        {
            MailMan.UnlockedByTest = false;
            var eventLog = TestFiles.NewFolder();
            // With a local: value, Mono's EventLog writes entries as files under that folder,
            // grouped by log name, which the loop below searches.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + eventLog);
            StartService("127.0.0.1", "127.0.0.2");

            var until = DateTime.Now.AddSeconds(60);
            Func<bool> logged = () => Directory.Exists(Path.Combine(eventLog, "Application")) &&
                Directory.GetFiles(Path.Combine(eventLog, "Application"), "*.log")
                    .Any(f => File.ReadAllText(f).Contains("SendMailPlaintext - Chilkat unlock failed"));
            // Polls every 200 ms for up to 60 seconds for the unlock failure entry.
            while (!logged() && DateTime.Now < until)
                Thread.Sleep(200);

            Assert.True(logged());
            Assert.Empty(_sink.Mails);
        }

        [Fact]
        public async Task GetTokenAndWebResponseReadTheCluster()
        {
            var host = "http://127.0.0.1:" + _port;

            // The token is expected as 32 lowercase hex characters.
            Assert.Matches("^[0-9a-f]{32}$", await IsilonRestConfig.getToken("admin", "isilon", host));
            Assert.Contains(ClusterStandIn.ClusterGuid,
                await IsilonRestConfig.webResponse(host + "/platform/3/cluster/config", "admin", "isilon", false));
        }

        [Fact]
        public async Task GetTokenAsksAgainThenAnswersEmptyWhenTheResponseCarriesOneHeader()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = Task.Run(() =>
            {
                // Answers two connections in turn, each with a 200 whose headers are only
                // Cache-Control and Content-Length and whose body is an empty JSON object.
                for (var i = 0; i < 2; i++)
                    using (var client = listener.AcceptTcpClient())
                    {
                        var reader = new StreamReader(client.GetStream());
                        // Reads and drops the request headers up to the blank line; any request
                        // body is ignored.
                        while (reader.ReadLine() != "") { }
                        var bytes = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nCache-Control: no-cache\r\nContent-Length: 2\r\n\r\n{}");
                        client.GetStream().Write(bytes, 0, bytes.Length);
                    }
            });

            Assert.Equal("", await IsilonRestConfig.getToken("admin", "isilon", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port));
            // Wait returns true only after the second connection was served, since otherwise the
            // loop blocks in AcceptTcpClient.
            Assert.True(server.Wait(5000)); // asked twice
            listener.Stop();
        }

        [Fact]
        public async Task WebResponseRetriesAFailingCallTwiceThenAnswersFalse()
        {
            // No service runs in this test, so every request the cluster logs comes from this
            // call.
            var answer = await IsilonRestConfig.webResponse("http://127.0.0.1:" + _port + "/platform/5/cluster/nodes", "admin", "isilon", false);

            Assert.Equal("False", answer);
            // Three requests: the first call and two retries, each on the unserved version 5 path.
            Assert.Equal(3, _cluster.Requests.Count);
        }

        public void Dispose()
        {
            // Services are stopped before the cluster and sink close, so no running round reaches
            // a closed endpoint.
            _services.ForEach(s => s.RunOnStop());
            _cluster.Dispose();
            _sink.Dispose();
        }
    }
}
