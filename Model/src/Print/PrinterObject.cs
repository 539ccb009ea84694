using System;
using System.Collections.Generic;
using Model.Tools;

namespace Model.Print
{
    public enum LocalPrinterType
    {
        ZebraW,
        ZebraB,
        ElranexServer,
        Epson,
        // The printers found over Bluetooth are Zebra Bluetooth printers.
        Bluetooth = ZebraB
    }

    /// <summary>
    /// What a preferred printer is chosen for.
    /// </summary>
    public enum PrintingPreferenceKey
    {
        ItemLabel
    }

    /// <summary>
    /// Printing dialogs the user can choose to show or hide (kept as user bool preferences by name).
    /// </summary>
    public enum PrintingDialogsPreferences
    {
        ItemLabel
    }

    public class PrinterObject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public LocalPrinterType PrinterType { get; set; }
    }

    public class NetworkPrinterObject : PrinterObject
    {
        public string IpAdress { get; set; }
        public int Port { get; set; }
    }

    public class BluetoothPrinterObject : PrinterObject
    {
        public string SerialNo { get; set; }
    }

    /// <summary>
    /// A printer attached to the print server.
    /// </summary>
    public class ServerPrinterObject : PrinterObject
    {
    }

    public interface IPrintViewModel
    {
        event SyncMessageExt PrintingStarted;
        event SyncMessageExt PrintingFinished;
        event SyncMessageExt PrintDataSent;
        event SyncMessageExt GotReports;
        event SyncMessageExt GotRemotePrinters;
        event EventHandler PrintersChanged;
        List<PrinterObject> Printers { get; }
        string Identifier { get; set; }
    }
}
