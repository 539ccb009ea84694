/*
 * Checks how AppConfig.GetConfigValue finds a key in a three-level configuration of global
 * settings, modules and their features, and that startup values are set from the configuration.
 * The constructor runs again before each test. It puts a Warehouse setting at every level, Site
 * only in the module and Printer only in the feature, so each lookup shows which level answered.
 * The tests share static configuration with the rest of the device collection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Model.Tools;
using Model.Types.AppConfig;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using Xunit;

namespace Tests.Model
{
    [Collection("device")]
    public class AppConfigTests
    {
        static StringConfigurationSettingInfo Setting(string name, string value) =>
            new StringConfigurationSettingInfo { Name = name, Value = value };

        public AppConfigTests()
        {
            // Replaces the static configuration before each test, so no test depends on what
            // another left there.
            AppConfig.CurrentAppConfiguration = new ApplicationConfigurationInfo
            {
                Settings = new List<ConfigurationSettingInfo> { Setting("Warehouse", "global") },
                Modules = new List<ModuleConfigurationInfo>
                {
                    new ModuleConfigurationInfo
                    {
                        Name = "Inventory",
                        Settings = new List<ConfigurationSettingInfo> { Setting("Warehouse", "module"), Setting("Site", "S1") },
                        Features = new List<FeatureConfigurationInfo>
                        {
                            new FeatureConfigurationInfo
                            {
                                Name = "Count",
                                Settings = new List<ConfigurationSettingInfo> { Setting("Warehouse", "feature"), Setting("Printer", "P1") }
                            }
                        }
                    }
                }
            };
        }

        [Fact]
        public void KeyWithoutDotIsFoundAtEachLevel()
        {
            // An undotted key takes the global value first when one exists, which is why Warehouse
            // gives global. It falls back to the module for Site and to the feature for Printer,
            // and a key found nowhere gives the passed default.
            Assert.Equal("global", AppConfig.GetConfigValue("Warehouse", ConfigKeyType.String, "none"));
            Assert.Equal("S1", AppConfig.GetConfigValue("Site", ConfigKeyType.String, "none"));
            Assert.Equal("P1", AppConfig.GetConfigValue("Printer", ConfigKeyType.String, "none"));
            Assert.Equal("none", AppConfig.GetConfigValue("Unknown", ConfigKeyType.String, "none"));
        }

        [Fact]
        public void DottedKeysSelectModuleFeatureAndDeepestLevel()
        {
            // The first part names a module or a feature; with three parts it is module, then
            // feature, then setting. Other matches neither, and the global Warehouse is not used
            // as a fallback.
            Assert.Equal("module", AppConfig.GetConfigValue("Inventory.Warehouse", ConfigKeyType.String, "none"));
            Assert.Equal("feature", AppConfig.GetConfigValue("Count.Warehouse", ConfigKeyType.String, "none"));
            Assert.Equal("feature", AppConfig.GetConfigValue("Inventory.Count.Warehouse", ConfigKeyType.String, "none"));
            Assert.Equal("none", AppConfig.GetConfigValue("Other.Warehouse", ConfigKeyType.String, "none"));
        }

        [Fact]
        public void DottedKeysWithoutTheFeatureOrSettingGiveTheDefault()
        {
            // A qualified key stays at its own level: Inventory.Printer does not reach into the
            // module's feature, and Count.Site does not fall back to its module. A missing feature
            // or setting gives the default.
            Assert.Equal("none", AppConfig.GetConfigValue("Inventory.Other.Warehouse", ConfigKeyType.String, "none"));
            Assert.Equal("none", AppConfig.GetConfigValue("Inventory.Count.Unknown", ConfigKeyType.String, "none"));
            Assert.Equal("none", AppConfig.GetConfigValue("Inventory.Printer", ConfigKeyType.String, "none"));
            Assert.Equal("none", AppConfig.GetConfigValue("Count.Site", ConfigKeyType.String, "none"));
        }

        [Fact]
        public async Task GeneralValuesAreSetWhenTheConfigSetupReturns()
        {
            TestDevice.Init();
            // The logged-in configuration is kept here and put back in finally, because later
            // tests in the collection read it.
            var loggedIn = Tool.AppConfiguration;
            Tool.AppConfiguration = new ApplicationConfigurationInfo
            {
                Settings = new List<ConfigurationSettingInfo> { Setting("Default currency", "EUR") },
                ThemeSettings = new List<ConfigurationSettingInfo>(), Modules = new List<ModuleConfigurationInfo>()
            };
            try
            {
                // Applies the configuration's general settings to AppConfig's properties, here
                // Default currency to DefaultCurrency.
                await AppConfigCommon.SetAppConfigValues();
                Assert.Equal("EUR", AppConfig.DefaultCurrency);
            }
            finally { Tool.AppConfiguration = loggedIn; }
        }
    }
}
