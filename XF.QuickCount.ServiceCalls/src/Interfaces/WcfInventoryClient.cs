/*
 * Returns one inventory service per client instance. The first call builds it through the subclass
 * factory from the stored inventory service address and the shared service header, and later calls
 * reuse the cached result.
 */
using System;
using System.ServiceModel;
using Autofac;
using SOLRIFEN;
using SOLRIFEN.WCF.Tools;
using Model.Types;
using Model.ViewModels;
using Shell.PCL.Components;

namespace XF.QuickCount.ServiceCalls.Interfaces {
    public abstract class WcfInventoryClient {
        IWcfInventoryService _service;

        protected abstract IWcfInventoryService CreateDefault(ElranexServiceHeader elranexServiceHeader, string location, int portNo = 80);

        public IWcfInventoryService CreateInventoryService() {
            if (_service != null) {
                return _service;
            }

            var settingsViewModel = ComponentsContainer.Context.Resolve<SettingsViewModel>();
            var address = settingsViewModel.GetSettings(SettingsKey.InventoryWcfService);
            // A missing setting or an empty value both throw before anything is cached, so the
            // next call looks the address up again.
            if (string.IsNullOrEmpty(address?.PrefValue)) {
                throw new ArgumentNullException("We couldn't find a URL for " + SettingsKey.InventoryWcfService.ToString() + ".\nYou might need to reenroll.");
            }

            // The port is omitted here, so the factory receives its default of 80.
            _service = CreateDefault(Solrifen.ServiceHeader, address.PrefValue);
            return _service;
        }
    }
}
