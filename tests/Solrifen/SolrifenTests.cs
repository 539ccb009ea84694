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
        public void TranslationUsesThePreferredLanguageAndKeepsKeysWithoutEntry()
        {
            var transDb = new TranslationDb();
            var internalDb = new InternalDb();
            Instance.Register(() => transDb);
            Instance.Register(() => internalDb);
            var db = transDb.GetConnection();
            db.DeleteAll<Language>();
            db.DeleteAll<TranslationKeyValue>();
            db.Insert(new Language { Id = "en", Default = true });
            db.Insert(new Language { Id = "da" });
            db.Insert(new TranslationKeyValue { LanguageId = "en", Key = "Count", Value = "Count" });
            db.Insert(new TranslationKeyValue { LanguageId = "da", Key = "Count", Value = "Optael" });

            TranslationService.LoadCurrentLanguage();
            Assert.Equal("en", TranslationService.CurrentLanguageId);

            TranslationService.SetPreferredLanguage(new Language { Id = "da" });
            Assert.Equal("da", TranslationService.CurrentLanguageId);
            Assert.Equal("Optael", "Count".Translated());
            Assert.Equal("Location", "Location".Translated());
        }

        [Fact]
        public void ServicesBaseUrlPointsEndpointsAtThisMachine()
        {
            Environment.SetEnvironmentVariable("SERVICES_BASE_URL", "http://127.0.0.1:8085");
            try
            {
                var address = WcfHelper.GetEndpointAddressFromElranexServiceName("https://enrollment.example/EnrollmentService.svc");
                Assert.Equal("http://127.0.0.1:8085/EnrollmentService.svc", address.Uri.ToString());
                Assert.Equal("http", WcfHelper.CreateInternalBasicHttpBinding().Scheme);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SERVICES_BASE_URL", null);
            }
            Assert.Equal("https", WcfHelper.CreateInternalBasicHttpBinding().Scheme);
        }
    }
}
