/*
 * The contract has a setup step, synchronous and asynchronous open and close calls, and two
 * events: scans and connection changes.
 */
using System;
using System.Threading.Tasks;

namespace BarcodeScanner.Abstractions
{
    // A hardware barcode scanner: raises BarcodeScanned with the decoded text while it is open.
    public interface IBarcodeScanner
    {
        event EventHandler<string> BarcodeScanned;

        /// <summary>
        /// Raised with the new connection state.
        /// </summary>
        event EventHandler<bool> ConnectionStateChanged;

        bool IsDocked { get; set; }

        bool IsGenericBluetoothImpl { get; }

        bool InitializeScanner();

        bool OpenScanner();

        /// <summary>
        /// The three flags choose whether UPC-A, EAN-13 and EAN-8 codes are delivered with their
        /// check digit.
        /// </summary>
        bool OpenScanner(bool UPCACheckDigitTransmit = false, bool EAN13CheckDigitTransmit = false, bool EAN8CheckDigitTransmit = false);

        Task<bool> OpenScannerAsync(bool UPCACheckDigitTransmit = false, bool EAN13CheckDigitTransmit = false, bool EAN8CheckDigitTransmit = false);

        bool CloseScanner();

        Task<bool> CloseScannerAsync();
    }
}
