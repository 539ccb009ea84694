/*
 * Supplies a print service proxy that is created on first use from a stored server URL setting and
 * then reused. The first GetPrintService call resolves settings from the component container,
 * reads the URL, and passes it with the global service header to the subclass's CreateDefault;
 * later calls return the cached instance.
 */
using System;
using Autofac;
using Model;
using Model.Types;
using Model.ViewModels;
using Elranex.Printing.ServiceCalls.Interface;
using Shell.PCL.Components;

namespace Elranex.Printing.ServiceCalls
{
    public abstract class WcfPrintingClient
    {
        private IWcfPrintService _service;        

        protected abstract IWcfPrintService CreateDefault(SOLRIFEN.WCF.Tools.ElranexServiceHeader elranexServiceHeader,
                                                          string location,
                                                          int portNo = 80);



        public IWcfPrintService GetPrintService()
        {
            if (_service != null)
            {
                return _service;
            }

            var settingsViewModel = ComponentsContainer.Context.Resolve<SettingsViewModel>();

            Preference printReportsToServerUrlPreference = settingsViewModel.GetSettings(SettingsKey.PrintReportsToServerWcfUrl);

            // A missing preference and an empty value both throw here, and nothing is cached, so
            // the next call tries again.
            if (string.IsNullOrEmpty(printReportsToServerUrlPreference?.PrefValue))
            {
                throw new ArgumentNullException("We couldn't find a URL for " + SettingsKey.PrintReportsToServerWcfUrl.ToString() + ".\nYou might need to reenroll.");
            }

            _service = CreateDefault(SOLRIFEN.Solrifen.ServiceHeader, printReportsToServerUrlPreference.PrefValue, 80);

            return _service;
        }
    }
}
