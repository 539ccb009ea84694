/*
 * Resolves typed configuration values by name from a static application configuration and also
 * holds a set of static app-wide setting properties. GetConfigValue counts the dots in a key to
 * choose a lookup: a plain name is searched across global, module and feature settings;
 * "module.setting" or "feature.setting" goes to the two-part lookup; "module.feature.setting" goes
 * to the three-part lookup; keys with three or more dots are matched whole against setting names.
 * The found setting is then cast to the typed subclass named by ConfigKeyType to read its Value.
 * CurrentAppConfiguration must be assigned before any lookup, since every path dereferences it.
 */
using System;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using System.Linq;

namespace Model.Types.AppConfig
{
    public class AppConfig
    {
        /// <summary>
        /// Shared root for all lookups; it holds global Settings and Modules, and each module holds
        /// Settings and Features with their own Settings.
        /// </summary>
        public static SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.ApplicationConfigurationInfo CurrentAppConfiguration { get; set; }

        /// <summary>
        /// Returns defaultValue when no setting matches. A matched setting whose subclass does not
        /// fit the requested type gives null instead, because the typed cast in
        /// GetKeyValueFromSettingBasedOnType fails quietly.
        /// </summary>
        public static object GetConfigValue(string formattedConfigKey, ConfigKeyType type, object defaultValue)
        {
            if (string.IsNullOrWhiteSpace(formattedConfigKey))
                throw new ArgumentNullException(nameof(formattedConfigKey), "Config Key should not be Null or Empty");

