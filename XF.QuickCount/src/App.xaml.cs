/*
 * Sets up and runs the app's lifecycle: the constructor builds the shell's initialization root
 * from the supplied Autofac builder, then merges in the shell's default styles and images. The
 * root receives a callback that registers two synchronization units. On start, sleep and resume,
 * every registered IAppLifecycle component is notified before the same event is passed to the
 * shell root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Autofac;
using SOLRIFEN;
using SOLRIFEN.Tools;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Model.Se;
using Model.Tools;
using PortableTools.MVVMHelpers;
using Shell.PCL;
using Shell.PCL.Components;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XF.QuickCount.BusinessLogic;

namespace XF.QuickCount
{
    public partial class App : Application
    {
        /// <summary>
        /// Created in the constructor and used by every lifecycle override, so those overrides
        /// depend on the constructor having run first.
        /// </summary>
        private InitializationRoot _shellRoot;

        public App(ContainerBuilder builder)
        {
            InitializeComponent();

            // With this handler, a server certificate is accepted only when the platform reports
            // no SSL policy errors; outgoing requests are limited to TLS 1.2 by the next line.
            ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, errors) => errors == SslPolicyErrors.None;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // InitializeSyncUnits is handed over as a callback rather than called here, so the
            // units are registered whenever the root invokes it.
            _shellRoot = new InitializationRoot(builder, InitializeSyncUnits);
            _shellRoot.Init();

            var defaultStyles = new Shell.PCL.Styles.DefaultStyles();
            // The filter leaves out keys already in the app's own Resources, so entries defined in
            // App.xaml take precedence and Add never meets a duplicate key.
            var styles = defaultStyles.Resources.Where(resource => !Resources.Keys.Contains(resource.Key));
            var defaultResources = new Shell.PCL.DefaultResources.ImageResources();
            var images = defaultResources.Resources.Where(resource => !Resources.Keys.Contains(resource.Key));

            styles.ForEach(r => Resources.Add(r.Key, r.Value));
            images.ForEach(r => Resources.Add(r.Key, r.Value));

        }

        /// <summary>
        /// Resolves services from the shared container, so it works only once that container
        /// exists; the WMS locations unit is added before the printing unit, and both keep
        /// IgnoreDate false.
        /// </summary>
        private void InitializeSyncUnits()
        {
            try
            {
                var syncService = ComponentsContainer.Context.Resolve<SynchronizeService>();
                var wmsLocationBusinessLogic = ComponentsContainer.Context.Resolve<WmsLocationBusinessLogic>();
                var printingPreferencesBusinessLogic = ComponentsContainer.Context.Resolve<PrintingPreferencesBusinessLogic>();

                var wmsLocationsUnit = new SyncUnit  { Name = TranslationService.Translated("Syncing WMSLocations Started") };
                wmsLocationsUnit.ActionToExecute = wmsLocationBusinessLogic.StartSyncLocations;
                wmsLocationsUnit.IgnoreDate = false;
                syncService.SyncUnits.Add(wmsLocationsUnit);

                var printingUnit = new SyncUnit() { Name = TranslationService.Translated("Syncing Printing") };
                printingUnit.ActionToExecute = printingPreferencesBusinessLogic.StartInitializationTask;
                printingUnit.IgnoreDate = false;
                syncService.SyncUnits.Add(printingUnit);
            }
            catch (Exception )
            {

                throw;
            }

        }

        protected override void OnStart()
        {
            // Handle when your app starts
            AppCenter.Start("android=00000000-0000-0000-0000-000000000000;",
                typeof(Analytics), typeof(Crashes));

            // The parts that run while the app runs (GPS tracking) start with it, as on a resume.
            foreach (var unit in ComponentsContainer.Context.Resolve<IEnumerable<IAppLifecycle>>())
                unit.OnAppResume();

            _shellRoot.OnStart();
        }

        protected override void OnSleep()
        {
            base.OnSleep();

            // The components are resolved again on each call instead of being cached.
            var sleepingUnits = ComponentsContainer.Context.Resolve<IEnumerable<IAppLifecycle>>();

            foreach (var unit in sleepingUnits)
            {
                unit.OnAppSleep();
            }

            _shellRoot.OnSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The same IAppLifecycle components as in OnSleep are told to resume before the shell
            // root resumes.
            var sleepingUnits = ComponentsContainer.Context.Resolve<IEnumerable<IAppLifecycle>>();

            foreach (var unit in sleepingUnits)
            {
                unit.OnAppResume();
            }

            _shellRoot.OnResume();
        }
    }
}
