// Stand-in for the HoneywellScanning scanner wrapper (Honeywell AIDC SDK, not served by NuGet): an opened scanner
// raises BarcodeScanned for each read of the scan engine; the screen's scan command on a Honeywell device
// (DEVICE_MANUFACTURER=Honeywell) calls HoneywellBarcodeScanner.Read. Check-digit options are not modelled.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BarcodeScanner.Abstractions;

namespace HoneywellScanning
{
    public class HoneywellBarcodeScanner : IBarcodeScanner
    {
        static readonly List<HoneywellBarcodeScanner> Opened = new List<HoneywellBarcodeScanner>();

        // A read of the scan engine: every opened scanner gets the barcode.
        public static void Read(string barcode)
        {
            HoneywellBarcodeScanner[] open;
            lock (Opened) open = Opened.ToArray();
            foreach (var s in open) s.BarcodeScanned?.Invoke(s, barcode);
        }

        public event EventHandler<string> BarcodeScanned;
        public event EventHandler<bool> ConnectionStateChanged;
        public bool IsDocked { get; set; }
        public bool IsGenericBluetoothImpl => false;

        public bool InitializeScanner() => true;

        public bool OpenScanner()
        {
            lock (Opened) if (!Opened.Contains(this)) Opened.Add(this);
            IsDocked = true;
            ConnectionStateChanged?.Invoke(this, true);
            return true;
        }

        public bool OpenScanner(bool UPCACheckDigitTransmit = false, bool EAN13CheckDigitTransmit = false, bool EAN8CheckDigitTransmit = false) => OpenScanner();

        public Task<bool> OpenScannerAsync(bool UPCACheckDigitTransmit = false, bool EAN13CheckDigitTransmit = false, bool EAN8CheckDigitTransmit = false) =>
            Task.FromResult(OpenScanner());

        public bool CloseScanner()
        {
            lock (Opened) Opened.Remove(this);
            IsDocked = false;
            ConnectionStateChanged?.Invoke(this, false);
            return true;
        }

        public Task<bool> CloseScannerAsync() => Task.FromResult(CloseScanner());
    }
}
