// Stand-in for the Android device's start: the launcher opens the app's main activity (see Host.cs).
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace StandIn.AndroidHost
{
    public static class Program
    {
        const string MainActivity = "XF.QuickCount.Droid.MainActivity";

        public static int Main()
        {
            // MainActivity joins when 012 builds: until then it is looked up in the assemblies next to the host.
            foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
            var activity = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(MainActivity)).FirstOrDefault(t => t != null);
            if (activity != null) return Host.Run(activity);
            Console.Error.WriteLine($"{MainActivity} not found next to the host ({AppContext.BaseDirectory}): the app head (012_XFQuickCountDroid) must be referenced by stubs/AndroidHost/AndroidHost.csproj.");
            return 2;
        }
    }
}
