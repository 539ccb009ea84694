using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// A device for scripted sessions of the real program: the host start (with its stand-in servers in-process) runs
    /// as its own process on this device's data dir and server state dir, which last across the sessions of one test.
    /// </summary>
    public sealed class Session : IDisposable
    {
        static readonly string Host = Path.Combine(AppContext.BaseDirectory.Replace(
            Path.Combine("tests", "bin"), Path.Combine("stubs", "AndroidHost", "bin")), "StandIn.AndroidHost.dll");

        public readonly string DataDir = Directory.CreateTempSubdirectory("quickcount-device-").FullName;
        public readonly string StateDir = Directory.CreateTempSubdirectory("quickcount-servers-").FullName;

        /// <summary>Device and stand-in settings (environment variables, e.g. DEVICE_MANUFACTURER) for this device's runs.</summary>
        public readonly System.Collections.Generic.Dictionary<string, string> Env = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>Starts the app, types the commands (then quit); answers the start screen, then what each command printed.</summary>
        public string[] Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", $"\"{Host}\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["DEVICE_DATA_DIR"] = DataDir;
            start.Environment["SERVERS_STATE_DIR"] = StateDir;
            start.Environment.Remove("SERVICES_BASE_URL");
            foreach (var setting in Env) start.Environment[setting.Key] = setting.Value;
            using var app = Process.Start(start);
            var output = app.StandardOutput.ReadToEndAsync();
            app.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
            app.StandardInput.Close();
            if (!app.WaitForExit(180_000)) { app.Kill(true); throw new TimeoutException("the app did not quit"); }
            return output.Result.Split("\n> ");
        }

        public void Dispose()
        {
            Directory.Delete(DataDir, true);
            Directory.Delete(StateDir, true);
        }
    }
}
