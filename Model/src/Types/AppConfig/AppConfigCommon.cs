/*
 * Applies the enrollment application configuration to the static AppConfig values.
 * SetAppConfigValues is the entry point. With no configuration, it writes hard-coded general
 * defaults. Otherwise SetUserValues first writes stored user preferences into the overridable
 * settings of the app, its modules and their features, changing those config objects in place.
 * Theme and general values are then read from the updated config into AppConfig. Preferences come
 * from a SettingsViewModel that is resolved once from the Autofac container.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using Model.Tools;
using Model.ViewModels;
using Shell.PCL.Components;
using Client = SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;

namespace Model.Types.AppConfig
{
  public class AppConfigCommon
  {
    /// <summary>
    /// This runs in the type initializer the first time the class is used, so the container must
    /// already be built. If Resolve throws, the type initializer fails and every later use of this
    /// class throws too.
    /// </summary>
    private static SettingsViewModel _setVM = ComponentsContainer.Context.Resolve<SettingsViewModel>();

    public static void SetDefaultValues()
    {
      SetDefaultGeneralValues();
    }

    /// <summary>
    /// Requires Tool.AppConfiguration to be non-null, which SetAppConfigValues checks before
    /// calling this. Every Settings, ThemeSettings, Modules and Features list must also be
    /// non-null, because ReturnElemetsFromConfig calls Where on each list and a foreach over a null
    /// list throws.
    /// </summary>
    public static async Task SetUserValues()
    {
      Client.ApplicationConfigurationInfo config = Tool.AppConfiguration;

      await ReturnElemetsFromConfig(config.Settings, "Settings");
      await ReturnElemetsFromConfig(config.ThemeSettings, "Theme");

      foreach (Client.ModuleConfigurationInfo mod in config.Modules)
      {
        await ReturnElemetsFromConfig(mod.Settings, mod.Name + ".Settings");
        await ReturnElemetsFromConfig(mod.ThemeSettings, mod.Name + ".Theme");

        foreach (Client.FeatureConfigurationInfo feature in mod.Features)
        {
          // Keys nest by level; for example, module "Sales", feature "Quotes" and setting "Show
          // totals" give "Sales.Quotes.Settings.Show totals".
          await ReturnElemetsFromConfig(feature.Settings, mod.Name + "." + feature.Name + ".Settings");
          await ReturnElemetsFromConfig(feature.ThemeSettings, mod.Name + "." + feature.Name + ".Theme");
        }
      }
    }

    /// <summary>
    /// For each setting the client may override, this looks up the stored preference matching its
    /// Type under keyPrefix plus the setting name, and copies that value into the setting. The Type
    /// strings are matched case-sensitively, and a Type that matches none of the branches keeps its
    /// value. The Type string must agree with the runtime subclass, because the "as" cast below
    /// yields null otherwise.
    /// </summary>
    public static async Task ReturnElemetsFromConfig(System.Collections.Generic.List<ConfigurationSettingInfo> settings, string keyPrefix)
    {
      foreach (ConfigurationSettingInfo el in settings.Where(i => i.AllowOverrideOnClient).ToList())
      {
        if (el.Type == "Boolean")
        {
          string key = keyPrefix + "." + el.Name;
          UserBoolPref userPref = await _setVM.GetUserBoolPref(key);

          // ForceOverrideOnClient makes the server value win over a stored preference for this one
          // pass.
          if (userPref.HasValue && (!(el.ForceOverrideOnClient)))
          {
            ((el as BooleanConfigurationSettingInfo).Value) = userPref.Value;
          }

        }
        if (el.Type == "String")
        {
          string key = keyPrefix + "." + el.Name;
          UserStringPref userPref = await _setVM.GetUserStringPref(key);

          if (userPref.HasValue && (!(el.ForceOverrideOnClient)))
          {
            ((el as StringConfigurationSettingInfo).Value) = userPref.Value;
          }

        }
        // Color, FontFamily and Employee settings are all read from string preferences, the same
        // as String settings.
        if (el.Type == "Color")
        {
          string key = keyPrefix + "." + el.Name;
          UserStringPref userPref = await _setVM.GetUserStringPref(key);

          if (userPref.HasValue && (!(el.ForceOverrideOnClient)))
          {
            ((el as ColorConfigurationSettingInfo).Value) = userPref.Value;
          }

        }
        if (el.Type == "Integer")
        {
          string key = keyPrefix + "." + el.Name;
          // Integer settings use the long-typed preference.
          UserLongPref userPref = await _setVM.GetUserLongPref(key);

          if (userPref.HasValue && (!(el.ForceOverrideOnClient)))
          {
            ((el as IntegerConfigurationSettingInfo).Value) = userPref.Value;
          }

        }
        if (el.Type == "Decimal")
        {
          string key = keyPrefix + "." + el.Name;
          UserDecimalPref userPref = await _setVM.GetUserDecimalPref(key);

          if (userPref.HasValue && (!(el.ForceOverrideOnClient)))
          {
            ((el as DecimalConfigurationSettingInfo).Value) = userPref.Value;
          }

        }
        if (el.Type == "FontFamily")
        {
          string key = keyPrefix + "." + el.Name;
          UserStringPref userPref = await _setVM.GetUserStringPref(key);

          if (userPref.HasValue && (!(el.ForceOverrideOnClient)))
          {
            ((el as FontFamilyConfigurationSettingInfo).Value) = userPref.Value;
          }

        }
        if (el.Type == "Employee")
        {
          string key = keyPrefix + "." + el.Name;
          UserStringPref userPref = await _setVM.GetUserStringPref(key);

          if (userPref.HasValue && (!(el.ForceOverrideOnClient)))
          {
            ((el as EmployeeConfigurationSettingInfo).Value) = userPref.Value;
          }

        }

        // The flag is cleared in memory for every overridable setting, even one with an unmatched
        // Type. For example, with the flag set and a stored value of false, the first pass keeps
        // the server value and a second pass over the same object applies false.
        el.ForceOverrideOnClient = false;
      }
    }

    public static async Task SetAppConfigValues()
    {
      // Only the general values are reset here, so the background, splash and ProximityUuid values
      // keep whatever they held before.
      if (Tool.AppConfiguration == null)
      {
        SetDefaultValues();
        return;
      }

      // User preferences go in first, so the theme and general reads below see the overridden
      // values, including overrides saved under keys like "Theme.Button Color".
      await SetUserValues();

      // A theme entry that is absent gives the default "", so the image URLs become empty strings.
      AppConfig.BackgroundUrlIPH4 = GetThemeSettingValue("Background Url IPhone 4");
      AppConfig.BackgroundUrlIPH5 = GetThemeSettingValue("Background Url IPhone 5");
      AppConfig.BackgroundUrlIPH6 = GetThemeSettingValue("Background Url IPhone 6");
      AppConfig.BackgroundUrlIPH6P = GetThemeSettingValue("Background Url IPhone 6+");
      AppConfig.BackgroundUrl = GetThemeSettingValue("Background Url IPad");

      AppConfig.SplashUrlIPH4 = GetThemeSettingValue("Splash Image Url IPhone 4");
      AppConfig.SplashUrlIPH5 = GetThemeSettingValue("Splash Image Url IPhone 5");
      AppConfig.SplashUrlIPH6 = GetThemeSettingValue("Splash Image Url IPhone 6");
      AppConfig.SplashUrlIPH6P = GetThemeSettingValue("Splash Image Url IPhone 6+");
      AppConfig.SplashUrlIPad = GetThemeSettingValue("Splash Image Url IPad");
      AppConfig.SeparatorColor = GetThemeSettingValue("Separator Color", "#6495ED");
      AppConfig.ButtonsColor = GetThemeSettingValue("Button Color", "#008000");

      // Awaited, so the general settings, and saving ForceEnroll, are done when this method returns.
      await SetGeneraltSettings();
    }

    /// <summary>
    /// ProximityUuid and the theme URLs are not set here.
    /// </summary>
    public static void SetDefaultGeneralValues()
    {
      AppConfig.AskForEnrollment = false;
      AppConfig.DefaultCurrency = null;
      AppConfig.MinimumSearchSymbols = 4;
      AppConfig.NotificationsPollingInterval = 300;
      AppConfig.NotificationsPollingEnabled = false;
      AppConfig.SearchResults = 100;
      AppConfig.ButtonsColor = "#008000";
      AppConfig.SeparatorColor = "#6495ED";
    }

    /// <summary>
    /// Falls back to the defaults when Settings is null or empty. Otherwise each setting name that
    /// is missing takes the default passed with it.
    /// </summary>
    private static async Task SetGeneraltSettings()
    {
      if (Tool.AppConfiguration == null || Tool.AppConfiguration.Settings == null || !Tool.AppConfiguration.Settings.Any())
      {
        SetDefaultGeneralValues();
        return;
      }

      AppConfig.AskForEnrollment = GetSettingValue("Ask for enrollment", false);
      // Saved under a fixed key without a prefix, which differs from the "Settings.<name>" key
      // form that ReturnElemetsFromConfig reads.
      await _setVM.SaveUserBoolPref("ForceEnroll", AppConfig.AskForEnrollment);
      // DefaultCurrency is null only when the setting is absent or is not a string setting. A
      // present setting with a null Value gives "".
      AppConfig.DefaultCurrency = GetSettingValue("Default currency", (string)null);

      AppConfig.ProximityUuid = GetSettingValue("ProximityUuid", (string)null);

      // The int literal binds to the long overload. In an unchecked context the cast keeps the low
      // 32 bits, so 4294967396 becomes 100.
      AppConfig.SearchResults = (int)GetSettingValue("Search result", 100);

      AppConfig.MinimumSearchSymbols = (int)GetSettingValue("Minimum symbols to search", 4);

      AppConfig.NotificationsPollingInterval = (int)GetSettingValue("Notifications Polling interval", 300);
      AppConfig.NotificationsPollingEnabled = GetSettingValue("Notifications polling enabled", false);
    }

    private static string GetThemeSettingValue(string themeSettingName, string defaultValue = "")
    {
      // Takes the first theme entry whose name matches, ignoring case under the current culture.
      // If that entry is not a StringConfigurationSettingInfo, the default is returned even when a
      // later entry is.
      StringConfigurationSettingInfo themeSetting = Tool.AppConfiguration.ThemeSettings.FirstOrDefault(i => i.Name.Equals(themeSettingName, StringComparison.CurrentCultureIgnoreCase)) as StringConfigurationSettingInfo;
      if (themeSetting != null)
      {
        // A matching entry whose Value is null gives "" instead of the default, so "Separator
        // Color" with a null Value yields "" rather than "#6495ED".
        return themeSetting.Value ?? string.Empty;
      }
      return defaultValue;
    }

    /// <summary>
    /// The list to search is the one passed in setting, or the app Settings when setting is null. A
    /// matching Boolean entry with a null Value returns false, whatever the default.
    /// </summary>
    private static bool GetSettingValue(string settingName, bool defaultValue = false, System.Collections.Generic.IList<ConfigurationSettingInfo> setting = null)
    {
      if (((setting ?? Tool.AppConfiguration.Settings).FirstOrDefault(i => i.Name.Equals(settingName, StringComparison.CurrentCultureIgnoreCase)) as BooleanConfigurationSettingInfo) != null)
      {
        return ((setting ?? Tool.AppConfiguration.Settings).FirstOrDefault(i => i.Name.Equals(settingName, StringComparison.CurrentCultureIgnoreCase)) as BooleanConfigurationSettingInfo).Value ?? false;
      }
      else
      {
        return defaultValue;
      }

    }

    /// <summary>
    /// A matching Integer entry with a null Value returns 0 instead of defaultValue, so "Search
    /// result" present with no value makes SearchResults 0.
    /// </summary>
    private static long GetSettingValue(string settingName, long defaultValue = 0, System.Collections.Generic.IList<ConfigurationSettingInfo> setting = null)
    {
      if (((setting ?? Tool.AppConfiguration.Settings).FirstOrDefault(i => i.Name.Equals(settingName, StringComparison.CurrentCultureIgnoreCase)) as IntegerConfigurationSettingInfo) != null)
      {
        return (((setting ?? Tool.AppConfiguration.Settings).FirstOrDefault(i => i.Name.Equals(settingName, StringComparison.CurrentCultureIgnoreCase)) as IntegerConfigurationSettingInfo).Value) ?? 0;
      }
      else
      {
        return defaultValue;
      }
    }

    /// <summary>
    /// Returns "" rather than the default for a matching string entry whose Value is null.
    /// </summary>
    private static string GetSettingValue(string settingName, string defaultValue = "", System.Collections.Generic.IList<ConfigurationSettingInfo> setting = null)
    {
      StringConfigurationSettingInfo stringSetting = (setting ?? Tool.AppConfiguration.Settings).FirstOrDefault(i => i.Name.Equals(settingName, StringComparison.CurrentCultureIgnoreCase)) as StringConfigurationSettingInfo;
      if (stringSetting != null)
      {
        return stringSetting.Value ?? string.Empty;
      }
      return defaultValue;
    }
  }
}
