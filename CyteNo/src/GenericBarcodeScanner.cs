/*
 * Acts as a single shared barcode scanner with no hardware behind it: other code pushes each code
 * in by assigning BarcodeScannedLast, and BarcodeScanned fires only between OpenScanner and
 * CloseScanner. Opening and closing set the open flag and IsDocked together, then raise
 * ConnectionStateChanged with the new state.
 */
using System;
using System.Threading.Tasks;
using BarcodeScanner.Abstractions;

namespace CyteNo
{
    public class GenericBarcodeScanner : IBarcodeScanner
    {
        public static GenericBarcodeScanner _instance;
        private bool _isOpened;
        private string _barcodeScannedLast;
        public string BarcodeScannedLast
        {
            get => _barcodeScannedLast;
            set
            {
                _barcodeScannedLast = value;
                // A value assigned while closed is still stored and readable, but no event is
                // raised for it.
                if (_isOpened)
                {
                    BarcodeScanned?.Invoke(this, value);
                }
            }
        }
        public event EventHandler<string> BarcodeScanned;
        public event EventHandler<bool> ConnectionStateChanged;
        public bool IsDocked { get; set; } = true;
        public bool IsGenericBluetoothImpl { get; } = true;

        private GenericBarcodeScanner() { }

        /// <summary>
        /// Builds the instance on the first call, then returns that same instance on every later
        /// call.
        /// </summary>
        public static GenericBarcodeScanner Create()
        {
            if (_instance == null)
            {
                _instance = new GenericBarcodeScanner();
            }
            return _instance;
        }

        public bool InitializeScanner()
        {
            return true;
        }

        public bool OpenScanner()
        {
            _isOpened = true;
            IsDocked = true;
            ConnectionStateChanged?.Invoke(this, true);
            return true;
        }

        /// <summary>
        /// The check-digit flags are not used; this overload only delegates to the parameterless
        /// OpenScanner.
        /// </summary>
        public bool OpenScanner(bool UPCACheckDigitTransmit = false, bool EAN13CheckDigitTransmit = false, bool EAN8CheckDigitTransmit = false)
        {
			return OpenScanner();
        }

        /// <summary>
        /// Contains no await, so the returned task is already complete with OpenScanner's result.
        /// </summary>
        public async Task<bool> OpenScannerAsync(bool UPCACheckDigitTransmit = false, bool EAN13CheckDigitTransmit = false, bool EAN8CheckDigitTransmit = false)
        {
            return OpenScanner();
        }

        public bool CloseScanner()
        {
            _isOpened = false;
            IsDocked = false;
            ConnectionStateChanged?.Invoke(this, false);
            return true;
        }

        /// <summary>
        /// Like OpenScannerAsync, this completes synchronously with CloseScanner's result.
        /// </summary>
        public async Task<bool> CloseScannerAsync()
        {
            return CloseScanner();
        }
    }
}
