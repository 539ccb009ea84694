/*
 * Picks a barcode scanner implementation by the device manufacturer string from Android's Build
 * class: "Zebra Technologies" gets the Zebra EMDK scanner, "Honeywell" a Honeywell scanner, and
 * any other value the generic scanner. The Zebra and generic scanners live in static fields, so
 * all factory instances in the process share one of each, created on first request. Exceptions
 * from creation reach the caller.
 */
using Android.Content;
using Android.Graphics;
using System;
using static Android.OS.Build;

namespace Shell.Droid.Factories
{
    public class BarcodeFactory: PCL.Factories.IBarcodeFactory
    {
        private static ZebraEMDK.ZebraBarcodeScanner _zebraScanner;
        private static CyteNo.GenericBarcodeScanner _genericScanner;
        public BarcodeScanner.Abstractions.IBarcodeScanner CreateBarcodeScanner()
        {
            // The match is exact and case-sensitive, so a value such as "ZEBRA" falls through to
            // the generic scanner.
            switch (Manufacturer)
            {
                case "Zebra Technologies":
                    return CreateZebraScanner();
                case "Honeywell":
                    return CreateHoneywellScanner();
                default:
                    return CreateGenericBarcodeScanner();
            }
        }

        private BarcodeScanner.Abstractions.IBarcodeScanner CreateGenericBarcodeScanner()
        {
            try
            {
                // If Create throws, the field stays null, so the next call tries again.
                if (_genericScanner == null)
                {
                    _genericScanner = CyteNo.GenericBarcodeScanner.Create();
                }
                return _genericScanner;
            }
            catch (Exception )
            {
                throw;
            }
        }

        private BarcodeScanner.Abstractions.IBarcodeScanner CreateZebraScanner() 
        {
            try
            {
                if (_zebraScanner == null)
                {
                    _zebraScanner = ZebraEMDK.ZebraBarcodeScanner.Create();
                }
                return _zebraScanner;
            }
            catch (Exception )
            {
                throw;
            }
        }
        
        private BarcodeScanner.Abstractions.IBarcodeScanner CreateHoneywellScanner()
        {
            try
            {
                // Unlike the other two, a new Honeywell scanner is built on every call.
                return new HoneywellScanning.HoneywellBarcodeScanner();
            }
            catch (Exception )
            {

                throw;
            }
        }
    }
}
