/*
 * Connects barcode scans from a DataWedge-capable device to the app. Init checks the device
 * manufacturer, then CreateProfile broadcasts DataWedge intents that create a profile and
 * configure it to send scans as broadcasts whose action is the activity_intent_filter_action
 * string resource. Init then returns a DataWedgeBroadcastReciever that passes any intent carrying
 * that same action to a callback. The receiver is not registered in this code. ZebraBarcodeScanner
 * is one shared IBarcodeScanner object whose open and close calls only flip flags and raise
 * events, and it reports a scan only while it is opened.
 */
using Android.Content;
using Android.OS;
using System;
using BarcodeScanner.Abstractions;
using System.Threading.Tasks;
using Android.App;

namespace ZebraEMDK
{
    [BroadcastReceiver(Enabled = true)]
    public class DataWedgeBroadcastReciever : BroadcastReceiver
    {
        private Action<Intent> _displayResult;
        public Action<Intent> DisplayResult
        {
            get { return this._displayResult; }
            set { this._displayResult = value; }
        }

        /// <summary>
        /// The incoming action is compared with the same resource string that CreateProfile sets as
        /// DataWedge's intent_action, so only scan broadcasts reach DisplayResult. If the resource
        /// is null, the action is compared with an empty string instead.
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            string action = intent.Action;

            string package = Android.App.Application.Context.PackageName;
            string broadcastActionName = Android.App.Application.Context.Resources.GetString(Resource.String.activity_intent_filter_action);

