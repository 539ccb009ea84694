using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Autofac;
using Model.Tools;
using Model.ViewModels;
using Shell.PCL.Components;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The app in the test process, wired by its own code: MainActivity's container (InitializationRootDroid registers
    /// SOLRIFEN's SQLite and platform), the Forms platform, and the stand-in servers in-process. The device's storage,
    /// server state and printer output are temporary folders.
    /// </summary>
    public static class TestDevice
    {
        public static readonly string DataDir = Temp(), StateDir = Temp(), PrinterDir = Temp();
        public const string BluetoothPrinter = "00:11:22:33:44:55";
        public static StandIn.Servers.Soap.SoapServer Servers { get; private set; }

        static string Temp() => Directory.CreateTempSubdirectory("quickcount-tests-").FullName;

        // Before any stand-in reads its settings.
        [ModuleInitializer]
        internal static void Settings()
        {
            Environment.SetEnvironmentVariable("DEVICE_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("SERVERS_STATE_DIR", StateDir);
            Environment.SetEnvironmentVariable("PRINTER_OUTPUT_DIR", PrinterDir);
            Environment.SetEnvironmentVariable("BLUETOOTH_PRINTERS", "ZQ520=" + BluetoothPrinter);
            System.AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                foreach (var dir in new[] { DataDir, StateDir, PrinterDir })
                    try { Directory.Delete(dir, true); } catch (IOException) { }
            };
        }

        public static void Init()
        {
            if (Servers != null) return;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Servers = StandIn.Servers.ServerHost.Start(port);
            Environment.SetEnvironmentVariable("SERVICES_BASE_URL", Servers.BaseUrl);

            var activity = new XF.QuickCount.Droid.MainActivity();
            Xamarin.Essentials.Platform.Init(activity, null);
            var context = SynchronizationContext.Current;
            Forms.Init(activity, null);
            SynchronizationContext.SetSynchronizationContext(context);
            ComponentsContainer.Context = activity.RegisterDependencies().Build();
        }

        static bool _signedIn;

        /// <summary>Enrolled with the stand-in key and signed in as demo, through the app's own enrollment and login.</summary>
        public static void SignedIn()
        {
            Init();
            if (_signedIn) return;
            Tool.ResolveOnlineStatus().Wait();
            Exception error = null;
            var vm = ComponentsContainer.Context.Resolve<EnrollLoginViewModel>();
            vm.OnEnrollCompleted += (result, e) => error = e;
            vm.Enroll("DEMO01", "");
            Assert.Null(error);
            Tool.EnrollmentId = "DEMO01"; // as the enrollment page does
            Assert.Null(vm.LoginAsync("demo", "demo1234").Result);
            _signedIn = true;
        }
    }
}
