// Stand-in for Mono.Android's Android.Bluetooth: the adapter's paired devices are the printers listed in
// BLUETOOTH_PRINTERS ("name=mac;name=mac"), each of device class 0x040680 (imaging, printer, rendering service).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Bluetooth
{
    public class BluetoothAdapter
    {
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public string Name => DeviceSettings.Get("BLUETOOTH_NAME", Environment.MachineName);

        public ICollection<BluetoothDevice> BondedDevices =>
            DeviceSettings.Get("BLUETOOTH_PRINTERS", "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(p => new BluetoothDevice(p.Substring(0, p.LastIndexOf('=')).Trim(), p.Substring(p.LastIndexOf('=') + 1).Trim(), new BluetoothClass(0x040680)))
                .ToList();
    }

    public class BluetoothDevice
    {
        internal BluetoothDevice(string name, string address, BluetoothClass bluetoothClass) { Name = name; Address = address; BluetoothClass = bluetoothClass; }
        public string Name { get; }
        public string Address { get; }
        public BluetoothClass BluetoothClass { get; }
    }

    // As on Android, the hash code is the class bits (major, minor and service classes).
    public class BluetoothClass
    {
        readonly int _bits;
        internal BluetoothClass(int bits) { _bits = bits; }
        public override int GetHashCode() => _bits;
        public override bool Equals(object obj) => obj is BluetoothClass c && c._bits == _bits;
    }
}
