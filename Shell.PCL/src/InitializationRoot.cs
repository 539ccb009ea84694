using Autofac;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;
using Model.Se;
using Model.Tools;
using Model.Types;
using PortableTools.MVVMHelpers.Services;
using Shell.PCL.Components;
using Shell.PCL.Controls;
using Shell.PCL.Pages;
using Shell.PCL.ViewModels;
using Xamarin.Forms;
using AppDomain.Abstractions;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Model;
using Model.Databases;
using Model.Interfaces;
using Model.Types.AppConfig;
using Model.ViewModels;
using PortableTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Shell.PCL
{
    /**
     * This is the root class of the mobile app.
     * Every initialization is done here.
     */

    public class InitializationRoot
    {
        /**
         * Autofac Container Builder
         */
        private static ContainerBuilder _iocContainerBuilder;

        /**
         * App main page
         */
        public ContentPage _mainPage;

        /**
         * This property check if main actual view is loaded
         */
        private bool _viewLoaded;

        /**
         * View model mangement instance
         */
        private SettingsViewModel _setVm;

        private EnrollLoginViewModel enrollLoginViewModel;

        /// <summary>
        /// pages needed to lunch
        /// </summary>
        private TheNavigationPage registerTime, timeSheet, historicDistance,
            absence;

        /**
         * This is predefined list of sync units which should run at app's startup.
         */
        public List<SyncUnit> AppStartupSyncUnits { get; set; } = new List<SyncUnit>();

        public static bool IsWindows10 { get; set; }

        public static bool ReInitializeIoCContainer()
        {
            // Returns false until an InitializationRoot has been constructed, because the builder
            // is only set by the constructor.
            if (_iocContainerBuilder == null)
                return false;
            try
            {
                // The new container is built from the seed context's registerer before the current
                // context is disposed, so a failure while building leaves the old context in place
                // and returns false.
                var r = ComponentsContainer.SeedContext.Resolve<IDependencyRegisterer>()
                    .RegisterDependencies().Build();
                ComponentsContainer.Context.Dispose();
                ComponentsContainer.Context = r;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public delegate void EnrollDelegate(string enrollment);

        public event EnrollDelegate PreEnroll;
        public event EventHandler AfterEnrolled;

        public Action AfterEnrolledAction { get; }

        public InitializationRoot(ContainerBuilder iocContainerBuilder, Action afterEnrolledAction = null)
        {
            _iocContainerBuilder = iocContainerBuilder;

            AfterEnrolledAction = afterEnrolledAction;

            // Removing the handler before adding it keeps OnAfterEnrolled attached once, so
            // AfterEnrolledAction runs a single time per AfterEnrolled event.
            AfterEnrolled -= OnAfterEnrolled;
            AfterEnrolled += OnAfterEnrolled;
        }

        private void OnPreEnroll(string enrollment)
        {
            ComponentsContainer.Context.Resolve<ISolrifenInitializer>().Initialize(enrollment);
        }

        private void OnAfterEnrolled(object sender, EventArgs e)
        {
            AfterEnrolledAction?.Invoke();
        }

        /**
         * App's main initialization method
         */
        public void Init()
        {
            // Started before the try block so connectivity tracking begins even if resolving the
            // view models fails.
            InitializeConnectivityStatusListener();

            try
            {
                _setVm = ComponentsContainer.Context.Resolve<SettingsViewModel>();
                enrollLoginViewModel = ComponentsContainer.Context.Resolve<EnrollLoginViewModel>();

                // LoadView returns without navigating unless this flag is set, so a failure
                // resolving the view models above leaves the splash logic inert.
                _viewLoaded = true;

                Xamarin.Forms.Application.Current.MainPage = new Splash();

                // A LoginViewModel message named "AfterEnrolled" is forwarded as the AfterEnrolled
                // event with null arguments.
                MessagingCenter.Subscribe<LoginViewModel>(this, "AfterEnrolled", (LoginViewModel view) =>
                {
                    AfterEnrolled?.Invoke(this, null);
                });
            }
            catch (Exception exception)
            {
                // ignored
            }
        }

        private async Task ExecuteDBsPreRequistes()
        {
            var assemblyWrapper = ComponentsContainer.Context.Resolve<IAssemblyWrapper>();

            // Every exported type whose lower-cased name ends in "db" in a non-dynamic assembly is
            // resolved and cast to BaseDB, so each such type must be registered and derive from
            // BaseDB or the cast throws.
            var dbs = assemblyWrapper.GetCurrentAssemblies().Where(bin => !assemblyWrapper.IsDynamic(bin))
                .SelectMany(assm => assm.ExportedTypes.Where(t => t.Name.ToLower().EndsWith("db")));

            foreach (var t in dbs)
                await ((BaseDB) ComponentsContainer.Context.Resolve(t)).CreateTablesAsync();
        }

        private void InitializeConnectivityStatusListener()
        {
            // Online status is resolved once at startup and then again on every connectivity
            // change; the handler is attached only after the first resolution finishes.
            Task.Run(async () =>
            {
                await Model.Tools.Tool.ResolveOnlineStatus();
                await Util.ResolveOnlineStatus();

                CrossConnectivity.Current.ConnectivityChanged += async (sender, args) =>
                {
                    await Model.Tools.Tool.ResolveOnlineStatus();
                    await Util.ResolveOnlineStatus();
                };
            });
        }

        private static AssemblyInitializer _assemblyInitializer = new AssemblyInitializer();

        /// <summary>
        /// async void: exceptions thrown after the first await are not observed by OnStart.
        /// </summary>
        private async void LoadView()
        {
            if (!_viewLoaded)
                return;

            var vmManager = ComponentsContainer.Context.Resolve<IViewModelManager>();

            var enrlPref = await _setVm.GetSettingsAsync(SettingsKey.EnrollNumber);
            var enrKey = _setVm.GetSettingsValue(SettingsKey.SolrifenEnrollmentKey);
            var forceEnroll = await _setVm.GetUserBoolPref("ForceEnroll");

            // Enrollment is required when no enroll number is stored, when it is stored as the
            // text "False", or when the ForceEnroll user preference is true; a null preference
            // counts as not forced.
            if (enrlPref == null || enrlPref.PrefValue == "False" || (forceEnroll.HasValue && forceEnroll.Value))
            {
                vmManager.NavigateToDestructive<EnrollmentViewModel>(null, null, false);
            }
            else
            {
                // When enrollment is stored but Solrifen is not yet initialized, initialization is
                // tried with the stored key; the second check sends the user back to enrollment if
                // that attempt did not initialize Solrifen.
                if (!Solrifen.IsInitialized)
                    OnPreEnroll(enrKey);

                if (Solrifen.IsInitialized)
                {
                    Model.Tools.Tool.EnrollmentId = enrKey;
                    vmManager.NavigateToDestructive<LoginViewModel>();
                }
                else
                {
                    vmManager.NavigateToDestructive<EnrollmentViewModel>(null, null, false);
                }
            }
        }

        /**
         * Called by the framework when app starts up on successful launch
         * Adding predefined syncunits in the list will immediately start sync on app startup
         */
        public void OnStart()
        {
            // Startup sync units are appended to the sync service's list, so calling OnStart again
            // adds them again.
            if (AppStartupSyncUnits?.Count > 0)
                ComponentsContainer.Context.Resolve<SynchronizeService>().SyncUnits.AddRange(AppStartupSyncUnits);

            if (Solrifen.IsInitialized)
                Solrifen.Log("Initialization Root OnStart", "Method Called at" + DateTime.Now.ToString(),
                    TimeSpan.FromSeconds(0), DeviceLogLevel.Information);

            LoadView();
        }


        /**
         * Called by the framework when the app is putting to sleep
         */
        public void OnSleep()
        {
        }

        /**
         * Called by framework when the app is resuming from sleep
         */
        public void OnResume()
        {
        }
    }
}
