/*
 * Tests SOLRIFEN's device-side rules on the device that Init starts. It covers the device log's
 * size limit, offline login against the last online password, how WCF clients and the reply
 * inspector treat the shared service header, and how SERVICES_BASE_URL redirects endpoints and
 * bindings. Tests that change static state, such as the service header or the environment
 * variable, save it first and put it back in finally.
 */
using System;
using System.Linq;
using System.ServiceModel.Channels;
using SOLRIFEN;
using SOLRIFEN.Model.DB;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.Internal;
using SOLRIFEN.Tools;
using SOLRIFEN.WCF.Services;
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
            // 105 entries with 100 kept means entries 0 to 4, the oldest, are dropped while the
            // newest stays.
            for (var i = 0; i < 105; i++)
                SOLRIFEN.Solrifen.Log("entry " + i, "content");
            var rows = new InternalDb().GetConnection().Table<DeviceLog>().ToList();
            Assert.Equal(100, rows.Count);
            Assert.Contains(rows, r => r.Name == "entry 104");
            Assert.DoesNotContain(rows, r => r.Name == "entry 4");
        }

        [Fact]
        public void OfflineLoginTakesOnlyThePasswordOfTheLastOnlineLogin()
        {
            TestDevice.SignedIn();
            // The password is not kept on the logged-in user in memory, yet offline login still
            // checks it: a wrong one gives null, and the one used online gives the user.
            Assert.Null(SOLRIFEN.Solrifen.LoggedInUser.Password);
            Assert.Null(SOLRIFEN.Solrifen.LoginOffline("demo", "wrong", "E1001"));
            Assert.Equal("E1001", SOLRIFEN.Solrifen.LoginOffline("demo", "demo1234", "E1001")?.EmployeeNumber);
        }

        [Fact]
        public void ClientWithoutHeaderKeepsTheServiceHeaderAndAReplyHeaderNeedsNone()
        {
            var saved = SOLRIFEN.Solrifen.Instance.ServiceHeader;
            try
            {
                var header = SOLRIFEN.Solrifen.Instance.ServiceHeader = new ElranexServiceHeader();
                ((DeviceAdminServiceClient)new DeviceAdminServiceClient().CreateDefault(null, "https://device.example/Device.svc")).Open();
                // Opening a client made with no header must keep the header instance already set.
                Assert.Same(header, SOLRIFEN.Solrifen.ServiceHeader);
                // With no service header at all, a reply carrying one must still be handled
                // without an error.
                SOLRIFEN.Solrifen.Instance.ServiceHeader = null;
                var reply = Message.CreateMessage(MessageVersion.Soap11, "reply");
                reply.Headers.Add(new ElranexServiceHeader { SecurityToken = "token" });
                new ElranexClientMessageInspector().AfterReceiveReply(ref reply, null);
            }
            finally
            {
                SOLRIFEN.Solrifen.Instance.ServiceHeader = saved;
            }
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
                // With the variable set the binding uses http; once it is cleared, it uses https.
                Assert.Equal("http", WcfHelper.CreateInternalBasicHttpBinding().Scheme);
                Environment.SetEnvironmentVariable("SERVICES_BASE_URL", null);
                Assert.Equal("https", WcfHelper.CreateInternalBasicHttpBinding().Scheme);
            }
            finally
            {
                // Puts back the value Init set, since other tests reach the servers through it.
                Environment.SetEnvironmentVariable("SERVICES_BASE_URL", servers);
            }
        }
    }
}
