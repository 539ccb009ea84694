/*
 * Registers this app's Android implementations in an Autofac builder and SOLRIFEN's own service
 * registry, starts UI plugins, copies the theme accent colour into Xamarin.Forms and picks a
 * barcode broadcast receiver by device manufacturer. Init must run first because it fills the
 * receiver that OnNativeAppResume registers and OnNativeAppPause unregisters. Scan broadcasts
 * reach one of the DisplayResult overloads, which resolve the current scanner from
 * ComponentsContainer and store the last barcode on it. SolrifenInitializer forwards enrollment
 * setup and teardown to the SOLRIFEN library.
 */
using System;
using System.Text;
using Autofac;
using Xamarin.Forms;

using Shell.Droid.PlatformVM;
using Model.Databases;
using Model.Interfaces;

namespace Shell.Droid
{
    /// <summary>
    /// Keeps the builder and the chosen receiver between Init and the lifecycle callbacks, so one
    /// instance must serve all three.
    /// </summary>
    public class InitializationRootDroid
    {
        /// <summary>
        /// Registrations made on this builder only take effect once the caller builds it into a
        /// container.
        /// </summary>
        public InitializationRootDroid(ContainerBuilder builder)
        {
            _builder = builder;
        }

        private readonly ContainerBuilder _builder;

        //ZebraEMDK x3 - These are the handling for incoming scans
        private Android.Content.BroadcastReceiver _receiver;

        /// <summary>
        /// Every step below sits outside the try block except the scanner setup, so a failing
        /// registration or plugin init throws out of Init.
        /// </summary>
        public void Init(Android.App.Activity activity)
        {
            // SOLRIFEN's own platform services; its databases open through ISQLite on first touch of Solrifen.
            SOLRIFEN.Tools.Instance.Register<SOLRIFEN.Model.Interafces.ISQLite>(() => new SQLite_Android());
            SOLRIFEN.Tools.Instance.Register<SOLRIFEN.Model.Interafces.IPlatform>(() => new PlatformViewModel());

            //Swap out the SQLite platform
            //Using the Singlinstance means theis will only get injected ONCE!

            _builder.RegisterType<SQLite_Android>().As<ISQLite>();
            _builder.RegisterType<PlatformViewModel>().As<IPlatform>().SingleInstance();
            _builder.RegisterType<AppConfigService>().As<IAppConfigService>().SingleInstance();
            _builder.RegisterType<DistanceLocationManager>().As<ILocationManager>().SingleInstance();
            _builder.RegisterType<MenuImplementation>().As<IMenuImplementation>().SingleInstance();
            _builder.RegisterType<AnalyzerDroid>().As<IAnalyzerViewModel>().SingleInstance();
            _builder.RegisterType<SolrifenInitializer>().As<ISolrifenInitializer>().SingleInstance();

            _builder.RegisterType<AndroidTools.Helpers.FileHelper>().As<Model.Helpers.IFileHelper>().SingleInstance();


            //these fill the roles of  "App.SQLiteDb = "
            _builder.RegisterType<SQLite_Android>().As<ISQLite>().SingleInstance();

            //Register the Service handlers
            _builder.RegisterType<AndroidTools.WCF.Enrollment.EnrollmentServiceClient>().As<Model.WCF.Services.Enrollment.IEnrollmentService>().SingleInstance();
            _builder.RegisterType<AndroidTools.WCF.Connect.ConnectServiceClient>().As<Model.WCF.Services.Connect.IConnectService>().SingleInstance();

            //To fix ZebraDroid error in DatawedgeManager_SetupProcessBarcode
            _builder.RegisterType<AnalyzerDroid>().As<AnalyzerDroid>().SingleInstance();

            //PCL/CS Services
            _builder.RegisterType<AndroidTools.Wrappers.DirectoryWrapper>().As<PortableTools.Interfaces.IDirectoryWrapper>();
            // These wrappers have no SingleInstance, so each resolve returns a new wrapper.
            _builder.RegisterType<AndroidTools.Wrappers.FileInfoWrapper>().As<PortableTools.Interfaces.IFileInfoWrapper>();
            _builder.RegisterType<AndroidTools.Wrappers.FileWrapper>().As<PortableTools.Interfaces.IFileWrapper>();
            _builder.RegisterType<AndroidTools.Wrappers.SystemTimerWrapper>().As<PortableTools.Interfaces.ISystemTimer>();

            //Register Pages
            _builder.RegisterType<Shell.PCL.Views.LoginView>().SingleInstance();
            // Also registered without SingleInstance, so each resolve returns a new helper.
            _builder.RegisterType<Shell.Droid.Helpers.ConfirmOnExit>().As<Shell.PCL.Helpers.IConfirmOnExit>();

            //Platform Init Calls
            Acr.UserDialogs.UserDialogs.Init(activity);
            // Runs once here, before any page can render a circle image.
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();

            // Runs before scanner setup and swallows its own errors, so a theme problem cannot
            // stop the receiver from being chosen.
            SetXamarinAccentColor(activity);
            //ZEBRA - This has to be the platform with a Zebra DirectX installed.  Otherwise this will JUST ERROR OUT!
            try
            {
                // The manufacturer is compared with an exact, case-sensitive match; any value not
                // listed, including an empty one, falls through to the generic receiver.
                string deviceMake = Android.OS.Build.Manufacturer;

                if (deviceMake.Equals("Zebra Technologies"))
                {
                    // The initializer is handed DisplayResult(Intent) as its callback; the
                    // receiver it returns is only stored here and is registered later in
                    // OnNativeAppResume.
                    _receiver = ZebraEMDK.DataWedgeInitializer.Init(DisplayResult);
                }
                else if (deviceMake.Equals("Honeywell"))
                {
                    // A null receiver makes both resume and pause do nothing for this
                    // manufacturer.
                    _receiver = null;
                }
                else
                {
                    // The generic receiver reports each scan as a string through GotBarcode, which
                    // is forwarded to DisplayResult(string).
                    _receiver = new CyteNo.LBBarcodeBroadcastReceiver();
                    (_receiver as CyteNo.LBBarcodeBroadcastReceiver).GotBarcode += (s, e) => DisplayResult(e);
                }
                
            }
            catch (Exception ex)
            {
                // After a failure _receiver keeps its previous value, null on a first run, so
                // resume and pause then skip registration.
                System.Console.WriteLine("ELRANEX-DataWedgeInitializer.Init Call");
                System.Console.WriteLine(ex);
            }
        }


