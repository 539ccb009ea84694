// Stand-in for the Zebra Link-OS SDK plugin (LinkOS.Plugin, not served by NuGet). The printer at the other end of a
// connection is a folder: each opened connection appends what it receives to <dir>/<time>_<address>.zpl, and each
// PNG image it receives (~DY...,P) is also saved as <dir>/<time>_<address>_<name>.png.
// dir = PRINTER_OUTPUT_DIR, default <DEVICE_DATA_DIR>/printer. Bluetooth connects only to paired devices.
// Network discovery finds the printers listed in ZEBRA_NETWORK_PRINTERS ("ip;ip"), default none.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LinkOS.Plugin.Abstractions;

namespace LinkOS.Plugin.Abstractions
{
    public enum PrinterLanguage { ZPL }

    public interface IConnection
    {
        int TimeToWaitForMoreData { get; set; }
        bool IsConnected { get; }
        void Open();
        void Close();
        void Write(byte[] data);
    }

    public interface IPrinterStatus
    {
        bool IsReadyToPrint { get; }
        int NumberOfFormatsInReceiveBuffer { get; }
        string Status { get; }
    }

    public interface IZebraPrinter
    {
        IPrinterStatus CurrentStatus { get; }
    }

    public interface IGraphicsUtil
    {
        // image: the platform bitmap (Android.Graphics.Bitmap).
        void StoreImage(string deviceDriveAndFileName, object image, int width, int height);
    }

    public interface IDiscoveredPrinter
    {
        string Address { get; }
    }

    public delegate void FoundPrinterHandler(object sender, IDiscoveredPrinter discoveredPrinter);
    public delegate void DiscoveryErrorHandler(object sender, string message);
    public delegate void DiscoveryFinishedHandler(object sender);

    public interface IDiscoveryEventHandler
    {
        event FoundPrinterHandler OnFoundPrinter;
        event DiscoveryErrorHandler OnDiscoveryError;
        event DiscoveryFinishedHandler OnDiscoveryFinished;
    }
}

namespace LinkOS.Plugin
{
    public class ConnectionBuilder
    {
        public static ConnectionBuilder Current { get; } = new ConnectionBuilder();

        // "BT:<mac>" or "TCP:<address>[:port]".
        public IConnection Build(string connectionDescription) => new FolderPrinterConnection(connectionDescription);
    }

    public class ZebraPrinterFactory
    {
        public static ZebraPrinterFactory Current { get; } = new ZebraPrinterFactory();

        public IZebraPrinter GetInstance(PrinterLanguage language, IConnection connection) => new ZplPrinter(connection);
    }

    public class DiscoveryHandlerFactory
    {
        public static DiscoveryHandlerFactory Current { get; } = new DiscoveryHandlerFactory();

        public IDiscoveryEventHandler GetInstance() => new DiscoveryEventHandler();
    }

    public class NetworkDiscoverer
    {
        public static NetworkDiscoverer Current { get; } = new NetworkDiscoverer();

        // Runs in the background: reports each printer on the network, then finishes.
        public void FindPrinters(IDiscoveryEventHandler handler) => Task.Run(() =>
        {
            var h = (DiscoveryEventHandler)handler;
            var addresses = (Environment.GetEnvironmentVariable("ZEBRA_NETWORK_PRINTERS") ?? "")
                .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            foreach (var a in addresses) h.Found(new DiscoveredPrinter(a));
            h.Finished();
        });
    }

    class DiscoveredPrinter : IDiscoveredPrinter
    {
        public DiscoveredPrinter(string address) => Address = address;
        public string Address { get; }
    }

    class DiscoveryEventHandler : IDiscoveryEventHandler
    {
        public event FoundPrinterHandler OnFoundPrinter;
        public event DiscoveryErrorHandler OnDiscoveryError;
        public event DiscoveryFinishedHandler OnDiscoveryFinished;
        public void Found(IDiscoveredPrinter p) => OnFoundPrinter?.Invoke(this, p);
        public void Finished() => OnDiscoveryFinished?.Invoke(this);
    }

    class FolderPrinterConnection : IConnection
    {
        static readonly string Dir = StandIn.DeviceData.Folder("PRINTER_OUTPUT_DIR", "printer");
        static readonly Regex StoreImage = new Regex(@"~DY[^:,]*:([^,]+),A,P,\d+,\d*,([0-9A-Fa-f]+)");

        readonly string _type, _address;
        string _prefix;
        FileStream _out;

        public FolderPrinterConnection(string description)
        {
            var i = description.IndexOf(':');
            _type = i < 0 ? "TCP" : description.Substring(0, i).ToUpperInvariant();
            _address = i < 0 ? description : description.Substring(i + 1);
        }

        public int TimeToWaitForMoreData { get; set; }
        public bool IsConnected => _out != null;

        public void Open()
        {
            if (_type == "BT" && !Android.Bluetooth.BluetoothAdapter.DefaultAdapter.BondedDevices
                    .Any(d => string.Equals(d.Address, _address, StringComparison.OrdinalIgnoreCase)))
                throw new IOException("Could not connect to device: " + _address + " is not a paired Bluetooth device");
            _prefix = Path.Combine(Dir, $"{DateTime.Now:yyyyMMdd-HHmmss-fff}_{Regex.Replace(_address, @"[^\w.-]", "-")}");
            _out = new FileStream(_prefix + ".zpl", FileMode.Append);
        }

        public void Close()
        {
            _out?.Dispose();
            _out = null;
        }

        public void Write(byte[] data)
        {
            if (_out == null) throw new IOException("The connection is not open");
            _out.Write(data, 0, data.Length);
            _out.Flush();
            foreach (Match m in StoreImage.Matches(Encoding.ASCII.GetString(data)))
                File.WriteAllBytes($"{_prefix}_{Regex.Replace(m.Groups[1].Value, @"[^\w.-]", "-")}.png", Convert.FromHexString(m.Groups[2].Value));
        }
    }

    class ZplPrinter : IZebraPrinter, IGraphicsUtil
    {
        readonly IConnection _connection;
        public ZplPrinter(IConnection connection) => _connection = connection;

        // The folder printer takes each format as it arrives, so nothing waits in its buffer.
        public IPrinterStatus CurrentStatus => new PrinterStatus(_connection.IsConnected);

        // Sends the bitmap as a PNG object (~DY, ASCII hex) under the file name without its extension; the image
        // goes at the bitmap's own size (the stand-in bitmap keeps no pixels to scale).
        public void StoreImage(string deviceDriveAndFileName, object image, int width, int height)
        {
            var png = new MemoryStream();
            ((Android.Graphics.Bitmap)image).Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, png);
            var name = Path.ChangeExtension(deviceDriveAndFileName, null);
            _connection.Write(Encoding.ASCII.GetBytes($"~DY{name},A,P,{png.Length},,{Convert.ToHexString(png.ToArray())}"));
        }
    }

    class PrinterStatus : IPrinterStatus
    {
        public PrinterStatus(bool online) => IsReadyToPrint = online;
        public bool IsReadyToPrint { get; }
        public int NumberOfFormatsInReceiveBuffer => 0;
        public string Status => IsReadyToPrint ? "Ready" : "Offline";
    }
}
