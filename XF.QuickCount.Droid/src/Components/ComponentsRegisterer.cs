using System;
using Autofac;
using Elranex.Printing.ServiceCalls;
using Elranex.Printing.ServiceCalls.Droid.Clients;
using Model.BusinessLogic;
using Model.Databases;
using Model.Interfaces;
using Model.Se;
using Model.ViewModels;
using Model.WCF.Services;
using PortableTools.MVVMHelpers;
using PortableTools.MVVMHelpers.Services;
using PortableTools.MVVMHelpers.Services.Impl;
using Shell.PCL.UIComponents.ObjChooser;
using Shell.PCL.ViewModels;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Databases;
using XF.QuickCount.ServiceCalls.Interfaces;
using XF.QuickCount.ServiceCalls.Droid.Clients;
using XF.QuickCount.ViewModels.Common.Details;
using XF.QuickCount.ViewModels.Count;

namespace Model.Components
{
    /// <summary>
    /// The app's own components: view models, business logic, databases, services and WCF clients of the model, the
    /// shell and the app. The platform services come from InitializationRootDroid, the head's own from MainActivity.
    /// </summary>
    public static class ComponentsRegisterer
    {
        public static ContainerBuilder RegisterComponenets()
        {
            var builder = new ContainerBuilder();

            // View models and business logic: a new one per resolve, unless shared below.
            builder.RegisterAssemblyTypes(typeof(SettingsViewModel).Assembly, typeof(LoginViewModel).Assembly, typeof(CountViewModel).Assembly)
                .Where(t => t.Name.EndsWith("ViewModel") || t.Name.EndsWith("BusinessLogic"))
                .Except<InventoryPrintBusinessLogic>()
                .AsSelf();

            // Shared state: one instance for every page and service that uses it.
            foreach (var type in new[]
            {
                typeof(SettingsViewModel), typeof(SynchronizeService), typeof(MenuBusinessLogic), typeof(AnalyzerViewModel),
                typeof(LoginViewModel), typeof(ObjectChooserViewModel), typeof(InventoryDetailsViewModel),
                typeof(WmsLocationBusinessLogic), typeof(PrintingPreferencesBusinessLogic), typeof(PrintingDialogsPreferencesBusinessLogic)
            })
                builder.RegisterType(type).AsSelf().SingleInstance();

            foreach (var type in new[] { typeof(PrivateDB), typeof(PersonalDB), typeof(InventoryDb), typeof(EmployeeDb) })
                builder.RegisterType(type).AsSelf().As<BaseDB>().SingleInstance();

            builder.RegisterType<ViewModelManagerDefault>().As<IViewModelManager>().AsSelf().SingleInstance();
            builder.RegisterType<Model.Se.AzureWorker>().AsSelf();
            builder.RegisterType<LocateService>().As<ILocateService>();
            builder.RegisterType<Model.Se.GoogleGeocodingService>().As<IGeocodingService>();
            builder.RegisterType<GeoLocatorBackgroundService>().As<IAppLifecycle>().SingleInstance();

            builder.RegisterType<WcfInventoryClientAndroid>().As<WcfInventoryClient>();
            builder.RegisterType<WcfPrintingClientDroid>().As<WcfPrintingClient>();

            return builder;
        }
    }
}