        /// <summary>
        /// Registers the stored receiver with the application context, using the filter action
        /// matching the branch Init chose; it pairs with OnNativeAppPause.
        /// </summary>
        public void OnNativeAppResume()
        {

            try
            {
                string deviceMake = Android.OS.Build.Manufacturer;
                if (deviceMake.Equals("Zebra Technologies"))
                {
                    if (_receiver != null)
                    {
                        string myPackageName = Android.App.Application.Context.PackageName;
                        // The action comes from the library's string resource, so only broadcasts
                        // carrying that action reach the receiver.
                        string ACTIVITY_INTENT_FILTER_ACTION = Android.App.Application.Context.Resources.GetString(ZebraEMDK.Resource.String.activity_intent_filter_action);

                        Android.App.Application.Context.RegisterReceiver(_receiver, new Android.Content.IntentFilter(ACTIVITY_INTENT_FILTER_ACTION));
                    }
                }
                else if (!deviceMake.Equals("Honeywell"))
                {
                    // Any other manufacturer uses the generic receiver's own filter action
                    // instead.
                    if (_receiver != null)
                    {
                        string ACTIVITY_INTENT_FILTER_ACTION = Android.App.Application.Context.Resources.GetString(CyteNo.Resource.String.lb_barcode_intent_filter_action);

                        Android.App.Application.Context.RegisterReceiver(_receiver, new Android.Content.IntentFilter(ACTIVITY_INTENT_FILTER_ACTION));
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("ELRANEX-OnNativeAppResume");
                System.Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Mirrors the resume branches; Android throws when unregistering a receiver that is not
        /// registered, and that lands in the catch below.
        /// </summary>
        public void OnNativeAppPause()
        {
            try
            {
                string deviceMake = Android.OS.Build.Manufacturer;
                if (deviceMake.Equals("Zebra Technologies"))
                {
                    if (_receiver != null)
                    {
                        Android.App.Application.Context.UnregisterReceiver(_receiver);

                    }
                }
                else if (!deviceMake.Equals("Honeywell"))
                {
                    if (_receiver != null)
                    {
                        Android.App.Application.Context.UnregisterReceiver(_receiver);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("ELRANEX-OnNativeAppPause");
                System.Console.WriteLine(ex);
            }
        }

        private void SetXamarinAccentColor(Android.App.Activity activity)
        {
            try
            {
                Android.Util.TypedValue typedValue = new Android.Util.TypedValue();
                // With resolveRefs true a referenced colour is followed to its value, and Data
                // holds the packed ARGB integer.
                activity.Theme.ResolveAttribute(Resource.Attribute.colorAccent, typedValue, true);
                // The integer is unpacked into byte channels, for example 0xFF2196F3 gives A 255,
                // R 33, G 150, B 243.
                Android.Graphics.Color color = new Android.Graphics.Color(typedValue.Data);
                // Accent is a static property with a non-public setter, so it is set by reflection. If it is
                // not found, property is null and SetValue throws, which the empty catch swallows
                // and the default accent stays.
                System.Reflection.PropertyInfo property = typeof(Xamarin.Forms.Color).GetProperty("Accent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                // Each channel is divided by 255 to map 0..255 onto 0..1, so R 33 becomes about
                // 0.129.
                Xamarin.Forms.Color xamColor = new Xamarin.Forms.Color(((double)color.R) / 255, ((double)color.G) / 255, ((double)color.B) / 255, ((double)color.A) / 255);
                // The target is null because Accent is static.
                property.SetValue(null, xamColor, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic, null, null, System.Globalization.CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads three extras whose keys come from resource strings, but only the data value
        /// reaches the scanner.
        /// </summary>
        public void DisplayResult(Android.Content.Intent intent)
        {
            	string decodedSource = intent.GetStringExtra(Android.App.Application.Context.Resources.GetString(ZebraEMDK.Resource.String.datawedge_intent_key_source));
            	string decodedData = intent.GetStringExtra(Android.App.Application.Context.Resources.GetString(ZebraEMDK.Resource.String.datawedge_intent_key_data));
            	string decodedLabelType = intent.GetStringExtra(Android.App.Application.Context.Resources.GetString(ZebraEMDK.Resource.String.datawedge_intent_key_label_type));
            // If the factory is missing or returns a different scanner type, the cast yields null
            // and the scan is dropped; the container must already be built when a scan arrives.
            var scanner = Shell.PCL.Components.ComponentsContainer.Context.Resolve<Shell.PCL.Factories.IBarcodeFactory>()?.CreateBarcodeScanner() as ZebraEMDK.ZebraBarcodeScanner;
            
            if (scanner != null)
            {
                scanner.BarcodeScannedLast = decodedData;                
            }
        }
        /// <summary>
        /// Same path for the generic receiver, which hands over the barcode text directly.
        /// </summary>
        public void DisplayResult(string barcode)
        { 
            var scanner = Shell.PCL.Components.ComponentsContainer.Context.Resolve<Shell.PCL.Factories.IBarcodeFactory>()?.CreateBarcodeScanner() as CyteNo.GenericBarcodeScanner;
            if (scanner != null)
            {
                scanner.BarcodeScannedLast = barcode;                
            }         
        }
     }

    /// <summary>
    /// Lets the container resolve ISolrifenInitializer while keeping callers away from the static
    /// SOLRIFEN API.
    /// </summary>
    public class SolrifenInitializer : ISolrifenInitializer
    {
        public void Initialize(string enrollment)
        {
            // Enrollment is passed straight through to the SOLRIFEN library.
            SOLRIFEN.Solrifen.Initialize(enrollment);
        }

        /// <summary>
        /// Forwards teardown to the library; no state is held here, so the call can follow
        /// Initialize at any time.
        /// </summary>
        public void Uninitialize()
        {
            SOLRIFEN.Solrifen.UnInitialize();
        }
    }
}
