// Stand-in for the Android device's start and its touch screen: does what Android does to start the app (creates the
// activity, OnCreate(null), OnStart, OnResume through Instrumentation; OnDestroy once it finishes), with the stand-in
// servers in-process unless SERVICES_BASE_URL is set, then runs the main thread: it drains MainThreadQueue (Android's
// main looper) while it waits for input, runs one command a line (from a terminal or a pipe; end of input quits) and
// prints the screen after each.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using StandIn.Screen;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace StandIn.AndroidHost
{
    public static class Host
    {
        const string Help = " (commands: tap <text>|#<row>, type <field> = <text>, type <text> (dialog input), switch <text>, swipe #<row> <item>, scan <barcode>, camera <barcode>, back, menu, wait [seconds], quit)";
        static Activity _activity;

        public static int Run<TActivity>() where TActivity : Activity => Run(typeof(TActivity));

        public static int Run(Type activityType)
        {
            Servers.Soap.SoapServer servers = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SERVICES_BASE_URL")))
            {
                servers = Servers.ServerHost.Start(int.TryParse(Environment.GetEnvironmentVariable("SERVERS_PORT"), out var port) ? port : FreePort());
                Environment.SetEnvironmentVariable("SERVICES_BASE_URL", servers.BaseUrl);
            }
            // The cloud storage's blobs ship with the servers' data (data/azure) unless AZURE_STORAGE_ROOT says otherwise.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("AZURE_STORAGE_ROOT")))
                Environment.SetEnvironmentVariable("AZURE_STORAGE_ROOT", Path.Combine(Servers.ServerHost.DataDir, "azure"));
            // The screen has the console; what the app writes to the console goes to the device log, as on Android (logcat).
            var screen = Console.Out;
            var dataDir = Path.GetDirectoryName(Xamarin.Essentials.FileSystem.AppDataDirectory);
            Console.SetOut(new StreamWriter(Path.Combine(dataDir, "logcat.txt"), true) { AutoFlush = true });
            screen.WriteLine($"servers: {Environment.GetEnvironmentVariable("SERVICES_BASE_URL")}{(servers != null ? " (in-process)" : "")}");
            screen.WriteLine("data dir: " + dataDir);
            var lines = new BlockingCollection<string>();
            var echo = Console.IsInputRedirected;
            new Thread(() => { for (string l; (l = Console.In.ReadLine()) != null;) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
            try
            {
                Display.SubscribePageDialogs();
                _activity = (Activity)Activator.CreateInstance(activityType);
                var android = new Instrumentation();
                android.CallActivityOnCreate(_activity, null);
                android.CallActivityOnStart(_activity);
                android.CallActivityOnResume(_activity);
                Drain(TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(15));
                screen.WriteLine(Display.Build());
                while (!_activity.IsFinishing)
                {
                    string line;
                    while (!lines.TryTake(out line) && !lines.IsCompleted && !_activity.IsFinishing)
                        if (MainThreadQueue.WaitForWork(TimeSpan.FromMilliseconds(50))) MainThreadQueue.RunPending();
                    if (line == null || _activity.IsFinishing) break;
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    if (echo) screen.WriteLine("> " + line);
                    if (line == "quit") break;
                    var answer = Command(line);
                    if (answer != null) screen.WriteLine(answer);
                    Drain(TimeSpan.FromMilliseconds(50), TimeSpan.FromSeconds(1));
                    if (!_activity.IsFinishing) screen.WriteLine(Display.Build());
                }
                if (!_activity.IsFinishing) { android.CallActivityOnPause(_activity); MainThreadQueue.RunPending(); }
                else android.CallActivityOnDestroy(_activity);
                screen.WriteLine(_activity.IsFinishing ? "(the app finished)" : "(quit)");
                return 0;
            }
            catch (Exception e)
            {
                // As an uncaught exception on Android's main thread: the app is stopped.
                screen.WriteLine("!! the app crashed: " + (e is TargetInvocationException t ? t.InnerException : e));
                return 1;
            }
            finally { servers?.Dispose(); }
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Runs the main thread's work until none came for `idle` (and no loading box or busy page is up), at most `cap`.
        static void Drain(TimeSpan idle, TimeSpan cap, bool whole = false)
        {
            var clock = Stopwatch.StartNew();
            var lastWork = TimeSpan.Zero;
            while (clock.Elapsed < cap && !_activity.IsFinishing)
            {
                if (MainThreadQueue.RunPending() > 0 || (!whole && Display.Busy)) lastWork = clock.Elapsed;
                else if (!whole && clock.Elapsed - lastWork >= idle) return;
                MainThreadQueue.WaitForWork(TimeSpan.FromMilliseconds(Math.Max(1, Math.Min(50, (cap - clock.Elapsed).TotalMilliseconds))));
            }
        }

        // Runs one command; answers a line to print when it did nothing.
        static string Command(string line)
        {
            var (verb, rest) = line.IndexOf(' ') is int i && i > 0 ? (line.Substring(0, i), line.Substring(i + 1).Trim()) : (line, "");
            var screen = Display.Build();
            var dialog = screen.Nodes.Any(n => n.Dialog);
            switch (verb)
            {
                case "tap":
                    if (TopDialog() is Dialog top && top.Buttons.Count == 0) return "the screen is busy: " + top.Title;
                    if (!dialog && rest.StartsWith("#")) return Do(screen.Nodes.FirstOrDefault(n => "#" + n.Row == rest)?.Tap, "no row " + rest);
                    return Do(Find(screen.Nodes.Where(n => n.Tap != null && n.Dialog == dialog), n => new[] { n.Key }, rest)?.Tap, "nothing to tap: " + rest);
                case "type":
                    if (TopDialog() is Dialog prompt && prompt.HasInput) { prompt.Text = rest; return null; }
                    var eq = rest.IndexOf('=');
                    if (eq < 0) return "type <field> = <text>";
                    var (name, text) = (rest.Substring(0, eq).Trim(), rest.Substring(eq + 1).Trim());
                    var field = Find(screen.Nodes.Where(n => n.Type != null), n => n.Fields, name);
                    return Do(field == null ? null : () => field.Type(text), "no field: " + name);
                case "switch":
                    return Do(Find(screen.Nodes.Where(n => n.Toggle != null), n => new[] { n.Key }, rest)?.Toggle, "no switch: " + rest);
                case "swipe":
                    var parts = rest.Split(' ', 2);
                    var row = screen.Nodes.FirstOrDefault(n => n.Row > 0 && "#" + n.Row == parts[0]);
                    if (row == null || parts.Length < 2) return "no row " + parts[0];
                    return Do(row.Swipes.Where(s => Match(s.Text, parts[1], true)).Concat(row.Swipes.Where(s => Match(s.Text, parts[1], false))).Select(s => s.Invoke).FirstOrDefault(), $"no swipe item {parts[1]} on {parts[0]}");
                case "scan":
                    Scan(rest);
                    return null;
                case "camera":
                    Camera.Show(rest);
                    return null;
                case "back":
                    Back();
                    return null;
                case "menu":
                    var menu = Display.Chain().OfType<FlyoutPage>().FirstOrDefault();
                    if (menu == null) return "no menu on this screen";
                    menu.IsPresented = !menu.IsPresented;
                    return null;
                case "wait":
                    if (rest == "") Drain(TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(20));
                    else if (double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s)) Drain(TimeSpan.Zero, TimeSpan.FromSeconds(s), true);
                    else return "wait [seconds]";
                    return null;
                default:
                    return "unknown command: " + line + Help;
            }
        }

        static string Do(Action action, string otherwise)
        {
            if (action == null) return otherwise;
            action();
            return null;
        }

        static bool Match(string key, string text, bool exact) =>
            !string.IsNullOrEmpty(key) && (exact ? string.Equals(key.Trim(), text, StringComparison.OrdinalIgnoreCase) : key.Contains(text, StringComparison.OrdinalIgnoreCase));

        // The first node whose key is the text, else the first whose key contains it.
        static Node Find(IEnumerable<Node> nodes, Func<Node, IEnumerable<string>> keys, string text)
        {
            var list = nodes.ToList();
            return list.FirstOrDefault(n => keys(n).Any(k => Match(k, text, true))) ?? list.FirstOrDefault(n => keys(n).Any(k => Match(k, text, false)));
        }

        static Dialog TopDialog()
        {
            lock (ScreenDialogs.Open) return ScreenDialogs.Open.LastOrDefault();
        }

        // Android's back button: closes the open dialog (its last button, the cancel one), else goes to the top modal
        // page (popped when it does not handle it), else to the activity.
        static void Back()
        {
            var dialog = TopDialog();
            if (dialog != null) { if (dialog.Buttons.Count > 0) dialog.Answer(dialog.Buttons.Last()); return; }
            var nav = Xamarin.Forms.Application.Current?.MainPage?.Navigation;
            if (nav?.ModalStack.Count > 0) { if (!nav.ModalStack.Last().SendBackButtonPressed()) nav.PopModalAsync(); }
            else _activity.OnBackPressed();
        }

        // The hardware scanner: a Honeywell engine reads through its SDK; otherwise the scanner broadcasts the barcode,
        // as the generic wedge (CyteNo: the action is also the extra's name) and as DataWedge (ZebraEMDK) do;
        // only the receivers the app registered get it.
        static void Scan(string barcode)
        {
            if (Android.OS.Build.Manufacturer.Contains("Honeywell")) { HoneywellScanning.HoneywellBarcodeScanner.Read(barcode); return; }
            var generic = Str("CyteNo", "lb_barcode_intent_filter_action");
            if (generic != null) Android.App.Application.Context.SendBroadcast(new Intent(generic).PutExtra(generic, barcode));
            var zebra = Str("ZebraEMDK", "activity_intent_filter_action");
            if (zebra != null)
                Android.App.Application.Context.SendBroadcast(new Intent(zebra)
                    .PutExtra(Str("ZebraEMDK", "datawedge_intent_key_source"), "scanner")
                    .PutExtra(Str("ZebraEMDK", "datawedge_intent_key_data"), barcode)
                    .PutExtra(Str("ZebraEMDK", "datawedge_intent_key_label_type"), barcode.All(char.IsDigit) && barcode.Length is 8 or 12 or 13
                        ? (barcode.Length == 12 ? "LABEL-TYPE-UPCA" : "LABEL-TYPE-EAN" + barcode.Length) : "LABEL-TYPE-CODE128"));
        }

        // A string resource of an Android part, found through its Resource designer (null when the part is not loaded).
        static string Str(string part, string name)
        {
            var type = System.AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(part + ".Resource+String")).FirstOrDefault(t => t != null);
            return type?.GetField(name)?.GetValue(null) is int id ? Android.App.Application.Context.Resources.GetString(id) : null;
        }
    }
}
