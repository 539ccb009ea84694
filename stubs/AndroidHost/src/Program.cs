// Stand-in for the Android device's start: the launcher opens the app's main activity (see Host.cs).
using System;
using System.IO;
using System.Reflection;

namespace StandIn.AndroidHost
{
    public static class Program
    {
        public static int Main()
        {
            // As on Android, all of the app's assemblies are loaded before it starts.
            foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
            return Host.Run<XF.QuickCount.Droid.MainActivity>();
        }
    }
}
