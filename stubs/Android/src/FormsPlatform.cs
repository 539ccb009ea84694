// Stand-in for Xamarin.Forms.Platform.Android (Xamarin.Forms' Android backend, not in its netstandard build).
// Forms.Init makes the calling thread the main thread: it installs a SynchronizationContext there and sets
// Device.PlatformServices to a stand-in whose BeginInvokeOnMainThread, timers (StartTimer, animation ticker) and awaited
// continuations all post to MainThreadQueue. The host drains that queue on the main thread (RunPending), as Android's
// main looper would. It also loads the app's assemblies and registers the ISystemResourcesProvider (Device.Styles) and the [assembly: ExportRenderer]s.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using AContext = global::Android.Content.Context;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;
using AListView = global::Android.Widget.ListView;
using ALinearLayout = global::Android.Widget.LinearLayout;
using ATextView = global::Android.Widget.TextView;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    // The app's main thread queue (Android's main looper). Actions run in the order posted.
    public static class MainThreadQueue
    {
        static readonly ConcurrentQueue<Action> Pending = new ConcurrentQueue<Action>();
        static readonly AutoResetEvent Posted = new AutoResetEvent(false);

        public static int MainThreadId { get; internal set; } = -1;
        public static bool IsMainThread => Environment.CurrentManagedThreadId == MainThreadId;

        public static void Post(Action action)
        {
            Pending.Enqueue(action);
            Posted.Set();
        }

        // Runs the pending actions, and those they post, on the calling thread (the main thread); returns how many ran.
        // An exception thrown by an action comes out here, as an uncaught exception on Android's main thread would.
        public static int RunPending()
        {
            int ran = 0;
            while (Pending.TryDequeue(out var action)) { action(); ran++; }
            return ran;
        }

        // Blocks until an action is pending or the timeout passes; true when one is pending.
        public static bool WaitForWork(TimeSpan timeout) => !Pending.IsEmpty || Posted.WaitOne(timeout) || !Pending.IsEmpty;
    }

    sealed class MainThreadSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => MainThreadQueue.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (MainThreadQueue.IsMainThread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            MainThreadQueue.Post(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Throw(error);
        }

        public override SynchronizationContext CreateCopy() => this;
    }

    public static class Forms
    {
        internal static AContext Activity;
        public static bool IsInitialized { get; private set; }

        public static void SetFlags(params string[] flags)
        {
            if (IsInitialized) throw new InvalidOperationException("SetFlags must be called before Init");
            Device.SetFlags(flags);
        }

        public static void Init(AContext activity, global::Android.OS.Bundle bundle)
        {
            Activity = activity;
            // Xamarin.Android loads all the app's assemblies at start; so here, for Registrar and DependencyService to
            // find the [assembly: ExportRenderer] and [assembly: Dependency] of parts no code has touched yet.
            foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
            MainThreadQueue.MainThreadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new MainThreadSynchronizationContext());
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application _application;
        bool _started, _paused;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
        }

        protected internal override void OnStart()
        {
            base.OnStart();
            if (!_started) _application?.SendStart();
            _started = true;
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            if (_paused) _application?.SendResume();
            _paused = false;
        }

        protected internal override void OnPause()
        {
            _application?.SendSleep();
            _paused = true;
            base.OnPause();
        }

        // The back button goes to the current page first; when no page handles it the activity finishes.
        public override void OnBackPressed()
        {
            if (_application?.MainPage?.SendBackButtonPressed() != true) base.OnBackPressed();
        }
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        static Xamarin.Essentials.DisplayInfo Display => Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;
        public override Size PixelScreenSize => new Size(Display.Width, Display.Height);
        public override Size ScaledScreenSize => new Size(Display.Width / Display.Density, Display.Height / Display.Density);
        public override double ScalingFactor => Display.Density;
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();
        static readonly HashSet<Timer> Timers = new HashSet<Timer>();

        public bool IsInvokeRequired => MainThreadQueue.MainThreadId != -1 && !MainThreadQueue.IsMainThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainThreadQueue.Post(action);
        public Ticker CreateTicker() => new MainThreadTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;

        // Android font sizes in scaled pixels.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Body => 16,
            NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Subtitle => 16, _ => 14
        };

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        // No browser on this device: the opened address is appended to <data dir>/opened-uris.txt.
        public void OpenUriAction(Uri uri) => File.AppendAllText(Path.Combine(DeviceSettings.DataDir, "opened-uris.txt"), uri + Environment.NewLine);

        // As Android's Handler.PostDelayed: the callback runs on the main thread after each interval while it answers true.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => MainThreadQueue.Post(() =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else { lock (Timers) Timers.Remove(timer); timer.Dispose(); }
            }));
            lock (Timers) Timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => (Forms.Activity as global::Android.App.Activity)?.Finish();

        // No native views: the size is estimated from the text and font size (about 0.55 em a character).
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var (text, font) = view is Label l ? (l.Text, l.FontSize) : view is Button b ? (b.Text, b.FontSize) : view is Entry e ? (e.Text ?? e.Placeholder, e.FontSize) : (null, 14.0);
            var width = (text?.Length ?? 0) * font * 0.55;
            var lines = double.IsInfinity(widthConstraint) || width <= widthConstraint || widthConstraint <= 0 ? 1 : Math.Ceiling(width / widthConstraint);
            return new SizeRequest(new Size(Math.Min(width, double.IsInfinity(widthConstraint) ? width : widthConstraint), lines * font * 1.3));
        }
    }

    sealed class MainThreadTicker : Ticker
    {
        Timer _timer;
        protected override void EnableTimer() => _timer = new Timer(_ => MainThreadQueue.Post(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() { _timer?.Dispose(); _timer = null; }
    }

    // Application storage for Forms (image cache and the like): <data dir>/files.
    sealed class AppStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, path);
        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    // The system text styles (Device.Styles.*StyleKey) in Android's sizes.
    sealed class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            Style LabelStyle(double size) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            return new ResourceDictionary
            {
                [Device.Styles.TitleStyleKey] = LabelStyle(24), [Device.Styles.SubtitleStyleKey] = LabelStyle(16),
                [Device.Styles.BodyStyleKey] = LabelStyle(16), [Device.Styles.CaptionStyleKey] = LabelStyle(12),
                [Device.Styles.ListItemTextStyleKey] = LabelStyle(16), [Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14),
            };
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color)
        {
            int Channel(double c) => (int)Math.Round(Math.Clamp(c, 0, 1) * 255);
            return new global::Android.Graphics.Color(Channel(color.A) << 24 | Channel(color.R) << 16 | Channel(color.G) << 8 | Channel(color.B));
        }
    }

    // Renders a TableView as a list of row views, one per section header and cell, built by the model renderer.
    public class TableViewRenderer : IRegisterable
    {
        protected AContext Context { get; } = Forms.Activity ?? global::Android.App.Application.Context;
        public TableView Element { get; private set; }
        public AListView Control { get; private set; }

        public void SetElement(TableView element)
        {
            Element = element;
            Control = new AListView(Context);
            var model = GetModelRenderer(Control, element);
            for (int i = 0; i < model.Count; i++) Control.AddView(model.GetView(i, null, Control));
        }

        protected virtual TableViewModelRenderer GetModelRenderer(AListView listView, TableView view) => new TableViewModelRenderer(Context, listView, view);
    }

    public class TableViewModelRenderer
    {
        readonly TableView _view;
        protected readonly AContext Context;

        public TableViewModelRenderer(AContext context, AListView listView, TableView view) { Context = context; _view = view; }

        // Each section gives a header row (a TextCell with the section title) followed by its cells.
        List<Cell> Rows => _view.Root.SelectMany(section => new Cell[] { new TextCell { Text = section.Title } }.Concat(section)).ToList();

        public int Count => Rows.Count;

        public Cell GetCellForPosition(int position) => Rows[position];

        // Row layout: row [ cell [ image, text block [ lines [ text, detail ] ] ], divider ].
        public virtual AView GetView(int position, AView convertView, AViewGroup parent)
        {
            var cell = GetCellForPosition(position);
            var (text, detail) = cell is TextCell t ? (t.Text, t.Detail) : cell is SwitchCell s ? (s.Text, null) : cell is EntryCell e ? (e.Label, e.Text) : (null, null);
            var lines = new ALinearLayout(Context);
            lines.AddView(new ATextView(Context) { Text = text });
            lines.AddView(new ATextView(Context) { Text = detail, TextSize = 12 });
            var block = new ALinearLayout(Context);
            block.AddView(lines);
            var cellView = new ALinearLayout(Context);
            cellView.AddView(new AView(Context));
            cellView.AddView(block);
            var row = new ALinearLayout(Context);
            row.AddView(cellView);
            row.AddView(new AView(Context));
            return row;
        }
    }
}
