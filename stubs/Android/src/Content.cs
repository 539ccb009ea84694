// Stand-in for Mono.Android's Android.Content: contexts with package facts, string resources and broadcasts. A broadcast
// sent with SendBroadcast is delivered, as on Android, on the main thread (posted to MainThreadQueue) to every receiver
// registered with RegisterReceiver whose IntentFilter names the intent's action.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Platform.Android;

namespace Android.Content
{
    public abstract class Context
    {
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> Receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();

        public virtual string PackageName => DeviceSettings.Get("APP_PACKAGE_NAME", "xf.quickcount.droid");
        public virtual Res.Resources Resources => Res.Resources.Instance;
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
        public virtual PM.PackageManager PackageManager { get; } = new PM.PackageManager();

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers) Receivers.Add((receiver, filter, this));
            // Always null in this stub, while Android returns the current sticky intent that
            // matches the filter, if one exists.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers)
                if (Receivers.RemoveAll(r => r.receiver == receiver) == 0) throw new ArgumentException("Receiver not registered: " + receiver);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            lock (Receivers)
                foreach (var (receiver, filter, context) in Receivers.Where(r => r.filter.MatchAction(intent.Action)).ToList())
                    MainThreadQueue.Post(() => receiver.OnReceive(context, intent));
        }
    }

    public class ContentResolver { }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter
    {
        readonly List<string> _actions = new List<string>();
        public IntentFilter(string action) { _actions.Add(action); }
        public bool MatchAction(string action) => action != null && _actions.Contains(action);
    }

    public class Intent
    {
        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }

        public string Action { get; set; }
        public Intent SetAction(string action) { Action = action; return this; }
        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, OS.Bundle value) { _extras[name] = value; return this; }
        public string GetStringExtra(string name) => name != null && _extras.TryGetValue(name, out var v) ? v as string : null;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public class PackageManager
    {
        /// <summary>
        /// Any package name gives an info in this stub, while Android throws
        /// PackageManager.NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) =>
            new PackageInfo { PackageName = packageName, VersionName = DeviceSettings.Get("APP_VERSION_NAME", "1.0") };
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }
}