            if (action.Equals(broadcastActionName ?? ""))
            {
                DisplayResult?.Invoke(intent);
            }
        }
    }

    public static class DataWedgeInitializer
    {
        public const string Zebra = "Zebra Technologies";

        /// <summary>
        /// Returns null when Build.Manufacturer does not exactly match the Zebra constant (the
        /// comparison is case-sensitive) or when any step throws, so callers must check for null.
        /// On success the profile broadcasts have already been sent by the time the receiver is
        /// built.
        /// </summary>
        public static DataWedgeBroadcastReciever Init(Action<Intent> displayResult)
        {
            try
            {
                if (!Build.Manufacturer.Equals(Zebra))
                    return null;

                CreateProfile();
                var broadcastReceiver = new DataWedgeBroadcastReciever()
                {
                    DisplayResult = displayResult
                };

                return broadcastReceiver;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends three broadcasts in this order: create the named profile, then apply a SET_CONFIG
        /// for the BARCODE plugin together with the app association, then apply a second SET_CONFIG
        /// for the INTENT plugin. The create step comes first so that the later UPDATE-mode configs
        /// have a profile to change.
        /// </summary>
        private static void CreateProfile()
        {
            // All proper strings are declared in the string resources.
            string profileName = Application.Context.Resources.GetString(Resource.String.datawedge_extra_profile_name);
            string datawedgeActionWith6_2 = Application.Context.Resources.GetString(Resource.String.datawedge_action_from_6_2);
            string extraKeyCreateProfile = Application.Context.Resources.GetString(Resource.String.datawedge_extra_create_profile);
            string extraKeySetConfig = Application.Context.Resources.GetString(Resource.String.datawedge_extra_set_config);
            string broadcastActionName = Application.Context.Resources.GetString(Resource.String.activity_intent_filter_action);

            // Extra key for creating profile
            string extraValueCreateProfile = profileName;
            SendDataWedgeIntentWithExtra(datawedgeActionWith6_2, extraKeyCreateProfile, extraValueCreateProfile);

            // Bundle SET_CONFIG
            Bundle bConfig = new Bundle();
            bConfig.PutString("PROFILE_NAME", profileName);
            bConfig.PutString("PROFILE_ENABLED", "true");
            bConfig.PutString("CONFIG_MODE", "UPDATE");
            Bundle bPluginConfig = new Bundle();
            bPluginConfig.PutString("PLUGIN_NAME", "BARCODE");
            bPluginConfig.PutString("RESET_CONFIG", "true");
            Bundle bConfigInner = new Bundle();
            // The inner bundle is empty, so the BARCODE plugin gets RESET_CONFIG but no explicit
            // parameters.
            bPluginConfig.PutBundle("PARAM_LIST", bConfigInner);
            bConfig.PutBundle("PLUGIN_CONFIG", bPluginConfig);

            Bundle bEntity = new Bundle();
            bEntity.PutString("PACKAGE_NAME", Application.Context.PackageName);
            // The wildcard activity list, paired with this app's package name, ties the profile to
            // every activity of the app.
            bEntity.PutStringArray("ACTIVITY_LIST", new string[] { "*" });
            bConfig.PutParcelableArray("APP_LIST", new Bundle[] { bEntity });
            SendDataWedgeIntentWithExtra(datawedgeActionWith6_2, extraKeySetConfig, bConfig);

            // Bundle for Intent parameters
            bConfig.Remove("PLUGIN_CONFIG");
            Bundle bundleIntentParams = new Bundle();
            bundleIntentParams.PutString("PLUGIN_NAME", "INTENT");
            bundleIntentParams.PutString("RESET_CONFIG", "true");

            Bundle bundleIntentPluginConfigInner = new Bundle();
            bundleIntentPluginConfigInner.PutString("intent_output_enabled", "true");
            // This must equal the action that DataWedgeBroadcastReciever.OnReceive checks, or
            // scans will never reach the callback.
            bundleIntentPluginConfigInner.PutString("intent_action", broadcastActionName);
            bundleIntentPluginConfigInner.PutString("intent_delivery", "2");
            bundleIntentParams.PutBundle("PARAM_LIST", bundleIntentPluginConfigInner);
            bConfig.PutBundle("PLUGIN_CONFIG", bundleIntentParams);

            SendDataWedgeIntentWithExtra(datawedgeActionWith6_2, extraKeySetConfig, bConfig);
        }

        /// <summary>
        /// Bundle overload, used for the SET_CONFIG payloads. The string overload below handles
        /// profile creation.
        /// </summary>
        private static void SendDataWedgeIntentWithExtra(string action, string extraKey, Bundle extras)
        {
            Intent dwIntent = new Intent();
            dwIntent.SetAction(action);
            dwIntent.PutExtra(extraKey, extras);
            Application.Context.SendBroadcast(dwIntent);
        }

        private static void SendDataWedgeIntentWithExtra(string action, string extraKey, string extraValue)
        {
            Intent dwIntent = new Intent();
            dwIntent.SetAction(action);
            dwIntent.PutExtra(extraKey, extraValue);
            Application.Context.SendBroadcast(dwIntent);
        }
    }

    /// <summary>
    /// Implements IBarcodeScanner without talking to any scanner hardware. Scans enter only through
    /// BarcodeScannedLast.
    /// </summary>
    public class ZebraBarcodeScanner : IBarcodeScanner
    {
        public static ZebraBarcodeScanner _instance;

        public event EventHandler<string> BarcodeScanned;

        public event EventHandler<bool> ConnectionStateChanged;

        public bool IsDocked { get; set; } = true;

        public bool IsGenericBluetoothImpl { get; set; }

        private bool _isOpened;

        private string _barcodeScannedLast;
        /// <summary>
        /// The setter always stores the value but raises BarcodeScanned only while _isOpened is
        /// true, so a scan that arrives while closed is kept without being reported.
        /// </summary>
        public string BarcodeScannedLast
        {
            get => _barcodeScannedLast;
            set
            {
                _barcodeScannedLast = value;

                if (_isOpened)
                    BarcodeScanned?.Invoke(this, value);
            }
        }

        private ZebraBarcodeScanner()
        {

        }

        /// <summary>
        /// Lazy singleton: the first call creates the instance, and every later call returns that
        /// same object through _instance.
        /// </summary>
        public static ZebraBarcodeScanner Create()
        {
            if (_instance == null)
            {
                _instance = new ZebraBarcodeScanner();
            }

            return _instance;
        }

        public bool InitializeScanner() => true;

        public bool OpenScanner()
        {
            _isOpened = true;
            IsDocked = true;

            ConnectionStateChanged?.Invoke(this, true);

            return true;
        }

        /// <summary>
        /// The check-digit flags are ignored, and the call gives the same result as the
        /// parameterless OpenScanner.
        /// </summary>
        public bool OpenScanner(bool UPCACheckDigitTransmit = false, bool EAN13CheckDigitTransmit = false, bool EAN8CheckDigitTransmit = false)
        {
            return OpenScanner();
        }

        /// <summary>
        /// Completes synchronously with OpenScanner's result.
        /// </summary>
        public async Task<bool> OpenScannerAsync(bool UPCACheckDigitTransmit = false, bool EAN13CheckDigitTransmit = false, bool EAN8CheckDigitTransmit = false)
        {
            return OpenScanner();
        }

        /// <summary>
        /// Clears both _isOpened and IsDocked and raises ConnectionStateChanged with false, so
        /// later BarcodeScannedLast assignments stop firing BarcodeScanned.
        /// </summary>
        public bool CloseScanner()
        {
            _isOpened = false;
            IsDocked = false;

            ConnectionStateChanged?.Invoke(this, false);

            return true;
        }

        public async Task<bool> CloseScannerAsync()
        {
            return CloseScanner();
        }
    }
}
