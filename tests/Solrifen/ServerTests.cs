/*
 * Runs the app's WCF clients against in-process servers started by TestDevice.Init, which also
 * points the service base URL at them. The tests cover enrollment with a known and an unknown key,
 * login, the security token the server keeps for the device, and the translations loaded
 * afterwards.
 */
using System.IO;
using System.Linq;
using System.ServiceModel;
using Model.Tools;
using System.Threading.Tasks;
using SOLRIFEN.Model.Internal;
using SOLRIFEN.Tools;
using Xunit;

namespace Tests.Solrifen
{
    /// <summary>The app's own WCF clients against the stand-in servers.</summary>
    [Collection("device")]
    public class ServerTests
    {
        public ServerTests() => TestDevice.Init();

        [Fact]
        public void EnrollmentTakesAKnownKeyAndRefusesAnUnknownOne()
        {
            // An unknown key makes Initialize answer false; the known key answers true and sets
            // the account id in the service header.
            Assert.False(SOLRIFEN.Solrifen.Initialize("NOPE01"));
            Assert.True(SOLRIFEN.Solrifen.Initialize("DEMO01"));
            Assert.Equal("5f0c7d1e-3a52-4c8e-9b61-0d2a7e4f1a01", SOLRIFEN.Solrifen.ServiceHeader.AccountID);

            var client = new AndroidTools.WCF.Enrollment.EnrollmentServiceClient().CreateDefault(Constants.EnrollmentServiceEndpointUrl);
            var inventory = client.EnrollDevice("DEMO01").Services.Single(s => s.ServiceType == "inventory");
            // The enrollment reply lists the service URLs under the servers' own base address.
            Assert.Equal(TestDevice.Servers.BaseUrl + "/InventoryService.svc", inventory.ServiceUrl);
            var fault = Assert.Throws<FaultException>(() => client.EnrollDevice("NOPE01"));
            Assert.Equal("Invalid enrollment key.", fault.Message);
        }

        [Fact]
        public async Task LoginChecksThePasswordKeepsTheTokenAndLoadsTheLanguages()
        {
            Assert.True(SOLRIFEN.Solrifen.Initialize("DEMO01"));
            var fault = Assert.Throws<FaultException>(() => SOLRIFEN.Solrifen.Login("demo", "wrong"));
            Assert.Equal("The user name or password is incorrect.", fault.Message);

            Assert.Equal("E1001", SOLRIFEN.Solrifen.Login("demo", "demo1234").EmployeeNumber);
            // The server writes the device's token to a file named token somewhere under devices
            // in its state folder. Exactly one must exist, and it must match the header's token.
            var token = Directory.GetFiles(Path.Combine(TestDevice.StateDir, "devices"), "token", SearchOption.AllDirectories).Single();
            Assert.Equal(File.ReadAllText(token).Trim(), SOLRIFEN.Solrifen.ServiceHeader.SecurityToken);

            Assert.Equal(new[] { "en", "da", "de" }, (await TranslationService.LoadAvailableLanguages()).Select(l => l.Id));
            Assert.Equal("en", TranslationService.CurrentLanguageId);
            // The preferred language is static, so finally sets it back to en for the other tests.
            try
            {
                TranslationService.SetPreferredLanguage(new Language { Id = "da" });
                Assert.Equal("Log ind", "Login".Translated());
                // A text with no translation comes back unchanged.
                Assert.Equal("Tool kit", "Tool kit".Translated());
            }
            finally
            {
                TranslationService.SetPreferredLanguage(new Language { Id = "en" });
            }
        }
    }
}
