/*
 * Checks that Param.DefaultConnectionString, built with neither credential variable set, holds its
 * fixed entries and empty strings where no credential was given.
 */
using Xunit;

namespace IsilonRestMonitorClient.Tests
{
    public class ParamTests
    {
        [Fact]
        public void DefaultConnectionSettingsHoldNoBuiltInCredentials()
        {
            // neither ISILON_CONFIGURATOR_DB_USER nor ISILON_CONFIGURATOR_DB_PASSWORD is set here
            Assert.Equal(new[] { "localhost", "IsilonRestMonitorClientConfig", "", "", "20" }, Param.DefaultConnectionString);
        }
    }
}
