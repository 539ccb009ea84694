/*
 * Declares Bluetooth printer operations: discovering nearby printers and sending image bytes to a
 * printer chosen by serial.
 */
using System.Collections.Generic;
using Model.Print;

namespace Elranex.Printing.ServiceCalls.Interface
{
    public interface IPrintersUtil
    {
        List<BluetoothPrinterObject> ScanForBluetoothPrinters();
        void PrintImageByBluetoothZebra(byte[] imagesBytes, int copies, string serial, bool last = true);
    }
}
