/*
 * Lists paired Bluetooth devices that match a printer class mask, and prints a bitmap on a Zebra
 * printer over Bluetooth using ZPL. The address that the scan returns as SerialNo and Id is what
 * the print call takes as serial, prefixed with "BT:" to build the connection. One connection and
 * one printer object are held in fields and reused across print calls until a call with last set
 * to true closes them. Each print scales the image to a stored width of at most 576 dots, stores
 * it on the printer, prints the requested copies and then deletes the stored graphic.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Android.Bluetooth;
using Android.Graphics;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;

using LinkOS.Plugin;
using LinkOS.Plugin.Abstractions;
using Elranex.Printing.ServiceCalls.Interface;
using Model.Print;
using SOLRIFEN.Tools;
using System.Threading.Tasks;
using System.Threading;

namespace Elranex.Printing.ServiceCalls.Droid.Services
{
    public class PrintersUtil : IPrintersUtil
    {
        /// <summary>
        /// Shared by successive print calls; null means the next print call opens a new one.
        /// </summary>
        private IConnection _connection;
        /// <summary>
        /// ZPL printer bound to _connection, rebuilt and cleared together with it.
        /// </summary>
        private IZebraPrinter _printer;

        #region Bluetooth Printers

        /// <summary>
        /// Reads only already-bonded devices. Any failure is logged and yields an empty list
        /// instead of an exception.
        /// </summary>
        public List<BluetoothPrinterObject> ScanForBluetoothPrinters()
        {
            var watch = Stopwatch.StartNew();
            try
            {
                List<BluetoothPrinterObject> l = BluetoothAdapter.DefaultAdapter.BondedDevices
                    .Where(i => IsBluetoothPrinter(i))
                    .Select(j =>
                        new BluetoothPrinterObject
                        {
                            Name = j.Name,
                            PrinterType = LocalPrinterType.Bluetooth,
                            SerialNo = j.Address,
                            Id = j.Address
                        }).ToList();
                return l;
            }
            catch (Exception e)
            {
                Solrifen.Log("Failed to discover BlueTooth Zebra printers", e, watch.Elapsed, DeviceLogLevel.Error, "GetBluetoothPrinters");
                return new List<BluetoothPrinterObject>();
            }
        }
        
        private bool IsBluetoothPrinter(BluetoothDevice device)
        {
            var mask = 0x040680;
            // True only when every bit of the mask is set in the hash code of the device class;
            // other bits are ignored.
            return (device.BluetoothClass.GetHashCode() & mask) == mask;
        }

        #endregion

        #region Image print
        
        /// <summary>
        /// Prints one image. With last false the connection stays open for further images; it is
        /// closed only on a call with last true.
        /// </summary>
        public void PrintImageByBluetoothZebra(byte[] imagesBytes, int copies, string serial, bool last = true)
        {
            // While a debugger is attached the copy count is forced to one.
            if (Debugger.IsAttached)
            {
                copies = 1;
            }

            // Empty or null input is rejected before any Bluetooth connection is opened.
            if (imagesBytes == null || imagesBytes.Length == 0)
            {
                throw new Exception(TranslationService.Translated("No server data received to print"));
            }

            var watch = Stopwatch.StartNew();
            // Opened only when no connection is held. This sits outside the try, so a failure here
            // skips the finally block.
            if(_connection == null)
            {
                _connection = ConnectionBuilder.Current.Build("BT:" + serial);
                _connection.TimeToWaitForMoreData = 50;
                _connection.Open();
            }
            if (_printer == null)
            {
                _printer = ZebraPrinterFactory.Current.GetInstance(PrinterLanguage.ZPL, _connection);
            }

            try
            {
                // get the image to be printed
               var oImage = imagesBytes.GetImageFromByteArray();
                if (oImage == null)
                {
                    throw new Exception(TranslationService.Translated("Couldn't retrieve image from server data"));
                }

                // Wider images are scaled down keeping the aspect ratio: for example, 1152x800
                // gives height (int)(800*576.0/1152) = 400, so 576x400. Narrower images are left
                // unchanged.
                if(oImage.Width > 576)
                {
                    var height = (int)(oImage.Height * 576.0 / oImage.Width);
                    oImage = ScaleImage(oImage, 576, height);
                }

                // Caps the stored width at 576 dots.
                int imageWidth = oImage.Width > 576 ? 576 : oImage.Width;
                // Scaled or not, the image is stored with its own height.
                int imageHeight = oImage.Height;
                // The Bluetooth work runs on a task that the caller waits on, so the method still
                // returns only when printing has been sent.
                var task = Task.Factory.StartNew(() =>
                {
                    // The connection may have dropped between calls, so it and the printer on it
                    // are rebuilt before writing.
                    if (!_connection.IsConnected)
                    {
                        _connection = ConnectionBuilder.Current.Build("BT:" + serial);
                        _connection.TimeToWaitForMoreData = 50;
                        _connection.Open();
                        _printer = ZebraPrinterFactory.Current.GetInstance(PrinterLanguage.ZPL, _connection);
                    }
                   
                    ((IGraphicsUtil)_printer).StoreImage("R:RECEIPT.GRF", oImage, imageWidth, imageHeight);
                    // Recalls the stored graphic and prints it copies times through ^PQ, with ^POI
                    // inverting the print orientation.
                    _connection.Write(GetBytes($"^XA^POI^XGR:RECEIPT.GRF^FS^PQ{copies}^XZ"));
                    // Deletes the stored graphic from the printer's R: storage after the print
                    // format.
                    _connection.Write(GetBytes("^XA^IDR:RECEIPT.GRF^FS^XZ"));
                });
                // Exceptions from the task surface here wrapped in an AggregateException and reach
                // the caller through the rethrow below.
                task.Wait();
                watch.Stop();


                return;
            }
            catch (Exception exp)
            {
                var message = exp.Message;
                throw;
            }
            finally
            {
                // Runs on success or failure. When last is true and the link is still up, it is
                // closed, and both fields are cleared after a one-second pause so that the next
                // call reconnects.
                if(last && _connection != null && _connection.IsConnected)
                {
                    _connection.Close();
                    Thread.Sleep(1000);
                    _connection = null;
                    _printer = null;
                }
            }
        }

        /// <summary>
        /// Encodes ZPL command text as UTF-8 bytes for writing to the connection.
        /// </summary>
        protected static Byte[] GetBytes(string str)
        {
            return System.Text.Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// Uses separate x and y factors of target size over source size; for example, 1152 to 576
        /// gives 0.5. Filtering is enabled for the scaled copy.
        /// </summary>
        private Bitmap ScaleImage(Bitmap image, int width, int height)
        {
            var matrix = new Matrix();
            var scaleWidth = ((float)width) / image.Width;
            var scaleHeight = ((float)height) / image.Height;
            matrix.PreScale(scaleWidth, scaleHeight);
            var scaledBitmap = Bitmap.CreateBitmap(image, 0, 0, image.Width, image.Height, matrix, true);
            return scaledBitmap;
        }

        #endregion
    }
}
