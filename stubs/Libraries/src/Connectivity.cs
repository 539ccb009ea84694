// Stand-in for Plugin.Connectivity (not served by NuGet): the device is online; IsRemoteReachable is a real TCP
// connect to host:port that fails after msTimeout milliseconds. The device's internet is this machine: a host that is
// not local is reached at the setting DEVICE_INTERNET ("host:port"; default the host and port of SERVICES_BASE_URL,
// the stand-in servers), so no check leaves the machine.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
        event EventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new DeviceConnectivity();

        class DeviceConnectivity : IConnectivity
        {
            public bool IsConnected => true;

            public event EventHandler ConnectivityChanged;

            public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
            {
                var internet = Environment.GetEnvironmentVariable("DEVICE_INTERNET");
                var services = Environment.GetEnvironmentVariable("SERVICES_BASE_URL");
                if (host != "localhost" && !host.StartsWith("127."))
                {
                    if (!string.IsNullOrEmpty(internet)) (host, port) = (internet.Split(':')[0], int.Parse(internet.Split(':')[1]));
                    else if (!string.IsNullOrEmpty(services)) (host, port) = (new Uri(services).Host, new Uri(services).Port);
                    else return false;
                }
                using var client = new TcpClient();
                var connect = client.ConnectAsync(host, port);
                if (await Task.WhenAny(connect, Task.Delay(msTimeout)) != connect) return false;
                try { await connect; return client.Connected; }
                catch (SocketException) { return false; }
            }
        }
    }
}
