/*
 * Exercises the configurator's Agent: the cluster address rule, whether a service is installed,
 * and the start/stop button caption with and without toggling. xUnit makes a new instance per
 * test, so the constructor points SERVICE_MANAGER_FOLDER at a fresh empty folder. Install adds a
 * service by writing a file named after it whose text is its status. The toggle tests read that
 * file back to see whether the state changed.
 */
using System;
using System.IO;
using rensaria.IsilonRestMonitorClientConfigurator;
using Xunit;

namespace IsilonRestMonitorClient.Tests
{
    /// <summary>The configurator's Agent against the service-manager stand-in (a file per installed service).</summary>
    public class AgentTests
    {
        private readonly Agent _agent = new Agent();
        private readonly string _services = TestFiles.NewFolder();

        public AgentTests()
        {
            Environment.SetEnvironmentVariable("SERVICE_MANAGER_FOLDER", _services);
        }

        /// <summary>
        /// Returns the path so a test can read the status back after StartStopService.
        /// </summary>
        private string Install(string name, string status)
        {
            File.WriteAllText(Path.Combine(_services, name), status);
            return Path.Combine(_services, name);
        }

        [Fact]
        public void IsValidIpFollowsTheAddressRule()
        {
            Assert.True(_agent.IsValidIp("192.168.10.20"));
            Assert.True(_agent.IsValidIp("255.0.0.255"));
            // Rejected: a zero first octet, an octet above 255, and an octet with a leading zero.
            Assert.False(_agent.IsValidIp("0.1.2.3"));
            Assert.False(_agent.IsValidIp("256.1.2.3"));
            Assert.False(_agent.IsValidIp("10.01.2.3"));
            Assert.False(_agent.IsValidIp(""));
        }

        [Fact]
        public void IfExistsServiceTellsInstalledFromNotInstalled()
        {
            Install("IsilonRestMonitorClient", "Stopped");

            Assert.True(_agent.IfExistsService("IsilonRestMonitorClient"));
            Assert.False(_agent.IfExistsService("Other"));
        }

        [Fact]
        public void CaptionQueryLeavesTheServiceAsItIs()
        {
            var running = Install("Running", "Running");
            var stopped = Install("Stopped", "Stopped");

            // With true, the caption names what the button would do (stop a running service),
            // while the status files stay as written.
            Assert.Equal("Stop Service", _agent.StartStopService("Running", 1000, true));
            Assert.Equal("Start Service", _agent.StartStopService("Stopped", 1000, true));
            Assert.Equal("Running", File.ReadAllText(running));
            Assert.Equal("Stopped", File.ReadAllText(stopped));
        }

        [Fact]
        public void ToggleStopsARunningAndStartsAStoppedService()
        {
            var running = Install("Running", "Running");
            var stopped = Install("Stopped", "Stopped");

            Assert.Equal("Start Service", _agent.StartStopService("Running", 1000, false));
            Assert.Equal("Stop Service", _agent.StartStopService("Stopped", 1000, false));
            Assert.Equal("Stopped", File.ReadAllText(running));
            Assert.Equal("Running", File.ReadAllText(stopped));
        }

        [Fact]
        public void ServiceNotInstalledGivesTheDefaultCaptionAndAToggleThrows()
        {
            // A missing service gets a caption with a trailing period, unlike the installed
            // captions, and toggling it throws InvalidOperationException.
            Assert.Equal("Start Service.", _agent.StartStopService("Missing", 1000, true));
            Assert.Throws<InvalidOperationException>(() => _agent.StartStopService("Missing", 1000, false));
        }
    }
}