            // A key with no dot, such as "SearchLimit", is matched by exact name in
            // FindConfigKeyInAllConfigurationSettings; a miss falls through to defaultValue.
            if (!formattedConfigKey.Contains('.'))
            {
                var configInfo = FindConfigKeyInAllConfigurationSettings(formattedConfigKey);
                // No defaultValue is passed here, so a ConfigKeyType outside the listed cases
                // returns the setting object itself.
                if (configInfo != null) return GetKeyValueFromSettingBasedOnType(configInfo, type);
            }
            else
            {
                var splitted = formattedConfigKey.Split('.');
                // Dots are counted, not parts: "Inventory.Scanning" has one dot and takes the
                // two-part path, while "a.b.c.d" has three and takes the default branch.
                switch (formattedConfigKey.Count(c => c.Equals('.')))
                {
                    case 1:
                        if (GetConfigKeyValueWithTwoVariables(type, splitted, out var configValue))
                            return configValue;
                        break;
                    case 2:
                        // This configValue is the out variable declared in case 1; it stays in
                        // scope across the whole switch block.
                        if (GetConfigKeyValueWithThreeVariables(type, splitted, out configValue))
                            return configValue;
                        break;                    
                    default:
                        // With three or more dots, the full key, dots included, is compared with
                        // setting names at every level.
                        var configInfo = FindConfigKeyInAllConfigurationSettings(formattedConfigKey);
                        // Unlike the no-dot path, defaultValue is passed, so an unlisted
                        // ConfigKeyType returns defaultValue when it is non-null.
                        if (configInfo != null) return GetKeyValueFromSettingBasedOnType(configInfo, type, defaultValue);
                        break;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Typed form of GetConfigValue (T is always given, never inferred): a value that is not a T
        /// gives defaultValue.
        /// </summary>
        public static T GetConfigValue<T>(string formattedConfigKey, ConfigKeyType type, object defaultValue) =>
            GetConfigValue(formattedConfigKey, type, defaultValue) is T value ? value : (T)defaultValue;

        /// <summary>
        /// Returns true only when the module, its feature and the setting all exist; otherwise
        /// false, so the caller's default is used.
        /// </summary>
        static bool GetConfigKeyValueWithThreeVariables(ConfigKeyType type, string[] splitted, out object configValue)
        {
            // Exists guarantees the module is found on the next line, so only the feature lookup
            // needs the null-conditional; a missing feature or setting ends in a null configInfo.
            if (CurrentAppConfiguration.Modules.Exists(info => info.Name == splitted[0]))
            {
                var configInfo = CurrentAppConfiguration.Modules.FirstOrDefault(info => info.Name == splitted[0])
                    .Features.FirstOrDefault(info => info.Name == splitted[1])
                    ?.Settings.FirstOrDefault(info => info.Name == splitted[2]);
                configValue = configInfo == null ? null : GetKeyValueFromSettingBasedOnType(configInfo, type);
                return configInfo != null;
            }
            configValue = null;
            return false;
        }

        /// <summary>
        /// Module names are checked before feature names, so a feature sharing a module's name is
        /// never reached with a one-dot key unless the module lacks the setting. A matched feature
        /// without the setting returns false, as in the three-part lookup.
        /// </summary>
        private static bool GetConfigKeyValueWithTwoVariables(ConfigKeyType type, string[] splitted, out object configValue)
        {
            // Requires the module to have the name and hold a setting with the second part's name,
            // so "Sales.Discount" resolves here only if module Sales owns Discount directly.
            if (CurrentAppConfiguration.Modules.Exists(info => info.Name == splitted[0] && info.Settings.Exists(setting => setting.Name == splitted[1])))
            {
                var configInfo = CurrentAppConfiguration.Modules.FirstOrDefault(info => info.Name == splitted[0])
                    .Settings.FirstOrDefault(info => info.Name == splitted[1]);
                configValue = GetKeyValueFromSettingBasedOnType(configInfo, type);
                return true;
            }
            // Features from all modules are flattened in module order, so the first feature with
            // that name in any module is the one searched.
            if (CurrentAppConfiguration.Modules.SelectMany(info => info.Features).ToList().Exists(info => info.Name == splitted[0]))
            {
                var configInfo = CurrentAppConfiguration.Modules.SelectMany(info => info.Features).ToList()
                    .FirstOrDefault(info => info.Name == splitted[0])
                    .Settings.FirstOrDefault(info => info.Name == splitted[1]);
                configValue = configInfo == null ? null : GetKeyValueFromSettingBasedOnType(configInfo, type);

                return configInfo != null;
            }
            configValue = null;
            return false;
        }

        /// <summary>
        /// Search order is global settings, then for each module its own settings followed by its
        /// features' settings. For example, a feature setting under the first module is found
        /// before a same-named setting directly under the second module.
        /// </summary>
        private static ConfigurationSettingInfo FindConfigKeyInAllConfigurationSettings(string formattedConfigKey)
        {
            //global settings
            if (CurrentAppConfiguration.Settings.Exists((info => info.Name == formattedConfigKey)))
                return CurrentAppConfiguration.Settings.FirstOrDefault(info =>
                    info.Name == formattedConfigKey);

            foreach (var module in CurrentAppConfiguration.Modules)
            {
                if (module.Settings.Exists(info => info.Name == formattedConfigKey))
                    return module.Settings.FirstOrDefault(info => info.Name == formattedConfigKey);

                foreach (var feature in module.Features)
                {
                    if (feature.Settings.Exists(info => info.Name == formattedConfigKey))
                        return feature.Settings.FirstOrDefault(info => info.Name == formattedConfigKey);
                }
            }
            return null;
        }

        /// <summary>
        /// The as-casts yield null when the setting is not the subclass for the requested type; for
        /// example, asking for Integer on a string setting returns null.
        /// </summary>
        private static object GetKeyValueFromSettingBasedOnType(ConfigurationSettingInfo configInfo, ConfigKeyType configKeyType, object defaultValue = default)
        {
            if (configInfo == null)
                throw new ArgumentNullException(nameof(configInfo), "Config Info should not be Null or Empty");
            switch (configKeyType)
            {
                case ConfigKeyType.Boolean:
                    return (configInfo as BooleanConfigurationSettingInfo)?.Value;
                case ConfigKeyType.String:
                    return (configInfo as StringConfigurationSettingInfo)?.Value;
                case ConfigKeyType.Color:
                    return (configInfo as ColorConfigurationSettingInfo)?.Value;
                case ConfigKeyType.Integer:
                    return (configInfo as IntegerConfigurationSettingInfo)?.Value;
                case ConfigKeyType.Decimal:
                    return (configInfo as DecimalConfigurationSettingInfo)?.Value;
                case ConfigKeyType.FontFamily:
                    return (configInfo as FontFamilyConfigurationSettingInfo)?.Value;
                case ConfigKeyType.Employee:
                    return (configInfo as EmployeeConfigurationSettingInfo)?.Value;
                default:
                    // Reached for ConfigKeyType values without a case; the caller's defaultValue
                    // wins, otherwise the raw setting is returned.
                    return defaultValue ?? configInfo;
            }


        }

        /// <summary>
        /// Plain static holders with no logic; nothing in this class reads or writes them, and
        /// GetConfigValue does not consult them.
        /// </summary>
        public static string BackgroundUrl { get; set; }
        public static string BackgroundUrlIPH5 { get; set; }
        public static string BackgroundUrlIPH6 { get; set; }
        public static string BackgroundUrlIPH6P { get; set; }
        public static string BackgroundUrlIPH4 { get; set; }
        public static string SplashUrlIPad { get; set; } 
        public static string SplashUrlIPH4 { get; set; } 
        public static string SplashUrlIPH5 { get; set; } 
        public static string SplashUrlIPH6 { get; set; } 
        public static string SplashUrlIPH6P { get; set; } 
        public static string DefaultCurrency { get; set; }
        public static string ProximityUuid { get; set; }

        /// <summary>
        /// Integer holders start at 0 and boolean holders at false until assigned.
        /// </summary>
        public static int SearchResults { get; set; }
        public static int MinimumSearchSymbols { get; set; }

        public static bool AskForEnrollment { get; set; }

        public static bool NotificationsPollingEnabled { get; set; }
        public static int NotificationsPollingInterval { get; set; }

        public static string ButtonsColor { get; set; }
        public static string SeparatorColor { get; set; }

        //Inventory
        public static bool Inventory_ScanningEnabled { get; set; }
        public static bool Inventory_CountingEnabled { get; set; }
        public static bool Inventory_ReceivingEnabled { get; set; }
        public static bool Inventory_PickingEnabled { get; set; }
        public static bool Inventory_ModuleEnabled { get; set; }
        public static int Inventory_DaysBack { get; set; }
        public static int Inventory_DaysForward { get; set; }
        public static bool Inventory_BlindCounting { get; set; }
        public static int Inventory_LastCountedDaysBack { get; set; }
        public static int Inventory_LastCountedWeeksBack { get; set; }
        public static int Inventory_LastCountedMonthsBack { get; set; }
        public static int Inventory_LastCountedYearsBack { get; set; }
        public static string Inventory_ItemReport { get; set; }
        public static string Inventory_BarcodeReport { get; set; }
        public static string Inventory_ReceivingLineReport { get; set; }
        public static string Inventory_PickingLineReport { get; set; }
        public static string Inventory_InventLocationFilter { get; set; }

    }
}
