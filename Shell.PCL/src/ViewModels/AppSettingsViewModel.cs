/*
 * Collects the configuration settings that clients may override and shows them grouped under
 * section headings for editing. On save it writes each one back as a user preference through
 * SettingsViewModel. Settings come from Tool.AppConfiguration in a fixed order: global settings,
 * global theme settings, then each module's settings and theme settings, followed by each of that
 * module's features. Each setting is wrapped in a SettingsItemModel that carries its heading and
 * the key prefix used when saving. Init must run before SaveCommand exists. HandleLinesChanged
 * rebuilds AppSettingsGroups from Items, and HandleSave writes Items on a background task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using Model.Interfaces;
using Model.Tools;
using Model.Types;
using Model.Types.AppConfig;
using Model.ViewModels;
using PortableTools.MVVMHelpers;
using Xamarin.Forms;
using System.Windows.Input;

namespace Shell.PCL.ViewModels
{
    public class AppSettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives the save calls, one per setting, keyed by the item's KeyPrefix and the setting
        /// name.
        /// </summary>
        private SettingsViewModel _setVM;
        private IAppConfigService _appSrv;
        /// <summary>
        /// Flat list in load order; it is the source for the grouped view and for saving.
        /// </summary>
        private List<SettingsItemModel> _items;
        private ObservableCollection<AppSettingsGroup<SettingsItemModel>>
            _appSettingsGroups;
        private bool _isSaving;

        public List<SettingsItemModel> Items
        {
            get
            {
                return _items;
            }
            set
            {
                // This is a reference comparison for lists, so assigning a new list always
                // regroups, even one with equal contents.
                if (Equals(Items, value))
                    return;
                _items = value;
                OnPropertyChanged(); 
				// Regrouping on each assignment keeps AppSettingsGroups in step with a replaced
				// list. It does not fire for AddRange on the current list, so the loader regroups
				// itself.
				HandleLinesChanged();
            } 
        }

        /// <summary>
        /// One group per distinct Section, in the order each section first appears in Items.
        /// </summary>
        public ObservableCollection<AppSettingsGroup<SettingsItemModel>> AppSettingsGroups
        {
            get
            {
                return _appSettingsGroups;
            }
            set
            {
                if (Equals(AppSettingsGroups, value))
                    return;
                _appSettingsGroups = value;
                OnPropertyChanged();
            }
        }

        public bool IsSaving
        {
            get
            {
                return _isSaving;
            }
            set
            {
                if (_isSaving == value)
                    return;
                _isSaving = value;
                OnPropertyChanged();
                // The bound Save button reads the new can-execute state.
                Device.BeginInvokeOnMainThread(() => (SaveCommand as Command)?.ChangeCanExecute());
            }
        }

        /// <summary>
        /// Null until Init runs, so a view bound before Init has no command.
        /// </summary>
        public ICommand SaveCommand { get; set; }    

        public AppSettingsViewModel(SettingsViewModel setVM, IAppConfigService appSrv)
            : base()
        {
            _setVM = setVM;
            _appSrv = appSrv;
        }              

        /// <summary>
        /// The command is created before the configuration check, so Save exists even when there is
        /// nothing to load. HandleSave then returns at once because Items is null.
        /// </summary>
        public override void Init(params object[] args)
        {
            base.Init(args);

            // While a save runs, can-execute is false, so a bound button is disabled.
            SaveCommand = new Command(HandleSave, () => !IsSaving);

            if (Tool.AppConfiguration == null)
                return;

            LoadSettingsFromAppConfiguration();
        }

        void LoadSettingsFromAppConfiguration()
        {
            var appConfig = Tool.AppConfiguration;

            // Items is assigned before the AddRange calls below. Its setter therefore groups an
            // empty list, and the real grouping happens at the end of this method.
            Items = new List<SettingsItemModel>();

            //globalsettings
            if (appConfig.Settings.Any(i => i.AllowOverrideOnClient))
            {
                // Only settings with AllowOverrideOnClient appear. The Any check skips building a
                // sequence when none qualify, and leaves Items unchanged.
                var globalSettings =
                    appConfig.Settings.Where(i => i.AllowOverrideOnClient)
                        .Select(
                            set =>
                                new SettingsItemModel()
                                {
                                    Section = "Global App Settings",
                                    Config = set,
                                    KeyPrefix = $"Settings"
                                });
                Items.AddRange(globalSettings);
            }

            if (appConfig.ThemeSettings.Any(i => i.AllowOverrideOnClient))
            {
                var globalThemeSettings =
                    appConfig.ThemeSettings.Where(
                        i => i.AllowOverrideOnClient)
                        .Select(
                            set =>
                                new SettingsItemModel()
                                {
                                    Section = "Global Theme Settings",
                                    Config = set,
                                    KeyPrefix = $"Theme"
                                });
                Items.AddRange(globalThemeSettings);
            }

            // Modules and Features are checked for null, but each Settings and ThemeSettings
            // collection is enumerated without a check.
            if (appConfig.Modules != null && appConfig.Modules.Count > 0)
            {
                foreach (var module in appConfig.Modules)
                {
                    if (module.Settings.Any(i => i.AllowOverrideOnClient))
                    {
                        var moduleSettings =
                            module.Settings.Where(
                                i => i.AllowOverrideOnClient)
                                .Select(
                                    set =>
                                        new SettingsItemModel()
                                        {
                                            Section =
                                                $"{module.Name} Settings",
                                            Config = set,
                                            KeyPrefix =
                                                $"{module.Name}.Settings"
                                        });
                        Items.AddRange(moduleSettings);
                    }

                    if (module.ThemeSettings.Any(i => i.AllowOverrideOnClient))
                    {
                        var moduleThemeSettings =
                            module.ThemeSettings.Where(
                                i => i.AllowOverrideOnClient)
                                .Select(
                                    set =>
                                        new SettingsItemModel()
                                        {
                                            Section =
                                                $"{module.Name} Theme Settings",
                                            Config = set,
                                            KeyPrefix = $"{module.Name}.Theme"
                                        });
                        Items.AddRange(moduleThemeSettings);
                    }

                    if (module.Features != null && module.Features.Count > 0)
                    {
                        foreach (var feature in module.Features)
                        {
                            if (
                                feature.Settings.Any(i => i.AllowOverrideOnClient))
                            {
                                var featureSettings =
                                    feature.Settings.Where(
                                        i => i.AllowOverrideOnClient)
                                        .Select(
                                            set =>
                                                new SettingsItemModel()
                                                {
                                                    Section =
                                                        $"{feature.Name} Settings",
                                                    Config = set,
                                                    KeyPrefix =
                                                        $"{module.Name}.{feature.Name}.Settings"
                                                });
                                Items.AddRange(featureSettings);
                            }

                            if (
                                feature.ThemeSettings.Any(
                                    i => i.AllowOverrideOnClient))
                            {
                                var featureThemeSettings =
                                    feature.ThemeSettings.Where(
                                        i => i.AllowOverrideOnClient)
                                        .Select(
                                            set =>
                                                new SettingsItemModel()
                                                {
                                                    Section =
                                                        $"{feature.Name} Theme Settings",
                                                    Config = set,
                                                    KeyPrefix =
                                                        $"{module.Name}.{feature.Name}.Theme"
                                                });
                                Items.AddRange(featureThemeSettings);
                            }
                        }
                    }                    
                }                
                
            }
            // Needed because the AddRange calls above change the list in place and do not go
            // through the Items setter.
            HandleLinesChanged();
        }

		void HandleLinesChanged()
        {
			// An empty or null list yields an empty collection instead of null, so the bound list
			// is cleared.
			if (Items == null || Items.Count <= 0)
            {
                AppSettingsGroups =
                    new ObservableCollection<AppSettingsGroup<SettingsItemModel>>();
                return;
            }

            List<AppSettingsGroup<SettingsItemModel>> appSettingsGroups =
                new List<AppSettingsGroup<SettingsItemModel>>();

			// GroupBy keeps the order in which each section first appears. The headings therefore
			// follow load order: global, theme, then modules and features.
			var groups = Items.GroupBy(l => l.Section);
            
            foreach (var group in groups)
            {
                if (group.Count() > 0)
                {
                    var item =
                        new AppSettingsGroup<SettingsItemModel>();
                    // The group copies the items but not the objects, so edits in the UI change
                    // the same Config instances that HandleSave reads.
                    item.AddRange(group.ToList());
                    item.Heading = group.Key;
                    appSettingsGroups.Add(item);
                }
            }
            // Replacing the whole collection raises a single change notification instead of one
            // per group.
            AppSettingsGroups =
                new ObservableCollection<AppSettingsGroup<Model.Types.SettingsItemModel>>(appSettingsGroups);
        }
		
		/// <summary>
		/// Each Config type is matched to a typed save call. String and color values both go
		/// through SaveUserStringPref. Config types not listed here are skipped silently.
		/// </summary>
		void HandleSave()
        {
            if (Items == null || Items.Count <= 0)
            {
                return;
            }

            // This blocks a second save while one is running. IsSaving is set before the task
            // starts, so a second call finds it set.
            if (IsSaving)
                return;

            // Set before the task starts, so a second tap sees it and returns at once.
            IsSaving = true;
            ShowLoadingIndicator("Saving...");
            // Task.Run is not awaited, so HandleSave returns at once, and completion is signalled
            // only by IsSaving going back to false.
            Task.Run(
                async () =>
                {
                    try
                    {
                        // Settings are saved one at a time in Items order. The first exception
                        // stops the loop, so later settings and SetAppConfigValues are skipped for
                        // that save.
                        foreach (var setting in Items)
                        {
                            if ((setting.Config is StringConfigurationSettingInfo))
                            {
                                StringConfigurationSettingInfo s =
                                    (StringConfigurationSettingInfo)
                                        setting.Config;
                                await
                                    _setVM.SaveUserStringPref(
                                        $"{setting.KeyPrefix}.{s.Name}",
                                        s.Value);
                            }
                            else if ((setting.Config is IntegerConfigurationSettingInfo))
                            {
                                IntegerConfigurationSettingInfo s =
                                    (IntegerConfigurationSettingInfo)
                                        setting.Config;
                                await
                                    _setVM.SaveUserLongPref(
                                        $"{setting.KeyPrefix}.{s.Name}",
                                        s.Value.Value);
                            }
                            else if ((setting.Config is DecimalConfigurationSettingInfo))
                            {
                                DecimalConfigurationSettingInfo s =
                                    (DecimalConfigurationSettingInfo)
                                        setting.Config;
                                await
                                    _setVM.SaveUserDecimalPref(
                                        $"{setting.KeyPrefix}.{s.Name}",
                                        s.Value.Value);
                            }
                            else if ((setting.Config is ColorConfigurationSettingInfo))
                            {
                                ColorConfigurationSettingInfo s =
                                    (ColorConfigurationSettingInfo)
                                        setting.Config;
                                await
                                    _setVM.SaveUserStringPref(
                                        $"{setting.KeyPrefix}.{s.Name}",
                                        s.Value);
                            }
                            else if ((setting.Config is BooleanConfigurationSettingInfo))
                            {
                                BooleanConfigurationSettingInfo s =
                                    (BooleanConfigurationSettingInfo)
                                        setting.Config;
                                await
                                    _setVM.SaveUserBoolPref(
                                        $"{setting.KeyPrefix}.{s.Name}",
                                        s.Value.Value);
                            }
                        }
                        // Runs only after every preference has been written without an exception.
                        await AppConfigCommon.SetAppConfigValues();
                    }
                    catch (Exception ex)
                    {
                        ShowErrorAlert(ex.Message, "Error");
                    }
                    // This sits after the try/catch, so the indicator is hidden and saving is
                    // re-enabled on both the success path and the error path.
                    HideLoadingIndicator();
                    IsSaving = false;
                });
        }
    }

    /// <summary>
    /// A List subclass with a heading, which suits grouped list binding where each group is itself
    /// the item collection.
    /// </summary>
    public class AppSettingsGroup<T> : List<T>
    {
        public string Heading { get; set; }

        /// <summary>
        /// Returns the group itself rather than a copy, so bindings to Lines see the same items.
        /// </summary>
        public List<T> Lines 
        {
            get {
                return this;
            }
        }
    }
}
