// Stand-in for Plugin.Connectivity (not served by NuGet): the device is online; IsRemoteReachable is a real TCP
// connect to host:port that fails after msTimeout milliseconds.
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
                using var client = new TcpClient();
                var connect = client.ConnectAsync(host, port);
                if (await Task.WhenAny(connect, Task.Delay(msTimeout)) != connect) return false;
                try { await connect; return client.Connected; }
                catch (SocketException) { return false; }
            }
        }
    }
}
