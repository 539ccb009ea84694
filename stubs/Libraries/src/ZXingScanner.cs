// Stand-in for ZXing.Net.Mobile.Forms (the camera barcode scanner view; not served by NuGet) and the device camera:
// there is no camera image here, so StandIn.Camera is what the camera sees. The screen's `camera <barcode>` holds a
// barcode in front of it; a ZXingScannerView that is scanning decodes it and raises OnScanResult on the main thread.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace StandIn
{
    public static class Camera
    {
        static readonly Queue<string> Next = new Queue<string>();
        public static event Action<string> Seen;

        public static void Show(string barcode)
        {
            if (Seen != null) Seen(barcode);
            else lock (Next) Next.Enqueue(barcode);
        }

        public static bool TryTake(out string barcode)
        {
            lock (Next) return Next.TryDequeue(out barcode);
        }
    }
}

namespace ZXing
{
    public class Result
    {
        public Result(string text) { Text = text; }
        public string Text { get; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(ZXing.Result result);
        public event ScanResultDelegate OnScanResult;
        private bool _isScanning;

        public bool IsAnalyzing { get; set; } = true;

        public bool IsScanning
        {
            get => _isScanning;
            set
            {
                if (_isScanning == value) return;
                _isScanning = value;
                if (!value) { StandIn.Camera.Seen -= Decode; return; }
                StandIn.Camera.Seen += Decode;
                if (StandIn.Camera.TryTake(out var barcode)) Decode(barcode);
            }
        }

        private void Decode(string barcode)
        {
            if (IsAnalyzing) Device.BeginInvokeOnMainThread(() => OnScanResult?.Invoke(new ZXing.Result(barcode)));
        }
    }
}
