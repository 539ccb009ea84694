/*
 * Android entry activity that starts the Xamarin.Forms app and hosts it. OnCreate sets the tab and
 * toolbar layouts, hooks an unhandled-exception handler and initializes the maps, Forms,
 * Essentials and dialog libraries. It then builds two Autofac containers. A seed container exposes
 * this activity as IDependencyRegisterer. The main container comes from RegisterDependencies,
 * which also creates the shell root whose pause and resume calls follow the activity lifecycle.
 * After the app loads, the Bluetooth admin permission is checked and requested on the main thread.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Autofac;
using CustomRenderers.Droid.CustomMap;
using Microsoft.AppCenter.Analytics;
using Model.Components;
using Model.Helpers;
using Model.Print;
using Elranex.Printing.ServiceCalls.Droid.Services;
using Elranex.Printing.ServiceCalls.Interface;
using Shell.Droid;
using Shell.Droid.Factories;
using Shell.PCL;
using Shell.PCL.Components;
using Shell.PCL.Factories;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Droid.Helpers;
using XF.QuickCount.Views.Barcode;

namespace XF.QuickCount.Droid
{
    [Activity
        (
            Theme = "@style/MainTheme",
            ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.UiMode | global::Android.Content.PM.ConfigChanges.ScreenLayout | global::Android.Content.PM.ConfigChanges.SmallestScreenSize,
            ScreenOrientation = ScreenOrientation.Portrait
        )
    ]
    public class MainActivity
        : FormsAppCompatActivity
        , IDependencyRegisterer
    {
        private InitializationRootDroid _shellRoot;

        protected override void OnCreate(
            Bundle savedInstanceState)
        {
            // Both layout resources must be set before base.OnCreate, which builds the Forms tab
            // bar and toolbar from them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            System.AppDomain currentDomain = System.AppDomain.CurrentDomain;
            // Removing the handler before adding it stops this instance from being subscribed
            // twice if OnCreate runs again.
            currentDomain.UnhandledException -= HandleExceptions;
            currentDomain.UnhandledException += HandleExceptions;

            TKGoogleMaps.Init(this, savedInstanceState);
            // Experimental flags take effect only when set before Forms.Init.
            Forms.SetFlags("SwipeView_Experimental", "Expander_Experimental", "MediaElement_Experimental");

            // Essentials must be initialized before the permission calls below and before
            // RegisterDependencies reads Platform.CurrentActivity.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);
            UserDialogs.Init(this);

            // Through this seed container, other code can reach the activity's
            // RegisterDependencies and rebuild the main registrations.
            var mainSeedContext = new ContainerBuilder();
            mainSeedContext.RegisterInstance(this)
                .As<IDependencyRegisterer>()
                .SingleInstance();
            ComponentsContainer.SeedContext = mainSeedContext.Build();

            // RegisterDependencies also creates and initializes the shell root, so _shellRoot is
            // non-null by the time OnResume first runs.
            var builder = RegisterDependencies();
            ComponentsContainer.Context = builder.Build();

            LoadApplication(new App(builder));

            // Queued on the main thread, so the permission prompt runs only after LoadApplication
            // has returned.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var bluetoothStatus = await Permissions.CheckStatusAsync<BluetoothAdminPermission>();
                    if (bluetoothStatus != PermissionStatus.Granted)
                    {
                        await Permissions.RequestAsync<BluetoothAdminPermission>();
                    }
                }
                catch (Exception)
                {
                    // A failure is recorded as an analytics event instead of reaching the
                    // unhandled-exception handler.
                    Analytics.TrackEvent("Permissions", new Dictionary<string, string> { { "Bluetooth", "LB: Couldn't get Bluetooth permission." } });
                }
            });
        }

        /// <summary>
        /// Essentials must see the result, or an awaited Permissions.RequestAsync never completes.
        /// </summary>
        public override void OnRequestPermissionsResult(
            int requestCode, 
            string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // The scanner receivers listen only while the app is in front.
        protected override void OnResume()
        {
            base.OnResume();
            _shellRoot?.OnNativeAppResume();
        }

        protected override void OnPause()
        {
            // The shell root pauses before the base call, so its listeners stop while the activity
            // is still in a valid state.
            _shellRoot?.OnNativeAppPause();
            base.OnPause();
        }

        // The domain outlives the activity: a destroyed activity stops handling its exceptions.
        protected override void OnDestroy()
        {
            System.AppDomain.CurrentDomain.UnhandledException -= HandleExceptions;
            base.OnDestroy();
        }

        /// <summary>
        /// Each call returns a fresh builder and also replaces the shell root. OnCreate calls it,
        /// and so can any holder of the seed container's IDependencyRegisterer.
        /// </summary>
        public ContainerBuilder RegisterDependencies()
        {
            ContainerBuilder builder = ComponentsRegisterer.RegisterComponenets();

            builder
                .RegisterType<BarcodeFactory>()
                .As<IBarcodeFactory>();

            // The lambda runs on each resolve, so every request gets a new ScanBarcodeView.
            builder
                .Register(c => new ScanBarcodeView())
                .As<ScanBarcodeView>();

            builder
                .RegisterType<CustomNotificatorDroid>()
                .AsImplementedInterfaces();

            builder
                .RegisterType<BluetoothAdminPermission>()
                .AsImplementedInterfaces();

            builder
                .RegisterType<ImageResizer>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // One shared instance serves all three registrations, so print state is the same
            // whichever type resolves it.
            builder
                .RegisterType<InventoryPrintBusinessLogic>()
                .As<IPrintViewModel>()
                .As<RalmeRex.Printers.BusinessLogic.PrintBusinessLogic>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<PrintersUtil>()
                .As<IPrintersUtil>()
                .SingleInstance();

            // A rebuild (logout) replaces a root whose receivers are listening: the new root's take over.
            var resumed = _shellRoot != null;
            _shellRoot?.OnNativeAppPause();
            _shellRoot = new InitializationRootDroid(builder);
            // On the first call, Platform.Init has already run, so CurrentActivity is this
            // activity.
            _shellRoot.Init(Xamarin.Essentials.Platform.CurrentActivity);
            if (resumed) _shellRoot.OnNativeAppResume();

            return builder;
        }

        private void HandleExceptions(object sender, UnhandledExceptionEventArgs e)
        {
            // SOLRIFEN logging is skipped until SOLRIFEN is initialised, but App Center tracking below
            // always runs.
            if (SOLRIFEN.Solrifen.IsInitialized)
            {
                SOLRIFEN.Solrifen.Log("CRASH Exception",
                            (Exception)e.ExceptionObject,
                            TimeSpan.MinValue,
                            SOLRIFEN.Model.Enums.DeviceLogLevel.Error,
                            "");
            }

            // ExceptionObject is typed as object, so it is cast before being passed to App Center.
            var ex = (Exception)e.ExceptionObject;

            // The extra property marks the report as coming from this handler.
            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string>
            {
                { "CRASH BACKUP", "UnhandledException Tracking" }
            });
        }
    }

    class CustomNotificatorDroid : ICustomNotificator
    {
        public void ShowSnackbar(string message,
            CustomNotificatorReportLevels level)
        {
        }

        public void ShowToast(string message)
        {
        }
    }
}
