/*
 * Declares a factory contract whose one method produces an IBarcodeScanner.
 */
using BarcodeScanner.Abstractions;

namespace Shell.PCL.Factories
{
    public interface IBarcodeFactory
    {
        IBarcodeScanner CreateBarcodeScanner();
    }
}
