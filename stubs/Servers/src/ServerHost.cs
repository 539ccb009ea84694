// Stand-in for the SOLRIFEN and app servers: starts the one SOAP process on 127.0.0.1 with every service it stands in
// for. Settings (environment): SERVERS_PORT (default 8085), SERVERS_DATA_DIR (default data/ next to the assembly),
// SERVERS_STATE_DIR (default <temp>/standin-servers: per-device state and server.log).
using System;
using System.IO;
using StandIn.Servers.Services;
using StandIn.Servers.Soap;

namespace StandIn.Servers
{
    public static class ServerHost
    {
        public static int DefaultPort => int.TryParse(Environment.GetEnvironmentVariable("SERVERS_PORT"), out var port) ? port : 8085;

        public static string DataDir => Environment.GetEnvironmentVariable("SERVERS_DATA_DIR") is string dir && dir != ""
            ? dir : Path.Combine(AppContext.BaseDirectory, "data");

        public static string StateDir => Environment.GetEnvironmentVariable("SERVERS_STATE_DIR") is string dir && dir != ""
            ? dir : Path.Combine(Path.GetTempPath(), "standin-servers");

        /// <summary>Starts listening; each request is logged to &lt;state&gt;/server.log and to log when given.</summary>
        public static SoapServer Start(int port, TextWriter log = null)
        {
            var data = new ServerData(DataDir);
            var state = new DeviceState(Directory.CreateDirectory(StateDir).FullName);
            var logFile = Path.Combine(StateDir, "server.log");
            var server = new SoapServer(port, line =>
            {
                lock (logFile)
                {
                    File.AppendAllText(logFile, line + Environment.NewLine);
                    log?.WriteLine(line);
                }
            });
            // One line per service: contract interface -> service class.
            server.Register<SOLRIFEN.WCF.Interfaces.IEnrollmentService>(new SolrifenEnrollmentService(data, server.BaseUrl));
            server.Register<SOLRIFEN.WCF.Interfaces.IDeviceAdminServiceInstance>(new DeviceAdminService(data, state, server.BaseUrl));
            server.Register<Model.WCF.Services.Enrollment.IEnrollmentService>(new EnrollmentService(data, server.BaseUrl));
            server.Register<XF.QuickCount.ServiceCalls.Interfaces.IWcfInventoryService>(new InventoryService(data, StateDir));
            server.Register<Elranex.Printing.ServiceCalls.Interface.IWcfPrintService>(new PrintService(data, StateDir));
            server.Get("/maps/api/geocode/xml", new GeocodingService(data).Answer);
            return server.Start();
        }
    }
}
