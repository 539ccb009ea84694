using System;
using System.Linq;
using SOLRIFEN;
using SOLRIFEN.Model.DB;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.Internal;
using SOLRIFEN.Tools;
using SOLRIFEN.WCF.Tools;
using Xunit;

namespace Tests.Solrifen
{
    [Collection("device")]
    public class SolrifenTests
    {
        public SolrifenTests() => TestDevice.Init();

        [Fact]
        public void DeviceLogKeepsTheNewest100Rows()
        {
            for (var i = 0; i < 105; i++)
                SOLRIFEN.Solrifen.Log("entry " + i, "content");
            var rows = new InternalDb().GetConnection().Table<DeviceLog>().ToList();
            Assert.Equal(100, rows.Count);
            Assert.Contains(rows, r => r.Name == "entry 104");
            Assert.DoesNotContain(rows, r => r.Name == "entry 4");
        }

        [Fact]
        public void ServicesBaseUrlPointsEndpointsAtThisMachine()
        {
            var servers = Environment.GetEnvironmentVariable("SERVICES_BASE_URL");
            Environment.SetEnvironmentVariable("SERVICES_BASE_URL", "http://127.0.0.1:8085");
            try
            {
                var address = WcfHelper.GetEndpointAddressFromElranexServiceName("https://enrollment.example/EnrollmentService.svc");
                Assert.Equal("http://127.0.0.1:8085/EnrollmentService.svc", address.Uri.ToString());
                Assert.Equal("http", WcfHelper.CreateInternalBasicHttpBinding().Scheme);
                Environment.SetEnvironmentVariable("SERVICES_BASE_URL", null);
                Assert.Equal("https", WcfHelper.CreateInternalBasicHttpBinding().Scheme);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SERVICES_BASE_URL", servers);
            }
        }
    }
}
