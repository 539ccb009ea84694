// Stand-in for the SOLRIFEN and app servers: runs them alone. Usage: StandIn.Servers [--port N]
using System;
using System.Threading;

namespace StandIn.Servers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = ServerHost.DefaultPort;
            var i = Array.IndexOf(args, "--port");
            if (i >= 0 && i + 1 < args.Length) port = int.Parse(args[i + 1]);
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var server = ServerHost.Start(port, Console.Out))
            {
                Console.WriteLine($"Stand-in servers listening on {server.BaseUrl} (data {ServerHost.DataDir}, state {ServerHost.StateDir})");
                stop.Wait();
            }
        }
    }
}
