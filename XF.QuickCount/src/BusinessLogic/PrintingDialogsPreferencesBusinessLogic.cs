/*
 * Loads and saves the show/hide flag of each printing dialog preference as a per-user boolean
 * setting. It uses a SettingsViewModel resolved from the shared component container when the
 * object is constructed.
 */
using Autofac;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;
using Model.ViewModels;
using Shell.PCL.Components;
using System;
using System.Collections.Generic;
using XF.QuickCount.Model.DataModels;

namespace XF.QuickCount.BusinessLogic
{
    public class PrintingDialogsPreferencesBusinessLogic
    {
        private SettingsViewModel _settingsViewModel;

        public List<PrintingDialogPref> Preferences { get; set; }


        public PrintingDialogsPreferencesBusinessLogic()
        {
            _settingsViewModel = ComponentsContainer.Context.Resolve<SettingsViewModel>();
        }

        public async System.Threading.Tasks.Task LoadPreferences()
        {
            // Preferences must be assigned before this call, or the loop throws. Each preference
            // is loaded on its own, so a failure on one is logged with its name and the loop moves
            // on.
            foreach (var pref in Preferences)
            {
                try
                {
                    var value = await _settingsViewModel.GetUserBoolPref(pref.Name);
                    // A setting that has never been stored reads as hidden.
                    pref.Show = value.HasValue ? value.Value : false ;
                }
                catch (Exception e)
                {
                    Solrifen.Log($"{pref.Name}\n\n{e.Message}", e);
                }
            }
        }

        public async System.Threading.Tasks.Task SavePreference(PrintingDialogPref e)
        {
            try
            {
                // Save errors are logged and not rethrown, so the caller is not told that the save
                // failed.
                await _settingsViewModel.SaveUserBoolPref(e.Name, e.Show);
            }
            catch(Exception ex)
            {
                Solrifen.Log(ex.Message, ex);
            }

        }
    }
}
